/*
 * Runs the soul stone screen for one character. OnShow stores the character data and calls
 * UpdateUI, which fills the equipped sockets, the active set-effect slots and a grid of owned
 * stones for the selected theme. UpdateItems rebuilds the shared lists curItemList_ and
 * TempcurItemList_ on each refresh, sorts them, merges them and hands them to MakeItems for the
 * grid. Clicking a stone opens a description popup, and its equip and sell callbacks refresh the
 * lists again. In tutorial mode the player's stones are replaced by fixed dummy items and a fixed
 * set display, and step handlers move arrows and popups until the server confirms the tutorial has
 * ended.
 */
using System.Collections.Generic;
using UnityEngine;

[UnityEngine.AddComponentMenu( "Script/UI/newLobby/popup/SoulStoneInfoUI" )]
public class SoulStoneInfoUI : MonoBehaviour, Monster.IEventListener {
	/// <summary>
	/// Static, so it is shared by every instance and lasts for the whole process. It is true only
	/// until the first OnShow, so fistPoint is shown on the first opening and hidden afterwards,
	/// including by OnClickSoulStoneRecommend.
	/// </summary>
	private static bool firstpointActive = true;
	private const int ALL = 1;
    public MyCharacterBaseInfo myCharacterInfo;

    /// <summary>
    /// 소유갯수
    /// </summary>
    public UILabel haveCount_;

	/// <summary>
	/// 장착스톤 리스트(5개)
	/// </summary>
	public List<SoulStoneSocket> socketList_ = new List<SoulStoneSocket>();

	/// <summary>
	/// 보유스톤 리스트
	/// </summary>
	public UICustomGrid itemGrid_;

	/// <summary>
	/// 보유스톤 닷지 개체
	/// </summary>
	public GameObject soulStonePrefab_;

	public soulStoneSetDataSlot[] setGroupList_;
	public GameObject soulStoneRecommendBtn;
	public Transform sortIcon_;

	/// <summary>
	/// 현재 선택된 스톤 리스트
	/// </summary>
	private List< SoulStoneItem > curItemList_ = new List< SoulStoneItem >();
	/// <summary>
	/// Second half of the grid list. At the end of UpdateItems it is appended in reverse for the
	/// theme with value 1, and for other themes it is prepended in its own order.
	/// </summary>
	private List< SoulStoneItem > TempcurItemList_ = new List< SoulStoneItem >();

	/// <summary>
	/// 현재 선택된 스톤 테마
	/// </summary>
	private StageTheme curStageTheme_ = StageTheme.Nature;

	private CharacterData charData_;

	/// <summary>
	/// Scratch fields that are reset to null after each use.
	/// </summary>
	private SoulStoneItem tempItem_;
	private SoulStoneSetData tempSetData_;

	public GameObject fistPoint;
	public UILabel LabelEquiPed;
	public UICustomCheckbox tutoFrontierCheckBox;
	public UICustomCheckbox tutoLavaCheckBox;
	public UISprite changeSoulStoneSpr;

	/// <summary>
	/// Item ids of the dummy stones shown during the tutorial, one per socket by index.
	/// </summary>
	private readonly int[] TUTORIAL_DUMMY_SOULSTONE_ID = new int[]{ 317, 327, 337, 647, 657 };
	private bool isTutorial = false;

	/// <summary>
	/// In the all-themes view, true puts equipped stones first and the label reads
	/// SOULSTONE_EQUIPED. False puts unequipped stones first and the label reads SOULSTONE_ALL.
	/// </summary>
	bool isEquiped = true;

	void Awake() {
		// UI_UPDATE broadcasts call UpdateUI by name, including the broadcast that OnSellSuccess
		// sends from this same component.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener( CustomEventObj.UI_UPDATE, gameObject, "UpdateUI" );
	}

	void Start() {
		Monster.EventManager.AddEventListener( GlobalEvents.UI_Update_SoulStoneLockState, this, "OnChangeLockState" );
	}

	void OnDestroy() {
		// Checks IsCreated first, so that reading Instance during teardown does not depend on the
		// manager still existing.
		if ( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() ) {
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_UPDATE, gameObject );
		}

