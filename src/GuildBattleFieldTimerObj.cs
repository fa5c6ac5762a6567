/*
 * Shows a countdown for one battlefield phase: a tile sprite and localized title chosen from the
 * phase, and a label counting down to the phase's end time. SetData stores the phase, end time and
 * listener. Init then restarts a one-second coroutine built on a TimerData; it runs at once if the
 * object is active, otherwise from OnEnable. Each tick rewrites the label and then advances
 * FriendManager.instance.myData.now by one, so the shared clock moves while a timer runs. When no
 * time remains, the listener receives the phase type and the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleFieldTimerObj")]
public class GuildBattleFieldTimerObj : MonoBehaviour
{
    public delegate void OnTimerEnd(BATTLEFIELD_STATE_TYPE type);

    public UISprite m_tileSprite;
    public UILabel m_tileLabel;
    public UILabel m_timeLabel;
    public bool m_justViewTime;
    public Vector2 m_defaultTileSize;
    public Vector2 m_seasonOffTileSize;

    private Coroutine timerRoutine;
    private TimerData m_timer;
    private BATTLEFIELD_STATE_TYPE m_type;
    private OnTimerEnd m_listener;
    private long m_end_dt;

    /// <summary>
    /// An inactive object cannot start coroutines, so in that case Init waits for OnEnable.
    /// </summary>
    public void SetData(BATTLEFIELD_STATE_TYPE type, long end_dt, OnTimerEnd listener)
    {
        m_type = type;
        m_listener = listener;
        m_end_dt = end_dt;

        if (gameObject.activeInHierarchy == true)   { Init(); }
    }

    /// <summary>
    /// Dropping the listener first keeps a stopped timer from reporting its end.
    /// </summary>
    public void Reset()
    {
        m_listener = null;
        StopTimerRoutine();
        m_timer.Setup(0);
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Stops any running countdown before starting another, so repeated SetData or enable calls
    /// never leave two coroutines ticking the clock. An end time at or before now starts no
    /// countdown; only TYPE_RESULT then gets a fixed text.
    /// </summary>
    void Init()
    {
        StopTimerRoutine();
        if (FriendManager.instance.myData.now < m_end_dt)
        {
            m_timer.Setup(FriendManager.instance.myData.now, m_end_dt);
            timerRoutine = StartCoroutine(RemainTimer());
        }
        else
        {
            if(m_type == BATTLEFIELD_STATE_TYPE.TYPE_RESULT)
                m_timeLabel.text = Localization.Localize("LOBBYGUILDBATTLE_300");
        }
		UpdateUI();
    }


    void UpdateUI()
    {
        // A phase without a sprite deactivates the whole timer object.
        string tileSprite = GetTileSpriteName(m_type);
        bool show = tileSprite != string.Empty;
        gameObject.SetActive(show);
        
        if (show)
        {
            m_tileSprite.spriteName = tileSprite;
            // The title key is built from the enum's integer value, so each shown phase needs a
            // matching localization entry.
            m_tileLabel.text = Localization.Localize(string.Format("LOBBYGUILDBATTLE_STATE_TYPE{0}", (int)m_type));
        }

        // The season-off phases use their own tile size; every other phase uses the default size.
        if (m_type == BATTLEFIELD_STATE_TYPE.TYPE_WAIT_SEASON ||
    	    m_type == BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE_SEASON)
        {
            CommonUtil.SetWidgetSize(m_tileSprite, (int)m_seasonOffTileSize.x, (int)m_seasonOffTileSize.y);
        }
        else
        {
            CommonUtil.SetWidgetSize(m_tileSprite, (int)m_defaultTileSize.x, (int)m_defaultTileSize.y);
        }
    }

    /// <summary>
    /// Three sprite groups cover the waiting, running and season-off phases; any other type yields
    /// an empty name.
    /// </summary>
    string GetTileSpriteName(BATTLEFIELD_STATE_TYPE type)
    {
        string spriteName = string.Empty;
        switch (type)
        {
            case BATTLEFIELD_STATE_TYPE.TYPE_READY:
            case BATTLEFIELD_STATE_TYPE.TYPE_MATCHING:
            case BATTLEFIELD_STATE_TYPE.TYPE_WAIT:
                {
                    spriteName = SpriteDefine._GUILDBATTLE_TIMER_READY;
                }
                break;

            case BATTLEFIELD_STATE_TYPE.TYPE_BATTLE:
            case BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE:
            case BATTLEFIELD_STATE_TYPE.TYPE_RESULT:
                {
                    spriteName = SpriteDefine._GUILDBATTLE_TIMER_ING;
                }
                break;
            case BATTLEFIELD_STATE_TYPE.TYPE_WAIT_SEASON:
            case BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE_SEASON:
                {
                    spriteName = SpriteDefine._GUILDBATTLE_TIMER_SEASON_OFF;
                }
                break;
        }

        return spriteName;
    }

    IEnumerator RemainTimer()
    {
        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            if (m_timer.remainTime > 0)
            {
                m_timer.Elapse();

                string timeText = string.Empty;
                // Whole hours left after rounding the seconds up. 90000 seconds gives 25 hours and
                // uses the day format, while 86400 gives 24 and stays in the hour-minute format.
                int hours = Mathf.CeilToInt(m_timer.remainTime) / 3600;
                if (hours > 24)
                {
                    timeText = TimerManager.GetDayGourMinuteTimeString(m_timer.remainTime, false);
                }
                else
                {
                    timeText = TimerManager.GetHourMinuteTimeString(m_timer.remainTime, true);
                }

                // With m_justViewTime set, the bare time is shown; otherwise it is wrapped in a
                // localized sentence, with a separate sentence for the season phases.
                if (m_justViewTime == false)
                {
                    if (m_type == BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE_SEASON ||
                    m_type == BATTLEFIELD_STATE_TYPE.TYPE_WAIT_SEASON)
                    {
                        timeText = string.Format(Localization.Localize("LOBBYGUILDBATTLE_329"), timeText);
                    }
                    else
                    {
                        timeText = string.Format(Localization.Localize("LOBBYGUILDBATTLE_223"), timeText);
                    }
                }
                m_timeLabel.text = timeText;
            }
            else
            {
                if(m_listener !=null)
                {
                    m_listener(m_type);
                }

                break;
            }

            yield return delay;

            // Runs after the one-second wait, moving the shared clock read by
            // GuildBattleFieldTimeTable forward in step with the countdown.
            FriendManager.instance.myData.now++;
        }
    }

    void StopTimerRoutine()
    {
        if (timerRoutine != null)
        {
            StopCoroutine(timerRoutine);
            timerRoutine = null;
        }
    }
}
