/*
 * A lobby list slot for one of the player's own characters. SetData stores a CharacterData, works
 * out the ban flag, moves the slot onto its parent's layer and shows it, and then UpdateUI draws
 * it. Refresh chooses the label, selection, max-level and new markers according to which
 * LobbyScene is current and, in Ready, which game mode is active. OnClick uses the same scene
 * checks to route a tap. In Storage it toggles membership in StorageMain's selection lists and
 * checks capacity; elsewhere it hands the character to the scene's manager. Slots keep each other
 * in step through shared events: a selecting slot broadcasts UI_RESET_SELECTIONOBJECT so every
 * slot hides its selection marker first.
 */
using System.Collections.Generic;
using UnityEngine;
using WWWPacket;

[AddComponentMenu("Script/UI/newLobby/manage/Character/MyCharacterSlot")]
public class MyCharacterSlot : CharacterSlotBase, Monster.IEventListener
{
	public UISprite newSprite;

	public UISprite maxLvSprite;

	public GameObject selectedObject;

	/// <summary>
	/// Selection highlight used by the PvP team and ChanceLand screens, as opposed to
	/// selectedObject, which marks storage or enchant picks.
	/// </summary>
	public GameObject _selectionObject;

	[HideInInspector]
	public bool isInit_;

	public GameObject participantobject;

	private UISprite labelSprite_;

	public UISlider hpSlider;

	public GameObject deadText;

	public BanTypeObject banTypeObject;

	private static readonly string LABEL_USING = "ico_enter";

	private static readonly string LABEL_USING_OTHER_DECK = "ico_enter2";

	private static readonly string LABEL_SELECTED = "ico_select";

	private CharacterSlotBase.OnClickListener m_onClickListener;

	/// <summary>
	/// Set only through the SetData overloads. It drives the label in the GrandArena scene.
	/// </summary>
	private bool _isUsing;

	/// <summary>
	/// When set, Refresh restyles usedStateSpr through CommonUtil before choosing labels.
	/// </summary>
	private bool isUpdateSlotState_;

	/// <summary>
	/// Only ChanceLand clicks read this. It decides whether tapping the slot moves the selection
	/// highlight onto it.
	/// </summary>
	private bool mUseSelectObject;

	/// <summary>
	/// Ban state shown by _banObject and checked in PvP clicks. SetData recomputes it from the
	/// guild raid ban list unless the PvP overload supplies it.
	/// </summary>
	protected bool _isBan;

