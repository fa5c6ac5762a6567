using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// The guild monster: a signed-in member of a guild opens the MONSTER building of the guild lobby
// (a guest is turned away with ERROR19, so the tests play the member by their own call, as the guild
// tests do) and feeds the monster by dropping a food of its food shop on it (what NGUI tells the
// drop target when a dragged food is let go over it).
public class GuildMonsterTests : IDisposable
{
	const string Main = "GuildMonsterMain";
	const int Dew = 1;
	bool signedIn;

	public void Dispose()
	{
		if (signedIn)
		{
			Monster.TManager<GameConfig>.Instance.isGuestLogined = true;
			FriendManager.instance.myData.guildData = new GuildData();
		}
	}

	// The lobby with the player signed in and in guild 1001, then the guild lobby's MONSTER building.
	// The food list is the shop's GUILD_MONSTER tab: the shop data is loaded first, as the shop does.
	void OpenMonster()
	{
		if (FriendManager.instance.myData.guildData.gid != 1001)
		{
			FriendManager.instance.myData.guildData.gid = 1001;
			GameHost.ToLobby();
		}
		Monster.TManager<GameConfig>.Instance.isGuestLogined = false;
		signedIn = true;
		ShopManager.CheckValidData(null);
		GameHost.RunUntil(() => ShopManager.GetTable(SHOP_TAB.GUILD_MONSTER).Count > 0);
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		GameHost.Click("GuildMain/m_objectLand/MONSTER");
		GameHost.RunUntil(() => GameHost.Active(Main + "/eat/_grid/GuildMonsterEatSlot"));
	}

	// A food of the list let go over the monster.
	static void Drop(GUILDMONSTER_EAT_TYPE type)
	{
		GuildMonsterDragDropItem food = UnityEngine.Object.FindObjectsOfType<GuildMonsterDragDropItem>().First(f => f.type == type);
		UICamera.Notify(GameObject.Find(Main + "/eat"), "OnDrop", food.gameObject);
	}

	static GuildMonsterData Pet => FriendManager.instance.myData.guildData.monster;

	// A new member's first feeding is the feeding tutorial (with the rose, the one food it lets go:
	// tutorialend); then a food in stock goes to the monster (guildmonstereat) and its satiety shows:
	// with two or more held through the count popup's eat button, with one at once.
	[Fact]
	public void MemberFeedsTheMonster()
	{
		Items.Manage.NewPlayer();
		OpenMonster();
		Assert.Equal("0/100000", GameHost.Label(Main + "/labelSatiety_"));
		Assert.Equal("GUILD_MONSTER14", GameHost.Label(Main + "/eat/_tutorialLabel"));
		Drop(GUILDMONSTER_EAT_TYPE.Eat_Rose);
		GameHost.RunUntil(() => FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.GUILD_MONSTER_EAT));
		Assert.Contains("tutorialend sid=" + FriendManager.instance.myData.sid + "&step=45", GameHost.requests);

		string eat = "guildmonstereat sid=" + FriendManager.instance.myData.sid + "&gid=1001&satiety_feed_type=1&howMany=1";
		Pet.SetEatHaveCountFromType(Dew, 2);
		int sent = GameHost.requests.Count;
		Drop(GUILDMONSTER_EAT_TYPE.Eat_Dew);
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Click("FeedlipinPopup(Clone)/rootCamera_/eatButton");
		GameHost.RunUntil(() => GameHost.Label(Main + "/labelSatiety_") == "10/100000");
		Assert.Contains(eat, GameHost.requests.GetRange(sent, GameHost.requests.Count - sent));
		Assert.False(GameHost.Active("FeedlipinPopup(Clone)"));

		Pet.SetEatHaveCountFromType(Dew, 1);
		sent = GameHost.requests.Count;
		Drop(GUILDMONSTER_EAT_TYPE.Eat_Dew);
		GameHost.RunUntil(() => GameHost.requests.Count > sent && !GameHost.Active("ProgressUI/overlay"));
		Assert.Contains(eat, GameHost.requests.GetRange(sent, GameHost.requests.Count - sent));
		Assert.Equal(0, Pet.GetEatHaveCountFromType(Dew));
		Assert.Empty(GameHost.exceptions);
	}

	// The monster takes no food that the member has none of, none when it is full, and none that
	// would fill it past its most (each with the code's message, nothing sent).
	[Theory]
	[InlineData(0, 0, "GUILD_MONSTER9")]
	[InlineData(1, 100000, "GUILD_MONSTER8")]
	[InlineData(1, 99995, "GUILD_MONSTER19")]
	public void MonsterRefusesFood(int stock, int satiety, string message)
	{
		GameHost.ToLobby();
		FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.GUILD_MONSTER_EAT);
		OpenMonster();
		Pet.SetEatHaveCountFromType(Dew, stock);
		Pet.satietyPoint = satiety;
		int sent = GameHost.requests.Count;
		Drop(GUILDMONSTER_EAT_TYPE.Eat_Dew);
		Assert.Equal(message, GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}
}
