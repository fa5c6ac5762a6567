/*
 * Lists the guild members' orb charge points, ranked highest first, and lets the player jump
 * between the top of the list and their own row. Enabling the panel clears the list and requests
 * the member list. The response is filtered, sorted by point, ranked with shared ranks for ties,
 * and handed to the grid. The toggle button scrolls using the current view flag and then flips it
 * and its label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/DefenceOrb/GuildBattleDefOrbRankPopup")]
public class GuildBattleDefOrbRankPopup : MonoBehaviour
{
    public UICustomGrid				m_grid;
    public GameObject				m_prefab;
    public UIScrollView				m_dragPanel;
    public UILabel					m_viewRankLabel;

    /// <summary>
    /// Holds GuildBattleDefOrbRankData boxed as object, as the grid's data list takes it.
    /// </summary>
    private List<object> m_rankList					= new List<object>();
    private bool m_isViewMyRank 					= false;
    /// <summary>
    /// One-based position of the player's own row, set in SetRank.
    /// </summary>
    private int m_mySlotIndex						= 0;

    void OnEnable()
    {
        SendRankData();
    }

    void UpdateUI()
    {
        m_grid.Clear();
        m_grid.SetDataList(m_prefab, m_rankList);
        
        // Scroll And Size Setup
        m_grid.Reposition();

        if (m_isViewMyRank)
            m_viewRankLabel.text = Localization.Localize("LOBBYGUILDBATTLE_212");
        else
            m_viewRankLabel.text = Localization.Localize("LOBBYGUILDBATTLE_211");
    }

    /// <summary>
    /// Compares right to left, so higher points sort first.
    /// </summary>
    int SortByPoint(object l_value, object r_value)
    {
        GuildBattleDefOrbRankData l_data = l_value as GuildBattleDefOrbRankData;
        GuildBattleDefOrbRankData r_data = r_value as GuildBattleDefOrbRankData;
        return r_data.point.CompareTo(l_data.point);
    }

    /// <summary>
    /// Ties share a rank and the next rank skips past them: points 100, 100 and 80 give ranks 1, 1
    /// and 3. The own-row check starts at the second entry, so a player in first place keeps the
    /// earlier index, which starts at 0.
    /// </summary>
    void SetRank()
    {
        if (m_rankList.Count == 0)
            return;

        int rank = 1;
        int tieCount = 1;
        GuildBattleDefOrbRankData data = m_rankList[0] as GuildBattleDefOrbRankData;
        if (data != null)
        {
            data.rank = rank;
            for (int i = 1; i < m_rankList.Count; ++i)
            {
                GuildBattleDefOrbRankData prevData = m_rankList[i] as GuildBattleDefOrbRankData;
                if (prevData != null)
                {
                    if (data.point == prevData.point)
                    {
                        ++tieCount;
                    }
                    else
                    {
                        rank += tieCount;
                        tieCount = 1;
                    }
                    prevData.rank = rank;
                    if (prevData.usn == FriendManager.instance.myData.usn)
                    {
                        m_mySlotIndex = i + 1;
                    }
                    data = prevData;
                }
            }
        }
        else
            Debug.LogError("data has null.");
    }

    /// <summary>
    /// Restarts a spring on the scroll panel and shifts its target by whole cells between the
    /// current cell and the wanted slot, plus the leftover offset within the cell. The wanted slot
    /// is the top when my-rank view is on, otherwise the player's own row, clamped at 0 below and
    /// at the item count above.
    /// </summary>
    void ScrollToStage()
    {
        SpringPanel springPanel = SpringPanel.Begin(m_dragPanel.gameObject, m_dragPanel.transform.localPosition, 30);
        if (springPanel != null)
        {
            int cellIndex = (int)(m_dragPanel.totalMoveRelative.y / m_grid.cellHeight);
            float move = m_dragPanel.totalMoveRelative.y % m_grid.cellHeight;

            int slotIndex = m_isViewMyRank ? (0) : (m_mySlotIndex - 1);
            slotIndex = Mathf.Max(slotIndex, 0);
            slotIndex = Mathf.Min(slotIndex, m_grid.GetItemCount());

            float pos = (cellIndex - slotIndex) * m_grid.cellHeight + move;
            Vector3 vec = springPanel.target;
            vec.y -= pos;
            springPanel.target = vec;
            springPanel.enabled = true;
        }
    }

    /// <summary>
    /// The list is cleared before the request so a reopen never shows stale rows.
    /// </summary>
    void SendRankData()
    {
        m_rankList.Clear();

        string url = "guilddefenseorbpointmemberlist?sid=" + FriendManager.instance.myData.sid;
        WWWUtil.instance.Get(url, gameObject, "OnSuccess", "OnFail", false, false, true);
    }

    void OnSuccess(string text)
    {
        GuildBattleDefOrbRankData data = null;

        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "member_list"))
            {
                while (reader.Read())
                {
                    if (JsonUtil.IsArrayStartToken(reader))
                        continue;
                    else if (JsonUtil.IsArrayEndToken(reader))
                        break;

                    if (JsonUtil.IsObjectStartToken(reader))
                        data = new GuildBattleDefOrbRankData();
                    else if (JsonUtil.IsObjectEndToken(reader))
                    {
                        // Members whose block_info is 3 are left out of the ranking.
                        if (data.block_info != 3)
                            m_rankList.Add(data);
                        data = null;
                    }
                    else if (JsonUtil.IsPropertyToken(reader))
                        data.Parse(data, reader);
                }
            }
        }

        reader.Close();

        // Sorting must come before SetRank, which compares each entry with the one before it.
        m_rankList.Sort(SortByPoint);
        SetRank();

        UpdateUI();
    }

    void OnFail(string error)
    {
        PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), null, "LoadTitle");
    }

    //NGUI Event Hander

    [NGUIEventHandler]
    void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    [NGUIEventHandler]
    void OnClickMoveRank()
    {
        // Scrolls using the flag's current value before flipping it, so the scroll target and the
        // new label agree.
        ScrollToStage();

        m_isViewMyRank = !m_isViewMyRank;

        if (m_isViewMyRank)
            m_viewRankLabel.text = Localization.Localize("LOBBYGUILDBATTLE_212");
        else
            m_viewRankLabel.text = Localization.Localize("LOBBYGUILDBATTLE_211");
    }
}

/// <summary>
/// One member row; Parse is called once per property token, with img_url decrypted and every other
/// property left to the base parser.
/// </summary>
public class GuildBattleDefOrbRankData : JsonParser<GuildBattleDefOrbRankData>
{
    public long usn = 0;
    public string nick = string.Empty;
    public string img_url = string.Empty;
    public int rank = 0;
    public int block_info = 0;
    public int point = 0;
    public int status_ctype = 0;
    public int status_costume_id = 0;
    public int status_enchant_lv = 0;
    public override void Parse(GuildBattleDefOrbRankData obj, JsonReader reader)
    {
        if (JsonUtil.IsPropertyName(reader, "img_url"))
            img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
        else
            base.Parse(obj, reader);
    }
}
