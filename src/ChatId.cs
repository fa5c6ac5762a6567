/*
 * Renders one clickable user ID inside a chat line. SetId stores the user's id, image URL and
 * thumbnail, builds the label text through GetString, and sizes the underline sprite and
 * BoxCollider2D to the label. It returns the printed width so the caller can advance its layout
 * offset. GetString picks the text format from whether the usn is the local player, whether the
 * line is a system message, and the user's friend state, and it may disable clicking as a side
 * effect. OnClick passes the stored fields to ChatUserPopUp, but only while CommonUtil.IsInLobby
 * returns true.
 */
using UnityEngine;

#region NGUI 컴포지션 매니저 정보 출력 정보

// 클래스 : ChatId
// 데이터 :
// 함수 : float SetId(long, string, bool, string, int)
// 함수 : void DisableClick()
// 함수 : string GetString(long, string, bool)
// UI : UILabel label
// UI : UISprite lineSprite

#endregion

[AddComponentMenu("Script/UI/chat/ChatId")]
public class ChatId : MonoBehaviour
{
    public UILabel		    label;					    // 라벨
    public UISprite			lineSprite;				    // 라인 스프라이트
	/// <summary>
	/// SetId recomputes this from IsMyUsn every time, so any value a caller assigns beforehand is
	/// overwritten.
	/// </summary>
	public bool				disableClick = false;	    // 클래스 클릭 비활성화
    /// <summary>
    /// id_, _imgURL and _thumbnail are written only by SetId and read only by OnClick as the popup
    /// arguments.
    /// </summary>
    private string			id_;				        // 아이디
    private string          _imgURL;                    // 이미지 URL
    private int             _thumbnail;                 // 썸네일

    private void Awake()
    {

    }

    private void OnClick()
    {
        // Outside the lobby a click does nothing.
        if (!CommonUtil.IsInLobby())
        {
            return;
        }
        
        AbstractPopupUI<ChatUserPopUp>.instance.Show(id_, _imgURL, _thumbnail, null);
    }

	/// <summary>
	/// 채팅 아이디 설정
	/// </summary>
	/// <param name="usn">유저 인덱스</param>
	/// <param name="id">설정값 아이디</param>
	/// <param name="isSystem">시스템 메세지 여부</param>
	/// <returns>길이 반환</returns>
	public float SetId(long usn, string id, bool isSystem, string a_imgURL, int a_thumbnail)
    {
        // Both are re-enabled first because DisableClick may have turned them off on an earlier
        // use of this object, and GetString below may turn them off again.
        collider2D.enabled = true;
        lineSprite.gameObject.SetActive(true);

        id_ = id;    
        _imgURL = a_imgURL;
        _thumbnail = a_thumbnail;

		// GetString must run before the widths are read: it sets the text that decides
		// label.width, resets lineSprite.color and can call DisableClick.
		label.text = GetString(usn, id, isSystem);
        lineSprite.width = label.width;

        // The printed size is captured here and its x is what the caller adds to its running
        // offset.
        var size = label.printedSize;

        // The local user's own ID is never clickable.
        if (FriendManager.instance.IsMyUsn(usn))
        {
            disableClick = true;
        }
        else
        {
            disableClick = false;
        }


        if (disableClick)
        {
            DisableClick();
        }
        else
        {
            var boxCol = GetComponent<BoxCollider2D>();
            // The box spans from x 0 to the label width, so its center sits at half the width; for
            // a label 120 wide, the center is 60 and the size is 120 by the label height.
            boxCol.center = new Vector3(label.width / 2, 0, 0);
            boxCol.size = new Vector3(label.width, label.height, 1);
        }

        CommonUtil.ConvertHexToDec(label.text, ref lineSprite);
        // This returns the printed text width, not label.width, which the underline uses.
        return size.x;
    }
    /// <summary>
    /// Disables the click.
    /// </summary>
	void DisableClick()
	{
        lineSprite.gameObject.SetActive(false);
        collider2D.enabled = false;
	}

	/// <summary>
	/// 채팅 아이디 string
	/// </summary>
	/// <param name="usn">유저 인덱스</param>
	/// <param name="id">아이디 string</param>
	/// <param name="isSystem">시스템 메세지인지 여부</param>
	/// <returns>최종 설정할 문자열</returns>
    string GetString(long usn, string id, bool isSystem)
    {
        // The colour is reset on every call so that a green tint from an earlier isKakaoFriend
        // user does not carry over to a reused object.
        lineSprite.color = Color.white;
		// For the local usn clicking is disabled; non-system lines use the CHAT8 localized format,
		// while system lines fall through to the plain white tag below.
		if (FriendManager.instance.myData.usn == usn)
		{
            DisableClick();
			if (!isSystem)
				return string.Format(Localization.Localize("CHAT8"), id);
		}

		if(isSystem)
		{
			// System messages wrap the id in an NGUI colour tag and skip any friend lookup.
			return string.Format("[FFFFFF]{0}[-]", id);
		}

        // FindUserData can return null for users not in the friend data, which leads to the plain
        // id at the end.
        var userData = FriendManager.instance.FindUserData(usn);
        
        if (userData != null)
        {
            // input kakao friend information
            if (userData.isKakaoFriend)
            {
                // isKakaoFriend is tested before buddystate, so it wins when both hold; the
                // underline gets a matching tint and the friend's name is appended in parentheses.
                lineSprite.color = new Color(0.38f, 1.00f, 0.27f);
                return string.Format("[97FF69]{0} ({1})", id, userData.kakaoUserData.name);
            }

            // input friend information
            if (userData.buddystate == FRIEND_STATE.ISFRIEND)
            {
                // Regular friends get the CHAT9 localized format with no tint change.
                return string.Format(Localization.Localize("CHAT9"), id);
            }

        }
		
        // Unknown users and non-friends show the raw id.
        return id;
    }
}
