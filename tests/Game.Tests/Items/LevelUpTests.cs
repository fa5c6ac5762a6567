using System.Linq;
using Xunit;

namespace Items;

// A random level up from the character's screen: asked first (LOBBY7 shows the price), then sent;
// the reply's exp is the character's, and the outcome shows the levels before and after. It costs
// crystals (the version reply's RandomLevelUpCash, 100 at each level), which a new player lacks.
public class LevelUpTests : System.IDisposable
{
	public void Dispose() { Manage.NewPlayer(); }

	// Two draws, each a level up for 100 crystals, of the daily mission's 500 (claimed by the test's
	// own call, whose reply nothing reads).
	[Fact]
	public void CharacterIsLevelledUpAtRandom()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		string sid = FriendManager.instance.myData.sid;
		WWWUtil.instance.Get("getmissionreward?sid=" + sid + "&id=1", (WWWEventDelivery)null);
		GameHost.RunUntil(() => GameHost.requests.Exists(r => r == "getmissionreward sid=" + sid + "&id=1"));
		FriendManager.instance.myData.cash = 500;
		for (int level = 1; level <= 2; level++)
		{
			Assert.Equal("LV" + level, GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel"));
			GameHost.Click(Manage.Info + "/setCharacterInfo/levelUpButton");
			Assert.Equal("100", GameHost.Popup);
			int sent = GameHost.requests.Count;
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Active("MyLevelUpUI(Clone)/afterLvLabel"));

			Assert.Contains("levelupgacha sid=" + sid + "&csn=" + hero.csn, GameHost.requests.Skip(sent));
			Assert.Equal(level + 1, hero.level);
			Assert.Equal(500 - 100 * level, FriendManager.instance.myData.cash);
			Assert.Equal(level.ToString(), GameHost.Label("MyLevelUpUI(Clone)/prevLvLabel"));
			Assert.Equal((level + 1).ToString(), GameHost.Label("MyLevelUpUI(Clone)/afterLvLabel"));
			GameHost.Click("MyLevelUpUI(Clone)/rootCamera/okButton");
			Assert.False(GameHost.Active("MyLevelUpUI(Clone)"));
		}
		Assert.Equal("LV3", GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// Short of the price the code offers the crystal shop (SHOP3) and asks the server nothing; OK
	// opens the shop.
	[Fact]
	public void ALevelUpShortOfCrystalsIsRefused()
	{
		Manage.OpenFirstCharacter();
		FriendManager.instance.myData.cash = 99;
		GameHost.Click(Manage.Info + "/setCharacterInfo/levelUpButton");
		int sent = GameHost.requests.Count;
		GameHost.Click("PopupUI/rootCamera/okButton");

		Assert.Equal("SHOP3", GameHost.Popup);
		Assert.DoesNotContain(GameHost.requests.Skip(sent), r => r.StartsWith("levelupgacha "));
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.True(LobbySceneBase.IsCurrentScene(LobbyScene.Shop));
		Assert.False(CharacterInfoManage.isShow());
		Assert.Empty(GameHost.exceptions);
	}
}
