/*
 * Popup listing users blocked from chat. RefreshList runs on Start and again after each unblock.
 * It copies SharedData's block entries into a list sorted by nickname, fills the grid with one
 * slot per entry, and updates the count label against CHAT_BLOCK_LIST_MAX_COUNT. Showing the popup
 * registers it for escape, and OnClose unregisters it.
 */
using UnityEngine;
using System;
using WWWPacket;
using System.Collections.Generic;

public class ChatBlockList : AbstractPopupUI<ChatBlockList>, IEscapeListener {

	public UICustomGrid _grid;
	public UILabel _count;
	public GameObject _prefab;

	///////////////////////////////////////////////////////////////////////////
	// event
	///////////////////////////////////////////////////////////////////////////
	public override void OnShow( GameObject eventListener = null, string methodName = "" )
	{
		base.OnShow( eventListener, methodName );

		LobbySceneBase.AddEscapeUI( this );
	}
	
	////////////////////////////////////////////////////
	//Escape
	////////////////////////////////////////////////////
	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI( this );
		base.OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	private void Start() {	
        RefreshList();		
	}
	
	public void RefreshList()
	{
		_grid.Clear();
		
		List<object> data = new List<object>();
		List<stChatBlockList> _dataList = new List<stChatBlockList>();

		// BlockUserCount is read again on each pass, and entries are fetched by index.
		for( int i=0; i<SharedData.BlockUserCount(); ++i )
		{
			stChatBlockList _data = SharedData.GetBlockUserDataByIndex( i );
			data.Add(_data);
		}
		
		data.Sort(delegate(object entryA, object entryB){
			stChatBlockList d1 = (stChatBlockList)entryA;
			stChatBlockList d2 = (stChatBlockList)entryB;
			// Sorted by nickname, as the address list is.
			return d1._nickname.CompareTo(d2._nickname);
		});

		_grid.SetDataList( _prefab, data );
		
		// The current count and the maximum are passed as the first and second format arguments of
		// the localized text.
		_count.text = string.Format(Localization.Localize( "LOBBY16" ), SharedData.BlockUserCount(), CommonConst.CHAT_BLOCK_LIST_MAX_COUNT );
	}
}
