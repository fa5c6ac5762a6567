/*
 * A popup for founding a guild: the player types a name and intro, ticks goal, join and search
 * options, and opens a confirm panel that repeats those choices and the cost. Confirming checks
 * the trimmed name locally, checks coins, then sends a createguild GET request. Its result comes
 * back to onSuccess or onFailed by method name. On success the local user data is switched to the
 * new guild and a guild state refresh runs. Two chained OK messages then close the popup and call
 * MoveToLobby on GuildMain. The selected options are read from the checkbox arrays by index each
 * time they are needed.
 */
using System.Text;
using LitJson;

public class GuildCreatePopupUI : AbstractPopupUI<GuildCreatePopupUI>
{
    public UIInput guildName;
    public UIInput guildDsec;
    public UILabel guildCost;
    public UIButton okBtn;

    public UICustomCheckbox[] goalCheckList;
    public UICustomCheckbox[] joinCheckList;
    public UICustomCheckbox[] serachCheckList;

    public UIPanel checkPanel;
    public UILabel checkName;
    public UILabel checkGoal;
    public UILabel checkJoin;
    public UILabel checkSerach;
    public UILabel checkCost;

    /// <summary>
    /// Opens the shared instance at the input step with the confirm panel hidden.
    /// </summary>
    public static void Show()
    {
        instance.OnShow();
    }

