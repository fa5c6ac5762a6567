using System.Linq;
using Xunit;

namespace Items;

// A random level up from the character's screen: asked first, then sent; the reply's exp is the
// character's, and the outcome shows the levels before and after.
public class LevelUpTests : System.IDisposable
{
	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void CharacterIsLevelledUpAtRandom()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		Assert.Equal("LV1", GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel"));
		GameHost.Click(Manage.Info + "/setCharacterInfo/levelUpButton");
		Assert.Equal("LOBBY7", GameHost.Popup);
		int sent = GameHost.requests.Count;
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active("MyLevelUpUI(Clone)/afterLvLabel"));

		Assert.Contains("levelupgacha sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn, GameHost.requests.Skip(sent));
		Assert.Equal(2, hero.level);
		Assert.Equal("1", GameHost.Label("MyLevelUpUI(Clone)/prevLvLabel"));
		Assert.Equal("2", GameHost.Label("MyLevelUpUI(Clone)/afterLvLabel"));
		Assert.Equal("LV2", GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel"));
		GameHost.Click("MyLevelUpUI(Clone)/rootCamera/okButton");
		Assert.False(GameHost.Active("MyLevelUpUI(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}
}
