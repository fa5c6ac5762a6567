// The lobby's menus of the second half: missions, quests and tutorial, mail, notes and chat,
// friends, rankings, user info, options and notices, as the lobby scene and the popup prefabs hold
// them (which button calls which method, which tab opens which page, arrays a screen indexes).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbySocial(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/SpriteRewardIcon", RewardIconPrefab);
		Host.RegisterPrefab("ui/FullPopupUI", FullPopupPrefab);
		Host.RegisterPrefab("ui/ChatAddressList", AddressListPrefab);
		Host.RegisterPrefab("ui/ChatWriteMessage", NoteWritePrefab);
		Missions(lobby);
		Host.RegisterPrefab("ui/ConfigUI", Config);
		Mail(lobby);
		Friends(lobby);
		// The lobby's chat button opens the chat window (chat, guild chat and notes).
		OnClick(Child(lobby.gameObject, "chatButton"), () => ChatUI.ShowList(true));
	}

	// The lobby's mission button opens the missions screen: a tab box for each MissionSpecialMain.TAB
	// (DAILY .. LOGIN), the daily page with its reward boxes (one for each daily reward mission,
	// each claiming its own), the weekly count reward's button, the event page and the three
	// mission lists.
	static void Missions(LobbyMainNew lobby)
	{
		MissionSpecialMain main = Spawn("MissionSpecialMain", typeof(MissionSpecialMain)).GetComponent<MissionSpecialMain>();
		OnClick(lobby.missionSubButton, () => LobbySceneBase.instance.SwitchScene(LobbyScene.MissionSpecial));

		string[] tabs = { "Daily", "Event", "Weekly", "Challenge", "Login" };
		GameObject tabRoot = Child(main.gameObject, "tabs");
		main.checkbox = new UICustomCheckbox[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
			main.checkbox[i] = MenuTab(tabRoot, tabs[i], main.gameObject, "SelectTab" + tabs[i]);

		GameObject daily = Child(main.gameObject, "dailyPage");
		main.dailyObj = new[] { daily };
		main.weeklyObj = new[] { main.weeklyMissionListGrid.gameObject };
		Put(main.dailyMissionListGrid.gameObject, daily);
		MissionSpecialDailyUI ui = main.dailyMissionUI;
		ui.m_rewardList = new System.Collections.Generic.List<RewardObject>();
		ui.m_rewardEffectList = new System.Collections.Generic.List<GameObject>();
		ui.m_stampList = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < Monster.CommonConst.dailyRewardIdArr.Length; i++)
		{
			int index = i + 1;
			GameObject box = Host.Part(daily, "reward" + index, typeof(RewardObject));
			ui.m_rewardList.Add(box.GetComponent<RewardObject>());
			ui.m_rewardEffectList.Add(Child(box, "effect"));
			ui.m_stampList.Add(Child(box, "stamp"));
			OnClick(box, () => main.SendMessage("OnClickDailyRewardButton", index));
		}
		ui.m_cntLabel = Child(daily, "count").AddComponent<UILabel>();
		ui.m_timerLabel = Child(daily, "timer").AddComponent<UILabel>();
		ui.m_slider = Child(daily, "slider").AddComponent<UISlider>();
		main.countRewardBtn.gameObject.AddComponent<TweenScale>();
		// The weekly page's count reward claims the weekly count mission.
		OnClick(main.countRewardBtn.gameObject, main, "OnClickCountRewardBtn");
		// The event page: the list of the event missions, drawn as the page shows.
		GameObject eventPage = Child(main.gameObject, "eventPage");
		main.eventObj = new[] { eventPage };
		MissionList events = Part<MissionList>(eventPage, "eventMissionListGrid");
		eventPage.AddComponent<MissionEventPage>().list = events;
		foreach (MissionList list in new[] { main.dailyMissionListGrid, main.weeklyMissionListGrid, events })
			list.slotPrefab = Resources.Load<GameObject>("QuestMissionSlot");

		// The login page: a slot for each day of the login reward list (seven), each icon with
		// its pulse tween.
		GameObject login = Host.Part(main.gameObject, "loginPage", typeof(accLoginMissionTab));
		accLoginMissionTab tab = login.GetComponent<accLoginMissionTab>();
		tab.slots = new accLoginMissionSlot[7];
		for (int i = 0; i < tab.slots.Length; i++)
		{
			tab.slots[i] = Host.Part(tab.objectAccSlot, "slot" + (i + 1), typeof(accLoginMissionSlot)).GetComponent<accLoginMissionSlot>();
			tab.slots[i].icon.AddComponent<TweenScale>();
		}
		main.loginObj = new[] { login };
		login.SetActive(false);
		eventPage.SetActive(false);
		// The lobby's event mission button opens the missions screen on its event tab.
		OnClick(Child(lobby.gameObject, "eventMissionButton"), lobby, "ClickMissionSceneToEventTab");
	}

	// The event page, as it shows, lists the event missions (MissionType.EVENT).
	internal sealed class MissionEventPage : MonoBehaviour
	{
		public MissionList list;

		void OnEnable()
		{
			list.OnActivate((int)MissionType.EVENT);
		}
	}

	// The settings window (GNB's Config button): a tab box for each ConfigUI.TAB_TYPE showing its
	// page; the game page holds two boxes (on, off) for each option and the push setting's notice
	// (appPushAlarm, its label), the sound page likewise.
	static void Config(GameObject prefab)
	{
		ConfigUI config = prefab.GetComponent<ConfigUI>();
		GameObject tabRoot = Child(config.gameObject, "tabs");
		string[] pages = System.Enum.GetNames(typeof(ConfigUI.TAB_TYPE));
		config.checkBoxList = new UICustomCheckbox[pages.Length - 1];
		config.settingPanels = new GameObject[pages.Length - 1];
		for (int i = 0; i < config.checkBoxList.Length; i++)
		{
			config.settingPanels[i] = Child(config.gameObject, pages[i]);
			config.checkBoxList[i] = MenuTab(tabRoot, pages[i], config.gameObject, "OnActive", i);
		}
		MenuPrefabClick(Child(config.gameObject, "closeButton"), config, "OnClickToClose");

		// The my info page (MyInfoPanel): the player's nickname, server and coupon, the login buttons
		// that the login shows, and the server change.
		MyInfoPanel info = Part<MyInfoPanel>(config.settingPanels[(int)ConfigUI.TAB_TYPE.MYINFO], "MyInfoPanel");
		MenuPrefabClick(info.guestLogoutButton, info, "ClickToGuestLogout");
		MenuPrefabClick(info.kakaoLoginButton, info, "ClickToKakaoLogin");
		MenuPrefabClick(info.kakaoLogoutButton, info, "ClickTokakaoLogout");
		MenuPrefabClick(info.appleLoginButton, info, "ClickToAppleLogin");
		MenuPrefabClick(info.appleLogoutButton, info, "ClickToAppleLogout");
		MenuPrefabClick(Child(info.gameObject, "changeServerButton"), info, "ClickChangeServer");
		MenuPrefabClick(info.coupon_, info, "ClickCoupon");

		// The game info page (GameInfoPanel): the version and ids with their copy buttons, the guide,
		// customer service, policy and withdrawal buttons; the developers' support panel starts shut.
		GameInfoPanel gameInfo = Part<GameInfoPanel>(config.settingPanels[(int)ConfigUI.TAB_TYPE.ETC], "GameInfoPanel");
		gameInfo.devSupportPanel.gameObject.SetActive(false);
		MenuPrefabClick(Child(gameInfo.gameObject, "copyButton"), gameInfo, "ClickCopy");
		MenuPrefabClick(gameInfo.kakaocopyButton.gameObject, gameInfo, "ClickKakaoCopy");
		MenuPrefabClick(Child(gameInfo.gameObject, "guideButton"), gameInfo, "ClickGuide");
		MenuPrefabClick(Child(gameInfo.gameObject, "csButton"), gameInfo, "ClickCS");
		MenuPrefabClick(Child(gameInfo.gameObject, "policyButton"), gameInfo, "ClickPolicy");
		MenuPrefabClick(Child(gameInfo.gameObject, "withdrawButton"), gameInfo, "ClickWithdraw");

		GameObject gamePage = config.settingPanels[(int)ConfigUI.TAB_TYPE.GAME];
		GameOptionPanel game = Child(gamePage, "GameOptionPanel").AddComponent<GameOptionPanel>();
		game._panel_AppPushAlarm = Child(game.gameObject, "appPushAlarm");
		game._panel_AppPushAlarmLabel = Child(game._panel_AppPushAlarm, "label").AddComponent<UILabel>();
		game._labelCharacterChangeRate = Child(game.gameObject, "characterChangeRate").AddComponent<UILabel>();
		// The character change rate's steppers (+, -): a press steps the rate, a hold repeats the step,
		// as each button's checker tells the panel.
		string[] steps = { "Plus", "Minus" };
		game.holdChecker = new HoldChecker[steps.Length];
		for (int i = 0; i < steps.Length; i++)
		{
			GameObject button = Child(game.gameObject, "characterChangeRate" + steps[i]);
			button.AddComponent<BoxCollider2D>();
			game.holdChecker[i] = button.AddComponent<HoldChecker>();
			game.holdChecker[i].beginMessage = "OnTouchBegin" + steps[i];
			game.holdChecker[i].holdMessage = "OnTouchHold" + steps[i];
		}
		game._checkboxesVibration = MenuOptions(game, "vibration", "OnSelectVibration");
		game._checkboxesAutoScreenOff = MenuOptions(game, "autoScreenOff", "OnSelectAutoScreenOff");
		game._checkboxesProfileThumb = MenuOptions(game, "profileThumb", "OnSelectShowPicture");
		game._checkboxesAutoReversalAttack = MenuOptions(game, "autoCounterAttack", "OnSelectAutoCounterAttack");
		game._checkboxesGuide = MenuOptions(game, "guide", "OnSelectGuide");
		game._checkboxesBossAnimation = MenuOptions(game, "bossAnimation", "OnSelectBossAnimation");
		game._checkboxesAlarmForNotice = MenuOptions(game, "alarmNotice", "OnSelectAlarmNotice");
		game._checkboxesAlarmForNoticeNight = MenuOptions(game, "alarmNoticeNight", "OnSelectAlarmNoticeNight");
		game._checkboxesAlarmForKakaoMsg = MenuOptions(game, "alarmKakaoMsg", "OnSelectAlarmKakaoMsg");
		game._checkboxeControlType = MenuOptions(game, "controlType", "OnChangeControllType");
		game._checkboxesAlarmNoticeGuildMaster = MenuOptions(game, "alarmGuildMaster", "OnSelectAlarmNoticeGuildMaster");
		game._checkboxesEventNoticeAlarm = MenuOptions(game, "eventNoticeAlarm", "OnSelectEventNoticeAlarm");
		game._checkboxeNormalChatting = MenuOptions(game, "normalChatting", "OnSelectNormalChatting");
		game.blockList = new GameObject[(int)GameOptionPanel.BLOCK_TYPE.MAX];
		for (int i = 0; i < game.blockList.Length; i++)
			game.blockList[i] = Child(game.gameObject, "block" + i);

		GameObject soundPage = config.settingPanels[(int)ConfigUI.TAB_TYPE.DETAIL];
		SoundOptionPanel sound = Child(soundPage, "SoundOptionPanel").AddComponent<SoundOptionPanel>();
		sound._checkboxesFrameRate = MenuOptions(sound, "frameRate", "OnSelectFrame");
		sound._checkboxesQuality = MenuOptions(sound, "quality", "OnSelectQuality");
		sound._checkboxesSpringCamera = MenuOptions(sound, "springCamera", "OnSelectSpringCamera");
	}

	// A reward's sprite icon: a front and a main group, each an icon with its line and summon marks.
	static void RewardIconPrefab(GameObject prefab)
	{
		SpriteRewardIcon icon = prefab.GetComponent<SpriteRewardIcon>();
		icon.m_frontSprite = IconGroup(prefab, "front");
		icon.m_mainSprite = IconGroup(prefab, "main");
	}

	static SpriteIconObject IconGroup(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		return new SpriteIconObject
		{
			gameObject = go,
			iconSprite = Part<UISprite>(go, "icon"),
			lineSprite = Part<UISprite>(go, "line"),
			summonsSprite = Part<UISprite>(go, "summons"),
		};
	}

	// The full-screen reward popup: a panel for each of its kinds, its texts (shown and hidden with
	// the window) and its OK button.
	static void FullPopupPrefab(GameObject prefab)
	{
		FullPopupUI popup = prefab.GetComponent<FullPopupUI>();
		GameObject window = popup.rootCamera.gameObject;
		foreach (UILabel text in new[] { popup.rewardLabel, popup.rewardTip, popup.title, popup.desc, popup.btnLabel, popup.rewardCount, popup.muchRewardMsg })
			Put(text.gameObject, window);
		for (int i = 0; i < popup.panelList.Length; i++)
			popup.panelList[i] = Part<UIPanel>(window, "panel" + i);
		MenuPrefabClick(Child(window, "okButton"), popup, "onPressOk");
	}

	// The chat window's buttons: each tab shows its mode, the notes page has a write button and the
	// window a close button.
	static void ChatNotesPrefab(GameObject prefab)
	{
		ChatUI chat = prefab.GetComponent<ChatUI>();
		string[] tabMethods = { "OnClickChatAll", "OnClickChatGuild", "OnClickChatMessage" };
		for (int i = 0; i < tabMethods.Length; i++)
		{
			chat._tabs[i].gameObject.AddComponent<BoxCollider2D>();
			chat._tabs[i].radioButtonRoot = chat.rootCamera.transform;
			chat._tabs[i].eventReceiver = prefab;
			chat._tabs[i].functionName = tabMethods[i];
		}
		GameObject notes = chat.chatObjects[(int)ChatUI.ChatMode.Message]._chatObject;
		MenuPrefabClick(Child(notes, "writeButton"), chat, "WriteNote");
		MenuPrefabClick(Child(chat.rootCamera.gameObject, "closeButton"), chat, "OnClose");
	}

	// The note writing popup: the receiver and text fields, the address, send and close buttons.
	static void NoteWritePrefab(GameObject prefab)
	{
		ChatWriteMessage write = prefab.GetComponent<ChatWriteMessage>();
		MenuPrefabClick(Child(prefab, "addressButton"), write, "OnClickAddress");
		MenuPrefabClick(Child(prefab, "sendButton"), write, "OnClickSend");
		MenuPrefabClick(Child(prefab, "closeButton"), write, "OnClose");
	}

	// The note's address list: its two tabs (friends, checked first, and guild members), each telling
	// the list to draw its rows; a row (ChatAddressSlot) picks its nickname as the receiver.
	static void AddressListPrefab(GameObject prefab)
	{
		ChatAddressList list = prefab.GetComponent<ChatAddressList>();
		GameObject tabRoot = Child(prefab, "tabs");
		list._checkBox = new[] { MenuTab(tabRoot, "friend", prefab, "OnActivate"), MenuTab(tabRoot, "guild", prefab, "OnActivate") };
		list._checkBox[0].startsChecked = true;
		Object.DestroyImmediate(list._prefab);
		list._prefab = Resources.Load<GameObject>("ChatAddressSlot");
		if (list._prefab.GetComponent<BoxCollider2D>() == null)
			list._prefab.AddComponent<BoxCollider2D>();
		MenuPrefabClick(list._prefab, list._prefab.GetComponent<ChatAddressSlot>(), "Selected");
	}

	// The lobby's mail button opens the mail box; the mail box has a tab for each MESSAGE_TAB, a
	// list whose slots' read button reads their message, a "read all" button that opens the pick
	// list, and a close button; the pick list's slots check a message, its auto-select button checks
	// the tab's messages and its get button takes the checked ones.
	static void Mail(LobbyMainNew lobby)
	{
		lobby._buttonMessage.AddComponent<BoxCollider2D>();
		lobby._buttonMessage.AddComponent<ClickOpenMessageUI>();
		Host.RegisterPrefab("ui/MessageUI", MailPrefab);
	}

	static void MailPrefab(GameObject prefab)
	{
		MessageUI mail = prefab.GetComponent<MessageUI>();
		GameObject slot = Resources.Load<GameObject>("MessageListSelectMessageSlot");
		MenuPrefabClick(slot, slot.GetComponent<MessageListSelectMessageSlot>(), "onClickCheckbox");
		mail.slotPrefab = Resources.Load<GameObject>("MessageSlot");
		GameObject read = Child(mail.slotPrefab, "readButton");
		if (read.GetComponent<MailReadCalls>() == null)
		{
			read.AddComponent<UIButton>();
			read.AddComponent<MailReadCalls>().slot = mail.slotPrefab.GetComponent<MessageListSelectMessageSlot>();
		}
		string[] tabs = System.Enum.GetNames(typeof(MESSAGE_TAB));
		GameObject tabRoot = Child(prefab, "tabs");
		mail.tabs = new UICustomCheckbox[tabs.Length - 1];
		for (int i = 0; i < mail.tabs.Length; i++)
			mail.tabs[i] = MenuTab(tabRoot, ((MESSAGE_TAB)i).ToString(), prefab, "OnSelectTab", i);
		MenuPrefabClick(Child(prefab, "readAllButton"), mail, "OnClickReadAll");
		MenuPrefabClick(Child(prefab, "closeButton"), mail, "OnClickClose");

		MessageListSelectPopupUI pick = mail.selectPopup;
		pick.m_prefabList = slot;
		pick.m_prefabMainCategory = Resources.Load<GameObject>("MessageListSelectCategorySlot");
		pick.m_prefabSubCategory = pick.m_prefabMainCategory;
		MenuPrefabClick(pick.m_buttonGet.gameObject, pick, "onClickGet");
		MenuPrefabClick(pick.m_buttonAutoSelect.gameObject, pick, "onClickAutoSelectMessage");
		Object.DestroyImmediate(pick.m_objectSelectCategory);
		Object.DestroyImmediate(pick.m_objectListEmptyMsg);
		pick.m_objectSelectCategory = Part<UILabel>(pick.gameObject, "selectCategoryMsg").gameObject;
		pick.m_objectListEmptyMsg = Part<UILabel>(pick.gameObject, "listEmptyMsg").gameObject;
		pick.gameObject.SetActive(false);
	}

	// The onClick entry of the mail list slot's read button: the slot's message to MessageUI.ReadMessage.
	internal sealed class MailReadCalls : MonoBehaviour
	{
		public MessageListSelectMessageSlot slot;

		void OnClick()
		{
			MessageUI.instance.ReadMessage(slot.data);
		}
	}

	// The lobby's friend button opens the friends screen: a tab box for each FRIEND_TAB, the search
	// field (its submit looks the nickname up), the list slots with their buttons, and send-all.
	static void Friends(LobbyMainNew lobby)
	{
		FriendMain main = Spawn("FriendMain", typeof(FriendMain)).GetComponent<FriendMain>();
		OnClick(Child(lobby.gameObject, "friendButton"), () => LobbySceneBase.instance.SwitchScene(LobbyScene.Friend));
		MyFriendList list = main.friendList;
		GameObject tabRoot = Child(main.gameObject, "tabs");
		foreach (FRIEND_TAB tab in new[] { FRIEND_TAB.KAKAOFRIEND, FRIEND_TAB.FRIEND, FRIEND_TAB.REQUESTED, FRIEND_TAB.INVITE })
		{
			GameObject box = Host.Part(tabRoot, tab.ToString(), typeof(OpenFriendTab));
			box.AddComponent<BoxCollider2D>();
			box.GetComponent<OpenFriendTab>().friendTab = tab;
		}
		list.inputText.onSubmit.Add(new EventDelegate(list, "OnSubmit"));
		// The list's sort (sortObj): by login time, as each list starts, or by name, one radio group;
		// the name box tells the list.
		Put(list.sortLoginTimeCheck.gameObject, list.sortObj);
		list.sortLoginTimeCheck.gameObject.AddComponent<BoxCollider2D>();
		list.sortLoginTimeCheck.radioButtonRoot = list.sortObj.transform;
		list.sortLoginTimeCheck.functionName = null;
		MenuTab(list.sortObj, "sortNameCheck", list.gameObject, "OnActivate");
		OnClick(list.sendallObj, list, "OnSendFriendShipAll");

		GameObject found = Resources.Load<GameObject>("GameFriendInviteListSlot");
		GameFriendInviteListSlot foundSlot = found.GetComponent<GameFriendInviteListSlot>();
		MenuPrefabClick(foundSlot.addBtn.gameObject, foundSlot, "ClickAdd");
		MenuPrefabClick(foundSlot.visitBtn.gameObject, foundSlot, "ClickVisit");
		list.gameFriendInvitePrefab = found;

		GameObject friend = Resources.Load<GameObject>("MyFriendListSlot");
		MyFriendListSlot friendSlot = friend.GetComponent<MyFriendListSlot>();
		MenuPrefabClick(friendSlot.sendBtn.gameObject, friendSlot, "ClickSend");
		MenuPrefabClick(friendSlot.visitBtn.gameObject, friendSlot, "ClickVisit");
		MenuPrefabClick(friendSlot.acceptBtn.gameObject, friendSlot, "ClickAccept");
		MenuPrefabClick(friendSlot.deleteBtn.gameObject, friendSlot, "ClickDelete");
		// The time until friendship points can be sent again shows in a label of its own (the prefab
		// is kept from an earlier lobby's wiring after the first).
		if (wiredPrefabs.Add(friend))
			Part<UILabel>(friendSlot.timeObjectPoint, "label");
		list.friendPrefab = friend;
		list.acceptPrefab = friend;
		// A slot that is done with (a friend removed) tells its list through the list's grid.
		list.mainList.gameObject.AddComponent<MenuSlotRelay>().list = list;

		// A player's info (from a list's visit button): add as a friend, send friendship points,
		// invite to the guild.
		UserInfoMain info = Spawn("UserInfoMain", typeof(UserInfoMain)).GetComponent<UserInfoMain>();
		OnClick(info.addButton.gameObject, info, "ClickAdd");
		OnClick(info.sendButton.gameObject, info, "ClickSend");
		OnClick(info.guildInviteButton.gameObject, info, "OnClickGuildInvite");
		Part<UILabel>(info.timeObjectPoint, "label");
		// The add button pulses (its first child's tween).
		Part<TweenScale>(info.addButton.gameObject, "scale");
		// The team's three characters and the pet, each character with its name and grade.
		info.characterView.dataList = new CharacterViewData[4];
		info.nameLabel = new UILabel[3];
		info.gradeGauges = new UIImageGauge[3];
		for (int i = 0; i < info.characterView.dataList.Length; i++)
			info.characterView.dataList[i] = new CharacterViewData();
		for (int i = 0; i < info.nameLabel.Length; i++)
		{
			info.nameLabel[i] = Part<UILabel>(info.gameObject, "name" + (i + 1));
			info.gradeGauges[i] = Part<UIImageGauge>(info.gameObject, "grade" + (i + 1));
		}
		GaugeIcons(info.gameObject);
		info.leagueEmblem = new[] { Part<EmblemIcon>(info.gameObject, "leagueEmblem") };
	}

	// The friend list's grid passes a slot's DeleteSlot on to the list.
	internal sealed class MenuSlotRelay : MonoBehaviour
	{
		public MyFriendList list;

		void DeleteSlot(object item)
		{
			list.SendMessage("DeleteSlot", item);
		}
	}
}
