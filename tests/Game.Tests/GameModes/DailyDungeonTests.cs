using Xunit;

namespace GameModes;

// The daily dungeon chosen in the lobby (challenge menu, daily dungeon, a difficulty of the day the
// server opened, the ready screen's start) is fought to its result screen.
public class DailyDungeonTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";

	[Fact]
	public void DailyStageChosenInTheLobbyIsFoughtToItsResult()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/dailyDungeonButton");
		GameHost.RunUntil(() => GameHost.Active("DailyDungeonMain"));
		// The login opened week day 1 and the easy and normal difficulties only.
		Assert.Equal("DAILYNAME1", GameHost.Label("DailyDungeonMain/modeEasy/title"));
		Assert.False(GameHost.Active("DailyDungeonMain/modeNormal/lock"));
		Assert.True(GameHost.Active("DailyDungeonMain/modeHard/lock"));

		GameHost.Click("DailyDungeonMain/modeEasy");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DAILY/WorldMapButton"), 30);

		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=80101"));
		Assert.True(LevelScoreData.instance.isCleared);
		Assert.Empty(GameHost.exceptions);
	}
}
