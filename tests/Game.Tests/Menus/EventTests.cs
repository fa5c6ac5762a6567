using System.Linq;
using Xunit;

namespace Menus;

// The events the lobby opens: the bottom bar's Event page lists the events the server runs
// (geteventmenulist); the rock-paper-scissors event plays a round for anniversary coins against the
// server's hand, the result following the two hands, and gives its reward, which the mail box then
// holds; its close button closes it; the lucky bag event shows the run's three missions, refreshes
// one for crystals, gives a done mission's bag and opens a bag held for its rewards and coins; the
// lobby's attendance button shows the days attended.
public class EventTests
{
	const string EventButton = "LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton";
	const string RpsEntry = "LobbyMainNew/_gnbCtrl/Event/000";
	const string Rps = "EventRPSPopup(Clone)/";

	// The Event page, then the rock-paper-scissors event, its coins shown from eventrpsstatus (the
	// server keeps the coins that rounds take: a new player).
	static void OpenRockPaperScissors()
	{
		Items.Manage.NewPlayer();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click(EventButton);
		// The page's buttons come with this lobby's list.
		GameHost.RunUntil(() => GameHost.Label(RpsEntry + "/_labelTitle") == "Rock paper scissors");
		GameHost.Click(RpsEntry);
		GameHost.RunUntil(() => GameHost.Label(Rps + "coinLabel") == "30");
	}

	[Fact]
	public void ARockPaperScissorsRoundGivesItsReward()
	{
		OpenRockPaperScissors();
		// A round's price, the version reply's eventRPSPrice.
		Assert.Equal("10", GameHost.Label(Rps + "priceLabel"));
		GameHost.Click(Rps + "rockButton");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)"));

