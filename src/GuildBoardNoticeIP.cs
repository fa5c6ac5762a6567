/*
 * Edits the guild notice. The input starts with a localized placeholder. OK validates the text and
 * sends it with an updateguildnotice request. On success, the local guild data and
 * GuildBoardMain's notice row are updated from the label.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/GuildBoardNoticeIP")]
public class GuildBoardNoticeIP : MonoBehaviour {

    public UILabel _labelInput;


    void OnEnable()
    {
        _labelInput.text = Localization.Localize("GUILD75");
    }
    
    void OnClickOK() {

        string reason = _labelInput.text;
        reason = reason.Trim();
        // Blank text or the unchanged placeholder is refused.
        if (string.IsNullOrEmpty(reason)) {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
            return;
        }

		if(reason.CompareTo(Localization.Localize("GUILD75")) == 0)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
			return;
		}


        int result = CheckValidNickname(_labelInput.text);
        if (result == -7 ||
            result == -8 ||
            result == -11) {
            PopupUI.instance.ShowOk(Localization.instance.Get("TITLE7"));
            return;
        } else if (result == -9) {
            PopupUI.instance.ShowOk(Localization.instance.Get("TITLE9"));
            return;
        }

        StringBuilder sb = new StringBuilder(150);
        sb.Append("updateguildnotice?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&notice=").Append(CommonUtil.EscapeUriString(_labelInput.text));

        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccess", "OnFail", true);
    }

    void onSuccess(string data)
    {
        // The notice stored locally is the label text as typed, not the trimmed copy used for
        // validation.
        FriendManager.instance.myData.guildData.notice = _labelInput.text;
        GuildBoardMain.instance.setNoticeList();
        ClosePopup();
    }

    void OnFail(string reason)
    {

        if (reason == "is-not-guild-master") {

            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD47"), gameObject, "OnErrorOK");
        }else if(reason == "guild-not-exists")
        {
            // Local guild data is reset before the popup, whose MoveToLobby callback has no target
            // object.
            GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.ResetGuildData();
            PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobby");
		
        }else
		{
			// Other reasons are shown verbatim.
			PopupUI.instance.ShowOk(reason,gameObject,"OnErrorOK");
		}
    }

    void OnClickCancel() {
        ClosePopup();
    }

    void ClosePopup() {
    }

    /// <summary>
    /// Deactivates the object one frame later.
    /// </summary>
    IEnumerator CloseAndOpenNext() {
        yield return null;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns -7 when CommonUtil.CheckSlang flags the text, else 0.
    /// </summary>
    int CheckValidNickname(string nickname) {
        if (CommonUtil.CheckSlang(nickname))
            return -0x7;

        return 0;//true;
    }

    /// <summary>
    /// Returns false if c occurs in the localized TITLE12 string, true otherwise.
    /// </summary>
    bool CheckKoreanCharacter(char c) {
        string temp = Localization.Localize("TITLE12");
        char[] blockstr = temp.ToCharArray();
        foreach (char item in blockstr) {
            if (c == item) {
                return false;
            }
        }
        return true;
    }
}
