using Xunit;

namespace Battle;

// A normal stage chosen in the lobby (battle menu, adventure, the world map's stage button, its
// info panel's enter, the ready screen's start) is fought on the frame loop (auto battle) to its
// result screen, and left for the lobby.
public class StageTests
{
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/";

	// A new player's world map (a stage cleared by another test keeps its own best time).
	static void WorldMap()
	{
		GameHost.ToTitle();
		GameHost.ToLobby();
		Map();
	}

	static void Map()
	{
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
	}

	// The first stage's result reports main quest mission 30002 done (the stand-in's gameovernew for
	// it): the mission-clear popup shows before the result's buttons, which come once it is closed.
	// Each clear's coins join the balance and its exp the team's; a second clear reports no mission.
	// A pet picked into the team comes into the stage (its placeholder model and AI, pet_50001).
	[Fact]
	public void StageChosenInTheLobbyIsFoughtToItsResult()
	{
		GameHost.ToTitle();
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myPetList/_grid/PetSlot"));
		GameHost.Click("ManageMain/myPetList/_grid/PetSlot#4");
		GameHost.Click("PetInfoManage(Clone)/_bottomRightButtonRoot/_selectBtn");
		GameHost.RunUntil(() => FriendManager.instance.myData.slotPetcsn == 5000000101);
		GameHost.ToLobby();
		Map();
		int had = FriendManager.instance.myData.coin;
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		// The stage panel shows the stage and the best clear time the server gives (getmydungeoninfo:
		// none for a new player), then the first clear's.
		Assert.Equal("WORLD_REGION_NAME0 1-1", GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_StageLabel"));
		Assert.Equal("-", GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_timeLabel"));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.GetPetAI() != null);
		GameHost.RunUntil(() => GameHost.Active("MainQuestMissionClearPopup(Clone)"), 30);
		Assert.Equal("Clear the first stage", GameHost.Label("MainQuestMissionClearPopup(Clone)/m_labelTitle"));
		Assert.False(GameHost.Active(Result + "CLEAR_DUNGEON"));
		GameHost.Click("MainQuestMissionClearPopup(Clone)/closeButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DUNGEON/WorldMapButton"));

		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=710101"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-710101"));
		Assert.True(LevelScoreData.instance.isCleared);
		// The coins the result reply gives (addcoin) count up on the panel.
		GameHost.RunUntil(() => GameHost.Label(Result + "m_getCoinLabel") == "20");
		Assert.Equal(had + 20, FriendManager.instance.myData.coin);
		GameHost.RunUntil(() => GameHost.Label(Result + "characterSlot1/expLabel") == "20%");
		string cleared = GameHost.Label(Result + "m_clearTimeLabel");

