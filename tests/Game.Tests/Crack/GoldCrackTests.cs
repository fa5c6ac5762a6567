using Xunit;

namespace Crack;

// The Event page's gold crack: its shortcut popup's link opens the ready screen on stage 90137,
// the fight ends on the crack result panel (gameovernew), which opens the reward box of the one
// reward the server gives (500 coins). Its replay counts the plays left of the event's total (the
// login's event_golden_crack_total_play_cnt, 3): with plays left it starts the next run, with the
// party built anew.
public class GoldCrackTests
{
	const string Result = "LevelUIManager/levelClear/CrackResultPanel(Clone)/m_rootObject/";

	static void FightToResult()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/031/_labelTitle") == "Gold crack");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/031");
		GameHost.RunUntil(() => GameHost.Active("MissionControlShortcutPopupUI(Clone)/m_linkButton"));
		GameHost.Click("MissionControlShortcutPopupUI(Clone)/m_linkButton");
		GameHost.RunUntil(() => GameHost.Active("ReadyMain/startButton"));
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result + "replayButton"), 30);
	}

	static int Starts() { return GameHost.requests.FindAll(r => r.StartsWith("startgame ") && r.Contains("stage=90137")).Count; }

	[Fact]
	public void GoldCrackOfTheEventPageIsFoughtToItsResultAndReplayed()
	{
		FightToResult();
		Assert.Equal(GameMode.GoldCrack, SharedData.GetGameMode());
		Assert.True(LevelScoreData.instance.isCleared);
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-90137"));
		Assert.True(GameHost.Active(Result + "m_objectSuccess"));
		GameHost.RunUntil(() => GameHost.Label(Result + "reward3/item/coinLabel") == "500");
		Assert.Equal(3, FriendManager.instance.myData.event_golden_crack_total_play_cnt);

		int starts = Starts();
		GameHost.Click(Result + "replayButton");
		GameHost.RunUntil(() => Starts() > starts && LevelManager.instance.isControlEnabled());
		// The next run fights with the whole party anew: full hp, both tag partners and their buttons.
		AI player = LevelManager.instance.GetMyPlayerAI();
		Assert.Equal(player.status.maxhp, player.status.hp);
		Assert.All(LevelManager.instance.GetDeckPlayerAIList(), Assert.NotNull);
		Assert.Equal(2, LevelUIManager.instance.tagButtonPivot.transform.childCount);
		Assert.Null(GameHost.Popup);
		Assert.Equal("sceneBase", GameHost.Scene);
		Assert.Empty(GameHost.exceptions);
		FriendManager.instance.myData.event_golden_crack_play_cnt = 0;
	}

	// With every play of the event used, the replay starts nothing: LOBBY69, and OK leaves for the
	// lobby.
	[Fact]
	public void NoPlaysLeftRefuseTheReplay()
	{
		FightToResult();
		MyData data = FriendManager.instance.myData;
		data.event_golden_crack_play_cnt = data.event_golden_crack_total_play_cnt;
		try
		{
			int starts = Starts();
			GameHost.Click(Result + "replayButton");
			GameHost.RunUntil(() => GameHost.Popup == "LOBBY69");
			Assert.Equal(starts, Starts());
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			data.event_golden_crack_play_cnt = 0;
		}
	}
}
