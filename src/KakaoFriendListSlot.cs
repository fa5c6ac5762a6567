/*
 * A list slot for one Kakao friend that shows a shortened name and the profile image, and sends a
 * game invite as a Kakao template message. SetData stores the friend, shows only the invite
 * button, and UpdateUI enables that button unless the friend was already invited or blocks
 * messages. ClickInvite opens a confirm popup naming SendInvite. SendInvite checks the daily count
 * locally and asks PlatformPlugins to send the message. onSendKakaoMessage reads the returned
 * status and, on 0, reports the invite to the server. onSuccessInvite applies the returned
 * counters and life values, dispatches UI update events and shows a milestone reward. The success
 * handler, the failure handler and the nonzero-status branch all end by marking the friend invited
 * and disabling the button.
 */
using UnityEngine;
using System;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/friend/KakaoFriendListSlot")]
public class KakaoFriendListSlot : MonoBehaviour {

    public UITexture texture;
    public UILabel nameLabel;
    public UIButton inviteBtn;
    public UIButton visitBtn;
    public UIButton addBtn;

    #region private member
    /// <summary>
    /// Holds the friend being shown. The reply handlers set its invited flag, so a later UpdateUI
    /// keeps the invite button disabled.
    /// </summary>
    KakaoUserData kakaoUserdata_;
    #endregion

    #region unity event method

    void Start()
    {
    }

    #endregion

    KakaoUserData data
    {
        get { return kakaoUserdata_; }
    }

    void SetKakaoUserData(KakaoUserData data)
    {
        kakaoUserdata_ = data;
        // Visit and add are never offered for Kakao friends in this slot; only invite is shown.
        inviteBtn.gameObject.SetActive(true);
        visitBtn.gameObject.SetActive(false);
        addBtn.gameObject.SetActive(false);
    }

    void SetData(KakaoUserData data)
    {
        SetKakaoUserData(data);
        // The old texture is cleared before LoadImage is asked for the new image, so an earlier
        // picture is not left showing meanwhile.
        texture.mainTexture = null;
        UpdateUI();
    }

    void UpdateUI()
    {
        nameLabel.text = CommonUtil.CompactNickname(data.name, 10);

        // The button stays visible but is disabled when the friend was invited already or blocks
        // messages.
        inviteBtn.isEnabled = !data.invited && !data.message_blocked;

        // The image is requested by profile URL and keyed by the friend's userid.
        GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(data.profile_image_url, texture, data.userid);
    }

    void ClickInvite()
    {
        PopupUI.instance.ShowOkCancel(String.Format(Localization.Localize("FRIEND7"), data.name), gameObject, "SendInvite", string.Empty);
    }

    void SendInvite()
    {
        // The check uses the counts from the last server reply, which onSuccessInvite writes. When
        // the limit is reached it shows the same message as the daily-limit error and sends
        // nothing.
        if(FriendManager.instance.myData.today_invite_cnt >= FriendManager.instance.myData.max_today_invite_cnt)
        {
            PopupUI.instance.ShowOk(Localization.Localize("FRIEND40"), null, string.Empty);
            return;
        }

        string userId = data.userid;
        string nickName = FriendManager.instance.myData.nick;
        // The invite text carries the player's own Kakao name, while nickName is the player's
        // in-game nick.
        string message = String.Format(Localization.Localize("FRIEND22"), FriendManager.instance.myData.kakaoUserData.name);

        // The template code is chosen by the isKakaoMarket flag.
        int templateCode = PlatformPlugins.instance.isKakaoMarket ? 2892 : 1043;

        PlatformPlugins.instance.KakaoSendTemplateMessage(userId, nickName, message, templateCode, gameObject);
    }

    void onSendKakaoMessage(string result)
    {
        // status defaults to 0, so a null or empty result, or JSON without a status field, is
        // handled as a successful send.
        int status = 0;

        if(!string.IsNullOrEmpty(result))
        {
            JsonReader reader = new JsonReader(result);

            while(reader.Read())
            {
                if(JsonUtil.IsPropertyName(reader, "status"))
                {
                    status = JsonUtil.GetValueInt(reader);
                }
            }

            reader.Close();
        }

        // Only a zero status goes on to record the invite on the server, passing the friend's
        // userid as fid.
        if(status == 0)
        {
            string uri = "invitekakao?sid=" + FriendManager.instance.myData.sid;
            uri += "&fid=" + data.userid;

            WWWUtil.instance.Get(uri,
                gameObject,
                "onSuccessInvite",
                "onFailInvite",
                true,
                false);
        }
        else
        {
            if(status == -32) //One day 5 limit.
            {
                PopupUI.instance.ShowOk(Localization.Localize("FRIEND40"), null, string.Empty);
            }
            else if(status == -31) //Month same user limit.
            {
                PopupUI.instance.ShowOk(Localization.Localize("FRIEND21"), null, string.Empty);
            }
            else
            {
                PopupUI.instance.ShowOk(Localization.Localize("FRIEND29"), null, string.Empty);
            }

            // After any nonzero status the friend is marked invited, so this slot offers no retry.
            kakaoUserdata_.invited = true;
            inviteBtn.isEnabled = false;
            return;
        }
    }

