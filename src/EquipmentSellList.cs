/*
 * Shows the player's unequipped inventory items in a UICustomGrid and keeps the held/max count
 * label and the extend button in step with the inventory data in FriendManager. Most refreshes are
 * deferred: Start, OnEnable, the sort toggle and OnUpdate set update_, and the next Update
 * rebuilds the list once and then runs the equip-tutorial check. OnEnable and OnDisable share the
 * SharedData.isManageClear[2] flag with the rest of the lobby to decide whether coming back to
 * this screen needs a full rebuild or only a reposition. A selectedISN set from outside makes the
 * next rebuild or reposition scroll to that item, and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 * @mainpage	EquipmentSellList.cs
 @verbatim

	관리 - 인벤토리 목록
 
 @endverbatim
*/
//-----------------------------------------------------------------------------
[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentSellList")]
//-----------------------------------------------------------------------------
public class EquipmentSellList : MonoBehaviour, Monster.IEventListener
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened list and
	/// is null once that list is destroyed.
	/// </summary>
	public static EquipmentSellList instance = null;
	
	public GameObject	prefab;
	public UILabel		countLabel;		///< 보유면적 (최대면적)
	public UIButton		buttonExtend;	///< 인벤토리 확장 버튼
	public UISprite		sortIcon;

	/// <summary>
	/// Only values above zero are acted on; UpdateList and RefreshGridData scroll to the matching
	/// slot and then reset this to 0 whether or not a match was found.
	/// </summary>
	public long selectedISN
	{
		get { return selectedISN_; }
		set { selectedISN_ = value; }
	}

	//-----------------------------------------------------------------------------
	private void Awake()
	{
		instance = this;
		// The grid must sit on this same GameObject; every list method below uses grid_ without a
		// null check.
		grid_ = gameObject.GetComponent<UICustomGrid>();
		// sortIcon must be assigned in the inspector, because Awake dereferences it.
		sortIconTransForm = sortIcon.transform;
	}

	//-----------------------------------------------------------------------------
	// Callback
	//-----------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Instance is only touched when IsCreated reports the manager exists, so teardown does not
		// go through Instance when there is no manager.
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, this.gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, this.gameObject);
		}
		Monster.EventManager.RemoveEventListener(this);
		
		instance = null;
	}

	/**
	@brief	초기화
	*/
	//-----------------------------------------------------------------------------
	private void Start()
	{
		// The handler names are passed as strings and must match OnUpdateUI and UpdateCount below;
		// both listeners are removed again in OnDestroy.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, this.gameObject, "OnUpdateUI");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, this.gameObject, "UpdateCount");
		// The lock-state event is routed to OnChangeItemLockState, which redraws the existing
		// slots without rebuilding the list.
		Monster.EventManager.AddEventListener(GlobalEvents.UI_Update_ItemLockState, this, "OnChangeItemLockState");
		// Makes the first Update build the list.
		update_ = true;
	}

	/**
	@brief	uiroot가 활성화될때마다 호출됨			
	*/
	//-----------------------------------------------------------------------------
	private void OnEnable()
	{
		// The tutorial check is re-armed on every enable, even when the list itself is not
		// rebuilt.
		checkTutorial_ = true;
		// In the Manage scene a rebuild happens only when flag [2] is set, and the flag is
		// consumed; otherwise the grid is left as it was, which works because OnDisable does not
		// clear it in this scene.
		if( LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
		{
			if( SharedData.isManageClear[2] )
			{
				update_ = true;
				SharedData.isManageClear[2] = false;
			}
			else
			{
				return;
			}
		}
		else if( LobbySceneBase.IsCurrentScene(LobbyScene.Enchant) )
		{
			// In the Enchant scene the same flag is consumed. When it is not set, the existing
			// grid is only repositioned and scrolled to selectedISN, with no rebuild.
			if( SharedData.isManageClear[2] )
			{
				update_ = true;
				SharedData.isManageClear[2] = false;
			}
			else
			{
				RefreshGridData();
			}
		}
		else
		{
			// Any other scene always rebuilds on enable.
			update_ = true;
		}
	}

	/**
	@brief	uiroot가 비활성화될때마다 호출됨
	*/ 
	//-----------------------------------------------------------------------------
	private void OnDisable()
	{
		// In the Manage scene the grid keeps its slots so it can be shown again unchanged.
		if( LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
		{
			return;
		}
		
		// Elsewhere the slots are dropped. If flag [2] had already been consumed, every
		// isManageClear entry is set back to true, so the next enable in Manage or Enchant
		// rebuilds the list.
		grid_.Clear();
		if( !SharedData.isManageClear[2] )
		{
			for( int i = 0; i < SharedData.isManageClear.Length; ++i )
			{
				SharedData.isManageClear[i] = true;
			}
		}
	}

	//-----------------------------------------------------------------------------
	private void OnUpdate()
	{
		update_ = true;
	}

	/**
	@brief	한번만 체크해서 화면 갱신			
	*/
	//-----------------------------------------------------------------------------
	private void Update()
	{
		// However many refresh requests arrive in a frame, the list is rebuilt at most once. A
		// rebuild also re-arms the tutorial check so that it runs after the new list exists.
		if( update_ )
		{
			UpdateUI();
			update_ = false;
			checkTutorial_ = true;
		}

		if( checkTutorial_ )
		{
			checkTutorial_ = false;
			CheckTutorial();
		}
	}

	//-----------------------------------------------------------------------------
	/**
	@brief	튜토리얼 체크한다.
	*/
	private void CheckTutorial()
	{
		// 제작 튜토리얼 체크
		if( FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.EQUIP) == true &&
			FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EQUIP) == false )
		{
			// This runs only when the equip tutorial should start and is not already playing. It
			// looks at the character in slot 1. For four classes it shows an error popup and does
			// not mark the tutorial as playing, so the check repeats on the next trigger. Null
			// data falls through to starting the tutorial.
			CharacterData data = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
			if (data != null &&  data.characterClass == CHARACTER_CLASS.ORIENTAL)
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR04"));
			}
			else if( data != null && data.characterClass == CHARACTER_CLASS.DESTRUCTION )
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR06"));
			}
			else if( data != null && data.characterClass == CHARACTER_CLASS.DIMENTIONAL )
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR07"));
			}
			else if( data != null && data.characterClass == CHARACTER_CLASS.NATURE)
            {
                PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR09"));
            }
			else
			{
				// The tutorial steps report back to this object (see OnStepEnd). Marking the step
				// as playing stops later checks from starting it a second time.
				TutorialUI.Show(TUTORIAL_STEP.EQUIP_TUTORIAL_START, gameObject);
				FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.EQUIP);
			}
		}
	}

	/**
	@brief	
	튜토리얼 - 단계 종료
	@param data	단계 정보
	*/
	//-----------------------------------------------------------------------------
	void OnStepEnd(TutorialData data)
	{
		// Only the show-character step is handled; every other step is ignored here.
		switch (data.step)
		{
			// 슬롯 광선 표시
			case (int)TUTORIAL_STEP.EQUIP_TUTORIAL_SHOW_CHARACTER :
			{
				// 꾼 슬롯 선택
				int slot = 1;
				// Uses slot 1, the same slot that CheckTutorial inspects.
				CharacterData my_data = FriendManager.instance.GetMyCharacterDataBySlotIndex(slot);
				CharacterInfoManage.instance.ShowCharacterInfo(my_data, CharacterInfoManage.AccessType.None);
				CharacterInfoManage.instance.TagSelectCharacterSlot(slot);
				break;
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	private void OnGradeSort()
	{
		// Flips the order and requests a deferred rebuild; the icon rotation follows the new
		// direction.
		isHighGradeSort_ = !isHighGradeSort_;
		update_ = true;
		
		if(sortIconTransForm != null)
		{
			Quaternion rotate = Quaternion.identity;
			rotate.z = isHighGradeSort_ ? 0f : -180f;
			sortIconTransForm.localRotation = rotate;
        } 
	}

	/**
	@brief	일괄 판매
	*/
	private void OnPackageSell()
	{
		// Passes the current sort direction on to the popup.
		EquipmentPackageSellPopup.Show(isHighGradeSort_);
	}
	//-----------------------------------------------------------------------------
	private void OnClickLockRelease()
	{
		LockReleaseEquipPopup.Show();
	}
	//-----------------------------------------------------------------------------
	private void OnPackageDecompose()
	{
		// Passes the current sort direction on to the popup.
		EquipmentDecomposePopup.Show(isHighGradeSort_);
	}

	//-----------------------------------------------------------------------------
	private void UpdateUI()
	{
		// The count label is updated before the list is rebuilt.
		UpdateCount();
		UpdateList();
	}

	/**
	@brief	보유면적 (최대면적)
	*/
	private void UpdateCount()
	{
		if(countLabel != null)
		{
			// The LOBBY16 format receives the current inventory count and then max_count.
			countLabel.text = string.Format(Localization.Localize("LOBBY16"), FriendManager.instance.GetInventoryCount(), FriendManager.instance.myData.inventory_equipment_info.max_count);

			if(buttonExtend != null)
			{
				// The button stays enabled only while max_count is below max_expand_count: 100 of
				// 120 enables it, and 120 of 120 disables it.
				if(FriendManager.instance.myData.inventory_equipment_info.max_count < FriendManager.instance.myData.inventory_equipment_info.max_expand_count)
				{
					buttonExtend.isEnabled = true;
				}
				else
				{
					buttonExtend.isEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Copies every unequipped entry of inventory_list into a fresh object list, which is the type
	/// the grid takes, then sorts it.
	/// </summary>
	List<System.Object> GetSortedList()
	{
		List<System.Object> list = new List<System.Object>();
		for( int i = 0; i < FriendManager.instance.myData.inventory_list.Count; ++i )
		{
			InventoryData data = FriendManager.instance.myData.inventory_list[i];
			// Equipped items are never listed.
			if( !data.equipped )
			{
				list.Add(data);
			}
		}
		// With isHighGradeSort_ true the keys are: grade descending, mainCate ascending, subCate
		// ascending, enchant_lv descending, item_id descending, isn ascending. With it false every
		// key is reversed. Example with high sort: grades 3 and 5 give l=3, r=5, which returns 1,
		// so the grade-5 item comes first.
		list.Sort((l_value, r_value)=>{
			InventoryData l_data = l_value as InventoryData;
			InventoryData r_data = r_value as InventoryData;
			if( l_data.data.grade < r_data.data.grade )
			{
				return isHighGradeSort_ ? 1 : -1;
			}
			if( l_data.data.grade > r_data.data.grade )
			{
				return isHighGradeSort_ ? -1 : 1;
			}

			if( l_data.data.mainCate < r_data.data.mainCate )
			{
				return isHighGradeSort_ ? -1 : 1;
			}
			if( l_data.data.mainCate > r_data.data.mainCate )
			{
				return isHighGradeSort_ ? 1 : -1;
			}

			if( l_data.data.subCate < r_data.data.subCate )
			{
				return isHighGradeSort_ ? -1 : 1;
			}
			if( l_data.data.subCate > r_data.data.subCate )
			{
				return isHighGradeSort_ ? 1 : -1;
			}

			if( l_data.enchant_lv < r_data.enchant_lv )
			{
				return isHighGradeSort_ ? 1 : -1;
			}
			if( l_data.enchant_lv > r_data.enchant_lv )
			{
				return isHighGradeSort_ ? -1 : 1;
			}

			if( l_data.item_id < r_data.item_id )
			{
				return isHighGradeSort_ ? 1 : -1;
			}
			if( l_data.item_id > r_data.item_id )
			{
				return isHighGradeSort_ ? -1 : 1;
			}

			if( l_data.isn < r_data.isn )
			{
				return isHighGradeSort_ ? -1 : 1;
			}
			if( l_data.isn > r_data.isn )
			{
				return isHighGradeSort_ ? 1 : -1;
			}

			// Two items compare equal only when every key matches, including isn.
			return 0;
		});
		return list;
	}

	/**
	@brief	아이템 목록
	*/
	private void UpdateList()
	{
		// Replaces the grid contents with a freshly sorted list built from the prefab;
		// repositionNow asks the grid to lay out again.
		grid_.SetDataList(prefab, GetSortedList());
		grid_.repositionNow = true;

		// UpdateList expects a UIScrollView among this object's parents and uses it without a null
		// check.
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		scrollView.ResetPosition();

		if( 0 < selectedISN )
		{
			// A negative index is treated as "not found", and in that case nothing is scrolled.
			int objectIdx = grid_.FindItemObjectIdx(data=>((data as InventoryData).isn == selectedISN));
			if( 0 <= objectIdx )
			{
				grid_.ShowItem(objectIdx);
			}
			selectedISN = 0L;
		}
	}

	/**
	@brief	아이템을 판매한 경우
	*/
	private void UpdateEquipment(GameObject obj)
	{
		// Removes one slot object. When kShowListMinCount (4) or fewer slots remain, the scroll
		// view is reset, and then a full UpdateUI runs.
		grid_.DeleteItem(obj);

		if (grid_.GetItemCount() <= kShowListMinCount)
		{
			UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			scrollView.ResetPosition();
		}

		UpdateUI();
	}
	/// <summary>
	/// Does the same reposition and scroll-to-selection as UpdateList, but keeps the current grid
	/// data.
	/// </summary>
	private void RefreshGridData()
	{
		grid_.repositionNow = true;

		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		scrollView.ResetPosition();

		if( 0 < selectedISN )
		{
			int objectIdx = grid_.FindItemObjectIdx(data=>((data as InventoryData).isn == selectedISN));
			if( 0 <= objectIdx )
			{
				grid_.ShowItem(objectIdx);
			}
			selectedISN = 0L;
		}
	}

	void OnShowEquipmentPackage()
	{
		// Always passes false, whatever the current sort direction is.
		EquipmentPackageSellPopup.Show(false);
	}

	/// <summary>
	/// Ignores both arguments and asks every slot's EquipmentListSlot_layerUI to redraw itself.
	/// </summary>
	void OnChangeItemLockState(long isn, bool locked)
	{
		for (int i = 0, imax = grid_.GetItemCount(); i < imax; ++i)
		{
			GameObject item = grid_.GetItem(i);
			if (item != null)
			{
				EquipmentListSlot_layerUI style = item.GetComponent<EquipmentListSlot_layerUI>();
				if (style != null)
				{
					style.UpdateUI();
				}
			}
		}
	}

	
	/**
	@brief	UI 갱신 이벤트
	@param[in]	evt		EventManager가 관리하는 단순정보 
	*/
	//-----------------------------------------------------------------------------
	private void OnUpdateUI(CustomEventObj evt)
	{
		// The flag is read only when evt is non-null and carries the "onInventoryChange" key, and
		// its value is cast to bool. True swaps the data in place; false rebuilds at once instead
		// of waiting for Update.
		bool inventoryChange = evt != null && evt.arguments.ContainsKey("onInventoryChange") ? (bool)evt.arguments["onInventoryChange"] : false;

		if( inventoryChange )
		{
			OnUpdateChange();
		}
		else
		{
			UpdateUI();
		}
	}

	/// <summary>
	/// Hands the sorted list to ChangeDataList instead of SetDataList and updates the count. Unlike
	/// UpdateList, it does not look at selectedISN, and it resets the scroll only if a scroll view
	/// is found.
	/// </summary>
	private void OnUpdateChange()
	{
		grid_.ChangeDataList(GetSortedList());

		UpdateCount();
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if(null != scrollView)
		{
			scrollView.ResetPosition();
		}
	}

	private UICustomGrid grid_;
	private const int kShowListMinCount = 4;
	private bool update_;
	private UnityEngine.Transform sortIconTransForm;
	/// <summary>
	/// Starts as true, so the first display lists the highest grades first.
	/// </summary>
	private bool isHighGradeSort_ = true;
	private long selectedISN_;
	/// <summary>
	/// Set by OnEnable and after each rebuild; Update consumes it and runs CheckTutorial once.
	/// </summary>
	private bool checkTutorial_;
};
