/*
 * Runs a guild raid level on top of LevelManager, where a countdown starts once monsters
 * regenerate and kills every living player AI when it runs out. Process_GameStart sets the
 * countdown, and UpdateTimer reduces it each frame. UpdateTimer only ticks while the score data
 * allows updates, updateEnabled_ is true and the game has started. Time spent with the application
 * unfocused is also taken off the countdown. One BaseCamera is found once and cached, then pointed
 * at player AIs and has its observers cleared when its idle state timer ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//길드레이드 레벨 매니저

public class LevelManager_GuildRaid : LevelManager, ICameraObserver {

    /// <summary>
    /// Filled on the first GetPlayerTargetCamera call, which OnLoadLevelStart makes early.
    /// </summary>
    private BaseCamera m_baseCamera = null;

    #region LevelState Enum

    /// <summary>
    /// Cast to int for BaseCamera, so order fixes the numbers: STATE_IDLE is 1.
    /// </summary>
    private enum GUILDRAID_CAMERA_STATE
    {
        STATE_START = 0,
        STATE_IDLE,
        STATE_CELAR,
    };
    #endregion

    /// <summary>
    /// Seconds left in the raid; it can drop below zero.
    /// </summary>
    private float m_endTimer = 0.0f;
    public float endTimer { get { return m_endTimer; } }
    /// <summary>
    /// Set on focus loss so that a focus gain without an earlier loss changes nothing.
    /// </summary>
    private bool m_focusOver = false;

    private DateTime m_lastMinimize;

    private bool m_gameStart = false;

    protected override void OnLoadLevelStart()
    {
        GetPlayerTargetCamera();
    }
    private void UpdateTimer()
    {
        if (!LevelScoreData.instance._update)
            return;

        if (!updateEnabled_)
        {
            return;
        }

        if(!m_gameStart)
        {
            return;
        }

        // A clear time of zero or less means no limit, so the countdown never ticks or kills.
        if (GetClearTime() > 0)
        {
            if (m_endTimer > 0)
            {
                m_endTimer -= Time.deltaTime;

                LevelUIManager.instance.SetTimeAttackTimer(m_endTimer);
            }
            else
            {

                // Example: with a clear time of 300, this branch runs on every frame after 300
                // seconds of ticking; already dead AIs are skipped.
                LevelUIManager.instance.PauseGame(false);
                List<AI> plist = GetPlayerAIList();
                for (int i = 0; i < plist.Count; i++)
                {
                    AI ai = plist[i];
                    if (ai != null && ai.IsDieState() == false)
                    {
                        // The Revival buff is taken off before the kill, so a player holding it
                        // does not keep it after time runs out.
                        if(ai._buffManager.IsExist(BuffType.Revival))
                        {
                            ai._buffManager.RemoveBuff(BuffType.Revival);
                        }

                        ai.GotoDie(false, false);
                        ai.UpdateHP(0);
                    }
                }
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        if (LevelUIManager.instance == null)
            return;

        if (LevelUIManager.instance.timerLabel != null)
            LevelUIManager.instance.timerLabel.transform.SetLocalPositionY(-70.0f);

        if(LevelUIManager.instance.timeAttackTimerObj != null)
            LevelUIManager.instance.timeAttackTimerObj.transform.SetLocalPositionY(-85.0f);

        LevelUIManager.instance.SetScore(0);
        LevelUIManager.instance.SetTodayScore(0);
        var listData = LevelManager.instance.GetNowLevelListData();
    }
    protected override void OnLoadLevelComplete()
    {
        base.OnLoadLevelComplete();
        // UpdateTimer returns early until updateEnabled_ is true again.
        updateEnabled_ = false;
    }

    /// <summary>
    /// 몬스터 리젠 이후 직접 처리
    /// </summary>
    public override void PostProcess_RegenMob()
    {
        // Monster regeneration is what starts the game and its countdown.
        Process_GameStart();
    }

    /// <summary>
    /// 게임 시작
    /// </summary>
    private void Process_GameStart()
    {
        m_gameStart = true;
        // Each call restarts the countdown at the full clear time.
        m_endTimer = GetClearTime();


        List<AI> mlist = GetMonsterAIList();

        if (mlist.IsNullOrEmpty())
            return;

        for (int i = 0; i < mlist.Count; i++)
        {
            AI ai = mlist[i];
            if (ai == null)
                continue;

            AIComponent com = ai.GetComponent<AIComponent>();
            if (com == null)
                continue;

            // Each monster's start time is synced to this game start.
            com.SyncStartTime();

        }

    }

    protected override void Update()
    {
        UpdateTimer();
        base.Update();        
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            m_lastMinimize = DateTime.Now;
            m_focusOver = true;
        }
        else if (m_focusOver == true)
        {
            // Example: unfocused for 12.5 seconds takes 12.5 off; if the diff is not above zero,
            // the flag stays set.
            float diffSecond = (float)(DateTime.Now - m_lastMinimize).TotalSeconds;
            if (diffSecond > 0)
            {
                m_endTimer -= diffSecond;
                m_focusOver = false;
            }
        }
    }

    public override void SetCameraAI(AI _ai)
    {
        // A null or dead AI leaves the camera where it is.
        if (_ai == null || _ai.IsDead())
            return;

        BaseCamera cam = GetPlayerTargetCamera();

        if (cam != null)
        {
            cam.SetState((int)GUILDRAID_CAMERA_STATE.STATE_IDLE);
            cam.SetTarget(_ai.cachedRootTransform);
            _ai.ChangeSkillIcon();
        }
    }

    private BaseCamera GetPlayerTargetCamera()
    {
        if (m_baseCamera == null)
            m_baseCamera = UnityEngine.Object.FindObjectOfType(typeof(BaseCamera)) as BaseCamera;

        return m_baseCamera;
    }

    public void OnStateTimerEnd(int state)
    {
        // When the idle state timer ends, the camera's observers are cleared.
        if (state == (int)GUILDRAID_CAMERA_STATE.STATE_IDLE)
        {
            BaseCamera cam = GetPlayerTargetCamera();
            if (cam != null)
                cam.ClearObserver();
        }
    }
}
