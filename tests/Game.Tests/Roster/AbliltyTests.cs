using System.Linq;
using Xunit;

namespace Roster;

// The possession ability screen (from the management screen's ability button): each ability's row
// lists its characters and sums what the collected ones give at their ability level (the server's
// have_effect: 1001 at level 1, 1002 at level 2, 1003 not collected).
public class AbliltyTests
{
	const string Row = "AbliltyToHoldMain/grid/AbliltyToHoldSlot";

	static void OpenAblilty()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.Click("ManageMain/abliltyButton");
		GameHost.RunUntil(() => GameHost.Active(Row));
	}

	static AbliltyChildSlot[] Slots()
	{
		return UnityEngine.GameObject.Find(Row + "/_Sock").GetComponentsInChildren<AbliltyChildSlot>();
	}

	[Fact]
	public void AbilityRowSumsCollectedCharactersAndShowsTheTappedOne()
	{
		OpenAblilty();
		Assert.Equal(LobbyScene.AbliltyToHold, LobbySceneBase.GetCurrentScene());
		Assert.Equal("ABLILTY_TITLE_1", GameHost.Label(Row + "/_title"));
		Assert.Equal("ATK +11%", GameHost.Label(Row + "/_value"));
		// The second character (1002, level 2) gives its level-2 value.
		UICamera.Click(Slots()[1].gameObject);
		Assert.Equal("ATK +6%", GameHost.Label("AbliltyToHoldMain/valueLabel"));
		Assert.Equal("ABLILTY_DESC_1", GameHost.Label("AbliltyToHoldMain/descLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// From the character screen's ability button: the screen opens on that character's ability.
	[Fact]
	public void CharacterScreenOpensItsAbility()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterSlot slot = UnityEngine.GameObject.Find("ManageMain/myCharacterList").GetComponentsInChildren<MyCharacterSlot>().First(s => s.data.csn == 2);
		UICamera.Click(slot.gameObject);
		GameHost.RunUntil(() => GameHost.Active("CharacterInfoManage(Clone)/setCharacterInfo/buttonAblilty"));
		GameHost.Click("CharacterInfoManage(Clone)/setCharacterInfo/buttonAblilty");
		GameHost.RunUntil(() => GameHost.Active(Row));
		Assert.Equal(1002, AbliltyToHoldMain.instance.selectCharacterID);
		Assert.Equal("ATK +6%", GameHost.Label("AbliltyToHoldMain/valueLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// The sub tabs: all characters, only the collected, only the missing; the sum counts only
	// the collected ones shown.
	[Theory]
	[InlineData("allTab", 3, "ATK +11%")]
	[InlineData("getTab", 2, "ATK +11%")]
	[InlineData("nogetTab", 1, "ATK +0%")]
	public void SubTabFiltersByAbilityLevel(string tab, int shown, string sum)
	{
		OpenAblilty();
		GameHost.Click("AbliltyToHoldMain/subTabs/" + tab);
		// The rows rebuilt: the old ones go at the frame's end.
		GameHost.Frames(1);
		Assert.Equal(shown, Slots().Length);
		Assert.Equal(sum, GameHost.Label(Row + "/_value"));
		Assert.Empty(GameHost.exceptions);
	}
}