    void onSuccessInvite(String text)
    {
        // Both values stay 0 when the reply lacks them, and are still passed to
        // SetupLifeChargeTimer below.
        long life_charge = 0;
        long now = 0;

        JsonReader reader = new JsonReader(text);

        while(reader.Read())
        {
            // Only property-name tokens are checked, so values are read right after their names.
            if(JsonUtil.IsPropertyToken(reader))
            {
                if(JsonUtil.IsPropertyName(reader, "mission_list"))
                {
                    MissionManager.UpdateMissionList(reader,true);
                }
                else if(JsonUtil.IsPropertyName(reader, "now"))
                {
                    now = JsonUtil.GetValueLong(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "invite_cnt"))
                {
                    FriendManager.instance.myData.invite_cnt = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "lifecharge"))
                {
                    life_charge = JsonUtil.GetValueLong(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "life"))
                {
                    int lifetmp = JsonUtil.GetValueInt(reader);
                    if(lifetmp > FriendManager.instance.myData.life)			//:서버에서 life값을 지급한 게 증가했으면 사운드 출력
                    {
                        AudioManager.PlaySFX("event_key");
                    }
                    FriendManager.instance.myData.life = lifetmp;
                }
                else if(JsonUtil.IsPropertyName(reader, "today_invite_count"))
                {
                    // This value and daily_invite_limit below feed the local limit check in
                    // SendInvite.
                    FriendManager.instance.myData.today_invite_cnt = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "daily_invite_limit"))
                {
                    FriendManager.instance.myData.max_today_invite_cnt = JsonUtil.GetValueInt(reader);
                }
            }
        }

        reader.Close();
        // This is called after the whole reply is read, because it needs both now and lifecharge.
        TimerManager.instance.SetupLifeChargeTimer(now, life_charge);

        CyraVan.InviteFriend(data.userid);

        // The events let other listening UI refresh the invite state and the general display.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_KAKAOFRIEND_INVITE_UPDATE));
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

        //보상
        ShowReward();

        kakaoUserdata_.invited = true;
        inviteBtn.isEnabled = false;
    }

    void onFailInvite(String error)
    {
        // Other error strings show no popup, but the friend is still marked invited below.
        if("daily-limit" == error)
        {
            PopupUI.instance.ShowOk(Localization.Localize("FRIEND40"), null, string.Empty);
        }
        else if("monthly-limit-same-user" == error)
        {
            PopupUI.instance.ShowOk(Localization.Localize("FRIEND21"), null, string.Empty);
        }

        kakaoUserdata_.invited = true;
        inviteBtn.isEnabled = false;
    }

    private void ShowReward()
    {
        string text = null;

        // A reward popup appears only when the count is exactly 5, 10, 20, 30 or 40; for example,
        // 10 shows FRIEND36, and 7 shows nothing. Each milestone first sets the unread message
        // count to 1 and dispatches UI_MSG_NEW_UPDATE, then shows its popup.
        switch(FriendManager.instance.myData.invite_cnt)
        {
            case 5:
                text = "FRIEND34";
                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));

                PopupUI.instance.ShowOk(Localization.Localize(text), null, string.Empty);
                break;
            case 10:
                text = "FRIEND36";

                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));

                PopupUI.instance.ShowOk(Localization.Localize(text), null, string.Empty);
                break;
            case 20:
                text = "FRIEND37";
                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                
                PopupUI.instance.ShowOk(Localization.Localize(text), null, string.Empty);
                break;
            case 30:
                text = "FRIEND38";
                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                
                PopupUI.instance.ShowOk(Localization.Localize(text), null, string.Empty);
                break;
            case 40:
                text = "FRIEND39";
                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                
                PopupUI.instance.ShowOk(Localization.Localize(text), null, string.Empty);
                break;
        }
    }
}
