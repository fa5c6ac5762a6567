/*
 * Lists the player's unequipped items and sends the selected ones into storage. The flow matches
 * the character list, but uses m_selectEquipment_My, inventory_list, storageEquip_list and
 * store_type=2. OnEnable sorts and shows the items and registers listeners. ITEM_STORE runs
 * GoToStorage, which sends pushstorehouse. On success the items move into storage, are queued in
 * m_tempAddEquipStorage, and UI_UPDATE is dispatched with isStore true. When the event has isStore
 * false, the items queued in m_tempAddEquipMy are prepended instead of rebuilding the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/storage/EquipmentListInMy")]
public class EquipmentListInMy : MonoBehaviour, Monster.IEventListener {
	
	public UICustomGrid	 m_grid;
	public GameObject	 m_equipmentPrefab;
	public UIScrollView  m_scrollView;
	public UILabel		 m_selectCancelCount;
	public UIButton 	 m_cancelSelect;
	public UIButton 	 m_storeMyEquip;
	public UILabel		 m_countLabel;
	// default true, descending
	private bool isHighGradeSort_ = true;
	
	// 엑티브 되면 불림
	void OnEnable() {
		if ( null != StorageMain.instance ) {
			SelectCancelCount();
			ButtonActiveSetting();
			UpdateList();
		}
		EventManager.Instance.addEventListener(CustomEventObj.UI_UPDATE, this.gameObject, "AddOrRemove");
		// 비용 변경시 따로 메시지가 와 줌
		EventManager.Instance.addEventListener(CustomEventObj.UI_COSTUPDATE, this.gameObject, "SelectCancelCount");
		EventManager.Instance.addEventListener(CustomEventObj.ITEM_STORE, this.gameObject, "GoToStorage");
	}
	
	
	// 비엑티브 될 때 마다 메시지 제거 해줌
	void OnDisable() {
		
		m_grid.Clear();
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
			EventManager.Instance.removeEventListener(CustomEventObj.UI_UPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.UI_COSTUPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.ITEM_STORE, this.gameObject);
		}
		// Leaving the view drops the selection so it is not carried over when the view is shown
		// again.
		StorageMain.instance.m_selectEquipment_My.Clear();
	}
	
	
	/// <summary>
	/// Each active slot gets EnableObjectCancel, then the shared selection is emptied, and only
	/// then are the label and buttons refreshed.
	/// </summary>
	void SelectCancelBTN () {
		if(null != m_grid) {
			ICollection activeList = m_grid.GetActiveList();   
			IEnumerator enumerator = activeList.GetEnumerator();
			while(enumerator.MoveNext()) {
				GameObject obj = enumerator.Current as GameObject;
				if(null != obj )
				{
					obj.SendMessage("EnableObjectCancel");
				}
			}
		}		
		StorageMain.instance.m_selectEquipment_My.Clear();	
		SelectCancelCount();	
	}
	
	void SelectCancelCount(){
		StringBuilder totalCount = new StringBuilder(32);
		totalCount.Append("(").Append(StorageMain.instance.m_selectEquipment_My.Count).Append(")");
		m_selectCancelCount.text = totalCount.ToString();		
		ButtonActiveSetting();
	}
	
	void ButtonActiveSetting(){
		// Both buttons are usable only with at least one item selected.
		if(StorageMain.instance.m_selectEquipment_My.Count > 0){
			m_storeMyEquip.isEnabled = true;
			m_cancelSelect.isEnabled = true;
			m_cancelSelect.SetState(UIButtonColor.State.Normal, true);
			m_storeMyEquip.SetState(UIButtonColor.State.Normal , true );
		}else{
			m_storeMyEquip.isEnabled = false;
			m_cancelSelect.isEnabled = false;
			m_cancelSelect.SetState(UIButtonColor.State.Disabled, true);
			m_storeMyEquip.SetState(UIButtonColor.State.Disabled , true );
		}
	}
	
	
	void GoToStorage(){
		// An empty selection sends no request.
		if(StorageMain.instance.m_selectEquipment_My.Count == 0){
			return;
		}
		List<long>m_selectEquipment = StorageMain.instance.m_selectEquipment_My;
		string[]m_select = new string[m_selectEquipment.Count];
		for(int i=0; i<m_selectEquipment.Count; i++){
			m_select[i] = m_selectEquipment[i].ToString();
		}
		RequestEquipmentGoStorage(m_select);
	}
	//서버에 보내는 준비
	void RequestEquipmentGoStorage(string[] selectMyEquipArr){
		StringBuilder url = new StringBuilder(256);
		string selectMyEquip = string.Join(",", selectMyEquipArr);
		
		// store_type=2 marks equipment; the character lists use 1.
		url.Append("pushstorehouse?sid=").Append(FriendManager.instance.myData.sid).Append("&store_type=2")
			.Append("&source_list=").Append(selectMyEquip);
		
		WWWUtil.instance.Get(url.ToString(), this.gameObject,"OnSuccessEquipStore","OnFailEquipStore",true, false, true);
	}
	// 창고로 이동 성공
	void OnSuccessEquipStore(string text) {
		List <long> equipmentList_ = new List<long>();
		//new 값 확인
		var reader = new JsonReader(text);					
		while (reader.Read()) {
			if (JsonUtil.IsPropertyToken(reader)) {				
				if (JsonUtil.IsPropertyName(reader, "store_list")) {
					string items = JsonUtil.GetValue(reader);
					string[] item = items.Split(new char[]{',', '\u0001'});
					for(int i = 0 ; i < item.Length ; i++){
						if(!string.IsNullOrEmpty(item[i])){
							equipmentList_.Add(Convert.ToInt64(item[i]));
						}
					}
				}
			}
		}
		reader.Close();
		
		for(int i = 0; i < equipmentList_.Count; i++){
			// Each stored item is looked up, added to storage, queued for the storage-side
			// animation, and removed from the inventory.
			InventoryData templist = FriendManager.instance.FindInventoryItem(equipmentList_[i]);
			StorageMain.instance.storageEquip_list.Add(templist);
			//받으면 애니매이션을 만들어주는 부분 추가한것.
			StorageMain.instance.m_tempAddEquipStorage.Add(templist);
			FriendManager.instance.myData.inventory_list.Remove(templist);
		}
		
		CyraVan.UseEquipmentStorage(StorageMain.instance.m_tempAddEquipStorage, true);
		
		// Selections are cleared before dispatch so the listeners show a count of zero.
		StorageMain.instance.m_selectEquipment_My.Clear();
		StorageMain.instance.m_selectEquipment_Storage.Clear();
		equipmentList_.Clear();
		
		CustomEventObj evt = new CustomEventObj (CustomEventObj.UI_UPDATE);
		evt.arguments.Add ("isStore", true);
		EventManager.Instance.dispatchEvent (evt);
	}
	
	void OnFailEquipStore(string reason) {
		// Unlike the character list, no deck reasons are checked. A full storage is localized,
		// "next-push-process" is shown raw, and others use "LoadTitle".
		if(reason.Equals("not-enough-store")){
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_STORE_FULL"),this.gameObject, string.Empty);
		}else if(reason.Equals("next-push-process")){
			PopupUI.instance.ShowOk(reason,this.gameObject, string.Empty);
		}else{
			PopupUI.instance.ShowOk(reason,this.gameObject, "LoadTitle");
		}
	}
	
	
	// 창고로 넣거나 뺄때마다 드루와
	void AddOrRemove(CustomEventObj evt) {
		// Events with no arguments are ignored; otherwise "isStore" must be a bool.
		if(evt.arguments.Count < 1){
			return;
		}		
		bool isStore = (bool) evt.arguments["isStore"];
		if (isStore) {
			UpdateList();
		}
		else if (!isStore) {			
			for(int i = 0; i< StorageMain.instance.m_tempAddEquipMy.Count; i++){
				m_grid.AddFront(m_equipmentPrefab, StorageMain.instance.m_tempAddEquipMy[i]);
			}
			StorageMain.instance.m_tempAddEquipMy.Clear();
			m_grid.repositionNow = true;
			m_scrollView.ResetPosition();
			UpdateCount();
		}
		
		SelectCancelCount();
		
	}
	
	// 리스트 갱신
	void UpdateList() {
		
		m_grid.Clear();
		// Rebuilds from a freshly filtered and sorted copy of the inventory.
		m_grid.SetDataList(m_equipmentPrefab,GetSortedList());
		m_grid.repositionNow=true;
		m_scrollView.ResetPosition();
		UpdateCount();
	}
	
	List<object> GetSortedList() {
		List <object> equipmentList = new List<object>();
		for(int i = 0; i < FriendManager.instance.myData.inventory_list.Count; i++){
			InventoryData tempList = FriendManager.instance.myData.inventory_list[i];
			// Equipped items are left out, so they can never be selected for storage here.
			if(!tempList.equipped){
				equipmentList.Add(tempList);
			}
		}		
		equipmentList.Sort(cnf);		

		return equipmentList;
	}
	
	// 수량 갱신.
	void UpdateCount() {
		
		if ( null != m_countLabel ) {
			// Shows GetInventoryCount against the inventory's max_count.
			m_countLabel.text = string.Format(Localization.Localize("LOBBY100"), FriendManager.instance.GetInventoryCount(), FriendManager.instance.myData.inventory_equipment_info.max_count);
		}
	}
	
	/// <summary>
	/// Orders items for the grid. With isHighGradeSort_ true, higher grade comes first, then lower
	/// mainCate, lower subCate, higher enchant_lv, higher item_id and lower isn; false reverses
	/// every key. For example, grade 5 against grade 3 returns -1, so grade 5 is listed first.
	/// Entries must be InventoryData, because anything else casts to null and the field access
	/// throws.
	/// </summary>
	int cnf(object l_value, object r_value) {
		
		InventoryData l_temp = l_value as InventoryData;
		InventoryData r_temp = r_value as InventoryData;
		
		if ( l_temp.data.grade < r_temp.data.grade ) {
			return isHighGradeSort_?1:-1;
		} else if ( l_temp.data.grade > r_temp.data.grade ) {
			return isHighGradeSort_?-1:1;
		}
		// 무기 클라이언트에 배치 순서(mainCate)에 따라 정렬
		if ( l_temp.data.mainCate < r_temp.data.mainCate ) {
			return isHighGradeSort_?-1:1;
		} else if ( l_temp.data.mainCate > r_temp.data.mainCate ) {
			return isHighGradeSort_?1:-1;
		}
		
		if ( l_temp.data.subCate < r_temp.data.subCate ) {
			return isHighGradeSort_?-1:1;
		} else if ( l_temp.data.subCate > r_temp.data.subCate ) {
			return isHighGradeSort_?1:-1;
		}
		
		if ( l_temp.enchant_lv < r_temp.enchant_lv ) {
			return isHighGradeSort_?1:-1;
		} else if ( l_temp.enchant_lv > r_temp.enchant_lv ) {
			return isHighGradeSort_?-1:1;
		}
		
		if ( l_temp.item_id < r_temp.item_id ) {
			return isHighGradeSort_?1:-1;
		} else if ( l_temp.item_id > r_temp.item_id ) {
			return isHighGradeSort_?-1:1;
		}
		
		if ( l_temp.isn < r_temp.isn ) {
			return isHighGradeSort_?-1:1;
		} else if ( l_temp.isn > r_temp.isn ) {
			return isHighGradeSort_?1:-1;
		}
		
		// Items equal on every key compare as 0, and List.Sort does not keep their original order.
		return 0;
	}
}
