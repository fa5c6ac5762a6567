/*
 * Lets the player choose which of their characters and pets join the ChanceLand team. One grid
 * shows either eligible characters or pets, sorted by grade, and each entry is marked with whether
 * ChanceLandDataManager already counts it as registered. A click either toggles registration
 * through characterView or, in info mode, hides the popup and opens an info screen whose select
 * and unselect callbacks lead back to the same toggle. Two separate radio groups are used:
 * character/pet picks the list, and set/info picks what a click does. RefreshUI runs on Start, on
 * each later enable, and when UI_POPUP_CHANCELAND_TEAMEDITOR_LIST fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChanceLandTeamEditorPopup : AbstractPopupUI<ChanceLandTeamEditorPopup>, Monster.IEventListener, IEscapeListener
{
	/// <summary>
	/// The values are compared with the clicked checkbox's radioButtonID, so both radio groups use
	/// one numbering: CHARACTER 1, PET 2, SET 3, INFO 4.
	/// </summary>
	private enum TAB_BUTTON
	{
		CHARACTER = 1,
		PET,
		SET,
		INFO,
	}

	//--------------------------------------------------------
	// ◈ Tab - LeftToplist
	//--------------------------------------------------------
	public UICustomGrid grid;
	public UIScrollView scrollView;
	public GameObject characterPrefab;
	public GameObject petPrefab;

	//--------------------------------------------------------
	// ◈ Tab - RightToplist
	//--------------------------------------------------------
	public ChanceLandChracterView characterView;

	//--------------------------------------------------------
	// ★ Top button states.
	//--------------------------------------------------------
	private bool mSelectedCharacterButton = true;
	/// <summary>
	/// The popup opens on the character list in set mode, because those two flags start true.
	/// </summary>
	private bool mSelectedPetButton;
	private bool mSelectedSetButton = true;
	private bool mSelectedInfoButton;

	//--------------------------------------------------------
	// ◈ Instances
	//--------------------------------------------------------
	private delegate bool character_condition(CharacterData data);
	/// <summary>
	/// Eligibility filter for the character list. A training character needs enchant level 1 or
	/// more. A beyond or beyond-immortal character needs level
	/// CommonConst.BreakLimitBeyondCharacterLevel or more. An immortal character needs grade 7 or
	/// more as well, so a grade-6 immortal is left out at any level.
	/// </summary>
	private character_condition mCharacterCondition = new character_condition((data) =>
    {
        if (data == null)
        {
            return false;
        }

        if (data.isTrainingCharacter && data.enchant_lv >= 1)
        {
            return true;
        }
        if (data.isBeyondCharacter && data.level >= CommonConst.BreakLimitBeyondCharacterLevel)
        {
            return true;
        }
        if (data.isImmortalCharacter && data.grade >= 7 && data.level >= CommonConst.BreakLimitBeyondCharacterLevel)
        {
            return true;
        }
        if (data.isBeyondImmortalCharacter && data.level >= CommonConst.BreakLimitBeyondCharacterLevel)
        {
            return true;
        }

		return false;
	});

	private delegate bool pet_condition(PetData data);
	/// <summary>
	/// Accepts every pet that is not null.
	/// </summary>
	private pet_condition mPetCondition = new pet_condition((data) =>
    {
        if (data == null)
        {
            return false;
        }

		return true;
	});

	//--------------------------------------------------------
	// ◈ Data List
	//--------------------------------------------------------
	private List<CharacterData> charList
	{
		get
		{
			// Null when FriendManager has no myData.
			if (FriendManager.instance.myData == null)
			{
				return null;
			}
			return FriendManager.instance.myData.character_list;
		}
	}
	private List<PetData> petList
	{
		get
		{
			if (FriendManager.instance.myData == null)
			{
				return null;
			}
			return FriendManager.instance.myData.pet_list;
		}
	}

	/// <summary>
	/// The current team as ChanceLandDataManager holds it; its Count drives both the slot-full
	/// check and the minimum check on close.
	/// </summary>
	private List<WWWPacket.ChanceLandCharacterData> mRegistedCharaterList
	{
		get	{ return ChanceLandDataManager.instance.GetCharacterList(); }
	}

	private List<WWWPacket.ChanceLandPetData> mRegistedPetList
	{
		get	{ return ChanceLandDataManager.instance.GetPetList(); }
	}

	// - MonoBehaviour -------------------------------------
	private bool mStarted;

	/// <summary>
	/// The event listener calls RefreshUI by name. mStarted is set before the first Initilize so
	/// OnEnable only reinitializes on enables after Start.
	/// </summary>
	void Start()
	{
		Monster.EventManager.AddEventListener( GlobalEvents.UI_POPUP_CHANCELAND_TEAMEDITOR_LIST, this, "RefreshUI");

		if (grid != null)
		{
				grid.KeepScrollPosition(true);
		}

		mStarted = true;

		Initilize();
	}

	void OnEnable()
	{
		if (mStarted)
            Initilize();
	}

	protected override void OnDestroy()
	{
		// Unregisters so the event no longer calls into a destroyed popup.
		Monster.EventManager.RemoveEventListener( GlobalEvents.UI_POPUP_CHANCELAND_TEAMEDITOR_LIST, this);
		base.OnDestroy();
	}

	// - initilize -----------------------------------------
	private void Initilize()
	{
		if (characterView != null)
		{
			characterView.Initialize(ChanceLandChracterView.USED_OBJECT.CAHNCELAND_TEAM_SETTING);
		}

		RefreshUI();
	}

	// - Progress ------------------------------------------
	protected void RefreshUI()
	{
		if (characterView != null)
		{
			characterView.RefreshUI();
		}

		if (mSelectedCharacterButton)
		{
			RefreshCharacterList();
		}
		if (mSelectedPetButton)
		{
			RefreshPetList();
		}
	}

	private void RefreshCharacterList()
	{
		// The grid is emptied and rebuilt from scratch on each refresh.
		grid.Clear();
		List<object> _sortList = new List<object>();
		CharacterData data	= null;
		for (int i = 0; i < charList.Count; i++)
		{
			data = charList[i];
			if (data != null)
			{
				if (mCharacterCondition != null && !mCharacterCondition(data)) continue;
				// The registration flag is written onto the CharacterData itself; SetCharacterSlot
				// reads it to decide between removing and adding.
				data.participant = ChanceLandDataManager.instance.IsRegistedCharacter(data.csn);
				_sortList.Add(new CharacterSlotData(data, false, false, new CharacterSlotBase.OnClickListener(OnClickCharacterSlot)));
			}
		}

		_sortList.Sort(new System.Comparison<object>(SortFunc));
		grid.SetDataList(characterPrefab, _sortList);
		grid.repositionNow = true;
	}

	private void RefreshPetList()
	{
		grid.Clear();
		List<object> _sortList = new List<object>();
		PetData data	= null;
		for (int i = 0; i < petList.Count; i++)
		{
			data = petList[i];
			if (data != null)
			{
				if (mPetCondition != null && !mPetCondition(data)) continue;
				data.participant = ChanceLandDataManager.instance.IsRegistedPet(data.csn);
				_sortList.Add(new PetSlotData(data, false, new PetSlotBase.OnClickListener(OnClickPetSlot)));
			}
		}

		_sortList.Sort(new System.Comparison<object>(SortFuncForPet));
		grid.SetDataList(petPrefab, _sortList);
		grid.repositionNow = true;
	}

	/// <summary>
	/// Non-slot entries or slots with no data compare as equal (0); everything else is ordered by
	/// CommonUtil.SortByGrade.
	/// </summary>
	private int SortFunc(object l_value, object r_value)
	{
		CharacterSlotData l_data = l_value as CharacterSlotData;
		CharacterSlotData r_data = r_value as CharacterSlotData;

		if (l_value == null || r_value == null)
			return 0;

		if (l_data == null || r_data == null)
			return 0;

		if (l_data.data == null || r_data.data == null)
			return 0;

		return CommonUtil.SortByGrade(l_data.data, r_data.data);
	}

	private int SortFuncForPet(object l_value, object r_value)
	{
		PetSlotData l_data = l_value as PetSlotData;
		PetSlotData r_data = r_value as PetSlotData;

		if (l_value == null || r_value == null)
			return 0;

		if (l_data == null || r_data == null)
			return 0;

		if (l_data.data == null || r_data.data == null)
			return 0;

		return CommonUtil.PetDataSortByGrade(l_data.data, r_data.data);
	}

	public bool OnEscapeMessage()
	{
		// Escape takes the same path as the close button, including the minimum-team confirmation.
		OnClickClose();

		return false;
	}

	private void OnActivateCharAndPetTab(bool isChecked)
	{
		// Radio groups also send the uncheck of the previous button; only the newly checked one is
		// handled.
		if (isChecked == false)
            return;

		if (UICustomCheckbox.current)
		{
			mSelectedCharacterButton	= (UICustomCheckbox.current.radioButtonID == (int)TAB_BUTTON.CHARACTER);
			mSelectedPetButton			= (UICustomCheckbox.current.radioButtonID == (int)TAB_BUTTON.PET);

			RefreshUI();

			// The scroll is reset because the grid now holds a different list.
			if (grid != null) grid.InitScrollPosition();
		}
	}

	private void OnActivateSetAndInfo(bool isChecked)
	{
		if (isChecked == false)	return;
		if (UICustomCheckbox.current)
		{
			mSelectedSetButton	= (UICustomCheckbox.current.radioButtonID == (int)TAB_BUTTON.SET);
			mSelectedInfoButton	= (UICustomCheckbox.current.radioButtonID == (int)TAB_BUTTON.INFO);

			// Tells the character view whether info mode is on and passes this popup's GameObject.
			characterView.SetSelectInfoBtn(mSelectedInfoButton, gameObject);

			RefreshUI();
		}
	}

	/// <summary>
	/// In info mode the popup hides while the info screen shows. Closing the screen shows the popup
	/// again. Its select and unselect callbacks both call SetCharacterSlot, which toggles by the
	/// character's participant flag, not by which button was pressed.
	/// </summary>
	private void OnClickCharacterSlot(CharacterData data)
	{
		if (mSelectedInfoButton == true)
		{
			gameObject.SetActive(false);
			CharacterInfoManage.instance.ShowCharacterInfo(data, CharacterInfoManage.AccessType.ChanceLand,
				() =>{
					gameObject.SetActive(true);
				});
			CharacterInfoManage.instance.clickSelectCharacter_ = delegate (CharacterData c)
			{
				gameObject.SetActive(true);
				SetCharacterSlot(c);
			};
			CharacterInfoManage.instance.clickUnselectCharacter_ = delegate (CharacterData c)
			{
				gameObject.SetActive(true);
				SetCharacterSlot(c);
			};
        }
        else
        {
			SetCharacterSlot(data);
		}
	}

	/// <summary>
	/// Toggles membership: a registered character is removed; otherwise it is added only while the
	/// team is below CHANCELAND_REGISTABLE_CHARACTER. When full, a message appears and the method
	/// returns before the list is rebuilt.
	/// </summary>
	private void SetCharacterSlot(CharacterData data)
	{
		if (data.participant == true)
		{
			if ( characterView != null )
				characterView.RemoveCharacter(data.csn);
		}
		else
		{
			// 슬롯 꽉참
			if (mRegistedCharaterList.Count >= CommonConst.CHANCELAND_REGISTABLE_CHARACTER)
			{
				PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_CHARSLOTFULL"));
				return;
			}

			if (characterView != null)
            {
				characterView.RegistCharacter(new WWWPacket.ChanceLandCharacterData(data.csn));
				// Moves the team view to its last entry so the new member is visible.
				characterView.SetCharacterLastItemPosition();
			}
		}
		// Rebuilding re-reads each character's registration so the flags match the team just
		// changed.
		RefreshCharacterList();
	}

	/// <summary>
	/// Same flow as OnClickCharacterSlot, using the pet info screen and SetPetSlot.
	/// </summary>
	private void OnClickPetSlot(PetData data)
	{
		if (mSelectedInfoButton == true)
		{
			gameObject.SetActive(false);
			PetInfoManage.instance.Show (data, PetInfoManage.PETINFO_VIEW_MASK.INFO_RIGHT_BOTTOM_BUTTON,
				() =>{
					gameObject.SetActive(true);
				});
			PetInfoManage.instance.clickSelectPet_ = delegate (PetData p)
			{
				gameObject.SetActive(true);
				SetPetSlot(p);
			};
			PetInfoManage.instance.clickUnselectPet_ = delegate (PetData p)
			{
				gameObject.SetActive(true);
				SetPetSlot(p);
			};
        }
        else
        {
			SetPetSlot(data);
		}
	}

	/// <summary>
	/// Pet counterpart of SetCharacterSlot, capped by CHANCELAND_REGISTABLE_PET.
	/// </summary>
	private void SetPetSlot(PetData data)
	{
		if (data.participant == true)
		{
			if ( characterView != null )
				characterView.RemovePet(data.csn);
		}
		else
		{
			// 슬롯 꽉참
			if (mRegistedPetList.Count >= CommonConst.CHANCELAND_REGISTABLE_PET)
			{
				PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_PETSLOTFULL"));
				return;
			}

			if (characterView != null)
				characterView.RegistPet(new WWWPacket.ChanceLandPetData(data.csn));
		}
		RefreshPetList();
	}

	private void OnClickClose()
	{
		// With fewer than CHANCELAND_MIN_SETTING_CHARACTER members, an OK/Cancel prompt is shown
		// with OnClose as its callback instead of closing directly.
		if (mRegistedCharaterList.Count < CommonConst.CHANCELAND_MIN_SETTING_CHARACTER)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("CHANCELAND_TEAMMEMBER_MIN"), OnClose);
			return;
		}

		OnClose();
	}
}
