/*
 * Runs one guild occupation battle. It keeps the local fighters, the opposing fighters, both pet
 * lists and a bench of extra local players, counts down a real-time battle clock, and turns
 * deaths, timeouts and server notices into a win, loss or draw. Loading goes from
 * OnLoadLevelComplete to InitPvpMode. After that, Update sends the battle start once, drains the
 * clock, and reports a loss after three counted local deaths or when time runs out.
 * ReserveChangeTeam applies queued server events: it either brings in the next defending team
 * through ChangeTeam and its polling coroutine, or ends the fight through GuildOccupyPvPResult.
 * Transform, tag and summon calls rewrite the team lists and enemy targets in place, and
 * isGameOver_ and _sendMyResultPacket latch so only the first result is applied.
 */
using UnityEngine;
using Monster;
using System.Collections;
using System.Collections.Generic;

public sealed class LevelManager_GuildOccupation : LevelManager, ICameraObserver
{
    //---------- PRIVATE MEMBERS ----------//
    private List<AI> myAIList = new List<AI>(3);
    /// <summary>
    /// Enemy fighters whose root object was active when added. ChangeTeam destroys and clears them
    /// before the next team is created. The positions here and in myAIList are the slot indexes
    /// passed to the buff-icon and HUD calls.
    /// </summary>
    private List<AI> enemyAIList = new List<AI>(3);
    /// <summary>
    /// The AI the camera follows, or null after the camera returns to the centroid view.
    /// TransformPlayer and RestoreTransformPlayer compare against it so the camera moves to the
    /// replacement body.
    /// </summary>
    private AI cameraAI_ = null;
    /// <summary>
    /// Raised by ChangeTeam and lowered by _processTeamChangeUI once the new enemy icons are built.
    /// OnUpdateChangeTeam keeps polling while this flag and _isRefreshHUDUI are both set.
    /// </summary>
    private bool _isEnemyLoading = false;
    private bool _isRefreshHUDUI = false;
    /// <summary>
    /// Filled in InitPvpMode: the local count is the local slot count minus 2, for example 5 slots
    /// give 3. The enemy count is the enemy slot count as is.
    /// </summary>
    private int _myPlayerCount = 0;
    private int _enemyPlayerCount = 0;

    /// <summary>
    /// Current phase. SetPvPState only stores it, while SetPVPState also switches control on or
    /// off.
    /// </summary>
    private E_PVP_STATE _currState = E_PVP_STATE.ePS_GAME_START;

    /// <summary>
    /// One-shot latch for Update. The loss condition stays true on every frame after it is first
    /// met, so without this SendDead and the loss result would be issued every frame.
    /// </summary>
    private bool _sendMyResultPacket = false;
    /// <summary>
    /// Set only by the first GuildOccupyPvPResult call that passes the isGameOver_ check.
    /// PlayWinAnimation reads it to pick the team that celebrates.
    /// </summary>
    private ResultPvP _reusltPvP;
    /// <summary>
    /// While false, the next Update sends BattleStart and restarts the clock reference.
    /// ReserveChangeTeam clears it so each new defending team gets its own start packet.
    /// </summary>
    private bool _isBattleStart = false;
    /// <summary>
    /// Time.realtimeSinceStartup at the last clock step. Update subtracts the difference from
    /// endTimer and then moves this forward.
    /// </summary>
    private float _timeStamp = 0.0f;
    /// <summary>
    /// Makes PlayWinAnimation run its body only once.
    /// </summary>
    private bool _hasPlayed = false;

    //추가 플레이어 관련
    private List<AI> _myAIList_All = new List<AI>();

    //신 - 펫들
    private List<AI> myPetAIList = new List<AI>();
    /// <summary>
    /// Pet lists are appended without the active-object check used for fighters. Only the enemy
    /// pets are destroyed on a team change.
    /// </summary>
    private List<AI> enemyPetAIList = new List<AI>();

    /// <summary>
    /// Remaining battle time in seconds. It starts at CommonConst.GUILD_OCCUPY_MAX_TIME, is lowered
    /// by ResetTimer's ability parameter, drained by Update in real time and overwritten by
    /// SetBattleTimer.
    /// </summary>
    TORRALOR.TorraLorFloat endTimer_ = new TORRALOR.TorraLorFloat( CommonConst.GUILD_OCCUPY_MAX_TIME );//21.01.06 서버 (HCI 예상, 요구전략기획)
    /// <summary>
    /// Local death counters. The current and total values are kept apart, and Update ends the
    /// battle on the total.
    /// </summary>
    TORRALOR.TorraLorInt currMyDeadCount_ = new TORRALOR.TorraLorInt(0);
    TORRALOR.TorraLorInt totalMyDeadCount_ = new TORRALOR.TorraLorInt(0);

    /// <summary>
    /// Enemy death counters. ChangeTeam sets the current count back to 0 for each new team, while
    /// the total keeps counting across teams.
    /// </summary>
    TORRALOR.TorraLorInt currEnemyDeadCount_ = new TORRALOR.TorraLorInt(0);
    TORRALOR.TorraLorInt totalEnenmyDeadCount_ = new TORRALOR.TorraLorInt(0);

    /// <summary>
    /// All counter properties read and write through the TORRALOR wrappers' get and set. An
    /// expression such as myDeadCount++ therefore becomes a get, an add of one and a set.
    /// </summary>
    float endTimer {
        get { return endTimer_.get(); }
        set { endTimer_.set( value); }
    }

    int myDeadCount {
        get { return currMyDeadCount_.get(); }
        set { currMyDeadCount_.set(value); }
    }

    int totalMyDeadCount {
        get { return totalMyDeadCount_.get(); }
        set { totalMyDeadCount_.set(value); }
    }

    int enemyDeadCount {
        get { return currEnemyDeadCount_.get(); }
        set { currEnemyDeadCount_.set(value); }
    }

    int totalEnemyDeadCount {
        get { return totalEnenmyDeadCount_.get(); }
        set { totalEnenmyDeadCount_.set(value); }
    }

    #region public virtual override method
    protected override void Awake()
    {
        base.Awake();             
    }
    
    /// <summary>
    /// Clear only drops the references, so the AI objects are not destroyed here. The clock goes
    /// back to the full maximum without ResetTimer's ability reduction, and the lists are emptied
    /// before base.Restart runs.
    /// </summary>
    public override void Restart()
    {       
        myAIList.Clear();
        enemyAIList.Clear();
        cameraAI_ = null;

        //펫
        myPetAIList.Clear();
        enemyPetAIList.Clear();
        myDeadCount = 0;
        totalMyDeadCount = 0;
        endTimer = CommonConst.GUILD_OCCUPY_MAX_TIME;
        base.Restart();
    }

    /// <summary>
    /// Pushes the clock value Restart just set to the timer UI and shows the camera description
    /// again, which Update hides once fewer than 28 seconds remain.
    /// </summary>
    protected override void OnRestart()
    {       
        Debug.Log("LevelManager_PvP::OnRestart");
 
        //LevelUIManager
        LevelUIManager.instance.SetTimer(endTimer);
     
        LevelBase_pvp.instance.Restart();
 
        LevelResultUI.RestartPanel();
        ResultPanel.RestartPanel();
        LevelUIManager.instance.SetCameraDesc(true);          
        base.OnRestart();
    }
    #endregion

    /// <summary>
    /// Destroys the root object of each non-null entry and then empties the list. Unity's
    /// Object.Destroy takes effect at the end of the frame, so the objects can still be reached for
    /// the rest of this frame.
    /// </summary>
    private void DestroyMyAIList()
    {
        for (int i = 0; i < myAIList.Count; ++i)
        {
            AI ai = myAIList[i];
            if (null != ai)
            {
                Object.Destroy(ai.cachedRootGameObject);                
            }
        }
        myAIList.Clear();
    }

    private void DestroyEnenmyAIList()
    {
        for (int i = 0; i < enemyAIList.Count; ++i)
        {
            AI ai = enemyAIList[i];
            if (null != ai)
            {
                Object.Destroy(ai.cachedRootGameObject);
            }
        }
        enemyAIList.Clear();
    }

    //신 펫
    private void DestroyMyPetAIList()
    {
        for (int i = 0; i < myPetAIList.Count; ++i)
        {
            AI ai = myPetAIList[i];
            if (null != ai)
            {
                Object.Destroy(ai.cachedRootGameObject);
            }
        }
        myPetAIList.Clear();
    }

    private void DestroyEnenmyPetAIList()
    {
        for (int i = 0; i < enemyPetAIList.Count; ++i)
        {
            AI ai = enemyPetAIList[i];
            if (null != ai)
            {
                Object.Destroy(ai.cachedRootGameObject);
            }
        }
        enemyPetAIList.Clear();
    }

    /// <summary>
    /// Coroutine that turns control off at once and back on after one second. WaitForSeconds counts
    /// scaled game time, so a zero time scale keeps control off.
    /// </summary>
    private IEnumerator StopPvP()
    {
        controlEnabled_ = false;
        yield return new WaitForSeconds(1f);
        // 1초 뒤부터 조작 가능.
        controlEnabled_ = true;
    }

    /// <summary>
    /// Refreshes the HP display of every non-null fighter on one side: the local list when a_isMy
    /// is true, otherwise the enemy list.
    /// </summary>
    public override void RefreshHUD_HP(bool a_isMy)
    {
        if (a_isMy)
        {
            for (int i = 0; i < myAIList.Count; ++i)
            {
                AI ai = myAIList[i];
                if (null != ai)
                {
                    ai.UpdateHUD_HP();
                }
            }
        }
        else
        {
            for (int i = 0; i < enemyAIList.Count; ++i)
            {
                AI ai = enemyAIList[i];
                if (null != ai)
                {
                    ai.UpdateHUD_HP();
                }
            }
        }
    }

    public override E_PVP_STATE GetPvPState()
    {
        return _currState;
    }

    public override void SetPvPState(E_PVP_STATE a_state)
    {
        _currState = a_state;
    }

