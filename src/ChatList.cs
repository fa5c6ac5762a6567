/*
 * Keeps the chat panel's scrolling list. Append, AppendNormalChat and AppendSystem each push one
 * row to the front of the UICustomTable, dropping the last row once maxLines exist, and can record
 * the message in bounded history lists through SaveChatData. RefreshChat rebuilds the table from
 * that history and runs on enable and when the filter checkboxes change in OnActivate. Update
 * watches the scrollbar to track whether the view is at the newest line (_isFirstLine); this
 * decides whether a new message snaps the scrollbar to 1 or shows the NewChatPreview.
 * RefreshNoteList swaps the table to note data and sets _isNote, which pauses that tracking until
 * the next append.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region NGUI Composition Manger information

// 클래스 : ChatList
// 데이터 :
// 데이터 : int maxLines // 표시할 최대 라인 갯수
// UI	  : GameObject prefab
// UI	  : UICamera rootCamera
// UI	  : UIPanel panel_
// UI	  : UICustomTable _table
// UI	  : UIScrollView drag_
// UI	  : UIScrollBar _scrollBar
// 함수 : void Append(long, string, bool)
// 함수 : void Clean()
// 함수 : void Update()
// 함수 : void SetMaxScrollBarPos()

#endregion

/// <summary>
/// 채팅 내용 목록 클래스
/// </summary>
[AddComponentMenu("Script/UI/chat/ChatList")]
public class ChatList : MonoBehaviour
{
    /// <summary>
    /// Centered row used by Append and AppendSystem; normal chat uses the two left-aligned slot
    /// prefabs below.
    /// </summary>
    public GameObject prefab;				// 프리팹
	public UICamera rootCamera;				// 루트 UI 카메라
	public UICustomTable _table;					// UI 목록 테이블
	public UIPanel panel_;					// UI 패널
	public UIScrollView drag_;				// UI 드래그 뷰
	public UIScrollBar _scrollBar;				// UI 스크롤바
    public GameObject _chatSlot_Other;
    public GameObject _chatSlot_Me;
    public GameObject _chatNotePrefab;
    public NewChatPreview _newChatPreview;

    // for chatdata save
    public bool _isSaveChatData = false;
    /// <summary>
    /// In OnActivate, index 0 toggles normal messages and index 1 toggles system messages, so the
    /// array needs at least two entries.
    /// </summary>
    public UICustomCheckbox[] _checkBox;
    /// <summary>
    /// These history lists are created lazily by SaveChatData and stay null until the first save;
    /// each keeps at most maxLines records, oldest at index 0.
    /// </summary>
    List<stChatData> _normalChatData = null;
    List<stChatData> _systemChatData = null;
    /// <summary>
    /// A single counter is shared by both lists, so sorting on it restores the overall arrival
    /// order; the first saved record gets 1.
    /// </summary>
    long chatIndex = 0;

    /// <summary>
    /// This bounds both the visible row count and the length of each history list.
    /// </summary>
    public int maxLines = 50;				// 표시할 최대 라인 갯수
    bool _isFirstLine = true;               // 채팅 스크롤이 가장 첫번째 라인일 경우 true
    bool _isFirst = false;                  // 채팅 스크롤이 가장 처음에 출력될 경우 true (NGUI에서 최초 스크롤바 위치가 갱신이 안됨)
    /// <summary>
    /// Every append clears this, so note mode lasts only until the next chat row arrives.
    /// </summary>
    bool _isNote = false;                   // 쪽지 데이터인 경우 true

    /// <summary>
    /// These filter flags are set from the checkboxes; a hidden kind is still saved, but it is
    /// stored as already read.
    /// </summary>
    bool _showSystemMsg = true;
    bool _showNormalMsg = true;

    public void OnEnable()
    {
        // State is reset and the table is rebuilt from history before the delayed scrollbar fix-up
        // runs.
        _isFirstLine = true;
        _isFirst = true;
        Clean();
        RefreshChat();
        StartCoroutine("ScrollBarInit");
    }

    IEnumerator ScrollBarInit()
    {
        // The wait makes this run after the synchronous rebuild, so its value overrides the one
        // RefreshChat set.
        yield return new WaitForSeconds(0.5f);

        // Message mode starts at 0, as RefreshNoteList does; chat starts at 1, the position the
        // append methods treat as the newest line.
        if (null != ChatUI.instance && ChatUI.instance.CurrentChatMode == ChatUI.ChatMode.Message )
        {
            _scrollBar.value = 0;
        }
        else
        {
            _scrollBar.value = 1;
        }

        // The view was just reset, so any pending new-chat preview is hidden.
        _newChatPreview.gameObject.SetActive(false);
    }

    /// <summary>
	/// 시스템 채팅 목록 설정
	/// </summary>
	/// <param name="msg">설정 하려는 채팅 목록의 msg</param>
    public void Append(long usn, string msg, bool a_isSaveChatData = true)
    {
        bool isAdd = false;
        // A row is built only when system messages are shown and the object is active; otherwise
        // the message is still saved, with isAdd false.
        if (_showSystemMsg && gameObject.activeInHierarchy)
        {
            GameObject item;

            // for pooling chatList
		    if(_table.GetItemCount() < maxLines)
		    {
		        item = _table.AddFront(prefab, ALIGN_TEXT.eAT_CENTER) ;
		    }
		    else
		    {
		        // Once maxLines rows exist, the row at index maxLines - 1 is deleted before the
		        // new one goes in front; with 50 rows, index 49 is dropped, so the count stays at
		        // 50.
		        _table.DeleteByIndex(maxLines - 1);
		        item = _table.MoveToFront(maxLines-1, ALIGN_TEXT.eAT_CENTER);
		    }
		
		    item.SetActive(true);
		    // teamChat idUI처리
		    var cListItem = item.GetComponentsInChildren<ChatListItem>(true);
		    foreach (var c in cListItem)
		    {
			    c.SetMessage(usn, msg);
		    }

            // The view snaps to the newest line only when the user is already near it, the parent
            // is visible and no drag is in progress, so reading older lines is not interrupted.
            if (_isFirstLine && transform.parent.gameObject.activeSelf && !drag_.pressed)
            {
                _scrollBar.value = 1;                
            }

		    // Repositioning must follow the content change so the reused or new row is laid out at
		    // the front.
		    _table.CustomReposition(); // for pooling chatList
            isAdd = true;
        }

        // 데이터 누적시 옵션 체크
        if (a_isSaveChatData)
        {
            // isAdd is stored as the read flag, so a message that was not displayed counts as
            // unread in GetCountNotReadChat.
            SaveChatData(E_MESSAGE_TYPE.eMT_ETC, usn, "", msg, "", isAdd, 0, 0, DateTime.Now);
        }

        // Leaving note mode re-enables the scroll tracking in Update.
        _isNote = false;
    }

    public void AppendNormalChat(long a_usn, string a_nickname, string a_message, string a_imgURL, int a_thumbnail, DateTime a_now, int enchant_lv, bool a_isSaveChatData = true)
    {
        bool isAdd = false;

        if (_showNormalMsg && gameObject.activeInHierarchy)
        {
            GameObject item;
            // for pooling chatList
            if (_table.GetItemCount() < maxLines)
            {
                // The slot prefab depends on whether the sender is the local user; both are
                // left-aligned.
                if (FriendManager.instance.myData.usn == a_usn)
                {
                    item = _table.AddFront(_chatSlot_Me, ALIGN_TEXT.eAT_LEFT);
                }
                else
                {
                    item = _table.AddFront(_chatSlot_Other, ALIGN_TEXT.eAT_LEFT);
                }
            }
            else
            {
                // At capacity, the last row is removed and a fresh row is added in front.
                _table.DeleteByIndex(maxLines - 1);
                
                if (FriendManager.instance.myData.usn == a_usn)
                {
                    item = _table.AddFront(_chatSlot_Me, ALIGN_TEXT.eAT_LEFT);
                }
                else
                {
                    item = _table.AddFront(_chatSlot_Other, ALIGN_TEXT.eAT_LEFT);
                }
            }

            item.SetActive(true);
            // teamChat idUI처리
            var cListItem = item.GetComponentsInChildren<ChatNormal>(true);
            foreach (var c in cListItem)
            {
                // The a_thumbnail value is passed as SetData's character argument.
                c.SetData(a_usn, a_nickname, a_message, a_imgURL, a_thumbnail, enchant_lv, a_now);
            }
            
            // The local user's own messages always jump to the newest line, even when the user has
            // scrolled up.
            if (FriendManager.instance.IsMyUsn(a_usn))
            {
                _scrollBar.value = 1;
            }
            else
            {
                // For others' messages while at the bottom, the view follows and any stale preview
                // is hidden.
                if (_isFirstLine && transform.parent.gameObject.activeSelf && !drag_.pressed)
                {
                    _scrollBar.value = 1;
                    if (_newChatPreview.gameObject.activeInHierarchy)
                    {
                        _newChatPreview.gameObject.SetActive(false);
                    }
                }

                // When scrolled up, the message is shown in the preview bar instead of moving the
                // view.
                if (!_isFirstLine)
                {       
                    _newChatPreview.gameObject.SetActive(true);
                    _newChatPreview.SetData(a_usn, a_nickname, a_message, a_imgURL, a_thumbnail, enchant_lv);
                }
            }

            _table.CustomReposition(); // for pooling chatList
            isAdd = true;
        }

        // 데이터 누적시 옵션 체크
        if (a_isSaveChatData)
        {
            // The original a_now is kept, so a rebuild shows the message's own time rather than
            // the rebuild time.
            SaveChatData(E_MESSAGE_TYPE.eMT_NORMAL, a_usn, a_nickname, a_message, a_imgURL, isAdd, a_thumbnail, enchant_lv, a_now);
        }

        _isNote = false;
    }

    /// <summary>
    /// 시스템 채팅 목록 설정
    /// </summary>
    /// <param name="msg">설정 하려는 채팅 목록의 msg</param>
    public void AppendSystem(long usn, string msg, string a_imgURL, int a_thumbnail, bool a_isSaveChatData = true)
    {
        bool isAdd = false;
        // System rows are also gated by _showSystemMsg; AppendSystem renders through
        // SetSystemMessage, so the row gets the centered line styling.
        if (_showSystemMsg && gameObject.activeInHierarchy)
        {
            GameObject item;

            // for pooling chatList
            if (_table.GetItemCount() < maxLines)
            {
                item = _table.AddFront(prefab, ALIGN_TEXT.eAT_CENTER);
            }
            else
            {
                _table.DeleteByIndex(maxLines - 1);
                item = _table.AddFront(prefab, ALIGN_TEXT.eAT_CENTER);
            }

            item.SetActive(true);
            // teamChat idUI처리
            var colListItem = item.GetComponentsInChildren<ChatListItem>(true);
            foreach (var c in colListItem)
            {
                c.SetSystemMessage(usn, msg, a_imgURL, a_thumbnail);
            }

            if (_isFirstLine && transform.parent.gameObject.activeSelf && !drag_.pressed)
            {
                _scrollBar.value = 1;
            }

            _table.CustomReposition(); // for pooling chatList
            isAdd = true;

        }

        // 데이터 누적시 옵션 체크
        if (a_isSaveChatData)
        {
            // System messages are timestamped with DateTime.Now at save time.
            SaveChatData(E_MESSAGE_TYPE.eMT_SYSTEM, usn, "", msg, "", isAdd, 0, 0, DateTime.Now);
        }

        _isNote = false;
    }

    public void RefreshNoteList()
    {
        // The chat rows are replaced wholesale by note slots, chosen by the current note mode
        // (received or sent).
        _table.Clear();
        List<object> list = new List<object>(10);

        if (ChatUI.instance.currNoteMode == ChatNoteMain.NOTE_MODE.eRECV)
        {
            for (int i = 0; i < SharedData.GetReceiveNoteListCount(); ++i)
            {
                var note = SharedData.GetNoteDataByIndex(i);
                // Entries with a _usn of 0 or below are skipped.
                if (note._usn > 0)
                {
                    list.Add(note);
                }
            }
        }
        else
        {
            for (int i = 0; i < SharedData.GetSendNoteListCount(); ++i)
            {
                var note = SharedData.GetSendNoteDataByIndex(i);
                if (note._usn > 0)
                {
                    list.Add(note);
                }
            }
        }

        // The table builds one _chatNotePrefab slot per note object.
        _table.SetDataList(_chatNotePrefab, list);
        _table.repositionNow = true;
        _scrollBar.value = 0;
        // This stops Update from moving the scrollbar while notes are shown.
        _isNote = true;
    }

    /// <summary>
	/// 채팅 목록 모두 삭제
	/// </summary>
    public void Clean()
    {
        _table.Clear();
		// After clearing, the scrollbar goes back to 0; OnEnable and OnActivate follow this with
		// RefreshChat, which sets it to 1.
		_scrollBar.value = 0;
    }

    void Update()
    {
        if (_isNote)
        {
            return;
        }

        float value = _scrollBar.value;
        // A value below 0.9 marks the view as scrolled away and a value above 0.9 as at the newest
        // line; exactly 0.9 leaves the flag unchanged. For example, 0.95 gives true and 0.5 gives
        // false.
        if (value < 0.9f)   // 일정 값 이상 내리면 스크롤바 값을 고정시켜줌
        {
            _isFirstLine = false;
        }
        else if (value > 0.9f)
        {
            _isFirstLine = true;
        }

        // 만약 첫번째 라인까지 현재 스크롤 바 위치를 옴겨준다.        
        if (_isFirst && value < 1)
        {
            // This is a one-time correction after OnEnable: the first frame with a value below 1
            // forces it to 1 and clears _isFirst.
            _scrollBar.value = 1;
            _isFirst = false;
        }

        if (_isFirstLine && _newChatPreview.gameObject.activeInHierarchy)
        {
            // Once the user is back at the newest line, the preview is no longer needed.
            _newChatPreview.gameObject.SetActive(false);
        }
    }

    private void SetMaxScrollBarPos()
    {
        // This gives the same end state that Update reaches when the user scrolls back down.
        _scrollBar.value = 1;
        if (_newChatPreview.gameObject.activeInHierarchy)
        {
            _newChatPreview.gameObject.SetActive(false);
        }
    }

    void SaveChatData(E_MESSAGE_TYPE a_type, long a_usn, string a_nick, string a_message, string a_imgURL, bool a_isRead, int a_thumbnail, int a_enchant_lv, DateTime a_datetime)
    {
        // When saving is off, nothing is recorded, so RefreshChat and GetCountNotReadChat see
        // empty history.
        if (!_isSaveChatData)
        {
            return;
        }

        if (_normalChatData == null)
        {
            _normalChatData = new List<stChatData>();
        }

        if (_systemChatData == null)
        {
            _systemChatData = new List<stChatData>();
        }

        // The counter is incremented before use, so each record gets a higher index than every
        // earlier one in either list.
        chatIndex++;

        if (long.MaxValue < chatIndex)
        {
            chatIndex = 0;
        }


        stChatData addData = new stChatData() { _chatIndex = chatIndex, _messageType = a_type, _usn = a_usn, _nick = a_nick, _message = a_message, _imgURL = a_imgURL, _thumbnail = a_thumbnail, _enchant_lv = a_enchant_lv, _datetime = a_datetime };

        // Normal messages go to _normalChatData; system and eMT_ETC records both go to
        // _systemChatData.
        if (a_type == E_MESSAGE_TYPE.eMT_NORMAL)
        {
            // If normal messages are hidden, the record is stored as read whatever isAdd says; if
            // they are shown but the object was inactive, isAdd is false and the record stays
            // unread.
            addData._isRead = (_showNormalMsg == true) ? (a_isRead) : (true);

            if (_normalChatData.Count < this.maxLines)
            {
                _normalChatData.Add(addData);
            }
            else
            {
                // Each list acts as a capped queue: at maxLines it adds the new record and then
                // drops index 0. With 50 stored, the 51st is added and the oldest removed, leaving
                // 50.
                _normalChatData.Add(addData);
                _normalChatData.RemoveAt(0);
            }
        }
        else
        {
            addData._isRead = (_showSystemMsg == true) ? (a_isRead) : (true);

            if (_systemChatData.Count < this.maxLines)
            {
                _systemChatData.Add(addData);
            }
            else
            {
                _systemChatData.Add(addData);
                _systemChatData.RemoveAt(0);
            }
        }
    }

    void OnActivate()
    {
        // Without checkboxes the current filters stay as they are and nothing is rebuilt.
        if(_checkBox == null)
        {
            return;
        }

        if (_checkBox[0].isChecked)
        {
            _showNormalMsg = true;
        }
        else
        {
            _showNormalMsg = false;
        }

        if (_checkBox[1].isChecked)
        {
            _showSystemMsg = true;
        }
        else
        {
            _showSystemMsg = false;
        }

        // The table is cleared and rebuilt so that it matches the new filter combination.
        Clean();
        RefreshChat();
    }

    void MarkRead(List<stChatData> a_list, int a_index, bool a_isRead)
    {
        if (a_list == null)
        {
            return;
        }

        // Because stChatData is a struct, the indexer returns a copy, and the changed copy must be
        // stored back or the flag change is lost.
        stChatData chatData = a_list[a_index];
        chatData._isRead = a_isRead;
        a_list[a_index] = chatData;
    }

    void RefreshChat()
    {
        // With both kinds shown, all records are marked read, merged and sorted by ascending
        // _chatIndex, then replayed oldest first. Each replayed row is pushed to the front, so the
        // newest ends up first.
        if(_showNormalMsg == true && _showSystemMsg == true)
        {
            List<stChatData> sortList = new List<stChatData>(100);

            if (_normalChatData != null)
            {
                for (int i = 0; i < _normalChatData.Count; ++i)
                {
                    MarkRead(_normalChatData, i, true);
                }

                sortList.AddRange(_normalChatData);
            }
            
            if(_systemChatData != null)
            {
                for (int i = 0; i < _systemChatData.Count; ++i)
                {
                    MarkRead(_systemChatData, i, true);                    
                }

                sortList.AddRange(_systemChatData);
            }

            sortList.Sort(delegate(stChatData x1, stChatData x2)
            {
                return x1._chatIndex.CompareTo(x2._chatIndex);
            });

            for (int i = 0; i < sortList.Count; ++i)
            {
                stChatData chatData = sortList[i];

                if (chatData._messageType == E_MESSAGE_TYPE.eMT_NORMAL)
                {
                    // The final false stops replayed messages from being saved a second time.
                    AppendNormalChat(chatData._usn, chatData._nick, chatData._message, chatData._imgURL, chatData._thumbnail, chatData._datetime, chatData._enchant_lv, false);
                }
                else if (chatData._messageType == E_MESSAGE_TYPE.eMT_SYSTEM)
                {
                    AppendSystem(chatData._usn, chatData._message, chatData._imgURL, chatData._thumbnail, false);
                }
                else
                {
                    // eMT_ETC records replay through Append, the same path that created them.
                    Append(chatData._usn, chatData._message, false);
                }
            }

            sortList.Clear();
        }
        else if(_showNormalMsg == true && _showSystemMsg == false)
        {
            if(_normalChatData == null)
            {
                return;
            }

            // With only normal messages shown, the list is already in arrival order, so it is
            // replayed without sorting.
            for (int i = 0; i < _normalChatData.Count; ++i)
            {
                var chatData = _normalChatData[i];
                MarkRead(_normalChatData, i, true);
                AppendNormalChat(chatData._usn, chatData._nick, chatData._message, chatData._imgURL, chatData._thumbnail, chatData._datetime, chatData._enchant_lv, false);
            }
        }
        else if(_showSystemMsg == true && _showNormalMsg == false)
        {
            if(_systemChatData == null)
            {
                return;
            }

            for (int i = 0; i < _systemChatData.Count; ++i)
            {
                var chatData = _systemChatData[i];
                MarkRead(_systemChatData, i, true);
                // The system list holds both eMT_SYSTEM and eMT_ETC records, each replayed through
                // its own append method.
                if (chatData._messageType == E_MESSAGE_TYPE.eMT_SYSTEM)
                {
                    AppendSystem(chatData._usn, chatData._message, chatData._imgURL, chatData._thumbnail, false);
                }
                else
                {
                    Append(chatData._usn, chatData._message, false);
                }
            }
        }

        // This runs in every case, including when both filters are off and nothing was replayed.
        _scrollBar.value = 1;
    }

    /// <summary>
    /// 쪽지에서 슬롯 삭제 모드로 변경
    /// 관리자일 경우에만 호출
    /// </summary>
    public void ChangeDeleteNoteMode()
    {
        int count = _table.GetItemCount();
        for (int i = 0; i < count; ++i)
        {
            // Rows without a ChatSlot_Message component, such as chat rows, are skipped.
            var slot = _table.GetItem(i).GetComponent<ChatSlot_Message>();
            if (null != slot)
            {
                slot.ChangeMode();
            }
        }
    }

    public void ChangeDeleteState(bool a_checked)
    {
        int count = _table.GetItemCount();
        for (int i = 0; i < count; ++i)
        {
            var slot = _table.GetItem(i).GetComponent<ChatSlot_Message>();
            if (null != slot)
            {
                slot.ChangeDeleteState(a_checked);
            }
        }
    }

    /// <summary>
    /// This counts unread records across both histories and returns at most maxLines. With 30
    /// unread normal and 30 unread system records and maxLines 50, the loop stops at 51 and Min
    /// gives 50.
    /// </summary>
    public int GetCountNotReadChat()
    {
        List<stChatData> sortList = new List<stChatData>();

        if (_normalChatData != null)
        {
            for (int i = 0; i < _normalChatData.Count; ++i)
            {
                var data = _normalChatData[i];
                sortList.Add(data);
            }
        }

        if (_systemChatData != null)
        {
            for (int i = 0; i < _systemChatData.Count; ++i)
            {
                var data = _systemChatData[i];  
                sortList.Add(data);
            }
        }

        sortList.Sort(delegate(stChatData x1, stChatData x2)
        {
            return x1._chatIndex.CompareTo(x2._chatIndex);
        });

        int result = 0;
        for (int i = 0; i < sortList.Count; ++i)
        {
            if (sortList[i]._isRead == false)
            {                                    
                ++result;
                if (result > maxLines)
                {
                    break;
                }
            }
        }

        result = Mathf.Min(result, maxLines);
        return result;
    }
}

/// <summary>
/// Value-type history record; the _chatIndex field orders records across both lists, and _isRead
/// feeds the unread count.
/// </summary>
public struct stChatData
{
    public long _chatIndex;
    public E_MESSAGE_TYPE _messageType;
    public long _usn;
    public string _nick;
    public string _message;
    public string _imgURL;
    public bool _isRead;
    public int _thumbnail;
    public int _enchant_lv;
    public DateTime _datetime;

    public void Init()
    {
        _chatIndex = 0;
        _messageType = E_MESSAGE_TYPE.eMT_NORMAL;
        _usn = 0;
        _message = string.Empty;
        _imgURL = string.Empty;
        _isRead = false;
        _thumbnail = 0;
        _enchant_lv = 0;
    }
}