	public void EnableObjectCancel()
	{
		if (this.selectedObject != null)
		{
			this.selectedObject.SetActive(false);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The slot starts hidden. SetData activates it once there is data to draw.
		base.gameObject.SetActive(false);
		this.InitializeUI();
	}

	/// <summary>
	/// Hides every optional marker so that each refresh starts from a blank slot. Markers such as
	/// banTypeObject are only ever switched on later, so this reset is what turns them off again.
	/// </summary>
	private void InitializeUI()
	{
		if (this.newSprite != null)
		{
			this.newSprite.gameObject.SetActive(false);
		}
		if (this.maxLvSprite != null)
		{
			this.maxLvSprite.gameObject.SetActive(false);
		}
		if (this.usedStateSpr != null)
		{
			this.usedStateSpr.gameObject.SetActive(false);
		}
		if (this.selectedObject != null)
		{
			this.selectedObject.SetActive(false);
		}
		if (this._selectionObject != null)
		{
			this._selectionObject.SetActive(false);
		}
		if (this.deadText != null)
		{
			this.deadText.SetActive(false);
		}
		if (this.banTypeObject != null)
		{
			this.banTypeObject.SetActive(false);
		}
		this.SetPriticipant();
	}

	private void Start()
	{
		// These listeners are called by method name, so renaming UpdateLevel or
		// ResetSelectionObject would silently stop their events from arriving.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_RANDOM_LEVELUP, base.gameObject, "UpdateLevel");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_RESET_SELECTIONOBJECT, base.gameObject, "ResetSelectionObject");
		// Monster.EventManager calls OnChangeLockState by name, passing a csn and a lock flag.
		Monster.EventManager.AddEventListener(GlobalEvents.UI_Update_CharacterLockState, this, "OnChangeLockState");
	}

	private void OnEnable()
	{
		// Unity can enable the slot before SetData has run. Without data there is nothing to draw.
		if (this.mData == null)
		{
			return;
		}
		this.InitializeUI();
		this.Refresh();
		this.UpdateUI();
	}

	private void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
		// The manager is touched only if it still exists, since it may already be gone when the
		// scene is torn down.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_RESET_SELECTIONOBJECT, base.gameObject);
		}
	}

	/// <summary>
	/// Chooses the label sprite and markers for the current scene. Scenes not matched here fall
	/// through to RefreshInScene, which handles the Ready screens and the default case.
	/// </summary>
	private void Refresh()
	{
		if (this.isUpdateSlotState_ && this.usedStateSpr != null)
		{
			CommonUtil.SetUsedCharSlotState(ref this.mData, this.usedStateSpr, false);
		}
		// The label's UISprite is looked up once and cached for SetLabelSprite.
		if (null == this.labelSprite_ && this.labelObject != null)
		{
			this.labelSprite_ = this.labelObject.GetComponent<UISprite>();
		}
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Enchant))
		{
			this.RefreshInSceneEnchant();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Raid))
		{
			// In Raid the "in use" label appears only on the player's main character, which is
			// myData.csn.
			this.SetLabelSprite(MyCharacterSlot.LABEL_USING, FriendManager.instance.myData.csn == this.mData.csn);
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena))
		{
			this.SetLabelSprite(MyCharacterSlot.LABEL_USING, this._isUsing);
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			this.SetLabelSprite(MyCharacterSlot.LABEL_USING, this.IsUsingCharacter());
			this.maxLvSprite.gameObject.SetActive(false);
			this.newSprite.gameObject.SetActive(false);
		}
		else
		{
			this.RefreshInScene();
		}
	}

	private void RefreshInScene()
	{
		// Main-stream PvP labels deck members with a team icon chosen by pvpGrade. Any grade other
		// than the three tabs keeps the TEAM1 icon.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.MainStream)
		{
			if (AbstractPopupUI<PVPTeamManager>.IsCreated())
			{
				// GetDeckSlotIndexByCharacterCSN is read here as returning a negative index when
				// the character is not in the deck.
				bool isInDeck = 0 <= AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetDeckSlotIndexByCharacterCSN(this.mData.csn);
				string spriteName = SpriteDefine._SPRITE_ID_ICO_ENTER_TEAM1;
				if (this.mData.pvpGrade == E_PVPTAB.E_PT_TAB1)
				{
					spriteName = SpriteDefine._SPRITE_ID_ICO_ENTER_TEAM1;
				}
				else if (this.mData.pvpGrade == E_PVPTAB.E_PT_TAB2)
				{
					spriteName = SpriteDefine._SPRITE_ID_ICO_ENTER_TEAM2;
				}
				else if (this.mData.pvpGrade == E_PVPTAB.E_PT_TAB3)
				{
					spriteName = SpriteDefine._SPRITE_ID_ICO_ENTER_TEAM3;
				}
				this.SetLabelSprite(spriteName, isInDeck);
				if (this._selectionObject != null)
				{
					// The highlight follows the team manager's current pick, so a slot rebuilt
					// after scrolling still shows it.
					this._selectionObject.SetActive(AbstractPopupUI<PVPTeamManager>.instance.selectedCsn == this.mData.csn);
				}
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			if (AbstractPopupUI<PVPTeamManager>.IsCreated())
			{
				bool isInDeck = 0 <= AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetDeckSlotIndexByCharacterCSN(this.mData.csn);
				this.SetLabelSprite(SpriteDefine._SPRITE_ID_ICO_ENTER_TEAM1, isInDeck);
				if (this._selectionObject != null)
				{
					this._selectionObject.SetActive(AbstractPopupUI<PVPTeamManager>.instance.selectedCsn == this.mData.csn);
				}
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.ChanceLand) || SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
		{
			if (AbstractPopupUI<PopupSetChanceLandTeam>.IsCreated())
			{
				DeckInfo battleDeckInfo = ChanceLandDataManager.instance.GetBattleDeckInfo();
				if (battleDeckInfo != null)
				{
					// In ChanceLand the highlight marks membership of the battle deck rather than
					// the last tapped slot.
					this._selectionObject.SetActive(battleDeckInfo.IsContainDeckCharacter(this.mData.csn));
				}
			}
		}
		else
		{
			// The label has a priority order. Being in one of the three main slots wins and shows
			// LABEL_USING. Otherwise membership of any saved team deck shows
			// LABEL_USING_OTHER_DECK. Otherwise the label is hidden.
			bool isInUse = this.IsUsingCharacter();
			if (this.IsUsingCharacter())
			{
				this.SetLabelSprite(MyCharacterSlot.LABEL_USING, isInUse);
			}
			else if (this.IsUsingDeckCharacter())
			{
				this.SetLabelSprite(MyCharacterSlot.LABEL_USING_OTHER_DECK, true);
			}
			else
			{
				this.SetLabelSprite(MyCharacterSlot.LABEL_USING, false);
			}
			if (this.maxLvSprite != null)
			{
				this.maxLvSprite.gameObject.SetActive(CharacterDataManager.IsHistoryMaxLv(this.mData.character));
			}
			if (this.newSprite != null)
			{
				bool hasNewAbility = CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability(this.mData.csn);
				// The new badge stays on while the character itself is new or while it has an
				// ability still flagged as new.
				this.newSprite.gameObject.SetActive(this.mData.isNew || hasNewAbility);
			}
		}
		// These three run for every branch above, including the PvP and ChanceLand ones.
		this.CheckCharacterHPUI();
		this.CheckCharacterBanUI();
		this.RefreshSelectedObject();
	}

	/// <summary>
	/// In Storage a slot counts as picked when its csn is in either selection list: owned
	/// characters going into storage, or stored ones coming out.
	/// </summary>
	private void RefreshSelectedObject()
	{
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Storage))
		{
			if (StorageMain.instance.m_selectCharacter_My.FindIndex((long x) => x == this.mData.csn) != -1 || StorageMain.instance.m_selectCharacter_Storage.FindIndex((long x) => x == this.mData.csn) != -1)
			{
				if (this.selectedObject != null)
				{
					this.selectedObject.SetActive(true);
				}
			}
			else if (this.selectedObject != null)
			{
				this.selectedObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Some enchant modes treat the list as a pool of picks: point sale, beyond enchant, evolve,
	/// the limit breaks and arousal break. In those modes selectedObject shows whether this
	/// character sits in the slot collection that matches the mode, and the label stays hidden. In
	/// every other mode the label marks the character loaded as the enchant source.
	/// </summary>
	private void RefreshInSceneEnchant()
	{
		bool isSelected;
		if (EnchantMain.instance.mode == EnchantMain.EnchantMode.PointSale || EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondCharacterEnchant || EnchantMain.instance.mode == EnchantMain.EnchantMode.CharacterEvolve || EnchantMain.instance.mode == EnchantMain.EnchantMode.BreakLimit || EnchantMain.instance.mode == EnchantMain.EnchantMode.BreakLimit_Beyond || EnchantMain.instance.mode == EnchantMain.EnchantMode.ArousalLimitBreak)
		{
			if (EnchantMain.instance.mode == EnchantMain.EnchantMode.CharacterEvolve)
			{
				isSelected = EnchantMain.instance.evolveSlot.IsContain(this.mData.csn);
			}
			else if (EnchantMain.instance.mode == EnchantMain.EnchantMode.BreakLimit || EnchantMain.instance.mode == EnchantMain.EnchantMode.BreakLimit_Beyond || EnchantMain.instance.mode == EnchantMain.EnchantMode.ArousalLimitBreak)
			{
				isSelected = EnchantMain.instance.breakLimitBeyondSlot.IsContain(this.mData.csn);
			}
			else
			{
				isSelected = EnchantMain.instance.enchantCharInfo.IsContain(this.mData.csn);
			}
			if (this.selectedObject != null)
			{
				this.selectedObject.SetActive(isSelected);
			}
			this.SetLabelSprite(MyCharacterSlot.LABEL_SELECTED, false);
		}
		else
		{
			isSelected = (EnchantMain.instance.sourceSlot.data != null && EnchantMain.instance.sourceSlot.data.csn == this.mData.csn);
			if (isSelected)
			{
				this.SetLabelSprite(MyCharacterSlot.LABEL_SELECTED, isSelected);
			}
			else
			{
				this.SetLabelSprite(MyCharacterSlot.LABEL_SELECTED, false);
			}
		}
		if (this.maxLvSprite != null)
		{
			this.maxLvSprite.gameObject.SetActive(CharacterDataManager.IsHistoryMaxLv(this.mData.character));
		}
		if (this.newSprite != null)
		{
			// The new badge is never shown on the enchant screen.
			this.newSprite.gameObject.SetActive(false);
		}
		if (this.usedStateSpr != null)
		{
			CommonUtil.SetUsedCharSlotState(ref this.mData, this.usedStateSpr, false);
		}
	}

	/// <summary>
	/// The sprite name is applied even when activate is false, so a label that is hidden keeps the
	/// last icon chosen. MakePixelPerfect resizes the sprite to that icon's own dimensions.
	/// </summary>
	private void SetLabelSprite(string spriteName, bool activate)
	{
		if (null != this.labelSprite_)
		{
			this.labelSprite_.spriteName = spriteName;
			this.labelSprite_.MakePixelPerfect();
		}
		if (this.labelObject != null)
		{
			this.labelObject.SetActive(activate);
		}
	}

	private void UpdateLevel(CustomEventObj evt)
	{
		// The event's "csn" argument must be a boxed long for this unboxing cast to succeed.
		if ((long)evt.arguments["csn"] == this.mData.csn)
		{
			this.isInit_ = false;
			this.UpdateUI();
		}
	}

	public override void SetData(CharacterData data)
	{
		this.isInit_ = false;
		this.mData = data;
		this._isBan = this.IsBanCharacter(data);
		// The slot moves onto the parent's layer so that it renders with the rest of its list.
		// This needs a parent transform.
		CommonUtil.ChangeLayer(base.gameObject, base.gameObject.transform.parent.gameObject.layer);
		// If the slot was inactive, enabling it can run OnEnable, which already performs a full
		// UpdateUI with the new data.
		base.gameObject.SetActive(true);
		this.UpdateUI();
	}

	/// <summary>
	/// isUsing and isUpdateSlotState must be stored before the inner SetData, because the redraw it
	/// triggers reads them.
	/// </summary>
	public void SetData(CharacterData mData, bool bUpdate, bool isUsing = false, bool isUpdateSlotState = false)
	{
		this._isUsing = isUsing;
		this.isUpdateSlotState_ = isUpdateSlotState;
		this.SetData(mData);
		if (bUpdate)
		{
			this.UpdateUI();
		}
	}

	public void SetData(CharacterSlotData data)
	{
		this.SetData(data.data, true, data.isUsing, data.isUpdateSlotState);
		this.SetUseSelectObject(data.isUseSelectObject);
		this.SetClickListener(data.onClickListener);
	}

	public void SetData(CharacterSlotDataForPVP data)
	{
		// The inner SetData recomputes _isBan from the guild raid list. The supplied value is
		// therefore applied again afterwards, and the slot is redrawn with isInit_ cleared.
		this._isBan = data.isBan;
		this.SetData(data.data, true, data.isUsing, data.isUpdateSlotState);
		this._isBan = data.isBan;
		this.isInit_ = false;
		this.UpdateUI();
		this.SetClickListener(data.onClickListener);
	}

	private void OnVisible(bool visible)
	{
		if (visible)
		{
			this.UpdateUI();
		}
	}

	/// <summary>
	/// The base class draws the shared parts of the slot between this class's own refresh and its
	/// ban, participant and HP markers.
	/// </summary>
	protected override void UpdateUI()
	{
		if (this.isInit_)
		{
			return;
		}
		this.InitializeUI();
		this.Refresh();
		base.UpdateUI();
		if (this._banObject != null)
		{
			this._banObject.SetActive(this._isBan);
		}
		// isInit_ is set before the participant step, so the work below never undoes the guard.
		this.isInit_ = true;
		if (this.participantobject != null)
		{
			this.participantobject.SetActive(false);
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				// In Manage the participant flag is recomputed and written back into mData, unless
				// CommonConst.IsParticipant_Char is set. In ChanceLand the stored flag is shown as
				// it is.
				if (!CommonConst.IsParticipant_Char)
				{
					this.mData.participant = CommonUtil.CheckUsingCharacter(this.mData);
					this.participantobject.SetActive(this.mData.participant);
				}
			}
			else if (LobbySceneBase.IsCurrentScene(LobbyScene.ChanceLand) || (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.CHANCELAND))
			{
				this.participantobject.SetActive(this.mData.participant);
			}
		}
		this.CheckCharacterHPUI();
	}

	/// <summary>
	/// A character is in use when its csn fills one of the three main slots. In UserInfo the answer
	/// comes from that screen's own slot lookup, where 0 means unused.
	/// </summary>
	private bool IsUsingCharacter()
	{
		if (!LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			return this.mData.csn == FriendManager.instance.myData.csn || this.mData.csn == FriendManager.instance.myData.slot2csn || this.mData.csn == FriendManager.instance.myData.slot3csn;
		}
		return UserInfoMain.instance.GetUsingSlot(this.mData.csn) != 0;
	}

	/// <summary>
	/// Scans every saved team deck and stops at the first one that holds this csn in any of its
	/// three positions. An empty deck list gives false.
	/// </summary>
	private bool IsUsingDeckCharacter()
	{
		if (!LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			foreach (TeamDeckData current in FriendManager.instance.myData.teamDeck_list)
			{
				if (this.mData.csn == current.csn || this.mData.csn == current.csn2 || this.mData.csn == current.csn3)
				{
					return true;
				}
			}
			return false;
		}
		return UserInfoMain.instance.GetUsingSlot(this.mData.csn) != 0;
	}

	private bool IsDisabledCharacter()
	{
		return false;
	}

	public void OnClick()
	{
		// A visible used-state sprite blocks all interaction with the slot.
		if (this.usedStateSpr != null && this.usedStateSpr.gameObject.activeInHierarchy)
		{
			return;
		}
		// While a message is open, only the click listener runs. The new flag and the scene
		// handling are skipped.
		if (LobbyMainNew.instance != null && LobbyMainNew.instance.IsOpenMessage())
		{
			if (this.m_onClickListener != null)
			{
				this.m_onClickListener(this.mData);
			}
			return;
		}
		// Opening the slot clears the character's new flag, but the badge stays if an ability is
		// still new.
		this.mData.isNew = false;
		bool hasNewAbility = CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability(this.mData.csn);
		if (this.newSprite != null)
		{
			this.newSprite.gameObject.SetActive(hasNewAbility);
		}
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.MainStream)
		{
			// Every slot first hides its highlight through ResetSelectionObject, and then this
			// slot shows its own.
			CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
			if (!this._isBan)
			{
				if (this._selectionObject != null)
				{
					this._selectionObject.SetActive(true);
				}
			}
			else
			{
				// A banned character cannot be picked. The pending team selection is cancelled,
				// and the click listener is not called.
				TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP6"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
				if (AbstractPopupUI<PVPTeamManager>.IsShow())
				{
					AbstractPopupUI<PVPTeamManager>.instance.CancelCharacterSelect();
				}
				return;
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			CustomEventObj evt2 = new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt2);
			if (!this._isBan)
			{
				if (this._selectionObject != null)
				{
					this._selectionObject.SetActive(true);
				}
			}
			else
			{
				TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP6"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
				if (AbstractPopupUI<PVPTeamManager>.IsShow())
				{
					AbstractPopupUI<PVPTeamManager>.instance.CancelCharacterSelect();
				}
				return;
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Storage))
		{
			if (this.selectedObject != null)
			{
				// Tapping toggles the pick. Deselecting removes the csn from whichever list
				// matches where the character lives: the owned list is checked first, then
				// storage.
				if (this.selectedObject.activeSelf)
				{
					this.selectedObject.SetActive(false);
					bool isOwned = false;
					bool isStored = false;
					for (int i = 0; i < FriendManager.instance.myData.character_list.Count; i++)
					{
						if (this.mData.csn == FriendManager.instance.myData.character_list[i].csn)
						{
							isOwned = true;
						}
					}
					for (int j = 0; j < StorageMain.instance.storageChar_list.Count; j++)
					{
						if (this.mData.csn == StorageMain.instance.storageChar_list[j].csn)
						{
							isStored = true;
						}
					}
					if (isOwned)
					{
						StorageMain.instance.m_selectCharacter_My.Remove(this.mData.csn);
						Debug.Log("InMy" + this.mData.csn);
					}
					else if (isStored)
					{
						StorageMain.instance.m_selectCharacter_Storage.Remove(this.mData.csn);
						Debug.Log("InMy" + this.mData.csn);
					}
				}
				else if (!this.selectedObject.activeSelf)
				{
					bool isOwned = false;
					bool isStored = false;
					for (int k = 0; k < FriendManager.instance.myData.character_list.Count; k++)
					{
						if (this.mData.csn == FriendManager.instance.myData.character_list[k].csn)
						{
							isOwned = true;
						}
					}
					for (int l = 0; l < StorageMain.instance.storageChar_list.Count; l++)
					{
						if (this.mData.csn == StorageMain.instance.storageChar_list[l].csn)
						{
							isStored = true;
						}
					}
					if (isOwned)
					{
						// Moving owned characters in must still fit the storage capacity. For
						// example, with charStoreSlot at 10, 8 characters stored and 2 already
						// picked, 2 + 8 = 10 reaches the limit, so a tooltip appears and nothing
						// is added.
						if (StorageMain.instance.m_selectCharacter_My.Count + StorageMain.instance.storageChar_list.Count >= FriendManager.instance.myData.charStoreSlot)
						{
							TooltipUI.Show(Localization.Localize("STORAGE_TOOLTIP2"), string.Empty, base.transform.position.x, base.transform.position.y, 0f, TextAnchor.UpperRight, 0f, true, true, null);
						}
						else
						{
							this.selectedObject.SetActive(true);
							StorageMain.instance.m_selectCharacter_My.Add(this.mData.csn);
						}
					}
					else if (isStored)
					{
						// Moving characters out is limited by inventory size: picks already made
						// plus characters owned must stay below total_inventory_character.
						if (StorageMain.instance.m_selectCharacter_Storage.Count + FriendManager.instance.myData.character_list.Count >= FriendManager.instance.myData.total_inventory_character)
						{
							TooltipUI.Show(Localization.Localize("STORAGE_TOOLTIP1"), string.Empty, base.transform.position.x, base.transform.position.y, 0f, TextAnchor.UpperLeft, 0f, true, true, null);
						}
						else
						{
							this.selectedObject.SetActive(true);
							StorageMain.instance.m_selectCharacter_Storage.Add(this.mData.csn);
						}
					}
				}
				// The cost update is dispatched after every storage tap, including one blocked by
				// a capacity tooltip.
				CustomEventObj evt3 = new CustomEventObj(CustomEventObj.UI_COSTUPDATE);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt3);
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			if (null != ManageMain.instance)
			{
				// The search-popup flag is read before CloseSearchPopup, so the character list
				// refreshes only when the tap came from the search popup.
				if (SharedData.isCharacterSearchPopup)
				{
					ManageMain.instance.isShowSelectedCharacter = true;
				}
				else
				{
					ManageMain.instance.isShowSelectedCharacter = false;
				}
				ManageMain.instance.SetInfoCharacterCSN(this.mData.csn, true);
				ManageMain.instance.CloseSearchPopup();
				ManageMain.instance.CloseTrainingPopup();
				if (ManageMain.instance.isShowSelectedCharacter)
				{
					GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.REFRESH_CHARACTER_LIST_FROM_SEARCH));
				}
			}
			CharacterInfoManage.instance.ShowCharacterInfo(this.mData, CharacterInfoManage.AccessType.None, null);
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			if (null != UserInfoMain.instance)
			{
				UserCharacterInfoPopup.Show(this.mData, UserInfoMain.instance.guildApplyData, 0L);
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Enchant))
		{
			CustomEventObj customEventObj = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER);
			customEventObj.arguments.Add("data", this.mData);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(customEventObj);
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena))
		{
			// The trailing true is passed along with the character to the GrandArena slot handler.
			Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, new object[]
			{
				this.mData,
				true
			});
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.ChanceLand) && this.mUseSelectObject)
		{
			CustomEventObj evt4 = new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt4);
			if (this._selectionObject != null)
			{
				this._selectionObject.SetActive(true);
			}
		}
		// Reached by every branch that does not return early, so listeners hear ordinary taps in
		// all scenes.
		this.ExcuteClickListener();
	}

	public void SetUseSelectObject(bool use)
	{
		this.mUseSelectObject = use;
	}

	public void SetClickListener(CharacterSlotBase.OnClickListener listener)
	{
		this.m_onClickListener = listener;
	}

	/// <summary>
	/// Called by name for UI_RESET_SELECTIONOBJECT, which any selecting slot broadcasts to clear
	/// the highlight on the others.
	/// </summary>
	public void ResetSelectionObject()
	{
		if (this._selectionObject != null)
		{
			this._selectionObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each slot receives every lock change and reacts only when the csn matches its own character.
	/// </summary>
	private void OnChangeLockState(long csn, bool locked)
	{
		if (this.mData.csn == csn && this._spriteLocker != null)
		{
			this._spriteLocker.SetActive(locked);
		}
	}

	/// <summary>
	/// Hidden first, so a slot with no data never shows a leftover participant marker.
	/// </summary>
	public void SetPriticipant()
	{
		if (this.participantobject != null)
		{
			this.participantobject.SetActive(false);
			if (this.mData != null)
			{
				this.participantobject.SetActive(this.mData.participant);
			}
		}
	}

	private void ExcuteClickListener()
	{
		if (this.m_onClickListener != null)
		{
			this.m_onClickListener(this.mData);
		}
	}

	private void CheckCharacterHPUI()
	{
		if (this.mData == null)
		{
			return;
		}
		if (LobbySceneBase.IsCurrentScene(LobbyScene.ChanceLand) || SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
		{
			ChanceLandCharacterData chanceLandCharacterData = ChanceLandDataManager.instance.GetChanceLandCharacterData(this.mData.csn);
			if (chanceLandCharacterData == null)
			{
				return;
			}
			if (this.hpSlider != null)
			{
				// hp is scaled into the slider's 0 to 1 range. For example, an hp of 75 becomes
				// 0.75 and 100 becomes a full bar.
				this.hpSlider.value = (float)chanceLandCharacterData.hp * 0.01f;
			}
			if (this.deadText != null)
			{
				this.deadText.SetActive(chanceLandCharacterData.isDead);
			}
			// A dead character's portrait is grayed out as well as labelled.
			CommonUtil.SetGrayScaleTextue(this._texture, chanceLandCharacterData.isDead);
			SharedData.isManageClear[0] = true;
		}
	}

	/// <summary>
	/// Only switches the ban icon on. InitializeUI hides it before each redraw, so a condition that
	/// has been lifted clears on the next refresh.
	/// </summary>
	private void CheckCharacterBanUI()
	{
		if (this.mData == null)
		{
			return;
		}
		CharacterBanCondition characterBanCondition = null;
		if (AbstractPopupUI<PopupSetChanceLandTeam>.IsCreated())
		{
			characterBanCondition = ChanceLandDataManager.instance.GetCharacterBanCondition(this.mData);
			if (characterBanCondition != null && !characterBanCondition.spriteIconName.IsNullOrEmpty())
			{
				this.banTypeObject.SetIconSprite(characterBanCondition.spriteIconName);
				this.banTypeObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// A character counts as banned only for guild raids entered from the Ready scene, and only
	/// when its character type appears in the raid's ban list. A null or empty list bans nothing.
	/// </summary>
	private bool IsBanCharacter(CharacterData data)
	{
		GameMode gameMode = SharedData.GetGameMode(SharedData.stageIndex);
		if (gameMode == GameMode.GUILD_RAID && LobbySceneBase.IsPrevScene(LobbyScene.Ready))
		{
			List<GuildRaidBanCharacter> banList = GuildRaidDataManager.instance.banList;
			if (!banList.IsNullOrEmpty<List<GuildRaidBanCharacter>>())
			{
				for (int i = 0; i < banList.Count; i++)
				{
					if (data.character == banList[i].ctype)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
