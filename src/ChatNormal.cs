/*
 * Fills one normal-chat bubble. SetData stores the sender fields that SearchUser uses later, loads
 * either a profile image from a URL or a character texture, and colours the nickname by relation:
 * self, friend, guild member or other. It then sizes the bubble to the message and places the time
 * label beside it. SearchUser, marked NGUIEventHandler, opens ChatUserPopUp for anyone except the
 * local user.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/chat/ChatNormal")]
public class ChatNormal : MonoBehaviour
{
    public UITexture    _thumbnail;
    public UILabel      _nickNameLabel;
    public UISprite     _chatBG;
    public UILabel      _chat;
    public UILabel      _time;
    public UITexture    _gameThumbnail;
    public bool         _isLeft;
    public UISprite     _underline;
    public BoxCollider2D _boxCollider;
    
    private long _usn;
    private string _imgURL = string.Empty;
    private string _nickName = string.Empty;
    private int _character;
    private int _enchantLv;

    void SetThumbnail(string a_imgURL)
    {
        StartCoroutine(LoadProfileImage(a_imgURL));
    }

    IEnumerator LoadProfileImage(string a_imgURL)
    {
        WWW www = new WWW(a_imgURL);
        yield return www;

        if (www.error == null)
        {
            _thumbnail.mainTexture = www.texture;
        }
    }

    public void SetData(long a_usn, string a_nickname, string a_message, string a_imgURL, int a_character, int a_enchantLv, DateTime a_dateTime)
    {
        _usn = a_usn;
        // The stored fields keep the values as passed, so SearchUser sends the original URL even
        // when the display URL is replaced below.
        _imgURL = a_imgURL;
        _nickName = a_nickname;
        _character = a_character;
        _enchantLv = a_enchantLv;

        // For the local user's own message with a non-empty URL, the locally known profile image
        // URL is shown instead; an empty URL falls back to the character texture.
        if (FriendManager.instance.myData.usn == a_usn && string.IsNullOrEmpty(a_imgURL) == false)
        {
            a_imgURL = FriendManager.instance.myData.kakaoUserData.profile_image_url;
        }

        if (string.IsNullOrEmpty(a_imgURL) == false)
        {
            SetThumbnail(a_imgURL);
        }
        else
        {
            CommonUtil.SetCharacterTexture(_gameThumbnail, a_character, a_enchantLv, false);
        }

        StringBuilder sb = new StringBuilder(100);
        bool appendNickNameLine = false;

        // The underline is shown only under other users' names.
        if (FriendManager.instance.IsMyUsn(a_usn) == false)
        {
            appendNickNameLine = true;
        }

        var userData = FriendManager.instance.FindUserData(a_usn);

        // Priority goes to self first, then isKakaoFriend or friend state, then guild membership,
        // with everyone else plain.
        if (FriendManager.instance.IsMyUsn(a_usn) == true)
        {
            sb.Append("[FFD442]").Append(string.Format(Localization.Localize("CHAT8"), a_nickname));
        }
        else if (userData != null && (userData.isKakaoFriend == true || userData.buddystate == FRIEND_STATE.ISFRIEND))
        {
            if (userData.isKakaoFriend == true)
            {
                sb.Append("[6DE438]").Append(a_nickname).Append("(").Append(userData.kakaoUserData.name).Append(")");
            }
            else if (userData.buddystate == FRIEND_STATE.ISFRIEND)
            {
                sb.Append("[6DE438]").Append(a_nickname);
            }
        }
        else
        {
            // List.Find returns null when no guild member has this usn.
            GuildMemberData data = FriendManager.instance.myData.guildData.member_list.Find(x => x.usn == a_usn);

            if (data != null)
            {
                sb.Append("[6DE438]").Append(a_nickname);
            }
            else
            {
                sb.Append("[FFFFFF]").Append(a_nickname);
            }
        }

        _nickNameLabel.text = sb.ToString();

        if (null != _underline)
        {
            _underline.width = _nickNameLabel.width;
            _underline.gameObject.SetActive(appendNickNameLine);
            CommonUtil.ConvertHexToDec(_nickNameLabel.text, ref _underline);
        }

        if (null != _boxCollider)
        {
            CommonUtil.RecomputeCollider(ref _boxCollider, _nickNameLabel.transform);
        }

        _chat.text = a_message;
        var b = NGUIMath.CalculateRelativeWidgetBounds(_chat.transform);
        // The bubble is 24 units wider than the message bounds; a message 180.4 wide gives 204.
        _chatBG.width = CommonUtil.RoundToInt(b.size.x + 24);

        // The builder is cleared and reused for the time string.
        sb.Length = 0;
        sb.Append(TimerManager.GetDateString(a_dateTime, "tt hh:mm"));
        _time.text = sb.ToString();


        var b2 = NGUIMath.CalculateRelativeWidgetBounds(_chatBG.transform);
        float timeXPos = 0f;

        if (_isLeft == true)
        {
            // Left-side bubbles put the time 4 units past the bubble's right edge; right-side
            // bubbles put it 4 units before the left edge. With the bubble at 100 and 204 wide,
            // that is 308 or -108.
            timeXPos = _chatBG.cachedTransform.localPosition.x + b2.size.x + 4f;
        }
        else
        {
            timeXPos = _chatBG.cachedTransform.localPosition.x - b2.size.x - 4f;
        }

        _time.cachedTransform.localPosition = new Vector3(timeXPos, _time.cachedTransform.localPosition.y, _time.cachedTransform.localPosition.z);
    }

    [NGUIEventHandler]
    void SearchUser()
    {
        // Clicking your own name does nothing.
        if (FriendManager.instance.IsMyUsn(_usn))
        {
            return;
        }

        AbstractPopupUI<ChatUserPopUp>.instance.Show(_nickName, _imgURL, _character, null);
    }
}
