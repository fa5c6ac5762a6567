using Xunit;

namespace Pvp;

// Whether the grand arena lets a fight start: all nine places of the attack team filled, and
// attacks left for the day (else it offers to buy more: 50 crystals for the day's attacks back).
public class ArenaRuleTests
{
	[Theory]
	[InlineData(false, false, null)]
	[InlineData(true, false, "GRAND_ARENA4")]
	[InlineData(false, true, "GRAND_ARENA2")]
	[InlineData(true, true, "GRAND_ARENA4")]
	public void FightStartsOnlyWithAFullTeamAndAttacksLeft(bool placeEmpty, bool attacksUsed, string message)
	{
		if (message == "GRAND_ARENA2")
			Items.Manage.NewPlayer();
		else
			GameHost.ToLobby();
		ToReadyPage(attacksUsed);
		ArenaReady ready = UnityEngine.Object.FindObjectOfType<ArenaReady>();
		if (placeEmpty)
			ready._myTeam.characterSlot[4].SetData(null, false);
		int sent = GameHost.requests.Count;
		GameHost.Click("ArenaMain/Ready/startButton");

		Assert.Equal(message, GameHost.Popup);
		if (message == null)
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase_pvp");
		else
		{
			GameHost.Frames(2);
			Assert.Equal("lobby_main", GameHost.Scene);
			GameHost.Click("PopupUI/rootCamera/okButton");
		}
		if (message == "GRAND_ARENA2")
		{
			// A new player holds no crystals: OK opens the shop's CASH tab (the crystal pack); with the
			// daily mission's 500 the attacks come back.
			GameHost.RunUntil(() => GameHost.Popup == "SHOP3");
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Label("ShopMain/ShopItemList/itemTable/ShopItemSlot(Clone)/nameLabel") == "Crystal pack");
			WWWUtil.instance.Get("getmissionreward?sid=" + FriendManager.instance.myData.sid + "&id=1", (WWWEventDelivery)null);
			GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
			ToReadyPage(true);
			GameHost.Click("ArenaMain/Ready/startButton");
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => ArenaMain.myArenaData.atkCnt == 0);
			Assert.Equal(450, FriendManager.instance.myData.cash);
		}
		Assert.Equal(message == null, GameHost.requests.FindIndex(sent, r => r.StartsWith("arenabattlestart ")) >= 0);
		Assert.Empty(GameHost.exceptions);
	}

	static void ToReadyPage(bool attacksUsed)
	{
		// The Battle menu stays open from the last visit: the button's getranksummary reply brings the
		// lobby's main screen back under it.
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main) && GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/arenaButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/arenaButton");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/Info/_rankLabel") == "12");
		GameHost.Click("ArenaMain/Info/attackButton");
		GameHost.RunUntil(() => GameHost.Active("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot") && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/AttackList/_teamInfo/slot1/baseSlot/levelLabel") == "Lv.30");
		GameHost.Click("ArenaMain/AttackList/readyButton");
		if (attacksUsed)
			ArenaMain.myArenaData.atkCnt = ArenaMain.myArenaData.limit_cnt;
	}
}
