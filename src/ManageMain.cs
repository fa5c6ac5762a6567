/*
 * Runs the lobby's manage screen. Awake registers it as a singleton and a lobby UI and hides it.
 * Each OnEnable picks which tab to open, reopens any pending character or pet detail popup, and
 * sets a one-shot flag that the next Update consumes. That Update pass first lets the dungeon,
 * enchant, compose and evolve tutorials take over; if none does, it may resubmit the team deck or
 * fetch the auto-enchant history. Tutorial step callbacks drive CharacterInfoManage through
 * SendMessage, and tutorial-end replies are read token by token with LitJson to update coins,
 * missions and characters before the screen refreshes again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/manage/ManageMain")]
public class ManageMain : MonoBehaviour, Monster.IEventListener
{
	/// <summary>
	/// Tabs of the manage screen. OnEnable falls back to CHARACTER, and SharedData.manageTabForce
	/// treats CHARACTER as meaning no forced tab.
	/// </summary>
	public enum MANAGE_TAB
	{
		CHARACTER,
		SOULE_STONE,
		EQUIPMENT,
		EQUIPMENT_SUMMONS,
		MATERIAL,
		PET,
		DARKSTONE,
		MAX,
	}
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened instance,
	/// or null once that instance is destroyed.
	/// </summary>
	public static ManageMain instance = null;
	public UIButton backBtn;
	public MyCharacterList myCharacterList;
	public PetList myPetList;
	/// <summary>
	/// Indexed by (int)PopupType in ActivePopup, so element order must follow Extend, ExtendResult,
	/// ExtendChanged, and the array needs at least three entries.
	/// </summary>
	public UICamera[] _uiPopup;
	public TeamAdd teamAdd;
	public GameObject searchPopup;
	public GameObject TrainingPopup;
	public MyCharacterSearchList monsterSearch;
	public MyEquipmentSearchList equipmentSearch;
	public GameObject monsterSearchPanel;
	public GameObject equipmentSearchPanel;
	public GameObject searchConditionButton;

	/// <summary>
	/// OnClickSearchOnManage binds the listener to the active search panel's handler, and
	/// OnClickSearchButton invokes it. It stays null until a search popup has been opened with type
	/// 1 or 2.
	/// </summary>
	private delegate void OnCliskSearchListener();
	private OnCliskSearchListener OnClickSearchButtonListner;

	/// <summary>
	/// Each value is used as an index into _uiPopup by ActivePopup.
	/// </summary>
	public enum PopupType
	{
		Extend,
		ExtendResult,
		ExtendChanged,
	}

	/// <summary>
	/// READY is set when isInfoOpen becomes true. OPENING lasts only while CheckCharacterInfoOpen
	/// shows the popup, because that method then sets isInfoOpen to false, which resets the state
	/// to NONE.
	/// </summary>
	public enum INFO_OPEN_STATE
	{
		NONE,
		READY,
		OPENING,
	}

	MANAGE_TAB _manageTab = MANAGE_TAB.CHARACTER;
	public MANAGE_TAB manageTab {
		get {
			return _manageTab;
		}
		set {
			_manageTab = value;
		}
	}

	bool _isInfoOpen = false;
	/// <summary>
	/// When this is true together with isInfoOpen, CheckCharacterInfoOpen treats infoOpenCSN as a
	/// pet id and opens the pet popup instead of the character one.
	/// </summary>
	public bool isPetInfoOpen { get; set; }
	/// <summary>
	/// Besides storing the flag, the setter moves infoOpenState: true gives READY; false gives NONE
	/// and also zeroes infoOpenCSN. A caller must therefore set infoOpenCSN after setting
	/// isInfoOpen to true, or read it before setting isInfoOpen to false.
	/// </summary>
	public bool isInfoOpen {
		get {
			return _isInfoOpen;
		}
		set {
			_isInfoOpen = value;
			if (true == _isInfoOpen) {
				infoOpenState = INFO_OPEN_STATE.READY;
			} else {
				infoOpenState = INFO_OPEN_STATE.NONE;
				infoOpenCSN = 0L;
			}
		}
	}


	INFO_OPEN_STATE _infoOpenState = INFO_OPEN_STATE.NONE;
	public INFO_OPEN_STATE infoOpenState {
		get {
			return _infoOpenState;
		}
		set {
			_infoOpenState = value;
		}
	}

	/// <summary>
	/// Serial of the character or pet to show when the detail popup opens. A value of 0 or less
	/// makes CheckCharacterInfoOpen open the character popup with null instead of a specific
	/// character.
	/// </summary>
	long _infoOpenCSN = 0L;
	public long infoOpenCSN {
		get { 
			return _infoOpenCSN; 
		}
		set { 
			_infoOpenCSN = value; 
		}
	}

	/// <summary>
	/// This and the following tab flags are acted on by CheckCharacterInfoOpen in the order soul
	/// stone, equipment, costume, skill change, history. Each is cleared only when it is the one
	/// acted on.
	/// </summary>
	bool _isSoulStoneTabOpen = false;
	public bool isSoulStoneTabOpen {
		get { 
			return _isSoulStoneTabOpen; 
		}
		set { 
			_isSoulStoneTabOpen = value; 
		}
	}

	bool _isEquipmentTabOpen = false;
	public bool isEquipmentTabOpen {
		get {
			return _isEquipmentTabOpen;
		}
		set { 
			_isEquipmentTabOpen = value; 
		}
	}

	long _selectedEquipmentISN = 0L;
	public long selectedEquipmentISN {
		get {
			return _selectedEquipmentISN;
		}
		set { 
			_selectedEquipmentISN = value; 
		}
	}

	bool _isCostumeTabOpen = false;
	public bool isCostumeTabOpen {
		get {
			return _isCostumeTabOpen;
		}
		set { 
			_isCostumeTabOpen = value; 
		}
	}

	bool _isHistoryTabOpen = false;
	public bool isHistoryTabOpen {
		get {
			return _isHistoryTabOpen;
		}
		set {
			_isHistoryTabOpen = value;
		}
	}
	
	bool _isSkillChangeTabOpen = false;
	public bool isSkillChangeTab {
		get {
			return _isSkillChangeTabOpen;
		}
		set {
			_isSkillChangeTabOpen = value;
		}
	}

	/// <summary>
	/// CheckCharacterInfoOpen sets this to true after it opens a detail popup. While it is true,
	/// Update does not fetch the auto-enchant history. ShowSelectedCharacter and
	/// ClearCharacterInfoOpen set it back to false.
	/// </summary>
	bool _isShowSelectedCharacter = false;
	public bool isShowSelectedCharacter {
		get {
			return _isShowSelectedCharacter;
		}
		set {
			_isShowSelectedCharacter = value;
		}
	}

	bool _isShowSelectedPet = false;
	public bool isShowSelectedPet {
		get {
			return _isShowSelectedPet;
		}
		set {
			_isShowSelectedPet = value;
		}
	}


	/// <summary>
	/// The listeners are bound by method name, so EquipTutorialSendEnd and OnClickGNBButton must
	/// keep those names. Deactivating here keeps the screen hidden until the lobby activates it,
	/// and that activation runs OnEnable.
	/// </summary>
	void Awake()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_EquipTutorialSendEnd, this, "EquipTutorialSendEnd");
		
		Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton");
		
		instance = this;

		gameObject.SetActive(false);
		
		// Registration with the lobby happens only if the lobby base already exists at this point.
		if (null != LobbySceneBase.instance) LobbySceneBase.instance.AddUI(LobbyScene.Manage, gameObject);
	}

	/// <summary>
	/// Removes every listener this object registered in Awake, so no events are delivered to a
	/// destroyed component.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
		Monster.EventManager.RemoveEventListener(this);
	}

	/// <summary>
	/// One-shot flag set by UpdateRefresh. Update clears it before doing any work, so each refresh
	/// runs the tutorial and deck checks once.
	/// </summary>
	private bool update_ = false;
	/// <summary>
	/// If CheckTutorial starts or continues a tutorial, the rest is skipped. Otherwise a deck whose
	/// evolvable characters changed is resubmitted first; the auto-enchant history is requested
	/// only when no detail popup was just opened and SharedData allows it.
	/// </summary>
	void Update()
	{
		if(update_) {
			update_ = false;
			if (true == CheckTutorial()) {
				return ;
			}
			else
			{
				if (true == CheckSameEvolveCharacter()) {
					//팀 조합에 동일한 진화 가능캐릭터가 존재하여 진화 캐릭 변경후 팀 셋팅
					SendUpdateCharDeck();
				} else if(false == isShowSelectedCharacter && true == SharedData.isAbleAutoEnchantCharHistory) {
					//캐릭터 상세정보 강제오픈( 순서는 SwitchToPrevScene() -> Awake() -> OnEnable() -> Update로 이어진다 */
					if(MissionControlShortcutPopupUI.IsShow()) {
						// While the mission shortcut popup is showing, the history request waits
						// until that popup is closed, through ListenerShortcutClose.
						MissionControlShortcutPopupUI.instance.SetClickCloseFunction(ListenerShortcutClose);
					} else {
						SendAutoEnchantCharHistory();
					}
				}
			}
		}
	}

	void ListenerShortcutClose()
	{
		SendAutoEnchantCharHistory();
	}

	/// <summary>
	/// The reply is parsed into a WWWPacket.AutoEnchantCharHistory and delivered by name to
	/// onSuccessAutoEnchantHistory.
	/// </summary>
	void SendAutoEnchantCharHistory()
	{
		string sendQuery = "autoenchantcharhistory?sid=" + FriendManager.instance.myData.sid;

		WWWUtil.instance.Get(sendQuery, this, typeof(WWWPacket.AutoEnchantCharHistory), "onSuccessAutoEnchantHistory", true, false, true);
	}

	void onSuccessAutoEnchantHistory(IJsonPacket packet, string text, bool failed)
	{
		// The flag is cleared before the failure check, so a failed request is not repeated on the
		// next refresh; the user sees only the ERROR4 popup with the server text.
		SharedData.isAbleAutoEnchantCharHistory = false;

		if(true == failed) {
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text));
			return;
		}

		WWWPacket.AutoEnchantCharHistory info = packet as WWWPacket.AutoEnchantCharHistory;

		// The log popup is shown only when the reply's detail is not empty.
		if (info.detail.is_empty == false) {
			AutoEnchantLogPopup.Show(ref info.detail);
		}
	}


	/// <summary>
	/// The enchant tutorial is marked cleared locally before the request is sent. The request
	/// carries the literal step 7 and SharedData.tutorialTargetCns. Success is routed to
	/// onSuccessEnchantTutorial and failure to LoadTitle on this GameObject.
	/// </summary>
	void SendSuccessTutorial()
	{
		FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.ENCHANT);
		
		string sendQuery = "tutorialend?sid=" + FriendManager.instance.myData.sid;
		sendQuery += "&step=" + 7;
		sendQuery += "&csn=" + SharedData.tutorialTargetCns;

		WWWUtil.instance.Get (sendQuery, gameObject, "onSuccessEnchantTutorial", "LoadTitle", true, false, true);
	}

	/// <summary>
	/// Walks the reply's tokens. Top-level coin, addcoin, message_box and mission_list are applied
	/// or kept. Inside "character", flat fields are read until the first object-end token. For a
	/// reply with coin 500, addcoin 100 and character csn 12 at enchant_lv 5, the coin total
	/// becomes 500, character 12 gets level 5 and is selected, and a 100-coin reward popup is
	/// shown.
	/// </summary>
	void onSuccessEnchantTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.ENCHANT, string.Empty);

		long csn = -1L;
		int ctype = 0;
		int enchantLv = 0;
		int enchantPnt = 0;
		bool locked = false;

		int getAddCoin = 0;
		bool getMessageBox = false;
		
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "coin")) {
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "addcoin")) {
				getAddCoin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "message_box")) {
				getMessageBox = JsonUtil.GetValueBoolean(reader);
			} else if(JsonUtil.IsPropertyName(reader, "mission_list")) {
				MissionManager.UpdateMissionList(reader, true, true);
			} else if(JsonUtil.IsPropertyName(reader, "character")) {
				while(reader.Read()) {
					if(JsonUtil.IsObjectStartToken(reader)) {
						continue;
					} else if(JsonUtil.IsObjectEndToken(reader)) {
						break;
					}
					
					if(JsonUtil.IsPropertyToken(reader)) {
						if(JsonUtil.IsPropertyName(reader, "ctype")) {
							ctype = JsonUtil.GetValueInt(reader);
						} else if(JsonUtil.IsPropertyName(reader, "csn")) {
							csn = JsonUtil.GetValueLong(reader);
						} else if(JsonUtil.IsPropertyName(reader, "enchant_lv")) {
							enchantLv = JsonUtil.GetValueInt(reader);
						} else if(JsonUtil.IsPropertyName(reader, "enchant_pnt")) {
							enchantPnt = JsonUtil.GetValueInt(reader);
						} else if(JsonUtil.IsPropertyName(reader, "lock_yn")) {
							locked = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
		}
		
		reader.Close();

		// csn stays -1 when the reply has no character object, and then no local character is
		// changed or selected.
		if(csn != -1L) {
		 	CharacterData characterData = FriendManager.instance.GetMyCharacterData(csn);
		 	characterData.enchant_lv = enchantLv;
		 	characterData.enchant_pnt = enchantPnt;
			characterData.locked = locked;

			ShowSelectedCharacter(csn);
		}

		// With a coin reward, the refresh waits until the reward popup closes
		// (onCloseEnchantTutorialReward). Without one, it runs immediately.
		if(0 < getAddCoin) {
			TutorialRewardItemUI.Show(REWARD_TYPE.COIN, 0, getAddCoin, TUTORIAL_STEP.ENCHANT, getMessageBox, gameObject, "onCloseEnchantTutorialReward");
		} else {
			UpdateRefresh();
		}

		CyraVan.TutorialReward(TUTORIAL_STEP.ENCHANT, null, null, null);
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
	}

	void onCloseEnchantTutorialReward()
	{
		UpdateRefresh();
	}


	/// <summary>
	/// Returns true when a tutorial takes over the screen. Priority: dungeon, enchant in progress,
	/// enchant start, compose in progress, compose start, evolve in progress, evolve start. Because
	/// the enchant-start test is an else-if, when it passes but the slot-1 character is ineligible,
	/// the compose and evolve checks are skipped for this pass and false is returned.
	/// </summary>
	bool CheckTutorial()
	{
		if(true == FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON))
		{
			TutorialUI.Show(ConstTutorialStep.TS_DUNGEON_MANAGE_PICK_CHAR, gameObject);
			return true;
		}
		else
		{
			if(true == FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT))
			{
				// When the enchant tutorial has already reached its end step, the completion is
				// reported to the server. Otherwise the character-click step is shown again.
				if(TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_END)
				{
					SendSuccessTutorial();
					AudioManager.PlaySFX("mission_reward", 0f);
				}
				else
				{
					CheckCanDoEnchantTutorial();
				}

				return true;
			}
			else if(true == FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.ENCHANT) && false == TutorialUI.IsPlaying())
			{
				// An open character detail window postpones the enchant tutorial start to a later
				// refresh.
				if (true == CharacterInfoManage.isShow())	// 캐릭터 정보창 열림 확인
				{
					return false;
				}

				CharacterData cData = null;
				
				cData = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
				
				if(null != cData)
				{
					// Immortal characters and the four listed classes get an error popup, and the
					// tutorial does not start. The popup's OK callback may show the max-level
					// popup.
					if(true == cData.isImmortalCharacter)
					{
						PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR02"), CheckReadyMaxLevelPopupUI);
					}
					else if(CHARACTER_CLASS.ORIENTAL == cData.characterClass)
					{
						PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR03"), CheckReadyMaxLevelPopupUI);
					}
					else if(CHARACTER_CLASS.DESTRUCTION == cData.characterClass)
					{
						PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR04"), CheckReadyMaxLevelPopupUI);
					}
					else if(CHARACTER_CLASS.DIMENTIONAL == cData.characterClass)
					{
						PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR05"), CheckReadyMaxLevelPopupUI);
					}
					else if(CHARACTER_CLASS.NATURE == cData.characterClass)
					{
						PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR06"), CheckReadyMaxLevelPopupUI);
					}
					else if(false == cData.isBeyondCharacter && cData.enchant_lv <= 4)
					{
						TutorialUI.Show(ConstTutorialStep.TS_ENCHANT_START, gameObject);
						FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.ENCHANT);
						return true;
					}
				} else {
					Debug.LogError("cData has null.");
				}
			}
			else 
			{
				if(true == FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE))
				{
					if(TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_COMPOSE_RESULT_OK)
					{
						TutorialUI.Show(ConstTutorialStep.TS_COMPOSE_COMPLETE, gameObject);
					}
					else
					{
						TutorialUI.Show(ConstTutorialStep.TS_COMPOSE_CHAR_CLICK_00, gameObject);
					}

					return true;
				}
				else if(true == FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.COMPOSE)
						&& false == TutorialUI.IsPlaying())
				{
					TutorialUI.Show(ConstTutorialStep.TS_COMPOSE_START, gameObject);
					TutorialComposeAddCharacter();
					FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.COMPOSE);

					return true;
				}
				else 
				{
					if(true == FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EVOLVE))
					{
						if(TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_EVOLVE_RESULT_OK)
						{
							TutorialUI.Show(ConstTutorialStep.TS_EVOLVE_COMPLETE, gameObject);
						}
						else
						{
							TutorialUI.Show(ConstTutorialStep.TS_EVOLVE_PRESENT_CHARACTER, gameObject);
						}

						return true;
					}
					else if(true == FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.EVOLVE)
							&& false == TutorialUI.IsPlaying())
					{
						TutorialUI.Show(ConstTutorialStep.TS_EVOLVE_START, gameObject);
						TutorialUI.AddTutorialCharacter(TUTORIAL_STEP.EVOLVE);
						FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.EVOLVE);

						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Runs on OK of the ineligible-character popups, and calls Show only when the max-level popup
	/// reports itself open.
	/// </summary>
	void CheckReadyMaxLevelPopupUI()
	{
		if(true == MaxLevelPopupUI.IsOpen())
			MaxLevelPopupUI.instance.Show(2);
	}

	/// <summary>
	/// Adds two local characters, with ids 76 and 77 and serials ENCHANT_TUTORIAL_CSN_OFFSET and
	/// that offset minus 1, at default max level and max enchant. The compose and evolve click
	/// steps later open the first of these by the offset serial. A refresh event then redraws the
	/// character list.
	/// </summary>
	void TutorialComposeAddCharacter()
	{
		for(int i = 0; i < 2; ++i)
		{
			CharacterData data = new CharacterData();
			data.character = 76 + i;
			data.level = CommonConst.DefaultMaxCharacterLevel;
			data.enchant_lv = CommonConst.MaxEnchantLevel;
			data.csn = CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i;
			FriendManager.instance.AddMyCharacter(data, false);
		}

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));
	}

	// 동일 진화 캐릭터 조합 팀선택시 체크
	bool CheckSameEvolveCharacter()
	{
		// Returns exactly what SetMyTeam returns for the selected deck with false as its second
		// argument. Update treats true as a signal to resubmit the deck to the server.
		int select_idx = FriendManager.instance.teamDeckSelect;
		if(FriendManager.instance.SetMyTeam(select_idx, false) == true) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Arms the Update pass first, then chooses the tab. Returning from an equipment-type enchant
	/// keeps the EQUIPMENT or SOULE_STONE tab and resets EnchantMain to Enchant; returning from a
	/// pet enchant keeps PET and resets its mode. Otherwise a forced tab is used once, or CHARACTER
	/// is used. Every branch dispatches UI_OPEN_MANAGE_TAB.
	/// </summary>
	void OnEnable()
	{
		UpdateRefresh();
		
		bool isEnchantList = (EnchantMain.instance.mode == EnchantMain.EnchantMode.Equipment || EnchantMain.instance.mode == EnchantMain.EnchantMode.LegendEquipment || EnchantMain.instance.mode == EnchantMain.EnchantMode.NCSoftEquipment || EnchantMain.instance.mode == EnchantMain.EnchantMode.EquipmentBeyond || EnchantMain.instance.mode == EnchantMain.EnchantMode.EquipmentEvolve || EnchantMain.instance.mode == EnchantMain.EnchantMode.CharacterEquipment_Grow || EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondEquipmentEnchant || EnchantMain.instance.mode == EnchantMain.EnchantMode.SoulStone || EnchantMain.instance.mode == EnchantMain.EnchantMode.EquipMentBeyondImmortal);
		bool isPetEnchant = false;
		if (EnchantPet.instance.Mode != EnchantPet.EnchantMode.None)
		{
			isPetEnchant = true;
		}

		if ((true == isEnchantList) && (MANAGE_TAB.EQUIPMENT == manageTab))
		{
			manageTab = MANAGE_TAB.EQUIPMENT;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
			EnchantMain.instance.mode = EnchantMain.EnchantMode.Enchant;
		}
		else if ((true == isPetEnchant) && (MANAGE_TAB.PET == manageTab))
		{
			manageTab = MANAGE_TAB.PET;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
			if (null != EnchantPet.instance)
			{
				EnchantPet.instance.Mode = EnchantPet.EnchantMode.None;
			}
		}
		else if ((true == isEnchantList) && (MANAGE_TAB.SOULE_STONE == manageTab))
		{
			manageTab = MANAGE_TAB.SOULE_STONE;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
			EnchantMain.instance.mode = EnchantMain.EnchantMode.Enchant;
		}
		else if (MANAGE_TAB.CHARACTER != SharedData.manageTabForce)
		{
			manageTab = SharedData.manageTabForce;
			SharedData.manageTabForce = MANAGE_TAB.CHARACTER;
			
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
		}
		else
		{
			manageTab = MANAGE_TAB.CHARACTER;

			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
		}

		// A selected serial of 0 or less hides the selected-character view, and a negative slot
		// index is replaced by slot 0.
		if (null != myCharacterList)
		{
			if (0L >= myCharacterList.selectedCharacterCSN)
			{
				myCharacterList.HideSelectedCharacter();
			}
			if (0 > myCharacterList.selectedCharacterSlotIdx)
			{
				myCharacterList.SelectCharacterSlotIdx(0);
			}
		}

		// Stops any check still pending from an earlier enable. In the guild-battle scene the
		// check is delayed to the end of the frame by ICheckInfoOpen; elsewhere it runs at once.
		StopCoroutine("ICheckInfoOpen");
		if (false == GuildBattle.Common.IsGuildBattleScene()) // 길드전 관전 상태에 들어가는 부분
		{
			if(true == CheckCharacterInfoOpen())
			{
				SharedData.ClearAbstractPopup();
			}
			
			CheckCachedPetInfoPopup();
		}
		else
		{
			StartCoroutine("ICheckInfoOpen");
		}
	}

	/// <summary>
	/// Both popups are closed, so the screen is never re-enabled with a search or training popup
	/// still open.
	/// </summary>
	void OnDisable()
	{
		CloseSearchPopup();
		CloseTrainingPopup();
	}
	
	/// <summary>
	/// Same checks as the immediate path in OnEnable, but run after the current frame has rendered.
	/// </summary>
	IEnumerator ICheckInfoOpen()
	{
		yield return new WaitForEndOfFrame();

		if(true == CheckCharacterInfoOpen())
		{
			SharedData.ClearAbstractPopup();
		}

		CheckCachedPetInfoPopup();
	}

	/// <summary>
	/// 캐릭터 상세보기창 오픈상태를 체크하여 오픈
	/// </summary>
	public bool CheckCharacterInfoOpen()
	{
		// Returns true when a pending detail popup was opened, and callers then clear the cached
		// abstract popup. infoOpenCSN is read before isInfoOpen is set to false, because that
		// setter zeroes it.
		if(true == isInfoOpen)
		{
			infoOpenState = INFO_OPEN_STATE.OPENING;
			
			if (true == isPetInfoOpen)
			{
				// The pet branch also selects that pet in the list and forces the PET tab.
				AbstractPopupUI<PetInfoManage>.instance.Show (FriendManager.instance.GetMyPetData(infoOpenCSN), PetInfoManage.PETINFO_VIEW_MASK.INFO_DYNAMIC_DATA, null, null);
				SetInfoPetCSN (AbstractPopupUI<PetInfoManage>.instance.csn);
				manageTab = MANAGE_TAB.PET;
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_OPEN_MANAGE_TAB));
			}
			else
			{
				// A specific character is shown only when the serial is positive and differs from
				// the one already displayed. Otherwise ShowCharacterInfo gets null. The list
				// selection is then synced to whatever the popup shows.
				if (0L < infoOpenCSN && CharacterInfoManage.instance.csn != infoOpenCSN)
				{
					CharacterInfoManage.instance.ShowCharacterInfo(FriendManager.instance.GetMyCharacterData(infoOpenCSN));
				}
				else
				{
					CharacterInfoManage.instance.ShowCharacterInfo(null);
				}
				SetInfoCharacterCSN (CharacterInfoManage.instance.csn);
			}

			// Only the first set flag in this order is acted on and cleared; any others stay set
			// for a later open. Only the history branch checks isPetInfoOpen; the other branches
			// message CharacterInfoManage.
			if(true == isSoulStoneTabOpen)
			{
				CharacterInfoManage.instance.SendMessage("OpenSoulStone");
				isSoulStoneTabOpen = false;
			}
			else if(true == isEquipmentTabOpen)
			{
				isEquipmentTabOpen = false;
				CharacterInfoManage.instance.SendMessage("RunEquip");
			}
			else if(true == isCostumeTabOpen)
			{
				isCostumeTabOpen = false;
				CharacterInfoManage.instance.SendMessage("OnTabCostume", true);
			}
			else if(true == isSkillChangeTab)
			{
				isSkillChangeTab = false;
				CharacterInfoManage.instance.SendMessage("ClickSkillChange");
			}
			else if(true == isHistoryTabOpen)
			{
				isHistoryTabOpen = false;
				if (true == isPetInfoOpen)
				{
					AbstractPopupUI<PetInfoManage>.instance.SendMessage("OnTabHistoryInfo", true);
				}
				else
				{
					CharacterInfoManage.instance.SendMessage("OnTabHistoryInfo", true);
				}
			}

			// isPetInfoOpen is cleared only after the history branch above has read it.
			isInfoOpen = false;
			isPetInfoOpen = false;
			isShowSelectedCharacter = true;
			
			return true;
		}
		else
		{
			// With no pending popup, the flag is cleared so that Update may fetch the auto-enchant
			// history.
			isShowSelectedCharacter = false;
		}

		return false;
	}

	/// <summary>
	/// PetInfo 캐싱팝업 데이터 출력
	/// </summary>
	bool CheckCachedPetInfoPopup()
	{
		// Shows the popup cached for the Manage scene only while no character detail, mission
		// shortcut popup or escape popup is showing. It returns whether the cached popup was
		// shown.
		IControlScenePopup cachedPetInfoPopup = SharedData.GetCachedAbstractPopup(LobbyScene.Manage);

		if (cachedPetInfoPopup != null && false == CharacterInfoManage.isShow() && false == MissionControlShortcutPopupUI.IsShow() && false == LobbySceneBase.IsShowEscapePopupUI())
		{
			cachedPetInfoPopup.ShowPopup();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reward popups also call this by the name "UpdateRefresh", so renaming it breaks those
	/// callbacks. It also marks the manage tab in SharedData.isManageClear.
	/// </summary>
	void UpdateRefresh()
	{
		update_ = true;
		SharedData.isManageClear[(int)GlobalEvents.ESceneType.LobbyManageTab] = true;
	}

	/// <summary>
	/// Drops every pending detail-open request; setting isInfoOpen to false also resets the open
	/// state and serial. It then steps the character list and team panel back.
	/// </summary>
	public void ClearCharacterInfoOpen()
	{
		isInfoOpen = false;
		isSoulStoneTabOpen = false;
		isEquipmentTabOpen = false;
		isCostumeTabOpen = false;
		isSkillChangeTab = false;
		isHistoryTabOpen = false;

		isShowSelectedCharacter = false;
		
		OnBack();
	}

	/// <summary>
	/// Any GNB button press discards pending detail opens, whichever button was pressed.
	/// </summary>
	void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
	{
		ClearCharacterInfoOpen();
	}

	/// <summary>
	/// Unlike most members, this does not null-check, so myCharacterList and teamAdd must both be
	/// assigned.
	/// </summary>
	void OnBack()
	{
		myCharacterList.OnBack();
        teamAdd.OnBack();
    }

	/// <summary>
	/// Only the dungeon back step needs action here: it points the tutorial arrow at the back
	/// button.
	/// </summary>
	void OnStepStart(TutorialData data)
	{
		switch(data.step)
		{
		case ConstTutorialStep.TS_DUNGEON_MANAGE_BACK:
			MoveArrowToPos(backBtn.transform.position);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Chains tutorial steps. Dungeon: picking clicks character index 0, joining shows the back
	/// step, and back returns to the previous scene. The literal steps 1200 and 1001 open the
	/// slot-1 character like TS_ENCHANT_CHAR_CLICK, 1013 runs enchant, 1202 runs mix, and 710 ends
	/// the enchant tutorial through FriendManager.SendTutorialEnd.
	/// </summary>
	void OnStepEnd(TutorialData data)
	{
		switch(data.step)
		{
		case ConstTutorialStep.TS_DUNGEON_MANAGE_PICK_CHAR:
		{
			CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_CLICK_CHARACTER);
			eventObj.arguments["index"] = 0;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
		}
			break;
		case ConstTutorialStep.TS_DUNGEON_MANAGE_JOIN:
			TutorialUI.Show(ConstTutorialStep.TS_DUNGEON_MANAGE_BACK, gameObject);
			break;
		case ConstTutorialStep.TS_DUNGEON_MANAGE_BACK:
			LobbySceneBase.instance.SwitchToPrevScene();
			break;
		case 1200:
		case 1001:
			TutorialOpenCharacterInfo(FriendManager.instance.GetMyCharacterDataBySlotIndex(1));
			break;
		case 1013:
			TutorialClickEnchantCharacter();
			break;
		case 1202:
			TutorialClickMixCharacter();
			break;
		case ConstTutorialStep.TS_ENCHANT_CHAR_CLICK:
			TutorialOpenCharacterInfo(FriendManager.instance.GetMyCharacterDataBySlotIndex(1));
			break;
		case ConstTutorialStep.TS_ENCHANT_BUTTON_CLICK:
			TutorialClickEnchantCharacter();
			break;
		case 710:
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.ENCHANT, gameObject, "onSuccessEnchantTutorial");
			AudioManager.PlaySFX("mission_reward", 0f);
			break;
		case ConstTutorialStep.TS_COMPOSE_CHAR_CLICK_01:
			TutorialOpenCharacterInfo(FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET));
			break;
		case ConstTutorialStep.TS_COMPOSE_CLICK_START:
			TutorialClickMixCharacter();
			break;
		case ConstTutorialStep.TS_COMPOSE_COMPLETE:
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.COMPOSE, gameObject, "onSuccessComposeTutorial");
			AudioManager.PlaySFX("mission_reward", 0f);
			break;
		
		case ConstTutorialStep.TS_EVOLVE_CLICK_CHARACTER:
			TutorialOpenCharacterInfo(FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET));
			break;
		case ConstTutorialStep.TS_EVOLVE_CLICK_EVOLVE:
			CharacterInfoManage.instance.SendMessage("RunEvolve");
			break;
		case ConstTutorialStep.TS_EVOLVE_COMPLETE:
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.EVOLVE, gameObject, "onSuccessEvolveTutorial");
			AudioManager.PlaySFX("mission_reward", 0f);
			break;
		}
	}

	/// <summary>
	/// Parsed like the enchant reply, but the character object's ctype and csn create a new local
	/// character, which is marked new in history when new_char_hist is true. That character is also
	/// passed in a one-item list to CyraVan.TutorialReward. Without a character, the list passed is
	/// empty.
	/// </summary>
	void onSuccessComposeTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.COMPOSE, string.Empty);
		
		long csn = -1L;
		int ctype = 0;

		int getAddCoin = 0;
		bool getMessageBox = false;

		bool newHistory = false;

		List<CyraVan.SimpleItemData> new_characterDataList = new List<CyraVan.SimpleItemData>();
				
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "coin")) {
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "addcoin")) {
				getAddCoin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "message_box")) {
				getMessageBox = JsonUtil.GetValueBoolean(reader);
			} else if(JsonUtil.IsPropertyName(reader, "mission_list")) {
				MissionManager.UpdateMissionList(reader, true, true);
			} else if(JsonUtil.IsPropertyName(reader, "character")) {
				while(reader.Read()) {
					if(JsonUtil.IsObjectStartToken(reader)) {
						continue;
					} else if(JsonUtil.IsObjectEndToken(reader)) {
						break;
					}

					if(JsonUtil.IsPropertyToken(reader)) {
						if(JsonUtil.IsPropertyName(reader, "ctype")) {
							ctype = JsonUtil.GetValueInt(reader);
						} else if(JsonUtil.IsPropertyName(reader, "csn")) {
							csn = JsonUtil.GetValueLong(reader);
						} else if(JsonUtil.IsPropertyName(reader, "new_char_hist")) {
							newHistory = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
		}
		
		reader.Close();
		
		if(csn != -1L) {
			CharacterData data = new CharacterData();
			data.character = ctype;
			data.csn = csn;
			
			if(newHistory) {
				CharacterDataManager.SetHistoryNew(data.character, true);
			}

			FriendManager.instance.AddMyCharacter(data, true);

			CyraVan.SimpleItemData characterData;
			characterData = new CyraVan.SimpleItemData();
			characterData._id = ctype;
			characterData._sn = csn;
			new_characterDataList.Add(characterData);
		}
		
		if(0 < getAddCoin) {
			// The reward popup calls UpdateRefresh by name when closed. Without coins, the refresh
			// runs at once.
			TutorialRewardItemUI.Show(REWARD_TYPE.COIN, 0, getAddCoin, TUTORIAL_STEP.COMPOSE, getMessageBox, gameObject, "UpdateRefresh");
		} else {
			UpdateRefresh();
		}

		CyraVan.TutorialReward(TUTORIAL_STEP.COMPOSE, new_characterDataList, null, null);
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));
	}
	
	/// <summary>
	/// Same flow as the compose reply: a character from the reply is added locally. TutorialReward
	/// gets no character list here.
	/// </summary>
	void onSuccessEvolveTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.EVOLVE, string.Empty);
		
		long csn = -1L;
		int ctype = 0;

		int getAddCoin = 0;
		bool getMessageBox = false;

		bool newHistory = false;
		
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "coin")) {
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "addcoin")) {
				getAddCoin = JsonUtil.GetValueInt(reader);
			} else if(JsonUtil.IsPropertyName(reader, "message_box")) {
				getMessageBox = JsonUtil.GetValueBoolean(reader);
			} else if(JsonUtil.IsPropertyName(reader, "mission_list")) {
				MissionManager.UpdateMissionList(reader, true, true);
			} else if(JsonUtil.IsPropertyName(reader, "character")) {
				while(reader.Read()) {
					if(JsonUtil.IsObjectStartToken(reader)) {
						continue;
					} else if(JsonUtil.IsObjectEndToken(reader)) {
						break;
					}
					
					if(JsonUtil.IsPropertyToken(reader)) {
						if(JsonUtil.IsPropertyName(reader, "ctype")) {
							ctype = JsonUtil.GetValueInt(reader);
						} else if(JsonUtil.IsPropertyName(reader, "csn")) {
							csn = JsonUtil.GetValueLong(reader);
						} else if(JsonUtil.IsPropertyName(reader, "new_char_hist")) {
							newHistory = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
		}
		
		reader.Close();
		
		if(csn != -1L) {
			CharacterData data = new CharacterData();
			data.character = ctype;
			data.csn = csn;
			
			if(newHistory) {
				CharacterDataManager.SetHistoryNew(data.character, true);
			}
			
			FriendManager.instance.AddMyCharacter(data, true);
		}
		
		if(0 < getAddCoin) {
			TutorialRewardItemUI.Show(REWARD_TYPE.COIN, 0, getAddCoin, TUTORIAL_STEP.EVOLVE, getMessageBox, gameObject, "UpdateRefresh");
		} else {
			UpdateRefresh();
		}

		CyraVan.TutorialReward(TUTORIAL_STEP.EVOLVE, null, null, null);
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));
	}

	/// <summary>
	/// Opens the character whose serial matches myData.csn. If none matches, nothing opens.
	/// </summary>
	void TutorialEnchantCharacterInfo()
	{
		MyData myData = FriendManager.instance.myData;
		
		foreach(CharacterData cData in myData.character_list)
		{
			if(myData.csn == cData.csn)
			{
				TutorialOpenCharacterInfo(cData);
				break;
			}
		}
	}

	/// <summary>
	/// A null character is ignored, so lookups that find no character open nothing.
	/// </summary>
	void TutorialOpenCharacterInfo(CharacterData data)
	{
		if(null != data)
		{
			CharacterInfoManage.instance.ShowTutorialInfo(data);
		}
	}

	void TutorialClickEnchantCharacter()
	{
		// Unity's SendMessage calls a method by this name on CharacterInfoManage's GameObject.
		// With default options it logs an error if no receiver exists, so the name must match.
		CharacterInfoManage.instance.SendMessage("RunEnchant", true);
	}

	void TutorialClickMixCharacter()
	{
		CharacterInfoManage.instance.SendMessage("RunMix");
	}

	/// <summary>
	/// Called through Event_UI_EquipTutorialSendEnd, which Awake registers.
	/// </summary>
	void EquipTutorialSendEnd()
	{
		FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.EQUIP, gameObject, "onSuccessEquipTutorial");
		AudioManager.PlaySFX("mission_reward", 0f);
	}

	/// <summary>
	/// Each coin field in the reply updates the total, dispatches UI_UPDATE and shows a 1000-coin
	/// reward popup. A UI_UPDATE is also dispatched once after parsing, even when the reply has no
	/// coin field.
	/// </summary>
	void onSuccessEquipTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.EQUIP, string.Empty);
		
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));			
				RewardItemUI.ShowCoin(1000, Localization.Localize("LOBBY23"));
			}
		}
		
		reader.Close();
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
	}

	/// <summary>
	/// Only a coin field is applied; the total is replaced and the UI is updated each time one is
	/// found.
	/// </summary>
	void onSuccessDungeonTutorial(string text)
	{
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			}
		}
		
		reader.Close();
	}

	void CheckCanDoEnchantTutorial()
	{
		TutorialUI.Show(ConstTutorialStep.TS_ENCHANT_CHAR_CLICK, gameObject);
	}

	void SwitchToPrevScene()
	{
		LobbySceneBase.instance.SwitchToPrevScene();
	}
	
	/// <summary>
	/// Shows or hides the popup camera for the given type and toggles its input collision. Unity's
	/// default GetComponentInChildren skips inactive objects, so after a call with active set to
	/// false the lookup usually returns null.
	/// </summary>
	public T ActivePopup<T>(bool active, PopupType type) where T : MonoBehaviour
	{
		UICamera uiCamera = _uiPopup[(int)type];
		uiCamera.gameObject.SetActive (active);
		uiCamera.EnableCollision(active);

		return uiCamera.gameObject.GetComponentInChildren<T> ();
	}

	#region NGUI callbacks

	void OnClickPartyBuff()
	{
		PartyBuffInfo.instance.showPartyBuff();
	}

	/// <summary>
	/// The new CharacterData is captured by the callback and sent with the event once the scene
	/// switch has finished.
	/// </summary>
	void OnClickAbliltyToHold()
	{
		CharacterData cData = new CharacterData();
		LobbySceneBase.instance.SwitchScene(LobbyScene.AbliltyToHold, false, -1, () =>
		                                    {
			//상세정보 오픈
			Monster.EventManager.SendEvent(GlobalEvents.UI_ABLILTYTOHOLD_CHARACTER_INFO, true, new object[] { cData });
		});
	}

	#endregion

	/// <summary>
	/// Converts the world position to viewport coordinates, where 0 to 1 spans the screen, of the
	/// camera that renders layer 10. The tutorial arrow is placed there.
	/// </summary>
	private void MoveArrowToPos(Vector3 pos)
	{
		Vector3 arrowPos = pos;
		
		Camera cam = NGUITools.FindCameraForLayer(10);
		arrowPos = cam.WorldToViewportPoint(arrowPos);
		
		TutorialUI.SetArrowPosition(arrowPos);
	}

	#region Character Info
	// 캐릭터 정보 선택
	public void ResetInfoCharacterCSN()
	{
		// Selecting serial 0 clears the character selection.
		if (null != myCharacterList)
		{
			myCharacterList.SelectCharacter(0L);
		}
	}

	// 캐릭터 정보 저장
	public void SetInfoCharacterCSN(long csn, bool refreshSlotIdx = true)
	{
		// refreshSlotIdx is passed through to the list, which decides whether the slot index is
		// updated too.
		if (null != myCharacterList)
		{
			myCharacterList.SelectCharacter(csn, refreshSlotIdx);
		}
	}

	/// <summary>
	/// Returns -1 when no character list is assigned.
	/// </summary>
	public int GetInfoCharacterSlotIdx()
	{
		if (null != myCharacterList)
		{
			return myCharacterList.selectedCharacterSlotIdx;
		}

		return -1;
	}

	public void SetInfoCharacterSlotIdx(int idx)
	{
		if (null != myCharacterList)
		{
			myCharacterList.SelectCharacterSlotIdx(idx);
		}
	}

	/// <summary>
	/// Clearing isShowSelectedCharacter lets the next Update pass request the auto-enchant history
	/// again.
	/// </summary>
	public void ShowSelectedCharacter(long csn)
	{
		if (null != myCharacterList)
		{
			myCharacterList.ShowSelectedCharacter(csn);
			isShowSelectedCharacter = false;
		}
	}

	#endregion
	
	#region Team Deck
	/// <summary>
	/// 팀 덱 선택
	/// </summary>
	/// <param name="deck">Deck.</param>
	public void ChangeTeamDeck(int deck)
	{
		// Deck numbers are 1-based. With 3 decks, values 1 to 3 are accepted, and 0 or 4 are
		// ignored without changing the selection.
		if (null != teamAdd)
		{
			if (0 < deck && FriendManager.instance.myData.teamDeck_list.Count >= deck)
			{
				FriendManager.instance.teamDeckSelect = deck;
				teamAdd.UpdateChardeck (deck);
			}
		}
	}

	/// <summary>
	/// Uses the same 1-based deck number, so teamDeck_list is indexed at teamDeckSelect minus 1.
	/// The deck name is URI-escaped. Both deck_no and last_deck_no send the current selection.
	/// </summary>
	void SendUpdateCharDeck()
	{
		string sendQuery = "updatechardeck?sid=";
		sendQuery += FriendManager.instance.myData.sid;
		sendQuery += "&deck_no=" + FriendManager.instance.teamDeckSelect;
		sendQuery += "&deck_name=" + CommonUtil.EscapeUriString(FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect -1].teamNameStr);
		sendQuery += "&csn_1=" + FriendManager.instance.myData.csn;
		sendQuery += "&csn_2=" + FriendManager.instance.myData.slot2csn;
		sendQuery += "&csn_3=" + FriendManager.instance.myData.slot3csn;
		sendQuery += "&pet_no=" + FriendManager.instance.myData.slotPetcsn;
		sendQuery += "&last_deck_no=" + FriendManager.instance.teamDeckSelect;
		
		WWWUtil.instance.Get(sendQuery, gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter");
	}

	/// <summary>
	/// Applies the slot serials the server returns, then rebuilds the selected team before
	/// activating it with SetMyTeam, and confirms with ERROR175.
	/// </summary>
	void onSuccessChangeCharacter(string param)
	{
		JsonReader reader = new JsonReader(param);
		while (reader.Read())
		{
			if (true == JsonUtil.IsPropertyToken(reader))
			{
				if (true == JsonUtil.IsPropertyName(reader, "csn"))
				{
					FriendManager.instance.myData.csn = JsonUtil.GetValueLong(reader);
				}
				else if (true == JsonUtil.IsPropertyName(reader, "slot2csn"))
				{
					FriendManager.instance.myData.slot2csn = JsonUtil.GetValueLong(reader);
				}
				else if (true == JsonUtil.IsPropertyName(reader, "slot3csn"))
				{
					FriendManager.instance.myData.slot3csn = JsonUtil.GetValueLong(reader);
				}
				else if(true == JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateStageMissionList(reader, true, true);
				}
			}
		}
		
		reader.Close();

		int select_idx = FriendManager.instance.teamDeckSelect;
		FriendManager.instance.RewriteMyTeam(select_idx);
		FriendManager.instance.SetMyTeam(select_idx, true);
		
		PopupUI.instance.ShowOk(Localization.Localize("ERROR175"));
	}

	void onFailChangeCharacter(string error)
	{
		// The three duplicate errors share ERROR27. Any other error shows ERROR4 with the server
		// text, and its OK button calls LoadTitle on this GameObject.
		if("duplication-csn" == error) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"));
		} else if("duplication-ctype" == error) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"));
		} else if("duplicate_character" == error) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"));
		} else {
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}	
	#endregion

	#region PetInfo
	/// <summary>
	/// 펫 정보 선택
	/// </summary>
	public void ResetInfoPetCSN()
	{
		// Selecting serial 0 clears the pet selection.
		if (null != myPetList) myPetList.SelectPet(0L);
	}

	// 펫 정보 저장
	public void SetInfoPetCSN(long psn, bool refreshSlotIdx = true)
	{
		if (null != myPetList) myPetList.SelectPet(psn, refreshSlotIdx);
	}

	public void ShowSelectedPet(long psn)
	{
		if (null != myCharacterList)
		{
			myPetList.ShowSelectedPet(psn);
			isShowSelectedPet = false;
		}
	}

	#endregion 

	#region [UI 버튼_제련]
	/// <summary>
	/// Both the current and temp Storage tabs are set before switching, so the Storage screen opens
	/// on the character tab.
	/// </summary>
	[NGUIEventHandler]
	void GoToStorageSceneCharacterTab()	// 캐릭터 정보창 이동 버튼
	{
		StorageMain.instance.m_currentTab = STORAGE_TAB.CHARACTER;
		StorageMain.instance.m_tempCurrentTab = STORAGE_TAB.CHARACTER;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Storage, false);

	}

	/// <summary>
	/// Same as the character version, but it opens Storage on the equipment tab.
	/// </summary>
	[NGUIEventHandler]
	void GoToStorageSceneEquipmentTab()	// 장비 정보창 이동 버튼
	{
		StorageMain.instance.m_currentTab = STORAGE_TAB.EQUIPMENT;
		StorageMain.instance.m_tempCurrentTab = STORAGE_TAB.EQUIPMENT;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Storage, false);
	}
	#endregion

	/// <summary>
	/// 캐릭터 슬롯 변경시 콜백: 각추이벤트 갱싱
	/// </summary>
	public void SetEquipMentSlotChange () {
		// Refreshes ability data and its new-icon state, marks the manage tab in
		// SharedData.isManageClear, then tells listeners to update slot counts and new badges.
		CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability();
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
		
		SharedData.isManageClear[(int)GlobalEvents.ESceneType.LobbyManageTab] = true;
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	#region [UI 버튼_검색]
	/// <summary>
	/// Toggles the search popup. When opening, both panels are hidden first; type 1 shows the
	/// monster panel with the condition button, and type 2 shows the equipment panel without it.
	/// Any other type opens an empty popup and keeps the previous listener.
	/// </summary>
	[NGUIEventHandler]
	void OnClickSearchOnManage(int searchType)
	{
		if (null != searchPopup)
		{
			if (false == searchPopup.activeSelf)
			{
				monsterSearchPanel.SetActive(false);
				equipmentSearchPanel.SetActive(false);

				searchPopup.SetActive(true);
				if (searchType == 1)
				{
					monsterSearchPanel.SetActive(true);
					OnClickSearchButtonListner = new OnCliskSearchListener(monsterSearch.SearchButtonClickFromManage);
					searchConditionButton.SetActive(true);
				}
				else if (searchType == 2)
				{
					equipmentSearchPanel.SetActive(true);
					OnClickSearchButtonListner = new OnCliskSearchListener(equipmentSearch.SearchButtonClick);
					searchConditionButton.SetActive(false);
				}
			}
			else
			{
				searchPopup.SetActive(false);
			}
		}
	}

	public void CloseSearchPopup()
	{
		if (null != searchPopup)
		{
			searchPopup.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing until OnClickSearchOnManage has bound a listener.
	/// </summary>
	[NGUIEventHandler]
	void OnClickSearchButton()
	{
		if (null != OnClickSearchButtonListner)
		{
			OnClickSearchButtonListner();
		}
	}
	#endregion

	#region [UI 하단 연습하기 버튼]
	/// <summary>
	/// Toggles the training popup; OnDisable also closes it.
	/// </summary>
	[NGUIEventHandler]
	void OnClickTraining()
	{
		if (null != TrainingPopup)
		{
			TrainingPopup.SetActive(!TrainingPopup.activeSelf);
		}
	}

	public void CloseTrainingPopup()
	{
		if (null != TrainingPopup)
		{
			TrainingPopup.SetActive(false);
		}
	}
	#endregion
}