		GameHost.Click(Result + "CLEAR_DUNGEON/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		Assert.Equal(cleared, GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_timeLabel"));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "CLEAR_DUNGEON/WorldMapButton"), 30);
		Assert.False(GameHost.Active("MainQuestMissionClearPopup(Clone)"));
		Assert.Equal(had + 40, FriendManager.instance.myData.coin);
		GameHost.RunUntil(() => GameHost.Label(Result + "characterSlot1/expLabel") == "40%");
		Assert.Empty(GameHost.exceptions);
	}

	// The ready screen's helpers, the friends added (loner: level 5 by its addfriend reply, grade 2;
	// friend: level 1, grade 3), start sorted by level; the grade box sorts them by grade.
	[Fact]
	public void HelpersAreSortedByLevelOrGrade()
	{
		const string Found = "FriendMain/friendList/randomUserList/GameFriendInviteListSlot/";
		GameHost.ToTitle();
		GameHost.ToLobby();
		try
		{
			GameHost.Click("LobbyMainNew/friendButton");
			GameHost.RunUntil(() => GameHost.Active("FriendMain"));
			GameHost.Frames(2);
			GameHost.Click("FriendMain/tabs/REQUESTED");
			GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
			foreach (string nick in new[] { "friend", "loner" })
			{
				GameHost.Type("FriendMain/friendList/inputText", nick);
				GameHost.RunUntil(() => GameHost.Label(Found + "nameLabel") == nick);
				GameHost.Click(Found + "addBtn");
				GameHost.Click("PopupUI/rootCamera/okButton");
				GameHost.RunUntil(() => GameHost.Popup == nick);
				GameHost.Click("PopupUI/rootCamera/okButton");
			}
			GameHost.ToLobby();
			Map();
			GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
			GameHost.Frames(1);
			GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
			GameHost.RunUntil(() => GameHost.Label("ReadyMain/friendList/FriendListSlot/nameLabel") == "loner");
			GameHost.Click("ReadyMain/topButtonObj/sortGrade");
			Assert.Equal("friend", GameHost.Label("ReadyMain/friendList/FriendListSlot/nameLabel"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			// The server keeps the friends added: the tests after start from a new player.
			Items.Manage.NewPlayer();
		}
	}

	// The main quest mission's clear popup leads to the main quest screen.
	[Fact]
	public void MissionClearPopupGoesToTheMainQuestScreen()
	{
		WorldMap();
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active("MainQuestMissionClearPopup(Clone)/gotoButton"), 60);
		GameHost.Click("MainQuestMissionClearPopup(Clone)/gotoButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && LobbySceneBase.IsCurrentScene(LobbyScene.MainQuest));
		Assert.Empty(GameHost.exceptions);
	}

	// The played character's skill (4001's, whose team the nickname Trainer leads) is a button of the
	// fight: with auto battle off (which would cast it too) nothing is cast until the button is
	// touched; the touch casts it, and the button shows its cool time (5 s), after which the
	// button casts it again in the same fight. A tag button's touch swaps its member in, and the
	// stage's end counts the tag.
	[Fact]
	public void ATouchOnTheSkillButtonCastsTheSkill()
	{
		const string Button = "LevelUIManager/skillButtonPivot/SkillButton(Clone)";
		GameHost.ToTitle();
		GameHost.GuestLogin();
		GameHost.CreatePlayer("Trainer");
		GameHost.RunUntil(GameHost.LobbyIdle, 30);
		try
		{
			SharedData.autoPlay = false;
			Map();
			GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
			GameHost.Frames(1);
			GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isSkillClickEnabled());
			AI player = LevelManager.instance.GetMyPlayerAI();
			Assert.Equal(4001, player.characterId);
			GameHost.Frames(30);
			Assert.Equal(-1, player._skillManager.GetUsingSkillIndex());
			Assert.False(GameHost.Active(Button + "/slider"));

			GameHost.Click(Button);
			GameHost.RunUntil(() => player._skillManager.GetUsingSkillIndex() == 1);
			GameHost.Frames(1);
			Assert.Equal("5", GameHost.Label(Button + "/label"));
			GameHost.RunUntil(() => !GameHost.Active(Button + "/slider"));
			GameHost.Click(Button);
			GameHost.RunUntil(() => GameHost.Active(Button + "/slider"));
			Assert.Equal("5", GameHost.Label(Button + "/label"));

			GameHost.Click("LevelUIManager/tagButtonPivot/TagButton(Clone)#1");
			Assert.NotEqual(4001, LevelManager.instance.GetMyPlayerAI().characterId);
			SharedData.autoPlay = true;
			GameHost.RunUntil(() => GameHost.requests.Exists(r => r.StartsWith("gameovernew sid=" + FriendManager.instance.myData.sid + "&") && r.Contains("tagcnt=1&")), 30);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			SharedData.autoPlay = true;
			GameHost.ToTitle();
		}
	}

	// The second region's stage (720101) holds a level-300 monster that beats a new team: once the
	// revival panel's time runs out the failure is sent (gameoverfailed), the first page offers the
	// next page, whose row leads back to the world map.
	[Fact]
	public void LostStageEndsOnTheFailResult()
	{
		WorldMap();
		GameHost.Click("DungeonRegion/_rightMoveBtn");
		GameHost.Frames(2);
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		Assert.Equal("WORLD_REGION_NAME1 2-1", GameHost.Label("DungeonRegion/infoPanel/dungeonInfo/m_StageLabel"));
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "FAIL_STEP_1/FailNextButton"), 60);

		Assert.False(LevelScoreData.instance.isCleared);
		string sent = GameHost.requests.FindLast(r => r.StartsWith("gameover"));
		Assert.StartsWith("gameoverfailed sid=", sent);
		Assert.Contains("gamekey=stage-720101", sent);

		GameHost.Click(Result + "FAIL_STEP_1/FailNextButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "FAIL_STEP_2/WorldMapButton"));
		GameHost.Click(Result + "FAIL_STEP_2/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
