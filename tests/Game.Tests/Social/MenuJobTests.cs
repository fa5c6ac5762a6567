using UnityEngine;
using Xunit;

namespace Social;

// The lobby's menus of the second half, each opened the way the lobby opens it and its action done
// through the server stand-in.
public class MenuJobTests
{
	const string Ok = "PopupUI/rootCamera/okButton";

	[Fact]
	public void DailyRewardIsClaimedFromTheMissionsScreen()
	{
		// A new player holds no crystals: the reward's 500 (missionList.txt) are all it holds.
		Items.Manage.NewPlayer();
		MissionPagesTests.OpenMissions();
		GameHost.Click("MissionSpecialMain/tabs/Daily");
		GameHost.RunUntil(() => GameHost.Active("MissionSpecialMain/dailyPage"));
		Assert.False(MissionManager.GetMissionData(1).reward_yn);
		// The daily reset: the next midnight, within a day.
		Assert.InRange(FriendManager.instance.myData.next0am - FriendManager.instance.myData.now, 1, 86400);

		int sent = GameHost.requests.Count;
		GameHost.Click("MissionSpecialMain/dailyPage/reward1");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));

		Assert.Contains(Since(sent), r => r.StartsWith("getmissionreward ") && r.EndsWith("&id=1"));
		Assert.Equal("REWARDNAME4 x500", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		Assert.True(MissionManager.GetMissionData(1).reward_yn);
		Assert.Equal(500, FriendManager.instance.myData.cash);
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		Assert.False(GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		// The popup's text goes with its window.
		Assert.DoesNotContain(Object.FindObjectsOfType<UILabel>(), l => l.text == "REWARDNAME4 x500");
		Assert.Empty(GameHost.exceptions);
		// The server's later lists hold the reward taken: the tests after start from a new player.
		Items.Manage.NewPlayer();
	}

	[Fact]
	public void VibrationAndNoticeAlarmAreTurnedOffInTheSettings()
	{
		GameHost.ToLobby();
		PlayerPrefs.SetInt("vibration", 0);
		PlayerPrefs.SetInt("alarmNotice", 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ConfigButton");
		GameHost.RunUntil(() => GameHost.Active("ConfigUI(Clone)"));
		GameHost.Click("ConfigUI(Clone)/tabs/GAME");
		Assert.True(GameHost.Active("ConfigUI(Clone)/GAME/GameOptionPanel"));
		// The page's boxes show the stored options once it has started.
		GameHost.Frames(2);

		GameHost.Click("ConfigUI(Clone)/GAME/GameOptionPanel/vibration/2");
		Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
		Assert.Equal(1, Monster.TManager<GameConfig>.Instance.vibration);
		// The notice alarm is kept once the platform accepts it (off: 1).
		GameHost.Click("ConfigUI(Clone)/GAME/GameOptionPanel/alarmNotice/2");
		Assert.Equal(1, PlayerPrefs.GetInt("alarmNotice"));
		Assert.Empty(GameHost.exceptions);
	}

	// The sent requests since the given count.
	static System.Collections.Generic.List<string> Since(int sent)
	{
		return GameHost.requests.GetRange(sent, GameHost.requests.Count - sent);
	}

	[Fact]
	public void MailRewardIsTakenThroughReadAll()
	{
		// A new player: the rewards an earlier test won wait in this tab too.
		Items.Manage.NewPlayer();
		int sent = GameHost.requests.Count;
		GameHost.Click("LobbyMainNew/_buttonMessage");
		GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getmessagelist ")) && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("MessageUI(Clone)/tabs/OTHER");
		GameHost.RunUntil(() => Since(sent).Exists(r => r.EndsWith("&tab=3")) && !GameHost.Active("ProgressUI/overlay")
			&& GameHost.Label("MessageUI(Clone)/grid/MessageSlot/m_labelName") == "REWARDNAME2 x1,000");
		GameHost.Click("MessageUI(Clone)/readAllButton");
		GameHost.RunUntil(() => GameHost.Active("MessageUI(Clone)/selectPopup/m_gridList/MessageListSelectMessageSlot"));
		// The auto-select checks the tab's mails; touched again, it drops the checks.
		GameHost.Click("MessageUI(Clone)/selectPopup/m_buttonAutoSelect");
		GameHost.RunUntil(() => GameHost.Label("MessageUI(Clone)/selectPopup/m_labelSelectCount") == "1/30");
		Assert.True(GameHost.Active("MessageUI(Clone)/selectPopup/m_spriteAutoSelect"));
		GameHost.Click("MessageUI(Clone)/selectPopup/m_buttonAutoSelect");
		GameHost.RunUntil(() => GameHost.Label("MessageUI(Clone)/selectPopup/m_labelSelectCount") == "0/30");
		GameHost.Click("MessageUI(Clone)/selectPopup/m_gridList/MessageListSelectMessageSlot");
		GameHost.RunUntil(() => GameHost.Label("MessageUI(Clone)/selectPopup/m_labelSelectCount") == "1/30");

		sent = GameHost.requests.Count;
		GameHost.Click("MessageUI(Clone)/selectPopup/m_buttonGet");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Contains(Since(sent), r => r.StartsWith("readmessage ") && r.EndsWith("&sn=7"));
		Assert.Equal("REWARDNAME2 x1,000", GameHost.Label("RewardItemUI(Clone)/countLabel"));
		Assert.False(GameHost.Active("MessageUI(Clone)/selectPopup"));
		// The tab's list, asked again, no longer holds the mail read (the tests after start from a new player).
		GameHost.RunUntil(() => Since(sent).FindLastIndex(r => r.EndsWith("&tab=3")) > Since(sent).FindIndex(r => r.StartsWith("readmessage ")) && !GameHost.Active("ProgressUI/overlay"));
		Assert.False(GameHost.Active("MessageUI(Clone)/grid/MessageSlot"));
		Assert.Empty(GameHost.exceptions);
		Items.Manage.NewPlayer();
	}

	// The mail box opens on the KEY tab; a mail of its list is read by its slot's read button, and its
	// coins arrive with the read's reply, and the top bar shows them.
	[Fact]
	public void MailIsReadFromTheList()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/_buttonMessage");
		GameHost.RunUntil(() => GameHost.Label("MessageUI(Clone)/grid/MessageSlot/m_labelName") == "REWARDNAME2 x1,000" && !GameHost.Active("ProgressUI/overlay"));

		int sent = GameHost.requests.Count, had = FriendManager.instance.myData.coin;
		GameHost.Click("MessageUI(Clone)/grid/MessageSlot/readButton");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Contains(Since(sent), r => r.StartsWith("readmessage ") && r.EndsWith("&sn=1"));
		Assert.Equal(had + 1000, FriendManager.instance.myData.coin);
		Assert.EndsWith((had + 1000).ToString("#,###0"), GameHost.Label("LobbyMainNew/TopUI/etcGroup/eCoin/_coin"));
		// The tab's list, asked again, no longer holds the mail read (the tests after start from a new player).
		GameHost.RunUntil(() => Since(sent).FindLastIndex(r => r.StartsWith("getmessagelist ") && r.EndsWith("&tab=0")) > Since(sent).FindIndex(r => r.StartsWith("readmessage ")) && !GameHost.Active("ProgressUI/overlay"));
		Assert.True(GameHost.Active("MessageUI(Clone)/emptyObject"));
		Assert.Empty(GameHost.exceptions);
		Items.Manage.NewPlayer();
	}

	[Fact]
	public void NoteIsWrittenAndSentFromTheChatWindow()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/chatButton");
		// The window's tabs answer once they have started; the window keeps its tab across lobby
		// loads: the chat tab first, then the notes.
		GameHost.Frames(2);
		GameHost.Click("ChatUI(Clone)/rootCamera/tabAll");
		GameHost.Click("ChatUI(Clone)/rootCamera/tabMessage");
		GameHost.RunUntil(() => GameHost.Active("ChatUI(Clone)/rootCamera/chatMessage"));
		GameHost.Click("ChatUI(Clone)/rootCamera/chatMessage/writeButton");
		GameHost.Type("ChatWriteMessage(Clone)/receiverInput", "friend");
		GameHost.Type("ChatWriteMessage(Clone)/messageInput", "hello there");

		int sent = GameHost.requests.Count;
		GameHost.Click("ChatWriteMessage(Clone)/sendButton");
		GameHost.RunUntil(() => !GameHost.Active("ChatWriteMessage(Clone)"));
		Assert.Contains(Since(sent), r => r.StartsWith("notesend ") && r.EndsWith("&receive_nick=friend&msg=hello there"));
		// The note list is fetched again once the note is sent.
		GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("notelistget ")));
		Assert.Null(GameHost.Popup);
		Assert.Empty(GameHost.exceptions);
	}

	// The character change rate's steppers: each touch steps the rate by one, up or down, and the
	// settings opened again show the rate kept.
	[Fact]
	public void CharacterChangeRateIsSteppedInTheSettings()
	{
		const string Panel = "ConfigUI(Clone)/GAME/GameOptionPanel/";
		GameHost.ToLobby();
		float rate = Monster.TManager<GameConfig>.Instance.characterChangeRate;
		try
		{
			Monster.TManager<GameConfig>.Instance.characterChangeRate = 0.3f;
			OpenGamePage();
			Assert.Equal("30", GameHost.Label(Panel + "characterChangeRate"));
			GameHost.Click(Panel + "characterChangeRatePlus");
			Assert.Equal("31", GameHost.Label(Panel + "characterChangeRate"));
			GameHost.Click(Panel + "characterChangeRateMinus");
			GameHost.Click(Panel + "characterChangeRateMinus");
			Assert.Equal("29", GameHost.Label(Panel + "characterChangeRate"));
			GameHost.Click("ConfigUI(Clone)/closeButton");
			OpenGamePage();
			Assert.Equal("29", GameHost.Label(Panel + "characterChangeRate"));
			Assert.Equal(0.29f, PlayerPrefs.GetFloat("characterChangeRate"), 3);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Monster.TManager<GameConfig>.Instance.characterChangeRate = rate;
		}

		static void OpenGamePage()
		{
			GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ConfigButton");
			GameHost.RunUntil(() => GameHost.Active("ConfigUI(Clone)"));
			GameHost.Click("ConfigUI(Clone)/tabs/GAME");
			// The page shows the rate once it has started.
			GameHost.Frames(2);
		}
	}

	[Fact]
	public void FriendIsFoundAddedSentFriendshipPointsAndRemoved()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		int sent = GameHost.requests.Count;
		GameHost.Click("FriendMain/tabs/REQUESTED");
		// The tab fetches players to suggest (none here) first.
		GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getrandombuddy ")) && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "friend");
		GameHost.RunUntil(() => GameHost.Label("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/nameLabel") == "friend");

		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn");
		Assert.Equal("friend", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "friend");
		GameHost.Click(Ok);
		Assert.Contains(GameHost.requests, r => r.StartsWith("addfriend ") && r.EndsWith("&nick=friend"));
		UserData friend = FriendManager.instance.FindUserData(10002);
		Assert.Equal(FRIEND_STATE.ISFRIEND, friend.buddystate);

		GameHost.Click("FriendMain/tabs/FRIEND");
		Assert.Equal("friend", GameHost.Label("FriendMain/friendList/mainList/MyFriendListSlot/nameLabel"));
		Assert.True(friend.friendship_sender.IsSendable());
		sent = GameHost.requests.Count;
		GameHost.Click("FriendMain/friendList/sendallObj");
		Assert.Equal("FRIEND45", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !friend.friendship_sender.IsSendable());
		Assert.Contains(Since(sent), r => r.StartsWith("sendfriendshippoint ") && r.EndsWith("&send_type=1"));

		// The friend is removed from the list again.
		GameHost.Click("FriendMain/friendList/mainList/MyFriendListSlot/deleteBtn");
		Assert.Equal("friend", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active("FriendMain/friendList/mainList/MyFriendListSlot"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("deletefriend ") && r.EndsWith("&fusn=10002"));
		Assert.Equal(FRIEND_STATE.NOT, friend.buddystate);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void BattleMenuShowsAfterTheRankSummary()
	{
		GameHost.ToLobby();
		SharedData.myPvpRank = 0;
		int sent = GameHost.requests.Count;
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle"));
		Assert.Contains(Since(sent), r => r.StartsWith("getranksummary "));
		Assert.Equal(12, SharedData.myPvpRank);
		Assert.False(GameHost.Active("LobbyMainNew/_gnbCtrl/Lobby"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void PlayersInfoIsShownFromTheFriendSearch()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "stranger");
		GameHost.RunUntil(() => GameHost.Label("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/nameLabel") == "stranger");

		int sent = GameHost.requests.Count;
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/visitBtn");
		GameHost.RunUntil(() => GameHost.Label("UserInfoMain/nickLabel") == "stranger");
		Assert.Contains(Since(sent), r => r.StartsWith("friendinfo ") && r.EndsWith("&fusn=10003"));
		Assert.False(GameHost.Active("FriendMain"));
		Assert.Equal("PVP_GRADE_1", GameHost.Label("UserInfoMain/leagueEmblem/gradeLabel"));
		// The back key goes back to the friends (no tutorial of theirs holds it: the login has it done).
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		Assert.Empty(GameHost.exceptions);
	}
}
