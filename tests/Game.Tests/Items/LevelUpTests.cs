using System.Linq;
using Xunit;

namespace Items;

// A random level up from the character's screen: asked first (LOBBY7 shows the price), then sent;
// the reply's exp is the character's, and the outcome shows the levels before and after. It costs
// crystals (the version reply's RandomLevelUpCash, 100 a level), which a new player lacks.
public class LevelUpTests : System.IDisposable
{
	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void CharacterIsLevelledUpAtRandom()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		FriendManager.instance.myData.cash = 100;
		Assert.Equal("LV1", GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel"));
		GameHost.Click(Manage.Info + "/setCharacterInfo/levelUpButton");
		Assert.Equal("100", GameHost.Popup);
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
