using System.Linq;
using Xunit;

namespace Roster;

// The management screen's team box: the team is renamed and a team is added; a name is checked
// before it is sent. Its character list's sort boxes.
public class TeamTests
{
	const string Team = "ManageMain/teamAdd";

	// The screen's first frame (its request of the enchant history, the first time after the title).
	static void OpenManage()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.Frames(1);
	}

	[Fact]
	public void TeamIsRenamedAndATeamIsAdded()
	{
		OpenManage();
		FriendManager friends = FriendManager.instance;
		int teams = friends.myData.teamDeck_list.Count;
		GameHost.Type(Team + "/teamName", "Dragons");
		GameHost.RunUntil(() => GameHost.requests.Exists(r => r.StartsWith("updatechardeck ") && r.Contains("deck_name=Dragons")));
		Assert.Equal("Dragons", friends.myData.teamDeck_list[friends.teamDeckSelect - 1].teamNameStr);

		GameHost.Click(Team + "/addButton");
		GameHost.RunUntil(() => GameHost.Popup != null);
		if (teams > 1)
		{
			// From two teams up the player confirms first.
			Assert.StartsWith("MANAGE", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Popup != null);
		}
		Assert.Equal("MANAGE1", GameHost.Popup);
		Assert.Contains(GameHost.requests, r => r.StartsWith("createchardeck2 ") && r.Contains("csn_1=" + friends.myData.csn));
		Assert.Equal(teams + 1, friends.myData.teamDeck_list.Count);
		Assert.Equal(friends.myData.teamDeck_list.Count, friends.teamDeckSelect);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	// Each sort box draws the character list again (new slots): the team's members first, in their places.
	[Fact]
	public void CharacterListIsSortedAgainByEachBox()
	{
		OpenManage();
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterList list = ManageMain.instance.myCharacterList;
		MyData me = FriendManager.instance.myData;
		foreach (string box in new[] { "level", "grade" })
		{
			MyCharacterSlot[] before = list.GetComponentsInChildren<MyCharacterSlot>();
			GameHost.Click("ManageMain/sort/" + box);
			MyCharacterSlot[] after = list.GetComponentsInChildren<MyCharacterSlot>();
			Assert.Empty(after.Intersect(before));
			Assert.Equal(new[] { me.csn, me.slot2csn, me.slot3csn }, after.Take(3).Select(s => s.csn));
		}
		Assert.Empty(GameHost.exceptions);
	}

	// The level box sorts by level (a CHAR_1003 levelled up to 2, with the daily mission's crystals
	// claimed by the test's own call, before the grade-5 CHAR_4001), the grade box by grade again.
	[Fact]
	public void LevelBoxSortsByLevel()
	{
		GameHost.ToTitle();
		OpenManage();
		string sid = FriendManager.instance.myData.sid;
		WWWUtil.instance.Get("getmissionreward?sid=" + sid + "&id=1", (WWWEventDelivery)null);
		GameHost.RunUntil(() => GameHost.requests.Exists(r => r == "getmissionreward sid=" + sid + "&id=1"));
		FriendManager.instance.myData.cash = 500;
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot#5");
		GameHost.RunUntil(() => GameHost.Active("CharacterInfoManage(Clone)/setCharacterInfo/levelUpButton"));
		GameHost.Click("CharacterInfoManage(Clone)/setCharacterInfo/levelUpButton");
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active("MyLevelUpUI(Clone)/afterLvLabel"));
		GameHost.Click("MyLevelUpUI(Clone)/rootCamera/okButton");
		MyCharacterList list = ManageMain.instance.myCharacterList;
		foreach (var (box, order) in new[] { ("level", "1003/2 4001/1 1003/1"), ("grade", "4001/1 1003/2 1003/1") })
		{
			GameHost.Click("ManageMain/sort/" + box);
			Assert.Equal(order, string.Join(" ", list.GetComponentsInChildren<MyCharacterSlot>().Skip(3).Select(s => s.data.character + "/" + s.data.level)));
		}
		Assert.Empty(GameHost.exceptions);
		GameHost.ToTitle();
	}

	// Letters, digits and spaces count 1, Hangul 2; 14 units at most, one at least; no signs and no
	// banned word: CHANGENICK2 and no request otherwise.
	[Theory]
	[InlineData("Bad!", false)]
	[InlineData("가나다라마바사아", false)]
	[InlineData("iAmBadwordKing", false)]
	[InlineData("가나다라마바사", true)]
	[InlineData("Team 7", true)]
	public void TeamNameIsCheckedBeforeItIsSent(string name, bool sent)
	{
		OpenManage();
		int requests = GameHost.requests.Count;
		GameHost.Type(Team + "/teamName", name);
		if (sent)
		{
			GameHost.RunUntil(() => GameHost.requests.Count > requests);
			Assert.StartsWith("updatechardeck ", GameHost.requests[requests]);
			Assert.Null(GameHost.Popup);
		}
		else
		{
			Assert.Equal("CHANGENICK2", GameHost.Popup);
			Assert.Equal(requests, GameHost.requests.Count);
			GameHost.Click("PopupUI/rootCamera/okButton");
		}
		Assert.Empty(GameHost.exceptions);
	}
}
