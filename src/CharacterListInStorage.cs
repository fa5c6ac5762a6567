/*
 * Shows the characters held in storage and returns the selected ones to the player for coin.
 * OnEnable requests getstorehouselist, hands each store_list property to
 * FriendManager.ParseCharStorageData, and then builds the grid from StorageMain.storageChar_list.
 * An ITEM_FIND event runs GoToMy, which shows a confirmation popup with the cost. PopupConfirm
 * then either offers the shop or sends popstorehouse. On success the ids move from storage to the
 * player's list and are queued in m_tempAddCharMy, the coin is updated from the response, and
 * UI_UPDATE is dispatched with isStore false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/storage/CharacterListInStorage")]
public class CharacterListInStorage : MonoBehaviour {

	public GameObject	m_charSlotPrefab;
	public UICustomGrid	m_grid;
	public UIScrollView	m_scrollView;
	public UILabel		m_countLabel;
	public UILabel		m_selectCancelCount;
	public UIButton		m_cancelSelect;
	public UIButton		m_findMyChar;
	
	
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
		// The required gold depends on how many characters are selected, so costs are recomputed
		// after the selection is emptied.
		StorageMain.instance.m_selectCharacter_Storage.Clear();	
		StorageMain.instance.CostUpdate(); //보유/요구 골드
		SelectCancelCount();	
	}
	
	// 엑티브 될 때마다 창고로 이동한거 있으면 리스트 갱신해줌 --
	void OnEnable() {
		if ( null != StorageMain.instance ) {
			SelectCancelCount();
			ButtonActiveSetting();
			// The storage contents are fetched from the server on every enable; the grid is built
			// only when the response arrives.
			RequestStorageCharacterLoad();
		}
		EventManager.Instance.addEventListener(CustomEventObj.UI_UPDATE, this.gameObject, "AddOrRemove");
		// 비용 변경시 따로 메시지가 와 줌
		EventManager.Instance.addEventListener(CustomEventObj.UI_COSTUPDATE, this.gameObject, "SelectCancelCount");
		EventManager.Instance.addEventListener(CustomEventObj.ITEM_FIND, this.gameObject, "GoToMy");
	}
	
	
	// 비엑티브 될 때 마다 메시지 제거 해줌
	void OnDisable() {
		
		m_grid.Clear();
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
			EventManager.Instance.removeEventListener(CustomEventObj.UI_UPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.UI_COSTUPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.ITEM_FIND, this.gameObject);
		}
		StorageMain.instance.m_selectCharacter_Storage.Clear();
	}

	void SelectCancelCount(){
		StringBuilder totalCount = new StringBuilder(32);
		totalCount.Append("(").Append(StorageMain.instance.m_selectCharacter_Storage.Count).Append(")");
		m_selectCancelCount.text = totalCount.ToString();
		
		ButtonActiveSetting();
	}
	
	void ButtonActiveSetting(){
		if(StorageMain.instance.m_selectCharacter_Storage.Count > 0){
			m_findMyChar.isEnabled = true;
			m_cancelSelect.isEnabled = true;
			m_cancelSelect.SetState(UIButtonColor.State.Normal, true);
			m_findMyChar.SetState(UIButtonColor.State.Normal , true );
		}else{
			m_findMyChar.isEnabled = false;
			m_cancelSelect.isEnabled = false;
			m_cancelSelect.SetState(UIButtonColor.State.Disabled, true);
			m_findMyChar.SetState(UIButtonColor.State.Disabled , true );
		}
	}
	// 창고 정보 받기
	void RequestStorageCharacterLoad() {
		
		StringBuilder url = new StringBuilder(256);
		url.Append("getstorehouselist?sid=").Append(FriendManager.instance.myData.sid).Append("&store_type=1");
		
		WWWUtil.instance.Get(url.ToString(), this.gameObject,"OnSuccessCharStorageLoad","OnFailCharStorageLoad",true, false, true);
	}
	
	
	void OnSuccessCharStorageLoad(string text) {
		var reader = new JsonReader(text);
		while (reader.Read()) {
			if (JsonUtil.IsPropertyToken(reader)) {
				if (JsonUtil.IsPropertyName(reader, "store_list")) {
					// The reader is handed over while positioned at store_list, so
					// ParseCharStorageData continues reading from there.
					FriendManager.instance.ParseCharStorageData(reader,true);
				}
			}
		}
		reader.Close();
		// The grid is rebuilt only after the whole response has been read.
		UpdateList();
	}
	
	void OnFailCharStorageLoad(string reason) {
		// Every load failure shows the raw reason with "LoadTitle" as the callback.
		PopupUI.instance.ShowOk(reason, this.gameObject, "LoadTitle");
	}
	
	void GoToMy() {
		if(StorageMain.instance.m_selectCharacter_Storage.Count == 0){
			return;
		}
		// The text from GetNeedCoin is inserted into the confirmation. Confirming calls
		// PopupConfirm; cancelling does nothing here.
		string selectCost = StorageMain.instance.GetNeedCoin();
		PopupUI.instance.ShowOkCancel(Localization.Localize("STORAGE_CHARFIND_POPUP" , selectCost), this.gameObject, "PopupConfirm",string.Empty);
		
	}
	void PopupConfirm(){
		// The cost is needStoreCoinChar times the number selected. For example, 100 per character
		// with 3 selected needs 300, so a player with 250 coin is offered the shop instead of the
		// request.
		if(FriendManager.instance.myData.needStoreCoinChar * StorageMain.instance.m_selectCharacter_Storage.Count > FriendManager.instance.myData.GetCoin()){
			PopupUI.instance.ShowOkCancel(Localization.Localize("STORAGE_FIND_NEEDGOLD"), this.gameObject, "GoShop",string.Empty);
		}else{
			List<long>m_selectCharacter = StorageMain.instance.m_selectCharacter_Storage;
			string[]m_select = new string[m_selectCharacter.Count];
			for(int i=0; i<m_selectCharacter.Count; i++){
				m_select[i] = m_selectCharacter[i].ToString();
			}
			RequestCharacterGoMy(m_select);
		}
	}
	void GoShop(){
		// Switches to the Shop scene first, then sends UI_OPEN_SHOP with the coin tab.
		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop,false,-1,null);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.COIN_KEY });
	}
	
	
	//서버에 보내는 준비
	void RequestCharacterGoMy(string[] selectMyChar){
		StringBuilder url = new StringBuilder(256);
		string storeList = string.Join (",",selectMyChar);
		
		// popstorehouse with store_type=1 is the reverse of the pushstorehouse request in
		// CharacterListInMy.
		url.Append("popstorehouse?sid=").Append(FriendManager.instance.myData.sid).Append("&store_type=1")
			.Append("&source_list=").Append (storeList);
		
		WWWUtil.instance.Get(url.ToString(), this.gameObject,"OnSuccessCharFind","OnFailCharFind",true, false, true);
	}
	// 내 계정으로 이동 성공
	void OnSuccessCharFind(string text) {
		List <long> characterList_ = new List<long>();
		//new 값 확인
		var reader = new JsonReader(text);					
		while (reader.Read()) {
			if (JsonUtil.IsPropertyToken(reader)) {				
				if (JsonUtil.IsPropertyName(reader, "store_list")) {
					string items = JsonUtil.GetValue(reader);
					string[] item = items.Split(new char[]{',', '\u0001'});
					for(int i = 0 ; i < item.Length ; i++){
						if(!string.IsNullOrEmpty(item[i])){
							characterList_.Add(Convert.ToInt64(item[i]));
						}
					}
				}
				// The coin value from the response replaces the local one, so the balance reflects
				// what the server charged.
				if (JsonUtil.IsPropertyName(reader, "coin")) {
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);					
				}
			}
		}
		reader.Close();

		for(int i = 0; i < characterList_.Count; i++){
			// Each returned character is appended to the player's list and queued in
			// m_tempAddCharMy for CharacterListInMy to prepend, then removed from storage.
			CharacterData templist = FriendManager.instance.GetStorageCharacterData(characterList_[i]);
			FriendManager.instance.myData.character_list.Add(templist);
			//캐릭터 이동했다는 애니메이션 표시 부분 추가한것.
			StorageMain.instance.m_tempAddCharMy.Add(templist);
			StorageMain.instance.storageChar_list.Remove(templist);
		}
		CyraVan.UseCharStorage(StorageMain.instance.m_tempAddCharMy, false);
		
		StorageMain.instance.m_selectCharacter_My.Clear();
		StorageMain.instance.m_selectCharacter_Storage.Clear();
		characterList_.Clear();
		
		// Runs after both selections are cleared, so the required gold reflects an empty selection
		// and the new coin.
		StorageMain.instance.CostUpdate(); // 보유/요구 골드 갱신
		CustomEventObj evt = new CustomEventObj (CustomEventObj.UI_UPDATE);
		// isStore false makes CharacterListInMy prepend the queue and this list rebuild.
		evt.arguments.Add ("isStore", false);
		EventManager.Instance.dispatchEvent (evt);

		CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability ();
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}
	
	void OnFailCharFind(string reason) {
		// Insufficient coin and a full inventory get localized messages. "next-pop-process" is
		// shown raw, and other reasons go back through "LoadTitle".
		if(reason.Equals("not-enough-money")){
			PopupUI.instance.ShowOk(Localization.Localize("ERROR65"),this.gameObject, string.Empty);
		}else if(reason.Equals("not-enough-inventory")){
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_INVEN_FULL"),this.gameObject, string.Empty);
		}else if(reason.Equals("next-pop-process")){
			PopupUI.instance.ShowOk(reason,this.gameObject, string.Empty);
		}else{
			PopupUI.instance.ShowOk(reason,this.gameObject, "LoadTitle");
		}
		
	}
	
	// 창고로 넣거나 뺄때마다 드루와
	void AddOrRemove(CustomEventObj evt) {
		// Events with no arguments are ignored; other events must carry a bool "isStore".
		if(evt.arguments.Count < 1){
			return;
		}
		bool isStore = (bool) evt.arguments["isStore"];		
		if (isStore) {			
			// Characters just stored are prepended from m_tempAddCharStorage, which is then
			// cleared so they are not added twice.
			for(int i = 0; i< StorageMain.instance.m_tempAddCharStorage.Count; i++){
				m_grid.AddFront(m_charSlotPrefab, StorageMain.instance.m_tempAddCharStorage[i]);
			}
			StorageMain.instance.m_tempAddCharStorage.Clear();
			m_grid.repositionNow = true;
			m_scrollView.ResetPosition();
			UpdateCount();
		}
		else if (!isStore) {
			// After characters were taken out, the whole list is rebuilt from storageChar_list.
			UpdateList();
		}
		
		SelectCancelCount();
		
	}
	
	// 리스트 갱신시
	void UpdateList() {
		List<object> characterList = new List<object>();
		characterList.Clear();
		
		m_grid.Clear();
		// Character 창고리스트--
		for ( int i = 0; i < StorageMain.instance.storageChar_list.Count; ++i ) {
			CharacterData characterData = StorageMain.instance.storageChar_list[i];
			// Null entries are skipped.
			if ( null != characterData ) {
				characterList.Add( characterData );
			}
		}		
		characterList.Sort(StorageMain.instance.SortByGradeUp);
		m_grid.SetDataList(m_charSlotPrefab,characterList);
		m_grid.repositionNow = true;
		m_scrollView.ResetPosition();
		UpdateCount();	
	}
	
	// 수량 갱신. MVP07 Char 창고 True Count 사용
	void UpdateCount() {
		if ( null != m_countLabel ) {
			// Shows the stored count against charStoreSlot, for example 12 and 30.
			m_countLabel.text = string.Format(Localization.Localize("LOBBY100"), StorageMain.instance.storageChar_list.Count, FriendManager.instance.myData.charStoreSlot);
		}
	}
}
