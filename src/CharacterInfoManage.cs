/*
 * Runs the character detail screen for one CharacterData, which is kept in a static field shared
 * by every instance, and swaps between its sub-views (info, costume, soul stone, equipment, skill
 * change, experience up, history) by switching every widget group off and then switching one group
 * on. Access goes through the lazily created `instance` singleton, which comes back inactive,
 * followed by ShowCharacterInfo, which activates it and fills it in. Hide closes the screen and by
 * default destroys the GameObject, so the next access builds a fresh instance while data_
 * survives. Button handlers either leave through OpenEnchantMode and scene switches, or send HTTP
 * requests through WWWUtil with success and failure callbacks named by string; those callbacks
 * parse the LitJson response and write it back into data_ and FriendManager's data. Tutorial steps
 * reach the same handlers through OnStepStart and OnStepEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Script/UI/newLobby/manage/Character/CharacterInfoManage")]
public class CharacterInfoManage : MonoBehaviour, Monster.IEventListener, IEscapeListener
{
	#region static inner class, method
	/// <summary>
	/// Records how the screen was opened. SetAccessType uses it to hide tabs and the sell and lock
	/// buttons, and Hide uses Exchange and Growup to reactivate the popup that opened this screen.
	/// </summary>
	public enum AccessType
	{
		None,
		Exchange,
		Growup,
		RaidCharacterSelect,
		LobbyCharacterSelect,
		PvPCharacterTeamChange,
		GuildBattleCharacter,
		UserInfo,
		Information,
		GuildBattlefield,
		TeamSetting,
		PVPSilverStarSelect,
		ChanceLand,
		ChanceLandTeamChange,
	}

	/// <summary>
	/// Result of GetBreakLimitError; None means a break limit may go ahead, and
	/// CheckPossibleBreakLimit turns every other value into a popup and a false return.
	/// </summary>
	public enum BreakLimitError
	{
		None,
		LowGrade,					// ERROR173
		LowLevel,					// BREAKLIMITERROR06
		LowEnchantLv,				// BREAKLIMITERROR06
		LowLevel_Beyond,			// BREAKLIMIT_BEYOND_ERROR02
		LowEnchantLv_Beyond,		// BREAKLIMIT_BEYOND_ERROR02
		MaxBreakLimit,				// BREAKLIMITERROR03
		MaxBreakLimit_Beyond,		// BREAKLIMIT_BEYOND_ERROR01
		TutorialNotUseImmortal,		// BREAKLIMITERROR07
		LowLevel_Immortal,			// BREAKLIMIT_BEYOND_ERROR04
		LowEnchantLv_Immortal,		// BREAKLIMIT_BEYOND_ERROR04
		MaxBreakLimit_Immortal,		// BREAKLIMIT_BEYOND_ERROR05
		TutorialNotUseOriental,		// BREAKLIMITERROR08
		TutorialNotUseDestruction,	// BREAKLIMITERROR09
		TutorialNotUseDimentional,	// BREAKLIMITERROR10 차원
		TutorialNotUseNature,		// BREAKLIMITERROR11 자연
	}

	/// <summary>
	/// Chosen by ShowViewType. Only INFO, COSTUME and HISTORY also move curCharTabType_, so the
	/// other views leave the tab check marks as the last tab view set them.
	/// </summary>
	public enum ViewType
	{
		INFO,
		COSTUME,
		SOULSTONE,
		EQUIPMANAGE,
		SKILLCHANGE,
		EXPERIENCEUP,
		HISTORY,
	}

	/// <summary>
	/// Cached singleton. OnDestroy clears it, so the first access after a destroying Hide builds a
	/// new object.
	/// </summary>
	private static CharacterInfoManage instance_;
	/// <summary>
	/// Static, so it outlives the destroyed object: ShowCharacterInfo(null) reuses it, and Hide
	/// still reads it after calling Object.Destroy. The csn, isBeyondCharacter and isLocked
	/// properties dereference it and need a character to have been shown.
	/// </summary>
	private static CharacterData data_;
	/// <summary>
	/// Set by BeginEventProcess and cleared by EndEventProcess and by every Hide, so hiding the
	/// screen also ends any event in progress.
	/// </summary>
	private static bool _processingEvent = false;

	/// <summary>
	/// Reuses an object already in the scene when FindObjectOfType finds one; otherwise loads a
	/// prefab from the asset bundle, using the guild battle variant only in a guild battle scene
	/// while ManageMain is not in the OPENING info state. Either way the object is deactivated
	/// before it is cached, so the caller must show it through ShowCharacterInfo or ShowViewType,
	/// both of which reactivate it.
	/// </summary>
	public static CharacterInfoManage instance {
		get {
			if (null == instance_) {
				instance_ = Object.FindObjectOfType(typeof(CharacterInfoManage)) as CharacterInfoManage;
				if (null == instance_) {
					GameObject src = null;


					if (GuildBattle.Common.IsGuildBattleScene() && ManageMain.instance.infoOpenState != ManageMain.INFO_OPEN_STATE.OPENING)
					{
						src = AssetBundleLoader.Load<GameObject>("ui/GuildBattleCharacterInfoManage.prefab");
					}
					else
					{
						src = AssetBundleLoader.Load<GameObject>("ui/CharacterInfoManage.prefab");
					}
					
					GameObject clone = Object.Instantiate(src, Vector3.zero, Quaternion.identity) as GameObject;
					string name = clone.name.Replace("(Clone)", string.Empty);
					instance_ = clone.GetComponent<CharacterInfoManage>();
				}

				instance_.gameObject.SetActive(false);
			}
			return instance_;
		}
	}

	/// <summary>
	/// Visibility is read from the root camera object, not from the component, because Hide always
	/// deactivates that camera even when it does not destroy the object.
	/// </summary>
	public static bool isShow()
	{
		return null != instance_ && null != instance_.rootCamera && NGUITools.GetActive(instance_.rootCamera.gameObject);
	}

	/// <summary>
	/// True from first access until OnDestroy, whether or not the screen is visible.
	/// </summary>
	public static bool isCreate()
	{
		return null != instance_;
	}

	public static void BeginEventProcess()
	{
		_processingEvent = true;
	}

	public static void EndEventProcess()
	{
		_processingEvent = false;
	}

	public static bool IsProcessingEvent()
	{
		return _processingEvent;
	}

	/// <summary>
	/// Compares against the current sub-view that ShowViewType last set.
	/// </summary>
	public bool CheckViewType(ViewType viewType)
	{
		return curViewType_ == viewType;
	}
	#endregion

	#region variables
	/// <summary>
	/// Its active state is the screen's visible state, read by isShow and OnEscapeMessage and
	/// cleared by Hide.
	/// </summary>
	public UICamera	rootCamera;
	/// <summary>
	/// Deck slot buttons: ClickSelectCharacter treats button i as slot i + 1 for both the normal
	/// deck and guild battle slots.
	/// </summary>
	public UIButton[] selectButtons;
	public GameObject infoPanel;
	/// <summary>
	/// Shown while the player is picking a slot. OnCancelSelectCharacter only hides the screen
	/// while it is active, and ActiveSelectButtons turns it off together with the slot buttons.
	/// </summary>
	public GameObject pointerPanel;
	public GameObject commonPanel;

	public CostumeList CostumeList;

	// 뷰 전환시 갱신되는 UI
	public List<GameObject> charInfoGroup = new List<GameObject>();
	public List<GameObject> costumeGroup = new List<GameObject>();
	public List<GameObject> equipmentGroup = new List<GameObject>();
	public List<GameObject> skillchangeGroup = new List<GameObject>();

	/// <summary>
	/// Widgets hidden when slot picking starts in ClickSelectCharacter.
	/// </summary>
	public List<GameObject> selectCharacterGroup = new List<GameObject>();

	public List<GameObject> experienceUpGroup = new List<GameObject>();
	public List<GameObject> historyInfoGroup = new List<GameObject>();

	public MyCharacterInfo setCharacterInfo;
	public HistoryCharacterInfoUI historyInfo;

	public SoulStoneInfoUI soulStoneUI;
	public GameObject soulStoneBtn;
	public GameObject sellBtn;
	public GameObject lockBtn;
	public ToggleSprite _toggleSprite;

	public GameObject tabRoot;
	/// <summary>
	/// Indexed by TabIndex values: ShowViewType checks box i only when (int)curCharTabType_ equals
	/// i, and ShowCharacterInfo shows box 1 only for characters that have a skin.
	/// </summary>
	public UICustomCheckbox[] tabList;

	public MyCharacterBaseInfo skillChangeCharacterInfo;
	public MyCharacterInfoExp experienceCharacterInfo;
	public MyCharacterSkillIcons skillIcons;
	public MyCharacterSkillChangeIcons skillChangeIcons;

	public GameObject objSkillChange;
	public GameObject exchangeWarining;

	public EquipmentEquip equipmentEquip;

	public GameObject _characterViewObject;
	public LobbyCharacterView _characterView;

	public UITexture textureBG;

	public UILabel soulStoneSplinterCntLabel;

	/// <summary>
	/// Counts StartSkillChangeButtonTutorial calls from 1. Odd counts press a skill icon and even
	/// counts press an index button and advance tutorialSkillCount_; it also indexes
	/// tutorialNextList to pick the next step.
	/// </summary>
	private int tutorialCount_ = 1;
	/// <summary>
	/// One-based number of the skill icon to press next; skills[tutorialSkillCount_ - 1] gives the
	/// index button that pairs with it.
	/// </summary>
	private int tutorialSkillCount_ = 1;
	/// <summary>
	/// Tutorial step ids filled in pairs by SetSkillChangeButtonTutorial, one pair per skill, in
	/// the order the steps must run.
	/// </summary>
	private List<int> tutorialNextList = new List<int>();

	/// <summary>
	/// Targets the tutorial arrow is moved to in OnStepStart and the position coroutines.
	/// </summary>
	public Transform Tutorial_MixBtn;
	public Transform Tutorial_SelectBtn;
	public Transform Tutorial_EquipmentBtn;
	public Transform Tutorial_EquipmentSlot;
	public Transform Tutorial_CloseBtn;
	public Transform Tutorial_SkillChanageRetry;
	public Transform Tutorial_SkillChanageOK;

	/// <summary>
	/// Lock or unlock notice that ShowLockStateNotice fades in and HideLockStateNotice turns off.
	/// </summary>
	public GameObject _gameObjLockStateNotice;

	private E_ABLILTY_MODE _abliltyGameMode = E_ABLILTY_MODE.AM_NONE;
	public E_ABLILTY_MODE abliltyGameMode {
		get { return _abliltyGameMode; }
		set { _abliltyGameMode = value; }
	}


	/// <summary>
	/// Order of index buttons the skill change tutorial presses; SetSkillChangeButtonTutorial
	/// chooses it from the number of skills.
	/// </summary>
	int[] skills;

	/// <summary>
	/// Survives between ShowCharacterInfo calls on the same object, which reopens whatever view was
	/// last shown, but it starts again at INFO on a freshly created instance.
	/// </summary>
	private ViewType curViewType_ = ViewType.INFO;
	/// <summary>
	/// Set by SetAccessType and read by Hide after the screen closes, to decide which popup to
	/// reactivate.
	/// </summary>
	private AccessType curAccessType_ = AccessType.None;
	public long csn {
		get { return data_.csn; }
	}

	public bool isBeyondCharacter {
		get { return data_.isBeyondCharacter; }
	}

	public bool isLocked {
		get { return data_.locked; }
	}

	public MyCharacterInfo myCharacterInfo {
		get { return setCharacterInfo; }
	}

	public SoulStoneInfoUI SoulStoneUI
	{
		get {return soulStoneUI; }
	}

	public delegate void OnClickListener();
	public delegate void OnClickCharacterListener(CharacterData data);
	/// <summary>
	/// Replaced on every ShowCharacterInfo call, with null when no listener is passed, and invoked
	/// only by OnClickClose, so closes done through Hide alone skip it.
	/// </summary>
	private OnClickListener closeClickListener_;

	/// <summary>
	/// When set, ClickSelectCharacter hands the character to this callback and hides, instead of
	/// running deck logic; it also switches the oriental and destruction duplicate check to
	/// GuildBattleFieldDataManager.
	/// </summary>
	public OnClickCharacterListener clickSelectCharacter_;
	public OnClickCharacterListener clickUnselectCharacter_;


	/// <summary>
	/// Maps grade to CharacterChangeData. LoadTable fills it once in Awake, and the skill change
	/// cost is read from it.
	/// </summary>
	private Hashtable characterChangeDataTable_ = new Hashtable();

	#region 튜터리얼
	/// <summary>
	/// Values double as indices into tabList; eNone is -1, so no check box matches it.
	/// </summary>
	private enum TabIndex
	{
		eNone = -1,

		eCharInfo = 0,		// 캐릭터 정보 탭
		eCostume,			// 코스튬 탭
		eHistory,			// 상성 정보

		eMax
	}

	private TabIndex curCharTabType_ = TabIndex.eNone;

	/// <summary>
	/// Server response from a tutorial skill change. It is kept until the SKILLCHANGE_SUCCESS step
	/// passes it to TutorialUI.SetTutorialEnd, then cleared.
	/// </summary>
	private string turorialEndData_ = string.Empty;
	#endregion
	#endregion

	#region unity standard method
	/// <summary>
	/// Lets a caller pick the sub-view before ShowCharacterInfo, which applies it through
	/// ShowViewType(curViewType_).
	/// </summary>
	public ViewType curViewType {
		set { curViewType_ = value; }
	}

	/// <summary>
	/// MyCharacterInfo is looked up first because later calls use it, and LoadTable runs before any
	/// skill change cost lookup. The listeners added here are removed in OnDestroy; UI_UPDATE
	/// dispatches call UpdateSoulStoneSplinterCount by name.
	/// </summary>
	void Awake()
	{
		this.gameObject.SetActive(true);
		setCharacterInfo = this.gameObject.GetComponentInChildren<MyCharacterInfo>();

		LoadTable();

		UpdateSoulStoneSplinterCount();

		Monster.EventManager.AddEventListener(GlobalEvents.UI_OPEN_SHOP, this, "OnOpenShop", true);
		Monster.EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED, this, "OnPartyChanged", true);

		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, this.gameObject, "UpdateSoulStoneSplinterCount");

		CheckTutorial();
	}

	/// <summary>
	/// Only the first tutorial found playing, checked in the order EQUIP, DUNGEON, SOULSTONE, gets
	/// its opening step shown.
	/// </summary>
	private void CheckTutorial()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EQUIP))
		{
			TutorialUI.Show(ConstTutorialStep.TS_EQUIP_BUTTON_CLICK, this.gameObject);
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON))
		{
			TutorialUI.Show(ConstTutorialStep.TS_DUNGEON_MANAGE_TEAMBTN, this.gameObject);
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SOULSTONE))
		{
			TutorialUI.Show(ConstTutorialStep.TS_SOULSTONE_BUTTON_CLICK, this.gameObject);
		}
	}

	/// <summary>
	/// Clearing instance_ makes the getter rebuild the screen. The CustomEvent listener is removed
	/// only when that EventManager exists, and every Monster.EventManager registration for this
	/// object is dropped.
	/// </summary>
	void OnDestroy()
	{
		instance_ = null;

		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, this.gameObject);
		Monster.EventManager.RemoveEventListener(this);
	}

	/// <summary>
	/// Escape handling is registered only while enabled, so OnEscapeMessage is not called for a
	/// hidden but undestroyed screen.
	/// </summary>
	void OnEnable() {
		LobbySceneBase.AddEscapeUI(this);
	}

	/// <summary>
	/// Besides unregistering from escape handling, closes any tooltip this screen may have opened,
	/// such as the ones ClickSelectCharacter shows.
	/// </summary>
	void OnDisable() {
		LobbySceneBase.RemoveEscapeUI(this);
		if (TooltipUI.IsCreated()) TooltipUI.Hide();
	}
	#endregion

	#region main feature
	/// <summary>
	/// Main entry point. A null data argument reuses the static data_, and the lines after that
	/// dereference data_, so one of the two must be set. The order matters: ShowViewType sets the
	/// tab check marks, SetAccessType may then deactivate the tabs, and UpdateTabRoot must run
	/// after both because it reads the tabs' active state.
	/// </summary>
	public void ShowCharacterInfo(CharacterData data = null, AccessType accType = AccessType.None, OnClickListener closeListener = null)
	{
		if (false == this.gameObject.activeSelf) this.gameObject.SetActive(true);

		if (data == null) {
			// When both data and data_ are null, MyCharacterInfo keeps whatever data it had.
			if (data_ != null) setCharacterInfo.data = data_;
		} else {
			setCharacterInfo.data = data;
			data_ = data;
		}

		setCharacterInfo.SetAccessType(accType);

		if (tabList != null && tabList.Length > 0)
		{
			tabList[0].gameObject.SetActive(true); // 정보 긴급 하드코딩

			// The costume tab only appears for characters with a skin; the history tab at index 2
			// is not touched here, so SetAccessType decides it.
			if (CharacterDataManager.GetCharacterSkin(data_.character) != null)
			{
				tabList[1].gameObject.SetActive(true);
			}
			else
			{
				tabList[1].gameObject.SetActive(false);
			}
		}

		if (skillIcons != null)
		{
			skillIcons.UpdateUI(data_, data_.character, data_.enchant_lv, data_.level, data_.maxLevel, data_.csn, data_.skillChange);
		}

		if (rootCamera != null) rootCamera.gameObject.SetActive(true);
		if (infoPanel != null) infoPanel.SetActive(true);
		if (commonPanel != null) commonPanel.SetActive(true);
		if (pointerPanel != null) pointerPanel.SetActive(false);
		if (soulStoneBtn != null)
		{
			// The soul stone button appears only for characters at or above the soul stone equip
			// grade.
			soulStoneBtn.SetActive(data_.grade >= CommonConst.SoulStoneEquipGrade);
		}
		
		ShowViewType(curViewType_);
		SetAccessType(accType);
		
		UpdateTabRoot();
		// Always overwritten, so a call without a listener removes the previous one.
		closeClickListener_ = closeListener;

		// Refreshes the shared info widget and background last, after the view and access type are
		// set.
		UpdateCharacterInfo();
		UpdateLockStateUI();
	}

	/// <summary>
	/// Shows the character and then starts at most one of the enchant, compose or evolve tutorials,
	/// checked in that order.
	/// </summary>
	public void ShowTutorialInfo(CharacterData data)
	{
		// 각인,조합 튜토리얼 시작.
		ShowCharacterInfo(data);
		
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT))
		{
			TutorialUI.Show(ConstTutorialStep.TS_ENCHANT_BUTTON_CLICK, this.gameObject);
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE))
		{
			TutorialUI.Show(ConstTutorialStep.TS_COMPOSE_CLICK_COMPOSE, this.gameObject);
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EVOLVE))
		{
			TutorialUI.Show(ConstTutorialStep.TS_EVOLVE_CLICK_EVOLVE, this.gameObject);
		}
	}

	/// <summary>
	/// Expects a CharacterData under "data"; a missing entry ends up as null and reuses the last
	/// shown character.
	/// </summary>
	private void ClickCharacter(CustomEventObj evt)
	{
		ShowCharacterInfo((CharacterData)evt.arguments["data"]);
	}

	/// <summary>
	/// Forwards the slot index to MyCharacterInfo with SendMessage's default options, under which
	/// Unity reports an error when no component handles UpdateSlotIndex.
	/// </summary>
	public void TagSelectCharacterSlot(int index) 
	{
		setCharacterInfo.SendMessage ("UpdateSlotIndex", index);	
	}


	/// <summary>
	/// 코스튬 구매 한 후 호출되는 함수.  
	/// 캐릭터 목록에서 보고있는 정보 정보와 아이템 보유 갯수도 업데이트 해준다.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="grade">Grade.</param>
	/// <param name="equip_csn">Equip_csn.</param>
	public void SetBuyCostumeData(int id, int grade, long equip_csn)
	{
		// Forwards a costume purchase to the costume list so the open costume view reflects it.
		if (null != CostumeList)
		{
			CostumeList.SetBuyCostumeData(id, grade, equip_csn);
		}
	}
	#endregion

	#region escape
	/// <summary>
	/// Each escape press undoes one layer: during the listed tutorials nothing happens; otherwise
	/// an open max-level popup or PopupUI closes first, then a sub-view goes back to info, and only
	/// then does the screen close. It returns true only when the screen itself was closed.
	/// </summary>
	public bool OnEscapeMessage()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE)
			|| FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT)
			|| FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE)
			|| FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON)
			|| FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EVOLVE)
			|| FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EQUIP))
		{
			return false;
		}

		if (MaxLevelPopupUI.IsShow())
		{
			MaxLevelPopupUI.instance.Hide();
			return false;
		}

		if (PopupUI.IsShow())
		{
			PopupUI.instance.Hide();
			return false;
		}

		// A screen hidden with doDestroy false stays enabled but has its camera off; escape is
		// ignored in that state.
		if (rootCamera.gameObject.activeSelf == false) return false;

		if (curViewType_ == ViewType.EXPERIENCEUP)
		{
			if(experienceCharacterInfo != null)
			{
				experienceCharacterInfo.OnBack();
				return false;
			}
		}
		else if (curViewType_ == ViewType.EQUIPMANAGE) {
			// While the equipment package sell popup is open, escape does nothing here and returns
			// false.
			if (EquipmentPackageSellPopup.IsShow()) return false;
			
			// Goes back to info only when ManageMain has both the info and equipment tab flags
			// set; otherwise control falls through and the whole screen closes.
			if((ManageMain.instance.isInfoOpen == true) && (ManageMain.instance.isEquipmentTabOpen == true))
			{
				GotoInfoView();
				return false;
			}
		} 
		else if (curViewType_ == ViewType.SKILLCHANGE || curViewType_ == ViewType.SOULSTONE) {
			GotoInfoView();
			return false;
		}

		// In these scenes, current or previous, only Hide runs; elsewhere OnClickClose also calls
		// the listener passed to ShowCharacterInfo.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) ||
		    LobbySceneBase.IsPrevScene(LobbyScene.Manage) ||
		    LobbySceneBase.IsCurrentScene(LobbyScene.Games) ||
		    LobbySceneBase.IsPrevScene(LobbyScene.Games) ||
		    LobbySceneBase.IsCurrentScene(LobbyScene.Ready) ||
		    LobbySceneBase.IsPrevScene(LobbyScene.Ready)  ||
		    LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena) ||
		    LobbySceneBase.IsPrevScene(LobbyScene.GrandArena))
		{
			Hide();
		} else {
			OnClickClose();
		}

		return true;
	}

	/// <summary>
	/// Hides first, so the listener runs with the screen already closed and its destroy already
	/// requested.
	/// </summary>
	private void OnClickClose()
	{
		Hide();

		if(closeClickListener_ != null) closeClickListener_();
	}
	#endregion

	#region other method
	/// <summary>
	/// The slot index is read before Hide and written back after it, so ManageMain keeps the same
	/// selected slot after the party changes.
	/// </summary>
	private void OnPartyChanged()
	{
		int slotIndex = ManageMain.instance.GetInfoCharacterSlotIdx();
		Hide ();
		ManageMain.instance.SetInfoCharacterSlotIdx (slotIndex);
	}

	/// <summary>
	/// Closes the screen. Object.Destroy only takes effect at the end of the frame, so the rest of
	/// this method still runs on a live object. After hiding, Exchange and Growup access types
	/// reactivate their popups, and in the Manage scene the character in the static data_ is
	/// reselected when ManageMain asks for it.
	/// </summary>
	public void Hide(bool doDestroy = true)
	{
		// The skill change UI is closed only while MyCharacterInfo is active in the hierarchy.
		if (setCharacterInfo.gameObject.activeInHierarchy)
		{
			setCharacterInfo.SendMessage("CloseSkillChangeUI");
		}

		if (SoulStonePackageSellPopup.IsShow())
		{
			SoulStonePackageSellPopup.Close();
		}
		rootCamera.gameObject.SetActive(false);
		// Hiding always clears the static event flag, whatever event was being processed.
		EndEventProcess();
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_READYMAIN_ISOPEN_TEMAMANAGER));

		if (PVPTeamManager.IsCreated())
		{
			// The PvP slot update events are sent on every hide so slot widgets redraw after a
			// selection made here.
			Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);
		}
		Monster.EventManager.SendEvent(GlobalEvents.UI_PvPCharacterSlotUpdate, true);

		if (doDestroy)
			Object.Destroy(this.gameObject);

		// curAccessType_ is still the value from the last ShowCharacterInfo, so reopening happens
		// even when the screen was closed by escape.
		if (curAccessType_ == AccessType.Exchange)
		{
			CharacterReselectPopupUI.SetActive(true);
		}
		else if (curAccessType_ == AccessType.Growup)
		{
			CharacterGrowPopupUI.SetActive(true);
		}
		
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && 
			ManageMain.instance.isShowSelectedCharacter &&
			data_ != null)
			{
				ManageMain.instance.ShowSelectedCharacter(data_.csn);
			}
	}

	/// <summary>
	/// Default false hides the pointer panel and every slot button, which ends slot picking; true
	/// shows them all at once.
	/// </summary>
	public void ActiveSelectButtons(bool b = false) {
		pointerPanel.SetActive(b);
		for (int i = 0; i < selectButtons.Length; i++) selectButtons[i].gameObject.SetActive(b);
	}

	/// <summary>
	/// The parent is reactivated on every call. Negative counts are clamped to 0, and "{0:#,###0}"
	/// groups thousands, for example 12345 shows as 12,345 and 0 as 0.
	/// </summary>
	public void UpdateSoulStoneSplinterCount()
	{
		if(null != soulStoneSplinterCntLabel && null != soulStoneSplinterCntLabel.transform.parent)
		{
			Transform parent = soulStoneSplinterCntLabel.transform.parent;
			parent.gameObject.SetActive(true);
			soulStoneSplinterCntLabel.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_SOUL_STONE_PIECE, EnchantMaterialSubType.eMST_SOUL_STONE_PIECE), 0));
		}
	}

	// 초대 취소된 캐릭터 상세보기 닫기
	void OnCancelSelectCharacter() {
		// Hides only while slot picking is in progress, which the pointer panel's active state
		// shows.
		if (null != pointerPanel && pointerPanel.activeSelf) {
			Hide();
		}
	}

	/// <summary>
	/// Starts slot picking. It first rejects PvP-banned and duplicate characters, then hides the
	/// info widgets and shows the pointer panel. Then it picks a branch: a callback set by the
	/// caller, PvP class and silver star team setup in the Ready scene, the normal deck (which
	/// chooses which slot buttons appear), or guild battle usable slots. At the end every slot
	/// button's tween is reset.
	/// </summary>
	void ClickSelectCharacter() {
		if (CheckBanSelectCharacter()) return;

		// Without a callback the team duplicate rule gives a tooltip. With a callback, an oriental
		// or destruction character already placed on the guild battle field is refused silently.
		if ((clickSelectCharacter_ == null) && IsSameCharacterExist_Oriental_Destruction(data_))
		{
			TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP7"));
			return;
		}
		else if (clickSelectCharacter_ != null)
		{
			if(data_.isOrientalCharacter || data_.isDestructionCharacter)
			{
				if (GuildBattleFieldDataManager.instance.HasSameOriental_Destruction(data_)) return;
			}
		}

		if(null != selectCharacterGroup && 0 < selectCharacterGroup.Count)
		{
			for (int i = 0; i < selectCharacterGroup.Count; ++i)
			{
				selectCharacterGroup[i].SetActive(false);
			}
		}

		if(null != pointerPanel)
		{
			pointerPanel.SetActive(true);
		}

		// With no slot buttons the pointer panel stays shown and nothing else happens.
		if (selectButtons.Length == 0) return;

		if (clickSelectCharacter_ != null)
		{
			clickSelectCharacter_(data_);
			Hide();
		}
		else if(LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
			SharedData.pvpMode == PVP_Mode.Class)
		{
			PVPTeamManager.instance.selectedType = 0;
			PVPTeamManager.instance.selectedCsn = data_.csn;

			PVPTeamManager.instance.ShowSelectionArrow(true);

			Hide();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
			       SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			PVPTeamManager.instance.selectedType = 0;
			PVPTeamManager.instance.selectedCsn = data_.csn;
			
			PVPTeamManager.instance.ShowSelectionArrow(true);
			
			Hide();
		}
		else if (!LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleManage))
		{
			// isSameCheck is true when this character is not in the team but a character that
			// IsSameCharacter matches is, for example character A in slot 2. Then only slot 2's
			// button is shown, so picking it replaces the match instead of adding a duplicate.
			CharacterData myData = FriendManager.instance.GetMyCharacterData(csn);
			bool isSameCheck = IsSameCharacterExist(myData);
			if(LobbySceneBase.IsCurrentScene(LobbyScene.Ready))
			{
				// In the Ready scene the first slot button is moved to a fixed local x before the
				// buttons are shown.
				CommonUtil.SetLocalPositionX(selectButtons[0].gameObject, -57.0f);
			}

			for (int i = 0; i < selectButtons.Length; i++)
			{
				// Slot numbers are one-based, so button 0 is slot 1.
				CharacterData slotData = FriendManager.instance.GetMyCharacterDataBySlotIndex(i + 1);

				selectButtons[i].SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
				if (isSameCheck)
				{
					selectButtons[i].gameObject.SetActive(slotData != null && CharacterDataManager.IsSameCharacter(slotData.character, myData.character));
				}
				else
				{
					// An empty slot is offered unless the character already sits in slot 1; an
					// occupied slot is offered unless it already holds this character.
					if(slotData == null) selectButtons[i].gameObject.SetActive(FriendManager.instance.GetSlotIndex(csn) != 1);
					else selectButtons[i].gameObject.SetActive(slotData.csn != csn);
				}
			}

			var classType = CharacterDataManager.GetCharacterClass(data_.character);
			// Immortal characters still get the slot buttons; they also see a tooltip.
			if (classType == CHARACTER_CLASS.IMMORTAL)
			{
				TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP1"));
			}
		}
		else
		{
			for (int i = 0; i < selectButtons.Length; i++)
			{
				// In the guild battle manage scene, GuildBattleData decides each slot button,
				// numbered from 1.
				selectButtons[i].gameObject.SetActive(GuildBattle.GuildBattleData.instance.IsUsableSlot(data_, i + 1));
			}
		}

		for (int i = 0; i < selectButtons.Length; i++)
		{
			// Restarts each button's position tween from its beginning, so the buttons start from
			// their initial positions on every pick.
			TweenPosition tween = selectButtons[i].GetComponentInChildren<TweenPosition>();
			if (null != tween)
			{
				tween.ResetToBeginning();
			}
		}
	}

	/// <summary>
	/// Removes this character from its team. It goes to the callback set by the caller, to
	/// PVPTeamManager in PvP class and silver star modes, to the server as a deck update in normal
	/// scenes, or to a guild battle deck event.
	/// </summary>
	void ClickUnselectCharacter()
	{
		if (clickUnselectCharacter_ != null)
		{
			clickUnselectCharacter_(data_);
			Hide();
		}
		else if( LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
			SharedData.pvpMode == PVP_Mode.Class)
		{
			// Besides emptying the PvP slot, dispatches UI_RANDOM_LEVELUP carrying the removed
			// csn, then hides.
			PVPTeamManager.instance.EmptySlot(data_.csn);
			Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);
			CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
			newEvent.arguments.Add("csn", data_.csn);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
			Hide();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
		         SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			PVPTeamManager.instance.EmptySlot(data_.csn);
			Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);
			CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
			newEvent.arguments.Add("csn", data_.csn);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
			Hide();
		}
		else if (!LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleManage))
		{
			// In the Manage scene ManageMain stops showing the selected character before the deck
			// request goes out.
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != ManageMain.instance)
			{
				ManageMain.instance.isShowSelectedCharacter = false;
				ManageMain.instance.ResetInfoCharacterCSN();
			}

			// The deck is resent with only this character's slot set to "0". For example, with the
			// character in slot 2 the query has csn_1 from myData.csn, csn_2=0 and csn_3 from
			// slot3csn. teamDeckSelect is one-based, hence the - 1 when indexing teamDeck_list.
			int nSlotIndex = FriendManager.instance.GetSlotIndex(csn);
			string nUrl = "updatechardeck?sid=";
			nUrl += FriendManager.instance.myData.sid;
			nUrl += "&deck_no=" + FriendManager.instance.teamDeckSelect;
			nUrl += "&deck_name=" + CommonUtil.EscapeUriString(FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect - 1].teamNameStr);
			nUrl += "&csn_1=";
			nUrl += nSlotIndex == 1 ? "0" : FriendManager.instance.myData.csn.ToString();
			nUrl += "&csn_2=";
			nUrl += nSlotIndex == 2 ? "0" : FriendManager.instance.myData.slot2csn.ToString();
			nUrl += "&csn_3=";
			nUrl += nSlotIndex == 3 ? "0" : FriendManager.instance.myData.slot3csn.ToString();
			nUrl += "&pet_no=" + FriendManager.instance.myData.slotPetcsn;
			nUrl += "&last_deck_no=" + FriendManager.instance.teamDeckSelect; 
			
			WWWUtil.instance.Get(nUrl, gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter", true);
		}
		else
		{
			// In guild battle the slot index is looked up from the character and sent with null
			// data.
			CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_SEND_UPDATE_DECK);
			newEvent.arguments.Add("slot", GuildBattle.GuildBattleData.instance.GetSlotIndex(data_));
			newEvent.arguments.Add("data", null);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
		}
	}
	
	/// <summary>
	/// Puts this character into targetSlot, which is one-based. The three-slot deck is copied
	/// first, then changed locally: a character already in the team swaps places, a character
	/// marked as a duplicate of a slot moves there, and any other character overwrites the target.
	/// Duplicates are then checked before the full deck is sent to the server.
	/// </summary>
	private void SendChangeCharacter(int targetSlot) {
		// Ends slot picking before the request, so the buttons cannot be pressed twice.
		ActiveSelectButtons();

		if (!LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleManage))
		{
			long[] deckCSN = new long[3];
			deckCSN[0] = FriendManager.instance.myData.csn;
			deckCSN[1] = FriendManager.instance.myData.slot2csn;
			deckCSN[2] = FriendManager.instance.myData.slot3csn;
			
			if (FriendManager.instance.IsUsingCharacter(csn))
			{
				int slotIndex = FriendManager.instance.GetSlotIndex(csn);
				// Example: deck {10, 20, 30}, moving csn 30 to slot 1 gives slotIndex 3, and the
				// swap yields {30, 20, 10}.
				CommonUtil.Swap<long>(ref deckCSN[slotIndex - 1], ref deckCSN[targetSlot - 1]);
			}
			else if (FriendManager.instance.IsDuplicateSlot(csn))
			{
				int slotIndex = FriendManager.instance.GetDuplicateSlotIndex(csn);
				
				// The duplicate's old slot takes whatever was in the target slot, and the target
				// gets this csn.
				deckCSN[slotIndex - 1] = deckCSN[targetSlot - 1];
				deckCSN[targetSlot - 1] = csn;
			}
			else
			{
				deckCSN[targetSlot - 1] = csn;
			}
			
			// A deck that still holds duplicates is never sent; the OK button closes the screen
			// through OnClickClose.
			if (FriendManager.instance.ScanDuplicateDeck(deckCSN[0], deckCSN[1], deckCSN[2]))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR27"),gameObject, "OnClickClose");
				return;
			}


			if (null != ManageMain.instance)
			{
				// ManageMain's info character is reset before the request goes out.
				ManageMain.instance.SetInfoCharacterCSN(0, false);
			}


			string nUrl = "updatechardeck?sid=";
			nUrl += FriendManager.instance.myData.sid;
			nUrl += "&deck_no=" + FriendManager.instance.teamDeckSelect;
			nUrl += "&deck_name=" + CommonUtil.EscapeUriString(FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect - 1].teamNameStr);
			nUrl += "&csn_1=" + deckCSN[0];
			nUrl += "&csn_2=" + deckCSN[1];
			nUrl += "&csn_3=" + deckCSN[2];
			nUrl += "&pet_no=" + FriendManager.instance.myData.slotPetcsn;
			nUrl += "&last_deck_no=" + FriendManager.instance.teamDeckSelect; 
			
			WWWUtil.instance.Get(nUrl, gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter", true);
		}
		else
		{
			// In guild battle the target slot and the character go out as an event, with no server
			// call here.
			CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_SEND_UPDATE_DECK);
			newEvent.arguments.Add("slot", targetSlot);
			newEvent.arguments.Add("data", data_);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
		}
	}
	
	/// <summary>
	/// Applies the server's three slot csns; a key missing from the response leaves that slot as it
	/// was. Mission updates are read from the same stream, then the selected team deck is rewritten
	/// and reapplied.
	/// </summary>
	private void onSuccessChangeCharacter(string param) {
		FriendManager fm = FriendManager.instance;
		AudioManager.PlaySFX("monster_change");

		LitJson.JsonReader reader = new LitJson.JsonReader(param);
		
		while(reader.Read()) {
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "csn"))
				{
					FriendManager.instance.myData.csn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "slot2csn"))
				{
					FriendManager.instance.myData.slot2csn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "slot3csn"))
				{
					FriendManager.instance.myData.slot3csn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateStageMissionList(reader);
				}
			}
		}
		reader.Close();
		
		// Marks the first manage step as done in SharedData.
		SharedData.isManageClear[0] = true;
		
		fm.RewriteMyTeam(fm.teamDeckSelect);
		fm.SetMyTeam (fm.teamDeckSelect, true);
	}
	
	/// <summary>
	/// All three duplicate errors show the same popup and close the screen on OK; any other error
	/// is shown through the ERROR4 format with the "LoadTitle" callback.
	/// </summary>
	private void onFailChangeCharacter(string error) {
		if ("duplication-csn" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"),gameObject, "OnClickClose");
		}
		else if ("duplication-ctype" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), gameObject, "OnClickClose");
		}
		else if ("duplicate_character" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), gameObject, "OnClickClose");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}


	/// <summary>
	/// Returns false for a character already in the three-slot team or for null data. Otherwise it
	/// is true when any filled slot (csn &gt; 0) holds a character that
	/// CharacterDataManager.IsSameCharacter reports as the same.
	/// </summary>
	private bool IsSameCharacterExist(CharacterData data)
	{
		if (IsUsingCharacter())
		{
			return false;
		}

		if (data == null)
		{
			return false;
		}

		if (FriendManager.instance.myData.csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.csn).character;
			if(CharacterDataManager.IsSameCharacter(data.character, same))
				return true;
		}

		if (FriendManager.instance.myData.slot2csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot2csn).character;
			if(CharacterDataManager.IsSameCharacter(data.character, same))
				return true;
		}
		
		if (FriendManager.instance.myData.slot3csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot3csn).character;
			if(CharacterDataManager.IsSameCharacter(data.character, same))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Same walk as IsSameCharacterExist but with the oriental and destruction rule. In the PvP
	/// Ready scene the answer comes from PVPTeamManager inverted: true when its check returns
	/// false.
	/// </summary>
	private bool IsSameCharacterExist_Oriental_Destruction(CharacterData data)
	{
		if (IsUsingCharacter())
		{
			return false;
		}

		if (data == null)
		{
			return false;
		}

		var mode = SharedData.GetGameMode();
		if (mode == GameMode.PvP && LobbySceneBase.IsCurrentScene(LobbyScene.Ready))
		{
			if (PVPTeamManager.instance.IsSameCharacter_Oriental_Destruction(data))
				return false;
			else
				return true;
		}


		if (FriendManager.instance.myData.csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.csn).character;
			if(CharacterDataManager.IsSameCharacter_Oriental_Destruction(data.character, same))
				return true;
		}

		if (FriendManager.instance.myData.slot2csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot2csn).character;
			if(CharacterDataManager.IsSameCharacter_Oriental_Destruction(data.character, same))
				return true;
		}
		
		if (FriendManager.instance.myData.slot3csn > 0)
		{
			var same = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot3csn).character;
			if(CharacterDataManager.IsSameCharacter_Oriental_Destruction(data.character, same))
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Only dispatches the slot change event; listeners do the actual change.
	/// </summary>
	void ClickChangeCharacter(int index) {
		CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_CHARACTER_CHANGE_SLOT);
		newEvent.arguments.Add("slot",index);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
	}
	
	/// <summary>
	/// Hides before sending the raid selection; data_ is static, so its csn is still available
	/// after the destroy request.
	/// </summary>
	void ClickSelectRaidCharacter()
	{
		Hide();
		Monster.EventManager.SendEvent(GlobalEvents.Event_UI_Select_RaidCharacter,true,data_.csn);
	}

	/// <summary>
	/// Opens the experience view; ShowViewType hands data_ to experienceCharacterInfo and calls its
	/// Init.
	/// </summary>
	void ClickExperienceUp()
	{
		ShowViewType(ViewType.EXPERIENCEUP);
	}

	/// <summary>
	/// Switches sub-views. Every group is turned off first, then the character view is re-enabled
	/// and its camera reset to -200 and unlocked, then the chosen group is turned on. Soul stone
	/// and equipment lock the camera at -270, and soul stone also hides the character view object.
	/// Last, only the tab whose index equals curCharTabType_ stays checked.
	/// </summary>
	void ShowViewType(ViewType type) {
		if (false == this.gameObject.activeSelf) this.gameObject.SetActive(true);

		curViewType_ = type;
		
		// 1.모든 영역 비 활성화 처리
		UnactiveAllWidgetGroup();

		// 2.선택된 보기에 따라 그룹으로 처리 
		if (_characterViewObject != null) _characterViewObject.SetActive(true);

		Vector3 cameraPos = Vector3.zero;

		if (null != _characterView)
		{
			_characterView.InitCamera(-200f);
			_characterView.Lock = false;
		}

		switch (type) {
		case ViewType.INFO:
			for (int i = 0; i < charInfoGroup.Count; ++i) charInfoGroup[i].SetActive(true);
			curCharTabType_ = TabIndex.eCharInfo;
			break;
		case ViewType.COSTUME:
			for (int i = 0; i < costumeGroup.Count; ++i) costumeGroup[i].SetActive(true);
			curCharTabType_ = TabIndex.eCostume;
			break;
		case ViewType.HISTORY:
			for (int i = 0; i < historyInfoGroup.Count; ++i) historyInfoGroup[i].SetActive(true);
			curCharTabType_ = TabIndex.eHistory;
			break;
		case ViewType.SOULSTONE:
			// The soul stone UI opens with the current character instead of a widget group being
			// turned on.
			soulStoneUI.OnShow(data_);

			_characterView.Lock = true;
			_characterView.InitCamera(-270f);

			if (_characterViewObject != null)
				_characterViewObject.SetActive(false);
			break;
		case ViewType.EQUIPMANAGE:
			for (int i = 0; i < equipmentGroup.Count; ++i) equipmentGroup[i].SetActive(true);

			_characterView.Lock = true;
			_characterView.InitCamera(-270f);
			break;
		case ViewType.SKILLCHANGE:
			// The skill change info gets the character to show before its group is activated.
			skillChangeCharacterInfo.SetUpdate_ = true;
			skillChangeCharacterInfo.data = data_;
			for (int i = 0; i < skillchangeGroup.Count; ++i) skillchangeGroup[i].SetActive(true);
			break;
		case ViewType.EXPERIENCEUP:
			experienceCharacterInfo.data = data_;
			experienceCharacterInfo.Init();
			for (int i = 0; i < experienceUpGroup.Count; ++i) experienceUpGroup[i].SetActive(true);
			break;
		}

		// curCharTabType_ still holds the last tab view's value after the switch case.
		for (int i = 0; i < tabList.Length; ++i) {
			if ((int)curCharTabType_ == i) tabList[i].isChecked = true;
			else tabList[i].isChecked = false;
		}
	}

	/// <summary>
	/// All visual changes sit inside the exchangeWarining null check; without it only the type is
	/// stored. Exchange, Growup and RaidCharacterSelect move the object to local z -10 and hide
	/// tabs, sell and lock buttons, and only Exchange shows the warning. The listed selection types
	/// hide the same buttons without moving the object; None and GuildBattleCharacter change
	/// nothing.
	/// </summary>
	void SetAccessType (AccessType type) {
		curAccessType_ = type;

		if (exchangeWarining != null) {
			exchangeWarining.SetActive(false);
			if (curAccessType_ == AccessType.Exchange) {
				CommonUtil.SetLocalPositionZ(this.gameObject, -10.0f);
				for (int i = 0; i < tabList.Length; ++i) tabList[i].gameObject.SetActive(false);
				sellBtn.SetActive(false);
				exchangeWarining.SetActive(true);
				lockBtn.SetActive(false);
			} else if (curAccessType_ == AccessType.Growup) {
				CommonUtil.SetLocalPositionZ(this.gameObject, -10.0f);
				for (int i = 0; i < tabList.Length; ++i) tabList[i].gameObject.SetActive(false);
				sellBtn.SetActive(false);
				lockBtn.SetActive(false);
			} else if (curAccessType_ == AccessType.RaidCharacterSelect) {
				CommonUtil.SetLocalPositionZ(this.gameObject, -10.0f);
				for (int i = 0; i < tabList.Length; ++i) tabList[i].gameObject.SetActive(false);
				sellBtn.SetActive(false);
				lockBtn.SetActive(false);
			} else if (
				(curAccessType_ == AccessType.LobbyCharacterSelect) 
				|| (curAccessType_ == AccessType.PvPCharacterTeamChange)
				|| (curAccessType_ == AccessType.PVPSilverStarSelect)
				|| (curAccessType_ == AccessType.UserInfo)
				|| (curAccessType_ == AccessType.Information)
				|| (curAccessType_ == AccessType.GuildBattlefield)
				|| (curAccessType_ == AccessType.TeamSetting)
				|| (curAccessType_ == AccessType.ChanceLand)
				|| (curAccessType_ == AccessType.ChanceLandTeamChange)
				
				) {
				lockBtn.SetActive(false);
				sellBtn.SetActive(false);
				for (int i = 0; i < tabList.Length; ++i) tabList[i].gameObject.SetActive(false);
			}
		}
	}
#endregion

	/// <summary>
	/// Reacts to UI_OPEN_SHOP, registered in Awake. Coin-key and cash tabs hide the screen, and
	/// when the previous scene is Manage they set ManageMain flags, the cash tab also setting the
	/// costume tab flag. Other tabs are ignored.
	/// </summary>
	void OnOpenShop(SHOP_TAB tab)
	{
		if(tab == SHOP_TAB.COIN_KEY)
		{
			Hide();
			if(LobbySceneBase.IsPrevScene(LobbyScene.Manage)) {
				ManageMain.instance.isInfoOpen = true;
				ManageMain.instance.isShowSelectedCharacter = true;
			}
		}
		else if(tab == SHOP_TAB.CASH)
		{
			Hide();
			if(LobbySceneBase.IsPrevScene(LobbyScene.Manage)) {
				ManageMain.instance.isInfoOpen = true;
				ManageMain.instance.isCostumeTabOpen = true;
				ManageMain.instance.isShowSelectedCharacter = true;
			}
		}
	}

	/// <summary>
	/// After confirmation ExchangeListener hides the screen, which reactivates the reselect popup
	/// for the Exchange access type, and only then asks that popup to send the exchange.
	/// </summary>
	void ClickCharExchange()
	{
		CharacterSelectPopupUI.Show(data_.character, ExchangeListener, Localization.Localize("CHAR_RESELECT6"));
	}

	void ExchangeListener()
	{
		Hide();

		CharacterReselectPopupUI.SendExchange();
	}

	/// <summary>
	/// Same pattern as the exchange: confirm, hide, then let the grow popup send its request.
	/// </summary>
	void ClickCharGrowup()
	{
		CharacterSelectPopupUI.Show(data_.character, GrowupListener, Localization.Localize("POINTSHOP100"));
	}

	void GrowupListener()
	{
		Hide();
		
		CharacterGrowPopupUI.SendGrowth();
	}

	void ClickChangeEquipment()
	{
		// 장비 해제 체크 하지 않고 무조건 서버로 요청한다.
			SendChangeEquipment();
	}

	void ClickChangeSoulStone()
	{
		// 장비 해제 체크 하지 않고 무조건 서버로 요청한다.
		SendChangeSoulStone();
	}

	/// <summary>
	/// Sends only the session and character id; the server's answer carries the resulting slots,
	/// which onSuccessChangeEquipment applies.
	/// </summary>
	private void SendChangeEquipment()
	{
		string nUrl = string.Format("updatecharitemslot?sid={0}&csn={1}"
			,FriendManager.instance.myData.sid
			,data_.csn);

		WWWUtil.instance.Get(nUrl, gameObject, "onSuccessChangeEquipment", "onFailChangeEquipment");
	}

	/// <summary>
	/// Every equipment field starts at 0, so a slot missing from the response ends up empty on
	/// data_; itemSlotNo uses -1 to mean absent and keeps the current value then. The response is
	/// dropped when its csn is not the character now shown.
	/// </summary>
	void onSuccessChangeEquipment(string text)
	{
		long csn = 0; 
		long weaponIsn = 0;
		long armorIsn = 0;
		long necklaceIsn = 0; 
		long ringIsn = 0;
		long orbIsn = 0;

		int weaponItemID = 0;
		int armorItemID = 0;
		int ringItemID = 0;
		int necklaceItemID = 0;
		int orbItemID = 0;

		int itemSlotNo = -1;

		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read()) {
			if (JsonUtil.IsPropertyName(reader, "csn")) 
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "weapon_isn")) 
			{
				weaponIsn = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "armor_isn")) 
			{
				armorIsn = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "necklace_isn"))
			{
				necklaceIsn = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "ring_isn")) 
			{
				ringIsn = JsonUtil.GetValueLong(reader); 
			}  
			else if (JsonUtil.IsPropertyName(reader, "orb_isn"))
			{
				orbIsn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "weapon_item_id"))
			{
				weaponItemID = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "armor_item_id"))
			{
				armorItemID = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "ring_item_id")) 
			{
				ringItemID = JsonUtil.GetValueInt(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "necklace_item_id"))
			{
				necklaceItemID = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "orb_item_id"))
			{
				orbItemID = JsonUtil.GetValueInt(reader); 
			}  
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateStageMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item_slot_no"))
			{
				itemSlotNo = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
		
		if (data_.csn != csn)
		{
			return;
		}

		data_.weapon_isn = weaponIsn;
		data_.armor_isn = armorIsn;
		data_.ring_isn = ringIsn;
		data_.necklace_isn = necklaceIsn;
		data_.orb_isn = orbIsn;

		data_.weapon_item_id = weaponItemID;
		data_.armor_item_id = armorItemID;
		data_.ring_item_id = ringItemID;
		data_.necklace_item_id = necklaceItemID;
		data_.orb_item_id = orbItemID;

		if (itemSlotNo != -1) data_.itemSlotNo = itemSlotNo;

		// The equipment widget is refreshed only while the equipment view is open; the info widget
		// is refreshed in every case.
		if (curViewType_ == ViewType.EQUIPMANAGE)
		{
			equipmentEquip.SetCharacter(data_);
		}

		if (null != ManageMain.instance)
		{
			ManageMain.instance.SetEquipMentSlotChange();
		}


		UpdateCharacterInfo();

		// Sent after the character is updated, so chance land deck listeners read the new
		// equipment.
		Monster.EventManager.SendEvent(GlobalEvents.UI_POPUP_CHANCELAND_SETDECK);
	}

	/// <summary>
	/// A stored character shows a plain popup; any other error shows ERROR4 with the reason and the
	/// "LoadTitle" callback.
	/// </summary>
	void onFailChangeEquipment(string error)
	{
		if ("stored-character" == error)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE"))); 
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Sends session and character id; the resulting soul stone slots come back to
	/// onSuccessChangeSoulStone.
	/// </summary>
	private void SendChangeSoulStone()
	{
		string nUrl = string.Format("updatecharsoulstoneslot?sid={0}&csn={1}"
		                            ,FriendManager.instance.myData.sid
		                            ,data_.csn);
		
		WWWUtil.instance.Get(nUrl, gameObject, "onSuccessChangeSoulStone", "onFailChangeSoulStone");
	}
	
	/// <summary>
	/// Keys soulstone1 to soulstone5 map to array indices 0 to 4. Equipped stones are cleared and
	/// rebuilt. A stone found in FriendManager's inventory is set as the item object; otherwise the
	/// raw serial and item id are set, including 0 and 0 for an empty slot. A response for another
	/// csn is ignored.
	/// </summary>
	void onSuccessChangeSoulStone(string text)
	{
		long csn = 0; 
		long[] soulStoneSSN = new long[5] {0,0,0,0,0};
		int[] soulStoneItemID = new int[5]{0,0,0,0,0};
		int soulStoneSlotNo = -1;
		
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read()) 
		{
			if (JsonUtil.IsPropertyName(reader, "csn")) 
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone1_ssn")) 
			{
				soulStoneSSN[0] = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "soulstone2_ssn")) 
			{
				soulStoneSSN[1] = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "soulstone3_ssn"))
			{
				soulStoneSSN[2] = JsonUtil.GetValueLong(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "soulstone4_ssn")) 
			{
				soulStoneSSN[3] = JsonUtil.GetValueLong(reader); 
			}  
			else if (JsonUtil.IsPropertyName(reader, "soulstone5_ssn"))
			{
				soulStoneSSN[4] = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone1_id"))
			{
				soulStoneItemID[0] = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone2_id"))
			{
				soulStoneItemID[1] = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone3_id")) 
			{
				soulStoneItemID[2] = JsonUtil.GetValueInt(reader);
			}  
			else if (JsonUtil.IsPropertyName(reader, "soulstone4_id"))
			{
				soulStoneItemID[3] = JsonUtil.GetValueInt(reader); 
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone5_id"))
			{
				soulStoneItemID[4] = JsonUtil.GetValueInt(reader); 
			}  
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateStageMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "soulstone_slot_no"))
			{
				soulStoneSlotNo = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
		
		if (data_.csn != csn)
		{
			return;
		}

		data_.ClearEquipedSoulStone();
		for(int i = 0; i < soulStoneSSN.Length; ++i)
		{
			var soulStone = FriendManager.instance.FindSoulStoneItem(soulStoneSSN[i]);
			if(soulStone != null)
			{
				data_.SetEquipedSoulStone(soulStone);
			}else{
				data_.SetEquipedSoulStone(soulStoneSSN[i], soulStoneItemID[i]);
			}
		}
		
		// -1 means the response had no slot count, so the current one stays.
		if (soulStoneSlotNo != -1) data_.soulstoneSlotNo = soulStoneSlotNo;
		
		if (curViewType_ == ViewType.SOULSTONE && soulStoneUI != null)
		{
			soulStoneUI.UpdateUI();
		}
		
		UpdateCharacterInfo ();
	}

	void onFailChangeSoulStone(string error)
	{
		if ("stored-character" == error)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE"))); 
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	private void OnClickSoulStonePackageSell()
	{
		SoulStonePackageSellPopup.Show();
	}

	private void OnClickSoulStoneDecompose()
	{
		SoulStoneDecomposePopup.Show();
	}
	#region save loda data

	/// <summary>
	/// Adds two throwaway characters with csns at the tutorial offset and one below it, through
	/// AddMyCharacter with its second argument true.
	/// </summary>
	private void TutorialEnchantReady()
	{
		for (int i = 0; i < 2; i++)
		{
			CharacterData tuto = new CharacterData();
			tuto.character = 3003;
			tuto.level = 1;
			tuto.enchant_lv = 0;
			tuto.csn = CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i;
			FriendManager.instance.AddMyCharacter(tuto, true);
		}
	}
	#endregion


	#region Tutorial

	/// <summary>
	/// Called with the tutorial step that begins for this GameObject, and moves the tutorial arrow
	/// to that step's target. The first skill-select step also builds the skill tutorial's step
	/// list before pointing at row 0.
	/// </summary>
	void OnStepStart(TutorialData data)
	{
		switch (data.step)
		{
		case ConstTutorialStep.TS_DUNGEON_MANAGE_TEAMBTN:
			// Started by name, so the coroutine waits briefly before reading the button position.
			StartCoroutine("SetSelectButtonPosition");
			break;
		case ConstTutorialStep.TS_COMPOSE_READY:
			if(null != Tutorial_MixBtn)
			{
				// Puts the arrow on the mix button, then shifts it 30 units right in local space.
				TutorialUI.instance.arrow.transform.position = Tutorial_MixBtn.position;
				Vector3 tempLocalPosition = TutorialUI.instance.arrow.transform.localPosition;
				tempLocalPosition.x += 30f;
				TutorialUI.instance.arrow.transform.localPosition = tempLocalPosition;
			}
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_1_1:
			SetSkillChangeButtonTutorial();
			MoveArrowToIndex(0,false);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_1_2:
			MoveArrowToIndex(1,false);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_1_3:
			MoveArrowToIndex(2,false);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_1_4:
			MoveArrowToIndex(3,false);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_2_1:
			MoveArrowToIndex(0,true);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_2_2:
			MoveArrowToIndex(1,true);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_2_3:
			MoveArrowToIndex(2,true);
			break;
		case ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_2_4:
			MoveArrowToIndex(3,true);
			break;
		case ConstTutorialStep.SKILLCHANGE_RETRY:
			TutorialUI.SetArrowPosition(Tutorial_SkillChanageRetry.gameObject);
			break;
		case ConstTutorialStep.SKILLCHANGE_OK:
			TutorialUI.SetArrowPosition(Tutorial_SkillChanageOK.gameObject);
			break;
		case ConstTutorialStep.SKILLCHANGE_OPEN:
			break;
		}
	}

	/// <summary>
	/// Each step's end performs the action the arrow pointed at. Steps not listed fall to
	/// StartSkillChangeButtonTutorial, which acts only on steps within the skill-select range.
	/// </summary>
	void OnStepEnd(TutorialData data)
	{
		switch(data.step)
		{
		case ConstTutorialStep.SKILLCHANGE_OK:
			ClickSendSkillChange();
			break;
		case ConstTutorialStep.SKILLCHANGE_POPUP_OK:
			PopupUI.instance.gameObject.SendMessage("onPressOk");
			break;
		case ConstTutorialStep.SKILLCHANGE_RETRY:
			ClickSkillChange();
			// Reopens the skill change view and disables every child button named "Button_cancel",
			// so the retry step cannot be cancelled.
			UIButton[] btnList = instance.objSkillChange.gameObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton btn in btnList)
			{
				if(btn.name == "Button_cancel")
					btn.isEnabled = false;
			}
			break;
		case ConstTutorialStep.SKILLCHANGE_SUCCESS:
			PopupUI.instance.gameObject.SendMessage("onPressOk");
			// Marks the tutorial cleared and ends it with the server text saved in
			// onSuccessSkillChange, then drops that text.
			FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.SKILLCHANGE);
			TutorialUI.SetTutorialEnd(TUTORIAL_STEP.SKILLCHANGE, turorialEndData_);
			turorialEndData_ = string.Empty;
			break;
		case ConstTutorialStep.TS_DUNGEON_MANAGE_TEAMBTN:
			ClickSelectCharacter();
			break;
		case ConstTutorialStep.TS_DUNGEON_MANAGE_JOIN:
			// Puts the shown character in deck slot 3, then lets ManageMain finish the step.
			SendChangeCharacter(3);
			ManageMain.instance.gameObject.SendMessage("OnStepEnd", data);
			break;
		case ConstTutorialStep.TS_DUNGEON_WORLD_INTO_READY:
		case ConstTutorialStep.TS_COMPOSE_CLICK_START:
			ManageMain.instance.gameObject.SendMessage("OnStepEnd", data);
			break;
		case ConstTutorialStep.TS_ENCHANT_BUTTON_CLICK:
			ManageMain.instance.gameObject.SendMessage("OnStepEnd", data);
			break;
		case ConstTutorialStep.TS_COMPOSE_CLICK_COMPOSE:
			RunMix();
			break;
		case ConstTutorialStep.TS_EQUIP_BUTTON_CLICK:
			RunEquip();
			break;
		case ConstTutorialStep.TS_EVOLVE_CLICK_EVOLVE:
			RunEvolve();
			break;
		case ConstTutorialStep.TS_SOULSTONE_BUTTON_CLICK:
			OpenSoulStone();
			break;
		default:
			StartSkillChangeButtonTutorial(data);
			break;
		}
	}

	/// <summary>
	/// Waits 0.05 seconds before moving the arrow, so the arrow is placed after that delay rather
	/// than on the frame the step starts.
	/// </summary>
	IEnumerator SetSelectButtonPosition()
	{
		yield return new WaitForSeconds(0.05f);
		if(null != Tutorial_SelectBtn)
		{
			TutorialUI.instance.arrow.transform.position = Tutorial_SelectBtn.position;
		}
	}

	/// <summary>
	/// Same delay, then the arrow goes on the equipment button with a 30-unit right shift.
	/// </summary>
	IEnumerator SetEquipmentButtonPosition()
	{
		yield return new WaitForSeconds(0.05f);
		if(null != Tutorial_EquipmentBtn)
		{
			TutorialUI.instance.arrow.transform.position = Tutorial_EquipmentBtn.position;
			Vector3 tempLocalPosition = TutorialUI.instance.arrow.transform.localPosition;
			tempLocalPosition.x += 30f;
			TutorialUI.instance.arrow.transform.localPosition = tempLocalPosition;
		}
	}

	/// <summary>
	/// After the delay the arrow is offset 225 right and 40 down in local space from the slot.
	/// </summary>
	IEnumerator SetEquipmentSlotPosition()
	{
		yield return new WaitForSeconds(0.05f);
		if(null != Tutorial_EquipmentSlot)
		{
			TutorialUI.instance.arrow.transform.position = Tutorial_EquipmentSlot.position;
			Vector3 tempLocalPosition = TutorialUI.instance.arrow.transform.localPosition;
			tempLocalPosition.x += 225f;
			tempLocalPosition.y -= 40f;
			TutorialUI.instance.arrow.transform.localPosition = tempLocalPosition;
		}
	}

	/// <summary>
	/// After the delay the arrow is placed on the close button.
	/// </summary>
	IEnumerator SetCloseBtnPosition()
	{
		yield return new WaitForSeconds(0.05f);
		if(null != Tutorial_CloseBtn)
		{
			TutorialUI.instance.arrow.transform.position = Tutorial_CloseBtn.position;
		}
	}

	#region SetSkillChangeButtonEvent

	/// <summary>
	/// 스킬 변경 버튼에 해당하는 인덱스 또는 스킬 아이콘을 순차적으로 누르는 것을 처리한다.
	/// </summary>
	/// <param name="data">data.</param>
	private void StartSkillChangeButtonTutorial(TutorialData data)
	{
		// Steps are compared numerically, so only ids from SLOT_1_1 to SLOT_2_4 are handled.
		// Example with two skills, skills {2, 1} and tutorialNextList {1603, 1608, 1604, 1607}.
		// Call 1 presses skill icon 1 and sets next to 1608. Call 2 presses index button 2 and
		// sets next to 1604. Call 3 presses skill icon 2 and sets next to 1607. Call 4 presses
		// index button 1, and since tutorialCount_ 4 equals the list count, next becomes 1611.
		if (data.step < ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_1_1 || ConstTutorialStep.SKILLCHANGE_SKILL_SELECT_SLOT_2_4 < data.step)
		{
			return;
		}

		var list = skillChangeIcons.GetComponentsInChildren<MyCharacterSkillChangeIcon>();
		if(tutorialCount_ % 2 == 1)
		{
			foreach (var item in list)
			{
				if(item.GetIndex() == tutorialSkillCount_)
				{
					item.SendMessage("ClickSkillSelect");
					break;
				}
			}
		}
		else
		{
			foreach (var item in list)
			{
				if(item.GetIndex() == skills[tutorialSkillCount_-1])
				{
					item.SendMessage("ClickIndexSelect");
					break;
				}
			}
			tutorialSkillCount_++;
		}

		if(tutorialCount_ == tutorialNextList.Count)
		{
			data.next = 1611;
		}
		else
		{
			data.next = tutorialNextList[tutorialCount_];
		}
		tutorialCount_++;
	}

	/// <summary>
	/// Picks a fixed press order for 2, 3 or 4 skills; any other count leaves a zeroed array of
	/// that length. For each skill i it appends 1603 + i and 1603 + skills[i] + 3. With skills {2,
	/// 1} that gives 1603, 1608, 1604, 1607.
	/// </summary>
	private void SetSkillChangeButtonTutorial()
	{
		int skillChangeCount = skillChangeIcons.GetSkillLength();
		int[] skillA = new int[]{2,1};
		int[] skillB = new int[]{2,3,1};
		int[] skillC = new int[]{2,1,4,3};
		skills = new int[skillChangeCount];
		
		switch (skillChangeCount)
		{
		case 2:
			skills = skillA;
			break;
		case 3:
			skills = skillB;
			break;
		case 4:
			skills = skillC;
			break;
		}

		int index = 1603;
		for(int i=0; i < skillChangeCount; i++)
		{
			tutorialNextList.Add(index+i);
			tutorialNextList.Add(index+skills[i]+3);
		}
	}

	/// <summary>
	/// index is a zero-based icon row. isIndex chooses the index button over the skill button, and
	/// the world position is turned into a viewport point with the camera for layer 10. An
	/// out-of-range index leaves the arrow where it is.
	/// </summary>
	private void MoveArrowToIndex(int index, bool isIndex)
	{
		var skillEffectList = skillChangeIcons.GetComponentsInChildren<MyCharacterSkillChangeIcon>();
		if(skillEffectList.Length > 0 && index < skillEffectList.Length)
		{
			Vector3 arrowPos = Vector3.zero;
			if(isIndex)
			{
				arrowPos = skillEffectList[index].indexButton.transform.position;
			}
			else
			{
				arrowPos = skillEffectList[index].skillButton.transform.position;
			}
			
			Camera cam =NGUITools.FindCameraForLayer(10);
			Vector3 reslt = cam.WorldToViewportPoint(arrowPos);
			TutorialUI.SetArrowPosition(reslt);
		}
	}

	/// <summary>
	/// Places the arrow at pos, then shifts it right in local space by the platform safe area's x
	/// value.
	/// </summary>
	private void MoveArrowToRightBtnPos(Vector3 pos)
	{
		TutorialUI.instance.arrow.transform.position = pos;
		Vector3 tempLocalPosition = TutorialUI.instance.arrow.transform.localPosition;
		tempLocalPosition.x += PlatformPlugins.instance.GetSafeArea().x;
		TutorialUI.instance.arrow.transform.localPosition = tempLocalPosition;
	}

	/// <summary>
	/// Sets the tutorial text after a 0.01-second wait instead of at once.
	/// </summary>
	IEnumerator SetTutoUIText(string text)
	{
		yield return new WaitForSeconds(0.01f);
		TutorialUI.SetTextLabelFormat(text);
	}

	/// <summary>
	/// Hides first, then gives EnchantMain the mode and the static data_. Because &amp;&amp; binds
	/// tighter than ||, the ManageMain flags are set in the Manage scene or in the Ready scene
	/// during PvP class mode, then the scene switches to Enchant.
	/// </summary>
	void OpenEnchantMode(EnchantMain.EnchantMode mode)
	{
		Hide();
		EnchantMain.instance.mode = mode;
		EnchantMain.instance.targetCharacterData = data_;
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) ||
		    LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
		    SharedData.pvpMode == PVP_Mode.Class)
		{
			ManageMain.instance.isInfoOpen = true;
			ManageMain.instance.isShowSelectedCharacter = true;
		}
		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant);
	}
	#endregion
	#endregion


	#region skill change
	/// <summary>
	/// Runs only while the table is empty. Each JSON object start makes a new record and each
	/// object end stores it, but only when the last "name" read was "skill_change". name carries
	/// over between objects, so an object with no name key is judged by the previous one. Records
	/// are keyed by grade, and Hashtable.Add throws on a repeated grade.
	/// </summary>
	void LoadTable()
	{
		if (characterChangeDataTable_.Count == 0)
		{
			CharacterChangeData characterChangeData = null;

			var csvFileBundle = AssetBundleLoader.Load<TextAsset>("text/data/popupPrice.txt");
			LitJson.JsonReader reader = new LitJson.JsonReader(csvFileBundle.text);
			string name = string.Empty;
			while (reader.Read())
			{
				if (JsonUtil.IsObjectEndToken(reader))
				{
					if (name == "skill_change")
					{
						characterChangeDataTable_.Add(characterChangeData.grade,characterChangeData);
					}
				}
				else if (JsonUtil.IsObjectStartToken(reader))
				{
					characterChangeData = new CharacterChangeData();
				}
				else if ("PropertyName" == reader.Token.ToString())
				{
					if (JsonUtil.IsPropertyName(reader, "name")) 
					{
						name = JsonUtil.GetValue(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "grade"))
					{
						characterChangeData.grade = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "charge_type"))
					{
						characterChangeData.charge_type = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "charge"))
					{
						characterChangeData.charge = JsonUtil.GetValueInt(reader);
					}
				}
			}
			reader.Close();
		}
	}

	/// <summary>
	/// A missing grade gives null, since the Hashtable indexer returns null and the as cast keeps
	/// it.
	/// </summary>
	public CharacterChangeData GetCharacterSkillChangeData(int grade)
	{
		return characterChangeDataTable_[grade] as CharacterChangeData;
	}

	/// <summary>
	/// During the skill change tutorial the grade-0 entry is used and the coin check is skipped;
	/// otherwise the character's grade sets the price, and too few coins offers the coin shop
	/// instead. The confirm text joins cost, character and remaining-coin strings, and OK calls
	/// SendSkillChange.
	/// </summary>
	private void ClickSendSkillChange()
	{
		int grade = CharacterDataManager.GetCharacterGrade (data_.character);
		CharacterChangeData data = null;
		
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
		{
			data = GetCharacterSkillChangeData(0);
			PopupUI.instance.SetPlayingTutorial();
		}
		else
		{
			data = GetCharacterSkillChangeData(grade);
			
			if(FriendManager.instance.myData.coin < data.charge)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "OnMoveToCoinShop");
				return;
			}
		}
		
		// "{0:#,###0}" groups thousands, for example a charge of 1500 shows as 1,500.
		string costText = string.Format(Localization.Localize("SKILLCHANGE4"), string.Format("{0:#,###0}", data.charge), Localization.Localize("REWARDNAME" + data.charge_type));
		string charText = string.Format(Localization.Localize("SKILLCHANGE4_1"), CharacterDataManager.GetCharacterName(data_.character));
		string remainText = string.Format(Localization.Localize("SKILLCHANGE4_2"), string.Format("{0:#,###0}", FriendManager.instance.myData.coin),Localization.Localize("REWARDNAME" + data.charge_type));

		PopupUI.instance.ShowOkCancel(costText+charText+remainText, gameObject, "SendSkillChange");
	}

	void OnMoveToCoinShop()
	{
		MoveToShopByCharacterInfo(SHOP_TAB.COIN_KEY);
	}

	void MoveToCashShop_Hide()
	{
		MoveToShopByCharacterInfo(SHOP_TAB.CASH);
	}

	void MoveToCoinShop_Hide()
	{
		MoveToShopByCharacterInfo(SHOP_TAB.COIN_KEY);
	}

	/// <summary>
	/// Sets ManageMain flags so the info view can be restored, switches to the shop scene, sends
	/// UI_OPEN_SHOP with the tab (this object itself listens for that event since Awake), and
	/// hides.
	/// </summary>
	public void MoveToShopByCharacterInfo(SHOP_TAB tab)
	{
		if (curViewType_ == ViewType.SKILLCHANGE) ManageMain.instance.isSkillChangeTab = true;

		ManageMain.instance.isInfoOpen = true;
		ManageMain.instance.isShowSelectedCharacter = true;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, tab);
		Hide();
	}

	/// <summary>
	/// The skill order comes from skillChangeIcons. The tutorial sends it to the tutorial-end
	/// endpoint with the SKILLCHANGE step number; otherwise it goes to the skill order update
	/// endpoint.
	/// </summary>
	void SendSkillChange()
	{
		string nUrl = skillChangeIcons.GetSkillChange();

		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
		{
			var tmpUrl = "tutorialend?sid=";
			tmpUrl += FriendManager.instance.myData.sid;
			tmpUrl += "&csn=" + data_.csn;
			tmpUrl += "&skill_order=" + nUrl;
			tmpUrl += "&step=" + (int)TUTORIAL_STEP.SKILLCHANGE;

			nUrl = tmpUrl;
		}
		else
		{

			string tmpUrl = "updatecharskillorder?sid=";
			tmpUrl += FriendManager.instance.myData.sid;
			tmpUrl += "&csn=" + data_.csn;
			tmpUrl += "&skill_order=" + nUrl;

			nUrl = tmpUrl;
		}
		WWWUtil.instance.Get(nUrl, gameObject, "onSuccessSkillChange", "onfailSkillChange");
	}

	/// <summary>
	/// Only coin and missions are read from the response. The new order is taken from
	/// skillChangeIcons again rather than from the server, then the skill list is resorted,
	/// UI_UPDATE is dispatched and the view goes back to info before the success popup.
	/// </summary>
	void onSuccessSkillChange(string text)
	{

			LitJson.JsonReader reader = new LitJson.JsonReader(text);
			
			
			while(reader.Read()) 
			{
				if (JsonUtil.IsPropertyName(reader, "coin"))
				{
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt (reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader);
				}
			}
			reader.Close();


		data_.skillChange = skillChangeIcons.GetSkillChange ();

		SkillManager.SortAndCustomizeSkillList(data_.csn, CharacterDataManager.GetCharacterPrefab(data_.character));

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		ManageMain.instance.isSkillChangeTab = false;

		if(null != skillIcons)
		{
			skillIcons.UpdateUI(data_, data_.character, data_.enchant_lv, data_.level, data_.maxLevel, data_.csn, data_.skillChange);
		}

		ShowViewType(ViewType.INFO);

		// In the tutorial the response text is saved for the SKILLCHANGE_SUCCESS step and the
		// reward is reported.
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
		{
			PopupUI.instance.SetPlayingTutorial();
			turorialEndData_ = text;

			CyraVan.TutorialReward(TUTORIAL_STEP.SKILLCHANGE);
		}

		PopupUI.instance.ShowOk(Localization.Localize("SKILLCHANGE5"));
	}

	/// <summary>
	/// Reopens the screen with the current character and no access type restrictions.
	/// </summary>
	void SuccessSkillChangeShow()
	{
		ShowCharacterInfo(data_, AccessType.None);
	}

	void onSuccessSkillChangeTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.SKILLCHANGE, text);
	}

	/// <summary>
	/// Matches with Contains, so a reason that only includes one of these codes still gets its
	/// popup.
	/// </summary>
	void onfailSkillChange(string error)
	{
		if (error.Contains("no-skill-character"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR47"))); 
		}
		else if (error.Contains("not-enough-cash"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR48"))); 
		}
		else if (error.Contains("stored-character"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE"))); 
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}
	#endregion
	/// <summary>
	/// Turns off every group ShowViewType can turn on; the soul stone view is closed through its
	/// own Close instead of a group.
	/// </summary>
	void UnactiveAllWidgetGroup() {
		if (null != charInfoGroup && charInfoGroup.Count > 0)
		{
			for (int i = 0; i < charInfoGroup.Count; ++i)
			{
				charInfoGroup[i].SetActive(false);
			}
		}

		if (null != costumeGroup && costumeGroup.Count > 0)
		{
			for (int i = 0; i < costumeGroup.Count; ++i)
			{
				costumeGroup[i].SetActive(false);
			}
		}

		if (null != soulStoneUI)
		{
			soulStoneUI.Close();
		}

		if (null != equipmentGroup && equipmentGroup.Count > 0)
		{
			for (int i = 0; i < equipmentGroup.Count; ++i)
			{
				equipmentGroup[i].SetActive(false);
			}
		}

		if (null != skillchangeGroup && skillchangeGroup.Count > 0)
		{
			for (int i = 0; i < skillchangeGroup.Count; ++i)
			{
				skillchangeGroup[i].SetActive(false);
			}
		}

		if (null != experienceUpGroup && experienceUpGroup.Count > 0)
		{
			for (int i = 0; i < experienceUpGroup.Count; ++i)
			{
				experienceUpGroup[i].SetActive(false);
			}
		}

		if (null != historyInfoGroup && historyInfoGroup.Count > 0)
		{
			for (int i = 0; i < historyInfoGroup.Count; ++i)
			{
				historyInfoGroup[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// UICustomCheckbox.current is the check box that fired. Unchecks and a click on the tab
	/// already shown are ignored.
	/// </summary>
	private void OnTabCharInfo()
	{
		var cb = UICustomCheckbox.current;
		if (null == cb || !cb.isChecked) return;

		if (curCharTabType_ == TabIndex.eCharInfo) return;

		ShowViewType(ViewType.INFO);

		UpdateCharacterInfo();
	}

	/// <summary>
	/// Needs data_. Reloads the character into viewer slot 1, refreshes MyCharacterInfo through
	/// SendMessage and sets the background texture for the character.
	/// </summary>
	private void UpdateCharacterInfo()
	{
		setCharacterInfo.data = data_;
		setCharacterInfo.characterViewer.LoadCharacter(1, data_);
		setCharacterInfo.SendMessage("UpdateUI");
        textureBG.mainTexture = CommonUtil.GetCharacterBackGroundTexture(data_.character);
	}

	/// <summary>
	/// tabRoot stays visible only when at least one tab is active in the hierarchy; a null tabList
	/// hides it.
	/// </summary>
	void UpdateTabRoot()
	{
		bool containsVisibleTab = false;
		if (tabList != null)
			for (int i = 0; i < tabList.Length; ++i)
		{
			if (null != tabList[i] && tabList[i].gameObject.activeInHierarchy) 
			{
				containsVisibleTab = true;
				break;
			}
		}

		if (tabRoot != null) tabRoot.SetActive(containsVisibleTab);
	}

	/// <summary>
	/// staticCheck true skips the check box tests, which lets code open the costume view without a
	/// click. A click from radio button id 2, or on the tab already shown, is ignored.
	/// </summary>
	void OnTabCostume(bool staticCheck = false) {
		var cb = UICustomCheckbox.current;
		if (!staticCheck)
		{
			if (null == cb || !cb.isChecked) return;
			if (cb.radioButtonID == 2 || curCharTabType_ == TabIndex.eCostume) return;
		}

		ShowViewType(ViewType.COSTUME);
		CostumeList.ShowCharacterInfo(data_, true);
		UpdateCharacterInfo();
	}

	/// <summary>
	/// A valid direct-open id takes priority over the shown character. iconTyoe is -1 for negative
	/// ids, so the product is the id's absolute value: -5 gives 5 &gt; 0, opens -5 and resets the
	/// id to 0. A valid id of 0 shows nothing, and an invalid id shows data_.character.
	/// </summary>
	void OnTabHistoryInfo(bool staticCheck = false)
	{
		var cb = UICustomCheckbox.current;
		if (!staticCheck )
		{
			if (null == cb || !cb.isChecked) return;
			if (cb.radioButtonID == 3 || curCharTabType_ == TabIndex.eHistory) return;
		}

		if (curViewType_ != ViewType.HISTORY)
		{
			ShowViewType(ViewType.HISTORY);
			if(CharacterDataManager.IsExistCharacterId(SharedData.historyDirectOpenCharacterID))
			{
				int iconTyoe = SharedData.historyDirectOpenCharacterID < 0 ? -1 : 1;
				if (SharedData.historyDirectOpenCharacterID * iconTyoe > 0)
				{
					historyInfo.Show(SharedData.historyDirectOpenCharacterID, HistoryCharacterInfoUI.OPEN_TYPE.MANAGE);
					SharedData.historyDirectOpenCharacterID = 0;
				}
			}else{
				historyInfo.Show(data_.character, HistoryCharacterInfoUI.OPEN_TYPE.MANAGE);
			}
		}
	}

	// 외부에서 보정관리 메뉴에서 스킬 변경 탭을 활성화한다.
	[NGUIEventHandler]
	private void ClickSkillChange()
	{
		if (skillIcons.GetSkillCount() < 2)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR47"))); 
			return;
		}
		
		if (FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.SKILLCHANGE) == true
		    && FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE) == false) {
			
			TutorialUI.Show(ConstTutorialStep.SKILLCHANGE_OPEN, this.gameObject);
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.SKILLCHANGE);
		}
		
		ShowViewType(ViewType.SKILLCHANGE);
		skillChangeIcons.SendMessage("UpdateUI",data_);
	}

	[NGUIEventHandler]
	private void RunEnchant()
	{
		if (data_.isTrainingCharacter)
		{
			Hide();
			try
			{
				if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) ||
				    LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
				    SharedData.pvpMode == PVP_Mode.Class)
				{
					ManageMain.instance.isInfoOpen = true;
					ManageMain.instance.isShowSelectedCharacter = true;
				}

				var tempData = data_;
				LobbySceneBase.instance.SwitchScene(LobbyScene.Training, false, -1, ()=>{
					Monster.EventManager.SendEvent(GlobalEvents.UI_SELECT_TRAINING_CHAR, true
						,tempData, skillIcons.baseList);
				}
				);
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				
				CyraVan.DebugLog(string.Format("CharacterInfoManage.cs RunEquip() Exception : {0}", e.ToString()));
			}
			
			return;
		}

		// The enchant cap depends on class: beyond characters use the beyond cap, then immortals
		// the immortal break limit cap, and all others the default.
		int maxEnchantLevel = CommonConst.MaxEnchantLevel;

		if(data_.isBeyondCharacter)
		{
			maxEnchantLevel = CommonConst.MaxBeyondEnchantLevel;
		}
		else if(data_.isImmortalCharacter)
		{
			maxEnchantLevel = CommonConst.BreakLimitImmortalEnchantLevel;
		}

		if (data_.enchant_lv >= maxEnchantLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY5"));
		}
		else if (!data_.isBeyondCharacter && data_.isImmortalCharacter && data_.maxLevel < CommonConst.BreakLimitMaxLevel && data_.enchant_lv >= CommonConst.MaxEnchantLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR176"));
		}
		else
		{
			// not-this-character
			if (data_.isImmortalCharacter && FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR01"));
			}
			else
			{
				// Beyond characters use their own enchant mode; everyone else uses the standard
				// one.
				if(data_.isBeyondCharacter)
				{
					OpenEnchantMode(EnchantMain.EnchantMode.BeyondCharacterEnchant);
				}
				else
				{
					OpenEnchantMode(EnchantMain.EnchantMode.Enchant);
				}
			}
		}
	}

	/// <summary>
	/// The dark enchant cap depends on the character's grade.
	/// </summary>
	private void RunDarkEnchant()
	{
		if (data_.enchant_lv >= CommonUtil.GetDarkEnchantMaxLevelByCharacterGrade(data_.grade))
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY5"));
		}
		else
		{
			OpenEnchantMode(EnchantMain.EnchantMode.DarkEnchant);
		}
	}

	/// <summary>
	/// Ultimate enchant needs default max level and the standard enchant cap first; the popup text
	/// is formatted with both values.
	/// </summary>
	private void RunUltimateEnchant()
	{
		if (data_.enchant_lv >= CommonConst.MaxUltimateEnchantLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY39"));
		}
		else if (data_.level < CommonConst.DefaultMaxCharacterLevel || data_.enchant_lv < CommonConst.MaxEnchantLevel)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize ("ERROR31"), CommonConst.DefaultMaxCharacterLevel, CommonConst.MaxEnchantLevel));
		}
		else
		{
			OpenEnchantMode(EnchantMain.EnchantMode.UltimateEnchant);
		}
	}

	[NGUIEventHandler]
	private void RunMix()
	{

		// 0 means mixable; any other value becomes the localization key "ERROR" + n. Example: a
		// character below the enchant cap returns 10, and "ERROR10" is formatted with
		// MaxEnchantLevel. The compose tutorial skips these checks.
		int isMixable = IsMixableCharacter();

		if ((isMixable == 0) || FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE))
		{
			OpenEnchantMode(EnchantMain.EnchantMode.Mix);
		}
		else
		{
			string msg = Localization.Localize("ERROR" + isMixable);

			if(isMixable == 9)
			{ 
				msg =  string.Format(msg, CommonConst.DefaultMaxCharacterLevel);
			}
			else if(isMixable == 10)
			{
				msg = string.Format(msg, CommonConst.MaxEnchantLevel);
			}
			else if(isMixable == 67)
			{
				msg = string.Format(msg, CommonConst.MaxUltimateEnchantLevel);
			}

			PopupUI.instance.ShowOk(msg);
		}
	}

	[NGUIEventHandler]
	private void RunEquip()
	{
		if (data_.isTrainingCharacter)
		{
			Hide();
			try
			{
				if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) ||
				    LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
				    SharedData.pvpMode == PVP_Mode.Class)
				{
					ManageMain.instance.isInfoOpen = true;
					ManageMain.instance.isShowSelectedCharacter = true;
				}

				var tempData = data_;
				LobbySceneBase.instance.SwitchScene(LobbyScene.TrainingEquip, false, -1, ()=>{
					Monster.EventManager.SendEvent(GlobalEvents.UI_SELECT_TRAINING_EQUIP, true
						,tempData, skillIcons.baseList);
				}
				);
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				
				CyraVan.DebugLog(string.Format("CharacterInfoManage.cs RunEquip() Exception : {0}", e.ToString()));
			}
			
			return;
		}


		equipmentEquip.SetCharacter(data_);

		SetEquipmentFlag(true);


		ShowViewType(ViewType.EQUIPMANAGE);
		UpdateCharacterInfo();
	}

	[NGUIEventHandler]
	private void RunBeyond()
	{
		if (!data_.possibleBeyondCharacter)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get(""));
			return;
		}
			
		// Immortal characters use the immortal beyond mode.
		if(data_.isImmortalCharacter)
		{
			OpenEnchantMode(EnchantMain.EnchantMode.BeyondImmortal);
		}
		else
		{
			OpenEnchantMode(EnchantMain.EnchantMode.Beyond);
		}

	}

	[NGUIEventHandler]
	private void RunArousal()
	{
		if(data_.IsArousalCharacter == 0)
			OpenEnchantMode(EnchantMain.EnchantMode.Arousal);
	}

	[NGUIEventHandler]
	private void RunEvolve()
	{
		bool isEvolveCharacter = CharacterDataManager.GetCharacterEvolvekey(data_.character) > 0;
		if(isEvolveCharacter && data_.enchant_lv < CommonConst.EvolveMaxEnchantLevel)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR174"), CommonConst.EvolveMaxEnchantLevel));
		}
		else
		{
			OpenEnchantMode(EnchantMain.EnchantMode.CharacterEvolve);
		}
	}

	[NGUIEventHandler]
	private void OpenSoulStone()
	{
		SetSoulStoneFlag(true);
		
		ShowViewType(ViewType.SOULSTONE);
		UpdateCharacterInfo();
	}
	
	/// <summary>
	/// During the skill change tutorial it asks to skip the tutorial instead. Otherwise it clears
	/// the equipment and soul stone flags, shows info, and refreshes tabs, character and the exp-up
	/// button. A pending exchange is then finished by dispatching its event and closing the screen.
	/// </summary>
	private void GotoInfoView()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SKILLCHANGE7"), this.gameObject, "SkipSkillChangeTutorial");
			return;
		}
		
		SetEquipmentFlag(false);
		SetSoulStoneFlag(false);
		
		ShowViewType(ViewType.INFO);
		UpdateTabRoot();
		UpdateCharacterInfo();
		setCharacterInfo.SetExpUpButtonCheck();
		if( ManageMain.instance != null )
			ManageMain.instance.isSkillChangeTab = false;

		if (CommonData.ExchangeisinProgress)
		{
			CommonData.ExchangeisinProgress = false;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.EXCHANGE_BTNCLICK_GO));
			OnClickClose();
		}
	}

	/// <summary>
	/// Ends the skipped tutorial with the server text, then retries GotoInfoView.
	/// </summary>
	private void onSuccessSkipSkillChangeTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.SKILLCHANGE, text);
		GotoInfoView();
	}

	/// <summary>
	/// Sends the tutorial end with a skip flag; success comes back to
	/// onSuccessSkipSkillChangeTutorial.
	/// </summary>
	private void SkipSkillChangeTutorial()
	{
		var hash = new System.Collections.Hashtable();
		hash.Add("skip", true);
		FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.SKILLCHANGE, this.gameObject, "onSuccessSkipSkillChangeTutorial", hash);
	}

	/// <summary>
	/// Characters at default max level are refused; otherwise the cost for the current level is
	/// shown and OK calls SendRandomLevelUp.
	/// </summary>
	private void RunLevelUp()
	{
		if (data_.level >= CommonConst.DefaultMaxCharacterLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR12"));
		}
		else
		{
			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY7"), CommonData.GetRandomLevelUpCash(data_.level)), gameObject, "SendRandomLevelUp");
		}
	}

	[NGUIEventHandler]
	private void RunSell()
	{
		if (IsUsingCharacter() || IsUsingDeckCharacter())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR17"));
		}
		else if (IsGuildBattleDeckCharacter())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR71"));
		}
		else if (IsArenaDefenceDeckCharacter())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR136"));
		}
		else if (SharedData.IsInTeamPvP(data_.csn))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR169"));
		}
		else if (isCharacterSellWarningPopup())
		{
			string sellMessage = string.Empty;
			
			string danString = string.Empty;
			if (data_.isTrainingCharacter)
			{
				danString = CharTrainingDataManager.GetDanString(data_.character, data_.enchant_lv);
			}
			else
			{
				danString = string.Format("+{0}", data_.enchant_lv);
			}
			
			// The enchant part is shown only above 0, wrapped in an NGUI cyan color tag, using the
			// training dan string for training characters and "+n" for others.
			sellMessage = string.Format(Localization.Localize("LOBBY62"), CommonUtil.GetCharacterGradeName(data_.grade), data_.name, data_.enchant_lv > 0 ? "[00FFFF]" + danString + "[-] " : string.Empty, data_.price);
			PopupUI.instance.ShowOkCancel(sellMessage, gameObject, "CheckSellWarningPopup");
		}
		else
		{
			CheckSellWarningPopup();
		}
	}

	/// <summary>
	/// Warns for grade 6 or higher, for character ids from 3000 up to 3099 or from 3006 up to 3009,
	/// or for any enchant level above 0.
	/// </summary>
	private bool isCharacterSellWarningPopup()
	{
		return (data_.grade >= 6 || (3000 <= data_.character && 3100 > data_.character) || (3006 <= data_.character && 3010 > data_.character) || data_.enchant_lv > 0);
	}

	/// <summary>
	/// Last confirmation before the sell request; OK calls SendSellCharacter.
	/// </summary>
	private void CheckSellWarningPopup()
	{
		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY10"), data_.name, data_.price), gameObject, "SendSellCharacter");
	}

	private void RunCostume()
	{
		Hide();
	}

	/// <summary>각성</summary>
	[NGUIEventHandler]
	private void RunBreakLimit()
	{
		if (data_.IsArousalCharacter == 1) // 각성 대상캐릭이라면
		{
			OpenEnchantMode(EnchantMain.EnchantMode.ArousalLimitBreak);
		}
		else if (data_.IsArousalCharacter == 0)
		{
			if (!CheckPossibleBreakLimit(data_))
			{
				return;
			}
			
			if(isBeyondCharacter && data_.level >= CommonConst.BreakLimitBeyondCharacterLevel && data_.enchant_lv >= CommonConst.BreakLimitBeyondEnchantLevel)
				OpenEnchantMode(EnchantMain.EnchantMode.BreakLimit_Beyond);
			else
				OpenEnchantMode(EnchantMain.EnchantMode.BreakLimit);
		}
	}

	[NGUIEventHandler]
	private void RunFusion()
	{
		if (checkUsingCharacter(EnchantMain.EnchantMode.Fusion)) return;

		// 훈련소 캐릭터 장착중인 각인이 있는지 아닌지 확인.
		bool bEnchanted = false;
		if( data_ != null )
			bEnchanted = data_.IsCharacterEnchanted() || data_.IsEquipedAnyItem();


		bool isTraining = false;
		if( data_ != null )
			isTraining = data_.isTrainingCharacter;

		if (isTraining)
		{
			// 훈련 캐릭터 처리.
			if (bEnchanted)
			{
				PopupUI.instance.ShowOk(Localization.LocalizeStatic("FUSION11_static"));
				return;
			}
			PopupUI.instance.ShowOkCancelPivot(Localization.Localize("ENCHANT12"), gameObject, "DoFusion", string.Empty, UIWidget.Pivot.Left);
		}
		else
		{
			PopupUI.instance.ShowOkCancelPivot(Localization.Localize("ENCHANT11"), gameObject, "DoFusion", string.Empty, UIWidget.Pivot.Left);
		}
	}


	private void DoFusion()
	{
		OpenEnchantMode(EnchantMain.EnchantMode.Fusion);
	}

	/// <summary>
	/// True when the character sits in one of the three current team slots.
	/// </summary>
	private bool IsUsingCharacter()
  	{
		return data_.csn == FriendManager.instance.myData.csn || 
				data_.csn == FriendManager.instance.myData.slot2csn ||
				data_.csn == FriendManager.instance.myData.slot3csn;
	}

	/// <summary>
	/// True when any saved team deck holds the character in any of its three slots, or when
	/// ChanceLand has it registered.
	/// </summary>
	private bool IsUsingDeckCharacter()
	{
		for (int i = 0, size = FriendManager.instance.myData.teamDeck_list.Count; i < size; ++i)
		{
			var deck = FriendManager.instance.myData.teamDeck_list[i];
			if (deck != null)
			{
				if (data_.csn == deck.csn || data_.csn == deck.csn2 || data_.csn == deck.csn3)
					return true;
			}
		}

		if (ChanceLandDataManager.instance.IsRegistedCharacter(data_.csn))
		{
			return true;
		}
		else if (ChanceLandDataManager.instance.IsRegistedCharacter(data_.csn))
		{
			return true;
		}
		return false;
	}

	private bool IsGuildBattleDeckCharacter()
	{
		return GuildBattle.GuildBattleData.instance.IsUsingCharacter(data_);
	}

	private bool IsArenaDefenceDeckCharacter()
	{
		for (int i = 0, size = FriendManager.instance.myData.arenaCsnList.Count; i < size; ++i)
		{
			if (FriendManager.instance.myData.arenaCsnList[i] == data_.csn)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true after showing why the character cannot be used for a_mode. The arena and team
	/// PvP checks pick the fusion message for Fusion and share one message for every other mode.
	/// </summary>
	private bool checkUsingCharacter(EnchantMain.EnchantMode a_mode)
	{ 
		if (IsUsingCharacter() || IsUsingDeckCharacter())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR171"));
			return true;
		}
		
		if (GuildBattle.GuildBattleData.instance.IsUsingCharacter(data_))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR71"));
			return true;
		}
		
		if (IsArenaDefenceDeckCharacter())
		{
			string message = string.Empty;
			if (a_mode == EnchantMain.EnchantMode.Fusion)
			{
				message = Localization.Localize("ERROR138");
			}
			else if (a_mode == EnchantMain.EnchantMode.Mix)
			{
				message = Localization.Localize("ERROR137");
			}
			else
			{
				message = Localization.Localize("ERROR137");
			}
			
			PopupUI.instance.ShowOk(message);
			return true;
		}

		if (SharedData.IsInTeamPvP(data_.csn))
		{
			string message = string.Empty;
			if (a_mode == EnchantMain.EnchantMode.Fusion)
			{
				message = Localization.Localize("ERROR172");
			}
			else if (a_mode == EnchantMain.EnchantMode.Mix)
			{
				message = Localization.Localize("ERROR170");
			}
			else
			{
				message = Localization.Localize("ERROR170");
			}

			PopupUI.instance.ShowOk(message);
			return true;
		}

		return false;
	}

	/// <summary>
	/// The first failing check wins, so the order decides the error. A character below the enchant
	/// cap returns 10 even when it is also in a deck, which would otherwise give 8.
	/// </summary>
	private int IsMixableCharacter()
	{
		if (data_.enchant_lv < CommonConst.MaxEnchantLevel)
		{
			return 10;
		}
		
		if (IsUsingCharacter() || IsUsingDeckCharacter())
		{
			return 8;
		}
		
		if (IsGuildBattleDeckCharacter())
		{
			return 71;
		}
		
		if (IsArenaDefenceDeckCharacter())
		{
			return 137;
		}
		
		if (SharedData.IsInTeamPvP(data_.csn))
		{
			return 170;
		}
		
		if (data_.grade >= CommonConst.MaxCharacterGrade)
		{
			return 11;
		}

		if(SharedData.IsInBattleFieldDeck(data_.csn))
		{
			return 244;
		}

		if(SharedData.IsContainsBossRaidDeckCSN(data_.csn))
		{
			return 259;
		}

		return 0;
	}

	/// <summary>
	/// Converts GetBreakLimitError's result into its popup. Beyond errors on immortal characters
	/// get their text rewritten by ReplaceImmortalBeyondText, and only None returns true.
	/// </summary>
	private bool CheckPossibleBreakLimit(CharacterData characterData)
	{
		string message = string.Empty;
		BreakLimitError breakError = GetBreakLimitError(characterData);
		switch (breakError)
		{
		case BreakLimitError.LowGrade: // 티어
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR02"));
			return false;
		case BreakLimitError.LowLevel: // 만랩
		case BreakLimitError.LowEnchantLv: // 각인
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR06"));
			return false;
		case BreakLimitError.LowLevel_Beyond:
		case BreakLimitError.LowEnchantLv_Beyond:
			message =  Localization.Localize("BREAKLIMIT_BEYOND_ERROR02");
			if(characterData.isImmortalCharacter)
			{
				message = CommonUtil.ReplaceImmortalBeyondText(message);
			}
			PopupUI.instance.ShowOk(message);
			return false;
		case BreakLimitError.LowLevel_Immortal:
		case BreakLimitError.LowEnchantLv_Immortal:
			message =  Localization.Localize("BREAKLIMIT_BEYOND_ERROR04");
			PopupUI.instance.ShowOk(message);
			return false;
		case BreakLimitError.MaxBreakLimit: // 최대 돌파
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR03"));
			return false;
		case BreakLimitError.MaxBreakLimit_Beyond:
			message =  Localization.Localize("BREAKLIMIT_BEYOND_ERROR01");
			if(characterData.isImmortalCharacter)
			{
				message = CommonUtil.ReplaceImmortalBeyondText(message);
			}
			PopupUI.instance.ShowOk(message);
			return false;
		case BreakLimitError.MaxBreakLimit_Immortal:
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMIT_BEYOND_ERROR05"));
			return false;
		case BreakLimitError.TutorialNotUseImmortal: // 초월자
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR07"));
			return false;
		case BreakLimitError.TutorialNotUseOriental: // 고대
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR08"));
			return false;
		case BreakLimitError.TutorialNotUseDestruction: // 파멸
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR09"));
			return false;
		case BreakLimitError.TutorialNotUseDimentional: // 차원
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR10"));
			return false;
		case BreakLimitError.TutorialNotUseNature: // 자연
			PopupUI.instance.ShowOk(Localization.Localize("BREAKLIMITERROR11"));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks grade, level and enchant level first. At or above BreakLimitMaxLevel, beyond and
	/// immortal characters face their own level, enchant and max-level checks and pass on when they
	/// clear all three, while other classes stop at MaxBreakLimit. Every passing character then
	/// meets the tutorial check, where an uncleared break limit tutorial refuses the listed
	/// classes.
	/// </summary>
	public static BreakLimitError GetBreakLimitError(CharacterData cData)
	{
		if (cData.grade < CommonConst.MaxCharacterGrade)
		{
			return BreakLimitError.LowGrade;
		}
		else if (cData.level < CommonConst.BreakLimitLevel)
		{
			return BreakLimitError.LowLevel;
		}
		else if (cData.enchant_lv < CommonConst.BreakLimitEnchantLevel)
		{
			return BreakLimitError.LowEnchantLv;
		}
		else if (cData.maxLevel >= CommonConst.BreakLimitMaxLevel)
		{
			if(cData.isBeyondCharacter)
			{
				if (cData.level < CommonConst.BreakLimitBeyondCharacterLevel)
				{
					return BreakLimitError.LowLevel_Beyond;
				}
				if (cData.enchant_lv < CommonConst.BreakLimitBeyondEnchantLevel)
				{
					return BreakLimitError.LowEnchantLv_Beyond;
				}
				if (cData.maxLevel >= CommonConst.BreakLimitBeyondCharacterMaxLevel)
				{
					return BreakLimitError.MaxBreakLimit_Beyond;
				}
			}
			else if(cData.isImmortalCharacter)
			{
				if (cData.level < CommonConst.BreakLimitImmortalCharacterLevel)
				{
					return BreakLimitError.LowLevel_Immortal;
				}
				if (cData.enchant_lv < CommonConst.BreakLimitImmortalEnchantLevel)
				{
					return BreakLimitError.LowEnchantLv_Immortal;
				}
				if (cData.maxLevel >= CommonConst.BreakLimitImmortalCharacterMaxLevel)
				{
					return BreakLimitError.MaxBreakLimit_Immortal;
				}
			}
			else
			{
				return BreakLimitError.MaxBreakLimit;
			}
		}
		else if (cData.maxLevel >= CommonConst.BreakLimitImmortalCharacterMaxLevel)
		{
			if(cData.isImmortalCharacter)
				return BreakLimitError.MaxBreakLimit;
		}
		else if (cData.maxLevel >= CommonConst.BreakLimitMaxLevel)
		{
			return BreakLimitError.MaxBreakLimit;
		}
		
		CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(cData.character);
		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.BREAK_LIMIT_CHAR))
		{
			if (characterClass == CHARACTER_CLASS.IMMORTAL)
			{
				return BreakLimitError.TutorialNotUseImmortal;
			}
			else if (characterClass == CHARACTER_CLASS.ORIENTAL)
			{
				return BreakLimitError.TutorialNotUseOriental;
			}
			else if (characterClass == CHARACTER_CLASS.DESTRUCTION)
			{
				return BreakLimitError.TutorialNotUseDestruction;
			}
			else if (characterClass == CHARACTER_CLASS.DIMENTIONAL)
			{
				return BreakLimitError.TutorialNotUseDimentional;
			}
			else if (characterClass == CHARACTER_CLASS.NATURE)
			{
				return BreakLimitError.TutorialNotUseNature;
			}
		}

		return BreakLimitError.None;
	}

	/// <summary>
	/// Same cascade from raw values, without the immortal branch. The class used for the tutorial
	/// check is read from the static data_, so it needs a shown character.
	/// </summary>
	public static BreakLimitError GetBreakLimitError(int grade,int lv,int maxLv, int enchant, bool isBeyond)
	{
		if (grade < CommonConst.MaxCharacterGrade)
		{
			return BreakLimitError.LowGrade;
		}
		else if (lv < CommonConst.BreakLimitLevel)
		{
			return BreakLimitError.LowLevel;
		}
		else if (enchant < CommonConst.BreakLimitEnchantLevel)
		{
			return BreakLimitError.LowEnchantLv;
		}
		else if (maxLv >= CommonConst.BreakLimitMaxLevel && !isBeyond)
		{
			return BreakLimitError.MaxBreakLimit;
		}
		else if(maxLv >= CommonConst.BreakLimitMaxLevel && isBeyond)
		{
			if (lv < CommonConst.BreakLimitBeyondCharacterLevel)
			{
				return BreakLimitError.LowLevel_Beyond;
			}
			if (enchant < CommonConst.BreakLimitBeyondEnchantLevel)
			{
				return BreakLimitError.LowEnchantLv_Beyond;
			}
			if (maxLv >= CommonConst.BreakLimitBeyondCharacterMaxLevel && isBeyond)
			{
				return BreakLimitError.MaxBreakLimit_Beyond;
			}
		}
		
		CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(data_.character);
		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.BREAK_LIMIT_CHAR))
		{
			if (characterClass == CHARACTER_CLASS.IMMORTAL)
			{
				return BreakLimitError.TutorialNotUseImmortal;
			}
			else if (characterClass == CHARACTER_CLASS.ORIENTAL)
			{
				return BreakLimitError.TutorialNotUseOriental;
			}
			else if (characterClass == CHARACTER_CLASS.DESTRUCTION)
			{
				return BreakLimitError.TutorialNotUseDestruction;
			}
			else if (characterClass == CHARACTER_CLASS.DIMENTIONAL)
			{
				return BreakLimitError.TutorialNotUseDimentional;
			}
			else if (characterClass == CHARACTER_CLASS.NATURE)
			{
				return BreakLimitError.TutorialNotUseNature;
			}
		}
		
		return BreakLimitError.None;
	}

	/// <summary>
	/// Compares cash with the cost for the current level; too little offers the cash shop,
	/// otherwise it sends the level-up request with "LoadTitle" as the failure callback.
	/// </summary>
	private void SendRandomLevelUp()
	{
		if (FriendManager.instance.myData.cash < CommonData.GetRandomLevelUpCash(data_.level))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), this.gameObject, "MoveToCashShop");
		}
		else 
		{	
			string url = "levelupgacha?sid=" + FriendManager.instance.myData.sid;
			url += "&csn=" + data_.csn;
			WWWUtil.instance.Get(url, gameObject, "onSuccessLevelUp", "LoadTitle");
		}
	}

	/// <summary>
	/// Hands the server text to the level-up screen together with the current character.
	/// </summary>
	private void onSuccessLevelUp(string text)
	{
		MyLevelUpUI.instance.Show(data_, text);
	}

	private void SendSellCharacter()
	{
		string nurl = "sellcharacter?sid=" + FriendManager.instance.myData.sid;
		nurl += "&csn=" + data_.csn;

		WWWUtil.instance.Get(nurl, gameObject, "onSuccessSell", "onFailedSell");
	}

	/// <summary>
	/// The "csn" key looks up the sold character's grade and id, then removes it from
	/// FriendManager; without that key grade stays 1 and csn 0. Each del_*_isn key removes that
	/// item from the inventory. After parsing, UI listeners are told, the list is repositioned
	/// around the sold csn, the screen hides and the sale is reported.
	/// </summary>
	private void onSuccessSell(string text)
	{
		int sellGrade = 1;
		int sellCID = 0;
		long sellCSN = 0;
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read()) {
			if (JsonUtil.IsPropertyName(reader, "coin")) 
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt (reader);
			}
			else if (JsonUtil.IsPropertyName (reader, "csn")) 
			{
				sellCSN = JsonUtil.GetValueLong (reader);
				var sell = FriendManager.instance.GetMyCharacterData (sellCSN);
				sellGrade = sell.grade;
				sellCID = sell.character;
					FriendManager.instance.RemoveMyCharacter (sellCSN);
			}
			else if (JsonUtil.IsPropertyName(reader, "del_weapon_isn"))
			{
				FriendManager.instance.RemoveInventory (JsonUtil.GetValueLong (reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "del_armor_isn"))
			{
				FriendManager.instance.RemoveInventory (JsonUtil.GetValueLong (reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "del_necklace_isn"))
			{
				FriendManager.instance.RemoveInventory (JsonUtil.GetValueLong (reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "del_ring_isn"))
			{
				FriendManager.instance.RemoveInventory (JsonUtil.GetValueLong (reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "del_orb_isn"))
			{
				FriendManager.instance.RemoveInventory (JsonUtil.GetValueLong (reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "president"))
			{
				FriendManager.instance.ParsePresidentData(reader);
			}
		}
		reader.Close();
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability();
		CustomEventObj newEvent = new CustomEventObj(CustomEventObj.UI_SELL_REPOSITION_CHARACTERLIST);
		newEvent.arguments.Add("csn",sellCSN);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(newEvent);
		Hide();

		AudioManager.PlaySFX("sale");
		CyraVan.SellChar(sellCSN, sellGrade, sellCID);
	}

	/// <summary>
	/// The guild battle support reason is matched with Contains and all others with Equals; unknown
	/// reasons use ERROR4 with the "LoadTitle" callback.
	/// </summary>
	private void onFailedSell(string reason)
	{
		if (reason.Contains("is-guildbattle-support-character"))
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILDBATTLE29"));
		}
		else if (reason.Equals("character-in-party"))
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILDBATTLE40"));
		}
		else if (reason.Equals("locked-character"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR196"));
		}
		else if (reason.Equals("locked-soulstone"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR197"));
		}
		else if (reason.Equals("locked-item"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"));
		}
		else if (reason.Equals("character-in-capture-deck"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR17"));
		}
		else if (reason.Equals("character-in-raid-deck"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"));
		}
		else if (reason.Equals("character-in-party"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR236"));
		}
		else if (reason.Equals("character-in-arena-defense"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR237"));
		}
		else if (reason.Equals("character-in-pvp-deck"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR238"));
		}
		else if (reason.Equals("character-in-capture-deck"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR212"));
		}
		else if (reason.Equals("character-in-gb-deck"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR232"));
		}
		else if (reason.Equals("max-coin"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR256"));
		}
		else if (reason.Equals("stored-character"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"));
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), this.gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Sets ManageMain's info and equipment tab flags together, for when the Manage scene restores
	/// the screen.
	/// </summary>
	private void SetEquipmentFlag(bool bSet)
	{
		if (null != ManageMain.instance)
		{
			ManageMain.instance.isInfoOpen = bSet;
			ManageMain.instance.isEquipmentTabOpen = bSet;
		}
	}
	
	/// <summary>
	/// Same pairing for the soul stone tab.
	/// </summary>
	private void SetSoulStoneFlag(bool bSet)
	{
		if (null != ManageMain.instance)
		{
			ManageMain.instance.isInfoOpen = bSet;
			ManageMain.instance.isSoulStoneTabOpen = bSet;
		}
	}

	#region beyond decompose popup
	/// <summary>
	/// The first matching usage reason is wrapped in the BEYOND_DECOMPOSE12 message and shown.
	/// Otherwise the screen hides, the decompose popup opens, and it gets FriendManager's copy of
	/// the character; if that copy is missing, the popup stays open without data.
	/// </summary>
	[NGUIEventHandler]
	private void BeyondDecompose()
	{
		// 초월 분해 조건
		string using_message = string.Empty;

		if (IsUsingCharacter() || IsUsingDeckCharacter())
		{
			using_message = Localization.Localize("BEYOND_DECOMPOSE13");
		}
		else if (IsGuildBattleDeckCharacter())
		{
			using_message = Localization.Localize("BEYOND_DECOMPOSE14");
		}
		else if (IsArenaDefenceDeckCharacter())
		{
			using_message = Localization.Localize("BEYOND_DECOMPOSE16");
		}
		else if (SharedData.IsInTeamPvP(data_.csn))
		{
			using_message = Localization.Localize("BEYOND_DECOMPOSE15");
		}

		if(!string.IsNullOrEmpty(using_message))
		{
			string message =  string.Format(Localization.Localize("BEYOND_DECOMPOSE12"), using_message);

			PopupUI.instance.ShowOk(message);
		}
		else
		{
			Hide();
			beyondDecompose.instance.OnShow();

			var myData = FriendManager.instance.GetMyCharacterData(this.csn);
			if (myData == null) return;

			beyondDecompose.instance.SetData(myData);
		}
	}
	#endregion

	/// <summary>
	/// Ignores responses for another character; otherwise it stores the lock state, shows the
	/// notice and updates the toggle.
	/// </summary>
	private void SetCharacterLockState(long csn, bool locked)
	{
		if (data_.csn != csn)
			return;

		data_.locked = locked;
		ShowLockStateNotice(locked);
		UpdateLockStateUI();
	}

	/// <summary>
	/// The tween is reset before it plays, so repeated toggles restart the fade.
	/// </summary>
	private void ShowLockStateNotice(bool locked)
	{
		_gameObjLockStateNotice.SetActive(true);
		var noticeLabel = _gameObjLockStateNotice.GetComponentInChildren<UILabel>();
		if (noticeLabel != null)
		{
			noticeLabel.text = Localization.instance.Get(locked ? "CHARACTER_LOCK01" : "CHARACTER_LOCK02");
		}
		TweenAlpha tweenAlpha = _gameObjLockStateNotice.GetComponent<TweenAlpha>();
		if (tweenAlpha != null)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
	}
	
	[NGUIEventHandler]
	private void HideLockStateNotice()
	{
		_gameObjLockStateNotice.SetActive(false);
	}

	/// <summary>
	/// Sprite 1 means locked and 0 means unlocked.
	/// </summary>
	private void UpdateLockStateUI()
	{
		if (_toggleSprite != null)
		{
			_toggleSprite.ChangeSprite(data_.locked ? 1 : 0);
		}
	}

	[NGUIEventHandler]
	private void OnClickLockCharacter()
	{
		SendUpdateCharacterLock();
	}

	/// <summary>
	/// lock_yn asks for the opposite of the current state, 1 when unlocked and 0 when locked.
	/// data_.locked changes only when the server answers.
	/// </summary>
	private void SendUpdateCharacterLock()
	{
		var sb = new System.Text.StringBuilder(50);
		sb.Append("updatecharacterlock?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&csn=").Append(data_.csn);
		sb.Append("&lock_yn=").Append(data_.locked == true ? 0 : 1);

		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessUpdateCharacterLock", "onFailedUpdateCharacterLock");
	}

	/// <summary>
	/// A response without lock_yn leaves isLock false, which reads as unlocked. The new state is
	/// applied here and then broadcast with the csn.
	/// </summary>
	private void onSuccessUpdateCharacterLock(string data)
	{
		long csn = 0;
		bool isLock = false;
		{
			LitJson.JsonReader reader = new LitJson.JsonReader(data);
			while (reader.Read())
			{
				if(JsonUtil.IsPropertyToken(reader))
				{
					if (JsonUtil.IsPropertyName(reader, "csn"))
					{
						csn = JsonUtil.GetValueLong(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
					{
						isLock = JsonUtil.GetValueBoolean(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_list"))
					{
						MissionManager.UpdateMissionList(reader);
					}
				}
			}
		}

		SetCharacterLockState(csn, isLock);
		
		Monster.EventManager.SendEvent(GlobalEvents.UI_Update_CharacterLockState, true, csn, isLock);
	}

	/// <summary>
	/// invalid-request is ignored silently; other reasons show a popup with the "LoadTitle"
	/// callback, unknown ones as the raw text.
	/// </summary>
	private void onFailedUpdateCharacterLock(string reason)
	{
		if ("invalid-request" == reason)
		{
		}
		else if ("stored-character" == reason)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), gameObject, "LoadTitle");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Only PvP class mode in the Ready scene has banned characters; it returns true after showing
	/// the popup.
	/// </summary>
	private bool CheckBanSelectCharacter()
	{
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP &&
			SharedData.pvpMode == PVP_Mode.Class)
		{
			if (CommonUtil.IsBanCharacterPvPCharacter(data_.character))
			{
				PopupUI.instance.ShowOk(Localization.Localize("TEAM_PVP_TOOLTIP6"));
				return true;
			}
		}

		return false;
	}
	 
	#region 아리나 재화
	[NGUIEventHandler]
	private void OnClickGotoAblityScene()
	{
		ManageMain.instance.isInfoOpen = true;
		ManageMain.instance.isShowSelectedCharacter = true;
		Hide();

		LobbySceneBase.instance.SwitchScene(LobbyScene.AbliltyToHold, false, -1, () => {
			Monster.EventManager.SendEvent(GlobalEvents.UI_ABLILTYTOHOLD_CHARACTER_INFO, true, data_);
		});
	}
	#endregion

	#region 공격력 방어력 정보보기 
	[NGUIEventHandler]
    private void ShowAttackInfoPopup()
    {
		CharacterDetailInfomationPopup.Show("CHARACTERINFO_ATTACK_TITLE", "CHARACTERINFO_ATTACK_TOOLTIP");
	}

	[NGUIEventHandler]
	private void ShowDefenseInfoPopup()
	{
		CharacterDetailInfomationPopup.Show("CHARACTERINFO_DEFENCE_TITLE", "CHARACTERINFO_DEFENCE_TOOLTIP");
	}
	#endregion
}
