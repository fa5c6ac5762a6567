/*
 * Drives a lobby panel that shows one of the player's characters: its stats, equipment and set
 * bonuses, soul stones, skills, name and enchant labels, and the action buttons that fit the
 * current scene and access mode. Awake hides every action button and registers two event
 * listeners. OnEnable sets update_ so that the next Update runs exactly one refresh for the
 * current lobby scene. UpdateUI refreshes each part in turn, then UpdateButtonState and
 * UpdateAccessState decide which buttons show, with the access mode applied last. Slot membership
 * is decided throughout by comparing the character's csn with the three csn fields of
 * FriendManager.instance.myData.
 */
using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// Implements Monster.IEventListener so it can be passed to Monster.EventManager.AddEventListener
/// and RemoveEventListener as the listener for the lock-state event.
/// </summary>
public class MyCharacterInfo : MyCharacterBaseInfo, Monster.IEventListener
{
	public UIImageGauge gradeGauge;
	public UILabel enchantLabel;
	public UILabel atkTypeLabel;

	public UILabel hpLabel;
	public UILabel atkLabel;
	public UILabel defLabel;

	public UIButton selectBtn;
	public UIButton changeBtn;
	public UIButton unselectBtn;

	public UIAtkTypeIcons attackTypeIcon;
	public List<SoulStoneInfoSlot> soulStoneList = new List<SoulStoneInfoSlot>();

	public UIButton exchangeBtn;
	public UIButton growupBtn;
	public UIButton selectRaidCharacterBtn;

	public UISprite maxLevelSprite;

	public MyCharacterSkillIcons skillIcons;

	public EquipmentSlot weaponSlot;
	public EquipmentSlot armorSlot;
	public EquipmentSlot necklaceSlot;
	public EquipmentSlot ringSlot;
	public EquipmentSlot orbSlot;

	public LobbyCharacterView characterView;
	public MyCharacterSkillChangeIcons skillChangeIcons;
	public UnityEngine.GameObject objSkillChange;

	public UnityEngine.GameObject characterInfo;

	public UIButton buttonEnchant;
	public UIButton buttonUltimateEnchant;
	public UIButton buttonExpUp;

	public UnityEngine.GameObject soulStoneListRoot;
	public UnityEngine.GameObject menuButtonRoot;
	public UnityEngine.GameObject _charInfoMenuRoot;
	public UnityEngine.GameObject _bottomButtonRoot;
	public UISprite changeItemSpr;
	public UISprite changeSoulStoneSpr;

	public Transform hpStaticLabel;
	public Transform atkStaticLabel;
	public Transform defStaticLabel;
	public UILabel staticEnchantLabel;
	/// <summary>
	/// Read-only alias that returns the same view as characterView.
	/// </summary>
	public LobbyCharacterView characterViewer
	{
		get { return characterView; }
	}

