/*
 * Drives a lobby friend panel with four tabs: two friend lists, incoming requests plus random
 * suggested users, and an invite list built from FriendManager data. Opening a tab clears the
 * lists, fills them from FriendManager or from server responses, then refreshes the labels, the
 * sort controls and the send-all button. Server calls through WWWUtil return by callback name to
 * the on... handlers, which parse the JSON with LitJson and fill the grids. The "send to all" flow
 * keeps its targets in friendshipSendList_ between the confirm popup and the reply, so the reply
 * can be matched back to users by usn.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


[AddComponentMenu("Script/UI/newLobby/friend/MyFriendList")]
public class MyFriendList : MonoBehaviour , IFriendSlotObserver
{
	/// <summary>
	/// Static, so every instance shares it; onGetRandomBuddy reads it to drop replies that arrive
	/// after the user has left the REQUESTED tab.
	/// </summary>
	public static FRIEND_TAB curTab= FRIEND_TAB.INVITE;

	private bool isStarted_ = false;

	public GameObject friendPrefab;
	public GameObject kakaoPrefab;
	public GameObject invitePrefab;
	public GameObject gameFriendInvitePrefab;
	public GameObject acceptPrefab;
	
	public GameObject listPanel;
	public GameObject invitePanel;
	public GameObject acceptPanel;
	public GameObject sortObj;
	public GameObject sendallObj;

	public UILabel leftDescLabel; 
	public UILabel rightDescLabel; 

	public UICustomCheckbox kakaoInviteCheck;
	public UICustomCheckbox inviteCheck;
	public UICustomCheckbox sortLoginTimeCheck;

	public UICustomGrid randomUserList;
	public UICustomGrid mainList;
	public UICustomGrid inviteList;

	public UIInput inputText;

	public GameObject noKakaoFriendsLabel;

	/// <summary>
	/// Count of mainList rows set by UpdateFriendList, including event users; the REQUESTED label
	/// shows it.
	/// </summary>
	private int slotCount_ = 0;
	/// <summary>
	/// Count of matching non-event friends only, taken before event users are appended; the FRIEND
	/// label shows it.
	/// </summary>
	private int _friendCnt = 0;
	/// <summary>
	/// Minimum gap in seconds between random-buddy requests, compared against
	/// Time.realtimeSinceStartup.
	/// </summary>
	private readonly float updateFriendListRequestTime = 3.0f;	
	
	/// <summary>
	/// Zero means no random-buddy request has been sent yet, so the first call always goes through.
	/// </summary>
	private float updateRandomFriendTimeStamp_ = 0;
	
	/// <summary>
	/// Filled by OnSendFriendShipAll and read by onSuccessSend to map each result usn back to its
	/// UserData.
	/// </summary>
	private List<UserData> friendshipSendList_ = new List<UserData>();

	/// <summary>
	/// False by default, so lists start sorted by SortByConnectedTime.
	/// </summary>
	private bool isSortByName_;

	void Awake() 
	{
		//처음 들어오면 초대 탭부터 안보이게 시작한다.
		curTab = FRIEND_TAB.INVITE;
	}

	/// <summary>
	/// Registers OnSelectTab by method name before the first InitTab. isStarted_ lets OnEnable skip
	/// its first call, which Unity makes before Start.
	/// </summary>
	void Start()
	{
		EventManager.Instance.addEventListener(CustomEventObj.UI_OPEN_FRIEND_TAB, gameObject, "OnSelectTab");	
		isStarted_ = true;
		InitTab();
	}

	void OnDestroy()
	{
		// The listener is removed only while the EventManager exists.
		if (EventManager.IsCreated() == true)
			EventManager.Instance.removeEventListener(CustomEventObj.UI_OPEN_FRIEND_TAB, gameObject);
	}

	void OnEnable() 
	{
		if (isStarted_ == false)
			return;

		//리스트가 하나도
		if (mainList.GetItemCount() == 0 && randomUserList.GetItemCount() == 0) {

			// Rebuilds only when both grids are empty. OnBack clears mainList but not
			// randomUserList, so if random users are still listed, re-enabling keeps the current
			// contents.
			InitTab();
		}

	}
	void OnBack()
	{
		mainList.Clear();
		inviteList.Clear();
	}
	
	void InitTab()
	{	//로그인 후 진입 시
		// Coming from the Ready scene, the invite count decides the first tab. -1 means it is not
		// known yet, so it is fetched first and onSuccessInviteCount continues to OpenInviteTab.
		if(LobbySceneBase.IsPrevScene(LobbyScene.Ready))
		{
			if(FriendManager.instance.myData.invite_cnt == -1)
			{
				string url = "getkakaoinvitecnt?sid="+FriendManager.instance.myData.sid;
				WWWUtil.instance.Get(url, gameObject, "onSuccessInviteCount","LoadTitle");				
			}
			else
			{
				OpenInviteTab();
			}
		}else
		{	
			// Any other entry reopens the tab last held in the static curTab.
			OpenTab(curTab);
		}
	}

	void OpenTab(FRIEND_TAB tab)
	{
		curTab = tab;
		mainList.Clear();
		
		
		// The random list is hidden but not cleared, so its items survive tab switches; REQUESTED
		// fetches new ones only when it is empty.
		randomUserList.gameObject.SetActive(false);
		inviteList.Clear();
		
		switch(tab)
		{
			case FRIEND_TAB.KAKAOFRIEND:
				noKakaoFriendsLabel.SetActive(!Monster.TManager<GameConfig>.Instance.isKakaoLogined);
				UpdateKakaoFriendList();
				break;
			case FRIEND_TAB.FRIEND:
				noKakaoFriendsLabel.SetActive(false);
				UpdateFriendList();
				break;
			case FRIEND_TAB.REQUESTED:
				randomUserList.gameObject.SetActive(true);
				randomUserList.ResetScrollPosition();
				
				// In REQUESTED, mainList holds local users in REQUESTED state, shown with
				// acceptPrefab, next to the random suggestions.
				UpdateFriendList(FRIEND_STATE.REQUESTED,acceptPrefab);
				if (randomUserList.GetItemCount() == 0) {
					UpdateRequestedList();
				}
				break;
			case FRIEND_TAB.INVITE:

				UpdateInviteList();
				break;
		}	
		
		UpdateLabels();
		UpdateSortObj();
		
		// Send-all only applies to the FRIEND tab, whose mainList holds UserData rows that
		// OnSendFriendShipAll walks.
		sendallObj.SetActive(curTab == FRIEND_TAB.FRIEND);
	}

	void OnSelectTab( CustomEventObj evt)
	{
		FRIEND_TAB tab = (FRIEND_TAB)evt.arguments["param"];
		OpenTab(tab);
	}
	
	void UpdateLabels()
	{		
		// Exactly one of the three panels is active for any of the four tabs; KAKAOFRIEND and
		// FRIEND share listPanel.
		listPanel.SetActive(curTab == FRIEND_TAB.KAKAOFRIEND || curTab == FRIEND_TAB.FRIEND);
		invitePanel.SetActive(curTab == FRIEND_TAB.INVITE);
		acceptPanel.SetActive(curTab == FRIEND_TAB.REQUESTED);
		
		rightDescLabel.gameObject.SetActive(false);
		switch(curTab)
		{
			case FRIEND_TAB.KAKAOFRIEND:
				leftDescLabel.text = string.Empty;
				break;
				
			case FRIEND_TAB.FRIEND:
				leftDescLabel.text = string.Format(Localization.Localize("FRIEND16"), _friendCnt);
				rightDescLabel.gameObject.SetActive(true);
				break;
				
			case FRIEND_TAB.REQUESTED:
				leftDescLabel.text = string.Format( Localization.Localize("FRIEND17"),slotCount_);
				break;
			case FRIEND_TAB.INVITE:
				leftDescLabel.text = string.Empty;
				break;
		}
		
		
	}
	void UpdateSortObj()
	{
		switch(curTab)
		{
			case FRIEND_TAB.KAKAOFRIEND:
				sortObj.SetActive(true);
				break;
				
			case FRIEND_TAB.FRIEND:
				sortObj.SetActive(true);
				break;
				
			case FRIEND_TAB.REQUESTED:
				sortObj.SetActive(false);
				break;
			case FRIEND_TAB.INVITE:
				sortObj.SetActive(false);
				break;
			default:
				sortObj.SetActive(false);
				break;
		}
		
	}
	/// <summary>
	/// Fills mainList with non-kakao users in the given state, plus qualifying event users. With 5
	/// matching friends and 2 event users, _friendCnt becomes 5 and slotCount_ becomes 7.
	/// </summary>
	void UpdateFriendList(FRIEND_STATE state, GameObject prefab)
	{
		
		List<object> _friendlist = new List<object>();		
		
		UserData[] _userdatalist = null;
		
		
			
		_userdatalist = FriendManager.instance.GetFriendList();
		
			
		if (_userdatalist != null)
		{
			for (int i = 0; i < _userdatalist.Length; i++)
			{
				if (_userdatalist[i].isKakaoFriend)
				{
					continue;
				}
				
				if (_userdatalist[i].buddystate != state)
				{
					continue;
				}
				_friendlist.Add(_userdatalist[i]);
			}
		}

		_friendCnt = _friendlist.Count;
		
		// Event users are left out while the MAKEFRIEND tutorial is playing. They are added only
		// if isEventUser and enableEventTeamBattle are both set.
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.MAKEFRIEND) == false)
		{
			//이벤트 유저를 회복도우미 리스트에 추가
			_userdatalist = FriendManager.instance.GetEventFriendList();
			if (_userdatalist != null)
			{
				for (int i = 0; i < _userdatalist.Length; i++)
				{
					if (_userdatalist[i].isKakaoFriend)
					{
						continue;
					}
				
					if (_userdatalist[i].buddystate != state)
					{
						continue;
					}
				
					if (_userdatalist[i].isEventUser == false || _userdatalist[i].enableEventTeamBattle == false)
					{
						continue;
					}
					_friendlist.Add(_userdatalist[i]);
				}
			}
		}

		mainList.SetDataList(prefab, _friendlist);
		
		// Sort runs with the current isSortByName_. Setting the checkbox here does not change that
		// flag directly.
		sortLoginTimeCheck.isChecked = true;
		Sort();
		
		slotCount_ = _friendlist.Count;
		
		mainList.repositionNow = true;
		mainList.ResetScrollPosition();
	}
	
	/// <summary>
	/// Keeps only users flagged isKakaoFriend that have a nick, and sorts them by the same rules as
	/// the other lists.
	/// </summary>
	void UpdateKakaoFriendList()
	{
		List<object> _friendlist = new List<object>();
		UserData[] _userdatalist = FriendManager.instance.GetFriendList();
		
		for (int i = 0; i < _userdatalist.Length; i++)
		{
			//카카오 친구가 아닌 경우 제외
			if (!_userdatalist[i].isKakaoFriend)
			{
				continue;
			}
			//애플계정 친구의 경우 카카오 계정이 없기때문에 제외
			if (string.IsNullOrEmpty(_userdatalist[i].nick))
			{
				continue;	
			}
			
			_friendlist.Add(_userdatalist[i]);
		}
		
		mainList.SetDataList(kakaoPrefab, _friendlist);
		sortLoginTimeCheck.isChecked = true;
		Sort();
		mainList.repositionNow = true;
		mainList.ResetScrollPosition();
	}
	void UpdateFriendList()
	{
		UpdateFriendList (FRIEND_STATE.ISFRIEND,friendPrefab);
	}
	
	/// <summary>
	/// Throttles the server call. If the first request goes out at t=10, calls at t=12 are ignored,
	/// and the next request is sent at t=13 or later. The timestamp is taken when the request is
	/// sent, not when it returns.
	/// </summary>
	public void UpdateRequestedList()
	{
		float t = Time.realtimeSinceStartup;

		if( updateRandomFriendTimeStamp_ == 0 || ( t - updateRandomFriendTimeStamp_ ) >= updateFriendListRequestTime)
		{
			string url =string.Format("{0}{1}", "getrandombuddy?sid=", FriendManager.instance.myData.sid);
			WWWUtil.instance.Get(url, gameObject, "onGetRandomBuddy","LoadTitle");
			updateRandomFriendTimeStamp_ = t;
		}
		
	}
	/// <summary>
	/// Reads the reply twice. The first pass finds "now" wherever it sits, because login_dt values
	/// inside buddy_list are turned into timers relative to it.
	/// </summary>
	void onGetRandomBuddy(string text)
	{
		long now = 0;
		
		if (MyFriendList.curTab != FRIEND_TAB.REQUESTED)
			return;
		
		UserData _user			  = null;
		List<object> _friendlist  = new List<object>();
		
		//현재시간을 구한다.
		LitJson.JsonReader _jr_1 = new LitJson.JsonReader(text);
        while (_jr_1.Read())
        {			
            if (JsonUtil.IsPropertyName(_jr_1, "now"))
				now = JsonUtil.GetValueLong(_jr_1);
		}		
		_jr_1.Close();
			   
		LitJson.JsonReader _jr = new LitJson.JsonReader(text);
        while (_jr.Read())
        {			
			if (JsonUtil.IsPropertyName(_jr, "buddy_list"))
			{
				// Reads tokens until the first array end, building one UserData per object. Each
				// property token is followed by reading its value.
				while (_jr.Read())
				{
					if (JsonUtil.IsArrayEndToken(_jr))
					{
						break;
					}
					else if (JsonUtil.IsObjectStartToken(_jr))
					{
						_user = new UserData();
					}
					else if (JsonUtil.IsObjectEndToken(_jr))
					{
						// Users already known to FriendManager are skipped, so suggestions never
						// repeat existing entries. A costume that does not belong to the user's
						// ctype is reset to skin 0.
						if(FriendManager.instance.FindUserData(_user.usn) == null) 
						{
							if (CharacterDataManager.GetCharacterIDWithoutSkin(_user.skinIdx) != _user.character)
								_user.skinIdx = 0;
							_user.kakaoUserData = new KakaoUserData();
							// Passing this as the observer lets the slot call back DeleteObject.
							_friendlist.Add(new GameFriendSlotData(_user,this,true));
						}
					}
					else if (JsonUtil.IsPropertyToken(_jr))
					{
						
						if(JsonUtil.IsPropertyName(_jr, "nick"))
						{
							_user.nick = JsonUtil.GetValue(_jr);
						}
						else if(JsonUtil.IsPropertyName(_jr, "ctype"))
						{
							_user.character = JsonUtil.GetValueInt(_jr);
						}
						else if (JsonUtil.IsPropertyName(_jr, "enchant_lv"))
						{
							_user.enchant_lv = JsonUtil.GetValueInt(_jr);
						}
						else if (JsonUtil.IsPropertyName(_jr, "usn"))
						{
							_user.usn = JsonUtil.GetValueLong(_jr);
						}
						else if (JsonUtil.IsPropertyName(_jr, "costume_id"))
						{
							_user.skinIdx = JsonUtil.GetValueInt(_jr);
						}
						else if (JsonUtil.IsPropertyName(_jr, "login_dt"))
						{
							_user.login_timer = new TimerData(0, 0);
							_user.login_timer.Setup(JsonUtil.GetValueLong(_jr), now);
						}
					}
				}
			}
		}
		_jr.Close();
		// Each reply replaces the random list entirely instead of appending to it.
		randomUserList.Clear();
		randomUserList.SetDataList(gameFriendInvitePrefab,_friendlist);

	}	
	/// <summary>
	/// Lists FriendManager.kakaoFriendList in order, skipping only users with message_blocked set.
	/// </summary>
	void UpdateInviteList()
	{
		inviteList.ClearImmediate();
		
		List<object> _friendlist  = new List<object>();
		for (int i = 0; i < FriendManager.instance.kakaoFriendList.Count; i++)
		{
			KakaoUserData _user = FriendManager.instance.kakaoFriendList[i];
			//초대불가수신거부자 제외
			if (_user.message_blocked)
			{
				continue;
			}
			
			_friendlist.Add(_user);	
		}
		
		inviteList.SetDataList(invitePrefab,_friendlist);
		inviteList.repositionNow = true;
		inviteList.ResetScrollPosition();
	}
	
	/// <summary>
	/// Instantiates the prefab under this object's transform, with zero local position and unit
	/// scale.
	/// </summary>
	GameObject GetListSlot(GameObject prefab)
	{
		GameObject _unit = Instantiate(prefab) as GameObject;
		_unit.transform.parent = transform;
		_unit.transform.localPosition = Vector3.zero;
		_unit.transform.localScale = Vector3.one;	
		
		return _unit;
	}

	
	
	//상대로 부터 수락받은 경우 리스트에서 빼준다.
	void DeleteSlot(object userData)
	{
		// Removes the row and decrements only the counter that the current tab's label shows. In
		// the other tabs only the row goes away.
		mainList.DeleteItem(userData);

		if (curTab == FRIEND_TAB.REQUESTED) {
			slotCount_--;

		} else if (curTab == FRIEND_TAB.FRIEND) {
			_friendCnt--;
		}

		UpdateLabels();
	}
	void UpdateInviteCountUI()
	{
		// DontRequireReceiver means nothing fails if no script on invitePanel handles the message.
		invitePanel.SendMessage("UpdateInviteCountUI", SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// Takes the first "cnt" property at any depth. If none is present, invite_cnt stays -1, which
	/// is below 40, so OpenInviteTab picks the invite tab.
	/// </summary>
	void onSuccessInviteCount(string text)
	{   // { "err": "", "s": 1, "data": { "cnt": 12 } }
		LitJson.JsonReader _jr = new LitJson.JsonReader(text);
		while (_jr.Read())
		{
			if (JsonUtil.IsPropertyName(_jr, "cnt"))
			{
				FriendManager.instance.myData.invite_cnt = JsonUtil.GetValueInt(_jr);
			}
		}
		_jr.Close();
		OpenInviteTab();
	}

	/// <summary>
	/// Counts non-kakao users in ISFRIEND state, without the event users that UpdateFriendList
	/// adds.
	/// </summary>
	int GetGameFriendCount()
	{
		int count = 0;
		UserData[] _userdatalist = FriendManager.instance.GetFriendList();
		for (int i = 0; i < _userdatalist.Length; i++)
		{
			if (_userdatalist[i].isKakaoFriend)
			{
				continue;
			}

			if (_userdatalist[i].buddystate == FRIEND_STATE.ISFRIEND)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// With invite_cnt 45 and 50 game friends, the invite tab is chosen. With invite_cnt 45 and 10
	/// game friends, REQUESTED is chosen.
	/// </summary>
	private void OpenInviteTab()
	{
		//초대탭으로 이동 
		if( FriendManager.instance.myData.invite_cnt < 40
		   ||GetGameFriendCount() >= 50
		)
		{
			// Checks the tab's checkbox if it is not yet checked; only when it is already checked
			// does this method open the tab itself.
			if(!kakaoInviteCheck.isChecked)
		 		kakaoInviteCheck.isChecked = true;
			else
				OpenTab(FRIEND_TAB.INVITE);
		}
		else
		{
			if(!inviteCheck.isChecked)
		 		inviteCheck.isChecked = true;
			else
				OpenTab(FRIEND_TAB.REQUESTED);
		}
	}
	
	[NGUIEventHandler]
	void OnSubmit()
	{
		// Symbols are stripped first and the nick is escaped for the query string. An empty result
		// sends no request.
		string nick = NGUIText.StripSymbols(inputText.value);

		if (!string.IsNullOrEmpty(nick))
		{
			string url = "searchuser?sid=" + FriendManager.instance.myData.sid;
			url += "&nick=" + CommonUtil.EscapeUriString(nick);
			WWWUtil.instance.Get(url, gameObject, "onSuccessSearchUser", "onFailSearchUser");
		}
	}
	
	/// <summary>
	/// Collects properties from anywhere in the reply, so a later duplicate key overwrites an
	/// earlier one. One user row is always shown, even when fields are missing.
	/// </summary>
	void onSuccessSearchUser(string text)
	{
		UserData _user = new UserData();
		_user.kakaoUserData = new KakaoUserData();
		List<object> _friendlist = new List<object>();

		LitJson.JsonReader _jr = new LitJson.JsonReader(text);
		while (_jr.Read())
		{
			if (JsonUtil.IsPropertyToken(_jr))
			{
				if (JsonUtil.IsPropertyName(_jr, "nick"))
				{
					_user.nick = JsonUtil.GetValue(_jr);
				}
				else if (JsonUtil.IsPropertyName(_jr, "ctype"))
				{
					_user.character = JsonUtil.GetValueInt(_jr);
				}
				else if (JsonUtil.IsPropertyName(_jr, "usn"))
				{
					_user.usn = (long)JsonUtil.GetValueLong(_jr);
				}
				else if (JsonUtil.IsPropertyName(_jr, "costume_id"))
				{
					_user.skinIdx = JsonUtil.GetValueInt(_jr);
				}
				else if (JsonUtil.IsPropertyName(_jr, "enchant_lv"))
				{
					_user.enchant_lv = JsonUtil.GetValueInt(_jr);
				}
			}
		}
		_jr.Close();

		if (CharacterDataManager.GetCharacterIDWithoutSkin(_user.skinIdx) != _user.character)
			_user.skinIdx = 0;
		_friendlist.Add(_user);

		randomUserList.SetDataList(gameFriendInvitePrefab, _friendlist);
		randomUserList.repositionNow = true;
	}
	void onFailSearchUser(string error)
	{
		// The random list is cleared on every failure. Only the "no-user" error shows a popup;
		// other errors stay silent.
		randomUserList.Clear();

		if (error.Contains("no-user"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR90"));
		}
	}

	/// <summary>
	/// Collects non-event rows whose friendship_sender is sendable. The confirm popup then calls
	/// SendFriendShipAll by name, and an empty list gets an info popup instead.
	/// </summary>
	void OnSendFriendShipAll()
	{
		friendshipSendList_.Clear();
		for (int i = 0; i < mainList.GetItemCount(); ++i)
		{
			UserData userData = mainList.GetItemObject(i) as UserData;
			//이벤트 유저는 패스
			if (userData.isEventUser)
			{
				continue;
			}

			if (userData.friendship_sender.IsSendable())
			{
				friendshipSendList_.Add(userData);
			}
		}

		if(friendshipSendList_.Count == 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("FRIEND46"));
		}
		else
		{
			PopupUI.instance.ShowOkCancel( Localization.Localize("FRIEND45"), gameObject, "SendFriendShipAll");
		}
	}
	
	/// <summary>
	/// The request carries only sid and send_type. Results come back per usn and are matched
	/// against friendshipSendList_.
	/// </summary>
	void SendFriendShipAll()
	{
		StringBuilder sb = new StringBuilder(256);
		sb.Append("sendfriendshippoint?sid=");
		sb.Append(FriendManager.instance.myData.sid);
		sb.Append("&send_type=1");
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.SendFriendShipPoint), "onSuccessSend",true);
	}

	void onSuccessSend(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			// Only two error texts get a popup. "not-exist-friends" then calls RefreshFriendState.
			// Any other failure returns silently.
			if (text.Contains("invalid-parameter"))
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR88"));
			}
			else if (text.Contains("not-exist-friends"))
			{
				//친구 정보 새로고침
				PopupUI.instance.ShowOk(Localization.Localize("ERROR194"), gameObject, "RefreshFriendState");
			}
			return;
		}
		
		WWWPacket.SendFriendShipPoint recvData = packet as WWWPacket.SendFriendShipPoint;

		if (recvData.detail == null)
			return;
		MissionManager.UpdateMissionList(recvData.detail.mission_list, true, true);
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

		for (int i = 0; i < recvData.detail.result_list.Count; ++i)
		{
			WWWPacket.SendFriendShipPoint.Result result = recvData.detail.result_list[i];
			//전송에 성공된 경우에만 처리
			if (result.is_send == 1)
			{
				// Results whose usn is not in friendshipSendList_ are ignored. For each match, the
				// cooldown restarts and a gift call follows. The template message is sent only
				// when isMessageBlocked is false.
				UserData userData = friendshipSendList_.Find(arg => arg.usn == result.usn);
				if (userData != null)
				{
					userData.message_blocked = result.block_message;
					userData.friendship_sender.StartTime();
					if (userData.isMessageBlocked == false)
					{
						string txt = string.Format(Localization.Localize("FRIEND24"), FriendManager.instance.myData.kakaoUserData.name);
						PlatformPlugins.instance.KakaoSendTemplateMessage(userData, txt, 1166);
					}
					CyraVan.GiftFPoint(userData.usn);
				}
			}
		}
		
		// The sound and the slot refresh event fire whenever detail is present, even if no result
		// was sent.
		AudioManager.PlaySFX("Heart_send", 0.0f, false);

		EventManager.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_UPDATE_FRIEND_SLOT));
	}

	/// <summary>
	/// Demotes every local non-kakao ISFRIEND user to NOT and then rebuilds with the ISFRIEND
	/// filter. None of those users pass it, so the FRIEND list drops them.
	/// </summary>
	void RefreshFriendState()
	{
		UserData[] _userdatalist = FriendManager.instance.GetFriendList();

		if (_userdatalist != null)
		{
			for (int i = 0; i < _userdatalist.Length; i++)
			{
				if (_userdatalist[i].isKakaoFriend)
				{
					continue;
				}

				if (_userdatalist[i].buddystate != FRIEND_STATE.ISFRIEND)
				{
					continue;
				}
				_userdatalist[i].buddystate = FRIEND_STATE.NOT;
			}
		}

		UpdateFriendList(FRIEND_STATE.ISFRIEND, friendPrefab);
	}

	void OnActivate(bool bActive)
	{
		
		// Re-sorts only when the flag actually changes.
		if(isSortByName_ != bActive)
		{
			isSortByName_= bActive;
			Sort();
		}
	}
	
	/// <summary>
	/// Observer callback from GameFriendSlotData rows. It acts only while REQUESTED is open and
	/// removes from randomUserList, not mainList.
	/// </summary>
	public void DeleteObject(object data)
	{ 
		if(curTab == FRIEND_TAB.REQUESTED) 
			randomUserList.DeleteItem(data);

	}
	
	/// <summary>
	/// Login-time order applies to every tab unless name sort is on. With name sort on, KAKAOFRIEND
	/// compares kakaoUserData.name and the other tabs compare nick.
	/// </summary>
	void Sort()
	{
		if (false == isSortByName_)
		{
			mainList.Sort(SortByConnectedTime);
		}
		else if( curTab == FRIEND_TAB.KAKAOFRIEND)
		{
			mainList.Sort(SortByKakaoID);
		}
		else
		{
			mainList.Sort(SortFunc);
		}
	}

	/// <summary>
	/// Returns 0 when both or neither are event users, so the calling comparer falls through to its
	/// next key.
	/// </summary>
	static int SortEventUser(object a_, object b_)
	{
		UserData a = (UserData)a_;
		UserData b = (UserData)b_;

		//이벤트 유저를 무조건 맨 앞으로 마킹
		if (a.isEventUser && !b.isEventUser)
		{
			return -1;
		}
		else if (!a.isEventUser && b.isEventUser)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Order of keys: event users first, then isNew, then kakao friends, then string.Compare on
	/// nick, which places a null nick before any other.
	/// </summary>
	static int SortFunc(object a_, object b_)
	{
		int ret = SortEventUser(a_, b_);
		if (ret != 0)
		{
			return ret;
		}

		UserData a = (UserData)a_;
		UserData b = (UserData)b_;

		//처음들어온 유저를 우선하여 마킹
		if (a.isNew && !b.isNew)
		{
			return -1;
		}
		else if( !a.isNew && b.isNew)
		{
			return 1;
		}

		//카카오 친구를 우선하여 마킹
		if( a.isKakaoFriend && !b.isKakaoFriend )
		{
			return -1;
		}
		else if( !a.isKakaoFriend && b.isKakaoFriend )
		{
			return 1;
		}

		//이름순서
		return string.Compare(a.nick, b.nick);
	}	

	/// <summary>
	/// Breaks ties by ascending login_timer.remainTime, so 30 sorts before 120, and falls back to
	/// nick when the times are equal.
	/// </summary>
	static int SortByConnectedTime(object a_, object b_)
	{
		int ret = SortEventUser(a_, b_);
		if (ret != 0)
		{
			return ret;
		}

		UserData a = (UserData)a_;
		UserData b = (UserData)b_;

		//이벤트 유저를 우선하여 마킹
		if (a.isEventUser && !b.isEventUser)
		{
			return -1;
		}
		else if (!a.isEventUser && b.isEventUser)
		{
			return 1;
		}

		//처음들어온 유저를 우선하여 마킹
		if (a.isNew && !b.isNew)
		{
			return -1;
		}
		else if( !a.isNew && b.isNew)
		{
			return 1;
		}

		//카카오 친구를 우선하여 마킹
		if( a.isKakaoFriend && !b.isKakaoFriend )
		{
			return -1;
		}
		else if( !a.isKakaoFriend && b.isKakaoFriend )
		{
			return 1;
		}

		//접속 시간 순서
		if (a.login_timer.remainTime < b.login_timer.remainTime)
		{
			return -1;
		}
		else if( a.login_timer.remainTime > b.login_timer.remainTime )
		{
			return 1;
		}

		//이름순서
		return string.Compare(a.nick, b.nick);
	}

	/// <summary>
	/// Same keys as SortFunc, but the final name compare uses kakaoUserData.name, so every row
	/// needs a non-null kakaoUserData.
	/// </summary>
	static int SortByKakaoID(object a_, object b_)
	{
		int ret = SortEventUser(a_, b_);
		if (ret != 0)
		{
			return ret;
		}

		UserData a = (UserData)a_;
		UserData b = (UserData)b_;

		//처음들어온 유저를 우선하여 마킹
		if (a.isNew && !b.isNew)
		{
			return -1;
		}
		else if (!a.isNew && b.isNew)
		{
			return 1;
		}

		//카카오 친구를 우선하여 마킹
		if (a.isKakaoFriend && !b.isKakaoFriend)
		{
			return -1;
		}
		else if (!a.isKakaoFriend && b.isKakaoFriend)
		{
			return 1;
		}

		//이름순서
		return string.Compare(a.kakaoUserData.name, b.kakaoUserData.name);
	}
}