    /// <summary>
    /// ePS_GAME_PAUSE turns control off, and ePS_GAME_START turns it on and removes
    /// Invincible_TeamChange from every fighter on both sides. Any other state, such as the loading
    /// state InitPvpMode sets, leaves control as it was.
    /// </summary>
    public override void SetPVPState(E_PVP_STATE a_state)
    {
        _currState = a_state;

        if (_currState == E_PVP_STATE.ePS_GAME_PAUSE)
        {
            controlEnabled_ = false;
        }
        else if (_currState == E_PVP_STATE.ePS_GAME_START)
        {
            controlEnabled_ = true;

            //난입 무적 끝
            for (int i = 0; i < myAIList.Count; ++i)
            {
                AI ai = myAIList[i];
                if (null != ai)
                {
                    // Team buffs are checked again right after the invincibility buff is removed,
                    // so each fighter's team buffs reflect the buff list without it.
                    ai._buffManager.RemoveBuff(BuffType.Invincible_TeamChange);
                    ai.CheckTeamBuff();
                }
            }

            for (int i = 0; i < enemyAIList.Count; ++i)
            {
                AI ai = enemyAIList[i];
                if (null != ai)
                {
                    ai._buffManager.RemoveBuff(BuffType.Invincible_TeamChange);
                    ai.CheckTeamBuff();
                }
            }
        }
    }

    /// <summary>
    /// Every living local fighter in turn overwrites cameraAI_ and the camera target, so the last
    /// living one in the list is kept. If none are alive, the camera and cameraAI_ keep their
    /// previous values.
    /// </summary>
    private void SwitchCamera()
    {
        TargetSwitchCamera cam = GetTargetSwitchCamera();
        if (null == cam)
        {
            return;
        }

        for (int i = 0; i < myAIList.Count; ++i)
        {
            AI ai = myAIList[i];
            if (null != ai)
            {
                if (ai.IsDead())
                {
                    continue;
                }
                cameraAI_ = ai;
                cam.SwitchTarget(ai.cachedRootGameObject);
            }
        }
    }

    /// <summary>
    /// Reuses a camera already in the scene. Otherwise it instantiates the prefab from the asset
    /// bundle and adds the start point position to the prefab's own position.
    /// </summary>
    private TargetSwitchCamera GetTargetSwitchCamera()
    {
        TargetSwitchCamera cam = GameObject.FindObjectOfType(typeof(TargetSwitchCamera)) as TargetSwitchCamera;
        if (null == cam)
        {
            GameObject prefab = AssetBundleLoader.Load<GameObject>("etc/CameraZoom.prefab");
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.transform.position += GetStartPointPosition();
            cam = go.GetComponent<TargetSwitchCamera>();
        }
        return cam;
    }

    protected override void OnLoadLevelStart()
    {

    }

