using Xunit;

namespace Battle;

// When the played character falls in a stage, the revival panel counts down: its revival button
// pays cash (10 the first time, 20 the next) for the character to stand up again with full HP,
// short of it the game's message; its cancel button gives the stage up (the fail result).
public class RevivalTests
{
	const string Pane = "LevelUIManager/revivalPane/";

	// The played character left at 1 HP against the monsters, with the auto battle's tag-out at
	// low HP turned off (the player's character change rate option at 0).
	static void Fall()
	{
		LevelManager.instance.GetMyPlayerAI().status.hp = 1;
		GameHost.RunUntil(() => LevelUIManager.instance.revivalPane.isShowRevival(), 30);
	}

	[Fact]
	public void FallenCharacterIsRevivedForCashOrTheStageGivenUp()
	{
		GameHost.ToLobby();
		MyData my = FriendManager.instance.myData;
		my.cash = 0;
		float changeRate = Monster.TManager<GameConfig>.Instance.characterChangeRate;
		Monster.TManager<GameConfig>.Instance.characterChangeRate = 0f;
		try
		{
			SharedData.stageIndex = 710101;
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled());
			AI player = LevelManager.instance.GetMyPlayerAI();
			Fall();
			Assert.Equal("10", GameHost.Label(Pane + "cashLabel"));

			GameHost.Click(Pane + "revivalButton");
			Assert.Equal("SHOP3", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
			my.cash = 10;
			GameHost.Click(Pane + "revivalButton");
			Assert.False(GameHost.Active(Pane));
			Assert.Same(player, LevelManager.instance.GetMyPlayerAI());
			Assert.False(player.IsDead());
			Assert.Equal(player.status.maxhp, player.status.hp);
			Assert.Equal(0, my.cash);

			Fall();
			Assert.Equal("20", GameHost.Label(Pane + "cashLabel"));
			GameHost.Click(Pane + "cancelButton");
			GameHost.RunUntil(() => GameHost.Active("LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/FAIL_STEP_1/FailNextButton"), 30);
			string sent = GameHost.requests.FindLast(r => r.StartsWith("gameover"));
			Assert.StartsWith("gameoverfailed ", sent);
			// The cash spent on revivals is reported with the stage.
			Assert.Contains("&continue_cash=10", sent);
		}
		finally
		{
			Monster.TManager<GameConfig>.Instance.characterChangeRate = changeRate;
		}
		Assert.Empty(GameHost.exceptions);
	}
}