		Monster.EventManager.RemoveEventListener(this);
	}

	public void OnShow(CharacterData data) {
        myCharacterInfo.SetUpdate_ = true;

        gameObject.SetActive( true );
		charData_ = data;
		myCharacterInfo.data = data;

		// Closes any popups left over from a previous character before the new data is shown.
		AbstractPopupUI<SoulStoneDescPopupUI>.instance.Close();
		AbstractPopupUI<SoulStoneRecommendPopup>.instance.Close();

		if ( null != fistPoint ) {
			fistPoint.SetActive( firstpointActive );
		}
		firstpointActive = false;

		isTutorial = FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.SOULSTONE);
		if (isTutorial) {
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.SOULSTONE);
			TutorialUI.Show(ConstTutorialStep.TS_SOULSTONE_START2, gameObject);
		}
		// Each opening starts in the equipped-first mode, whatever was chosen last time.
		isEquiped = true;
		UpdateUI();
	}

	public void Close() {
		gameObject.SetActive(false);

		// Clearing charData_ makes UpdateUI return early while the screen is closed, even if
		// UI_UPDATE events still arrive.
		curItemList_.Clear ();
		TempcurItemList_.Clear ();
		charData_ = null;
		tempItem_ = null;
	}

	public void UpdateUI() {
		if ( charData_ == null ) return;

		UpdateEquipedSoulStone();
		UpdateItems(curStageTheme_);
		// Builds the sprite name from the slot number, for example slot 2 gives "icon_slot2".
		changeSoulStoneSpr.spriteName = string.Format("icon_slot{0}", charData_.soulstoneSlotNo);


		if ( null != soulStoneRecommendBtn) {
			// The recommend button appears only when the character's grade is at least
			// CommonConst.SoulStoneRecommendGrade.
			soulStoneRecommendBtn.SetActive( charData_.grade >= CommonConst.SoulStoneRecommendGrade );
		}

		LabelEquiPed.text = Localization.Localize("SOULSTONE_EQUIPED");
	}

	/// <summary>
	/// 장착된 스톤을 업데이트한다.
	/// </summary>
	private void UpdateEquipedSoulStone() {
		// Empties every socket first, so a socket with no matching stone stays blank instead of
		// keeping an old stone.
		for ( int i = 0; i < socketList_.Count; i++ ) {
			socketList_[ i ].SetData( null, null );
		}

		if (isTutorial) {
			// Only at these three steps do the sockets show dummy stones and the fixed tutorial
			// sets. At other tutorial steps the sockets stay empty, and the early return skips the
			// real equipment.
			if (TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_SOULSTONE_NUMBER_INFO ||
				TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_SOULSTONE_SET_INFO1 ||
				TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_SOULSTONE_SET_INFO2) {
				for (int i = 0; i < socketList_.Count; i++) {
					// Indexes the dummy id array by socket index, so this relies on socketList_
					// holding no more sockets than the array has ids. The dummies are given no
					// click handler.
					SoulStoneItem itemList = GetDummySoulStoneItem(TUTORIAL_DUMMY_SOULSTONE_ID[i]);
					if (itemList != null) 
					socketList_[i].SetData(itemList, null);
				}
				UpdateSetSlot_Tutorial();
			}
			else {
				UpdateSetSlot();
			}
			return;
		}

		for ( int i = 0; i < charData_.GetEpuipedSoulStoneCount(); i++ ) {
            tempItem_ = charData_.GetEpuipedSoulStoneItem(i);
            if (tempItem_ != null && tempItem_.equipped) {
                // slot_direction is 1-based: slot_direction 3 fills socketList_[2]. Values that
                // fall outside the socket list are skipped.
                int idx = tempItem_.data.slot_direction - 1;
				if ( idx >= 0 && socketList_.Count > idx ) {
					socketList_[ idx ].SetData( tempItem_, OnEquipedSelectHandler );
				}
			}

            tempItem_ = null;
		}

		UpdateSetSlot();
	}

	/// <summary>
	/// Appends every set effect that the equipped stones of one theme activate. It takes the
	/// equipped count, looks up the set for that count, subtracts that set's equipCount and looks
	/// up again. For example, with 5 equipped and a set of equipCount 3 found, the next lookup is
	/// for 2. The loop ends when a lookup returns null.
	/// </summary>
	private void GetApplySetData( StageTheme _theme, ref List< SoulStoneSetData > _list ) {
		int cnt = charData_.GetSoulStoneEquipedCnt( _theme );

        tempSetData_ = SoulStoneDataManager.Instance.GetSetDataByCnt(_theme, cnt);
		while ( null != tempSetData_ ) {
			_list.Add( tempSetData_ );

			cnt -= tempSetData_.equipCount;
			tempSetData_ = SoulStoneDataManager.Instance.GetSetDataByCnt(_theme, cnt);
		}

		tempSetData_ = null;
	}

	private void UpdateSetSlot() {
		List< SoulStoneSetData > list = new List< SoulStoneSetData >();

		// Casts the integers 71 through 76 to themes, then adds Despair and Heaven, so the set
		// slots follow this theme order.
		for ( int i = 71; i <= 76; i++ ) {
			GetApplySetData( (StageTheme)i, ref list );
		}

		GetApplySetData( StageTheme.Despair, ref list );
		GetApplySetData( StageTheme.Heaven, ref list );

		for ( int i = 0; i < setGroupList_.Length; i++ ) {
			setGroupList_[i].Disable();
		}

		// During the tutorial the real set slots stay disabled.
		if(isTutorial)
			return;

		// Fills the slots in list order and skips null or INVALID sets. Sets left over once every
		// slot is used are not shown.
		int groupIdx = 0;
		for ( int i = 0; i < list.Count; i++ ) {
            if (list[i] != null && setGroupList_ != null && setGroupList_.Length > groupIdx && SetEffectType.INVALID != list[i].type_1st) {
                setGroupList_[groupIdx].SetData(list[i]);
                groupIdx++;
            }
		}
	}

	/// <summary>
	/// Shows two fixed sets, WorldFrontier with 3 stones and WorldLava with 2, whatever is actually
	/// equipped.
	/// </summary>
	private void UpdateSetSlot_Tutorial() {
		
		List<SoulStoneSetData> list = new List<SoulStoneSetData>();

		tempSetData_ = SoulStoneDataManager.Instance.GetSetDataByCnt(StageTheme.WorldFrontier, 3);
		if (tempSetData_ != null)
			list.Add(tempSetData_);

		tempSetData_ = SoulStoneDataManager.Instance.GetSetDataByCnt(StageTheme.WorldLava, 2);
		if (tempSetData_!= null)
			list.Add(tempSetData_);

		for (int i = 0; i < setGroupList_.Length; i++) {
			setGroupList_[i].Disable();
		}

		int groupIdx = 0;
		for (int i = 0; i < list.Count; i++) {
			if (list[i] != null && setGroupList_ != null && setGroupList_.Length > groupIdx && SetEffectType.INVALID != list[i].type_1st) {
				setGroupList_[groupIdx].SetData(list[i]);
				groupIdx++;
			}
		}
	}

	private void OnSelectTheme() {
		UICustomCheckbox ck = UICustomCheckbox.current;
		if ( null != ck ) {
			// Choosing a different theme switches to it and resets to equipped-first. If the
			// checkbox with id 1 changes while the theme is Nature, its checked state becomes
			// isEquiped.
			if ( ck.isChecked && UICustomCheckbox.current.radioButtonID != (int)curStageTheme_ ) {
				curStageTheme_ = (StageTheme)UICustomCheckbox.current.radioButtonID;
				isEquiped = true;

			} else if ( 1 == UICustomCheckbox.current.radioButtonID && curStageTheme_ == StageTheme.Nature) {
				isEquiped = ck.isChecked;	
			}
		}


		// Runs whether or not a checkbox is current, so the list is always refreshed after closing
		// the description popup.
		AbstractPopupUI<SoulStoneDescPopupUI>.instance.Close();

		UpdateItems(curStageTheme_);

		LabelEquiPed.text = isEquiped == false ? Localization.Localize("SOULSTONE_ALL") : Localization.Localize("SOULSTONE_EQUIPED");
	}

    /// <summary>
    /// Sort direction, toggled by OnSelectSort. True sorts grade high to low.
    /// </summary>
    bool isGreaterSort = false;

	/// <summary>
	/// 보유중인 스톤 업데이트
	/// </summary>
	private void UpdateItems(StageTheme selectTheme) {
        curItemList_.Clear();
        TempcurItemList_.Clear();

        List<SoulStoneItem> list = GetSoulStoneItemList();

        // A theme whose value is 1 lists stones of every theme. Other themes filter both lists by
        // data.theme.
        if (((int)selectTheme) == 1 ) {
            if (isEquiped == true)
            {
                
                for (int i = 0; i < charData_.GetEpuipedSoulStoneCount(); i++)
                {
                    tempItem_ = charData_.GetEpuipedSoulStoneItem(i);
                    if (tempItem_ != null && true == tempItem_.equipped)
                    {
                        int idx = tempItem_.data.slot_direction - 1;
                        if (idx >= 0 && socketList_.Count > idx)
                        {
                            curItemList_.Add(tempItem_);
                        }
                    }

                    tempItem_ = null;
                }

                for (int i = 0; i < list.Count; i++)
                {
                    if (null != list[i].data && false == list[i].equipped)
                    {
                        TempcurItemList_.Add(list[i]);
                    }
                }
                // The current direction is saved, the second list is sorted greater-first, and the
                // direction is restored, so only one list follows the user's sort choice.
                bool bTestGreaterSort = isGreaterSort;
                SortTempList();
                isGreaterSort = true;
                SortList();
                isGreaterSort = bTestGreaterSort;
            }
            else{

                for (int i = 0; i < list.Count; i++)
                {
                    if (null != list[i].data && false == list[i].equipped)
                    {
                        curItemList_.Add(list[i]);
                    }
                }

                for (int i = 0; i < charData_.GetEpuipedSoulStoneCount(); i++)
                {
                    tempItem_ = charData_.GetEpuipedSoulStoneItem(i);
                    if (tempItem_ != null && true == tempItem_.equipped)
                    {
                        int idx = tempItem_.data.slot_direction - 1;
                        if (idx >= 0 && socketList_.Count > idx)
                        {
                            TempcurItemList_.Add(tempItem_);
                        }
                    }

                    tempItem_ = null;
                }
                bool bTestGreaterSort = isGreaterSort;
                SortList();
                isGreaterSort = true;
                SortTempList();
                isGreaterSort = bTestGreaterSort;
            }


		} else {
            for (int i = 0; i < list.Count; i++)
            {
                if (null != list[i].data && false == list[i].equipped && selectTheme == list[i].data.theme)
                {
                    curItemList_.Add(list[i]);
                }
            }

            for (int i = 0; i < charData_.GetEpuipedSoulStoneCount(); i++)
            {
                tempItem_ = charData_.GetEpuipedSoulStoneItem(i);
                if (tempItem_ != null && true == tempItem_.equipped)
                {
                    if (tempItem_.data.theme == selectTheme)
                    {
                        int idx = tempItem_.data.slot_direction - 1;
                        if (idx >= 0 && socketList_.Count > idx)
                        {
                            TempcurItemList_.Add(tempItem_);
                        }
                    }
                }

                tempItem_ = null;
            }

            // Only the unequipped list is sorted here. The equipped stones keep the order in which
            // charData_ returns them.
            SortList();

		}

        if (((int)selectTheme == 1))
        {
            // Appending from the end reverses TempcurItemList_, so in the all-themes view the
            // trailing group shows its sort reversed.
            for (int i = (TempcurItemList_.Count - 1); i >= 0; i--)
            {
                curItemList_.Add(TempcurItemList_[i]);
            }
        }
        else
        {
            // Inserting at 0 from the last item backwards keeps TempcurItemList_ in its own order
            // in front, so equipped stones lead.
            for (int i = (TempcurItemList_.Count - 1); i >= 0; i--)
            {
                curItemList_.Insert(0, TempcurItemList_[i]);
            }
        }


        int invenCount = FriendManager.instance.GetSoulStoneInvenCnt();
        // In the tutorial the count shown is the number of dummy stones rather than the server
        // inventory count.
        if (isTutorial)
            invenCount = list.Count;

        // The SOULSTONE1 text receives the count as argument 0 and
        // myData.total_inventory_soulstone as argument 1.
        haveCount_.text = string.Format( Localization.Localize("SOULSTONE1"), invenCount, FriendManager.instance.myData.total_inventory_soulstone );

        MakeItems();
	}

    private void SortList() {
        // Compares grade first, then item_id, then ssn, with each direction flipped by
        // isGreaterSort. It then compares slot_direction ascending and enchant_lv descending, and
        // these last two keys ignore the flag.
        curItemList_.Sort(delegate(SoulStoneItem ssi1, SoulStoneItem ssi2) {
            if (ssi1.data.grade > ssi2.data.grade)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.data.grade < ssi2.data.grade)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.item_id < ssi2.item_id)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.item_id > ssi2.item_id)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.ssn < ssi2.ssn)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.ssn > ssi2.ssn)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.data.slot_direction > ssi2.data.slot_direction)
                return 1;
            if (ssi1.data.slot_direction < ssi2.data.slot_direction)
                return -1;
            if (ssi1.enchant_lv < ssi2.enchant_lv)
                return 1;
            if (ssi1.enchant_lv > ssi2.enchant_lv)
                return -1;
            return 0;
        });
    }

    private void SortTempList() {
        // Same comparison as SortList, applied to TempcurItemList_.
        TempcurItemList_.Sort(delegate(SoulStoneItem ssi1, SoulStoneItem ssi2) {
            if (ssi1.data.grade > ssi2.data.grade)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.data.grade < ssi2.data.grade)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.item_id < ssi2.item_id)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.item_id > ssi2.item_id)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.ssn < ssi2.ssn)
                return (isGreaterSort == true) ? -1 : 1;
            if (ssi1.ssn > ssi2.ssn)
                return (isGreaterSort == true) ? 1 : -1;
            if (ssi1.data.slot_direction > ssi2.data.slot_direction)
                return 1;
            if (ssi1.data.slot_direction < ssi2.data.slot_direction)
                return -1;
            if (ssi1.enchant_lv < ssi2.enchant_lv)
                return 1;
            if (ssi1.enchant_lv > ssi2.enchant_lv)
                return -1;
            return 0;
        });
    }

	private List<SoulStoneItem> GetSoulStoneItemList() {

		if (isTutorial) {
			List<SoulStoneItem> list = new List<SoulStoneItem>();
			// Before tutorial step 2212 the list is empty, so the grid shows nothing.
			if (TutorialDataManager.instance.currentStep < 2212) return list;

			for (int i = 0; i < TUTORIAL_DUMMY_SOULSTONE_ID.Length; i++) {
				SoulStoneItem item = GetDummySoulStoneItem(TUTORIAL_DUMMY_SOULSTONE_ID[i]);
				if (item != null) {
					list.Add(item);
				}
			}
			return list;
		}

		// Returns the list held by FriendManager's player data itself, which UpdateItems only
		// reads.
		return FriendManager.instance.myData.soulStoneItemList;
	}

	private SoulStoneItem GetDummySoulStoneItem(int id) {
		
		SoulStoneItem item = new SoulStoneItem();
		
		// Dummy stones get ssn -1 and are never equipped. Only item_id comes from the tutorial id
		// array.
		item.ssn = -1;
		item.item_id = id;
		item.enchant_lv = 0;
		item.equipped = false;

		return item;
	}

	private void MakeItems() {
		itemGrid_.Clear();

		List<object> list = new List< object >();
		for ( int i = 0; i < curItemList_.Count; i++ ) {
			// Each item carries this GameObject before the list is boxed into objects for the
			// grid.
			curItemList_[ i ].gameobj = gameObject;
			list.Add( curItemList_[ i ] );
		}

		itemGrid_.SetDataList( soulStonePrefab_, list );
		itemGrid_.Reposition();

        // Expects the grid to sit inside a UIScrollView, and scrolls back to the start after each
        // rebuild.
        UIScrollView scroll_ = NGUITools.FindInParents<UIScrollView>(itemGrid_.gameObject);
        scroll_.ResetPosition();
	}

	/// <summary>
	/// 보유중인 슬롯 클릭시
	/// </summary>
	public void OnSelectHandler( SoulStoneItem item ) {
		// Passes both callbacks, so a stone in the grid can be equipped or sold from the popup.
		AbstractPopupUI<SoulStoneDescPopupUI>.instance.Open( charData_, item, item.equipped, OnEquipedSuccess, OnSellSuccess );
	}

	/// <summary>
	/// 장착된 슬롯 클릭시
	/// </summary>
	private void OnEquipedSelectHandler( SoulStoneItem item ) {
		// Socket stones always open as equipped and get no sell callback.
		AbstractPopupUI<SoulStoneDescPopupUI>.instance.Open( charData_, item, true, OnEquipedSuccess );
	}

	private void OnEquipedSuccess() {
		// Equipping changes both the grid and the sockets, so both are rebuilt.
		UpdateItems(curStageTheme_);
		UpdateEquipedSoulStone();
	}

	private void OnSellSuccess() {
		UpdateItems(curStageTheme_);

		// Lets other UI refresh after a sale, and marks ManageSoulStoneList for an update if it
		// exists.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );

		if ( null != ManageSoulStoneList.instance ) {
			ManageSoulStoneList.instance.update = true;
		}
	}

	public void OnClickSoulStoneRecommend() {
		if ( null != fistPoint ) {
			fistPoint.SetActive( firstpointActive );
		}
		AbstractPopupUI<SoulStoneRecommendPopup>.instance.Show();
	}

	public void OnSelectSort()
	{
		// Flips the direction and rebuilds the list, then rotates the sort icon to match.
		isGreaterSort = (isGreaterSort == true) ? false : true;
		UpdateItems(curStageTheme_);

        if (sortIcon_ != null)
        {
            Quaternion rotation = Quaternion.identity;
            rotation.z = (isGreaterSort == true) ? -180 : 0;
            sortIcon_.localRotation = rotation;
        }
	}
	private void OnStepStart(TutorialData data) {
		if(data.step == ConstTutorialStep.TS_SOULSTONE_VIEW_STONE ||
			data.step == ConstTutorialStep.TS_SOULSTONE_NUMBER_INFO) {
			// Refreshes at these steps so the dummy sockets and list appear for the step that
			// explains them.
			UpdateUI();
		}
		
		if (data.step == ConstTutorialStep.TS_SOULSTONE_VIEW_PREFAB01) {
			return;
		}

		if (data.step == ConstTutorialStep.TS_SOULSTONE_SELECT_SLOT1) {
			if (tutoFrontierCheckBox != null) {
				TutorialUI.SetArrowPosition(tutoFrontierCheckBox.gameObject);
			}
		}
		else if (data.step == ConstTutorialStep.TS_SOULSTONE_SELECT_SLOT2) {
			if (tutoLavaCheckBox != null) {
				TutorialUI.SetArrowPosition(tutoLavaCheckBox.gameObject);
			}
		}
		else if (data.step == ConstTutorialStep.TS_SOULSTONE_RECOMMEND_CLICK) {
			if (soulStoneRecommendBtn != null) {
				TutorialUI.SetArrowPosition(soulStoneRecommendBtn.gameObject);
			}
		}

	}

	private void OnStepEnd(TutorialData data) {
		if (data.step == ConstTutorialStep.TS_SOULSTONE_COMPLETE) {
			// The tutorial is finished only after the server answers, through
			// onSuccessTutorialEnd.
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.SOULSTONE, gameObject, "onSuccessTutorialEnd");
		}
		else if (data.step == ConstTutorialStep.TS_SOULSTONE_SELECT_SLOT2) {
			// Checks the Lava theme box on the player's behalf as the step ends.
			if(tutoLavaCheckBox != null) 
				tutoLavaCheckBox.isChecked = true;
		}
		else if (data.step == ConstTutorialStep.TS_SOULSTONE_RECOMMEND_CLICK) {
			AbstractPopupUI<SoulStoneRecommendPopup>.instance.Show();
		}
		else if (data.step == ConstTutorialStep.TS_SOULSTONE_RECOMMEND_CLOSE) {
			AbstractPopupUI<SoulStoneRecommendPopup>.instance.Close();
		}
	}

	void onSuccessTutorialEnd(string text) {
		// Leaves tutorial mode before UpdateUI, so the real stones and set slots replace the
		// dummies.
		isTutorial = false;
		UpdateUI();
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.SOULSTONE, text);
		CyraVan.TutorialReward(TUTORIAL_STEP.SOULSTONE, null, null, null);
	}

	private void OnChangeLockState(long isn, bool locked) {
		// Finds the first grid slot whose isn matches, updates only its lock display, and stops
		// there.
		for (int i = 0; i < itemGrid_.GetItemCount(); i++) {
			GameObject slotObject = itemGrid_.GetItem(i);
			if (slotObject == null)continue;
			SoulStoneSlot slot = slotObject.GetComponent<SoulStoneSlot>();
			if (slot == null)continue;
			if (slot.isn == isn) {
				slot.UpdateUI(locked);break;
			}
		}
	}
}
