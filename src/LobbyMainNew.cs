/*
 * Runs the lobby main screen as a state machine keyed by the nested Lobby enum, with state_ as the
 * state it shares across methods. Entering from the title loads event rewards, character history
 * and the equipment collection, then walks a fixed chain of states. Each state's _Enter method
 * either shows a popup whose close callback calls ToggleChangeState, or calls ToggleChangeState
 * itself, so the chain ends in Idle. Idle_Enter reads SharedData.lobbyEnterBehavior, builds the
 * scene stack and opens the target lobby scene, then resets that value. Listeners are added in
 * Awake and Start and removed in OnDestroy, and many callbacks are reached by method-name strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class LobbyMainNew : StateMachine.StateBehaviour, Monster.IEventListener
{
	/// <summary>
	/// Character slots are 1-based, so slot 1 maps to _charList[0].
	/// </summary>
	private const int INIT_CHAR_LOBBY_SLOT = 1;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	public static LobbyMainNew instance;

	/// <summary>
	/// Holds the requested state. Idle_Enter and OnDisable write it directly without calling
	/// ChangeState, and Idle_Update later applies the value through SetState.
	/// </summary>
	private Lobby state_;

	public LobbyCharacterView _characterView;
	public LobbyCharacterView _petView;
	public GameObject _guildButton;
	public GameObject _message;
	public GameObject _buttonMessage;
	public GameObject _fortuneButton;
	public GameObject btnNewnotice;
	public GameObject missionSubButton;
	public UIToggle missiontooggleButton;
	public GameObject _panelEventMixPopup3;
	public GameObject _gameObjBuffIconTable;
	public GameObject btnDungeonRegion;
	public GNB.GNBController _gnbCtrl;
	public LobbyBuff _lobbyBuffCtrl;
	public GameObject _ObjFreePass;
	public GameObject _ObjBurningTime;

	/// <summary>
	/// Index of the next guild alarm that ShowPopupList will show. CheckPopupEnd resets it to 0
	/// once every alarm has been shown.
	/// </summary>
	private int _currentPopupIdx;

	/// <summary>
	/// Each entry is one character slot button. Entry i belongs to slot i + 1, and
	/// UpdateCharacterList assumes the list is not empty.
	/// </summary>
	public List<LobbySlotData> _charList = new List<LobbySlotData>();

	/// <summary>
	/// The slot shown in the large character view. UpdateCharacterList moves it back to slot 1 when
	/// its slot has no character.
	/// </summary>
	private int _curCharacterSlot = INIT_CHAR_LOBBY_SLOT;

	private bool IsActiveBurningTime
	{
		get { return SharedData.BurningTime; }
	}

	private bool IsActiveFreePass
	{
		// True while the free-pass timer is still running, or while at least one life free-pass
		// event stage entry exists, even after the timer has ended.
		get { return !TimerManager.instance.freepass.IsTimeEnd() || 0 < SharedData.GetLifeFreePassEventStageDatasCnt(); }
	}

	public GameObject fortuneButton
	{
		get { return _fortuneButton; }
	}

	public GNB.LobbyMainMenu GetGnbMenuState()
	{
		// Without a GNB controller the menu reads as None, which lets Idle_Enter fall through to
		// OnLobbyEnable.
		if (_gnbCtrl != null)
		{
			return _gnbCtrl.GetActiveType();
		}
		return GNB.LobbyMainMenu.None;
	}

	private void Awake()
	{
		instance = this;
		// The object starts hidden and becomes active only when the lobby load-complete event
		// reaches LoadComplete. That first activation also triggers OnEnable and Start.
		gameObject.SetActive(false);

		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_Lobby_LoadComplete, this, "LoadComplete");
		// The handler is given as a method-name string, so renaming OnClickGNBButton would
		// silently stop GNB clicks from reaching it.
		Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton", 1);
		Monster.EventManager.AddEventListener(GlobalEvents.Event_Raid_ProcessLoginResult, this, "OnRaidProcessLoginResult");
		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_QuickLinkType, this, "OnQuickLinkType");

		PlatformPlugins.instance.RemoveAllCachedResponses();
	}

	private void OnDestroy()
	{
		instance = null;
		Monster.EventManager.RemoveEventListener(this);

		// Instance is read only when the global manager already exists, so teardown does not touch
		// a manager that was never created.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
		}
	}

	private void LoadComplete()
	{
		gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		CommonUtil.PlayLobbyBGM();
		// UpdateUI refreshes the buttons, the quest menu and the character views every time the
		// lobby becomes visible, not only the first time.
		UpdateUI();

		// The coroutine is started by name, so StopCoroutine with the same string is able to
		// cancel it. Stopping first keeps at most one delayed advance pending.
		StopCoroutine("IToggleChangeStateDelay");
		StartCoroutine("IToggleChangeStateDelay");
	}

	private IEnumerator IToggleChangeStateDelay()
	{
		// The 0.1 second wait gives Start or an explicit SetState a chance to run first, and
		// SetState cancels this coroutine. On first activation Start's SetState replaces the
		// pending advance from the default state.
		yield return new WaitForSeconds(0.1f);
		ToggleChangeState();
	}

	private void OnDisable()
	{
		// An Idle lobby is marked LobbyEnable when hidden. When it is shown again, Idle_Update
		// sees state_ differ from Idle and calls SetState(LobbyEnable). LobbyEnable_Enter then
		// sets Idle, so Idle_Enter runs again and routes any pending lobbyEnterBehavior.
		StopCoroutine("IToggleChangeStateDelay");

		if (state_ == Lobby.Idle)
		{
			state_ = Lobby.LobbyEnable;
		}
	}

	private void Start()
	{
		// These global listeners also use method-name strings on this gameObject. OnDestroy
		// removes them with removeAllEventListeners.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateUI");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_OPEN_MESSAGE, gameObject, "OpenMessage");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_LOBBY_BUTTON_UPDATE, gameObject, "UpdateUIForOnOff");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UPDATE_EQUIP_HISTORY, gameObject, "UpdateEquipHistoryCount");

		ChatUI.Show(true);
		// Chat UI is shown and installed before the state machine starts, because later states
		// such as onUpdatedMyGuildInfo post into the chat.
		Resources.UnloadUnusedAssets();
		TimeoutObject.Install();
		ChatUI.Install();
		ChatUI.RetryConnectGuildChatServer();
		ChatUI.ShowList(false);

		// The state machine must be initialized before the first SetState below, because SetState
		// calls ChangeState.
		Initialize<Lobby>();

		// Entry from the title runs the full data-loading and popup chain. Every other entry goes
		// through LobbyEnterBehavior and straight to Idle.
		if (SharedData.isEnteredFromTitle)
		{
			SetState(Lobby.InitEnteredFromTitle);
		}
		else
		{
			SetState(Lobby.LobbyEnterBehavior);
		}
	}

	public void SetState(Lobby state)
	{
		// Any pending delayed advance is cancelled first, so an explicitly chosen state is not
		// followed 0.1 seconds later by an unwanted ToggleChangeState.
		StopCoroutine("IToggleChangeStateDelay");

		// While the object is inactive the request is dropped and state_ is left unchanged. The
		// caller gets no signal that this happened.
		if (!gameObject.activeSelf)
		{
			return;
		}

		state_ = state;
		ChangeState(state);
	}

	public Lobby GetState()
	{
		return state_;
	}

	/// <summary>
	/// Defines the order of the title-entry chain: ReturnUserTutorial, InitData, Tutorial, guild
	/// alarms, guild battle deck, the three attendance popups, shop mission, guild guide, mix
	/// select, four monthly discounts, quest check, guest warning, growing help, ChanceLand deck,
	/// silver star reward, then Idle. The enum's numeric values do not follow this order.
	/// </summary>
	public void ToggleChangeState()
	{
		switch (state_)
		{
			case Lobby.ReturnUserTutorial:
				SetState(Lobby.InitData);
				break;
			case Lobby.InitData:
				SetState(Lobby.Tutorial);
				break;
			case Lobby.Tutorial:
				SetState(Lobby.GuildAlram);
				break;
			case Lobby.GuildAlram:
				SetState(Lobby.GuildBattleDeck);
				break;
			case Lobby.GuildBattleDeck:
				SetState(Lobby.AttendancePopup);
				break;
			case Lobby.AttendancePopup:
				SetState(Lobby.AttendanceEventPopup);
				break;
			case Lobby.AttendanceEventPopup:
				SetState(Lobby.AccAttendancePopup);
				break;
			case Lobby.AccAttendancePopup:
				SetState(Lobby.ShopBuyMission);
				break;
			case Lobby.ShopBuyMission:
				SetState(Lobby.GuildJoinGuidePopup);
				break;
			case Lobby.GuildJoinGuidePopup:
				SetState(Lobby.PopupMixSelect);
				break;
			case Lobby.PopupMixSelect:
				SetState(Lobby.MonthlyGrossAutoEnchantDiscount);
				break;
			case Lobby.MonthlyGrossAutoEnchantDiscount:
				SetState(Lobby.MonthlyGrossCrystalDiscount1);
				break;
			case Lobby.MonthlyGrossCrystalDiscount1:
				SetState(Lobby.MonthlyGrossAdvBoostDiscount);
				break;
			case Lobby.MonthlyGrossAdvBoostDiscount:
				SetState(Lobby.MonthlyGrossFeatherDiscount);
				break;
			case Lobby.MonthlyGrossFeatherDiscount:
				SetState(Lobby.QuestOpenCheck);
				break;
			case Lobby.QuestOpenCheck:
				SetState(Lobby.GuestUserWarning);
				break;
			case Lobby.GuestUserWarning:
				SetState(Lobby.GrowingHelp);
				break;
			case Lobby.GrowingHelp:
				SetState(Lobby.ChanceLandGetDeck);
				break;
			case Lobby.ChanceLandGetDeck:
				SetState(Lobby.SilverStarReward);
				break;
			case Lobby.SilverStarReward:
				SetState(Lobby.Idle);
				break;
			case Lobby.LobbyEnterBehavior:
				SetState(Lobby.Idle);
				break;
			// Idle and LobbyEnable are end states, so a delayed call from OnEnable in these states
			// leaves the machine where it is.
			case Lobby.Idle:
				break;
			case Lobby.LobbyEnable:
				break;
		}
	}

	private IEnumerator InitEnteredFromTitle_Enter()
	{
		Debug.Log("InitEnteredFromTitle_Enter In");

		// The guild info request is sent without waiting for it, while the three requests below
		// are yielded one after another. Each failure callback in those three is LoadTitle.
		GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendUpdateMyGuildInfo(gameObject, "onUpdatedMyGuildInfo", true);

		StringBuilder param = new StringBuilder(50);
		param.Append("geteventreward?sid=").Append(FriendManager.instance.myData.sid);
		yield return StartCoroutine(WWWUtil.instance.GetCoroutine(param.ToString(), gameObject, "onSuccessEventReward", "LoadTitle", true, false, true));

		// Setting Length to 0 reuses one builder for each request URL.
		param.Length = 0;
		param.Append("getcharacterhistory?sid=").Append(FriendManager.instance.myData.sid);
		yield return StartCoroutine(WWWUtil.instance.GetCoroutine(param.ToString(), gameObject, "onSuccessGetHistory", "LoadTitle", true, false, true));

		param.Length = 0;
		Type type = typeof(WWWPacket.EquipmentCollectionList);
		param.Append("getequipmentcollectionlist?sid=").Append(FriendManager.instance.myData.sid);
		// This overload uses a typed packet, and its result arrives in
		// onSuccessGetEquipmentHistory, which gets the packet, the text and a failed flag.
		yield return StartCoroutine(WWWUtil.instance.GetCoroutine(param.ToString(), this, type, "onSuccessGetEquipmentHistory"));

		CrackBlessDataManager.instance.RequestCrackblessMaster();

		SharedData.prevShopTab = SHOP_TAB.NONE;
		// The chain starts at ReturnUserTutorial rather than through ToggleChangeState, because
		// InitEnteredFromTitle has no case in that switch.
		SetState(Lobby.ReturnUserTutorial);
	}

	private void onSuccessGetEquipmentHistory(IJsonPacket packet, string text, bool failed)
	{
		// On failure the server text is shown as an OK popup and the equipment collection data is
		// left untouched.
		if (failed)
		{
			PopupUI.instance.ShowOk(text, null, string.Empty);
			return;
		}

		WWWPacket.EquipmentCollectionList collectionList = packet as WWWPacket.EquipmentCollectionList;
		if (collectionList == null)
		{
			Debug.Log("Packet Data is NULL");
			return;
		}

		EquipDataManager.instance.SetEquipmentCollectionData(ref collectionList);
	}

	private void SilverStarReward_Enter()
	{
		Debug.Log("SilverStarReward_Enter IN");

		// The flag is cleared before the request, so re-entering this state does not request the
		// reward a second time. In this branch ToggleChangeState is not called here.
		if (SharedData.isReceiveRewardSilverStar)
		{
			SharedData.isReceiveRewardSilverStar = false;

			Type type = typeof(WWWPacket.SilverStarReward);
			StringBuilder param = new StringBuilder(50);
			// game_type is fixed at 100, the same value that SwitchScene passes for the SilverStar
			// scene.
			param.Append("SilverPVP/Reward?sid=").Append(FriendManager.instance.myData.sid).Append("&game_type=").Append(100);
			WWWUtil.instance.Get(param.ToString(), this, type, "onSuccessSilverStarRewardList", true, false, true);
		}
		else if (SharedData.silverStarPvPInfoStorage.Count > 0 || SharedData.silverStarPvPStrategyStorage.Count > 0)
		{
			EventMenu.EventMenuData eventData = EventMenu.EventMenuDataList.instance.GetData(EventMenu.EventMenuKeyValues.silverstar);
			// A stored deck is cleared when the silverstar event is missing or outside its event
			// time, and the chain then moves on either way.
			if (eventData == null || !eventData.IsAvailableEventTime())
			{
				ClearSilverStarDeck();
			}

			instance.ToggleChangeState();
		}
		else
		{
			instance.ToggleChangeState();
		}
	}

	/// <summary>
	/// Empties both local silver star deck stores and tells the server to save an empty silver-star
	/// deck.
	/// </summary>
	private void ClearSilverStarDeck()
	{
		SharedData.silverStarPvPInfoStorage.Clear();
		SharedData.silverStarPvPStrategyStorage.Clear();

		long[] csns = new long[3];
		int[] strategies = new int[3];

		string url = "savepvpdeck?sid=" + FriendManager.instance.myData.sid;
		// With freshly zeroed arrays no csn is above zero, so no csn or strategy pairs are added.
		// The URL becomes "savepvpdeck?sid=<sid>&silverPVP=1".
		for (int i = 0; i < csns.Length; i++)
		{
			if (csns[i] > 0L)
			{
				url += "&csn" + (i + 1) + "=" + csns[i];
				url += "&strategy" + (i + 1) + "=" + strategies[i];
			}
		}
		url += "&silverPVP=1";

		WWWUtil.instance.Get(url, gameObject, "onSuccessSaveDeck", "onFailedSaveDeck", true, false, true);
	}

	private void ReturnUserTutorial_Enter()
	{
		Debug.Log("ReturnUserTutorial_Enter IN");

		// The dormant flag is cleared before the buff tutorial is shown. OnStepEnd advances the
		// chain when TS_RETURNUSER_BUFF_END finishes.
		if (FriendManager.instance.myData.dormant)
		{
			FriendManager.instance.myData.dormant = false;
			TutorialUI.Show(ConstTutorialStep.TS_RETURNUSER_BUFF_START, instance.gameObject, null);
			return;
		}

		if (FriendManager.instance.myData.dormant_mina_enable)
		{
			// The Mina return tutorial is shown only if the RETURNUSER tutorial step is not
			// already cleared. Otherwise the chain continues right away.
			if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.RETURNUSER))
			{
				MinaTutorialUI.Show(ConstTutorialStep.TS_RETURNUSER_START, gameObject);
				return;
			}
		}

		ToggleChangeState();
	}

	private void GrowingHelp_Enter()
	{
		Debug.Log("GrowingHelp_Enter IN");
		Debug.Log(string.Format("GrowingHelp_Enter isStartGrowEvent : {0}", FriendManager.instance.myData.isStartGrowEvent));

		// The popup is offered only when isStartGrowEvent is 0 or 1, and at most once per day. The
		// day is recorded as today's tick count under GROWING_HELP_POPUP before the popup opens.
		if (FriendManager.instance.myData.isStartGrowEvent == 0 || FriendManager.instance.myData.isStartGrowEvent == 1)
		{
			if (CommonUtil.IsDailyOpenableWithKey(CommonConst.GROWING_HELP_POPUP))
			{
				PlayerPrefs.SetString(CommonConst.GROWING_HELP_POPUP, DateTime.Today.Ticks.ToString());
				// The popup's close callback is ToggleChangeState by name, so the chain resumes
				// when the popup closes.
				PopupUIWithImg.Show("Event_6th.png", QUICK_LINK_TYPE.SCENE_GROW_HELP, gameObject, "ToggleChangeState");
				return;
			}

			Debug.Log("GrowingHelp_Enter OUT");
		}

		ToggleChangeState();
	}

	private void ChanceLandGetDeck_Enter()
	{
		Debug.Log("ChanceLandGetDeck_Enter IN");

		// The chain advances on both success and failure of the ChanceLand deck packet, so a
		// failed request cannot stall the lobby.
		GenericPacket<NetChanceLandDeck>.SendPacket(
			new CallbackPacket(s => ToggleChangeState()),
			new CallbackPacket(f => ToggleChangeState()),
			new object[0]);
	}

	private void Tutorial_Enter()
	{
		Debug.Log("Tutorial_Enter IN");

		// A player who has not cleared the DUNGEON tutorial is put straight into the main quest
		// tutorial. The chain then pauses until a tutorial step changes scene.
		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.DUNGEON))
		{
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.MAIN_QUEST);
			TutorialUI.Show(ConstTutorialStep.TS_MAINQUEST_START, gameObject, null);
			return;
		}

		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.MAIN_QUEST))
		{
			// A player who has already made main-quest progress has that tutorial marked as ended
			// on the server, and then falls through to the next state.
			if (FriendManager.instance.myData.last_main_quest_mission != 0)
			{
				FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.MAIN_QUEST, null, null, null, null);
			}
			else
			{
				FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.MAIN_QUEST);
				TutorialUI.Show(ConstTutorialStep.TS_MAINQUEST_START, gameObject, null);
				return;
			}
		}

		ToggleChangeState();
	}

	private IEnumerator InitData_Enter()
	{
		Debug.Log("InitData_Enter IN");

		string param = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
		// The mission list reply goes to onSuccess, and MissionManager.CheckAlarm runs only after
		// this request coroutine has finished.
		yield return StartCoroutine(WWWUtil.instance.GetCoroutine(param, gameObject, "onSuccess", "LoadTitle", true, false, true));

		MissionManager.CheckAlarm();
		ToggleChangeState();
	}

	private void GuildAlram_Enter()
	{
		Debug.Log("GuildAlram_Enter IN");

		if (UserDataUpdateUtil.guildAlarmList.Count > 0)
		{
			// Guild alarms are shown one at a time. CheckPopupEnd decides when the chain
			// continues.
			ShowPopupList();
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void GuildBattleDeck_Enter()
	{
		Debug.Log("GuildBattleDeck_Enter IN");

		// Guild battle data is fetched only on the title-entry pass. SharedData.isEnteredFromTitle
		// stays true until PopupMixSelect_Enter clears it later in the chain.
		if (SharedData.isEnteredFromTitle)
		{
			GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendGetGuildBattleData(gameObject, "ToggleChangeState");
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void AccAttendancePopup_Enter()
	{
		Debug.Log("AccAttendancePopup_Enter IN");

		// The VVIP attendance popup opens only when there is at least one accumulated login day
		// and acc_today_new equals 1.
		if (0 < FriendManager.instance.myData.acc_login_days && FriendManager.instance.myData.acc_today_new == 1)
		{
			AbstractPopupUI<VVIPAttendancePopupUI>.instance.Show(gameObject, "ToggleChangeState");
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void AttendancePopup_Enter()
	{
		Debug.Log("AttendancePopup_Enter IN");
		// Passing true marks this as the automatic lobby-entry path, which may skip the popup and
		// advance the chain instead.
		ShowAttendancePopup(true);
	}

	private void AttendanceEventPopup_Enter()
	{
		Debug.Log("AttendanceEventPopup_Enter In");
		ShowAttendanceEventPopup(true);
	}

	private void QuestOpenCheck_Enter()
	{
		Debug.Log("QuestOpenCheck_Enter IN");

		// Only a newly opened quest triggers the alert. One close callback links to the quest
		// request scene and the other continues the chain.
		QuestData newQuest = QuestListManager.instance.FindNewOpenQuest();
		if (newQuest != null)
		{
			string title = Localization.Localize("QUEST17");
			string message = Localization.Localize("QUEST18");
			MissionControlShortcutPopupUI.instance.ShowAlertQuest(7, title, message,
				new MissionControlShortcutPopupUI.close_call_back(QuestOpenCheckLinkQuest),
				new MissionControlShortcutPopupUI.close_call_back(ToggleChangeState));
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void GuestUserWarning_Enter()
	{
		Debug.Log("GuestUserWarning_Enter IN");

		// Guest players see the warning except when the server route is "REVIEW".
		if (Monster.TManager<GameConfig>.Instance.isGuestLogined && !ServerInfo.route.Equals("REVIEW"))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("LOBBY105"), gameObject, "OnOK_GuestUserWarningPopup", "OnCancel_GuestUserWarningPopup");
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void OnOK_GuestUserWarningPopup()
	{
		// Closing the config screen runs the cancel handler, which jumps straight to Idle. That
		// skips GrowingHelp, ChanceLandGetDeck and SilverStarReward on this pass.
		ConfigUI.instance.Show(0, new ConfigUI.OnHideEventDelegate(OnCancel_GuestUserWarningPopup));
	}

	private void OnCancel_GuestUserWarningPopup()
	{
		SetState(Lobby.Idle);
	}

	private void QuestOpenCheckLinkQuest()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.QuestRequest, false, -1, null, null);
	}

	private void ChangeStateIdle()
	{
		SetState(Lobby.Idle);
	}

	/// <summary>
	/// Shared by the lobby chain (lobbyEnter true) and the attendance button (lobbyEnter false).
	/// Only the chain path can skip the popup and marks a message as unread.
	/// </summary>
	private void ShowAttendancePopup(bool lobbyEnter)
	{
		MyData myData = FriendManager.instance.myData;

		if (lobbyEnter)
		{
			// When nothing new is pending (attendance_new is 0 or attendance_type is -1), the
			// chain advances without showing anything.
			if (myData.attendance_new == 0 || FriendManager.instance.myData.attendance_type == -1)
			{
				instance.ToggleChangeState();
				return;
			}
		}

		if (lobbyEnter)
		{
			FriendManager.instance.SetUnreadMessage(1);
		}

		// No callback is passed here, so this method itself does not advance the chain after
		// showing the popup.
		CombackAttendancePopupUI_New.Show(lobbyEnter);
	}

	private void ShowAttendanceEventPopup(bool lobbyEnter)
	{
		MyData myData = FriendManager.instance.myData;

		if (lobbyEnter)
		{
			// Works like ShowAttendancePopup, but uses the event attendance fields and opens the
			// event attendance popup.
			if (myData.attendance_event_new == 0 || FriendManager.instance.myData.attendance_event_type == -1)
			{
				instance.ToggleChangeState();
				return;
			}
		}

		if (lobbyEnter)
		{
			FriendManager.instance.SetUnreadMessage(1);
		}

		EventAttendancePopupUI.Show(lobbyEnter);
	}

	private void ShopBuyMission_Enter()
	{
		Debug.Log("ShopBuyMission_Enter IN");
		ReadyShopBuyMissionPopup();
	}

	private void GuildJoinGuidePopup_Enter()
	{
		Debug.Log("GuildJoinGuidePopup_Enter IN");

		// The guild join guide appears only when the guide is enabled, the player has no guild,
		// the key constant is non-empty and the popup has not already been shown today.
		if (FriendManager.instance.myData.isEnableGuildJoinGuide
			&& !FriendManager.instance.myData.guildData.hasJoined()
			&& !string.IsNullOrEmpty(CommonConst.SHOW_POPUP_GUILD_JOINGUIDE)
			&& CommonUtil.IsDailyOpenableWithKey(CommonConst.SHOW_POPUP_GUILD_JOINGUIDE))
		{
			// Today is recorded before the Show call. If the popup is already open, no new one is
			// shown and the method returns without advancing, leaving the open popup's callback to
			// continue the chain.
			PlayerPrefs.SetString(CommonConst.SHOW_POPUP_GUILD_JOINGUIDE, DateTime.Today.Ticks.ToString());

			if (!AbstractPopupUI<GuildJoinGuidePopup>.IsShow())
			{
				AbstractPopupUI<GuildJoinGuidePopup>.instance.Show(gameObject, "ToggleChangeState");
			}
			return;
		}

		ToggleChangeState();
	}

	private void PopupMixSelect_Enter()
	{
		Debug.Log("PopupMixSelect_Enter IN");
		// The title-entry flag is cleared only after PopupMixSelect has read the pending mix,
		// exchange or refusion data. Earlier states in the chain still see it as true.
		PopupMixSelect();
		SharedData.isEnteredFromTitle = false;
	}

	private void MonthlyGrossAutoEnchantDiscount_Enter()
	{
		Debug.Log("MonthlyGrossAutoEnchantDiscount_Enter IN");
		// Each monthly discount state passes a primary key and a fallback key. The fallback is
		// used only when the primary has no entry.
		ShowMonthlyGrossDiscount(MonthlyGrossDiscountDataTable.KeyValues._package_as1_5500, MonthlyGrossDiscountDataTable.KeyValues._package_as2_4400);
	}

	private void MonthlyGrossCrystalDiscount1_Enter()
	{
		Debug.Log("MonthlyGrossCrystalDiscount1_Enter IN");
		ShowMonthlyGrossDiscount(MonthlyGrossDiscountDataTable.KeyValues._15days_5500, MonthlyGrossDiscountDataTable.KeyValues._15days_5500_dis);
	}

	private void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
	{
		// The buff icon table is visible only on the Home tab. Config leaves it as it is.
		switch (pressedButtonType)
		{
			case GNB.GNBButtonType.Home:
				_gameObjBuffIconTable.SetActive(true);
				break;
			case GNB.GNBButtonType.Notice:
			case GNB.GNBButtonType.Battle:
			case GNB.GNBButtonType.Challenge:
			case GNB.GNBButtonType.Event:
				_gameObjBuffIconTable.SetActive(false);
				break;
			case GNB.GNBButtonType.Config:
				break;
		}

		// Every button except Config also broadcasts TOPUI_CHANGE_BASEGROUP with the pressed type
		// under "subtype".
		if (pressedButtonType != GNB.GNBButtonType.Config)
		{
			CustomEventObj eventObj = new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP);
			eventObj.arguments.Add("subtype", pressedButtonType);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
		}
	}

	private void MonthlyGrossAdvBoostDiscount_Enter()
	{
		Debug.Log("MonthlyGrossAdvBoostDiscount_Enter IN");
		ShowMonthlyGrossDiscount(MonthlyGrossDiscountDataTable.KeyValues._adven_11000, MonthlyGrossDiscountDataTable.KeyValues._adven_8800);
	}

	private void MonthlyGrossFeatherDiscount_Enter()
	{
		Debug.Log("MonthlyGrossFeatherDiscount_Enter IN");
		ShowMonthlyGrossDiscount(MonthlyGrossDiscountDataTable.KeyValues._newtranscendence_sub, MonthlyGrossDiscountDataTable.KeyValues._newtranscendence_sub_dis);
	}

	private void ShowMonthlyGrossDiscount(MonthlyGrossDiscountDataTable.KeyValues key, MonthlyGrossDiscountDataTable.KeyValues fallbackKey)
	{
		// Looks up the primary key first. For example, if _15days_5500 has no data,
		// _15days_5500_dis is tried next.
		MonthlyGrossDiscountDataTable.DiscountData discountData = FriendManager.instance.monthlyGrossDiscountData.Get(key);
		if (discountData == null)
		{
			discountData = FriendManager.instance.monthlyGrossDiscountData.Get(fallbackKey);
		}

		// The popup is shown only when data exists and its popupOpened flag is false. In every
		// other case the chain advances without a popup.
		if (discountData != null && !discountData.popupOpened)
		{
			MonthlyGrossDiscountPopup.Show(discountData, new MonthlyGrossDiscountPopup.OnCloseEvent(OnCloseMonthlyGrossPopup));
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void OnCloseMonthlyGrossPopup()
	{
		ToggleChangeState();
	}

	private void LobbyEnterBehavior_Enter()
	{
		Debug.Log("LobbyEnterBehavior_Enter IN");

		// When the one-shot item costs more coins than the player has, the selected item info is
		// reset to 0 before going Idle.
		if (SharedData.GetOneshotItemPrice() > FriendManager.instance.myData.coin)
		{
			SharedData.itemInfo = 0;
		}

		SetState(Lobby.Idle);
	}

	private void Idle_Enter()
	{
		Debug.Log("Idle_Enter IN");

		// Queues the stage reward tutorial when it is not cleared and the last stage index equals
		// 710103.
		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.STAGE_REWARD) && CommonUtil.GetLastStageIndex(GameMode.None) == 710103)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.RunStageRewardTutorial;
		}

		// Scene routing runs first, using lobbyEnterBehavior as it stands. RunStageRewardTutorial
		// has no case in SwitchScene, so it falls to the default branch.
		SwitchScene();

		bool silverStarDeckExpired = false;
		EventMenu.EventMenuData silverStarEvent = EventMenu.EventMenuDataList.instance.GetData(EventMenu.EventMenuKeyValues.silverstar);
		// The silver star deck counts as expired when the silverstar event is missing or outside
		// its event time while either deck store still holds entries.
		if (silverStarEvent == null || !silverStarEvent.IsAvailableEventTime())
		{
			if (SharedData.silverStarPvPInfoStorage.Count > 0 || SharedData.silverStarPvPStrategyStorage.Count > 0)
			{
				silverStarDeckExpired = true;
			}
		}

		// Only the first matching branch runs, in priority order. Guild alarms and the silver star
		// reward only apply when no enter behavior is pending, and they set state_ directly so
		// that Idle_Update changes state on its next run.
		if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.None && UserDataUpdateUtil.guildAlarmList.Count > 0)
		{
			state_ = Lobby.GuildAlram;
		}
		else if ((SharedData.isReceiveRewardSilverStar || silverStarDeckExpired) && SharedData.lobbyEnterBehavior == LobbyEnterBehavior.None)
		{
			state_ = Lobby.SilverStarReward;
		}
		else if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.RunStageRewardTutorial && !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.STAGE_REWARD))
		{
			TutorialUI.Show(ConstTutorialStep.TS_STAGE_REWARD_START, gameObject, null);
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.STAGE_REWARD);
		}
		else if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.GuildBattleField || SharedData.lobbyEnterBehavior == LobbyEnterBehavior.GuildBattleFieldTile)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
			return;
		}
		else if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.BossRaid || SharedData.lobbyEnterBehavior == LobbyEnterBehavior.AWRaid)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		}
		else if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.MainQuest)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		}
		else if (MaxLevelPopupUI.IsOpen())
		{
			AbstractPopupUI<MaxLevelPopupUI>.instance.Show(2);
		}
		else if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.None && CheckTutorialMessage())
		{
			ShowTutorialMessage();
		}
		else if (!LobbySceneBase.IsShowEscapePopupUI() && 0 < SharedData.mainQuestMissionId && MainQuestMissionClearPopup.instance.Show(SharedData.mainQuestMissionId, null))
		{
			SharedData.mainQuestMissionId = 0;
			SharedData.missionShortcut_.Clear();
		}
		else if (SharedData.missionShortcut_.Count > 0 && !LobbySceneBase.IsShowEscapePopupUI())
		{
			MissionControlShortcutPopupUI.instance.Show(null);
		}
		else if (GetGnbMenuState() == GNB.LobbyMainMenu.None)
		{
			OnLobbyEnable();
		}

		// The monthly item reminder runs only while the buff panel is active in the hierarchy, and
		// the tooltip flag is then reset.
		if (_lobbyBuffCtrl.gameObject.activeInHierarchy)
		{
			_lobbyBuffCtrl.MonthlyItemFinishRemidCheck();
			SharedData.isMonthlyFinishRemindTooltip = false;
		}

		// Every behavior is consumed here except ChanceLand, which stays set after Idle_Enter
		// finishes.
		if (SharedData.lobbyEnterBehavior != LobbyEnterBehavior.ChanceLand)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		}
	}

	private void Idle_Update()
	{
		// Picks up a state_ written directly by Idle_Enter or OnDisable and applies it through
		// SetState on the next update while Idle is the current state.
		if (state_ != Lobby.Idle)
		{
			SetState(state_);
		}
	}

	private void LobbyEnable_Update()
	{
		if (state_ == Lobby.LobbyEnable)
		{
			LobbyEnable_Enter();
		}
	}

	/// <summary>
	/// LobbyEnable only bounces back to Idle, so re-enabling the lobby re-runs Idle_Enter.
	/// </summary>
	private void LobbyEnable_Enter()
	{
		SetState(Lobby.Idle);
	}

	private IEnumerator UpdateBatteryLevel()
	{
		WaitForSeconds delay = new WaitForSeconds(10f);

		while (true)
		{
			float percent = PlatformPlugins.instance.GetBatteryScale();
			yield return delay;
		}
	}

	private void onSuccess(string text)
	{
		// Stores the mission list and then refreshes the on/off buttons that depend on it.
		MissionManager.ReceiveMissionList(text);
		UpdateUIForOnOff();
	}

	private void onSuccessEventReward(string text)
	{
		FriendManager.instance.UpdateEventRewardList(text);
	}

	private void onSuccessLoadShopData(object sender, EventArgs e)
	{
		gameObject.SetActive(true);
	}

	private void onPickupFriendshippnt(string text)
	{
		JsonReader reader = new JsonReader(text);
		// Scans every token for friendship_pnt. The sound and the pickup notice play only when the
		// new value is higher than the old one.
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "friendship_pnt"))
			{
				int prevFriendship = FriendManager.instance.myData.friendship;
				FriendManager.instance.myData.friendship = JsonUtil.GetValueInt(reader);

				if (prevFriendship < FriendManager.instance.myData.friendship)
				{
					AudioManager.PlaySFX("Heart_rev", 0f, false);
					CyraVan.GetPickupFPoint();
				}
			}
		}
		reader.Close();

		// The UI update and the chain advance run whether or not the field was found.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		ToggleChangeState();
	}

	private void onSuccessGetHistory(string text)
	{
		// These hold the fields of the character object currently being read. They are not reset
		// between objects, so a field missing from an object keeps the previous object's value.
		int ctype = 0;
		bool isMaxLevel = false;
		int haveEffect = 0;
		Dictionary<int, int> abilityUseList = new Dictionary<int, int>();

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "char_list"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					// Each object end commits the fields read so far for one character. Only
					// effects above zero are reported to CyraVan.
					if (JsonUtil.IsObjectEndToken(reader))
					{
						CharacterDataManager.OpenHistory(ctype);
						if (isMaxLevel)
						{
							CharacterDataManager.SetHistoryMaxLv(ctype);
						}

						CharacterDataManager.SetAbliltyLv(ctype, haveEffect);
						if (haveEffect > 0)
						{
							// Dictionary.Add throws if the same ctype appears twice with an effect
							// above zero.
							abilityUseList.Add(ctype, haveEffect);
						}
					}
					else if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "ctype"))
						{
							ctype = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "max_lv_yn"))
						{
							isMaxLevel = JsonUtil.GetValueBoolean(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "have_effect"))
						{
							haveEffect = JsonUtil.GetValueInt(reader);
						}
					}
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "pet_list"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					// pet_list is read as a plain array of integers, and each pet type opens its
					// history entry.
					if (reader.Token == JsonToken.Int)
					{
						int petType = JsonUtil.GetValueInt(reader);
						CharacterDataManager.OpenHistory(petType);
					}
				}
			}
		}
		reader.Close();

		StringBuilder param = new StringBuilder(50);
		param.Append("getcharacterhistorycollectioncomplete?sid=").Append(FriendManager.instance.myData.sid);
		// The collection-complete request is started only after the character history is parsed.
		// Its reply is handled by onSuccessGetHistoryCollection.
		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessGetHistoryCollection", "LoadTitle", true, false, true);

		CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability();
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
		ShopManager.instance.SetExtpandKeyApply();

		CyraVan.AbliltyUseList(abilityUseList);
	}

	private void onSuccessGetHistoryCollection(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "complete_list"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					// Each collection_id in complete_list marks one history collection as
					// complete.
					if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "collection_id"))
					{
						CharacterHistoryDataManager.instance.SetCollectionComplete(JsonUtil.GetValueInt(reader));
					}
				}
			}
		}
		reader.Close();
	}

	private void onSearchUserSuccess(string text)
	{
		string userId = string.Empty;
		string nick = string.Empty;
		int ctype = 0;
		int costumeId = 0;
		int enchantLv = 0;
		long usn = 0L;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// kk_id is checked in its own if, separate from the else-if chain below, so that
			// property is read even though the chain that follows is also evaluated.
			if (JsonUtil.IsPropertyName(reader, "kk_id"))
			{
				userId = JsonUtil.GetValue(reader);
			}

			if (JsonUtil.IsPropertyName(reader, "usn"))
			{
				usn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "nick"))
			{
				nick = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				ctype = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "costume_id"))
			{
				costumeId = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
			{
				enchantLv = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();

		// A user already known by usn is used as it is. Otherwise a new UserData is built from the
		// parsed fields.
		UserData userData = FriendManager.instance.FindUserData(usn);
		if (userData == null)
		{
			userData = new UserData();
			userData.kakaoUserData = new KakaoUserData();
			userData.kakaoUserData.userid = userId;

			// A costume that does not belong to the reported character is dropped. For example, if
			// costumeId maps to a different character than ctype, skinIdx becomes 0.
			if (CharacterDataManager.GetCharacterIDWithoutSkin(costumeId) != ctype)
			{
				costumeId = 0;
			}

			userData.nick = nick;
			userData.usn = usn;
			userData.character = ctype;
			userData.skinIdx = costumeId;
			userData.enchant_lv = enchantLv;
		}

		// The PvP games scene is opened first, and the user info scene is switched to last.
		SetGameModeScene(SCENE_GAMES_MODE.PVP);

		UserInfoMain.instance.userData = userData;
		LobbySceneBase.instance.SwitchScene(LobbyScene.UserInfo, false, -1, null, null);
	}

	private void onSearchUserFail()
	{
		SetGameModeScene(SCENE_GAMES_MODE.PVP);
		PopupUI.instance.ShowOk(Localization.Localize("ERROR39"), null, string.Empty);
	}

	private void onUpdatedMyGuildInfo()
	{
		if (!string.IsNullOrEmpty(FriendManager.instance.myData.guildData.notice))
		{
			ChatUI.instance.NoticeGuildNoticeChat();
		}
	}

	/// <summary>
	/// Reads one array of buy-history objects from a reader that is already inside it. Each object
	/// start creates a fresh ShopBuyUserInfo, properties fill it, and at object end it is stored
	/// only if its item_sn is a daily box.
	/// </summary>
	private void ParseBuyHistoryList(JsonReader reader)
	{
		ShopBuyUserInfo userInfo = null;

		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}

			if (JsonUtil.IsObjectStartToken(reader))
			{
				userInfo = new ShopBuyUserInfo();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				if (userInfo != null)
				{
					if (FriendManager.instance.IsDailyBox(userInfo.item_sn))
					{
						FriendManager.instance.AddDailyBoxData(userInfo.item_sn, userInfo);
					}
				}
				else
				{
					Debug.LogError("userInfo has null.");
				}
			}
			else if (JsonUtil.IsPropertyToken(reader) && userInfo != null)
			{
				userInfo.Parse(userInfo, reader);
			}
		}
	}

	private void OnLobbyEnable()
	{
		// Does nothing while an enter behavior is pending.
		if (SharedData.lobbyEnterBehavior != LobbyEnterBehavior.None)
		{
			return;
		}

		// The daily buy popup opens only while spot_end_time has not passed, checked against
		// myData.now, and the shop manager allows it with a value of 20.
		if (FriendManager.instance.myData.spot_end_time >= FriendManager.instance.myData.now
			&& ShopManager.instance.IsShowDailyBuyPopup(CommonData.DailyBuyPackageSn, 20f))
		{
			ShopManager.instance.ShowDailyBuyPopup(CommonData.DailyBuyPackageSn);
		}
	}

	private void UpdateUI()
	{
		UpdateUIForOnOff();
		UpdateQuestMenuUI();
		UpdateCharacterList();
	}

	private void onSuccessSilverStarRewardList(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			PopupUI.instance.ShowOk(text, null, string.Empty);
			return;
		}

		WWWPacket.SilverStarReward reward = packet as WWWPacket.SilverStarReward;
		if (reward == null)
		{
			Debug.Log("Packet Data is NULL");
			return;
		}

		// An is_reward of 0 means nothing is shown and the deck is not cleared.
		if (reward.detail.is_reward == 0)
		{
			return;
		}

		AbstractPopupUI<silverStarRewardPopup>.instance.SetData(reward);
		silverStarRewardPopup.Show(true);

		EventMenu.EventMenuData eventData = EventMenu.EventMenuDataList.instance.GetData(EventMenu.EventMenuKeyValues.silverstar);
		if (eventData == null || !eventData.IsAvailableEventTime())
		{
			ClearSilverStarDeck();
		}
	}

	private void onSuccessSaveDeck()
	{
		Debug.Log("onSuccessSaveDeck");
	}

	private void onFailedSaveDeck(string text)
	{
		if (text == "db-err")
		{
			Debug.Log("db-err");
		}
		else if (text == "duplicate_character")
		{
			Debug.Log("duplicate_character");
		}
		else if (text == "ban-character-use")
		{
			Debug.Log("ban-character-use");
		}
		else
		{
			Debug.Log("onFailedSaveDeck" + text);
		}
	}

	private void UpdateQuestMenuUI()
	{
		// Totals the clear and total counts of valid, open quests. Quests opened by mission time
		// are collected separately.
		int clearCount = 0;
		int totalCount = 0;
		List<QuestData> missionTimeQuests = null;

		List<QuestData> questList = QuestListManager.instance.GetQuestList();
		if (questList != null)
		{
			for (int i = 0; i < questList.Count; i++)
			{
				if (questList[i].IsValid && questList[i].IsOpen)
				{
					if (questList[i].openType == QUEST_OPEN_TYPE.CHECK_MISSION_TIME)
					{
						if (missionTimeQuests == null)
						{
							missionTimeQuests = new List<QuestData>();
						}
						missionTimeQuests.Add(questList[i]);
					}
					else if (questList[i].IsValid)
					{
						clearCount += questList[i].ClearCount;
						totalCount += questList[i].TotalCount;
					}
				}
			}
		}
	}

	private void UpdateCharacterList()
	{
		// Passing -1 gets the player's pet. Without a pet, the pet view loads an empty character.
		PetData petData = FriendManager.instance.GetMyPetData(-1L);
		if (petData != null)
		{
			_petView.LoadCharacter(1, petData, true);
		}
		else
		{
			_petView.LoadCharacter(1, 0, true, false, 0, false, 0);
		}

		for (int i = 0; i < _charList.Count; i++)
		{
			int slot = i + 1;
			CharacterData characterData = FriendManager.instance.GetMyCharacterDataBySlotIndex(slot);
			if (characterData != null)
			{
				// A skin, when set, takes priority over the base character for the slot icon.
				int iconId = characterData.skinIdx != 0 ? characterData.skinIdx : characterData.character;
				_charList[i].collider.enabled = true;
				CommonUtil.SetCharacterIcon(_charList[i].icon, iconId, characterData.enchant_lv);
			}
			else
			{
				_charList[i].collider.enabled = false;
				CommonUtil.SetCharacterIcon(_charList[i].icon, 0, 0);

				// If the selected slot turns out to be empty, the selection falls back to slot 1.
				if (slot == _curCharacterSlot)
				{
					_curCharacterSlot = INIT_CHAR_LOBBY_SLOT;
				}
			}
		}

		// All toggles are switched off first, so exactly one, the current slot, ends up on.
		_charList.ForEach(arg => arg.toggle.Set(false, false));
		_charList[_curCharacterSlot - 1].toggle.Set(true, false);

		LoadCharacterView(_curCharacterSlot);
	}

	private void LoadCharacterView(int slot)
	{
		CharacterData characterData = FriendManager.instance.GetMyCharacterDataBySlotIndex(slot);
		if (characterData != null)
		{
			_characterView.LoadCharacter(1, characterData, true);
		}
		else
		{
			_characterView.LoadCharacter(1, 0, true, false, 0, false, 0);
		}
	}

	private void UpdateUIForOnOff()
	{
		// Each UI reference is null-checked, so a missing reference simply skips its own toggle.
		if (btnNewnotice != null)
		{
			btnNewnotice.SetActive(FriendManager.instance.myData.enabled_only_coupon_button);
		}

		if (_guildButton != null)
		{
			_guildButton.SetActive(FriendManager.instance.myData.guildOpen_1st);
		}

		if (null != _ObjBurningTime)
		{
			_ObjBurningTime.SetActive(IsActiveBurningTime);
		}

		if (null != _ObjFreePass)
		{
			_ObjFreePass.SetActive(IsActiveFreePass);
		}
	}

	/// <summary>
	/// Moves the tutorial arrow to the button that each tutorial step points at.
	/// </summary>
	private void OnStepStart(TutorialData data)
	{
		if (data.step == ConstTutorialStep.TS_MAINQUEST_LOBBYBUTTON)
		{
			MoveArrowToPos(missiontooggleButton.transform.position);
		}
		else if (data.step == ConstTutorialStep.TS_MAINQUEST_CLICK_MISSION)
		{
			MoveArrowToPos(missiontooggleButton.transform.position);
		}
		else if (data.step == ConstTutorialStep.TS_MAINQUEST_CLICK_QUEST)
		{
			// The quest step arrow sits 0.1 world units above the mission sub button.
			Vector3 pos = new Vector3(missionSubButton.transform.position.x, missionSubButton.transform.position.y + 0.1f, missionSubButton.transform.position.z);
			MoveArrowToPos(pos);
		}
		else if (data.step == ConstTutorialStep.TS_MESSAGE_CLICK)
		{
			if (null != _buttonMessage)
			{
				MoveArrowToPos(_buttonMessage.transform.position);
			}
		}
		else if (data.step == ConstTutorialStep.TS_STAGE_REWARD_START && null != btnDungeonRegion)
		{
			MoveArrowToPos(btnDungeonRegion.transform.position);
		}
	}

	private void OnStepEnd(TutorialData data)
	{
		if (data.step == ConstTutorialStep.TS_MAINQUEST_CLICK_MISSION)
		{
			// Opening the mission toggle and then showing the next step links the CLICK_MISSION
			// and CLICK_QUEST steps together.
			missiontooggleButton.Set(true, true);
			TutorialUI.Show(ConstTutorialStep.TS_MAINQUEST_CLICK_QUEST, gameObject, null);
		}
		else if (data.step == ConstTutorialStep.TS_MAINQUEST_CLICK_QUEST)
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.MainQuest, false, -1, null, null);
		}
		else if (data.step == ConstTutorialStep.TS_RETURNUSER_BUFF_END)
		{
			TutorialUI.SetTutorialEnd(TUTORIAL_STEP.NONE, string.Empty);
			// Ends the return-user buff tutorial and resumes the lobby chain paused in
			// ReturnUserTutorial_Enter.
			ToggleChangeState();
		}
		else if (data.step == ConstTutorialStep.TS_MESSAGE_CLICK)
		{
			if (null != _message)
			{
				_message.SetActive(true);
			}
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.MESSAGE, null, null, null, null);
		}
		else if (data.step == ConstTutorialStep.TS_STAGE_REWARD_START)
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.Dungeon_Region, true, -1, null, null);
		}
	}

	private void OnStepEnd(MinaTutorialData data)
	{
	}

	private void MoveArrowToPos(Vector3 pos)
	{
		// Converts a world position to viewport coordinates (0 to 1) using the NGUI camera for
		// layer 10, which is what TutorialUI.SetArrowPosition receives.
		Camera camera = NGUITools.FindCameraForLayer(10);
		Vector3 viewportPos = camera.WorldToViewportPoint(pos);
		TutorialUI.SetArrowPosition(viewportPos);
	}

	/// <summary>
	/// OK callback for each guild alarm popup. Once every alarm is shown, it decides whether the
	/// guild state must be refreshed, then clears the alarm list.
	/// </summary>
	private void CheckPopupEnd()
	{
		if (_currentPopupIdx >= UserDataUpdateUtil.guildAlarmList.Count)
		{
			string callback = "ToggleChangeState";
			bool skipRefresh = true;
			_currentPopupIdx = 0;

			for (int i = 0; i < UserDataUpdateUtil.guildAlarmList.Count; i++)
			{
				UserDataUpdateUtil.GuildAlarm alarm = UserDataUpdateUtil.guildAlarmList[i];

				// A join pass needs a refresh unless the same gid was also banished. For example,
				// with [JOIN_PASS gid 5, BANISH gid 5] the join is skipped, and the ban then
				// forces a refresh only if the player still has a guild id.
				if (alarm.type == GUILDALIM_TYPE.GUILDALIM_JOIN_PASS)
				{
					bool banished = UserDataUpdateUtil.guildAlarmList.Find(data => data.type == GUILDALIM_TYPE.GUILDALIM_BANISH && data.gid == alarm.gid) != null;
					if (!banished)
					{
						FriendManager.instance.myData.GuildRaidChargeCountReset();
						skipRefresh = false;
						break;
					}
				}
				else if (alarm.type == GUILDALIM_TYPE.GUILDALIM_BANISH)
				{
					if (FriendManager.instance.myData.guildData.gid != 0)
					{
						skipRefresh = false;
						break;
					}
				}
				else if (alarm.type == GUILDALIM_TYPE.GUILDALIM_MASTER_DELEGATED)
				{
					skipRefresh = false;
					break;
				}
			}

			if (!skipRefresh)
			{
				// On refresh, the chain continues through the refresh callback, which is
				// ToggleChangeState by name. Otherwise it continues right away.
				GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendRefreshGuildState(gameObject, callback);
			}
			else
			{
				ToggleChangeState();
			}

			// The list is cleared after the decision, so these alarms are not shown again on a
			// later Idle.
			UserDataUpdateUtil.guildAlarmList.Clear();
			return;
		}

		ShowPopupList();
	}

	private void OnGotoMixSelect()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false, -1, null, null);

		List<CharacterData> dataList = new List<CharacterData>();

		// Both entries carry the same csn. The first has the original character type and the
		// second the recomposed one.
		CharacterData characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.recomposing_csn;
		characterData.character = FriendManager.instance.myData.recomposing_ori_ctype;
		dataList.Add(characterData);

		characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.recomposing_csn;
		characterData.character = FriendManager.instance.myData.recomposing_ctype;
		dataList.Add(characterData);

		CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_DIRECT_MIX_SELECT_OPEN);
		eventObj.arguments.Add("dataList", dataList);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);

		// Clearing recomposing_csn stops PopupMixSelect from prompting again. This handler
		// switches scene and does not call ToggleChangeState.
		FriendManager.instance.myData.recomposing_csn = 0L;
	}

	private void OnGotoExchangeSelect()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false, -1, null, null);

		List<CharacterData> dataList = new List<CharacterData>();

		CharacterData characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.exchanging_csn;
		characterData.character = FriendManager.instance.myData.exchanging_ori_ctype;
		dataList.Add(characterData);

		characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.exchanging_csn;
		characterData.character = FriendManager.instance.myData.exchanging_ctype;
		dataList.Add(characterData);

		CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_DIRECT_MIX_SELECT_OPEN);
		eventObj.arguments.Add("dataList", dataList);
		// Same event as the mix select, with an extra isExchange flag.
		eventObj.arguments.Add("isExchange", true);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);

		FriendManager.instance.myData.exchanging_csn = 0L;
	}

	private void OnGotoRefusionSelect()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false, -1, null, null);

		List<CharacterData> dataList = new List<CharacterData>();

		CharacterData characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.refusion_csn;
		characterData.character = FriendManager.instance.myData.refusion_ori_ctype;
		dataList.Add(characterData);

		characterData = new CharacterData();
		characterData.csn = FriendManager.instance.myData.refusion_csn;
		characterData.character = FriendManager.instance.myData.refusion_ctype;
		dataList.Add(characterData);

		// Refusion uses its own fusion-select event, not the mix-select one.
		CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_DIRECT_FUSION_SELECT_OPEN);
		eventObj.arguments.Add("dataList", dataList);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);

		FriendManager.instance.myData.refusion_csn = 0L;
	}

	private void OnGotoOptionChange()
	{
		List<SoulStoneItem> soulStoneItems = FriendManager.instance.myData.soulStoneItemList;
		SoulStoneItem retryItem = null;

		// The first soul stone with a retry option type above zero is offered. If none is found,
		// no popup opens.
		for (int i = 0; i < soulStoneItems.Count; i++)
		{
			if (soulStoneItems[i].retry_option_type > 0)
			{
				retryItem = soulStoneItems[i];
				break;
			}
		}

		if (retryItem != null)
		{
			OptionChangePopup.Show(retryItem, true, gameObject, "ToggleChangeState");
		}

		// The pending option change flag is cleared even when no item was found.
		FriendManager.instance.myData.isExistChangeOption = false;
	}

	/// <summary>
	/// Checks the pending recompose, exchange, refusion and soul stone option change in that order,
	/// and prompts only for the first one that applies. The chain advances here only when none is
	/// pending.
	/// </summary>
	private void PopupMixSelect()
	{
		if (FriendManager.instance.myData.recomposing_csn != 0L)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("LOBBY54"), gameObject, "OnGotoMixSelect");
			return;
		}

		if (FriendManager.instance.myData.exchanging_csn != 0L)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("LOBBY63"), gameObject, "OnGotoExchangeSelect");
			return;
		}

		if (FriendManager.instance.myData.refusion_csn != 0L)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("LOBBY63"), gameObject, "OnGotoRefusionSelect");
			return;
		}

		if (FriendManager.instance.myData.isExistChangeOption && FriendManager.instance.myData.soulstone_optionchange_enabled)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("LOBBY97"), gameObject, "OnGotoOptionChange");
			return;
		}

		ToggleChangeState();
	}

	private void ReadyShopBuyMissionPopup()
	{
		// The chain continues right away only when no shop mission popup was opened.
		if (!ShowShopBuyMissionPopup(CommonConst.SHOP_BUY_MISSION_DATE_KEY))
		{
			ToggleChangeState();
		}
	}

	private void LobbyEnterBehaviorDungeon()
	{
		// Main is pushed first in every case. Only the daily stage path pushes a second scene
		// before switching.
		LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

		if (SharedData.IsDailyStage(-1))
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.Crack)
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.Dungeon_Region, true, -1, null, null);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.ChanceLand, true, -1, null, null);
		}
		else if (!SharedData.IsEventStage(-1) && !SharedData.IsDailyStage(-1))
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.Dungeon_Region, true, -1, null, null);
		}
		else if (SharedData.IsTwoyearEventStage())
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.TwoyearEvent, false, -1, null, null);
		}
		else if (SharedData.IsHangulEventStage())
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, false, -1, null, null);
		}
	}

	private void RestorePrevItemInfo()
	{
		// Clears the bit with value 4 before restoring. For example, a prevItemInfo of 7 becomes
		// 3.
		SharedData.prevItemInfo &= ~4;
		SharedData.itemInfo = SharedData.prevItemInfo;

		// A negative coin balance resets item info to 0.
		if (FriendManager.instance.myData.coin < 0)
		{
			SharedData.itemInfo = 0;
		}
	}

	private void MoveToNextStageIndex()
	{
		int difficulty = CommonUtil.GetWorldDifficulty(SharedData.stageIndex);

		// Only a Frontier stage that is both the last of its world and in the final world theme
		// wraps. Difficulty below 3 goes to FirstDungeonStageIndex + difficulty * 100 (difficulty
		// 1 gives the first index + 100); 3 or higher goes to FirstDespairStageIndex.
		if (CommonUtil.IsFinalWorldTheme(SharedData.stageIndex, difficulty) && CommonUtil.IsWorldLastStage(SharedData.stageIndex, difficulty))
		{
			if (SharedData.GetGameMode(-1) == GameMode.Frontier)
			{
				if (difficulty < 3)
				{
					SharedData.stageIndex = CommonData.FirstDungeonStageIndex + difficulty * 100;
				}
				else
				{
					SharedData.stageIndex = CommonData.FirstDespairStageIndex;
				}
			}
			else
			{
				SharedData.stageIndex = CommonUtil.GetNextStageIndex(SharedData.stageIndex);
			}
		}
		else
		{
			SharedData.stageIndex = CommonUtil.GetNextStageIndex(SharedData.stageIndex);
		}
	}

	/// <summary>
	/// Routes on SharedData.lobbyEnterBehavior. Most cases push the scenes that should sit
	/// underneath, usually Main first, and then switch to the target. It returns false only for
	/// unlisted behaviors.
	/// </summary>
	private bool SwitchScene()
	{
		bool switched = true;

		switch (SharedData.lobbyEnterBehavior)
		{
			case LobbyEnterBehavior.Dungeon:
			case LobbyEnterBehavior.ChanceLand:
				LobbyEnterBehaviorDungeon();
				break;

			case LobbyEnterBehavior.PvP:
				// The PvP games scene reopens only if the games screen was last in PvP mode.
				if (GamesMain.GameMode == SCENE_GAMES_MODE.PVP)
				{
					SetGameModeScene(SCENE_GAMES_MODE.PVP);
				}
				break;

			case LobbyEnterBehavior.Dungeon_Prev:
				RestorePrevItemInfo();
				SharedData.stageIndex = CommonUtil.GetPrevStageIndex(SharedData.stageIndex);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Dungeon_With_NextStage:
				MoveToNextStageIndex();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				if (SharedData.IsDailyStage(-1))
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
					LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false, -1, null, null);
					// Crack stages return to Main and simulate a Challenge tab click instead of
					// opening a region.
					Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, new object[] { GNB.GNBButtonType.Challenge });
				}
				else if (!SharedData.IsEventStage(-1) && !SharedData.IsDailyStage(-1))
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.Dungeon_Region, true, -1, null, null);
				}
				else if (SharedData.IsTwoyearEventStage())
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.TwoyearEvent, false, -1, null, null);
				}
				else if (SharedData.IsHangulEventStage())
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, false, -1, null, null);
				}
				break;

			case LobbyEnterBehavior.Dungeon_Next:
				RestorePrevItemInfo();
				MoveToNextStageIndex();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Dungeon_Replay:
				RestorePrevItemInfo();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				if (SharedData.IsDailyStage(-1))
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}
				else
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}

				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Manage:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				// The managed scene's back stack matches the mode the player came from. PvP mode,
				// or a stage that is neither daily nor event, gets only Main beneath Manage.
				if (SharedData.GetGameMode(-1) == GameMode.Frontier)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.DespairWorld
					|| SharedData.GetGameMode(-1) == GameMode.Heaven
					|| SharedData.GetGameMode(-1) == GameMode.Orient
					|| SharedData.GetGameMode(-1) == GameMode.Borderline
					|| SharedData.GetGameMode(-1) == GameMode.Chaos)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.UnderTemple)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Undertemple);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
				}
				else if (SharedData.GetGameMode(-1) != GameMode.PvP)
				{
					if (SharedData.IsDailyStage(-1))
					{
						LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
						LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
					}
					else if (SharedData.IsEventStage(-1))
					{
						LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
					}
				}

				LobbySceneBase.instance.SwitchScene(LobbyScene.Manage, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Shop:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				if (SharedData.IsDailyStage(-1))
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
				}
				else if (SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}
				else if (!SharedData.IsEventStage(-1))
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}

				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Ready);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, true, -1, null, null);
				Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.RECOMMENDATION });
				break;

			case LobbyEnterBehavior.CostumePreviewByShop:
				LobbySceneBase.instance.SwitchScene(LobbyScene.CostumeShop, true, -1, null, null);
				SharedData.bDirectOpenToCostumePopup = true;
				// Opening from the shop opens the costume popup and sets the catalogue target to
				// -1. Opening from the catalogue keeps the costume popup closed.
				SharedData.snDirectOpenToCataloguePopup = -1;
				break;

			case LobbyEnterBehavior.CostumePreviewByCatalogue:
				LobbySceneBase.instance.SwitchScene(LobbyScene.CostumeShop, true, -1, null, null);
				SharedData.bDirectOpenToCostumePopup = false;
				break;

			case LobbyEnterBehavior.CostumePreviewByManage:
				ManageMain.instance.isInfoOpen = true;
				ManageMain.instance.isCostumeTabOpen = true;
				ManageMain.instance.isShowSelectedCharacter = true;
				LobbySceneBase.instance.SwitchScene(LobbyScene.Manage, true, -1, null, null);
				break;

			case LobbyEnterBehavior.SkillPreviewByHistory:
				LobbySceneBase.instance.SwitchScene(LobbyScene.History, false, -1, null, null);
				break;

			case LobbyEnterBehavior.SkillPreviewByManage:
				ManageMain.instance.isInfoOpen = true;
				ManageMain.instance.isHistoryTabOpen = true;
				ManageMain.instance.isShowSelectedCharacter = true;
				LobbySceneBase.instance.SwitchScene(LobbyScene.Manage, true, -1, null, null);
				break;

			case LobbyEnterBehavior.UserInfo:
				SearchUser();
				break;

			case LobbyEnterBehavior.GuildBattle:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Guild);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattle, true, -1, null, null);
				break;

			case LobbyEnterBehavior.GuildBattleFortress:
				if (SharedData._isGamemodeGuildBattleBehavior)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.GuildBattle);
					LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattleFortress, true, -1, null, null);
				}
				else
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Guild);
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.GuildBattle);
					LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattleFortress, true, -1, null, null);
				}
				break;

			case LobbyEnterBehavior.Friend:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Friend, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Dungeon_Require_Coin:
				RestorePrevItemInfo();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				if (SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}
				else
				{
					LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				}

				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				// Shows a coin shop prompt over the restored ready screen.
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop", string.Empty);
				break;

			case LobbyEnterBehavior.Dungeon_Require_Key:
				RestorePrevItemInfo();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Dungeon_Region);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR3"), gameObject, "MoveToKeyShop", "ViewKeyPackagePopup");
				break;

			case LobbyEnterBehavior.Dungeon_Impossible_Enter:
				RestorePrevItemInfo();
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.DailyDungeon);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				PopupUI.instance.ShowOk(Localization.Localize("ERROR102"), gameObject, "MoveToPreScene");
				break;

			case LobbyEnterBehavior.RaidLobby:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.RaidEnterUI);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Raid, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Arena:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GrandArena, true, -1, null, null);
				break;

			case LobbyEnterBehavior.ErrorPopup_Lobby:
				break;

			case LobbyEnterBehavior.QuickLink:
				// The stored quick link runs once and is then cleared, along with its option,
				// whether or not it was set.
				if (SharedData.quickLinkType != QUICK_LINK_TYPE.NONE)
				{
					CommonUtil.QuickLink(SharedData.quickLinkType, SharedData.quickLinkOption);
				}
				SharedData.quickLinkType = QUICK_LINK_TYPE.NONE;
				SharedData.quickLinkOption = 0;
				break;

			case LobbyEnterBehavior.Misssion:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.MissionSpecial, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Quest:
			{
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

				QuestData selectQuest = FriendManager.instance.myData.selectQuestData;
				// An invalid selected quest opens the quest request scene. A null or valid quest
				// opens the quest scene.
				if (selectQuest != null && !selectQuest.IsValid)
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.QuestRequest, true, -1, null, null);
				}
				else
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.Quest, true, -1, null, null);
				}
				break;
			}

			case LobbyEnterBehavior.Undertemple:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Undertemple, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Undertemple_Next:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Undertemple);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				break;

			case LobbyEnterBehavior.EventDescent:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.EventDescent, true, -1, null, null);
				break;

			case LobbyEnterBehavior.EventDescent_Next:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.EventDescent);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, true, -1, null, null);
				break;

			case LobbyEnterBehavior.EventLuckyBag:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.EventLuckyBag, true, -1, null, null);
				break;

			case LobbyEnterBehavior.EventLikabilityMission:
				SharedData.open_event_likability_panel = 2;
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.EventLikability, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Event_Bingo:
			{
				EventMenu.EventMenuData bingoEvent = EventMenu.EventMenuDataList.instance.GetData(EventMenu.EventMenuKeyValues.bingo_event);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, new object[] { GNB.GNBButtonType.Event });

				if (bingoEvent != null && bingoEvent.IsAvailableEventTime())
				{
					SharedData.isGoingBingo = true;
				}
				break;
			}

			case LobbyEnterBehavior.EventPuzzle:
				// The puzzle scene opens only when the saved mission category is 32 and the
				// char_puzzle event is live. The saved mission data is reset in every case.
				if (SharedData.saveMissionCategory == 32)
				{
					EventMenu.EventMenuData puzzleEvent = EventMenu.EventMenuDataList.instance.GetData(EventMenu.EventMenuKeyValues.char_puzzle);
					if (puzzleEvent != null && puzzleEvent.IsAvailableEventTime())
					{
						LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);

						// The Event tab is also selected when sub_recommend is above zero.
						if (0 < puzzleEvent.sub_recommend)
						{
							Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, new object[] { GNB.GNBButtonType.Event });
						}

						LobbySceneBase.instance.SwitchScene(LobbyScene.EventPuzzle2, false, -1, null, null);
					}
				}
				SharedData.ResetSaveMissionData();
				break;

			case LobbyEnterBehavior.GuildLobby:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Guild, false, -1, null, null);
				break;

			case LobbyEnterBehavior.Ordeal:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Ordeal, true, -1, null, null);
				break;

			case LobbyEnterBehavior.GrowingHelp:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				CommonUtil.OpenGrowHelpMissionScene(true);
				break;

			case LobbyEnterBehavior.Monthly_Magical_165:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, true, -1, null, null);
				Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.RECOMMENDATION });
				break;

			case LobbyEnterBehavior.Challenge:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, new object[] { GNB.GNBButtonType.Challenge });
				break;

			case LobbyEnterBehavior.GuildBattleField:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Guild);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.GuildBattleFieldLobby);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattleField, true, -1, null, null);
				break;

			case LobbyEnterBehavior.GuildBattleFieldTile:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Guild);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.GuildBattleFieldLobby);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattleField, true, -1, null, null);
				SharedData.isShowSelectedTilePopup = true;
				break;

			case LobbyEnterBehavior.GuildBattleFieldLobby:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Guild);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattleFieldLobby, true, -1, null, null);
				break;

			case LobbyEnterBehavior.Dungeon_OpenDailyItemPopup:
				LobbyEnterBehaviorDungeon();

				// If the shop manager, given a value of 100, would not show the popup, the
				// per-package date key (DAILY_BUY_PRODUCT_DATE_KEY plus the package sn) is deleted
				// before the popup is requested.
				if (!ShopManager.instance.IsShowDailyBuyPopup(CommonData.DailyBuyPackageSn, 100f))
				{
					string dateKey = CommonConst.DAILY_BUY_PRODUCT_DATE_KEY + CommonData.DailyBuyPackageSn.ToString();
					PlayerPrefs.DeleteKey(dateKey);
				}

				ShopManager.instance.ShowDailyBuyPopup(CommonData.DailyBuyPackageSn);
				break;

			case LobbyEnterBehavior.MainQuest:
				if (FriendManager.instance.myData.last_main_quest_chapter != null)
				{
					SharedData.mainQuestShowChapterId = FriendManager.instance.myData.last_main_quest_chapter.id;
				}
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.MainQuest, true, -1, null, null);
				break;

			case LobbyEnterBehavior.BossRaid:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.BossRaidEnter);
				LobbySceneBase.instance.SwitchScene(LobbyScene.BossRaid, true, -1, null, null);
				break;

			case LobbyEnterBehavior.AWRaid:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.BossRaid, true, -1, null, null);
				break;

			case LobbyEnterBehavior.GuildFriendBattle:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.Guild, false, -1, null, null);
				break;

			case LobbyEnterBehavior.SilverStar:
			{
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				// Passes 100 to the SilverStar scene and then broadcasts SILVERSTAR as the game
				// mode.
				LobbySceneBase.instance.SwitchScene(LobbyScene.SilverStar, true, 100, null, null);

				CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_GAME_MODE);
				eventObj.arguments.Add("param", SCENE_GAMES_MODE.SILVERSTAR);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
				break;
			}

			case LobbyEnterBehavior.GUILD_RAID:
				LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
				LobbySceneBase.instance.SwitchScene(LobbyScene.GUILD_RAID, true, -1, null, null);
				break;

			default:
				switched = false;
				break;
		}

		return switched;
	}

	private void ShowPopupList()
	{
		// Shows the alarm at _currentPopupIdx and then advances the index. Each popup's OK button
		// calls CheckPopupEnd, which either shows the next alarm or finishes the list.
		UserDataUpdateUtil.GuildAlarm alarm = UserDataUpdateUtil.guildAlarmList[_currentPopupIdx++];

		switch (alarm.type)
		{
			case GUILDALIM_TYPE.GUILDALIM_JOIN_PASS:
				// The guild raid charge count is reset as soon as the join-pass popup is shown.
				FriendManager.instance.myData.GuildRaidChargeCountReset();
				PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD50"), alarm.guildName), gameObject, "CheckPopupEnd");
				break;
			case GUILDALIM_TYPE.GUILDALIM_BANISH:
				PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD51"), alarm.guildName), gameObject, "CheckPopupEnd");
				break;
			case GUILDALIM_TYPE.GUILDALIM_MASTER_DELEGATED:
				PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD55"), alarm.guildName), gameObject, "CheckPopupEnd");
				break;
			default:
				// Alarm types without a popup are skipped by going straight to CheckPopupEnd,
				// which may call back here for the next alarm.
				CheckPopupEnd();
				break;
		}
	}

	private void SearchUser()
	{
		StringBuilder param = new StringBuilder(50);
		param.Append("searchuserbyusn?sid=").Append(FriendManager.instance.myData.sid);
		// Looks up the stored enemy's usn. The reply goes to onSearchUserSuccess or
		// onSearchUserFail.
		param.Append("&fusn=").Append(FriendManager.instance.enemyData.usn);

		Debug.Log(">>>>> PvP Search User USN : " + FriendManager.instance.enemyData.usn);

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSearchUserSuccess", "onSearchUserFail", true, false, true);
	}

	/// <summary>
	/// Opens the games scene with Main beneath it, then broadcasts the requested mode as "param".
	/// </summary>
	private void SetGameModeScene(SCENE_GAMES_MODE mode)
	{
		LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
		LobbySceneBase.instance.SwitchScene(LobbyScene.Games, true, -1, null, null);

		CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_GAME_MODE);
		eventObj.arguments.Add("param", mode);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
	}

	private bool ShowShopBuyMissionPopup(string dailyCheckKey)
	{
		// With a non-empty key the popup is limited to once a day. Today is recorded before the
		// package check, so the day is used up even when no package qualifies.
		if (!string.IsNullOrEmpty(dailyCheckKey))
		{
			if (!CommonUtil.IsDailyOpenableWithKey(dailyCheckKey))
			{
				return false;
			}

			PlayerPrefs.SetString(dailyCheckKey, DateTime.Today.Ticks.ToString());
		}

		List<ShopMasterData> growPackages = ShopManager.GetShopMasterDataWithItemType(ITEM_TYPE_INDEX.Grow_Package);
		if (0 < growPackages.Count)
		{
			// Checks the rows of SHOP_GROW_PACKAGE in order, matching column 0 to a valid shop sn.
			// The first package whose start mission is not yet done is shown.
			for (int i = 0; i < CommonConst.SHOP_GROW_PACKAGE.GetLength(0); i++)
			{
				ShopMasterData package = growPackages.Find(d => d.sn == CommonConst.SHOP_GROW_PACKAGE[i, 0] && d.IsValid());

				if (package != null && !MissionManager.CheckGrowPackageStartMission(package.sn))
				{
					AbstractPopupUI<ShopBuyMissionPopup>.instance.Show(package, gameObject, "ToggleChangeState");
					return true;
				}
			}
		}

		return false;
	}

	private void ShowShopPackagePopup(string dailyCheckKey)
	{
		List<ShopMasterData> packages = ShopManager.GetShopMasterDataWithItemType(ITEM_TYPE_INDEX.SequencePakage);
		if (packages.Count > 0)
		{
			// Only the first sequence package is offered as a banner. With none available, the
			// chain continues.
			ShopBuyEvent.ShowBanner(packages[0], dailyCheckKey, gameObject, "ToggleChangeState");
		}
		else
		{
			ToggleChangeState();
		}
	}

	private void ClickMissionSceneToEventTab()
	{
		SharedData.missionTabForce = MissionSpecialMain.TAB.EVENT;
		LobbySceneBase.instance.SwitchScene(LobbyScene.MissionSpecial, false, -1, null, null);
	}

	/// <summary>
	/// True only when the message tutorial is not cleared, the player is on the lobby Main scene
	/// with this lobby Idle and no escape popup open, there is at least one unread message, no
	/// tutorial is playing, and both the dungeon and main-quest tutorials are cleared.
	/// </summary>
	public bool CheckTutorialMessage()
	{
		if (FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.MESSAGE)
			|| !CommonUtil.IsInLobby()
			|| LobbySceneBase.GetCurrentScene() != LobbyScene.Main
			|| instance.GetState() != Lobby.Idle
			|| LobbySceneBase.IsShowEscapePopupUI()
			|| FriendManager.instance.GetUnreadMessage() == 0
			|| !FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NONE)
			|| !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.DUNGEON)
			|| !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.MAIN_QUEST))
		{
			return false;
		}

		return true;
	}

	public void ShowTutorialMessage()
	{
		if (instance.CheckTutorialMessage())
		{
			TutorialUI.Show(ConstTutorialStep.TS_MESSAGE_START, gameObject, null);
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.MESSAGE);
		}
	}

	private void OnClickCharacter(int slot)
	{
		// Clicking the slot that is already selected does nothing, so the view is not reloaded.
		if (_curCharacterSlot == slot)
		{
			return;
		}

		_curCharacterSlot = slot;
		NGUITools.StopSound();
		LoadCharacterView(_curCharacterSlot);
	}

	public void OpenMessage()
	{
		_message.SetActive(true);
	}

	public bool IsOpenMessage()
	{
		return _message.activeSelf;
	}

	private void OnRaidProcessLoginResult(ulong objectId, eErrorCode result)
	{
		if (result == eErrorCode.Success)
		{
			// Remembers the current scene before switching to the raid. A failed login resets the
			// stage index to 0.
			SharedData.enterSubScene = LobbySceneBase.GetCurrentScene();
			LobbySceneBase.instance.SwitchScene(LobbyScene.Raid, false, -1, null, null);
		}
		else
		{
			SharedData.stageIndex = 0;
		}
	}

	private void OnQuickLinkType(QUICK_LINK_TYPE t)
	{
		if (FriendManager.instance.myData.GetEntranceInfo(t))
		{
			// RAID_AWAKEN is accepted but does not switch scene here. Other link types that pass
			// the entrance check open the boss raid entrance.
			if (t == QUICK_LINK_TYPE.RAID_AWAKEN)
			{
				return;
			}

			TryEnterToRaidLobby();
		}
	}

	private void TryEnterToRaidLobby()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.BossRaidEnter, false, -1, null, null);
	}

	[NGUIEventHandler]
	private void OnClickNotice()
	{
		PlatformPlugins.instance.ShowNoticeAt(2, null);
	}

	[NGUIEventHandler]
	private void OnClickAttendanceReward()
	{
		ShowAttendancePopup(false);
	}

	[NGUIEventHandler]
	public void OnClickEventMixPopup()
	{
		_panelEventMixPopup3.SetActive(true);
	}

	[NGUIEventHandler]
	private void OnClickQuest()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.QuestRequest, false, -1, null, null);
	}

	[NGUIEventHandler]
	private void OnClickMainQuest()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.MainQuest, false, -1, null, null);
	}

	[NGUIEventHandler]
	private void OnClickShop()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false, -1, null, null);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.RECOMMENDATION });
	}

	[NGUIEventHandler]
	private void OnClickShopGuild()
	{
		// The guild shop is blocked for guest logins and for players without a guild, each with
		// its own error popup.
		if (Monster.TManager<GameConfig>.Instance.isGuestLogined)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR19"), null, string.Empty);
			return;
		}

		if (!FriendManager.instance.myData.guildData.hasJoined())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR226"), null, string.Empty);
			return;
		}

		LobbySceneBase.instance.SwitchScene(LobbyScene.GuildShop, false, -1, null, null);
	}

	[NGUIEventHandler]
	private void OnClickShopCostume()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.CostumeShop, false, -1, null, null);

		// The costume shop opens every time. The new-icon key is updated and a UI_MSG_NEW_UPDATE
		// broadcast is sent at most once a day.
		if (CommonUtil.IsDailyOpenableWithKey(CommonConst.NEWICON_COSTUME_KEY))
		{
			PlayerPrefs.SetString(CommonConst.NEWICON_COSTUME_KEY, DateTime.Today.Ticks.ToString());
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}
	}

	[NGUIEventHandler]
	private void OnClickEventBanner()
	{
		GNB.GNBController.OpenMenu(GNB.LobbyMainMenu.Notice);
	}

	[Serializable]
	public class LobbySlotData
	{
		public UIToggle toggle;
		public UISprite icon;
		public BoxCollider2D collider;
	}

	/// <summary>
	/// The numeric values are not in chain order and leave gaps. The order of the lobby chain comes
	/// from ToggleChangeState, not from these numbers.
	/// </summary>
	public enum Lobby
	{
		None = 0,
		InitEnteredFromTitle = 1,
		Tutorial = 2,
		InitData = 3,
		GuildAlram = 4,
		GuildBattleDeck = 5,
		AccAttendancePopup = 6,
		AttendancePopup = 7,
		AttendanceEventPopup = 8,
		PopupMixSelect = 10,
		LobbyEnterBehavior = 11,
		Idle = 12,
		LobbyEnable = 13,
		ShopBuyMission = 16,
		MonthlyGrossCrystalDiscount1 = 17,
		MonthlyGrossFeatherDiscount = 18,
		QuestOpenCheck = 21,
		MonthlyGrossAutoEnchantDiscount = 22,
		GuildJoinGuidePopup = 23,
		GuestUserWarning = 24,
		MonthlyGrossAdvBoostDiscount = 26,
		ReturnUserTutorial = 27,
		GrowingHelp = 28,
		ChanceLandGetDeck = 29,
		SilverStarReward = 30,
	}
}
