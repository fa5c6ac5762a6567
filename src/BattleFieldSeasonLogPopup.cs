/*
 * Shows the guild battle field season log. The checked mode tab decides whether the ranking or the
 * friendly log is requested. Each success handler updates the clock, parses match_list into
 * m_dataList with win, draw and loss counts, and UpdateUI redraws the grid, the record summary and
 * the season countdown. OnEnable registers the popup and selects the tab from
 * GuildBattleFieldDataManager.SelectMode; OnDisable unregisters it. RemainTimer ticks once a
 * second and advances the player's stored now by one each tick.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class BattleFieldSeasonLogPopup : AbstractPopupUI<BattleFieldSeasonLogPopup>, IEscapeListener
{
    // Serialize
    public UICustomGrid                 m_grid;
    public GameObject                   m_prefab;
    public UILabel                      m_remainTimeLabel;
    public UILabel                      m_battleInfoLabel;
    public GameObject                   m_emptyObj;
    public List<UICustomCheckbox>       m_checkBoxs;
    // Private
    private List<BattleFieldMatchListData>  m_dataList = new List<BattleFieldMatchListData>();
    private int                             m_winCnt;
    private int                             m_drawCnt;
    private int                             m_loseCnt;
    private TimerData                       m_timer;

    /// <summary>
    /// Tab index i maps to mode value i + 1. The getter returns the first checked tab's mode, or
    /// MODE_RANKING when none is checked. The setter checks only the tab at index value − 1 and
    /// unchecks the rest.
    /// </summary>
    public BATTLEFIELD_MODE NowActiveMode
    {
        get 
        { 
            BATTLEFIELD_MODE mode = BATTLEFIELD_MODE.MODE_RANKING;
            for (int i = 0; i < m_checkBoxs.Count; ++i)
            {
                if (m_checkBoxs[i].isChecked)
                {
                    mode = (BATTLEFIELD_MODE)(i + 1);
                    break;
                }
            }

            return mode; 
        }
        set 
        {
            int index = (int)value - 1;
            for (int i = 0; i < m_checkBoxs.Count; ++i)
            {
                m_checkBoxs[i].isChecked = (i == index);
            }
        }
    }

    #region Public
    
    public bool OnEscapeMessage()
    {
        OnClose();

        return true;
    }

    #endregion

    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);

        // Added only once to the shared list of open battle field popups; OnDisable removes it.
        if (!SharedData.nowShowBattleFiledMainPopupList.Contains(this))
            SharedData.nowShowBattleFiledMainPopupList.Add(this);

        // Reset
        NowActiveMode = GuildBattleFieldDataManager.SelectMode;
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        if (SharedData.nowShowBattleFiledMainPopupList.Contains(this))
            SharedData.nowShowBattleFiledMainPopupList.Remove(this);
    }

    private void UpdateUI()
    {
        // The grid is cleared even when the new list is empty, so no rows from an earlier tab
        // remain.
        m_grid.ClearImmediate();

        bool hasData = m_dataList.Count > 0;
        m_emptyObj.SetActive(!hasData);

        if (hasData)
        {
            // Sort
            m_dataList.Sort((BattleFieldMatchListData d1, BattleFieldMatchListData d2) =>
                {
                    // Comparing d2 against d1 sorts the newest matches first.
                    return d2.dates.CompareTo(d1.dates);
                });

            // UI
            m_grid.SetDataList(m_prefab, GetObjectList(m_dataList));
        }

        m_grid.Reposition();

        // Example: 3 wins, 1 draw and 2 losses give 3 / 6 × 100 = 50. With no wins the percentage
        // stays 0.
        int cnt = m_winCnt + m_drawCnt + m_loseCnt;
        float percent = 0;
        if (m_winCnt > 0)
        {
            percent = (float)m_winCnt / (float)cnt;
            percent *= 100.0f;
        }
        m_battleInfoLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_276"), m_winCnt, m_drawCnt, m_loseCnt, float.IsNaN(percent) ? 0 : percent);

        // Timer
        SetTimer();
    }

    private void SetTimer()
    {
        long nowDate = FriendManager.instance.myData.now;
        long seasonEnd = FriendManager.instance.occupySeasonData.season_end_dt;

        // Stopping by name ends a countdown started earlier with the same name, so repeated
        // redraws don't run two timers. A season that has already ended starts none.
        StopCoroutine("RemainTimer");
        if (seasonEnd > nowDate)
        {
            m_timer.Setup(nowDate, seasonEnd);
            StartCoroutine("RemainTimer");
        }
    }

    /// <summary>
    /// Resets the counts and the list, then reads match_list until its array ends. Each finished
    /// object is added and counted as a win, draw or loss; a result that is none of these is listed
    /// but not counted.
    /// </summary>
    private void ParseMatchList(JsonReader reader)
    {
        BattleFieldMatchListData    matchData = null;

        m_winCnt = 0;
        m_drawCnt = 0;
        m_loseCnt = 0;
        m_dataList.Clear();

        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
                break;

            if (JsonUtil.IsObjectEndToken(reader))
            {
                // Share data
                m_dataList.Add(matchData);

                // Count
                if (matchData.IsWin)
                    m_winCnt++;
                else if (matchData.IsDraw)
                    m_drawCnt++;
                else if (matchData.IsLose)
                    m_loseCnt++;
                // Release
                matchData = null;
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                matchData = new BattleFieldMatchListData();
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                matchData.Parse(matchData, reader);
            }
        }
    }

    /// <summary>
    /// Copies the data into an object list because the grid takes List&lt;object&gt;.
    /// </summary>
    private List<object> GetObjectList(List<BattleFieldMatchListData> list)
    {
        List<object> objList = new List<object>();
        for (int i = 0; i < list.Count; ++i)
        {
            objList.Add(list[i]);
        }

        return objList;
    }

    /// <summary>
    /// The tab index is ignored; the request follows NowActiveMode.
    /// </summary>
    private void OnToggleTab(int index)
    {
        SendNowStateList();
    }

    /// <summary>
    /// Modes other than ranking and friendly send no request.
    /// </summary>
    private void SendNowStateList()
    {
        if(NowActiveMode == BATTLEFIELD_MODE.MODE_RANKING)
        {
            SendSeasonRankingLog();
        }
        else if(NowActiveMode == BATTLEFIELD_MODE.MODE_FRIENDLY)
        {
            SendSeasonFriendlyLog();
        }
    }

    /// <summary>
    /// Each second, if time remains, it elapses the timer and shows it through
    /// TimerManager.GetDayGourMinuteTimeString, then waits and adds one to myData.now. It stops
    /// once remainTime is no longer positive.
    /// </summary>
    private IEnumerator RemainTimer()
    {
        WaitForSeconds delay = new WaitForSeconds(1.0f);

        while(true)
        {
            if (m_timer.remainTime > 0)
            {
                m_timer.Elapse();

                m_remainTimeLabel.text = TimerManager.GetDayGourMinuteTimeString(m_timer.remainTime);
            }
            else
            {
                break;
            }

            yield return delay;

            FriendManager.instance.myData.now += 1;
        }
    }

    /// <summary>
    /// OK handler for the season-calculating message: it refreshes the lobby and closes the popup.
    /// </summary>
    private void OnRefresh()
    {
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH));

        OnClose();
    }

    #region WWW
    private void SendSeasonRankingLog()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("getrankseasonlog?sid=").Append(FriendManager.instance.myData.sid);

        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSeasonRankingLog", "OnFailed", false, false, true);
    }

    /// <summary>
    /// Reads now and match_list from the ranking log response, then redraws.
    /// </summary>
    private void OnSuccessSeasonRankingLog(string text)
    {
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "now"))
                {
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "match_list"))
                {
                    ParseMatchList(reader);
                }
            }
        }
        reader.Close();

        UpdateUI();
    }

    private void SendSeasonFriendlyLog()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("getfriendshipseasonlog?sid=").Append(FriendManager.instance.myData.sid);

        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSeasonFriendlyLog", "OnFailed", false, false, true);
    }

    /// <summary>
    /// Same handling as the ranking log, for the friendly log response.
    /// </summary>
    private void OnSuccessSeasonFriendlyLog(string text)
    {
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "now"))
                {
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "match_list"))
                {
                    ParseMatchList(reader);
                }
            }
        }
        reader.Close();

        UpdateUI();
    }

    /// <summary>
    /// "now-season-calculating" shows LOBBYGUILDBATTLE_ERROR28, and its OK runs OnRefresh. Other
    /// errors show ERROR4 with the error text, and OK calls LoadTitle.
    /// </summary>
    private void OnFailed(string error)
    {
        if(error.Equals("now-season-calculating"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR28"), gameObject, "OnRefresh");
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }
    #endregion
}
