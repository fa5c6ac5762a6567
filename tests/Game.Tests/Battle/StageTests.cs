using Xunit;

namespace Battle;

// A normal stage, started from the lobby's ready screen, fought on the frame loop (auto battle)
// to its result screen, and left for the lobby.
public class StageTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";

	[Fact]
	public void StageChosenInTheLobbyIsFoughtToItsResult()
	{
		GameHost.ToLobby();
		// The world map's stage (its info panel's enter button opens the ready screen).
		SharedData.stageIndex = 710101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DUNGEON/WorldMapButton"), 30);

		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=710101"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-710101"));
		Assert.True(LevelScoreData.instance.isCleared);

		GameHost.Click(Result + "CLEAR_DUNGEON/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
