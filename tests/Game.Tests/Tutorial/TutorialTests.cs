using Xunit;

namespace Tutorial;

// A new player whose login reply does not list the stage tutorial (5) as done goes from the title
// straight into it (TitleMain.SwitchNextScene: stage 0 under LevelManager_Tutorial). The web
// server stand-in answers the nickname "Rookie" so (login@nick=Rookie.json); each test leaves a new
// device at the title, so the next test's lobby is a usual guest's.
public class TutorialTests
{
	const string Overlay = "TutorialUI(Clone)";
	static string rookieDevice;

	// The title's guest login as Rookie (created on the first call, the same device after), up to
	// the tutorial stage.
	static void ToTutorial()
	{
		if (rookieDevice != null)
			UnityEngine.Host.deviceId = rookieDevice;
		GameHost.ToTitle(rookieDevice == null);
		GameHost.Call("TitleMain", "ClickKakaoGuestLogin");
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" || GameHost.Active("TitleMain/uiOnceServerList/confirmButton") || GameHost.Active("TitleMain/uiServerList"));
		if (GameHost.Active("TitleMain/uiOnceServerList/confirmButton"))
			GameHost.Click("TitleMain/uiOnceServerList/confirmButton");
		else if (GameHost.Active("TitleMain/uiServerList"))
			GameHost.Click("TitleMain/touchObj");
		if (rookieDevice == null)
		{
			GameHost.RunUntil(() => GameHost.Active("TitleMain/nicknamePanel"));
			GameHost.CreatePlayer("Rookie");
			rookieDevice = UnityEngine.Host.deviceId;
		}
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && GameHost.Active(Overlay + "/textObject"), 30);
	}

	static int TutorialEnds()
	{
		return GameHost.requests.FindAll(r => r.StartsWith("tutorialend ") && r.EndsWith("&step=5")).Count;
	}

	[Fact]
	public void NewPlayerPlaysTheStageTutorialIntoTheLobby()
	{
		try
		{
			ToTutorial();
			Assert.IsType<LevelManager_Tutorial>(LevelManager.instance);
			// The two tutorial characters (built in memory) make the team.
			Assert.Equal(ConstTutorialStep.TS_STAGE_START_VERNA_CSN, FriendManager.instance.myData.csn);
			Assert.Equal("[FFAD1A]Rookie[-], this is your first fight.", GameHost.Label(Overlay + "/textObject/textLabel"));

			GameHost.Click(Overlay);
			Assert.Equal(103, TutorialDataManager.instance.currentStep);
			GameHost.Click(Overlay);
			// Input is given back: the monster is fought, the closing scene plays, the end is sent.
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main", 60);

			Assert.Contains(GameHost.requests, r => r.StartsWith("tutorialend ") && r.EndsWith("&step=5"));
			Assert.True(FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.STAGE));
			// The reply's team replaces the tutorial characters.
			Assert.Equal(1, FriendManager.instance.myData.csn);
			Assert.DoesNotContain(FriendManager.instance.myData.character_list, c => c.csn < 0);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
	// The skip button asks first (the tutorial's TUTORIAL_TEXT key) and holds the fight meanwhile;
	// closing gives it back, OK ends the tutorial at the server and leaves for the lobby.
	[Fact]
	public void SkipAsksThenEndsTheTutorialIntoTheLobby()
	{
		try
		{
			ToTutorial();
			int ends = TutorialEnds();
			GameHost.Click(Overlay + "/skipBtnObject");
			Assert.Equal("TUTORIAL_TEXT5", GameHost.Label(Overlay + "/skipPopupUIObj/skipPopupLabel"));
			Assert.False(LevelManager.instance.isControlEnabled());
			GameHost.Click(Overlay + "/skipPopupUIObj/closeButton");
			Assert.False(GameHost.Active(Overlay + "/skipPopupUIObj"));
			Assert.True(LevelManager.instance.isControlEnabled());
			Assert.Equal(ends, TutorialEnds());

			GameHost.Click(Overlay + "/skipBtnObject");
			GameHost.Click(Overlay + "/skipPopupUIObj/okButton");
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Equal(ends + 1, TutorialEnds());
			Assert.True(FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.STAGE));
			Assert.Equal(1, FriendManager.instance.myData.csn);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
