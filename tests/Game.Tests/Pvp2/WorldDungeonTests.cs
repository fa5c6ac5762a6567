using Xunit;

namespace Pvp2;

// The world dungeon's stage panel, opened in the lobby (battle menu, adventure, a stage of the
// world map): it shows the stage and the player's best clear time the server gives, and its enter
// button opens the ready screen for that stage.
public class WorldDungeonTests
{
	const string Info = "DungeonRegion/infoPanel/dungeonInfo/";

	[Fact]
	public void StagePanelShowsTheBestTimeAndEntersTheReadyScreen()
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

		Assert.Equal("WORLD_REGION_NAME0 1-1", GameHost.Label(Info + "m_StageLabel"));
		Assert.Equal("00:01:15", GameHost.Label(Info + "m_timeLabel"));

		GameHost.Click(Info + "m_buttonOk");
		Assert.True(GameHost.Active("ReadyMain"));
		Assert.Equal(710101, SharedData.stageIndex);
		Assert.Empty(GameHost.exceptions);
	}
}
