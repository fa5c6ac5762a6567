using Xunit;

namespace Battle;

// Other battle modes the lobby starts, each fought (auto battle) to its result screen and left for
// the lobby: the event page's defence dungeon (a chaos stage: Crack/DespairChaosTests.cs).
public class ModeTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";

	static void FightToResult(string scene, string exit)
	{
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == scene);
		GameHost.RunUntil(() => GameHost.Active(Result + exit), 30);
		Assert.True(LevelScoreData.instance.isCleared);
	}

	static void BackToLobby(string exit)
	{
		GameHost.Click(Result + exit);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}

	// The Event page's dungeon event opens the ready screen on the defence stage 90133; as an event
	// stage its result offers the daily row (replay, world map).
	[Fact]
	public void DefenceDungeonOfTheEventPageIsFoughtToItsResult()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/001/_labelTitle") == "Defence dungeon");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/001");
		FightToResult("sceneBase", "CLEAR_DAILY/WorldMapButton");

		Assert.IsType<LevelManager_Defence>(LevelManager.instance);
		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=90133&useentrancecash=0"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-90133"));
		BackToLobby("CLEAR_DAILY/WorldMapButton");
	}
}
