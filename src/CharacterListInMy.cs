/*
 * Shows the player's own characters that can be moved into storage, lets the player select some,
 * and sends them to the server. OnEnable builds the grid from FriendManager's character list and
 * registers event listeners. An ITEM_STORE event runs GoToStorage, which joins the ids in
 * StorageMain.m_selectCharacter_My and sends a pushstorehouse request. On success the returned ids
 * move from the player's list to StorageMain.storageChar_list and are queued in
 * m_tempAddCharStorage. A UI_UPDATE event with isStore true then makes this list rebuild and
 * CharacterListInStorage prepend the queued characters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/storage/CharacterListInMy")]
public class CharacterListInMy : MonoBehaviour, Monster.IEventListener {

	public GameObject	m_charSlotPrefab;
	public UICustomGrid	m_grid;
	public UIScrollView	m_scrollView; 
	public UILabel		m_countLabel;
	public UILabel		m_selectCancelCount;
	public UIButton		m_cancelSelect;
	public UIButton		m_storeMyChar;
	
	
	/// <summary>
	/// Clears the whole selection. Each active slot in the grid gets an EnableObjectCancel message,
	/// then the shared selection list is emptied. The list is emptied before SelectCancelCount so
	/// that the label reads "(0)" and both buttons turn disabled.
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
		StorageMain.instance.m_selectCharacter_My.Clear();	
		SelectCancelCount();	
	}
	//캐릭터 창고로 이동캬 --
	void GoToStorage(){
		// An empty selection sends no request.
		if(StorageMain.instance.m_selectCharacter_My.Count == 0){
			return;
		}
		// Ids become strings so RequestCharacterGoStorage can join them. For example, the
		// selection [15, 22] becomes source_list=15,22.
		List<long>m_selectCharacter = StorageMain.instance.m_selectCharacter_My;
		string[]m_select = new string[m_selectCharacter.Count];
		for(int i=0; i<m_selectCharacter.Count; i++){
			m_select[i] = m_selectCharacter[i].ToString();
		}
		
		RequestCharacterGoStorage(m_select);
	}
	
	//서버에 보내는 준비
	void RequestCharacterGoStorage(string[] selectMyChar){
		StringBuilder url = new StringBuilder(256);
		string storeList = string.Join (",",selectMyChar);

		// store_type=1 marks characters; EquipmentListInMy sends the same request with
		// store_type=2.
		url.Append("pushstorehouse?sid=").Append(FriendManager.instance.myData.sid)
			.Append("&store_type=1")
			.Append("&source_list=").Append (storeList);

		// The two strings name this component's handler methods, so they must stay in step with
		// OnSuccessCharStore and OnFailCharStore.
		WWWUtil.instance.Get(url.ToString(), this.gameObject,"OnSuccessCharStore","OnFailCharStore",true, false, true);
	}
	
	
	// 창고로 이동 성공
	void OnSuccessCharStore(string text) {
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
			}
		}
		reader.Close();
		for(int i = 0; i < characterList_.Count; i++){
			// Each moved character is added to storage and queued in m_tempAddCharStorage for the
			// storage list's animation, then removed from the player's list.
			CharacterData templist = FriendManager.instance.GetMyCharacterData(characterList_[i]);
			StorageMain.instance.storageChar_list.Add(templist);
			//캐릭터 이동했다는 애니메이션 표시 부분 추가한것.
			StorageMain.instance.m_tempAddCharStorage.Add(templist);
			FriendManager.instance.myData.character_list.Remove(templist);
		}
		CyraVan.UseCharStorage(StorageMain.instance.m_tempAddCharStorage, true);
		
		// Both selection lists are cleared before the event goes out, so the listeners'
		// SelectCancelCount shows zero.
		StorageMain.instance.m_selectCharacter_My.Clear();
		StorageMain.instance.m_selectCharacter_Storage.Clear();
		characterList_.Clear();
		
		// With isStore true, this list rebuilds and CharacterListInStorage prepends and clears
		// m_tempAddCharStorage. The queue must therefore be filled before this dispatch.
		CustomEventObj evt = new CustomEventObj (CustomEventObj.UI_UPDATE);
		evt.arguments.Add ("isStore", true);
		EventManager.Instance.dispatchEvent (evt);

		CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability ();
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}
	
	void OnFailCharStore(string reason) {
		// A character in any of these decks cannot be stored, and all five cases show the same
		// localized message. "next-push-process" is shown as raw text. Any other reason is shown
		// with "LoadTitle" as the popup callback.
		if(reason.Equals("character-in-pvp-deck") ||
			reason.Equals("character-in-arena-defense") ||
			reason.Equals("character-in-capture-deck") ||
			reason.Equals("character-in-gb-deck")||
			reason.Equals("character-in-raid-deck")){
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_USE_DECK"),this.gameObject,string.Empty);
		}else if(reason.Equals("next-push-process")){
			PopupUI.instance.ShowOk(reason,this.gameObject, string.Empty);
		}else if(reason.Equals("not-enough-store")){
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_STORE_FULL"),this.gameObject, string.Empty);
		}else{
			PopupUI.instance.ShowOk(reason,this.gameObject, "LoadTitle");
		}
	}
	
	void OnEnable() {
		// The null check guards only the first refresh; the listeners are registered either way.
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
	
	
	void OnDisable() {
		
		m_grid.Clear();
		// Listener removal is skipped when no EventManager has been created.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
			EventManager.Instance.removeEventListener(CustomEventObj.UI_UPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.UI_COSTUPDATE, this.gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.ITEM_STORE, this.gameObject);
		}
		StorageMain.instance.m_selectCharacter_My.Clear();
	}
	
	void SelectCancelCount(){
		StringBuilder totalCount = new StringBuilder(32);
		// Shows the selection size in parentheses, for example "(3)", then refreshes the buttons.
		totalCount.Append("(").Append(StorageMain.instance.m_selectCharacter_My.Count).Append(")");
		m_selectCancelCount.text = totalCount.ToString();
		
		ButtonActiveSetting();
	}

	void ButtonActiveSetting(){
		// The store and cancel buttons are usable only while at least one character is selected.
		if(StorageMain.instance.m_selectCharacter_My.Count > 0){
			m_storeMyChar.isEnabled = true;
			m_cancelSelect.isEnabled = true;
			m_cancelSelect.SetState(UIButtonColor.State.Normal, true);
			m_storeMyChar.SetState(UIButtonColor.State.Normal , true );
		}else{
			m_storeMyChar.isEnabled = false;
			m_cancelSelect.isEnabled = false;
			m_cancelSelect.SetState(UIButtonColor.State.Disabled, true);
			m_storeMyChar.SetState(UIButtonColor.State.Disabled , true );
		}
	}
	
	
	void AddOrRemove(CustomEventObj evt) {
		// Events with no arguments are ignored. Any other event must carry a bool "isStore", or
		// the lookup or cast throws.
		if(evt.arguments.Count < 1){
			return;
		}		
		bool isStore = (bool) evt.arguments["isStore"];
		// isStore true means characters left this list, so it is rebuilt. False means characters
		// came back from storage, and the ones queued in m_tempAddCharMy are prepended without a
		// rebuild.
		if (isStore) {
			UpdateList();
		}
		else if (!isStore) {
			for(int i = 0; i< StorageMain.instance.m_tempAddCharMy.Count; i++){
				m_grid.AddFront(m_charSlotPrefab, StorageMain.instance.m_tempAddCharMy[i]);
			}
			StorageMain.instance.m_tempAddCharMy.Clear();
			m_grid.repositionNow = true;
			m_scrollView.ResetPosition();
			UpdateCount();
		}		
		SelectCancelCount();
	}
	
	// 리스트 갱신
	void UpdateList() {
		List<object> characterList = new List<object>();
		
		m_grid.Clear();
		for ( int i = 0; i < FriendManager.instance.myData.character_list.Count; ++i ) {
			CharacterData characterData = FriendManager.instance.myData.character_list[i];
			if ( null != characterData ) {
				// Only characters for which CheckUsingCharacterInStorage returns false are listed.
				bool usecheck = CommonUtil.CheckUsingCharacterInStorage(characterData);

				if ( !usecheck  ) {
					characterList.Add( characterData );
				}
			}
		}
		
		characterList.Sort(StorageMain.instance.SortByGradeUp);
		m_grid.SetDataList(m_charSlotPrefab,characterList);
		m_grid.repositionNow = true;
		m_scrollView.ResetPosition();
		UpdateCount();
	}
	
	// 수량 갱신.
	void UpdateCount() {
		// Counts characters for which the check returns true; the count is subtracted from both
		// numbers shown. For example, 40 characters with 5 flagged and a capacity of 100 format
		// the label with 35 and 95.
		int notusingchar = 0;
		for(int i = 0; i < FriendManager.instance.myData.character_list.Count; i++){
			CharacterData characterData = FriendManager.instance.myData.character_list[i];
			
			if ( characterData != null ) {
				bool usecheck = CommonUtil.CheckUsingCharacterInStorage(characterData);
				if(usecheck){
					notusingchar ++;
				}
			}
		}
		if ( null != m_countLabel ) {
			m_countLabel.text = string.Format(Localization.Localize("LOBBY100"), FriendManager.instance.myData.character_list.Count - notusingchar, FriendManager.instance.myData.total_inventory_character - notusingchar);
		}
	}
}
