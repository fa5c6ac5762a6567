using Xunit;

namespace Crack;

// The Event page's hero dungeon opens the world map on the event region (its first stage, 90141);
// the stage's info panel leads to the ready screen, the fight to the dungeon result panel, whose
// world map button goes back to the event region.
public class HeroDungeonTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";
	const string Time = "DungeonRegion/infoPanel/dungeonInfo/m_timeLabel";

	[Fact]
	public void HeroDungeonOfTheEventPageIsFoughtToItsResult()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/032/_labelTitle") == "Hero dungeon");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/032");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		Assert.Equal(StageRegion.Easy_Event, DungeonRegion.curRegion);
		// A stage with no time shows "-" on its panel.
		string first = Fight("-");

		Assert.Equal(GameMode.EventDungeon, SharedData.GetGameMode());
		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=90141"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-90141"));

		GameHost.Click(Result + "CLEAR_DUNGEON/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		Assert.Equal(StageRegion.Easy_Event, DungeonRegion.curRegion);
		// The first clear's time is the stage's best; a second clear (11 s, then 12 s) replaces it only
		// when faster.
		string second = Fight(first);
		GameHost.Click(Result + "CLEAR_DUNGEON/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		Assert.Equal(string.CompareOrdinal(second, first) < 0 ? second : first, GameHost.Label(Time));
		Assert.Empty(GameHost.exceptions);
	}

	// The stage's panel (its best time as given), the ready screen and the fight to its result: the
	// result's clear time.
	static string Fight(string best)
	{
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		Assert.Equal(best, GameHost.Label(Time));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DUNGEON/WorldMapButton"), 30);
		return GameHost.Label(Result + "m_clearTimeLabel");
	}
}
