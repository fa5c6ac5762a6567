/*
 * Edits an existing guild board post. The input starts with a localized placeholder. OK validates
 * the text and sends a modify request keyed by GuildBoardMain.del_key. The server reply either
 * reloads the board from page one or is turned into a localized error popup.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/GuildBoardEdit")]
public class GuildBoardEdit : MonoBehaviour {

    public UILabel _labelInput;

    void OnEnable()
    {
        _labelInput.text = Localization.Localize("GUILD75");
    }
    
    void OnClickOK() {

        string reason = _labelInput.text;
        reason = reason.Trim();
        // Empty or whitespace-only text and the unchanged placeholder are both refused with the
        // same message.
        if (string.IsNullOrEmpty(reason)) {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
            return;
        }

		if(reason.CompareTo(Localization.Localize("GUILD75")) == 0)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
			return;
		}
        // CheckValidNickname here returns -7 for text that CommonUtil.CheckSlang flags and 0
        // otherwise.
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
        sb.Append("modifyguildboard?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&key=").Append(GuildBoardMain.instance.del_key);
        // The untrimmed label text is what gets escaped and sent; trimming only affects the checks
        // above.
        sb.Append("&text=").Append(CommonUtil.EscapeUriString(_labelInput.text));

        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccess", "OnFail", true, false);
    }

    void onSuccess(string data)
    {

        // Paging is reset to page 1 with one further page allowed, the same state GuildBoardMain
        // restores on re-enable, before the returned list is drawn.
        GuildBoardMain.instance.cur_page_ = 1;
        GuildBoardMain.instance.cur_max = 2;
        GuildBoardMain.instance.RefreshBoardListData(data);

        // Cleared after the refresh so the next edit does not reuse this post's key.
        GuildBoardMain.instance.del_key = string.Empty;

        ClosePopup();
    }

    void OnFail(string reason)
    {
        if (reason == "text-not-exists") {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"), gameObject, "OnErrorOK");
        }
        else if (reason == "guild-not-exists")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), gameObject, "OnErrorOK");
        }
        else if (reason == "key-not-exists")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR54"), gameObject, "OnErrorOK");
        }
        else if (reason == "write-error")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR61"), gameObject, "OnErrorOK");
        }
        else if (reason == "not-guild-member")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), gameObject, "OnErrorOK");
        }
        else if (reason == "permission-denied")
        {
            // Only this reason routes the OK callback to MoveToGuildInfo; the others use
            // OnErrorOK.
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), gameObject, "MoveToGuildInfo");
        }
        else if (reason == "no-guild")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), gameObject, "OnErrorOK");
        }
        else
        {
            // Unrecognized reasons are shown verbatim.
            PopupUI.instance.ShowOk(reason, gameObject, "OnErrorOK");
        }
    }

    void OnClickCancel() {
        ClosePopup();
    }

    void ClosePopup() {
    }

    /// <summary>
    /// Waits one frame before deactivating the object.
    /// </summary>
    IEnumerator CloseAndOpenNext() {
        yield return null;
        gameObject.SetActive(false);
    }
    int CheckValidNickname(string nickname) {
        if (CommonUtil.CheckSlang(nickname))
            return -0x7;

        return 0;//true;
    }

    /// <summary>
    /// Returns false when c appears anywhere in the localized TITLE12 string, true otherwise.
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
