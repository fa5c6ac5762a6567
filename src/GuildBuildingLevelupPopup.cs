/*
 * Shows the upgrade screen for one guild building: the current and next level in two slots, the
 * point price, and, after a successful upgrade, a result view with the new level and effects. Show
 * stores the building type and level, resets to the info view and redraws; UpdateUI picks the view
 * from m_isResult. OnClickLevelUp checks master rights, the guild level cap and the point balance
 * before RequestLevelup sends a per-type server request, with the callbacks passed by method name.
 * onSuccessLevelup reloads guild info, rereads the level, announces it in guild chat, switches to
 * the result view and fires UI refresh events. While enabled the popup is registered for the
 * escape key, and disabling it destroys both effects.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Guild Building LevelUp Popup
/// ================================
/// previous - ManagementLevelUpPopup, GuildSquareLevelUp, GuildSquareLevelUpSlot
/// ================================
/// CommonPopup Object, Building LevelUp Result from BuildingLevelupSlot
/// Call CommonPopup.Show() after BuildingLevelupSlot.SetData(), to Add Order Layer.
/// </summary>
[AddComponentMenu ("Script/UI/newLobby/guild/New/GuildBuildingLevelupPopup")]
public class GuildBuildingLevelupPopup : MonoBehaviour, IEscapeListener
{
    public GameObject m_objectRoot = null;
    public GuildBuildingLevelupSlot m_slotCurrent = null;
    public GuildBuildingLevelupSlot m_slotNext = null;
    public UILabel m_labelPrice = null;
    public GameObject m_objectResultRoot = null;
    public GuildBuildingLevelupSlot m_slotResult = null;
    public UILabel m_labelResultMsg = null;
    public CustomEffectComponent m_effect = null;
    public CustomEffectComponent m_effectComplete = null;
    /// <summary>
    /// Level being shown. Before a request it is the current level; after onSuccessLevelup it holds
    /// the new level read back from guild data.
    /// </summary>
    private int m_level = 0;
    /// <summary>
    /// False shows the info view with the price and true shows the result view. Show resets it to
    /// false.
    /// </summary>
    private bool m_isResult = false;
    private GUILD_BUILDING_TYPE m_type = GUILD_BUILDING_TYPE.NONE;

    public bool OnEscapeMessage()
    {
        Close();
        return true;
    }

    void OnEnable()
    {
        // Registration in the lobby's escape list lasts only while the popup is enabled, and
        // OnDisable removes it.
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        if (null != m_effect)
        {
            m_effect.Destroy();
        }

        if (null != m_effectComplete)
        {
            m_effectComplete.Destroy();
        }
    }

    /// <summary>
    /// Show Popup
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    public void Show(GUILD_BUILDING_TYPE type, int level)
    {
        // The object is activated first, so OnEnable registers the escape listener before UpdateUI
        // draws.
        this.gameObject.SetActive(true);
        m_type = type;
        m_level = level;
        m_isResult = false;
        UpdateUI();
    }

    /// <summary>
    /// UI 갱신
    /// </summary>
    private void UpdateUI()
    {
        bool resultBool = true;
        GuildData guildData = GuildMain.instance.guildData;
        
        if (null != this.m_objectRoot)
        {
            m_objectRoot.SetActive(!m_isResult);
        }

        if (null != this.m_objectResultRoot)
        {
            // resultBool is always true, so the result root is active exactly when m_isResult is
            // set, which is the opposite of m_objectRoot.
            m_objectResultRoot.SetActive(resultBool == m_isResult);
        }

        if (false == m_isResult)
        {
            // 정보
            if (null != this.m_slotCurrent)
            {
                this.m_slotCurrent.SetData(m_type, m_level);
            }

            // 정보 - 다음 레벨
            if (null != this.m_slotNext)
            {
                // The next slot is drawn for m_level + 1 even when the table has no row for that
                // level.
                this.m_slotNext.SetData(m_type, m_level + 1);
            }

            if (null != m_labelPrice)
            {
                StringBuilder builder = new StringBuilder(64);
                // The price is next_point of the current level's row, which is the cost to reach
                // the next level. A value of 12345 formats as 12,345 and 0 as 0, and a missing row
                // leaves the label empty.
                GuildBuildingData.LevelData data = GuildDataManager.Instance.GetBuildingLevelData(m_type, m_level);

                if (null != data)
                {
                    builder.AppendFormat("{0:#,###0}", data.next_point);
                }

                m_labelPrice.text = builder.ToString();
            }

            // 레벨업 결과 연출 숨김
            if (null != m_effect)
            {
                // Going back to the info view destroys both effects, so none from an earlier
                // result stays on screen.
                m_effect.Destroy();
            }

            if (null != m_effectComplete)
            {
                m_effectComplete.Destroy();
            }
        }
        else
        {
            // 결과 - 올라간 레벨
            if (null != this.m_objectResultRoot)
            {
                // m_level already holds the level read back after the upgrade, so the result slot
                // and message show the new level.
                m_slotResult.SetData(m_type, m_level);
            }

            if (null != m_labelResultMsg)
            {
                StringBuilder builder = new StringBuilder(64);
                builder.AppendFormat(Localization.Localize("GUILD_BUILDING_LEVELUP_MSG"), m_level);
                m_labelResultMsg.text = builder.ToString();
            }
            
            //레벨업 결과 출력 및 이벤트 실행
            if (null != m_effect)
            {
                m_effect.Play();
            }

            if (null != m_effectComplete)
            {
                m_effectComplete.Play();
            }
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Level UP 버튼
    /// </summary>
    [NGUIEventHandler]
    private void OnClickLevelUp()
    {
        // 군주아님
        if (false == FriendManager.instance.myData.guildData.isGuildMaster())
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD47"));
        }
        // 건물의 레벨을 길드스퀘어 레벨보다 높게 업그레이드 할 수 없다.
        else if ( (false == (m_type == GUILD_BUILDING_TYPE.MANAGEMENT)) && (FriendManager.instance.myData.guildData.level <= m_level))
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_BUILDING_LEVELUP_ERROR_1")); // 길드스퀘어 레벨을 먼저 업그레이드 해주세요.
        }
        else
        {
            // The row for the current level holds the price of this upgrade. When that row is
            // missing, the click does nothing.
            GuildBuildingData.LevelData data = GuildDataManager.Instance.GetBuildingLevelData(m_type, m_level);

            if (null != data)
            {
                // guild_ruby is the balance compared with next_point, so an equal balance is
                // enough to proceed.
                if (FriendManager.instance.myData.guildData.guild_ruby < data.next_point)
                {
                    PopupUI.instance.ShowOk(Localization.Localize("SHOP81")); // 길드포인트가 부족합니다
                }
                else
                {
                    // A missing next-level row means the building is at the top of the table, and
                    // the click then ends without a message. The request also needs
                    // GuildManageMain and its popupBuildLevelup to exist.
                    GuildBuildingData.LevelData nextData = GuildDataManager.Instance.GetBuildingLevelData(m_type, m_level + 1);

                    if (null != nextData && null != GuildManageMain.instance && null != GuildManageMain.instance.popupBuildLevelup)
                    {
                        RequestLevelup();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Network Server에게 Level Up 요청을 보낸다
    /// </summary>
    private void RequestLevelup()
    {
        // Only MANAGEMENT, SHOP and LAB map to a request. Any other type leaves the builder empty,
        // and nothing is sent.
        StringBuilder builder = new StringBuilder(64);

        // 건물 업그레이드 요청
        if (m_type == GUILD_BUILDING_TYPE.MANAGEMENT)
        {
            // 해당 길드가 레벨업 요청을 보낸다
            builder.Append("guildlevelup?sid=").Append(FriendManager.instance.myData.sid);
        }
        else if (m_type == GUILD_BUILDING_TYPE.SHOP)
        {
            builder.Append("guildshoplevelup?sid=").Append(FriendManager.instance.myData.sid);
        }
        else if (m_type == GUILD_BUILDING_TYPE.LAB)
        {
            builder.Append("guildlaboratorylevelup?sid=").Append(FriendManager.instance.myData.sid);
        }

        if (false == string.IsNullOrEmpty(builder.ToString()))
        {
            // The success and failure handlers are passed as strings. Renaming onSuccessLevelup or
            // onFailLevelup therefore breaks the callbacks without any compile error.
            WWWUtil.instance.Get(builder.ToString(), this.gameObject, "onSuccessLevelup", "onFailLevelup", true, false, true);
        }
    }

    /// <summary>
    /// 레벨업 성공
    /// </summary>
    /// <param name="text"></param>
    private void onSuccessLevelup(string text)
    {
        LitJson.JsonReader reader = new LitJson.JsonReader(text);

        // Every token is handed to ParseGuildInfo, which updates the player's guild data through
        // the ref argument.
        while (reader.Read())
        {
            UserDataUpdateUtil.Instance.ParseGuildInfo(reader, ref FriendManager.instance.myData.guildData);
        }

        reader.Close();

        // The old level is kept before the rebuilt guild data is read, so the level-up log gets
        // both the old and the new value.
        int oldLevel = m_level;
        m_level = FriendManager.instance.myData.guildData.GetGuildBuildingLevel(m_type);
        CyraVan.Guild_ManagementByLevelUp(m_type, oldLevel, m_level);

        if (m_type == GUILD_BUILDING_TYPE.MANAGEMENT)
        {
            // Each building type posts its own chat code, with the new level as the text.
            ChatUI.SendOnlyGuildChat("GNLVUP", m_level.ToString());
        }
        else if (m_type == GUILD_BUILDING_TYPE.SHOP)
        {
            ChatUI.SendOnlyGuildChat("GSHOPUP", m_level.ToString());
        }
        else if (m_type == GUILD_BUILDING_TYPE.LAB)
        {
            ChatUI.SendOnlyGuildChat("GLABUP", m_level.ToString());
        }

        // The view switches only after m_level is updated, so UpdateUI draws the result with the
        // new level.
        m_isResult = true;
        UpdateUI();

        AudioManager.PlaySFX("guild_building_levelup", 0f, false);

        //갱신
        EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILD_UPDATE));
        EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
    }

    /// <summary>
    /// 레벨업 실패
    /// </summary>
    /// <param name="reason"></param>
    private void onFailLevelup(string reason)
    {
        // Known server reasons map to localized messages, and any other reason is shown raw in the
        // final branch.
        if (reason == "not-enough-guild-point") // 길드포인트 부족
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD25"));
        }
        else if (reason == "not-guild-master") // 길드마스터가 아님
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD47"));
        }
        else if (reason == "max-guild-level") // MAX레벨
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD43"));
        }
        else if (reason == "permission-denied")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD93"));
        }
        else if (reason == "guild-no-not-exists")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"));
        }
        else if (reason == "cooltime-levelup")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_ERROR1"));
        }
        else
        {
            PopupUI.instance.ShowOk(reason);
        }
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    [NGUIEventHandler]
    private void OnClickClose()
    {
        Close();
    }
}
