/*
 * Builds a list of unequipped inventory items for the player to pick as material for a
 * training-equipment step-up on one slot of a character, then sends the picks to the server. Show
 * stores the request values, and Init rebuilds the slot grid: the inventory is filtered by one of
 * three rules, sorted, and enchanted items are moved to the end. UpdateItemCheckBySlot tracks
 * checkbox changes, caps the picks at the needed count and sends enchanted items through a warning
 * popup first. After the select confirmation, RunSelect sends the query, and onSuccess either
 * shows the error or applies the server's training info, missions and deleted items, then calls
 * the completion handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TrainingEquipStepUpMatEquipSelectPopup : AbstractPopupUI<TrainingEquipStepUpMatEquipSelectPopup>, IEscapeListener
{
	public UIScrollView m_panel;
	public UIGrid       m_grid;
	public GameObject   m_prefab;
	public UIButton     m_button;
	public UILabel      m_Count;
	public GameObject   m_EmptyItem;

	CharacterData targetCharData;		// 캐릭터 데이타

	/// <summary>
	/// The meaning of this value depends on the filter branch in UpdateUI: a subCate for summons,
	/// data.id / 100 when _Lv is above 0, and otherwise an exact item_id. RunSelect also packs it
	/// as _ItemId * 100 + _Lv.
	/// </summary>
	int _ItemId;						// 아이템 아이디 (소환수 서브타입 (E_SUB_CATE) |타입 아이템[ex : 방어력 증가 무기 5장] 은 mainCate + (grade*100) )
	int _NeedCount;						// 필요개수
	int _Lv;							// 제한 레벨 ( 타입 : 구분용)
	int _slotIdx;						// 현재 슬롯 번호
	System.Action completeListener_;	// 완료 핸들러

	/// <summary>
	/// When true, both comparers put higher grades first and every other key in ascending order;
	/// false reverses every key.
	/// </summary>
	bool isHighGradeSort_ = true;							// 정렬 방향
	/// <summary>
	/// Holds the enchanted slot while its warning popup is open, so RunEnchantLvUpOk or
	/// RunEnchantLvUpCancel can act on it.
	/// </summary>
	EquipmentDecomposeSlot enchantlvUp;									// 강화 경고 아이템 
	List<InventoryData> curItemList_ = new List<InventoryData> ();		// 인벤토리에서 읽어온 정보
	/// <summary>
	/// Its count drives the counter label and the select button, and RunSelect sends one isn per
	/// entry.
	/// </summary>
	List<EquipmentDecomposeSlot> AddItemList_ = new List<EquipmentDecomposeSlot>();		// 선택한 장비
	E_SUB_CATE subcat_ = E_SUB_CATE.eSC_ORIENT_WEAPON;			// 장비 타입

	/// <summary>
	/// - 해당 팝업을 보여준다.
	/// </summary>
	public static void Show (ref CharacterData charData, int itemID, int Count, int lv, E_SUB_CATE subcat, int slotIdx, System.Action completeListener)
	{
		// Only the CharacterData reference is stored, so the server results written in onSuccess
		// land on the caller's object.
		instance.OnShow (ref charData, itemID, Count, lv, subcat, slotIdx, completeListener);
	}

	protected void OnShow (ref CharacterData charData, int itemID, int Count, int lv, E_SUB_CATE subcat, int slotIdx, System.Action completeListener)
	{
		base.OnShow();

		_ItemId = itemID;
		_NeedCount = Count;
		_Lv = lv;
		_slotIdx = slotIdx;
		targetCharData = charData;
		completeListener_ = completeListener;
		subcat_ = subcat;

		// Init clears the last selection, so reopening the popup starts with no picks.
		Init ();
	}

	public bool OnEscapeMessage()
	{
		OnClickClose ();
		return true;
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		base.OnClose ();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		OnDisable ();
	}

	void OnEnable()
	{
		// Registers for escape handling only while the popup is active; OnDisable undoes it.
		LobbySceneBase.AddEscapeUI (this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI (this);
	}

	/// <summary>
	/// 초기화
	/// </summary>
	void Init()
	{
		AddItemList_.Clear ();

		UpdateUI ();
		// Starts the counter at 0, which also disables the select button.
		UpdateCount (0);
	}

	/// <summary>
	/// 유아이 업데이트
	/// </summary>
	void UpdateUI()
	{
		bool isSummons = EquipTrainingDataManager.IsSummonsType (_ItemId);
		curItemList_.Clear ();
		List<InventoryData> inven_list = FriendManager.instance.myData.inventory_list;

		// 인벤토리 장비중 선택한 장비만 구성
		if(isSummons)
		{
			// Summons branch: keeps unequipped character equipment whose subCate equals _ItemId
			// and whose item limitLv is at least _Lv.
			for(int i = 0; i < inven_list.Count; ++i)
			{
				if(inven_list[i].data == null)
					continue;

				if(inven_list[i].equipped)
					continue;

				if(inven_list[i].data.isCharacterEquipment == false)
					continue;

				if(_ItemId != (int)inven_list[i].data.subCate)
					continue;

				if(_Lv > inven_list[i].limitLv)
					continue;

				curItemList_.Add(inven_list[i]);
			}
		}
		else
		{
			// Type branch: items match by integer division of data.id, so data.id 1203 gives 12
			// and matches _ItemId 12, provided data.limitLv is at least _Lv.
			if(_Lv > 0)
			{
				for(int i = 0; i < inven_list.Count; ++i)
				{
					if(inven_list [i].data == null)
						continue;

					if(inven_list[i].equipped) 
						continue;

					int idx = inven_list[i].data.id / 100;
					if(idx != _ItemId || _Lv > inven_list[i].data.limitLv)
						continue;

					curItemList_.Add(inven_list[i]);
				}
			}
			else
			{
				// With no level requirement, only an exact item_id match counts.
				for(int i = 0; i < inven_list.Count; ++i)
				{
					if(inven_list[i].data == null)
						continue;

					if(inven_list[i].equipped) 
						continue;

					if(inven_list[i].item_id != _ItemId)
						continue;

					curItemList_.Add(inven_list[i]);
				}
			}
		}

		// 정렬 (등급, 메인분류, 서브분류, 강화, 레벨, 아이템 번호, isn)
		curItemList_.Sort(CompareToEquipInfoByItemNo);

		// 강화된 장비랑 아닌거 선택 순서 모레밀기
		SortByEnchantLv (curItemList_);

		// 슬롯을 만든다.
		m_grid.ClearImmediate ();
		// One slot is made per filtered item, in sorted order, and is handed this popup's
		// gameObject.
		for(int j = 0; j < curItemList_.Count; ++j)
		{
			EquipmentDecomposeSlot script = m_grid.Add(m_prefab).GetComponent<EquipmentDecomposeSlot>();
			script.SetData(curItemList_[j], gameObject);
		}
		m_grid.Reposition();
		m_panel.ResetPosition();

		// The empty-list placeholder shows only when no inventory item passed the filter.
		m_EmptyItem.SetActive (curItemList_.Count <= 0);
	}

	/// <summary>
	/// Moves enchanted items behind the others. RemoveAll keeps the unenchanted items in their
	/// sorted order, and the enchanted group is re-sorted by CompareToEquipInfoByEnchantLv.
	/// Example: [A(0), B(2), C(0), D(1)] becomes [A, C] followed by B and D sorted by that
	/// comparer.
	/// </summary>
	void SortByEnchantLv(List<InventoryData> list)
	{
		// 리스트 분류
		List<InventoryData> tempList = new List<InventoryData> ();
		int idx = -1;
		for(int i = 0; i < list.Count; ++i)
		{
			if(list[i].enchant_lv > 0)
			{
				if(idx == -1)
					idx = i;

				tempList.Add(list[i]);
			}
		}

		// idx serves only as a flag that at least one enchanted item was found.
		if(idx != -1)
		{
			list.RemoveAll(item => item.enchant_lv > 0);
		}

		tempList.Sort (CompareToEquipInfoByEnchantLv);
		list.AddRange (tempList);
	}

	// 슬롯 체크박스 업데이트
	void UpdateItemCheckBySlot(EquipmentDecomposeSlot item)
	{
		// Slots are matched by reference, so the same slot is never counted twice.
		EquipmentDecomposeSlot exists = AddItemList_.Find(delegate(EquipmentDecomposeSlot arg) {
			return arg == item;
		});

		if(item.CheckBox.isChecked)
		{
			// Once the picks reach _NeedCount, a new tick is undone and a message is shown. With
			// _NeedCount 5 and five picks, a sixth tick is reverted.
			if(AddItemList_.Count >= _NeedCount)
			{
				item.CheckBox.isChecked = false;

				PopupUI.instance.ShowOk(Localization.Localize("EVENT_EXCHANGE_12"));
				return;
			}

			// 강화된 아이템은 경고 팝업을 띄운다.
			if(null != item && 0 < item.Data.enchant_lv)
			{
				// The enchanted item is not added yet and the counter is not refreshed; it joins
				// the picks only if the player confirms in RunEnchantLvUpOk.
				enchantlvUp = item;
				PopupUI.instance.ShowOkCancel (Localization.Localize("TRAINIG_EQUIP_ENCHANTUP"), gameObject, "RunEnchantLvUpOk", "RunEnchantLvUpCancel");
				return;
			}

			if(null == exists)
			{
				AddItemList_.Add (item);
			}
		}
		else
		{
			// Unticking a slot drops it from the picks, if it was there.
			if(null != exists)
				AddItemList_.Remove (exists);
		}


		UpdateCount (AddItemList_.Count);
	}

	void UpdateCount(int count)
	{
		// The localized format receives the current count and the required count, for example 3
		// and 5.
		m_Count.text = string.Format (Localization.Localize ("TRAINIG_STEPUP20"), count, _NeedCount);

		// The select button is enabled as soon as one item is picked, even if fewer than
		// _NeedCount are chosen.
		bool enable = count > 0;
		m_button.isEnabled = enable;
	}

	void RunEnchantLvUpOk()
	{
		EquipmentDecomposeSlot exists = AddItemList_.Find(delegate(EquipmentDecomposeSlot arg) {
			return arg == enchantlvUp;
		});

		// Guards against adding the same slot twice if its warning is answered again.
		if(null == exists)
		{
			AddItemList_.Add (enchantlvUp);
		}

		UpdateCount (AddItemList_.Count);
	}

	void RunEnchantLvUpCancel()
	{
		// On cancel, the tick is removed and the pending slot is cleared; on confirm, enchantlvUp
		// stays set.
		enchantlvUp.CheckBox.isChecked = false;
		enchantlvUp = null;
	}

	[NGUIEventHandler]
	void OnClickSelect()
	{
		// RunSelect runs only if the player confirms this popup.
		PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_EQUIP_STEPUP1"), gameObject, "RunSelect");
	}

	void RunSelect()
	{
		StringBuilder sb = new StringBuilder(128);
		// The query carries sid, csn, subcategory, an itemslot value and a repeated src_isns
		// field. For _ItemId 12 and _Lv 5, itemslot is 1205.
		sb.Append("enchantorientalitemaddmaterial?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&csn=").Append(targetCharData.csn);
		sb.Append("&subcategory=").Append((int)subcat_);
		sb.Append("&itemslot=").Append(_ItemId * 100 + _Lv);

		for(int i = 0; i < AddItemList_.Count; ++i)
		{
			sb.Append("&src_isns=").Append(AddItemList_[i].Data.isn);
		}

		// The reply is parsed as EnchantEquipAddMaterial and handed to onSuccess.
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.EnchantEquipAddMaterial), "onSuccess", true, false, true);
	}

	void onSuccess(IJsonPacket response, string text, bool failed)
	{
		// The popup closes before either outcome is handled, so any error message appears after it
		// is gone.
		OnClose ();

		if(failed)
		{
			// Known server error codes map to their own localized messages; any other text is
			// shown through the ERROR0 format.
			if(text.Equals("not-exists-character")) //캐릭터 정보 없음
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR1"));
			}
			else if(text.Equals("not-oriental-character")) // 오리엔탈 캐릭터가 아님
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR2"));
			}
			else if(text.Equals("max-enchant-level")) // 최고 강화 단계에 도달함
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR3"));
			}
			else if(text.Equals("not-exists-item")) // 인벤토리에 아이템 없음
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR4"));
			}
			else if(text.Equals("exists-equiped-material")) // 장착 중인 아이템 포함
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR5"));
			}
			else if(text.Equals("exists-locked-material")) // 잠금 설정된 아이템 포함
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR6"));
			}
			else if(text.Equals("already-enough-condition")) // 이미 다음 요구조건 충족
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR7"));
			}
			else if(text.Equals("not-material-item")) // 재료 아이템 없음
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR8"));
			}
			else if(text.Equals("over-qty-material-item")) // 재료 아이템 개수 오류
			{
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR9"));
			}
			else if(text.Equals("stored-character")) //해당 캐릭터는 현재 기지(공간)에 없습니다.
			{
				PopupUI.instance.ShowOk( Localization.Localize("STORAGE_CHAR_IN_STORAGE"));
			}
			else
			{
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text));
			}
		}
		else
		{
			WWWPacket.EnchantEquipAddMaterial response_item = response as WWWPacket.EnchantEquipAddMaterial;
			// Gathers the sn, id and grade of each consumed item for the progress log.
			CyraVan.SimpleItemData _tmpSimpleItemData = new CyraVan.SimpleItemData();
			List<CyraVan.SimpleItemData> _tmpSimpleItemDataList = new List<CyraVan.SimpleItemData>();
			if(null != response_item)
			{
				// 새롭게 변경된 장비&친밀 정보
				targetCharData.trainingEquip_info.Clear();
				for(int j = 0; j < response_item.detail.training_info.Count; ++j)
				{
					WWWPacket.TrainingEquipInfo equip_info = response_item.detail.training_info[j];
					targetCharData.trainingEquip_info.Add(new TrainingMaterialCharData(equip_info.itemid, equip_info.qty));
				}
				// 미션 업데이트
				MissionManager.UpdateMissionList(response_item.detail.mission_list);
				// 재료 아이템 삭제
				for(int j = 0; j < response_item.detail.del_isns.Count; ++j)
				{
					// The item's id and grade are read before the item is removed from the
					// inventory on the next lines.
					InventoryData data = FriendManager.instance.FindInventoryItem(response_item.detail.del_isns[j]);
					_tmpSimpleItemData._sn = response_item.detail.del_isns[j];
					_tmpSimpleItemData._id = data.item_id;
					_tmpSimpleItemData._grade = (int)data.grade;
					_tmpSimpleItemDataList.Add(_tmpSimpleItemData);
					FriendManager.instance.RemoveInventory(response_item.detail.del_isns[j]);
				}
			}

			// 교관 강화 로그
			int lv = CommonUtil.GetTrainingEquipEnchantLv(targetCharData, subcat_);
			int dan = EquipTrainingDataManager.GetDan( targetCharData.character, lv, subcat_ );
			CyraVan.TrainingEquipProgress(targetCharData.csn, targetCharData.character, lv, subcat_, dan, _slotIdx, _tmpSimpleItemDataList);

			// The completion handler runs only on success.
			if(null != completeListener_)
				completeListener_();
		}
	}

	/// <summary>
	/// With isHighGradeSort_ true, items sort by grade descending, then ascending by mainCate,
	/// subCate, enchant_lv, limitLv, item_id and isn. It returns 0 only when every key, isn
	/// included, is equal.
	/// </summary>
	int CompareToEquipInfoByItemNo(InventoryData l, InventoryData r)
	{
		// 레어도 정렬
		if(l.data.grade < r.data.grade)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.data.grade > r.data.grade) 
			return isHighGradeSort_ == true ? -1 : 1;

		//메인분류 정렬
		if(l.data.mainCate < r.data.mainCate)
			return isHighGradeSort_ == true ? -1 : 1;
		else if(l.data.mainCate > r.data.mainCate)
			return isHighGradeSort_ == true ? 1 : -1;

		//서브분류 정렬
		if(l.data.subCate < r.data.subCate)
			return isHighGradeSort_ == true ? -1 : 1;
		else if(l.data.subCate > r.data.subCate)
			return isHighGradeSort_ == true ? 1 : -1;

		// 강화 정렬
		if(l.enchant_lv > r.enchant_lv)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.enchant_lv < r.enchant_lv)
			return isHighGradeSort_ == true ? -1 : 1;

		// 레벨 제한 정렬
		if(l.limitLv > r.limitLv)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.limitLv < r.limitLv) 
			return isHighGradeSort_ == true ? -1 : 1;


		//인벤토리에서 읽어온 정보의 등록 아이템 번호 정렬
		if(l.item_id > r.item_id)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.item_id < r.item_id) 
			return isHighGradeSort_ == true ? -1 : 1;

		// 마지막으로 isn 정렬
		if(l.isn < r.isn)
			return isHighGradeSort_ == true ? -1 : 1;
		else if(l.isn > r.isn)
			return isHighGradeSort_ == true ? 1 : -1;

		return 0;
	}
	
	/// <summary>
	/// Orders the enchanted group by limitLv, then item_id, enchant_lv and isn, each ascending when
	/// isHighGradeSort_ is true.
	/// </summary>
	int CompareToEquipInfoByEnchantLv(InventoryData l, InventoryData r)
	{
		//레벨
		if(l.limitLv > r.limitLv)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.limitLv < r.limitLv) 
			return isHighGradeSort_ == true ? -1 : 1;

		//아이템번호
		if(l.item_id > r.item_id)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.item_id < r.item_id) 
			return isHighGradeSort_ == true ? -1 : 1;

		// 강화
		if(l.enchant_lv > r.enchant_lv)
			return isHighGradeSort_ == true ? 1 : -1;
		else if(l.enchant_lv < r.enchant_lv)
			return isHighGradeSort_ == true ? -1 : 1;

		// isn
		if(l.isn < r.isn)
			return isHighGradeSort_ == true ? -1 : 1;
		else if(l.isn > r.isn)
			return isHighGradeSort_ == true ? 1 : -1;

		return 0;
	}
}