	/// <summary>
	/// True in every scene except GrandArena and HallOfFrame.
	/// </summary>
	private bool IsViewExpUI
	{
		get
		{
			return !LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena) 
				&& !LobbySceneBase.IsCurrentScene(LobbyScene.HallOfFrame);
		}
	}

	/// <summary>
	/// X positions for _charInfoMenuRoot: index 0 is used when UpdateAccessState matches no access
	/// mode, index 1 when it matches one.
	/// </summary>
	private int[] _charInfoPos = new int[] { -415, -337 };
	/// <summary>
	/// X positions for _bottomButtonRoot, chosen by the same index rule as _charInfoPos.
	/// </summary>
	private int[] _bottomPos = new int[] { -462, -385 };
	public List<GameObject> _orientalEquipObjects;
	public GameObject _orientalEquipObjectsReady;

	protected virtual void Awake()
	{
		// The equipment event calls OnEquipEquipment by name on this GameObject, and the
		// lock-state event calls UpdateButtonStateByLockState by name on this component.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_EQUIPMENT, gameObject, "OnEquipEquipment");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_Update_CharacterLockState, this , "UpdateButtonStateByLockState");
		// Every action button starts hidden, so only the buttons that UpdateButtonState or
		// UpdateAccessState turn on later become visible.
		if (null != selectBtn) selectBtn.gameObject.SetActive(false);
		if (null != unselectBtn) unselectBtn.gameObject.SetActive(false);
		if (null != changeBtn) changeBtn.gameObject.SetActive(false);
		if (null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
		if (null != growupBtn) growupBtn.gameObject.SetActive(false);
		if (null != buttonExpUp) buttonExpUp.gameObject.SetActive(false);
		if (null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);

		if (null != participantBtn) participantBtn.gameObject.SetActive(false);

		if (null != detailedInfoObj)
			detailedInfoObj.Close();
	}

	private void OnDestroy()
	{
		// The IsCreated check means the equipment listener is removed only while the manager
		// exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE_EQUIPMENT, this.gameObject);
		}

		Monster.EventManager.RemoveEventListener(this);
	}

	protected virtual void Start()
	{
		// Sets the exp-up button from the data's level as it stands at Start.
		SetExpUpButtonCheck();
	}

	CharacterInfoManage.AccessType accessType_;

	public void SetAccessType(CharacterInfoManage.AccessType acctype)
	{
		accessType_ = acctype;
	}

	/// <summary>
	/// Shows the exp-up button only below max level. For example, level 60 with maxLevel 60 hides
	/// it. In Information mode the button is left as it is, and Awake and UpdateAccessState keep it
	/// hidden there.
	/// </summary>
	public void SetExpUpButtonCheck()
	{
		if(buttonExpUp != null && accessType_ != CharacterInfoManage.AccessType.Information)
		{
			buttonExpUp.gameObject.SetActive(!(data.level == data.maxLevel));
		}
    }

	void Close()
	{
		// Deactivates the GameObject of the nearest UICamera among the parents, which hides
		// everything under that camera and not only this panel.
		UICamera cam = NGUITools.FindInParents<UICamera>(this.gameObject);
		cam.gameObject.SetActive(false);
	}

	protected virtual void OnEnable()
    {
		// The refresh is deferred to the next Update, so data assigned after the panel is enabled
		// is what gets shown.
		update_ = true;
		// The enchant buttons stay disabled until SetEnchantButton enables one again in a
		// slot-changeable mode.
		DisableButtons();
        if (null != maxLevelSprite) maxLevelSprite.gameObject.SetActive(false);
    }

    protected virtual void OnDisable()
    {
		characterView.LoadCharacter (1, 0, false, false, 0, false, 0);
    }

	/// <summary>
	/// Returns the slot the character already occupies. If it is in no slot, returns the first
	/// empty slot among 2 and 3, where a csn of 0 means empty, and otherwise returns 1. For
	/// example, a character in no slot with slot2csn = 0 gets 2.
	/// </summary>
	int GetDefaultCharacterSlotIndex()
	{
		if (data_.csn == FriendManager.instance.myData.csn) return 1;
		if (data_.csn == FriendManager.instance.myData.slot2csn) return 2;
		if (data_.csn == FriendManager.instance.myData.slot3csn) return 3;
		if (FriendManager.instance.myData.slot2csn == 0) return 2;
		if (FriendManager.instance.myData.slot3csn == 0) return 3;
		return 1;
	}

	protected virtual void Update()
	{
		// This is a one-shot refresh. The flag is cleared before any work is done, so each
		// OnEnable produces a single pass.
		if (update_ == false)
			return;

		update_ = false;

		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) || LobbySceneBase.IsCurrentScene(LobbyScene.Ready))
		{
			CharacterInfoManage.instance.ActiveSelectButtons(false);

			// In Manage and Ready, the panel closes its camera instead of refreshing when there is
			// no data or the player no longer owns the character.
			if (data_ == null || FriendManager.instance.IsExistCharacter(data_.csn) == false)
			{
				Close();
			}
			else
			{
				UpdateUI();
			}
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			// UserInfo falls back to the character in slot index 1 when no data has been given.
			if (data_ == null)
			{
				data_ = UserInfoMain.instance.GetCharacterDataBySlotIndex(1);
			}
			UpdateUI();
		}
		else if (GuildBattle.Common.IsGuildBattleScene())
		{
			CharacterInfoManage.instance.ActiveSelectButtons(false);
			UpdateUI();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Shop))
		{
			UpdateUI();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Main))
		{
			UpdateUI();
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.Raid))
        {
			UpdateUI();
        }
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena))
		{
			UpdateUI();
		}
		// Scenes that no branch lists get no refresh, but the ability mode is still reset to NON
		// on every pass.
		CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.NON;
    }

	/// <summary>
	/// Handles the equipment event by refreshing only the equipment slots and the stats that depend
	/// on them, not the whole panel.
	/// </summary>
	void OnEquipEquipment()
	{
		UpdateEquipment();
		UpdateStatus();
	}

	/// <summary>
	/// Needs data_ to be non-null. UpdateButtonState runs before UpdateAccessState so that the
	/// per-mode visibility set by the access state overrides the slot-based visibility, and
	/// UpdateUnselectButtonPos runs last so the unselect button's final x position is set after
	/// both.
	/// </summary>
	protected virtual void UpdateUI()
	{
		UpdateEquipment();
		UpdateSoulStone();

		UpdateNameLabels();

		UpdateStatus();
		UpdateExpGuage();

		gradeGauge.SetCountForCharacterGrade(data_, 1.0f);
		// UpdateStatus has already used skinIdx above, so this normalization applies to the later
		// steps such as LoadCharacter and to the next refresh.
		if (data_.character == data_.skinIdx)
			data_.skinIdx = 0;

		CharacterAttackType attackType = CharacterDataManager.GetCharacterAttackType(data_.character);

		if (null != atkTypeLabel)
			atkTypeLabel.text = Localization.Localize("ATKTYPE" + (int)attackType);

		if (null != attackTypeIcon)
			attackTypeIcon.SetAttackTypeIcon(attackType);

		if (null != maxLevelSprite) maxLevelSprite.gameObject.SetActive(CharacterDataManager.IsHistoryMaxLv(data.character));
        skillIcons.UpdateUI(data_, data_.character, data_.enchant_lv, data.level, data_.maxLevel, data_.csn, data_.skillChange, MyCharacterSkillIcons.eSKILL_VIEW_FLAG.ALL);
		characterView.LoadCharacter (1, data_, true);

		if(data_.HasDarkEnchanted)
		{
			gradeGauge.SetDarkEnchant();

			if(enchantLabel != null)
				enchantLabel.color = CommonConst.UIDarkColor;
		}
		else
		{
			gradeGauge.ResetColor();

			if(enchantLabel != null)
				enchantLabel.color = Color.white;
		}

		UpdateButtonState();
		UpdateAccessState();
		UpdateUnselectButtonPos();

		if(accessType_ != CharacterInfoManage.AccessType.Information)
		{
			// Sprite names follow the slot numbers. For example, itemSlotNo 2 gives "icon_slot2".
			CommonUtil.SetSprite(changeItemSpr, string.Format("icon_slot{0}", data_.itemSlotNo));
			CommonUtil.SetSprite(changeSoulStoneSpr, string.Format("icon_slot{0}", data_.soulstoneSlotNo));
		}

		// For training characters, the oriental equipment objects follow the global flag, and the
		// ready object is shown only when the character uses training equipment.
		if (data_.isTrainingCharacter && _orientalEquipObjects != null)
		{
			for (int i = 0; i < _orientalEquipObjects.Count; i++)
			{
				_orientalEquipObjects[i].SetActive(CommonConst.IS_USING_EQUIPMENT_ORIENTAL);
			}

			if(null != _orientalEquipObjectsReady)
			{
				if(CommonUtil.IsTrainingEquip(data_.character))
				{
					_orientalEquipObjectsReady.SetActive(true);
				}
				else
				{
					_orientalEquipObjectsReady.SetActive(false);
				}
			}
		}

		bool isButtonActive = CharacterAbliltyDataManager.Instance.IsButtonActive(data_.character);
		if (null != buttonAblilty)
		{
			buttonAblilty.gameObject.SetActive(isButtonActive);
		}
		
		// isButtonActive is reused here for the "new" marker of this csn.
		isButtonActive = CharacterAbliltyDataManager.Instance.IsNewIconCharacterCsn(data_.csn);
		if(null != AbliltynewIcon)
		{
			AbliltynewIcon.SetActive(isButtonActive);
		}
	}

	/// <summary>
	/// Each access mode that matches sets isaccess and hides menuButtonRoot. Modes that match
	/// nothing keep the button state from UpdateButtonState and use the index-0 layout positions.
	/// Several branches dereference buttons without null checks, so those fields must be assigned
	/// for the modes that use them.
	/// </summary>
	void UpdateAccessState()
	{
		bool isaccess = false;
		if(this.accessType_ == CharacterInfoManage.AccessType.Exchange)
		{
			isaccess = true;

			menuButtonRoot.SetActive(false);
			exchangeBtn.gameObject.SetActive(true);
			buttonExpUp.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.Growup)
		{
			isaccess = true;

			menuButtonRoot.SetActive(false);
			if (null != growupBtn) growupBtn.gameObject.SetActive(true);
			if (selectBtn != null) selectBtn.gameObject.SetActive(false);
			if (unselectBtn != null) unselectBtn.gameObject.SetActive(false);
			if (changeBtn != null) changeBtn.gameObject.SetActive(false);
			buttonExpUp.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.RaidCharacterSelect)
		{
			isaccess = true;

			menuButtonRoot.SetActive(false);
            buttonExpUp.gameObject.SetActive(false);
            // The raid select button is not offered for the character whose csn is myData.csn,
            // which GetSlotIndex treats as slot 1.
            if (null != selectRaidCharacterBtn && data_.csn != FriendManager.instance.myData.csn)
            {
				selectRaidCharacterBtn.gameObject.SetActive(true);
            }
        }
		else if(this.accessType_ == CharacterInfoManage.AccessType.LobbyCharacterSelect)
		{
			isaccess = true;

			menuButtonRoot.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.PvPCharacterTeamChange)
		{
			isaccess = true;

			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			if(null != selectBtn) selectBtn.gameObject.SetActive(false);
			if(null != unselectBtn) unselectBtn.gameObject.SetActive(true);
			if(null != changeBtn) changeBtn.gameObject.SetActive(true);
			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.PVPSilverStarSelect)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			if(null != selectBtn) selectBtn.gameObject.SetActive(false);
			if(null != unselectBtn) unselectBtn.gameObject.SetActive(true);
			if(null != changeBtn) changeBtn.gameObject.SetActive(true);
			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.GuildBattlefield)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			// UpdateButtonState has already hidden every button in this mode, because
			// IsSlotChangable is false here. Only the buttons turned on in this branch end up
			// visible: change and unselect for a deck member, select otherwise.
			if(GuildBattleFieldDataManager.instance.isInTeamDeck(data.csn))
			{
				changeBtn.gameObject.SetActive(true);
				unselectBtn.gameObject.SetActive(true);
			} else
			{
				selectBtn.gameObject.SetActive(true);
			}

			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.TeamSetting)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			// The character counts as in the deck if either team editor popup exists and holds its
			// csn.
			if(AbstractPopupUI<TeamEditorPopup>.IsCreated() && AbstractPopupUI<TeamEditorPopup>.instance.IsInTeamDeck(data.csn)
				|| AbstractPopupUI<AwakeRaidTeamEditorPopup>.IsCreated() && AbstractPopupUI<AwakeRaidTeamEditorPopup>.instance.IsInTeamDeck(data.csn))
			{
				changeBtn.gameObject.SetActive(true);
				unselectBtn.gameObject.SetActive(true);
			} else
			{
				selectBtn.gameObject.SetActive(true);
			}

			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.UserInfo)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			SetExpGuageVisible(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.Information)
		{
			isaccess = true;

			menuButtonRoot.SetActive(false);
			// Information mode is view-only, so the item and soul-stone slot sprites are hidden as
			// well.
			changeItemSpr.cachedGameObject.SetActive(false);
			changeSoulStoneSpr.cachedGameObject.SetActive(false);
			buttonExpUp.gameObject.SetActive(false);
   
        }
		else if(this.accessType_ == CharacterInfoManage.AccessType.ChanceLand)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			// A registered character can only be unselected, and an unregistered one can only be
			// selected.
			if(ChanceLandDataManager.instance.IsRegistedCharacter(data.csn))
			{
				unselectBtn.gameObject.SetActive(true);
				selectBtn.gameObject.SetActive(false);
			} else
			{
				unselectBtn.gameObject.SetActive(false);
				selectBtn.gameObject.SetActive(true);
			}

			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}
		else if(this.accessType_ == CharacterInfoManage.AccessType.ChanceLandTeamChange)
		{
			isaccess = true;
			if(null != menuButtonRoot) menuButtonRoot.SetActive(false);
			if(null != selectBtn) selectBtn.gameObject.SetActive(false);
			if(null != unselectBtn) unselectBtn.gameObject.SetActive(true);
			if(null != changeBtn) changeBtn.gameObject.SetActive(true);
			if(null != exchangeBtn) exchangeBtn.gameObject.SetActive(false);
			if(null != selectRaidCharacterBtn) selectRaidCharacterBtn.gameObject.SetActive(false);
		}

		if(_charInfoMenuRoot)
		{
			Vector3 charInfoMenuRootPos = _charInfoMenuRoot.transform.localPosition;
			Vector3 buttonRootpos = _bottomButtonRoot.transform.localPosition;

			// For example, Exchange mode moves the roots to x = -337 and -385, while an unmatched
			// mode uses -415 and -462. _bottomButtonRoot must be assigned whenever
			// _charInfoMenuRoot is.
			if(isaccess)
			{
				charInfoMenuRootPos.x = _charInfoPos[1];
				buttonRootpos.x = _bottomPos[1];
			}
			else
			{
				charInfoMenuRootPos.x = _charInfoPos[0];
				buttonRootpos.x = _bottomPos[0];
			}
			_charInfoMenuRoot.transform.localPosition = charInfoMenuRootPos;
			_bottomButtonRoot.transform.localPosition = buttonRootpos;
		}

		if(null != participantBtn)
		{
			// The participant button is hidden first and is given the character, with 0, only in
			// TeamSetting and PVPSilverStarSelect.
			participantBtn.gameObject.SetActive(false);

			if(accessType_ == CharacterInfoManage.AccessType.TeamSetting || accessType_ == CharacterInfoManage.AccessType.PVPSilverStarSelect)
			{
				participantBtn.SetCharacter(data.csn, 0);
			}
		}
	}
	/// <summary>
	/// Runs the base implementation first and then overwrites nameLabel with a name built from the
	/// character id and enchant level.
	/// </summary>
	protected virtual void UpdateNameLabels()
    {
		base.UpdateNameLabels();


		if(null != nameLabel)
		{
		    nameLabel.text = CharacterDataManager.GetCharacterName(data.character, data.enchant_lv);
			if(data != null)
			{
			    // An IsArousalCharacter value of 1 turns on the gradient with the arousal bottom
			    // color, and any other value turns it off.
			    if (data.IsArousalCharacter == 1)
				{
					nameLabel.applyGradient = true;
			        nameLabel.gradientBottom = CommonConst.ArousalNameColor;
				}
				else
				{
					nameLabel.applyGradient = false;
				}
			}
		}

		if(data.isTrainingCharacter)
		{
			if(null != staticEnchantLabel) staticEnchantLabel.text = Localization.Localize("COMMON159");

			if(null != enchantLabel) enchantLabel.text = CharTrainingDataManager.GetDanString(data_.character, data_.enchant_lv);
		}
		else
		{
			if(null != staticEnchantLabel) staticEnchantLabel.text = Localization.Localize("COMMON15_static");

			// A regular character shows its enchant level with a plus sign. For example,
			// enchant_lv 7 gives "+7".
			if(null != enchantLabel) enchantLabel.text = "+" + data_.enchant_lv;
		}
	}

	protected virtual void UpdateStatus()
	{
		// Stats take the skin index and the guild bonus data into account. The result is kept in
		// m_status so that the detail panel can reuse it.
		m_status = CharacterDataManager.GetPlayerStatusData(data_, data_.skinIdx , FriendManager.instance.myData.guildData.GetApplyData());

		hpLabel.text = m_status.hp.ToString();
		atkLabel.text = m_status.atk.ToString();
		defLabel.text = m_status.def.ToString();
		// The detail panel is refreshed only while it is open. Otherwise it picks up m_status the
		// next time it is toggled on.
		if(null != detailedInfoObj && detailedInfoObj.IsShow())
		{
			detailedInfoObj.Show(m_status);
		}
		
	}

	/// <summary>
	/// Maps the sign of a stat change to a text key: positive gives ADDSTATUS1, negative gives
	/// ADDSTATUS2, and zero gives ADDSTATUS3. The three tests cover every int, so the result is
	/// never null.
	/// </summary>
	string SetAddStatusText(int point)
	{
		string textID = null;

		if (point > 0)
			textID = "ADDSTATUS1";
		else if (point < 0)
			textID = "ADDSTATUS2";
		else if (point == 0)
			textID = "ADDSTATUS3";

		return textID;
	}

	/// <summary>
	/// In slot-changeable modes the buttons follow slot membership. In other modes every action
	/// button is hidden, and UpdateAccessState then turns on what that mode needs.
	/// </summary>
	private void UpdateButtonState()
	{
		if(IsSlotChangable() == true)
		{
			if (null != selectBtn)
				selectBtn.gameObject.SetActive(!IsUsingCharacter());

			if (null != unselectBtn)
				unselectBtn.gameObject.SetActive(IsUsingCharacter() && GetSlotIndex() != 1 );

			if (null != changeBtn)
			{
				// A main character is one in slot 1 with both other slots empty. It has no partner
				// to swap with, so change stays hidden.
				if(IsUsingCharacter() == false)
					changeBtn.gameObject.SetActive(false);
				else if(IsMainCharacter())
					changeBtn.gameObject.SetActive(false);
				else
				{
					changeBtn.gameObject.SetActive(true);

					if (LobbySceneBase.GetCurrentScene() == LobbyScene.Manage || LobbySceneBase.GetCurrentScene() == LobbyScene.Ready)
					{
						if (accessType_ == CharacterInfoManage.AccessType.PvPCharacterTeamChange 
							|| accessType_ == CharacterInfoManage.AccessType.PVPSilverStarSelect 
							|| accessType_ == CharacterInfoManage.AccessType.ChanceLandTeamChange)
						{
							//change 버튼 중앙으로 하는 처리을 안함.
						}
						else
						{
							// This reads the unselect state set just above. When unselect is
							// hidden, change moves to x -77; otherwise it sits at -5 beside
							// unselect. For example, a slot-1 character with slot 2 filled gets
							// select hidden, unselect hidden and change shown at x -77.
							if (unselectBtn.gameObject.activeSelf == false)
								CommonUtil.SetLocalPositionX(changeBtn.gameObject, -77.0f);
							else
								CommonUtil.SetLocalPositionX(changeBtn.gameObject, -5.0f);
						}
                    }
				}
			}

			SetEnchantButton();
			UpdateToggleButtonGroupState();
		}
		else
		{
			if(null != selectBtn)
				selectBtn.gameObject.SetActive(false);
			if(null != unselectBtn)
				unselectBtn.gameObject.SetActive(false);
			if(null != changeBtn)
				changeBtn.gameObject.SetActive(false);
			if(null != exchangeBtn)
				exchangeBtn.gameObject.SetActive(false);
			if (null != growupBtn)
				growupBtn.gameObject.SetActive(false);

			if(null != selectRaidCharacterBtn)
				selectRaidCharacterBtn.gameObject.SetActive(false);
		}
	}

	void UpdateUnselectButtonPos()
	{
		if (unselectBtn != null)
		{
			// 합성마을 CharacterView에 있는 OrientalEquipColider로 인해 해제버튼이 눌리지 않는 이슈로 포지션 셋팅.
			if(LobbySceneBase.GetCurrentScene() == LobbyScene.ChanceLand && this.accessType_ == CharacterInfoManage.AccessType.ChanceLand)
			{
				CommonUtil.SetLocalPositionX(unselectBtn.gameObject, -77.0f);
			}
			else
			{
				// In every other case the unselect button goes back to x -145.
				CommonUtil.SetLocalPositionX(unselectBtn.gameObject, -145.0f);
			}
		}
	}

	/// <summary>
	/// Lock events for other characters are ignored. For the shown character, only the menu toggle
	/// group is refreshed.
	/// </summary>
	void UpdateButtonStateByLockState(long csn, bool locked)
	{
		if(csn == data.csn)
		{
			UpdateToggleButtonGroupState();
		}
	}

	/// <summary>
	/// Delegates to a ToggleButtonStateUpdater on menuButtonRoot, if both exist.
	/// </summary>
	void UpdateToggleButtonGroupState()
	{
		if(menuButtonRoot != null)
		{
			ToggleButtonStateUpdater updater = menuButtonRoot.GetComponent<ToggleButtonStateUpdater>();
			if(updater != null)
				updater.UpdateState();
		}
	}

	/// <summary>
	/// Called only from UpdateButtonState in slot-changeable modes. In other modes the enchant
	/// button keeps the disabled state set by DisableButtons in OnEnable.
	/// </summary>
	void SetEnchantButton()
	{
		if(buttonEnchant != null)
		{
			buttonEnchant.gameObject.SetActive(true);
			buttonEnchant.isEnabled = data.IsPassibleEnchant();
		}
    }

    void DisableButtons()
	{
		if(buttonEnchant != null)
		{
			buttonEnchant.isEnabled = false;
		}

		if(buttonUltimateEnchant != null)
		{
			buttonUltimateEnchant.isEnabled = false;
		}
	}

	/// <summary>
	/// True only when the grade equals the ultimate-enchant grade and the enchant level has reached
	/// at least the maximum enchant level.
	/// </summary>
	bool IsPossibleUltimateEnchant()
	{
		bool isUltimateEnchantable =
			data_.grade == CommonConst.UltimateEnchatEableGrade &&
			data_.enchant_lv >= CommonConst.MaxEnchantLevel;

		return isUltimateEnchantable;
	}

	/// <summary>
	/// Requires a grade from 3 to 5 inclusive, the maximum enchant level, and exactly the default
	/// maximum character level. For example, grade 6 fails even at maximum enchant.
	/// </summary>
	bool IsPossibleDarkEnchant()
	{
		bool isable = 3 <= data_.grade && data_.grade <= 5
			&& data_.enchant_lv >= CommonConst.MaxEnchantLevel
			&& data_.level == CommonConst.DefaultMaxCharacterLevel;

		return isable;
	}

	/// <summary>
	/// Fills the four fixed slots first, then passes each slot its set id and the number of pieces
	/// of that set listed by GetEquipSetInfo. A set id missing from the dictionary counts as 0
	/// pieces.
	/// </summary>
	protected void UpdateEquipment()
	{
		SetItemWithSlot(ref weaponSlot, data.weapon_isn, data.weapon_item_id, data.weapon_enchant_lv, EQUIP_ITEM_TYPE.WEAPON);
		SetItemWithSlot(ref armorSlot, data.armor_isn, data.armor_item_id, data.armor_enchant_lv, EQUIP_ITEM_TYPE.ARMOR);
		SetItemWithSlot(ref necklaceSlot, data.necklace_isn, data.necklace_item_id, data.necklace_enchant_lv, EQUIP_ITEM_TYPE.NECKLACE);
		SetItemWithSlot(ref ringSlot, data.ring_isn, data.ring_item_id, data.ring_enchant_lv, EQUIP_ITEM_TYPE.RING);

		int weaponSetId = EquipDataManager.GetSetId(data.weapon_item_id);
		int armorSetId = EquipDataManager.GetSetId(data.armor_item_id);
		int necklaceSetId = EquipDataManager.GetSetId(data.necklace_item_id);
		int ringSetId = EquipDataManager.GetSetId(data.ring_item_id);

		Dictionary<int, List<EquipData>> equipSetInfo = data.GetEquipSetInfo(EQUIP_ITEM_TYPE.NONE);
		if (null !=  weaponSlot) weaponSlot.SetSetAbil(weaponSetId, equipSetInfo.ContainsKey(weaponSetId) ? equipSetInfo[weaponSetId].Count : 0);
		if (null != armorSlot) armorSlot.SetSetAbil(armorSetId, equipSetInfo.ContainsKey(armorSetId) ? equipSetInfo[armorSetId].Count : 0);
		if (null != necklaceSlot) necklaceSlot.SetSetAbil(necklaceSetId, equipSetInfo.ContainsKey(necklaceSetId) ? equipSetInfo[necklaceSetId].Count : 0);
		if (null != ringSlot) ringSlot.SetSetAbil(ringSetId, equipSetInfo.ContainsKey(ringSetId) ? equipSetInfo[ringSetId].Count : 0);
		
		if (null != orbSlot)
		{
			bool isTrainingEquip = CommonUtil.IsTrainingEquip(data_.character);
			// The orb slot shows when it is open or when the character uses training equipment.
			// Otherwise it is hidden.
			if (data.isOrbSlotOpen || isTrainingEquip)
			{
				orbSlot.gameObject.SetActive(true);
				EquipmentSlot equipSlotInfo = orbSlot.GetComponent<EquipmentSlot>();
				if (equipSlotInfo != null)
				{
					equipSlotInfo.enableSlot = data.orb_slot_enable;
				}

				if (data.orb_slot_enable)
				{
					SetItemWithSlot(ref orbSlot, data.orb_isn, data.orb_item_id, data.orb_enchant_lv, EQUIP_ITEM_TYPE.ORB);

					int orbSetId = EquipDataManager.GetSetId(data.orb_item_id);
					orbSlot.SetSetAbil(orbSetId, equipSetInfo.ContainsKey(orbSetId) ? equipSetInfo[orbSetId].Count : 0);
				}

				// For training equipment the orb item is set whether or not orb_slot_enable is
				// true, and SetItemWithSlot then takes its training path.
				if (isTrainingEquip)
				{
					SetItemWithSlot(ref orbSlot, data.orb_isn, data.orb_item_id, data.orb_enchant_lv, EQUIP_ITEM_TYPE.ORB);
				}
			}
			else
			{
				orbSlot.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Does nothing when no soul-stone slots are assigned. Below the equip grade, the root is
	/// hidden and every slot is locked. Otherwise every slot is cleared before the equipped stones
	/// are placed, so a slot with no stone stays empty.
	/// </summary>
	protected virtual void UpdateSoulStone()
	{
		if( soulStoneList.Count <= 0)
		{
			return;
		}
		
		if(data.grade < CommonConst.SoulStoneEquipGrade)
		{
			if (null != soulStoneListRoot) soulStoneListRoot.SetActive(false);
			for(int i = 0; i < soulStoneList.Count; ++i)
			{
				soulStoneList[i].Lock();
			}
			return;
		}
		else
		{
			if (null != soulStoneListRoot) soulStoneListRoot.SetActive(true);
		}

		for(int i = 0; i < soulStoneList.Count; ++i)
		{
			soulStoneList[i].SetData(null, null);
		}
		
		// Reads the player's own copy of the character by csn, not data_. If none is found, every
		// slot stays cleared.
		CharacterData charData = FriendManager.instance.GetMyCharacterData(data.csn);
		if( charData != null )
		{
			for( int i = 0 ; i < charData.GetEpuipedSoulStoneCount(); ++i )
			{
				SoulStoneItem soulStone = charData.GetEpuipedSoulStoneItem(i);
				if( soulStone != null )
				{
					int slot = soulStone.data.slot_direction - 1; // 서버가 1부터 시작.
					// For example, slot_direction 1 goes to index 0. Directions of 0, or beyond
					// the slot count, are skipped.
					if( slot >= 0 && soulStoneList.Count > slot )
						soulStoneList[slot].SetData (soulStone, charData);
				}
			}
		}
	}

	/// <summary>
	/// Null slots are skipped. A training character's slot is shown only when the character uses
	/// training equipment, and it is then filled with a training item whose sub-category comes from
	/// the character class and the slot type.
	/// </summary>
	void SetItemWithSlot(ref EquipmentSlot slot, long isn, int id, int enchant_lv, EQUIP_ITEM_TYPE type)
	{
		if (slot == null)
			return;

		if (data_.isTrainingCharacter == true)
		{
			bool isActive = CommonUtil.IsTrainingEquip(data_.character);
			if (isActive)
			{
				E_SUB_CATE subCate = E_SUB_CATE.eSC_ORIENT_WEAPON;
				{
					subCate = CharacterDataManager.GetSubCategory(data.characterClass, type);
				}

				slot.gameObject.SetActive(true);
				slot.SetItemEqTraining(data_.character, data_, false, null, (int)type, subCate);
			}
			else
			{
				slot.gameObject.SetActive(false);
			}
		}
		else
		{
			slot.gameObject.SetActive(true);

			// Prefers the live inventory entry for the item serial. If no entry is found, it falls
			// back to showing the item id and enchant level carried in the character data.
			InventoryData invenData = FriendManager.instance.FindInventoryItem(isn);
			
			if (invenData != null)
			{
				slot.SetItem(invenData);
			}
			else
			{
				slot.SetItem(id, enchant_lv);
			}
		}
	}

	/// <summary>
	/// At or above the default maximum level, only an error is shown. Otherwise a confirmation
	/// showing the cash cost for the current level calls SendRandomLevelUp by name when confirmed.
	/// </summary>
	void ClickRandomLevelUp()
	{
		if(data_.level >= CommonConst.DefaultMaxCharacterLevel)
			PopupUI.instance.ShowOk(Localization.Localize("ERROR12"), null, string.Empty);
		else
			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY7"), CommonData.GetRandomLevelUpCash(data_.level)), this.gameObject, "SendRandomLevelUp", string.Empty);
	}

	void SendRandomLevelUp()
	{
		// Cash is checked against the same cost formula. If it is short, the prompt calls
		// MoveToCashShop_Hide on CharacterInfoManage by name.
		if(FriendManager.instance.myData.cash < CommonData.GetRandomLevelUpCash(data_.level))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), CharacterInfoManage.instance.gameObject, "MoveToCashShop_Hide", string.Empty);
		}
		else
		{
			// Builds the query levelupgacha?sid=<sid>&csn=<csn>. Success calls onSuccessLevelUp by
			// name, and failure calls LoadTitle.
			string param = "levelupgacha?sid=" + FriendManager.instance.myData.sid;
			param += "&csn=" + data_.csn;
			WWWUtil.instance.Get(param, this.gameObject, "onSuccessLevelUp", "LoadTitle");
		}
	}

	/// <summary>
	/// Passes the raw response text to the level-up popup, then rebuilds the whole panel.
	/// </summary>
	void onSuccessLevelUp(string text)
	{
		MyLevelUpUI.instance.Show(data_, text);
		UpdateUI();
	}

	/// <summary>
	/// Compares the index stored by UpdateSlotIndex with the slot the character actually occupies,
	/// which is -1 when it is in no slot.
	/// </summary>
	bool IsSameSlotIndex()
	{
		return GetSelectedSlotIndex() == GetSlotIndex();
	}

	bool IsMainCharacter()
	{
		return GetSlotIndex() == 1 && FriendManager.instance.myData.slot2csn == 0 && FriendManager.instance.myData.slot3csn == 0;
	}

	/// <summary>
	/// True when the character occupies any of the three lobby slots.
	/// </summary>
	bool IsUsingCharacter()
	{
		if(data.csn == FriendManager.instance.myData.csn || data.csn == FriendManager.instance.myData.slot2csn || data.csn == FriendManager.instance.myData.slot3csn)
			return true;

		return false;
	}

	/// <summary>
	/// Also counts characters used in any team deck, checking all three csns of each deck, and
	/// characters registered in ChanceLand.
	/// </summary>
	bool IsUsingDeckCharacter()
	{
		List<TeamDeckData> deckList = FriendManager.instance.myData.teamDeck_list;
		foreach( TeamDeckData deck in deckList )
		{
			if( data.csn == deck.csn ||  data.csn == deck.csn2  || data.csn == deck.csn3)
				return true;
		}

		if(ChanceLandDataManager.instance.IsRegistedCharacter(data.csn))
			return true;

		return false;
	}

	/// <summary>
	/// myData.csn acts as slot 1, and slot2csn and slot3csn as slots 2 and 3.
	/// </summary>
	public int GetSlotIndex()
	{
		if(data.csn == FriendManager.instance.myData.csn)
			return 1;
		if(data.csn == FriendManager.instance.myData.slot2csn)
			return 2;
		if(data.csn == FriendManager.instance.myData.slot3csn)
			return 3;

		return -1;
	}

	/// <summary>
	/// Stores the selected slot and re-evaluates the button visibility.
	/// </summary>
	void UpdateSlotIndex(int id)
	{
		slotIndex_ = id;
		UpdateButtonState();
	}

	int GetSelectedSlotIndex()
	{
		return slotIndex_;
	}

	int slotIndex_;

	sStatusData m_status;

	void ClickSkillChange()
	{
		// Swapping skills needs at least two skills, so fewer than two shows an error popup
		// instead.
		if(skillIcons.GetSkillCount() < 2)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR47")), null, string.Empty);
			return;
		}
		
		objSkillChange.SetActive(true);
		characterInfo.SetActive(false);
		// RequireReceiver makes Unity log an error if nothing on skillChangeIcons handles
		// UpdateUI.
		skillChangeIcons.SendMessage("UpdateUI", data_, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// Reverses ClickSkillChange by hiding the skill-change view and showing the character info
	/// again.
	/// </summary>
	void CloseSkillChangeUI()
	{
		if( null != objSkillChange )
			objSkillChange.SetActive(false);
		
		if( null != characterInfo )
			characterInfo.SetActive(true);
	}

	bool IsGuildBattleManage()
	{
		return false;
	}

	/// <summary>
	/// Lists the modes that manage their own buttons in UpdateAccessState. Any mode not listed here
	/// uses the slot-based buttons in UpdateButtonState.
	/// </summary>
	bool IsSlotChangable()
	{
		switch(accessType_)
		{
		case CharacterInfoManage.AccessType.Exchange:
        case CharacterInfoManage.AccessType.RaidCharacterSelect:
		case CharacterInfoManage.AccessType.LobbyCharacterSelect:
		case CharacterInfoManage.AccessType.GuildBattleCharacter:
		case CharacterInfoManage.AccessType.Information:
		case CharacterInfoManage.AccessType.GuildBattlefield:
		case CharacterInfoManage.AccessType.TeamSetting:
		case CharacterInfoManage.AccessType.ChanceLand:
			return false;
		}

		return true;
	}

	/// <summary>
	/// Shows the orb-slot tooltip at the slot's world position, anchored to the upper right.
	/// </summary>
	void OnUnlockSlot(EquipmentSlot slotComponent)
	{
		Vector3 pos = slotComponent.transform.position;
		
		TooltipUI.Show(string.Empty, Localization.instance.Get("ORBSLOT01"), pos.x, pos.y, 0, TextAnchor.UpperRight, 0, true);
	}

	/// <summary>
	/// Returns the result of CommonUtil.CheckUsingCharacter for the current data.
	/// </summary>
	bool SetParticipant()
	{
		if(CommonUtil.CheckUsingCharacter(data_))
		{
			return true;
		}

		return false;
	}

	// 능력치 설정 버튼.
	public UIButton buttonAblilty;
	/// <summary>
	/// Shown according to IsNewIconCharacterCsn for the current character's csn.
	/// </summary>
	public GameObject AbliltynewIcon; // new표시.

	/// <summary>
	/// Hidden in Awake. UpdateAccessState sets it up only in TeamSetting and PVPSilverStarSelect.
	/// </summary>
	public ParticipantInfo participantBtn;

	/// <summary>
	/// Closed in Awake and shown with the stats stored in m_status.
	/// </summary>
	public CharacterDetailInfoUI detailedInfoObj;

	/// <summary>
	/// Turning the toggle on shows the stats from the last UpdateStatus, and turning it off closes
	/// the panel.
	/// </summary>
	void OnClickCharacterDetailButton(bool isOn)
	{
		if(isOn)
		{
			if(null != detailedInfoObj)
			{
				detailedInfoObj.Show(m_status);
			}
		}
		else if(null != detailedInfoObj)
		{
			detailedInfoObj.Close();
		}
	}
}