		Assert.Contains(GameHost.requests, r => r == "eventrpsplay sid=" + FriendManager.instance.myData.sid + "&select=1");
		Assert.Equal("EVENT_RPS_RESULT_2", GameHost.Label(Rps + "resultLabel"));
		Assert.Equal("REWARDNAME2 x500", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		Assert.Equal(20, FriendManager.instance.myData.anniversary_coin);
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");

		// Paper against the server's scissors loses; the round takes its price too.
		GameHost.Click(Rps + "paperButton");
		GameHost.RunUntil(() => GameHost.Label(Rps + "resultLabel") == "EVENT_RPS_RESULT_0");
		Assert.Equal("rps_3", UnityEngine.GameObject.Find(Rps + "enemyHandSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("10", GameHost.Label(Rps + "coinLabel"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		GameHost.Click(Rps + "closeButton");
		Assert.False(GameHost.Active("EventRPSPopup(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}

	// A round's reward waits in the mail box's OTHER tab, after its data file's mail; reading it brings
	// its coins, and the top bar shows them (the tests after start from a new player).
	[Fact]
	public void ARockPaperScissorsRewardIsReadFromTheMail()
	{
		OpenRockPaperScissors();
		GameHost.Click(Rps + "rockButton");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		GameHost.Click(Rps + "closeButton");
		GameHost.Click("LobbyMainNew/_buttonMessage");
		GameHost.RunUntil(() => GameHost.Active("MessageUI(Clone)/tabs/OTHER") && !GameHost.Active("ProgressUI/overlay"));
		int sent = GameHost.requests.Count;
		GameHost.Click("MessageUI(Clone)/tabs/OTHER");
		GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.EndsWith("&tab=3")) >= 0 && !GameHost.Active("ProgressUI/overlay"));

		int had = FriendManager.instance.myData.coin;
		GameHost.Click("MessageUI(Clone)/grid/readButton#2");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Equal("REWARDNAME2 x500", GameHost.Label("RewardItemUI(Clone)/countLabel"));
		Assert.Equal(had + 500, FriendManager.instance.myData.coin);
		Assert.EndsWith((had + 500).ToString("#,###0"), GameHost.Label("LobbyMainNew/TopUI/etcGroup/eCoin/_coin"));
		Assert.Empty(GameHost.exceptions);
		Items.Manage.NewPlayer();
	}

	// The Event page, then the lucky bag event on its missions' tab, the one it opens on, the
	// missions shown from getluckybageventstatus.
	static void OpenLuckyBag()
	{
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click(EventButton);
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/002/_labelTitle") == "Lucky bags");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/002");
		GameHost.RunUntil(() => GameHost.Active(Missions + "mission1/m_labelTitle") && !GameHost.Active("ProgressUI/overlay"));
	}

	// The lucky bag event on its bags' tab, the bags held shown (the server keeps the bags that
	// missions give and opens take: a new player).
	static void OpenLuckyBags()
	{
		Items.Manage.NewPlayer();
		OpenLuckyBag();
		GameHost.Click("EventLuckyBagMain/tabs/LUCKYBAG");
		GameHost.RunUntil(() => GameHost.Label(Bags + "EASY/countLabel") == "x1");
	}

	const string Bags = "EventLuckyBagMain/LUCKYBAGPage/";
	const string Missions = "EventLuckyBagMain/MISSIONPage/";

	// The missions' tab shows the run's three missions, one of each difficulty, counting the run's
	// stage clears (none yet); the coin bar has a row for each of its point rewards.
	[Fact]
	public void TheLuckyBagShowsItsThreeMissions()
	{
		Items.Manage.NewPlayer();
		OpenLuckyBag();

		Assert.Equal(new[] { "Clear a stage (0/1) EVENT_LUCKYBAG_DIFF_EASY", "Clear 3 stages (0/3) EVENT_LUCKYBAG_DIFF_NORMAL", "Clear 5 stages (0/5) EVENT_LUCKYBAG_DIFF_HARD" },
			new[] { 1, 2, 3 }.Select(i => string.Join(" ", new[] { "m_labelTitle", "m_labelCount", "m_labelDifficulty" }.Select(l => GameHost.Label(Missions + "mission" + i + "/" + l)))));
		Assert.Equal(new[] { "10", "30", "50" }, UnityEngine.GameObject.Find("EventLuckyBagMain/m_collectReward").GetComponentsInChildren<EventLuckyBagCollectRewardSlot>().Select(row => row.m_labelPoint.text));
		Assert.Empty(GameHost.exceptions);
	}

	// A refresh costs crystals: a new player's none get the game's SHOP3 without asking the server;
	// with the daily mission's 500 the slot gets the next mission of its difficulty for 20 of them.
	[Fact]
	public void AMissionRefreshTakesItsCrystals()
	{
		Items.Manage.NewPlayer();
		OpenLuckyBag();
		int sent = GameHost.requests.Count;
		GameHost.Click(Missions + "mission2/m_objectInProgress/m_buttonRefresh");
		GameHost.Click("EventLuckyBagMain/m_popupUI/okButton");
		Assert.Equal("SHOP3", GameHost.Popup);
		Assert.Equal(-1, GameHost.requests.FindIndex(sent, r => r.Contains("refresh_mission")));
		GameHost.Click("PopupUI/rootCamera/cancelButton");

		GameHost.ToLobby();
		ShopTests.ClaimDailyCrystals();
		GameHost.ToLobby();
		OpenLuckyBag();
		GameHost.Click(Missions + "mission2/m_objectInProgress/m_buttonRefresh");
		GameHost.Click("EventLuckyBagMain/m_popupUI/okButton");
		GameHost.RunUntil(() => GameHost.Label(Missions + "mission2/m_labelTitle") == "Clear 4 stages");

		Assert.Contains(GameHost.requests, r => r == "getluckybageventstatus sid=" + FriendManager.instance.myData.sid + "&refresh_mission=2");
		Assert.Equal(480, FriendManager.instance.myData.cash);
		Assert.Equal(1, EventLuckyBagMain.instance.state.refresh_mission_count);
		Assert.Empty(GameHost.exceptions);
	}

	// A stage cleared does the easy mission; its reward adds an easy bag, which then opens.
	[Fact]
	public void ADoneMissionGivesItsBag()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active("MainQuestMissionClearPopup(Clone)"), 30);
		GameHost.ToLobby();
		OpenLuckyBag();
		Assert.Equal("(1/1)", GameHost.Label(Missions + "mission1/m_labelCount"));
		GameHost.Click(Missions + "mission1/m_objectReward");
		GameHost.RunUntil(() => EventLuckyBagMain.instance.state.luckybag_easy == 2);

		Assert.Contains(GameHost.requests, r => r == "getluckybageventmissionreward sid=" + FriendManager.instance.myData.sid + "&mission_slot_no=1&mission_id=120801");
		Assert.Equal(1, EventLuckyBagMain.instance.state.current_mission_count);
		GameHost.Click("EventLuckyBagMain/tabs/LUCKYBAG");
		Assert.Equal("x2", GameHost.Label(Bags + "EASY/countLabel"));
		GameHost.Click(Bags + "EASY/openButton");
		GameHost.RunUntil(() => GameHost.Active("EventLuckyBagMain/m_popupRewardUI"));
		Assert.Contains(GameHost.requests, r => r == "getluckybageventreward sid=" + FriendManager.instance.myData.sid + "&luckybag_type=3&is_all=0");
		GameHost.Click("EventLuckyBagMain/m_popupRewardUI/closeButton");
		Assert.Equal("x1", GameHost.Label(Bags + "EASY/countLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void ALuckyBagIsOpenedForItsRewards()
	{
		OpenLuckyBags();
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Bags + "EASY/openButton");
		GameHost.RunUntil(() => GameHost.Active("EventLuckyBagMain/m_popupRewardUI"));

		Assert.Contains(GameHost.requests, r => r == "getluckybageventreward sid=" + FriendManager.instance.myData.sid + "&luckybag_type=3&is_all=0");
		Assert.Equal("+10", GameHost.Label("EventLuckyBagMain/m_popupRewardUI/coinLabel"));
		// The bag's coins (its reward list's 1,000) come with the reply.
		Assert.Equal(had + 1000, FriendManager.instance.myData.coin);
		GameHost.Click("EventLuckyBagMain/m_popupRewardUI/closeButton");
		Assert.Equal("x0", GameHost.Label(Bags + "EASY/countLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// A bag's coins (the event_coin of its reply, 10) fly to the coin bar as its popup closes: at the
	// coin's tween end the bar counts them (x10). The next status has them, so the 10-coin point
	// reward is done: the page takes it (getmissionreward id=120501, its 1,000 coins).
	[Fact]
	public void ABagsCoinsFillTheCoinBar()
	{
		OpenLuckyBags();
		int coins = FriendManager.instance.myData.coin;
		GameHost.Click(Bags + "EASY/openButton");
		GameHost.RunUntil(() => GameHost.Active("EventLuckyBagMain/m_popupRewardUI"));
		Assert.Equal("x0", GameHost.Label("EventLuckyBagMain/m_collectReward/m_labelProgressbar"));
		GameHost.Click("EventLuckyBagMain/m_popupRewardUI/closeButton");
		GameHost.RunUntil(() => GameHost.Label("EventLuckyBagMain/m_collectReward/m_labelProgressbar") == "x10");

		GameHost.ToLobby();
		OpenLuckyBag();
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)"));
		Assert.Contains(GameHost.requests, r => r == "getmissionreward sid=" + FriendManager.instance.myData.sid + "&id=120501");
		Assert.Equal("REWARDNAME2 x1,000", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		// The bag's 1,000 and the reward's.
		Assert.Equal(coins + 2000, FriendManager.instance.myData.coin);
		Assert.Equal("x10", GameHost.Label("EventLuckyBagMain/m_collectReward/m_labelProgressbar"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	// A bag kind the player holds none of says so and asks the server nothing.
	[Fact]
	public void AnEmptyBagKindIsNotOpened()
	{
		OpenLuckyBags();
		int opens = GameHost.requests.FindAll(r => r.StartsWith("getluckybageventreward ")).Count;
		GameHost.Click(Bags + "NORMAL/openAllButton");

		Assert.Equal("EVENT_LUCKYBAG_EMPTY", GameHost.Popup);
		Assert.Equal(opens, GameHost.requests.FindAll(r => r.StartsWith("getluckybageventreward ")).Count);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void TheAttendanceButtonShowsTheDaysAttended()
	{
		GameHost.ToLobby();
		GameHost.Call("LobbyMainNew", "OnClickAttendanceReward");

		Assert.True(GameHost.Active("CombackAttendancePopupUI_New(Clone)"));
		Assert.Equal("ATTENDANCE_TITLE_1", GameHost.Label("CombackAttendancePopupUI_New(Clone)/titleLabel"));
		Assert.Equal(3, FriendManager.instance.myData.attendance_cnt);
		Assert.Equal(0, FriendManager.instance.myData.attendance_new);
		Assert.Empty(GameHost.exceptions);
	}

	// A round costs the event's price in anniversary coins: with 30 held, a price of 30 plays and
	// 31 gets the game's not-enough message without asking the server.
	[Theory]
	[InlineData(30, true)]
	[InlineData(31, false)]
	public void ARoundNeedsThePriceInCoins(int price, bool plays)
	{
		OpenRockPaperScissors();
		int before = CommonData.eventRPSPrice;
		CommonData.eventRPSPrice = price;
		try
		{
			int rounds = GameHost.requests.FindAll(r => r.StartsWith("eventrpsplay ")).Count;
			GameHost.Click(Rps + "paperButton");
			if (plays)
				GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)"));
			else
				Assert.Equal("SHOP1", GameHost.Popup);
			Assert.Equal(plays ? rounds + 1 : rounds, GameHost.requests.FindAll(r => r.StartsWith("eventrpsplay ")).Count);
		}
		finally
		{
			CommonData.eventRPSPrice = before;
		}
		Assert.Empty(GameHost.exceptions);
	}
}
