using Xunit;

namespace Battle;

// A normal stage chosen in the lobby (battle menu, adventure, the world map's stage button, its
// info panel's enter, the ready screen's start) is fought on the frame loop (auto battle) to its
// result screen, and left for the lobby.
public class StageTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";

	[Fact]
	public void StageChosenInTheLobbyIsFoughtToItsResult()
	{
		// A new player: a stage cleared by another test keeps its own best time.
		GameHost.ToTitle();
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		// The stage panel shows the stage and the best clear time the server gives (getmydungeoninfo).
		Assert.Equal("WORLD_REGION_NAME0 1-1", GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_StageLabel"));
		Assert.Equal("00:01:15", GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_timeLabel"));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DUNGEON/WorldMapButton"), 30);

		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=710101"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-710101"));
		Assert.True(LevelScoreData.instance.isCleared);
		// The coins the result reply gives (addcoin) count up on the panel.
		GameHost.RunUntil(() => GameHost.Label(Result + "m_getCoinLabel") == "20");

		GameHost.Click(Result + "CLEAR_DUNGEON/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}

	// A stage the team loses (every member left at 1 HP against the monsters) ends on the fail
	// result: the failure is sent (gameoverfailed), the first page offers the next page, whose row
	// leads back to the world map.
	[Fact]
	public void LostStageEndsOnTheFailResult()
	{
		GameHost.ToLobby();
		SharedData.stageIndex = 710101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled());
		LevelManager.instance.GetMyPlayerAI().status.hp = 1;
		foreach (AI partner in LevelManager.instance.GetDeckPlayerAIList())
			if (partner != null)
				partner.status.hp = 1;
		GameHost.RunUntil(() => GameHost.Active(Result + "FAIL_STEP_1/FailNextButton"), 30);

		Assert.False(LevelScoreData.instance.isCleared);
		string sent = GameHost.requests.FindLast(r => r.StartsWith("gameover"));
		Assert.StartsWith("gameoverfailed sid=", sent);
		Assert.Contains("gamekey=stage-710101", sent);

		GameHost.Click(Result + "FAIL_STEP_1/FailNextButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "FAIL_STEP_2/WorldMapButton"));
		GameHost.Click(Result + "FAIL_STEP_2/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
