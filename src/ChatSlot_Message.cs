/*
 * Fills and drives one row of the note list from a cached stNoteList. SetData chooses the
 * thumbnail source, formats the nickname, read time and post time, and then calls ChangeMode to
 * pick the button group from ChatUI's delete and note modes. The delete checkbox and
 * ChangeDeleteState update SharedData's delete list and notify the root transform so it can
 * refresh its count. Blocking runs through a chain of steps: Block opens an OK/Cancel popup,
 * ConfirmBlockUser sends the web request, and SucceededBlockUser or FailedBlockUser handles the
 * reply. SetData must run first, because the other handlers read _noteData and _rootTransform.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Script/UI/chat/ChatSlot_Message")]
public class ChatSlot_Message : MonoBehaviour 
{
	public UITexture _kakaoThumbnail;
	public UITexture _gameThumbnail;
	public UISprite _blockIcon;
	public UILabel _nickname;
	public UILabel _date;
	public UILabel _message;
	public UISprite _newIcon;
	
	public GameObject[] _buttonGroup;

	public UILabel _readDate;
	public GameObject _readIconObj;

	public UICustomCheckbox _deleteChk;
	public UIButton _blockBtn;

	public UISprite _underline;
	public UIButton _nickNameBtn;

	public GameObject _systemSprite;
	
	public System.Collections.Generic.List<UIButton> _baseBtnList;

	private stNoteList _noteData;

	private UnityEngine.Transform _rootTransform;

	private bool _isBlockUser;
	
	/// <summary>
	/// Deactivation stops running coroutines, so a row that comes back without a texture restarts
	/// the download. Stopping by name first keeps only one download running.
	/// </summary>
	void OnEnable()
	{
		if(null != _kakaoThumbnail && null == _kakaoThumbnail.mainTexture )
		{
			if(!string.IsNullOrEmpty(_noteData._imgURL))
			{
				StopCoroutine("LoadProfileImage");
				StartCoroutine ("LoadProfileImage", _noteData._imgURL );
			}
		}
	}
	
	public void SetData(stNoteList a_data)
	{
		_noteData = a_data;

		// A URL thumbnail takes priority over the system sprite, even for a note whose usn marks
		// it as a system note.
		if(!string.IsNullOrEmpty(a_data._imgURL))	// 카카오 친구
		{
			_systemSprite.SetActive(false);
			
			//카카오 친구 로딩정보 초기화
			_kakaoThumbnail.mainTexture = null;
			// The texture is cleared before restarting, so the previous note's image is not left
			// showing while the new one downloads.
			StopCoroutine("LoadProfileImage");
			StartCoroutine("LoadProfileImage", a_data._imgURL);
		}
		else if( IsSystemMsg )
		{
			_systemSprite.SetActive(true);
		}
		else
		{
			_systemSprite.SetActive(false);
			CommonUtil.SetCharacterTexture(_gameThumbnail, a_data._thumbnail, a_data._enchant_lv, false);
		}

		// A system note shows a localized name and cannot open the user popup, because the button
		// is disabled and the underline hidden.
		_nickname.text = IsSystemMsg ? Localization.Localize("COMMON169") : a_data._nickname;
		_nickNameBtn.enabled = !IsSystemMsg;
		_underline.cachedGameObject.SetActive(!IsSystemMsg);

		// The nickname box is fixed at 100x15 and shrinks to fit. The underline then matches the
		// printed text width, so a printed width of 87.6 gives an underline 88 wide.
		_nickname.overflowMethod = UILabel.Overflow.ShrinkContent;
		_nickname.width = 100;
		_nickname.height = 15;
		_underline.width = CommonUtil.RoundToInt(_nickname.printedSize.x);

		System.DateTime today = TimerManager.GetLocalDate(SharedData.ServerNow);
		// A note read one or more whole days ago shows month-day. Otherwise it shows hour:minute,
		// so a note read 23 hours ago still shows a time.
		if(_noteData._readdt > 0L)
		{
			System.DateTime readDate = TimerManager.GetLocalDate(_noteData._readdt);
			System.TimeSpan readOffset = today - readDate;
			if(0 < readOffset.Days)
			{
				_readDate.text = string.Format("{0:D2}-{1:D2}", readDate.Month, readDate.Day);
			}
			else
			{
				_readDate.text = string.Format("{0:D2}:{1:D2}", readDate.Hour, readDate.Minute);
			}
		}
		else
		{
			_readDate.text = Localization.Localize("CHAT140");
		}
		_readIconObj.SetActive(_noteData._readdt > 0L);

		// If _regdt is zero, _date keeps whatever text it had before. A note posted 2 days 5 hours
		// ago passes offset.Days = 2 into the CHAT141 format.
		if(a_data._regdt > 0L)
		{
			System.DateTime systemTime = TimerManager.GetLocalDate(a_data._regdt);
			System.TimeSpan offset = today - systemTime;

			System.Text.StringBuilder builder = new System.Text.StringBuilder(100);
			if( offset.Days < 1 )
			{
				builder.Append( TimerManager.GetDateString(systemTime, "tt hh:mm") );
				_date.text = builder.ToString();
			}
			else
			{
				_date.text = string.Format(Localization.Localize("CHAT141"), offset.Days);
			}
		}
		


		_message.text = a_data._message;

		_newIcon.gameObject.SetActive(a_data._isNew);
		
		ChangeMode();
		
		
		// ShowUserInfo depends on _isBlockUser, and this block is the only place it is set.
		if( !IsSystemMsg )
		{
			_isBlockUser = SharedData.IsBlockUser(a_data._usn);
			
			_blockIcon.gameObject.SetActive(_isBlockUser);
			
			_blockBtn.isEnabled = !_isBlockUser;
		}

		// The root is cached once. OnActivate and ChangeDeleteState skip their refresh
		// notification until it is set.
		if(null == _rootTransform)
		{
			_rootTransform = this.transform.root;
		}

	}
	
	private IEnumerator LoadProfileImage(string a_imgURL)
	{
		WWW www = new WWW(a_imgURL);
		
		yield return www;
		
		if(null == www.error)
		{
			_kakaoThumbnail.mainTexture = www.texture;
		}
	}
	
	/// <summary>
	/// Delete mode overrides everything else. Outside it, a system note shows the NONE group with
	/// every base button disabled, send-note mode shows NONE with them enabled, and any other mode
	/// shows MENU. _buttonGroup is indexed by E_NOTE_MODE values.
	/// </summary>
	public void ChangeMode()
	{
		if(ChatUI.instance.currNoteDeleteMode == E_NOTE_DELETE_MODE.eDM_NONE)
		{
			if( IsSystemMsg )
			{
				_buttonGroup[(int)E_NOTE_MODE.eNM_NONE].SetActive(true);
				_buttonGroup[(int)E_NOTE_MODE.eNM_DELETE].SetActive(false);
				_buttonGroup[(int)E_NOTE_MODE.eNM_MENU].SetActive(false);
				
				for(int i = 0; i < _baseBtnList.Count; ++i)
				{
					_baseBtnList[i].isEnabled = false;
				}
			}
			else if(ChatUI.instance.currNoteMode == E_CHAT_NOTE_MODE.eNM_SENDNOTE)
			{
				_buttonGroup[(int)E_NOTE_MODE.eNM_NONE].SetActive(true);
				_buttonGroup[(int)E_NOTE_MODE.eNM_DELETE].SetActive(false);
				_buttonGroup[(int)E_NOTE_MODE.eNM_MENU].SetActive(false);
				
				for(int i = 0; i < _baseBtnList.Count; ++i)
				{
					_baseBtnList[i].isEnabled = true;
				}
			}
			else
			{
				_buttonGroup[(int)E_NOTE_MODE.eNM_NONE].SetActive(false);
				_buttonGroup[(int)E_NOTE_MODE.eNM_DELETE].SetActive(false);
				_buttonGroup[(int)E_NOTE_MODE.eNM_MENU].SetActive(true);
			}
		}
		else
		{
			_buttonGroup[(int)E_NOTE_MODE.eNM_NONE].SetActive(false);
			_buttonGroup[(int)E_NOTE_MODE.eNM_DELETE].SetActive(true);
			_buttonGroup[(int)E_NOTE_MODE.eNM_MENU].SetActive(false);
		}
	}
	
	/// <summary>
	/// This is the checkbox callback. DontRequireReceiver means the refresh message is simply
	/// dropped if nothing on the root handles it.
	/// </summary>
	public void OnActivate(bool a_checked)
	{
		if(true == a_checked)
		{
			SharedData.AddNoteDeleteNSN(_noteData._nsn);
		}
		else
		{
			SharedData.RemoveNoteDeleteList(_noteData._nsn);
		}

		if( null != _rootTransform )
		{
			_rootTransform.SendMessage("RefreshNoteDeleteCount", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[NGUIEventHandler]
	private void ShowUserInfo()
	{
		if( _isBlockUser || IsSystemMsg )
		{
			return;
		}
		
		AbstractPopupUI<ChatUserPopUp>.instance.Show(_noteData._nickname, _noteData._imgURL, _noteData._thumbnail, null);
	}

	public void ChangeDeleteState(bool a_isDel)
	{
		_deleteChk.isChecked = a_isDel;

		// While the row is active in the hierarchy, this method only sets the checkbox and leaves
		// the delete list alone. It edits the list directly only for inactive rows.
		if(!gameObject.activeInHierarchy)
		{
			if(a_isDel)
			{
				SharedData.AddNoteDeleteNSN(_noteData._nsn);
			}
			else
			{
				SharedData.RemoveNoteDeleteList(_noteData._nsn);
			}
		}
		
		if( null != _rootTransform )
		{
			_rootTransform.SendMessage("RefreshNoteDeleteCount", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[NGUIEventHandler]
	private void Reply()
	{
		AbstractPopupUI<ChatWriteMessage>.instance.OnShow(E_NOTE_MODE.eNM_REPLY, _noteData._nickname, null, string.Empty);
	}
	
	[NGUIEventHandler]
	private void Block()
	{
		string msg = string.Format(Localization.Localize("CHAT135"), _noteData._nickname, _noteData._nickname);
		// OK calls ConfirmBlockUser on this gameObject by method name, so renaming that method
		// breaks the confirmation.
		PopupUI.instance.ShowOkCancel(msg, gameObject, "ConfirmBlockUser", string.Empty);
	}
	
	private void ConfirmBlockUser()
	{
		// Only a count strictly above the limit is rejected here. The server's "block-size-max"
		// reply covers the same case.
		if( CommonConst.CHAT_BLOCK_LIST_MAX_COUNT < SharedData.BlockUserCount() )
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR03"), null, string.Empty);
			return;
		}
		
		System.Text.StringBuilder builder = new System.Text.StringBuilder(100);
		// The nickname is URI-escaped so that characters like & or spaces cannot break the query
		// string.
		builder.Append("noteblockadd?sid=").Append(FriendManager.instance.myData.sid).Append("&block_nick=").Append(CommonUtil.EscapeUriString(_noteData._nickname));
		
		// The success and failure handlers are given by method name, matching SucceededBlockUser
		// and FailedBlockUser.
		WWWUtil.instance.Get(builder.ToString(), this, "SucceededBlockUser", "FailedBlockUser", true, false, true);
	}
	
	
	private void SucceededBlockUser(IJsonPacket a_packet, string a_text, bool a_failed)
	{
		// The server can return a failure through the success path. "block-size-max" maps to a
		// localized message, and any other text is shown as it was received.
		if( a_failed )
		{
			if( a_text == "block-size-max" )
			{
				PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR03"), null, string.Empty);
			}
			else
			{
				PopupUI.instance.ShowOk(a_text, null, string.Empty);
			}
			return;
		}
		
		// On success the user is cached locally with their display data, the block button is
		// disabled, and the whole note list is refreshed.
		SharedData.AddBlockUser(new stChatBlockList(){ _usn = _noteData._usn, _nickname = _noteData._nickname, _imgURL = _noteData._imgURL, _thumbnail = _noteData._thumbnail, _enchant_lv = _noteData._enchant_lv});
		_blockBtn.isEnabled = false;
		
		ChatUI.instance.RefreshNoteList();
	}
	
	private void FailedBlockUser(IJsonPacket a_packet, string a_text, bool a_failed)
	{
		if( a_text == "not-exist-user" )
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR01"), null, string.Empty);
		}
		else if( a_text == "block-size-max" )
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR03"), null, string.Empty);
		}
		else
		{
			PopupUI.instance.ShowOk(a_text, null, string.Empty);
		}
	}
	
	/// <summary>
	/// A _usn of 1 marks a system note throughout this class.
	/// </summary>
	private bool IsSystemMsg { get { return ( 1L == _noteData._usn ); } }
}