    /// <summary>
    /// The loading flag is cleared before InitPvpMode sets up the mode. The camera is registered
    /// with this object as an observer and given its start target, and then the HUD player images
    /// are set.
    /// </summary>
    protected override void OnLoadLevelComplete()
    {
        ChatUI.Show(true);

        SharedData.guildoccupyLoading = false;
        InitPvpMode();


        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.AddObserver(this);
            pveCam.SetStartTarget();
        }
        HUDManager.instance.SetPlayerImages();
    }

    /// <summary>
    /// Intro coroutine. It gathers names for the current pvpMode, waits half a second, resolves
    /// each fighter's CharacterData, shows the matching round panel, then shows the HUD, builds the
    /// passive buff icons and enables update and control. In both timing branches the panel stays
    /// up for 4.0 seconds: 0.3 + 3.5 + 0.2 for Guild_Occupation, and 3.8 + 0.2 for the rest.
    /// </summary>
    private IEnumerator ShowPvPInfo()
    {
        string profile = string.Empty;
        string nick = string.Empty;

        string enemyProfile = string.Empty;
        string enemyNick = string.Empty;

        int allyGuildLevel = 0;
        string allyGuildName = string.Empty;
        string allyName = string.Empty;
        int enemyGuildLevel = 0;
        string enemyGuildName = string.Empty;
        string enemyName = string.Empty;

        // Guild modes take both sides' names from the guild battle deck info. The other modes read
        // the friend manager's data, where null or empty strings fall back to string.Empty.
        if (SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            allyGuildLevel = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.guildLevel;
            allyGuildName = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.guildName;
            allyName = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.nick;
            enemyGuildLevel = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.guildLevel;
            enemyGuildName = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.guildName;
            enemyName = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.nick;
        }
        else
        {
            if (FriendManager.instance.myData.kakaoUserData != null &&
                !string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.profile_image_url))
            {
                profile = FriendManager.instance.myData.kakaoUserData.profile_image_url;
            }

            if (!string.IsNullOrEmpty(FriendManager.instance.myData.nick))
            {
                nick = FriendManager.instance.myData.nick;
            }

            if (!string.IsNullOrEmpty(FriendManager.instance.myData.guildData.name))
            {
                allyGuildName = FriendManager.instance.myData.guildData.name;
            }

            if (!string.IsNullOrEmpty(FriendManager.instance.enemyData.profile_image_url))
            {
                enemyProfile = FriendManager.instance.enemyData.profile_image_url;
            }

            if (FriendManager.instance.enemyData.nick != null)
            {
                enemyNick = FriendManager.instance.enemyData.nick;
            }

            if (FriendManager.instance.enemyData.guildName != null)
            {
                enemyGuildName = FriendManager.instance.enemyData.guildName;
            }

            // Friend modes show no guild names, so both guild names set just above are blanked
            // again.
            if (SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend)
            {
                allyGuildName = string.Empty;
                enemyGuildName = string.Empty;
            }
        }

        if (SharedData.pvpMode == PVP_Mode.PvP)
        {
            LevelUIManager.instance.SetActiveCameraCharacterBG(true);
        }

        // Fighters are read only after this wait. GetPvPAI and GetEnemyAI return null for slots
        // past the end of each list, so a team of fewer than three leaves those slots null.
        yield return new WaitForSeconds(0.5f);

        AI ai1_ = GetPvPAI(0);
        AI ai2_ = GetPvPAI(1);
        AI ai3_ = GetPvPAI(2);
       
        AI enemyAi1_ = GetEnemyAI(0);
        AI enemyAi2_ = GetEnemyAI(1);
        AI enemyAi3_ = GetEnemyAI(2);

        CharacterData myData1 = null;
        CharacterData myData2 = null;
        CharacterData myData3 = null;

        // Local character data comes from the guild deck only when the game mode is PvP and the
        // pvpMode is Guild or Guild_3vs1. Otherwise it comes from the friend manager's local data.
        if (SharedData.GetGameMode() == GameMode.PvP && (SharedData.pvpMode == PVP_Mode.Guild ||
            SharedData.pvpMode == PVP_Mode.Guild_3vs1))
        {
            if (null != ai1_)
            {
                myData1 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai1_.csn);
            }

            if (null != ai2_)
            {
                myData2 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai2_.csn);
            }

            if (null != ai3_)
            {
                myData3 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai3_.csn);
            }
        }
        else
        {
            if (null != ai1_)
            {
                myData1 = FriendManager.instance.GetMyCharacterData(ai1_.csn);
            }

            if (null != ai2_)
            {
                myData2 = FriendManager.instance.GetMyCharacterData(ai2_.csn);
            }

            if (null != ai3_)
            {
                myData3 = FriendManager.instance.GetMyCharacterData(ai3_.csn);
            }
        }  
        
        CharacterData enemyData1 = null;
        CharacterData enemyData2 = null;
        CharacterData enemyData3 = null;
        
        // Full enemy data comes from the guild deck only in Guild mode. Guild_3vs1 resolves the
        // first enemy alone through SharedData.GetInGameEnemy, and every other mode uses the
        // friend manager.
        if (SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild)
        {
            if (null != enemyAi1_)
            {
                enemyData1 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi1_.csn);
            }

            if (null != enemyAi2_)
            {
                enemyData2 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi2_.csn);
            }

            if (null != enemyAi3_)
            {
                enemyData3 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi3_.csn);
            }
        }
        else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            if (null != enemyAi1_)
            {
                enemyData1 = SharedData.GetInGameEnemy(enemyAi1_.csn);
            }
        }
        else
        {
            if (null != enemyAi1_)
            {
                enemyData1 = FriendManager.instance.GetEnemyCharacterData(enemyAi1_.csn);
            }

            if (null != enemyAi2_)
            {
                enemyData2 = FriendManager.instance.GetEnemyCharacterData(enemyAi2_.csn);
            }

            if (null != enemyAi3_)
            {
                enemyData3 = FriendManager.instance.GetEnemyCharacterData(enemyAi3_.csn);
            }
        }

        // Six display ids: local slots 0 to 2, then enemy slots 3 to 5. A slot without
        // CharacterData keeps 0.
        int[] characterIDs = new int[6];

        if (myData1 != null)
        {
            // A positive skin index replaces the character id. For example, skinIdx 0 with
            // characterId 101 shows 101, and skinIdx 2005 shows 2005.
            characterIDs[0] = (myData1.skinIdx > 0) ? myData1.skinIdx : ai1_.characterId;
        }

        if (myData2 != null)
        {
            characterIDs[1] = (myData2.skinIdx > 0) ? myData2.skinIdx : ai2_.characterId;
        }

        if (myData3 != null)
        {
            characterIDs[2] = (myData3.skinIdx > 0) ? myData3.skinIdx : ai3_.characterId;
        }

        if (enemyData1 != null)
        {
            characterIDs[3] = (enemyData1.skinIdx > 0) ? enemyData1.skinIdx : enemyAi1_.characterId;
        }

        if (enemyData2 != null)
        {
            characterIDs[4] = (enemyData2.skinIdx > 0) ? enemyData2.skinIdx : enemyAi2_.characterId;
        }

        if (enemyData3 != null)
        {
            characterIDs[5] = (enemyData3.skinIdx > 0) ? enemyData3.skinIdx : enemyAi3_.characterId;
        }

        // Guild, PvP, Guild_3vs1 and the remaining non-occupation modes each get their own panel.
        // Guild_Occupation shows none of them and plays the success animation below instead.
        if (SharedData.pvpMode == PVP_Mode.Guild)
        {
            LevelUIManager.instance.ShowPVPRoundPanelForGuild(
                allyGuildLevel, allyGuildName, allyName, enemyGuildLevel, enemyGuildName, enemyName, 
                characterIDs[0], ai1_.strategyType, myData1.grade, myData1.enchant_lv,
                characterIDs[1], ai2_.strategyType, myData2.grade, myData2.enchant_lv,
                characterIDs[2], ai3_.strategyType, myData3.grade, myData3.enchant_lv,
                characterIDs[3], enemyAi1_.strategyType, enemyData1.grade, enemyData1.enchant_lv,
                characterIDs[4], enemyAi2_.strategyType, enemyData2.grade, enemyData2.enchant_lv,
                characterIDs[5], enemyAi3_.strategyType, enemyData3.grade, enemyData3.enchant_lv);
        }
        else if (SharedData.pvpMode == PVP_Mode.PvP)
        {
            LevelUIManager.instance.ShowNewPvPRoundPanel(
                profile, nick, allyGuildName, enemyProfile, enemyNick, enemyGuildName);
        }
        else if (SharedData.pvpMode != PVP_Mode.Guild_Occupation)
        {
            if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
            {
                LevelUIManager.instance.ShowPVPRoundPanelForGuild3vs1(
                    allyGuildLevel, allyGuildName, allyName, enemyGuildLevel, enemyGuildName, enemyName);
            }
            else
            {
                LevelUIManager.instance.ShowPVPRoundPanel(
                    profile, nick, allyGuildName, enemyProfile, enemyNick, enemyGuildName,
                    characterIDs[0], ai1_.strategyType, myData1.grade, myData1.enchant_lv,
                    characterIDs[1], ai2_.strategyType, myData2.grade, myData2.enchant_lv,
                    characterIDs[2], ai3_.strategyType, myData3.grade, myData3.enchant_lv,
                    characterIDs[3], enemyAi1_.strategyType, enemyData1.grade, enemyData1.enchant_lv,
                    characterIDs[4], enemyAi2_.strategyType, enemyData2.grade, enemyData2.enchant_lv,
                    characterIDs[5], enemyAi3_.strategyType, enemyData3.grade, enemyData3.enchant_lv);
            }
        }            

        LevelUIManager.instance.SetActivePvPBaseMainUI(false);
        LevelUIManager.instance.SetActivePvPRoundPanel(true);

        // For occupation, the "succ" animation is looked up among the children of the parent of
        // the first fighter on each side. A side with no first fighter is skipped.
        if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
        {
            yield return new WaitForSeconds(0.3f);

            if (ai1_ != null)
            {
                AnimationController aniCtrl = ai1_.transform.parent.gameObject.GetComponentInChildren<AnimationController>();

                if (aniCtrl != null)
                {
                    aniCtrl.Play("succ");
                }
            }

            if (enemyAi1_ != null)
            {
                AnimationController aniCtrlEnemy = enemyAi1_.transform.parent.gameObject.GetComponentInChildren<AnimationController>();

                if (aniCtrlEnemy != null)
                {
                    aniCtrlEnemy.Play("succ");
                }
            }

            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            yield return new WaitForSeconds(3.8f);
        }

        //LevelUIManager
        yield return new WaitForSeconds(0.2f);
        LevelUIManager.instance.SetActiveHUD(true);

        LevelUIManager.instance.SetActivePvPBaseMainUI(true);
        LevelUIManager.instance.SetActivePvPRoundPanel(false);

        LevelUIManager.instance.DestoryBuffIcon();

        // Passive icons are added per fighter with the list position as the slot, so icon slots
        // follow the current order of myAIList and enemyAIList.
        for (int i = 0; i < myAIList.Count; i++)
        {
            var ai = GetPvPAI(i);

            for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
            {
                LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                     ai.csn, skillIndex, i);
            }
        }

        for (int i = 0; i < enemyAIList.Count; i++)
        {
            var ai = GetEnemyAI(i);

            for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
            {
                LevelUIManager.instance.AddEnemyBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                    ai.csn, skillIndex, i);
            }
        }

        // Team buffs start, and update and control are enabled only after the icons exist. Update
        // does nothing before this point, so the battle clock has not started yet.
        TeamBuffManager.instance.OnStartGame();

        updateEnabled_ = true;
        controlEnabled_ = true;

        LevelUIManager.instance.SummonAnimationPlay();
    }

    /// <summary>
    /// Zooms the camera out onto the given AI's root transform and records it as the followed AI.
    /// When a camera exists, _ai must not be null because its transform is read.
    /// </summary>
    public override void SetCameraAI(AI _ai)
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.SetState(PVECamera.PVE_SETTING_TYPE.ZOOM_OUT, _ai.cachedRootTransform);
        }

        cameraAI_ = _ai;
    }

    /// <summary>
    /// Same find-or-create pattern as GetTargetSwitchCamera, using the occupation camera prefab.
    /// Every camera helper below calls it, so each call searches the scene for a PVECamera first.
    /// </summary>
    private PVECamera GetPlayerTargetCamera()
    {
        PVECamera cam = GameObject.FindObjectOfType(typeof(PVECamera)) as PVECamera;
        if (null == cam)
        {
            GameObject prefab = AssetBundleLoader.Load<GameObject>("etc/OccupyCamera.prefab");
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.transform.position += GetStartPointPosition();
            cam = go.GetComponent<PVECamera>();
        }
        return cam;
    }


    //--------------------------------------//
    //------------ Public methods -----------//
    //--------------------------------------//

    public override List<AI> GetPvPAIList()
    {
        return myAIList;
    }

    public override List<AI> GetPlayerAIList()
    {
        return myAIList;
    }

    public override List<AI> GetEnemyAIList()
    {
        return enemyAIList;
    }

    /// <summary>
    /// Out-of-range indexes, including negative ones, return null instead of throwing, which lets
    /// callers probe fixed slots 0 to 2.
    /// </summary>
    public override AI GetPvPAI(int index)
    {
        if (0 <= index && index < myAIList.Count)
        {
            return myAIList[index];
        }
        return null;
    }

    public override AI GetEnemyAI(int index)
    {
        if (0 <= index && index < enemyAIList.Count)
        {
            return enemyAIList[index];
        }
        return null;
    }

    /// <summary>
    /// The summoned AI wins over a local match with the same csn, and the enemy list is searched
    /// only when nothing was found on the local side. For example, a csn matching both a local
    /// fighter and _summonAI returns _summonAI.
    /// </summary>
    public override AI GetAI(long csn)
    {
        AI result = myAIList.Find((AI ai) =>
        {
            return ai.csn == csn;
        });

        if (null != _summonAI)
        {
            if (_summonAI.csn == csn)
            {
                result = _summonAI;
            }
        }

        if (null == result)
        {
            result = enemyAIList.Find((AI ai) =>
            {
                return ai.csn == csn;
            });
        }

        return result;
    }

    /// <summary>
    /// Every local AI goes into _myAIList_All, but only those with an active root join myAIList.
    /// The inactive ones form the bench that TagCharacter and SummonCharacter pull from.
    /// </summary>
    public override void AddMyPvPAI(AI _ai)
    {
        _myAIList_All.Add(_ai);
        if (_ai.cachedRootGameObject.activeInHierarchy == true)           
        {
            myAIList.Add(_ai);
        }
    }

    /// <summary>
    /// An enemy with an inactive root is not stored anywhere.
    /// </summary>
    public override void AddEnemyPvPAI(AI _ai)
    {
        if (_ai.cachedRootGameObject.activeInHierarchy == true)
        {
            enemyAIList.Add(_ai);
        }
    }

    public override List<AI> GetPvPPetAIList()
    {
        return myPetAIList;
    }

    public override List<AI> GetEnemyAIPetList()
    {
        return enemyPetAIList;
    }

    public override void AddMyPvPPetAI(AI _ai)
    {
        myPetAIList.Add(_ai);
    }

    public override void AddEnemyPvPPetAI(AI _ai)
    {
        enemyPetAIList.Add(_ai);
    }

    public override ResultPvP GetResultPvP()
    {
        return _reusltPvP;
    }

    public override bool IsUpdateEnabled()
    {
        return updateEnabled_;
    }

    /// <summary>
    /// Plays the success animation on the parent object of each living fighter of the winning side:
    /// the local team on Win and the enemy team on Lose. Draw or any other result plays none. When
    /// recording, the log recorder is ended at the same time.
    /// </summary>
    private void PlayWinAnimation()
    {
        if (false == _hasPlayed)
        {
            _hasPlayed = true;
        }
        else
        {
            return;
        }

        List<AI> target = null;
        if (GetResultPvP() == ResultPvP.Win)
        {
            target = myAIList;
        }
        else if (GetResultPvP() == ResultPvP.Lose)
        {
            target = enemyAIList;
        }

        if (null != target)
        {
            foreach (AI ai in target)
            {
                if (ai.IsDead() == false)
                {
                    PlaySuccessAnimation(ai.transform.parent.gameObject);
                }
            }
        }

        if (SharedData.recordMode == RecordMode.Record)
        {
            PvPLogRecorder.End();
        }
    }

    /// <summary>
    /// Packs one snapshot into six-entry arrays, with local fighters at 0 to 2 and enemies at 3 to
    /// 5. Parent transforms supply position and rotation. A fighter without a target gets 9 in its
    /// target slot instead of a pvpIndex.
    /// </summary>
    public override void SaveAllInfo()
    {
        var posArray = new Vector3[6];
        var rotArray = new Quaternion[6];
        var targetIdxArray = new int[6];

        for (int i = 0; i < myAIList.Count; ++i)
        {
            var ai = myAIList[i];
            posArray[i] = ai.transform.parent.position;
            rotArray[i] = ai.transform.parent.rotation;

            if (ai._targetAI == null)
            {
                targetIdxArray[i] = 9;
            }
            else
            {
                targetIdxArray[i] = ai._targetAI.pvpIndex;
            }
        }

        for (int i = 0; i < enemyAIList.Count; ++i)
        {
            var ai = enemyAIList[i];
            posArray[i + 3] = ai.transform.parent.position;
            rotArray[i + 3] = ai.transform.parent.rotation;

            if (ai._targetAI == null)
            {
                targetIdxArray[i + 3] = 9;
            }
            else
            {
                targetIdxArray[i + 3] = ai._targetAI.pvpIndex;
            }
        }

        PvPLogRecorder.SavePvPPosition(ElapsedPlayTime, posArray, rotArray, targetIdxArray);
    }

    /// <summary>
    /// Puts transformAI in place of the first occurrence of sourceAI in myTeamList. Each living
    /// enemy whose target was sourceAI's root is pointed at the replacement's root, so nothing
    /// keeps attacking the deactivated body. Null AIs or null lists make it do nothing.
    /// </summary>
    private void SwitchCharacterAI(AI sourceAI, AI transformAI, List<AI> myTeamList, List<AI> enemyTemaList)
    {
        if (null == sourceAI || null == transformAI)
        {
            return;
        }

        if (null == myTeamList || null == enemyTemaList)
        {
            return;
        }

        for (int i = 0; i < myTeamList.Count; ++i)
        {
            if (myTeamList[i] == sourceAI)
            {
                myTeamList[i] = transformAI;
                break;
            }
        }

        for (int i = 0; i < enemyTemaList.Count; ++i)
        {
            var targetAI = enemyTemaList[i];

            if (null != targetAI && false == targetAI.IsDead())
            {
                if (targetAI.targetObject == sourceAI.cachedRootGameObject)
                {
                    targetAI.SetTargetObject(transformAI.cachedRootGameObject);
                }
            }
        }
    }

    /// <summary>
    /// Resets the friend manager's enemy data when the game ends.
    /// </summary>
    protected override void OnEndGame()
    {
        FriendManager.instance.enemyData.Restart();
    }

    
    /// <summary>
    /// Nothing runs until the intro has enabled update, and nothing runs during a fade. Those
    /// frames do not move _timeStamp, so their real time is subtracted on the next frame that
    /// passes both checks.
    /// </summary>
    protected override void Update()
    {   
        if (false == updateEnabled_)
        {
            return;
        }

        if (LevelUIManager.IsFading())
        {
            return;
        }
        
        //시작 패킷
        if( false == _isBattleStart )
        {
            // BattleStart is sent once per defending team. Taking the timestamp here makes the
            // first clock step measure from this frame.
            _isBattleStart = true;

            Monster.TManager<GuildOccupyClient>.Instance.SendBattleStart();
            _timeStamp = Time.realtimeSinceStartup;
        }

        //기준시간
        if( false == isGameOver_ )
        {
            float currTimeStamp = Time.realtimeSinceStartup;
            //21.01.07 수정
            endTimer -= (currTimeStamp - _timeStamp);                   
            // Real-time steps ignore Time.timeScale. For example, with _timeStamp 100.0, now at
            // 100.5 and endTimer 60, the clock becomes 59.5 and the reference moves to 100.5. The
            // clock freezes once isGameOver_ is set.
            _timeStamp = currTimeStamp;
        }

        // The UI gets the clock every frame, even after game over, and the camera description is
        // hidden on every frame while fewer than 28 seconds remain.
        LevelUIManager.instance.SetTimer(endTimer);
        if (endTimer < 28)
        {
           LevelUIManager.instance.SetCameraDesc(false);
        }        
        
        //죽음 체크
        //21.01.07 수정
        int DEAD_MAX_COUNT = 3;
        // Three total local deaths, or a clock at zero or below, count as a loss. The server is
        // told through SendDead and the result goes through LevelManager.instance, guarded by
        // _sendMyResultPacket.
        if (totalMyDeadCount >= DEAD_MAX_COUNT || endTimer <= 0.0f )
        {
            if (false == _sendMyResultPacket)
            {
                _sendMyResultPacket = true;
                Monster.TManager<GuildOccupyClient>.Instance.SendDead();
                LevelManager.instance.GuildOccupyPvPResult(ResultPvP.Lose);
            }
        }

        // Play time advances only while control is enabled, so pauses during team changes are not
        // counted.
        if (isControlEnabled())
        {
            UpdatePlayTime();
        }
    }
    

    /// <summary>
    /// Starts from the full maximum and subtracts an ability value. For example, a maximum of 90
    /// and a parameter of 10 leave 80 seconds.
    /// </summary>
    void ResetTimer()
    {
        endTimer = CommonConst.GUILD_OCCUPY_MAX_TIME;

        endTimer -= SharedData.GetGuildOccAbilityParam(E_MB_ABILITY_TYPE.eMBA_DEF_BATTLETIME, true);
    }

    /// <summary>
    /// Sets the loading state, fades in and hides the HUD before the level's lights are turned off
    /// and the audio listener and background music start. The remaining steps compute player
    /// counts, reset the clock, fill the HP gauge and set the round and total-round labels.
    /// </summary>
    private void InitPvpMode()
    {

        SetPVPState(E_PVP_STATE.ePS_GAME_LOADING);

        //LevelUIManager
        LevelUIManager.instance.FadeIn();
        LevelUIManager.instance.SetActiveHUD(false);
        LevelUIManager.instance.SetActivePvPBaseMainUI(false);

        // 라이트 베이크에 묶이지 않는 요소(서포트 몬스터) 들이 있어서
        // 라이트를 끔.
        DisableLights();

        AttachAudioListener(true);

        PlayBGM();

        int myDeckCount = 0;
        int enemyDeckCount = 0;

        _myPlayerCount    = (SharedData.GetMyPvPSlotList().Count - 2);
        _enemyPlayerCount = (SharedData.GetEnemyPvPSlotList().Count);

        ResetTimer();

        if (myDeckCount != enemyDeckCount)
        {
            Debug.LogError("Diff Deck Count My :" + myDeckCount + ", Enemy : " + enemyDeckCount);
        }
   
        // Runs before IntegratedGauge.Init and uses the enemies already added, so enemy fighters
        // must be registered before this point.
        ComputeIntegrateHP();

        IntegratedGauge.instance.Init();

        GuildOccupyAttackInfo.instance.Init(); 

        // The current round label is the defender index, and the total is the number of enemy
        // slots.
        LevelUIManager.instance.SetGuildOccupyRound(SharedData.currDefenderIndex);
        LevelUIManager.instance.SetTotalRound(SharedData.GetEnemyPvPSlotList().Count);
    }

    // 변신캐릭터
    // 소환석 2용
    public override void TransformPlayer(AI sourceAI, string transformAniName)
    {
        // Swaps sourceAI for its prepared transformAI body. The swap carries over position,
        // rotation, buffs and passive timers, gives the new body full HP, puts it in the team
        // list, retargets enemies, updates the HUD and camera, and plays the animation. If there
        // is no transform body, only the skill reset and the audio listener toggle happen.
        if (null == sourceAI)
        {
            return;
        }

        // Skills are reset and the audio listener detached before any change, and the listener is
        // reattached after the swap.
        sourceAI._skillManager.ResetSkill();
               
        long enableTransformCsn = sourceAI.csn;

        LevelManager.instance.AttachAudioListener(false);

        GameObject nextTransformObject = null;

        if (null != sourceAI.transformAI)
        {
            nextTransformObject = sourceAI.transformAI.cachedRootGameObject;
        }

        if (null != nextTransformObject)
        {
            if (sourceAI._buffManager.IsExist(BuffType.Polymorph) == true)
            {
                sourceAI.EndPolymorph();
            }

            if (sourceAI._buffManager.IsExist(BuffType.ScaleUp) == true)
            {
                sourceAI.ResetScaleUp(0);
            }

            if (sourceAI._buffManager.IsExist(BuffType.ScaleDown) == true)
            {
                sourceAI.ResetScaleDown(0);
            }

            if (sourceAI._buffManager.IsExist(BuffType.thunderbolt) == true)
            {
                sourceAI.ResetScaleDown(0);
            }

            // The source is hidden before the transform body is shown, so only one of the two
            // bodies is active at a time.
            sourceAI.cachedRootGameObject.SetActive(false);

            Vector3 pos = sourceAI.GetPosition();
            var trasnformedAI = nextTransformObject.GetComponent<Unit>().AI;
            trasnformedAI.EnforceIdleState();

            nextTransformObject.SetActive(true);
            // The transform body always starts at its own maximum HP, whatever HP the source had.
            // The HP bar at the end shows the old body's HP as the previous value.
            trasnformedAI.status.hp = trasnformedAI.status.maxhp;
            // The transform body is warped after its object is activated, so its navigation agent
            // lands on the source's position from before it was hidden.
            trasnformedAI._navAgent.Warp(pos);
            trasnformedAI.cachedRootTransform.rotation = sourceAI.GetRotation();
            Trsnform_Ghastly(trasnformedAI);

            // Change duration 이 사라질 때에
            // 원래 캐릭터의 statusAdaptor.ResetCache가 호출된다.
            var buffList = new List<BuffData>();
            // All buffs are copied off the source before it is cleared, so they move to the new
            // body instead of being duplicated on both.
            sourceAI._buffManager.GetBuffList(ref buffList);
            sourceAI._buffManager.ClearAllBuff(false);

            // mp등을 고려하여 정렬
            buffList.Sort(delegate(BuffData x1, BuffData x2)
            {
                // Returning 1 places x1 after x2, so every other buff sorts after Transform_Ready
                // and Transform_State. For example, [ScaleUp, Transform_State, Polymorph,
                // Transform_Ready] puts both transform buffs ahead of ScaleUp and Polymorph before
                // they are added.
                if ((x1.type != BuffType.Transform_Ready && x1.type != BuffType.Transform_State) &&
                   (x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State))
                {
                    return 1;
                }

                if ((x2.type != BuffType.Transform_Ready && x2.type != BuffType.Transform_State) &&
                   (x1.type == BuffType.Transform_Ready || x1.type == BuffType.Transform_State))
                {
                    return -1;
                }

                return 0;
            });

            // Transform_State 버프가 Transform_Ready 보다 먼저 들어가는 경우가 생김.
            // 그렇게 되면 Transform_State에서 설정해준 mp값이 무시됨.
            trasnformedAI._buffManager.AddBuff(buffList.ToArray(), true, false);
            // Team buffs are checked on the new body only after the moved buffs are in place.
            TeamBuffManager.instance.CheckTeamBuff(trasnformedAI);

            // Passive timers are copied from the source so running passives continue, and then
            // cooldowns are reset for the new body's csn.
            trasnformedAI._skillManager.SyncPassiveTimeTable(sourceAI._skillManager.passiveTimeTable);
            trasnformedAI._skillManager.ResetSkillCoolTime(true, trasnformedAI.csn);

            if (sourceAI.IsEnemy() == true)
            {
                // HUD slots are taken from the source's pvpIndex. The character data is looked up
                // by the source's csn, saved before the swap.
                int searchCount = sourceAI.pvpIndex;


                SwitchCharacterAI(sourceAI, trasnformedAI, enemyAIList, myAIList);

                CharacterData data = FriendManager.instance.GetEnemyCharacterData(enableTransformCsn);

                HUDManager.instance.SetCharacterSkillIcon(trasnformedAI.characterId, trasnformedAI.csn, data, isEnemy:true, index: searchCount);
                // Enemy beyond-effect slots are pvpIndex minus 3. For example, pvpIndex 4 lights
                // enemy slot 1.
                HUDManager.instance.SetEnemyBeyondEffect(isOn: true, index: searchCount - 3);
                HUDManager.instance.ResetEnemyCooltime(index: searchCount);
            }
            else
            {
                int searchCount = sourceAI.pvpIndex;

                SwitchCharacterAI(sourceAI, trasnformedAI, myAIList, enemyAIList);

                CharacterData data = FriendManager.instance.GetMyCharacterData(enableTransformCsn);

                HUDManager.instance.SetCharacterSkillIcon(trasnformedAI.characterId, trasnformedAI.csn, data, isEnemy: false, index: searchCount);
                // A local pvpIndex of 3 or more maps to beyond-effect slot 5, and lower values are
                // used directly. For example, 1 stays 1 and 4 becomes 5.
                int idx = (searchCount >= 3) ? 5 : searchCount;
                HUDManager.instance.SetBeyondEffect(isOn: true, index: idx);
                HUDManager.instance.ResetPvpCooltime(index: searchCount);
            }

            // The camera moves to the new body only if it was following the source. Otherwise the
            // current camera target stays.
            if (cameraAI_ == sourceAI)
            {
                SetCameraAI(trasnformedAI);
            }
            // 변신해지시에는 무조건 중독을 없애기가 문제가 된다.
            if (trasnformedAI._buffManager.IsExistPetrification() == false)
            {
                // The petrification clear is called only when the new body has no petrification.
                trasnformedAI._buffManager.ClearPertification(null);
            }

            LevelManager.instance.AttachAudioListener(true);

            if (null != trasnformedAI)
            {
                // The transform animation plays first, then "wait" is queued if the controller has
                // it, otherwise "idle".
                trasnformedAI._aniCtrl.Play(transformAniName);
                if (trasnformedAI._aniCtrl.IsExist("wait"))
                {
                    trasnformedAI._aniCtrl.PlayQueued("wait");
                }
                else
                {
                    trasnformedAI._aniCtrl.PlayQueued("idle");
                }
            }

            // HP Bar
            if (null != trasnformedAI.hpBar)
            {
                // The previous HP comes from previousAI, the body being left, so the bar can show
                // the change to the new body's full HP.
                trasnformedAI.hpBar.SetPreviousHP(trasnformedAI.previousAI.status.hp, trasnformedAI.previousAI.status.maxhp);
                trasnformedAI.hpBar.SetHP(trasnformedAI.status.hp, trasnformedAI.status.maxhp);
            }
        }
    }

    /// <summary>
    /// Reverse of TransformPlayer. It hides the transform body, shows previousAI at the same
    /// position and rotation, and removes the csn from SharedData's transform set. The
    /// transform-state buffs are dropped and all other buffs and passive timers move back. The same
    /// list, targeting, HUD and camera updates follow, and bSound controls the summon sound.
    /// </summary>
    public override void RestoreTransformPlayer(AI transformAI, bool bSound = true)
    {
        if (null == transformAI)
        {
            return;
        }

        transformAI._skillManager.ResetSkill();

        long enableTransformCsn = transformAI.csn;

        LevelManager.instance.AttachAudioListener(false);

        GameObject nextTransformObject = null;

        if (null != transformAI.previousAI)
        {
            nextTransformObject = transformAI.previousAI.cachedRootGameObject;
        }

        if (null != nextTransformObject)
        {
            if (transformAI._buffManager.IsExist(BuffType.Polymorph) == true)
            {
                transformAI.EndPolymorph();
            }

            if (transformAI._buffManager.IsExist(BuffType.ScaleUp) == true)
            {
                transformAI.ResetScaleUp(0);
            }

            if (transformAI._buffManager.IsExist(BuffType.ScaleDown) == true)
            {
                transformAI.ResetScaleDown(0);
            }

            if (transformAI._buffManager.IsExist(BuffType.thunderbolt) == true)
            {
                transformAI.ResetScaleDown(0);
            }

            // The original body is shown before its position is copied from the transform body,
            // which is still readable while hidden.
            transformAI.cachedRootGameObject.SetActive(false);
            nextTransformObject.SetActive(true);

            transformAI.EnforceIdleState();

            Vector3 pos = transformAI.GetPosition();
            var previousAI = nextTransformObject.GetComponent<Unit>().AI;
            previousAI._navAgent.Warp(pos);
            SharedData.RemoveEnableTransformCsn(enableTransformCsn);

            previousAI.cachedRootTransform.rotation = transformAI.GetRotation();

            var transformStateBuff = transformAI._buffManager.GetBuffData(BuffType.Transform_State);

            if (null != transformStateBuff)
            {
                // The buff icon is turned off only when the Transform_State buff came from passive
                // skill 0 and that skill exists on the original body.
                if (transformStateBuff.skillIndex == 0)
                {
                    PassiveSkillData skillData = previousAI._skillManager.GetPassiveSkillData(transformStateBuff.skillIndex);
                    if (skillData != null)
                    {
                        LevelUIManager.instance.OffBuffIcon(skillData, previousAI.csn, transformStateBuff.skillIndex);
                    }
                }
            }

            // Both transform buffs are removed from the table before the remaining buffs are
            // copied, so they do not move back to the original body.
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);

            // Change duration 이 사라질 때에
            // 변신캐릭터의 statusAdaptor.ResetCache가 호출된다.
            var buffList = new List<BuffData>();
            transformAI._buffManager.GetBuffList(ref buffList);
            transformAI._buffManager.ClearAllBuff(false);

            // Buffs left on the transform body, such as ScaleUp or Polymorph if they survived the
            // resets above, are added back to the original body.
            previousAI._buffManager.AddBuff(buffList.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(previousAI);

            previousAI._skillManager.SyncPassiveTimeTable(transformAI._skillManager.passiveTimeTable);
            previousAI._skillManager.ResetSkillCoolTime(true, previousAI.csn);

            if (previousAI.IsEnemy() == true)
            {
                int searchCount = transformAI.pvpIndex;

                SwitchCharacterAI(transformAI, previousAI, enemyAIList, myAIList);

                CharacterData data = FriendManager.instance.GetEnemyCharacterData(enableTransformCsn);

                HUDManager.instance.SetCharacterSkillIcon(previousAI.characterId, previousAI.csn, data, isEnemy: true, index: searchCount);
                // Both sides turn the beyond effect off. The local side uses pvpIndex directly,
                // while TransformPlayer maps indexes of 3 and above to 5 when turning it on.
                HUDManager.instance.SetEnemyBeyondEffect(isOn: false, index: searchCount - 3);
                HUDManager.instance.ResetEnemyCooltime(index: searchCount);
            }
            else
            {
                int searchCount = transformAI.pvpIndex;

                SwitchCharacterAI(transformAI, previousAI, myAIList, enemyAIList);

                CharacterData data = FriendManager.instance.GetMyCharacterData(enableTransformCsn);

                HUDManager.instance.SetCharacterSkillIcon(previousAI.characterId, previousAI.csn, data, isEnemy: false, index: searchCount);
                HUDManager.instance.SetBeyondEffect(isOn: false, index: searchCount);
                HUDManager.instance.ResetPvpCooltime(index: searchCount);
            }

            if (cameraAI_ == transformAI)
            {
                SetCameraAI(previousAI);
            }

            // The "transform_end" effect signal is sent to the restored body before the audio
            // listener is reattached.
            previousAI._aniCtrl.SendEffectSignal("transform_end");

            LevelManager.instance.AttachAudioListener(true);

            if (bSound)
            {
                AudioManager.PlaySFX("summon_friend");
            }
        }

    }

    #region 플레이어선택_전략요소
    /// <summary>
    /// Swaps a fielded player with a bench player. a_mainIndex is a position in myAIList and
    /// _myAIList_All, and a_subIndex counts bench entries starting at _myAIList_All index 3.
    /// </summary>
    public override void TagCharacter(int a_mainIndex, int a_subIndex)
    {
        // Bench players sit after the first three entries. For example, a_mainIndex 1 and
        // a_subIndex 0 swap _myAIList_All[3] with [1], and myAIList[1] becomes the bench player.
        int pivot = a_subIndex + 3;
        int target = a_mainIndex;

        AI pviotAI = _myAIList_All[pivot];
        AI targetAI = _myAIList_All[target];

        // The outgoing player's target is cleared, and a transformed outgoing player is restored
        // to its original body before being hidden.
        _myAIList_All[target].SetTargetObject(null);

        if (targetAI.IsTransform == true)
        {
            LevelManager.instance.RestoreTransformPlayer(targetAI.transformAI, true);
        }

        _myAIList_All[pivot].cachedRootGameObject.SetActive(true);
        _myAIList_All[target].cachedRootGameObject.SetActive(false);
        // Swap works in place and returns the same list, so this assignment keeps the same list
        // object.
        _myAIList_All = Swap(_myAIList_All, pivot, target);

        //enemay는
        for (int i = 0; i < enemyAIList.Count; ++i)
        {
            var targetAI2 = enemyAIList[i];

            // Enemies aiming at the outgoing player's root lose their target, so they can pick a
            // new one.
            if (null != targetAI2 && targetAI.cachedRootGameObject == targetAI2.targetObject)
            {
                targetAI2.SetTargetObject(null);
            }
        }

        //나는 myAiSkillPage에서 한다.
        myAIList[a_mainIndex] = pviotAI;
        Debug.LogError("TagCharacter");
    }


    /// <summary>
    /// Swaps two entries in place and returns the list it was given. Indexes out of range throw.
    /// </summary>
    public List<T> Swap<T>(List<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
        return list;
    }

    /// <summary>
    /// Brings bench player sourceIndex + 3 onto the field as a timed summon. It appends the player
    /// to myAIList, registers it as the summon AI, gives allies its leader skills when eligible,
    /// aims the striker camera, adds icons in slot 5, and starts the rebuild coroutine and the
    /// timer coroutine that ends the summon.
    /// </summary>
    public override void SummonCharacter(int sourceIndex)
    {
        LevelUIManager.instance.SummonAnimationPlay();

        int pivot = sourceIndex + 3;
        var tagetAI = _myAIList_All[pivot];

        _myAIList_All[pivot].cachedRootGameObject.SetActive(true);
        // Appended at the end, so with three fighters already in myAIList the summon sits at index
        // 3. FindCamTarget(4) below resolves to that index.
        myAIList.Add(tagetAI);

        tagetAI.SetCounterType(1);
        if (null != tagetAI.transformAI)
        {
            tagetAI.transformAI.SetCounterType(1);
        }

        // The summon must be registered before SettingLeaderSkill, which reads _summonAI.
        SetSummonAI(tagetAI);

        // true means leader skills were added to the allies, which tells SettingSkills to rebuild
        // the local buff icons.
        bool reSetting = SettingLeaderSkill();
        SetStrikerCam(FindCamTarget(4));

        HUDManager.instance.SummonChatacterCoolTime();
        //UI 추가
        for (int i = 0; i < tagetAI._skillManager.PassiveSkillList.Count; ++i)
        {
            // Summon passive icons use fixed slot 5 rather than the list position.
            LevelUIManager.instance.AddBuffIconPvp(tagetAI._skillManager.PassiveSkillList[i],
                                                    tagetAI.csn, i, 5);
        }

        StartCoroutine(SettingSkills(pivot, reSetting));
        // Started by name, so it can be stopped by name through StopCoroutine.
        StartCoroutine("OnSummonTimeUpdate");

        AudioManager.PlaySFX("guild_striker");

        //미션 완료
        if( Monster.TManager<GuildOccupyClient>.IsCreate() )
        {
            // Reports the striker-use mission only when the occupation client already exists.
            Monster.TManager<GuildOccupyClient>.Instance.RequestMissionList(GuildOccupyMissionType.USE_STRIKER);
        }
    }

    /// <summary>
    /// Maps a portrait-style index to a living fighter's transform. Values 5 and up address
    /// enemyAIList at a_index - 5, and lower values address myAIList at a_index - 1. For example, 4
    /// gives myAIList[3] and 6 gives enemyAIList[1]. Dead or missing fighters give null.
    /// </summary>
    Transform FindCamTarget(int a_index)
    {
        bool isEnemy = (a_index >= 5 ? true : false);
        int index = (isEnemy ? a_index - 5 : a_index - 1);
        List<AI> target = (isEnemy ? enemyAIList : myAIList);
        if (target.Count > index)
        {
            var ai = target[index];
            if (ai != null && !ai.IsDead())
            {
                return ai.cachedRootTransform;
            }
        }
        return null;
    }

    /// <summary>
    /// With a_reset true, it rebuilds every local passive icon and then sets each icon's state from
    /// the skill manager's timers, passing whether the fighter is dead. With false it does nothing.
    /// </summary>
    void RefreshBuffIcon(bool a_reset)
    {
        if (a_reset)
        {
            LevelUIManager.instance.DestroyBuffIcon_My();
            for (int i = 0; i < myAIList.Count; i++)
            {
                var ai = GetPvPAI(i);
                bool isDead = ai.IsDead();
                for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
                {
                    LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                            ai.csn, skillIndex, i);
                    LevelUIManager.instance.SetBuffIcon(ai._skillManager.PassiveSkillList[skillIndex], ai.csn, skillIndex, ai._skillManager.passiveTimeTable, false, isDead);
                }
            }
        }
    }

    /// <summary>
    /// Applies only when the summon has leader skills and its character data maxLevel reaches the
    /// immortal unlock constant. Each non-null local fighter, along with its transform and shadow
    /// bodies when present, gets the summon's leader skill list and sets up its skills. Returns
    /// whether any of this happened.
    /// </summary>
    bool SettingLeaderSkill()
    {
        if (_summonAI._skillManager.LeaderSkillList.Count > 0 && _summonAI.GetCharacterData().maxLevel >= CommonConst.IMMORTAL_CHARACTER_LEADERSKILL_UNLOCK)
        {
            //AI리스트
            var aiList = myAIList;
            for (int i = 0, size = aiList.Count; i < size; ++i)
            {
                var ai = aiList[i];
                if (ai != null)
                {
                    var addLeaderSkill = _summonAI._skillManager.LeaderSkillList;
                    for (int skillIdx = 0; skillIdx < addLeaderSkill.Count; ++skillIdx)
                    {
                        var skill = addLeaderSkill[skillIdx];
                        // The durations written into the shared skill entries depend only on
                        // whether the receiving fighter is an enemy, so they are set to the summon
                        // time value before each fighter receives them.
                        skill.buffData.time = SharedData.GetGuildOccSummonTime(ai.IsEnemy());
                        skill.buffData2.time = SharedData.GetGuildOccSummonTime(ai.IsEnemy());
                    }

                    ai.AddLeaderSkill(addLeaderSkill);
                    ai.SettingSkills();

                    if(ai.transformAI != null)
                    {
                        ai.transformAI.AddLeaderSkill(_summonAI._skillManager.LeaderSkillList);
                        ai.transformAI.SettingSkills();
                    }

                    if( ai.shadowAI != null )
                    {
                        ai.shadowAI.AddLeaderSkill(_summonAI._skillManager.LeaderSkillList);
                        ai.shadowAI.SettingSkills();
                    }
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rebuilds icons at once, then waits one frame before setting up the summon's skills. Its
    /// transform and shadow bodies are included when present, and the summon HUD is reset for the
    /// bench index.
    /// </summary>
    IEnumerator SettingSkills(int a_targetIndex, bool a_reset)
    {
        RefreshBuffIcon(a_reset);
        yield return null;

        GetSummonAI().SettingSkills();
        if (null != GetSummonAI().transformAI)
        {
            GetSummonAI().transformAI.SettingSkills();
        }

        if( null != GetSummonAI().shadowAI )
        {
            GetSummonAI().shadowAI.SettingSkills();
        }
        HUDManager.instance.ResetGuildOccupySummonHUD((short)a_targetIndex);
    }

    /// <summary>
    /// After the summon time has passed, the occupation summon object is notified and, if a summon
    /// AI is still set, it is taken off the field. Leader skills are removed from all local
    /// fighters only when the summon's character class is IMMORTAL, and the local icons are rebuilt
    /// afterwards.
    /// </summary>
    IEnumerator OnSummonTimeUpdate()
    {
        yield return new WaitForSeconds(SharedData.GetGuildOccSummonTime(false));

        if( null != GuildOccupySummon.instance )
        {
            GuildOccupySummon.instance.Summon();
        }
    
        if (null != GetSummonAI())
        {
            // The camera returns to the centroid view only if it was following the summon, so a
            // camera following another fighter is left alone.
            if (IsCameraTarget(GetSummonAI()))
            {
                SetCamCenter();
            }

            EndSummonAI();
            //전설 체크
            if (CharacterDataManager.GetCharacterData(GetSummonAI().characterId).characterClass == CHARACTER_CLASS.IMMORTAL)
            {
                RemoveLeaderSkill();
            }

            RefreshBuffIcon(true);
        }


    }

    /// <summary>
    /// Ends whichever body is active: the summon's own root, or its transform body, in which case
    /// the summon's shadow timer is also set to 0. The summon is then removed from myAIList, while
    /// _summonAI itself stays set.
    /// </summary>
    void EndSummonAI()
    {
        if (null == _summonAI)
        {
            return;
        }

        if (_summonAI.cachedRootGameObject.activeInHierarchy)
        {
            _summonAI.OnShadowEnd();
        }
        else if ((null != _summonAI.transformAI) && _summonAI.transformAI.cachedRootGameObject.activeInHierarchy)
        {
            _summonAI.transformAI.OnShadowEnd();
            _summonAI.ShadowTimer.remainTime = 0;

        }

        if(myAIList.Contains(_summonAI))
        {
            myAIList.Remove(_summonAI);
        }
    }

    /// <summary>
    /// Removes leader skills from each non-null local fighter and from its transform and shadow
    /// bodies.
    /// </summary>
    void RemoveLeaderSkill()
    {     
        //AI리스트
        var aiList = myAIList;
        for (int i = 0, size = aiList.Count;i < size; ++i )
        {
            var ai = aiList[i];
            if (null != ai)
            {
                ai.RemoveLeaderSkill();
                if (null != ai.transformAI)
                {
                    ai.transformAI.RemoveLeaderSkill();
                }

                if (ai.shadowAI != null)
                {
                    ai.shadowAI.RemoveLeaderSkill();
                }
            }
        }       
    }
    #endregion

     #region 공성전용 타겟팅
    /// <summary>
    /// A click on a living enemy gives each living local fighter the target returned by its
    /// FindTargetBySelectAI for that enemy, which may differ from the clicked enemy's object. Dead
    /// or missing enemies change nothing.
    /// </summary>
    public override void ClickEnemyTargeting(int index)
    {
        AI enemyAI = GetEnemyAI(index);

        if (null == enemyAI)
        {
            //공성전은 항상 들어오기때문에 값이 없을경우 리턴해준다.
            return;
        }

        if (enemyAI.IsDead() == false)
        {
            for (int i = 0; i < myAIList.Count; ++i)
            {
                AI myAI = myAIList[i];
                if (null != myAI)
                {
                    if (myAI.IsDead() == false)
                    {
                        GameObject targetFindOut = myAI.FindTargetBySelectAI(enemyAI);

                        myAI.SetTargetObject(targetFindOut);  //자신에게 선택된 값이 아닌 타겟값을 셋팅한다.
                    }
                }
            }
        }
    }

    #endregion

    public override List<AI> GetMyAIList_All()
    {
        return _myAIList_All;
    }

    #region 21.01.06_수정사항
    /// <summary>
    /// Raises both the current and total local death counters. Update ends the battle when the
    /// total reaches 3.
    /// </summary>
    public override void AddPvPDeadCount()
    {
        //죽음 체크
        myDeadCount++;
        totalMyDeadCount++;
    }

    public override void AddEnemyDeadCount()
    {
        enemyDeadCount++;
        totalEnemyDeadCount++;
    }

    /// <summary>
    /// Runs only while a team change is loading. It restarts the enemy HUD animation at index 2,
    /// rebuilds the enemy passive icons for slots 0 to 2 and clears _isEnemyLoading, which ends the
    /// polling in OnUpdateChangeTeam.
    /// </summary>
    void _processTeamChangeUI()
    {
        if (_isEnemyLoading)
        {
            LevelUIManager.instance.pvpHUDAnimation[2].Stop();
            LevelUIManager.instance.pvpHUDAnimation[2].Play();

            LevelUIManager.instance.DestroyBuffIcon_Enemy();
            // Checks up to three enemies. GetEnemyAI returns null past the end of the list.
            for (int i = 0; i < 3; i++)
            {
                var ai = GetEnemyAI(i);
                if (null == ai)
                {
                    continue;
                }

                for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
                {
                    LevelUIManager.instance.AddEnemyBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                         ai.csn, skillIndex, i);
                }
            }

            _isEnemyLoading = false;

        }
    }

    /// <summary>
    /// Offline, the gauge maximum is the tile HP plus the sum of the enemies' maxhp. For example, a
    /// tile HP of 5000 and enemies with 1000, 1200 and 800 give a full gauge of 8000. The offline
    /// server also gets the enemy slot count divided by 3, so 9 slots give 3. Online, the gauge
    /// uses the HP values stored in SharedData.
    /// </summary>
    void ComputeIntegrateHP()
    {
        if( false == Monster.TManager<GuildOccupyClient>.Instance.IsConnect() )
        {

            //EnenmyHp
            long enemyHP = 0;
            for (int i = 0; i < enemyAIList.Count; ++i)
            {
                if (null != enemyAIList[i])
                {
                    enemyHP += enemyAIList[i].status.maxhp;
                }
            }
            Monster.TManager<GuildOccupyClient>.Instance.InitOffLineServer(SharedData.TileHP + enemyHP, SharedData.GetEnemyPvPSlotList().Count / 3);
            IntegratedGauge.instance.SetEnemyDamage(SharedData.TileHP + enemyHP, SharedData.TileHP + enemyHP);
        }
        else
        {
            IntegratedGauge.instance.SetEnemyDamage(SharedData.enemyOccCurrHP, SharedData.enemyOccMaxHP);
        }
    }
    #endregion

    #region 변경-"팀교체"
    /// <summary>
    /// Pauses the battle and destroys the current enemies and enemy pets before the loader creates
    /// the next team. The round counter goes up and the current enemy death count starts over. A
    /// polling coroutine then finishes the UI once loading is done.
    /// </summary>
    public override void ChangeTeam()
    {
        SetPVPState(E_PVP_STATE.ePS_GAME_PAUSE);

        ischangingTeam = true;
        _isEnemyLoading = true;

        SharedData.PvPRound++;

        DestroyEnenmyAIList();
        DestroyEnenmyPetAIList();

        LevelLoader.instance.CreatePlayerForGuildOccupy(false);
        enemyDeadCount = 0;
        _isRefreshHUDUI = true;

        //UI처리
        StartCoroutine("OnUpdateChangeTeam");

        SetCamChangeTeam();
    }

    /// <summary>
    /// Polls once per frame until SharedData reports that enemy loading has finished. It then sets
    /// the round label, rebuilds the enemy icons, plays the summon sound, recomputes the offline
    /// gauge and centres the camera before stopping.
    /// </summary>
    IEnumerator OnUpdateChangeTeam()
    {
        while (true)
        {
            //적 소환이 끝났다.
            bool isRealoadComplete = false;
            if( _isEnemyLoading && _isRefreshHUDUI )
            {
                if( false == SharedData.isEnemyPvPLoading)
                {
                    //라운드설정
                    LevelUIManager.instance.SetGuildOccupyRound(SharedData.currDefenderIndex);
                    _processTeamChangeUI();
                    _isRefreshHUDUI = false;

                    AudioManager.PlaySFX("summon_friend");

                    if (false == Monster.TManager<GuildOccupyClient>.Instance.IsConnect())
                    {
                        ComputeIntegrateHP();
                    }

                    isRealoadComplete = true;
                }
            }

           
            if (isRealoadComplete)
            {
                SetCamCenter();
                break;
            }
            yield return null;
        }
    }
    #endregion

    #region 공성전용 결과 처리 (21.01.06_수정)
    /// <summary>
    /// CaptureWin and CaptureLose become Win and Lose before the check. The result is stored and
    /// the battle ends only on the first call while isGameOver_ is false, and later calls are
    /// ignored.
    /// </summary>
    public override void GuildOccupyPvPResult(ResultPvP a_result)
    {
        // A battle's end from the server (NotifyBattleEnd: the tile taken or kept) is the fight's win or loss.
        if (a_result == ResultPvP.CaptureWin || a_result == ResultPvP.CaptureLose)
        {
            a_result = a_result == ResultPvP.CaptureWin ? ResultPvP.Win : ResultPvP.Lose;
        }
        if( false == isGameOver_ )
        {
            _reusltPvP = a_result;
            isGameOver_ = true;

            // 길드 공성전 GI에 Add코드를 넣선 이유?
            // : 패배해서 게임을 종료시킨 이는 Win/Draw/Lose 중 하나의 팀 결과를 보낸다
            //   그리고 나머지들은 서버에서 최대 15초 대기 후 종료를 알려주는 팀결과를 받게 된다.
            //   이 때 BattleStatistics 함수는 서버에서 관리 중인 조작했던 캐릭터들의 indexer와 csn을 받아
            //   로컬에서 로비로 넘겨주는 결과값이어야 하는데
            //   Win 코드가 실행되는 타이밍에(isGameOver_ = true가 실행되기 직전까지) BattleStatiscs가 제대로 실행 되지 않는 것이 관찰되어
            //   AddBattleStatistics 코드를 isGameOver_ = true로 옮겼습니다.
            AddBattleStatistics();


            // On a win, every non-null enemy is set to 0 HP and sent to die. The UI then gets
            // "OnLevelClear" through Unity's SendMessage, called by method name.
            if (a_result == ResultPvP.Win)
            {
                //남은적들 끝낸다.
                for (int i = 0; i < enemyAIList.Count; ++i)
                {
                    AI e = enemyAIList[i];
                    if (null != e)
                    {
                        e.status.hp = 0;
                        e.GotoDie();
                    }
                }

                LevelUIManager.instance.SendMessage("OnLevelClear");
            }
            else if (a_result == ResultPvP.Draw)
            {
                LevelUIManager.instance.SendMessage("OnDraw");
            }
            else if (a_result == ResultPvP.Lose)
            {
                LevelUIManager.instance.SendMessage("OnGameOver");
                // A loss also ends any summon still active, which removes it from myAIList.
                EndSummonAI();
            }

            // The celebration runs once for the stored result and control is turned off, so input
            // stops from here even though the clock UI keeps updating.
            PlayWinAnimation(); //승리 세레모니

            controlEnabled_ = false;
        }
    }

    #region 추가전투통계용
    /// <summary>
    /// Splits the server-side tile damage among local fighters in proportion to their own damage,
    /// capping each share so the shares never add up to more than the tile total. It then records
    /// one statistics entry per fighter and one for the summon, with each entry's percentage of the
    /// tile total rounded to two decimals.
    /// </summary>
    void AddBattleStatistics()
    {
        long maxDamage = 0;
        long totalDamage = 0;

        //나의 통계
        List<AI> myAIList = LevelManager.instance.GetPvPAIList();

        //모든 누적데미지 (공격 타일데미지 계산을 위해!)
        //21.03.02 디비넬의 무기는 전투종료시 데미지 계산을 주기 때문에 종료시에만 데미지를 넣어줌.       
        long curAllAIDamage = (int)SharedData.guildOccupyAttackTileTotalDamage;
        // A transformed fighter's damage is read from its original body, and that body also
        // replaces it in the list being read.
        for (int i = 0; i < myAIList.Count; ++i)
        {
            var ai = myAIList[i];

            //21.04.18 변신 캐릭터는 원본AI에 토탈 데미지를 넣어줌
            if (ai.IsTransform && (null != ai.previousAI))
            {               
                ai = ai.previousAI;
                myAIList[i] = ai;
            }

            totalDamage += ai.giveTotalDamage;
        }

        for (int i = 0; i < myAIList.Count; ++i)
        {
            var ai = myAIList[i];

            //계산
            if (totalDamage > 0)
            {
                // Example: with a tile total of 1000 and raw damages of 300, 100 and 100 (sum
                // 500), the shares are 600, 200 and 200, and the remainder goes 1000, 400, 200, 0.
                // Each share is capped at what remains, and maxDamage ends at 600.
                ai.giveTotalDamage = (int)((ai.giveTotalDamage * (long)SharedData.guildOccupyAttackTileTotalDamage) / totalDamage);

                if (ai.giveTotalDamage > curAllAIDamage)
                {
                    ai.giveTotalDamage = curAllAIDamage;
                }

                curAllAIDamage -= ai.giveTotalDamage;
            }

            if( maxDamage < ai.giveTotalDamage )
            {
                maxDamage = ai.giveTotalDamage;
            }
        }

        // From here on, percentages are taken against the tile total rather than the raw sum, so
        // 600 out of 1000 is recorded as 60.
        totalDamage = (int)SharedData.guildOccupyAttackTileTotalDamage; ;

        // Entries are read by position for CommonConst.PVPMinNumber fighters, so the list must
        // hold at least that many. Each entry's index is its pvpIndex plus 1.
        for (int i = 0; i < CommonConst.PVPMinNumber; ++i)
        {
            AI bai = myAIList[i];

            StatisticsData data = new StatisticsData();

            data.skinIndex      = myAIList[i].GetCharacterData().skinIdx;
            data.csn            = myAIList[i].csn;
            data.character      = myAIList[i].characterId;
            data.enchant_lv     = myAIList[i].GetCharacterData().enchant_lv;
            data.giveTotalDamage = bai.giveTotalDamage;
            data.maxGiveTotalDamage = maxDamage;

            // A tile total of zero gives 0 percent instead of dividing by zero.
            float percentDamageByTeam = (totalDamage == 0) ? 0.0f : (float)(((float)data.giveTotalDamage / (float)totalDamage) * 100.0);
            percentDamageByTeam = (float)(System.Math.Round(percentDamageByTeam, 2));
            data.percentDamageByTeam = percentDamageByTeam;

            data.index = (myAIList[i].pvpIndex) + 1;

            SharedData.AddStatisticsData(data);
        }

        // The summon's entry uses its current giveTotalDamage, which was rescaled above only if
        // the summon was still in the local list. Its index is the selected summon slot.
        if (null != LevelManager.instance.GetSummonAI() )
        {

            AI summonAI = LevelManager.instance.GetSummonAI();

            StatisticsData data = new StatisticsData();
            data.skinIndex      = summonAI.GetCharacterData().skinIdx;
            data.csn            = summonAI.csn;
            data.character      = summonAI.characterId;
            data.giveTotalDamage = summonAI.giveTotalDamage;
            data.enchant_lv     = summonAI.GetCharacterData().enchant_lv;
            data.maxGiveTotalDamage = maxDamage;

            float percentDamageByTeam = (totalDamage == 0) ? 0.0f : (float)(((float)data.giveTotalDamage / (float)totalDamage) * 100.0);
            percentDamageByTeam = (float)(System.Math.Round(percentDamageByTeam, 2));
            data.percentDamageByTeam = percentDamageByTeam;

            data.index = SharedData.selectedSummonSlotIndex;

            SharedData.AddStatisticsData(data);
        }
    }
    #endregion

    #endregion

    #region 카메라 작업 포이런트
    /// <summary>
    /// Returns the camera to the centroid view and forgets the followed AI, so later transform
    /// swaps do not move the camera.
    /// </summary>
    void SetCamCenter()
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.SetCentroindTarget();
        }

        cameraAI_ = null;
    }

    void ChangeCentroindTarget()
    {

        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.ChangeCentroindTarget();
        }

        cameraAI_ = null;
    }

    /// <summary>
    /// Returns false when no camera can be found or created. Otherwise it asks the camera whether
    /// the AI's root transform is its target.
    /// </summary>
    bool IsCameraTarget(AI ai)
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            return pveCam.IsTarget(ai.cachedRootTransform);
        }
        return false;
    }

    void SetCamChangeTeam()
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.SetChangeTeam();
        }
    }

    /// <summary>
    /// A null transform, as FindCamTarget returns for a dead or missing fighter, is passed to the
    /// camera as is.
    /// </summary>
    void SetStrikerCam(Transform a_target)
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (pveCam != null)
        {
            pveCam.SetStriker(a_target);
        }
    }
    #endregion

    #region 캐릭터 이미지 선택 타겟팅
    /// <summary>
    /// Uses the same index mapping as FindCamTarget. A living fighter becomes the zoomed camera
    /// target. A dead or missing one sends the camera to the centroid, unless it is already in that
    /// view.
    /// </summary>
    void OnClickPlayerImage(int a_index)
    {
        PVECamera pveCam = GetPlayerTargetCamera();
        if (null != pveCam)
        {
            bool isEnemy = (a_index >= 5 ? true : false);
            int index = (isEnemy ? a_index - 5 : a_index - 1);
            List<AI> target = (isEnemy ? enemyAIList : myAIList);
            if (target.Count > index)
            {
                var ai = target[index];
                if (ai != null && !ai.IsDead())
                {
                    SetCameraAI(ai);
                }
                else
                {
                    //죽은 캐릭터는 중심으로 이동
                    if (pveCam.GetState() != PVECamera.PVE_SETTING_TYPE.CENTROID_VIEW)
                    {
                        SetCamCenter();
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// State 3 repeats the final part of the intro: it toggles the panels, shows the HUD, rebuilds
    /// the icons, refreshes the local HP bars, starts team buffs and enables update and control.
    /// State 5 moves the camera to a new centroid target. Any state then checks the reserved
    /// game-over and leave-server flags.
    /// </summary>
    public void OnStateTimerEnd(int state)
    {
        switch (state)
        {
            case 3:
                //처음 진행시
                LevelUIManager.instance.SetActivePvPBaseMainUI(false);
                LevelUIManager.instance.SetActivePvPRoundPanel(true);

                LevelUIManager.instance.SetActiveHUD(true);
                LevelUIManager.instance.SetActivePvPBaseMainUI(true);
                LevelUIManager.instance.SetActivePvPRoundPanel(false);

                LevelUIManager.instance.DestoryBuffIcon();

                for (int i = 0; i < myAIList.Count; i++)
                {
                    var ai = GetPvPAI(i);
                    for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
                    {
                        LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                             ai.csn, skillIndex, i);
                    }

                    if (null != ai.hpBar)
                    {
                        ai.hpBar.ManualUpdate();
                    }
                }

                for (int i = 0; i < enemyAIList.Count; i++)
                {
                    var ai = GetEnemyAI(i);

                    for (int skillIndex = 0; skillIndex < ai._skillManager.PassiveSkillList.Count; ++skillIndex)
                    {
                        LevelUIManager.instance.AddEnemyBuffIconPvp(ai._skillManager.PassiveSkillList[skillIndex],
                                                            ai.csn, skillIndex, i);
                    }
                }

                TeamBuffManager.instance.OnStartGame();

                updateEnabled_ = true;
                controlEnabled_ = true;

                LevelUIManager.instance.SummonAnimationPlay();

                break;

            case 5:
                ChangeCentroindTarget();
                break;
        }

        // A reserved game over resets the attack tile index, stops the game and shows an OK popup
        // that calls back on this object by method name.
        if (SharedData._guildReserveData != null && SharedData._guildReserveData._reserveType == E_RESERVE_TYPE.eRT_GAME_OVER)
        {
            SharedData.initCurrAttackTileIndex();
            LevelManager.instance.StopGame();
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_45"), this.gameObject, "GotoBattleFieldLobby");
        }

        // Leaving the server turns off update and control through LevelManager.instance before the
        // popup is shown.
        if( SharedData.reserveLeaveServer )
        {
            LevelManager.instance.SetUpdateEnabled(false);
            LevelManager.instance.SetControlEnabled(false);
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_48"), this.gameObject, "ExitToGuildLobby");
        }
    }

    #region 21.01.06_수정
    /// <summary>
    /// Applies one queued server event, then discards it. For a team change, _param holds the next
    /// defender index, the enemy HP and the enemy maximum HP, and an index of -1 or below skips the
    /// change. For a battle end, _param[0] is the result value.
    /// </summary>
    public override void ReserveChangeTeam()
    {
        if (SharedData._guildReserveData != null)
        {
            if (SharedData._guildReserveData._reserveType == E_RESERVE_TYPE.eRT_CHANGETEAM)
            {
                int nextPlayerArrayIndex = SharedData._guildReserveData._param[0];
                if (nextPlayerArrayIndex > -1)
                {
                    int enemyHP = SharedData._guildReserveData._param[1];
                    int enemyMaxHP = SharedData._guildReserveData._param[2];

                    // Each defender uses three enemy slots. For example, index 2 starts enemy
                    // loading at slot 6 and becomes the round shown.
                    SharedData.EnemyLoadingPoint = (nextPlayerArrayIndex * 3);
                    SharedData.currDefenderIndex = nextPlayerArrayIndex;
                    Debug.Log("currDefenderIndex : " +  nextPlayerArrayIndex);
                    // ChangeTeam runs before the server HP is stored. The gauge is then set
                    // straight from the event, and the offline path in OnUpdateChangeTeam can
                    // recompute it later.
                    ChangeTeam();
                    SharedData.enemyOccCurrHP = enemyHP;
                    SharedData.enemyOccMaxHP = enemyMaxHP;
                    IntegratedGauge.instance.SetEnemyDamage(enemyHP, enemyMaxHP);

                    //UI 초기화 준비 플래그
                    _isBattleStart = false;
                    // Clearing _isBattleStart makes the next Update send a new BattleStart and
                    // restart the clock reference, and the clock goes back to its full
                    // ability-adjusted value.
                    ResetTimer();

                    SharedData.ResetGuildReserveData();
                }
            }
            else if (SharedData._guildReserveData._reserveType == E_RESERVE_TYPE.eRT_BATTLE_END)
            {
                if( null != IntegratedGauge.instance )
                {
                    IntegratedGauge.instance.SetEnemyDamage(0, SharedData.enemyOccMaxHP);
                }
               

                SetPVPState(E_PVP_STATE.ePS_GAME_OVER);

                // The gauge is emptied and the state set to game over before the server's result
                // value is applied. CaptureWin and CaptureLose are mapped to Win and Lose there.
                GuildOccupyPvPResult((ResultPvP)SharedData._guildReserveData._param[0]);
            }

            // The reserve data is cleared even when it held some other event type or a team change
            // with index -1, so each event is handled only once.
            SharedData._guildReserveData = null;
        }
    }

    #endregion

    //21.01.07 추가
    public override void SetBattleTimer( float a_remaindTime )
    {
        // The server's remaining time replaces the local clock. Update keeps draining it from the
        // last timestamp.
        endTimer = a_remaindTime;
    }

}
