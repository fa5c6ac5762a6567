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
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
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
}
