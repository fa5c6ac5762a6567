using Xunit;

namespace Crack;

// The worlds past the first, from the world map: the web server stand-in answers the nickname
// "Veteran" with the despair, heaven, orient and chaos entrances open and the chaos world reached
// (login@nick=Veteran.json). The right arrow walks past Hard_Mineral into the despair regions,
// where a stage is fought to its result, and on to the chaos world, whose stage plays under the
// chaos level manager.
public class DespairChaosTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/CLEAR_DUNGEON/WorldMapButton";

	static void Walk(int regions)
	{
		for (int i = 0; i < regions; i++)
			GameHost.Click("DungeonRegion/_rightMoveBtn");
		GameHost.Frames(2);
	}

	static void FightRegionStage(int stage, string scene)
	{
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		// The stage panel finds the stage's row of the stage table (its monsters and advice).
		Assert.NotNull(StageDataManager.Instance.GetStageMobListData(stage));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == scene);
		GameHost.RunUntil(() => GameHost.Active(Result), 30);
		Assert.True(LevelScoreData.instance.isCleared);
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-" + stage));
	}

	[Fact]
	public void VeteranWalksIntoTheDespairAndChaosWorldsAndFightsThere()
	{
		try
		{
			GameHost.NamedPlayer("Veteran");
			GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
			GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
			GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
			GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));

			Walk(15);
			Assert.Equal(StageRegion.Easy_Despair, DungeonRegion.curRegion);
			FightRegionStage(910101, "sceneBase");
			GameHost.Click(Result);
			GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
			Assert.Equal(StageRegion.Easy_Despair, DungeonRegion.curRegion);

			Walk(12);
			Assert.Equal(StageRegion.Mineral_Chaos, DungeonRegion.curRegion);
			FightRegionStage(1410101, "sceneBase_pve");
			Assert.IsType<LevelManager_Chaos>(LevelManager.instance);
			GameHost.Click(Result);
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