    void OnShow()
    {
        base.OnShow(null, "");

        UpdateUI();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void UpdateUI()
    {
        SetCheckPanelActive(false);
        // Cost is shown with thousands separators; for example, 12345 gives 12,345 and 0 gives 0.
        guildCost.text = string.Format("{0:#,###0}", FriendManager.instance.myData.guild_create_price);
    }

    private void Update()
    {
        // Polled every frame, OK is enabled only while the raw name is non-empty. A name of only
        // spaces still enables it, but it is rejected after trimming when sent.
        if (string.IsNullOrEmpty(this.guildName.value))
        {
            this.okBtn.isEnabled = false;
        }
        else if (this.okBtn.isEnabled == false)
        {
            this.okBtn.isEnabled = true;
        }
    }

    private void UpdateUICheckPanel()
    {
        checkCost.text = string.Format("{0:#,###0}", FriendManager.instance.myData.guild_create_price);

        checkName.text = string.Format(Localization.Localize("GUILD5"), guildName.value.Trim());

        switch(GetGuildType())
        {
            case eGUILD_GOAL.eGUILDGOAL_ALL: checkGoal.text = Localization.LocalizeStatic("GUILDCONFIG24"); break;
            case eGUILD_GOAL.eGUILDGOAL_FRIENDLY: checkGoal.text = Localization.LocalizeStatic("GUILDCONFIG2"); break;
            case eGUILD_GOAL.eGUILDGOAL_BATTLE: checkGoal.text = Localization.LocalizeStatic("GUILDCONFIG3"); break;
            case eGUILD_GOAL.eGUILDGOAL_FREE: checkGoal.text = Localization.LocalizeStatic("GUILDCONFIG4"); break;
        }

        if(GetJoinFree() == GuildJoinType.Auto) checkJoin.text = Localization.LocalizeStatic("GUILDCONFIG21");
        else checkJoin.text = Localization.LocalizeStatic("GUILDCONFIG22");

        if(GetSerachLock() == 0) checkSerach.text = Localization.LocalizeStatic("GUILDCONFIG17");
        else checkSerach.text = Localization.LocalizeStatic("GUILDCONFIG18");
    }

    /// <summary>
    /// Returns the index of the first ticked box cast to eGUILD_GOAL, so the array order must
    /// follow the enum; with none ticked it falls back to ALL.
    /// </summary>
    private eGUILD_GOAL GetGuildType()
    {
        for (int i = 0; i < goalCheckList.Length; ++i)
        {
            if(goalCheckList[i].isChecked)
            {
                return (eGUILD_GOAL)i;
            }
        }
        return eGUILD_GOAL.eGUILDGOAL_ALL;
    }

    /// <summary>
    /// Uses the same index rule for the join type and falls back to Request when none is ticked.
    /// </summary>
    private GuildJoinType GetJoinFree()
    {
        for (int i = 0; i < joinCheckList.Length; ++i)
        {
            if (joinCheckList[i].isChecked)
            {
                return (GuildJoinType)i;
            }
        }
        return GuildJoinType.Request;
    }

    /// <summary>
    /// Returns the ticked index as sent to the server; 0, also used when none is ticked, is shown
    /// as GUILDCONFIG17.
    /// </summary>
    private int GetSerachLock()
    {
        for (int i = 0; i < serachCheckList.Length; ++i)
        {
            if (serachCheckList[i].isChecked)
            {
                return i;
            }
        }
        return 0;
    }

    public void OnOpenCheckPopup()
    {
        SetCheckPanelActive(true);
        UpdateUICheckPanel();
    }

    /// <summary>
    /// Closes both the confirm panel and the whole popup.
    /// </summary>
    public void OnCloseCheckPopup()
    {
        SetCheckPanelActive(false);
        OnClose();
    }

    /// <summary>
    /// Hides only the confirm panel, returning to editing.
    /// </summary>
    public void OnCandleCheckPopup()
    {
        SetCheckPanelActive(false);
    }

    private void SetCheckPanelActive(bool show)
    {
        checkPanel.gameObject.SetActive(show);
    }

    void OnClickSendCreateGuild()
    {
        string guildName = this.guildName.value.Trim();
        if (string.IsNullOrEmpty(guildName))
        {
            return;
        }
        // Zero means valid; -7, -8 and -11 have their own messages, and any other code shows
        // GUILD82.
        int invalidErroCode = CommonUtil.CheckValidNickname(guildName, CommonData.nameGuildMin, CommonData.nameGuildMax);
        if (invalidErroCode == 0)
        {
            SendCreateGuild();
        }
        else if (invalidErroCode == -7)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD83"));
        }
        else if (invalidErroCode == -8)
        {
            PopupUI.instance.ShowOk(Localization.Localize("TITLE8"));
        }
        else if(invalidErroCode == -11)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD84"));
        }
        else
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD82"));
        }
    }

    void SendCreateGuild()
    {
        // Coins are checked on the client before the request, and the server can still reply
        // not-enough-coin.
        if (FriendManager.instance.myData.coin < FriendManager.instance.myData.guild_create_price)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD8"));
            return;
        }

        // Builds, for example,
        // createguild?sid=S&name=N&intro=I&guildgoals=1&autojoin=0&searchenable=0, with name and
        // intro trimmed and URI-escaped.
        StringBuilder stringBuilder = new StringBuilder("createguild?sid=", 100);
        stringBuilder.Append(FriendManager.instance.myData.sid);
        stringBuilder.Append("&name=").Append(CommonUtil.EscapeUriString(this.guildName.value.Trim()));
        stringBuilder.Append("&intro=").Append(CommonUtil.EscapeUriString(this.guildDsec.value.Trim()));
        stringBuilder.Append("&guildgoals=").Append((int)GetGuildType());
        stringBuilder.Append("&autojoin=").Append((int)GetJoinFree());
        stringBuilder.Append("&searchenable=").Append(GetSerachLock());

        // The result comes back by method name to onSuccess or onFailed on this object.
        WWWUtil.instance.Get(stringBuilder.ToString(), this.gameObject, "onSuccess", "onFailed");
    }

    void onSuccess(string data)
    {
        // Scans every token for guild_no and coin wherever they appear and stores the new guild id
        // and the remaining coins.
        JsonReader reader = new JsonReader(data);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "guild_no"))
            {
                FriendManager.instance.myData.guildData.gid = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
        }
        reader.Close();

        // Level 1 and master grade are set locally; they are not read from the reply.
        FriendManager.instance.myData.guildData.level = 1;
        FriendManager.instance.myData.guildData.my_grade = (int)GuildGradeType.MASTER;

        // The refresh calls onSuccessRefresh on this object when it completes.
        GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendRefreshGuildState(base.gameObject, "onSuccessRefresh");

        CyraVan.CreateGuild(FriendManager.instance.myData.guildData.gid);
    }

    void onFailed(string reason)
    {
        // Known reason codes map to localized messages, and any other reason is shown as received.
        // Session expiry calls LoadTitle on this object after OK.
        if (reason == "session-expired")
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), base.gameObject, "LoadTitle");
        }
        else if (reason == "guild-member")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD17"));
        }
        else if (reason == "bad-guild-name")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD83"));
        }
        else if (reason == "not-enough-coin")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD8"));
        }
        else if (reason == "exist-name")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD7"));
        }
        else if (reason == "another-waiting-another-guild")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD16"));
        }
        else if(reason == "guild-master-join-another-guild")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD17"));
        }
        else if (reason == "guild-no-not-exists")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
        }
        else
        {
            PopupUI.instance.ShowOk(reason);
        }
    }

    void onSuccessRefresh()
    {
        // Uses the untrimmed input value in the message; OK calls OnPopupUICreatedOK.
        PopupUI.instance.ShowOk(string.Format(Localization.Localize("GUILD6"), this.guildName.value),
		                        base.gameObject, "OnPopupUICreatedOK");
    }

    void OnPopupUICreatedOK()
    {
		// Closes this popup before the final message, whose OK calls MoveToLobby on GuildMain.
		OnClose();
        PopupUI.instance.ShowOk(Localization.Localize("GUILD18"), GuildMain.instance.gameObject, "MoveToLobby");
    }
}
