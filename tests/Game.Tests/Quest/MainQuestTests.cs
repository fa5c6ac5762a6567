using UnityEngine;
using Xunit;

namespace Quest;

// The main quest: the chapters of text/data/mainQuestData.txt (chapter 1: missions 30001, 30002;
// chapter 2, after chapter 1: mission 30101), opened from the lobby, its story dialog and the
// mission rewards, with the rules that open the next mission and chapter.
public class MainQuestTests
{
	const string Slot = "MainQuestMain/chapterGrid/MainQuestChapterSlot";
	const string Text = "MainQuestMain/dialog/m_textBox/m_labelText";
	const string Tap = "MainQuestMain/dialog/m_textBox/m_collider";
	const string MissionPopup = "MissionControlShortcutPopupUI(Clone)";

	// The player's progress in the quest: the mission in play and the missions' rewards.
	static void Progress(int lastMission, bool firstRewarded, bool secondRewarded)
	{
		FriendManager.instance.myData.last_main_quest_mission = 0;
		FriendManager.instance.myData.last_main_quest_mission = lastMission;
		MissionManager.GetMissionData(30001).reward_yn = firstRewarded;
		MissionManager.GetMissionData(30002).reward_yn = secondRewarded;
	}

	// The lobby's main quest button, until the player's missions have come and the chapters show.
	static void OpenMainQuest()
	{
		int sent = GameHost.requests.Count;
		GameHost.Call("LobbyMainNew", "OnClickMainQuest");
		GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("getmissionlist ")) >= 0 && !GameHost.Active("ProgressUI/overlay"));
	}

	// A touch on the first chapter, repeated while its opening effect holds touches back.
	static void PickFirstChapter()
	{
		GameHost.RunUntil(() =>
		{
			GameHost.Click(Slot);
			return GameHost.Active("MainQuestMain/dialog");
		});
	}

	// The popup with what the mission asks follows the start dialog, unless the code holds mission
	// popups back (CommonUtil.ExceptionShowMissionClearPopup: a tutorial, a purchase, guild alarms).
	static void CloseMissionPopup()
	{
		if (GameHost.Active(MissionPopup))
			GameHost.Click(MissionPopup + "/m_cancelButton");
	}

	// A claimed reward stays claimed in the server's later lists: the tests after start from a new player.
	[Fact]
	public void FirstMissionIsPlayedAndItsRewardClaimedFromTheLobby()
	{
		try { FirstMissionIsPlayedAndItsRewardClaimed(); }
		finally { Items.Manage.NewPlayer(); }
	}

	static void FirstMissionIsPlayedAndItsRewardClaimed()
	{
		GameHost.ToLobby();
		Progress(0, false, false);
		OpenMainQuest();
		GameHost.RunUntil(() => GameHost.Label(Slot + "/m_labelCount") == "(0/2)");
		Assert.Equal("The Ruined Village", GameHost.Label(Slot + "/m_labelName"));
		Assert.Equal("0/3", GameHost.Label("MainQuestMain/progressLabel"));

		// The first mission's start dialog, a tap a line, then what the mission asks.
		PickFirstChapter();
		GameHost.RunUntil(() => GameHost.Label(Text) == "The village burned last night. Will you help us?");
		GameHost.Click(Tap);
		GameHost.RunUntil(() => GameHost.Label(Text) == "Gather your team and come back to me.");
		GameHost.Click(Tap);
		GameHost.RunUntil(() => !GameHost.Active("MainQuestMain/dialog"));
		Assert.Equal(30001, FriendManager.instance.myData.last_main_quest_mission);
		CloseMissionPopup();

		// The server counts it done: the chapter plays its reward dialog, then claims the reward.
		int sent = GameHost.requests.Count;
		GameHost.Click(Slot);
		GameHost.RunUntil(() => GameHost.Label(Text) == "Your team is ready. Take this for the road.");
		GameHost.Click(Tap);
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getmissionreward ") && r.EndsWith("&id=30001"));
		Assert.Equal("REWARDNAME4 x100", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		Assert.Equal("1/3", GameHost.Label("MainQuestMain/progressLabel"));
		Assert.True(MissionManager.GetMissionData(30001).reward_yn);
		Assert.Empty(GameHost.exceptions);
	}

	// The first stage's result reports chapter 1's last mission done, and the server's later list
	// says so: the chapter claims its reward, and chapter 2 opens.
	[Fact]
	public void StageReportsTheLastMissionDoneAndItsRewardOpensChapterTwo()
	{
		try
		{
			GameHost.ToLobby();
			Progress(30002, true, false);
			SharedData.stageIndex = 710101;
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.Active("MainQuestMissionClearPopup(Clone)"), 60);
			GameHost.ToLobby();
			OpenMainQuest();
			int sent = GameHost.requests.Count;
			PickFirstChapter();
			GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
			Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getmissionreward ") && r.EndsWith("&id=30002"));
			GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
			Assert.Equal("2/3", GameHost.Label("MainQuestMain/progressLabel"));
			// Chapter 2 plays its opening, then shows unlocked.
			GameHost.Frames(2);
			MainQuestChapterSlot second = MainQuestMain.instance.chapterGrid.GetItem(1).GetComponent<MainQuestChapterSlot>();
			GameHost.RunUntil(() => !second.m_objectLock.activeSelf && !second.m_spriteEffectBG.gameObject.activeSelf);
			Assert.Equal(2, second.data.id);
			Assert.Empty(GameHost.exceptions);
		}
		finally { Items.Manage.NewPlayer(); }
	}

	// A mission opens after the one it requires has its reward claimed; past a chapter's last
	// mission comes the next chapter's first.
	[Theory]
	[InlineData(0, false, false, 30001)]
	[InlineData(30001, false, false, 0)]
	[InlineData(30001, true, false, 30002)]
	[InlineData(30002, true, false, 0)]
	[InlineData(30002, true, true, 30101)]
	public void NextMissionOpensOnceTheRequiredRewardIsClaimed(int lastMission, bool firstRewarded, bool secondRewarded, int next)
	{
		GameHost.ToLobby();
		Progress(lastMission, firstRewarded, secondRewarded);
		Assert.Equal(next, MainQuestDataManager.instance.GetAbleNextMissionId(lastMission));
	}

	// The progress counts the missions of the chapters before the player's and, in its chapter,
	// those before the mission in play, with that one once its reward is claimed.
	[Theory]
	[InlineData(0, false, false, 0)]
	[InlineData(30001, false, false, 0)]
	[InlineData(30001, true, false, 1)]
	[InlineData(30002, true, false, 1)]
	[InlineData(30002, true, true, 2)]
	[InlineData(30101, true, true, 2)]
	public void ProgressCountsTheMissionsWhoseRewardIsClaimed(int lastMission, bool firstRewarded, bool secondRewarded, int cleared)
	{
		GameHost.ToLobby();
		Progress(lastMission, firstRewarded, secondRewarded);
		Assert.Equal(new System.Collections.Generic.KeyValuePair<int, int>(cleared, 3), MainQuestDataManager.instance.GetMissionProcessState());
	}

	// The second chapter stays locked, and takes no pick, until the first chapter's last mission
	// has its reward claimed.
	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void SecondChapterOpensWhenTheFirstChaptersLastRewardIsClaimed(bool lastRewarded, bool locked)
	{
		GameHost.ToLobby();
		Progress(30002, true, lastRewarded);
		OpenMainQuest();
		MainQuestChapterSlot second = null;
		GameHost.RunUntil(() =>
		{
			second = MainQuestMain.instance.chapterGrid.GetItem(1).GetComponent<MainQuestChapterSlot>();
			return second.data.id == 2 && second.m_labelCount.text == "(0/1)" && !second.m_spriteEffectBG.gameObject.activeSelf;
		});
		Assert.Equal(locked, second.m_objectLock.activeSelf);

		UICamera.Click(second.gameObject);
		GameHost.Frames(2);
		Assert.Equal(!locked, MainQuestMain.instance.dialog.gameObject.activeSelf);
		Assert.Empty(GameHost.exceptions);
	}

	// A mission whose reward has been claimed is not offered again: the chapter goes on to the next
	// mission, and no reward is asked for.
	[Fact]
	public void ClaimedRewardIsNotClaimedAgain()
	{
		GameHost.ToLobby();
		Progress(30001, true, false);
		OpenMainQuest();
		int sent = GameHost.requests.Count;
		PickFirstChapter();
		GameHost.RunUntil(() => !GameHost.Active("MainQuestMain/dialog"));
		Assert.Equal(30002, FriendManager.instance.myData.last_main_quest_mission);
		Assert.DoesNotContain(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getmissionreward "));
		CloseMissionPopup();
		Assert.Empty(GameHost.exceptions);
	}

	// The skip button ends the start dialog at once: the lines left are not shown, and the mission
	// becomes the one in play.
	[Fact]
	public void SkipEndsTheStartDialogAtOnce()
	{
		GameHost.ToLobby();
		Progress(0, false, false);
		OpenMainQuest();
		PickFirstChapter();
		GameHost.RunUntil(() => GameHost.Label(Text) == "The village burned last night. Will you help us?");
		GameHost.Click("MainQuestMain/dialog/m_buttonSkip");
		GameHost.RunUntil(() => !GameHost.Active("MainQuestMain/dialog"));
		Assert.Equal("The village burned last night. Will you help us?", MainQuestMain.instance.dialog.m_textBox.m_labelText.text);
		Assert.Equal(30001, FriendManager.instance.myData.last_main_quest_mission);
		CloseMissionPopup();
		Assert.Empty(GameHost.exceptions);
	}
}
