/*
 * A list slot for one game user that shows the nickname, a last-login or dormant label, the
 * character icon and an add-friend button, and sends friend requests. SetData looks the user up in
 * FriendManager and falls back to the record passed in, then UpdateUI fills the widgets. ClickAdd
 * opens a confirm popup that names SendAdd as its OK callback. The server reply goes to
 * onSuccessAdd or onFailAdd, which update buddystate, register the user with FriendManager, and
 * for some outcomes remove a random-user slot through the observer via DoDeleteSelf.
 */
using UnityEngine;
using System;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/friend/GameFriendInviteListSlot")]
public class GameFriendInviteListSlot : MonoBehaviour {

    public UISprite iconSprite;
    public UILabel 	nameLabel;
    public UILabel 	timeLabel;
    public UIButton visitBtn;
    public UIButton	addBtn;

    #region private member
    /// <summary>
    /// Set only by the GameFriendSlotData overload of SetData; it stays null when the UserData
    /// overload is used, so DoDeleteSelf then does nothing.
    /// </summary>
    GameFriendSlotData m_data = null;

    IFriendSlotObserver observer = null;

    /// <summary>
    /// The record that UpdateUI reads and that the add-friend reply handlers modify (buddystate,
    /// isNew, level).
    /// </summary>
    UserData 	data_;
    #endregion

    #region unity event method

    void Start()
    {
    }

    #endregion

    void SetData(GameFriendSlotData data)
    {
        // A null argument is ignored and the slot keeps its previous data.
        if(data != null)
        {
            m_data = data;
            observer = data.observer;
            // A record already held by FriendManager for the same usn is preferred over the one
            // carried in the slot data.
            data_ = FriendManager.instance.FindUserData(data.userData.usn);
            if(data_ == null)
            	data_ = data.userData;
            UpdateUI();
        }
    }

    void SetData(UserData data)
    {
        data_ = FriendManager.instance.FindUserData(data.usn);
        if(data_ == null)
        	data_ = data;
        UpdateUI();
    }

    void UpdateUI()
    {
        nameLabel.text = data_.nick;

        if(IsDormantUser())	//휴먼유저
        {
            timeLabel.text = Localization.Localize("DORMANT2");
        }
        else
        {
            // remainTime is rounded up to whole seconds before formatting, so 12.3 becomes 13. An
            // empty result clears the label instead of showing a bare format string.
            String tmp = TimerManager.GetShortKoreanTimeString(Mathf.CeilToInt(data_.login_timer.remainTime));
            if(!String.IsNullOrEmpty(tmp))
            {
                timeLabel.text = String.Format(Localization.Localize("FRIEND11"), tmp);
            }
            else
            {
                timeLabel.text = String.Empty;
            }
        }

        // A positive skinIdx selects the skin icon; zero or below falls back to the base character
        // index.
        if(data_.skinIdx > 0)
        {
            CommonUtil.SetCharacterIcon(iconSprite, data_.skinIdx, data_.enchant_lv);
        }
        else
        {
            CommonUtil.SetCharacterIcon(iconSprite, data_.character, data_.enchant_lv);
        }

        // The add button is hidden for users already marked as friends and for the player's own
        // usn.
        addBtn.gameObject.SetActive(!data_.isFriend && !FriendManager.instance.IsMyUsn(data_.usn) );

    }

    void DoDeleteSelf()
    {
        // Only slots for random users are removed, and only when slot data with an observer was
        // supplied.
        if(m_data!=null && observer != null && m_data.isRandomUser)
        {
            observer.DeleteObject(m_data);
        }
    }

    void ClickAdd()
    {
        PopupUI.instance.ShowOkCancel(String.Format(Localization.Localize("FRIEND1"), data_.nick), gameObject, "SendAdd", string.Empty);
    }

    void ClickVisit()
    {
        UserInfoMain.instance.userData = data_;
        LobbySceneBase.instance.SwitchScene(LobbyScene.UserInfo, false);
    }

    void SendAdd()
    {
        // The nick is escaped because it is placed directly into the query string.
        string uri = "addfriend?sid=" + FriendManager.instance.myData.sid;
        uri += "&nick=" + CommonUtil.EscapeUriString(data_.nick);

        WWWUtil.instance.Get(uri,
            gameObject,
            "onSuccessAdd",
            "onFailAdd",
            true,
            false);
    }

    void onSuccessAdd(String text)
    {
        JsonReader reader = new JsonReader(text);

        while(reader.Read())
        {
            if(JsonUtil.IsPropertyName(reader, "ret"))
            {
                // A ret of 0 marks the user as a friend and flags them new. Any other value means
                // the request is pending, and buddystate becomes REQUEST.
                if(JsonUtil.GetValueInt(reader) == 0)
                {
                    PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND9"), data_.nick), null, string.Empty);
                    data_.buddystate = FRIEND_STATE.ISFRIEND;
                    data_.isNew = true;
                }
                else
                {
                    // 상대 대기열에 가득 차있거나 친구 허가설정이 되어있지 않음
                    PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND10"), data_.nick), null, string.Empty);
                    data_.buddystate = FRIEND_STATE.REQUEST;
                }
            }
            else if(JsonUtil.IsPropertyName(reader, "exp"))
            {
                // The server sends raw exp, which is converted to a level here.
                data_.level = CharacterDataManager.GetLevel(JsonUtil.GetValueInt(reader));
            }
            else if(JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                MissionManager.UpdateMissionList(reader, true);
            }
        }

        reader.Close();

        // 랜덤 유저 나오면 칭구 리스트 랜덤으로 출력때문에 이런다.
        if(FriendManager.instance.FindUserData(data_.usn) == null)
        {
            // This runs after parsing, so the stored record already carries the buddystate set
            // above.
            FriendManager.instance.AddFriend(data_);
        }

        DoDeleteSelf();
    }

    void onFailAdd(String error)
    {
        // already-friend, already-request and friend-cannot-recv pass DoDeleteSelf as the popup
        // callback. The limit and cooltime errors only show a message and keep the slot. Any other
        // error string shows nothing.
        if("already-friend" == error)	//이미 친구임.
        {
            PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND2"), data_.nick), gameObject, "DoDeleteSelf");
        }
        else if("already-request" == error)	//이미 요청함.
        {
            PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND3"), data_.nick), gameObject, "DoDeleteSelf");
        }
        else if("max-request" == error)	//요청 가능한 인원이 모자람.
        {
            PopupUI.instance.ShowOk(Localization.Localize("FRIEND4"), null, string.Empty);
        }
        else if("max-friend" == error)	//친구가 최대로 가지고 있음. 요청불가
        {
            PopupUI.instance.ShowOk(Localization.Localize("FRIEND8"), null, String.Empty);
        }
        else if("friend-cannot-recv" == error)	//친구 신청을 받을 수 없음. --찾을 수 없음
        {
            PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND5"), data_.nick), gameObject, "DoDeleteSelf");
        }
        else if("cooltime" == error)	//친구 신청 남발에 쿨타임
        {
            PopupUI.instance.ShowOk(String.Format(Localization.Localize("FRIEND6"), data_.nick), null, string.Empty);
        }
    }

    //마지막 로그인으로부터 일주일이 지난 유저.
    private bool IsDormantUser()
    {
        // A zero remainTime is treated as not dormant.
        if(data_.login_timer.remainTime == 0f)
            return false;

        //만료 시간 계산.
        float serverCurTime = data_.login_timer.remainTime + (Time.realtimeSinceStartup - data_.login_timer.timeStamp);
        return serverCurTime > CommonData.dormantUserCooltime;
    }
}
