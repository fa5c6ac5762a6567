/*
 * Popup that lists possible message recipients, either friends or guild members, chosen by two
 * checkboxes. OnActivate reads the checkboxes into _currMode and calls RefreshAddress.
 * RefreshAddress rebuilds a list of stAddressData sorted by nickname and hands it to _grid, which
 * spawns one _prefab row per entry. Showing the popup registers it with the lobby escape stack and
 * OnClose unregisters it, so the back key reaches OnEscapeMessage only while the popup is shown.
 * The object is kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatAddressList : AbstractPopupUI<ChatAddressList>,  IEscapeListener {
	public UICustomCheckbox[] _checkBox;
	public GameObject _prefab;
	public UICustomGrid _grid;
	
	private enum E_ADDRESS_MODE
	{
		eAM_FRIEND = 0,
		eAM_GUILD,
	}
	/// <summary>
	/// Friend mode is the starting mode until OnActivate finds the guild box checked.
	/// </summary>
	private E_ADDRESS_MODE _currMode = ChatAddressList.E_ADDRESS_MODE.eAM_FRIEND;
	
	public override void OnShow( GameObject eventListener = null, string methodName = "" )
    {
        base.OnShow( eventListener, methodName );
		
		LobbySceneBase.AddEscapeUI( this );
    }

	protected override void OnAwake()
	{
		base.OnAwake();
		DontDestroyOnLoad(gameObject);
	}

	public static void Close()
    {
        if( false == IsCreated() )
        {
            return;
        }

        // The IsCreated guard lets callers close the popup without knowing whether it was ever
        // built.
        AbstractPopupUI<ChatAddressList>.instance.OnClose();
    }
	
	protected override void OnClose()
    {
        LobbySceneBase.RemoveEscapeUI( this );
        base.OnClose();
    }
	
	public bool OnEscapeMessage()
    {
        // Escape closes the popup and reports true.
        OnClose();

        return true;
    }
	
    private void RefreshAddress()
    {
        // Old rows are cleared first so switching modes never mixes friends and guild members.
        _grid.Clear();

        List<object> list = new List<object>();
		
		if( _currMode == ChatAddressList.E_ADDRESS_MODE.eAM_FRIEND )
		{
            UserData[] _friendsInfo	= FriendManager.instance.GetFriendList();

            for(int i=0 ; i<_friendsInfo.Length ; ++i )
            {
                // Null entries and entries without a nickname are dropped, which also keeps null
                // nicknames out of the sort below.
                if (_friendsInfo[i] == null || string.IsNullOrEmpty(_friendsInfo[i].nick))
                    continue;

                // Only entries flagged isKakaoFriend or in the ISFRIEND buddy state are listed;
                // other buddy states are skipped.
                if (_friendsInfo[i].isKakaoFriend == true || _friendsInfo[i].buddystate == FRIEND_STATE.ISFRIEND)
                {
                    stAddressData data;
                    data = new stAddressData();
                    // The second name is filled only when the external profile object exists;
                    // otherwise it is empty and the slot shows the plain nickname.
                    if (_friendsInfo[i].isKakaoFriend == true && _friendsInfo[i].kakaoUserData != null)
                    {
                        data._kakaoNickName = _friendsInfo[i].kakaoUserData.name;
                    }
                    else
                    {
                        data._kakaoNickName = string.Empty;
                    }

                    data._nickName = _friendsInfo[i].nick;
                    data._usn = _friendsInfo[i].usn;
                    list.Add(data);
                }
            }
		}
		else if( _currMode == E_ADDRESS_MODE.eAM_GUILD )
		{
            // 길드에 가입 한 상태에서만 길드원이 나타 날수있는 처리추가 (친구목록 갱신전까지는 guilldata를 사용하지않해서 nullException오류)
            if (FriendManager.instance.myData.guildData.hasJoined())
            {
                List<GuildMemberData> _guildInfo = FriendManager.instance.myData.guildData.member_list;

                for (int i = 0; i < _guildInfo.Count; i++)
                {
                    // The local user is left out of their own guild's list.
                    if (FriendManager.instance.IsMyUsn(_guildInfo[i].usn) == false)
                    {
                        stAddressData data;
                        data = new stAddressData();
                        data._nickName = _guildInfo[i].nick;
                        data._usn = _guildInfo[i].usn;
                        list.Add(data);
                    }
                }
            }
		}
		
		// Entries are sorted with string.CompareTo on the nickname, which is culture-sensitive, so
		// for example "amy" comes before "Bob".
		list.Sort(delegate(object left, object right){
			stAddressData d1 = (stAddressData)left;
			stAddressData d2 = (stAddressData)right;
			return d1._nickName.CompareTo(d2._nickName);
		});
		
        _grid.SetDataList( _prefab, list );
    }
	
	private void OnActivate()
	{
		// The boxes are read in order, so the guild box wins if both are checked, and the previous
		// mode stays if neither is.
		if( _checkBox[0].isChecked ) 
		{
			_currMode = ChatAddressList.E_ADDRESS_MODE.eAM_FRIEND;
		}
		
		if( _checkBox[1].isChecked ) 
		{
			_currMode = ChatAddressList.E_ADDRESS_MODE.eAM_GUILD;
		}
		
		RefreshAddress();
	}
}
