using Xunit;

namespace Crack;

// The Event page's gold crack: its shortcut popup's link opens the ready screen on stage 90137,
// the fight ends on the crack result panel (gameovernew), which opens the reward box of the one
// reward the server gives (500 coins). Its replay counts the plays left of the event's total
// (none given, so none left): LOBBY69, and OK leaves for the lobby.
public class GoldCrackTests
{
	const string Result = "LevelUIManager/levelClear/CrackResultPanel(Clone)/m_rootObject/";

	[Fact]
	public void GoldCrackOfTheEventPageIsFoughtToItsResult()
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
		GameHost.RunUntil(() => GameHost.Active(Result + "worldMapButton"), 30);

		Assert.Equal(GameMode.GoldCrack, SharedData.GetGameMode());
		Assert.True(LevelScoreData.instance.isCleared);
		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=90137"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-90137"));
		Assert.True(GameHost.Active(Result + "m_objectSuccess"));
		GameHost.RunUntil(() => GameHost.Label(Result + "reward3/item/coinLabel") == "500");

		int starts = GameHost.requests.FindAll(r => r.StartsWith("startgame ")).Count;
		GameHost.Click(Result + "replayButton");
		GameHost.RunUntil(() => GameHost.Popup == "LOBBY69");
		Assert.Equal(starts, GameHost.requests.FindAll(r => r.StartsWith("startgame ")).Count);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
