/*
 * Both tests start the easy daily stage through the lobby's challenge menu, via StartDailyStage,
 * and wait until the fight hands over control. They then drive the level UI by clicks and check
 * the outcome in time scale, scene and GameHost.requests, the log of calls sent to the server.
 */
using UnityEngine;
using Xunit;

namespace Battle;

// The battle's pause panel (the pause button stops time; continue goes on; the lobby button asks
// GAME1, then reports the failure and leaves for the lobby), and the daily stage's replay from its
// result, which starts the stage again in place and ends on a new result.
public class PauseReplayTests
{
	/// <summary>
	/// The daily clear row, which holds both ReplayButton and WorldMapButton.
	/// </summary>
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/CLEAR_DAILY/";

	static void StartDailyStage()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/dailyDungeonButton");
		GameHost.RunUntil(() => GameHost.Active("DailyDungeonMain"));
		GameHost.Click("DailyDungeonMain/modeEasy");
		GameHost.Click("ReadyMain/startButton");
		// Waiting for control keeps the pause button from being clicked before the fight runs.
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled());
	}

	[Fact]
	public void FightIsPausedContinuedAndLeftForTheLobby()
	{
		StartDailyStage();
		GameHost.Click("LevelUIManager/pauseButton");
		Assert.True(GameHost.Active("LevelUIManager/pausePanel"));
		Assert.Equal(0f, Time.timeScale);
		GameHost.Click("LevelUIManager/pausePanel/continueButton");
		Assert.False(GameHost.Active("LevelUIManager/pausePanel"));
		Assert.Equal(1f, Time.timeScale);

		GameHost.Click("LevelUIManager/pauseButton");
		GameHost.Click("LevelUIManager/pausePanel/mainlobbyButton");
		Assert.Equal("GAME1", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		// The failure report names the stage by its game key, stage-80101.
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameoverfailed ") && r.Contains("gamekey=stage-80101"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void ReplaySendsANewStartAndEndsOnANewResult()
	{
		StartDailyStage();
		GameHost.RunUntil(() => GameHost.Active(Result + "ReplayButton"), 30);
		// Counted before the click, so the checks below see exactly one new start and one new
		// result beyond the first run's.
		int starts = GameHost.requests.FindAll(r => r.StartsWith("startgame ") && r.Contains("stage=80101")).Count;
		int results = GameHost.requests.FindAll(r => r.StartsWith("gameovernew ")).Count;
		GameHost.Click(Result + "ReplayButton");
		// The old result must hide first, or the WorldMapButton wait would match the result still
		// on screen.
		GameHost.RunUntil(() => !GameHost.Active("LevelUIManager/levelClear"));
		GameHost.RunUntil(() => GameHost.Active(Result + "WorldMapButton"), 30);

		Assert.Equal(starts + 1, GameHost.requests.FindAll(r => r.StartsWith("startgame ") && r.Contains("stage=80101")).Count);
		Assert.Equal(results + 1, GameHost.requests.FindAll(r => r.StartsWith("gameovernew ")).Count);
		// The replay stays in the battle scene and never passes through the lobby.
		Assert.Equal("sceneBase", GameHost.Scene);
		Assert.Empty(GameHost.exceptions);
	}
}
