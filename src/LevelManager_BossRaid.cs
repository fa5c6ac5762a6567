/*
 * Runs the boss-raid level for the local party: it keeps the party in slot order, swaps
 * transformed and original forms in place, counts down the battle time and reports the raid's end
 * to the boss-raid manager and client. Awake adds the helper components and loads the stage, and
 * OnLoadLevelComplete then sets up the camera and UI, initialises the manager and asks for the
 * in-game login last. Each Update pushes every slot's hp to the HUD, sends the raid-end request
 * once when the key monsters and the boss are dead, and ticks the timer. When the timer runs out,
 * every party entry that is not already dying is killed. Time spent without application focus is
 * subtracted from the timer as well.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelManager_BossRaid : LevelManager, ICameraObserver
{
    /// <summary>
    /// The party in HUD slot order: slot i feeds UpdatePvPHP(i, ...) and becomes statistics index i
    /// + 1. SwapAI replaces entries in place, so a transformation keeps the slot.
    /// </summary>
    private List<AI> myAIList = new List<AI>();
    /// <summary>
    /// Seconds left in the battle. SetBattleTimer sets it only with positive values, UpdateTimer
    /// counts it down each frame, and OnApplicationFocus subtracts time spent away.
    /// </summary>
    private float endTimer = 0;
    /// <summary>
    /// While true, SetBossAnimation ignores every request.
    /// </summary>
    private bool isDieWaitTime = false;

    public LevelManager_BossRaid() : base() { }

    public override void Restart()
    {
        // The list is emptied before the base restart, so the party is rebuilt from nothing
        // through AddMyAI.
        myAIList.Clear();
        base.Restart();
    }

    public override void AddMyAI(AI _ai)
    {
        // A null entry is logged and dropped. A duplicate is skipped by the Contains check, so
        // each entry takes exactly one slot.
        if (_ai == null)
        {
            Debug.LogError("_ai has null");
            return;
        }

        if (!myAIList.Contains(_ai))
        {
            myAIList.Add(_ai);
        }
    }

    public override AI GetPvPAI(int index)
    {
        // Negative or out-of-range indices give null instead of throwing; with three entries,
        // index 3 returns null.
        if (0 <= index && myAIList.Count > index)
        {
            return myAIList[index];
        }

        return null;
    }

    public override void SetCameraAI(AI _ai)
    {
        // A null or dead entry leaves the camera's state unchanged.
        if (_ai == null || _ai.IsDead()) return;

        PVECamera camera = GetPlayerTargetCamera();
        if (camera != null)
        {
            camera.SetState(PVECamera.PVE_SETTING_TYPE.ZOOM_OUT, _ai.cachedRootTransform);
        }
    }

    public override List<AI> GetPlayerAIList()
    {
        return this.myAIList;
    }

    public override bool IsProcessTarget(GameObject target, float d, float dist)
    {
        // The target object is not used; only a distance strictly below dist counts.
        return d < dist;
    }

    public override void OnAIDie(AI ai)
    {
        // Deaths of entries other than the locally controlled one are ignored here.
        if (ai != this.GetMyPlayerAI()) 
        {
            return;
        }

        // Control moves to the first living entry in slot order. Only when none is alive is the
        // server told that the player died. For example, if slot 0 dies while slot 1 lives, slot 1
        // becomes the player and no request is sent.
        for (int i=0; i<myAIList.Count; i++)
        {
            AI otherAi = myAIList[i];
            if (otherAi != null && !otherAi.IsDead())
            {
                SetMyPlayerAI(otherAi);
                return;
            }
        }

        Monster.TManager<BossRaidClient>.Instance.RequestPlayerDie();
    }

    public override void ShowClearAnimation()
    {
        PVECamera camera = GetPlayerTargetCamera();
        if (null != camera)
        {
            camera.SetClearTarget(_myPlayerAI.cachedRootTransform);
        }
    }

    public override void TransformPlayer(AI sourceAI, string transformAniName)
    {
        // Nothing happens during a fade or for a null or dead source.
        if (LevelUIManager.IsFading()) return;
        if (null == sourceAI || sourceAI.IsDead())  return;

        // The source csn is kept because the skill-icon lookup after the swap needs the source's
        // character data.
        long sourceCsn = sourceAI.csn;
        // For the local player, skills are reset and the audio listener is detached here; it is
        // attached again further down.
        if (sourceAI == GetMyPlayerAI())
        {
            sourceAI._skillManager.ResetSkill();
            LevelManager.instance.AttachAudioListener(false);
        }
        GameObject transformObject = null;
        if (null != sourceAI.transformAI)
        {
            transformObject = sourceAI.transformAI.cachedRootGameObject;
        }
        if (null != transformObject)
        {
            // Polymorph and scale effects are undone on the source before it is hidden.
            if (sourceAI._buffManager.IsExist(BuffType.Polymorph))
            {
                sourceAI.EndPolymorph();
            }
            if (sourceAI._buffManager.IsExist(BuffType.ScaleUp))
            {
                sourceAI.ResetScaleUp();
            }
            if (sourceAI._buffManager.IsExist(BuffType.ScaleDown))
            {
                sourceAI.ResetScaleDown();
            }
            if (sourceAI._buffManager.IsExist(BuffType.thunderbolt))
            {
                sourceAI.ResetScaleDown();
            }
            // The source is hidden first, and its position and rotation are still read from it
            // afterwards.
            sourceAI.cachedRootGameObject.SetActive(false);
            Vector3 position = sourceAI.GetPosition();
            AI transformedAI = transformObject.GetComponent<Unit>().AI;

            //idle로 대기 상태 강제 설정
            transformedAI.EnforceIdleState();

            transformObject.SetActive(true);
            //변신 상태는 이펙트용으로 유지하기때문에 변신전의 hp는 그대로 가져갈 필요 계산
            transformedAI.status.hp = transformedAI.status.maxhp;

            transformedAI.isVirtualPad = sourceAI.isVirtualPad;
            // Warp moves the nav agent to the source's spot, so the new form appears where the old
            // one stood.
            transformedAI._navAgent.Warp(position);
            transformedAI.cachedRootTransform.rotation = sourceAI.GetRotation();
            GetExplosionAI(transformObject, transformedAI);
            Trsnform_Ghastly(transformedAI);
            List<BuffData> buffList = new List<BuffData>();
            // Buffs are copied out of the source and then cleared from it, so they move over
            // rather than being duplicated.
            sourceAI._buffManager.GetBuffList(ref buffList);
            sourceAI._buffManager.ClearAllBuff(false);
    
            // 먼저 transform 상태를 added 이전의 버프 배열에 추가하도록 한다,            
            if (buffList.Count > 1)
            {
                // The comparer puts Transform_Ready and Transform_State ahead of every other buff
                // and treats buffs within each group as equal. For example, [ScaleUp,
                // Transform_State] becomes [Transform_State, ScaleUp]. List.Sort is unstable, so
                // the relative order of the other buffs may change.
                buffList.Sort((x1, x2) =>
                        {
                            if (x1.type != BuffType.Transform_Ready && x1.type != BuffType.Transform_State && (x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State))
                            {
                                return 1;
                            }
                            if ((x1.type == BuffType.Transform_Ready || x1.type == BuffType.Transform_State) && x2.type != BuffType.Transform_Ready && x2.type != BuffType.Transform_State)
                            {
                                return -1;
                            }
                            return 0;
                        });
            }

            // Buffs are applied to the new form in the sorted order, so the transform buffs are
            // added first.
            transformedAI._buffManager.AddBuff(buffList.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(transformedAI);
            transformedAI._skillManager.ResetSkillCoolTime(false, transformedAI.csn);
           
            

            // SwapAI must run before the GetMyPlayerAI check below, because it is what makes the
            // new form the local player.
            SwapAI(sourceAI, transformedAI);
            if (transformedAI == GetMyPlayerAI())
            {
                CharacterData transformData = FriendManager.instance.GetMyCharacterData(sourceCsn);
                 HUDManager.instance.SetCharacterSkillIcon(transformedAI.characterId, transformedAI.csn, transformData, false, sourceAI.partyIndex);             
                transformedAI.ChangeSkillIcon();
                // The camera switches to the new form only if it was following the source.
                if (IsCameraTarget(sourceAI))
                {
                    SetCameraAI(transformedAI);
                }
                HUDManager.instance.SetBeyondEffect(true, sourceAI.partyIndex);
            }
            else
            {
                // Other party members only get their portrait texture changed.
                LevelUIManager.instance.ChangeTextureByCsn(transformedAI.csn, transformedAI.characterId);
            }
            if (!transformedAI._buffManager.IsExistPetrification())
            {
                transformedAI._buffManager.ClearPertification(null);
            }
            LevelManager.instance.AttachAudioListener(true);
            if (null != transformedAI)
            {
                // The transformation clip plays, then "wait" is queued if that clip exists,
                // otherwise "idle".
                transformedAI._aniCtrl.Play(transformAniName);
                if (transformedAI._aniCtrl.IsExist("wait"))
                    transformedAI._aniCtrl.PlayQueued("wait");
                else
                    transformedAI._aniCtrl.PlayQueued("idle");
            }
            if (null != transformedAI.hpBar)
            {
                // The bar shows the original form's hp as the previous value and the new form's
                // full hp as the current one.
                transformedAI.hpBar.SetPreviousHP(transformedAI.previousAI.status.hp, transformedAI.previousAI.status.maxhp);
                transformedAI.hpBar.SetHP(transformedAI.status.hp, transformedAI.status.maxhp);
            }
        }
    }

    public override void RestoreTransformPlayer(AI transformAI, bool bSound = true)
    {
        if (LevelUIManager.IsFading()) return;
        if (null == transformAI || transformAI.IsDead()) return;

        // This csn is used to drop the transform entry from SharedData and to look up character
        // data for the skill icons.
        long transformcsn = transformAI.csn;

        if (transformAI == GetMyPlayerAI())
        {
            transformAI._skillManager.ResetSkill();
            LevelManager.instance.AttachAudioListener(false);
        }
        GameObject originObject = null;
        // Without a previous form, only the optional sound below plays.
        if (null != transformAI.previousAI)
        {
            originObject = transformAI.previousAI.cachedRootGameObject;
        }
        if (null != originObject)
        {
            if (transformAI._buffManager.IsExist(BuffType.Polymorph))
            {
                transformAI.EndPolymorph();
            }
            if (transformAI._buffManager.IsExist(BuffType.ScaleUp))
            {
                transformAI.ResetScaleUp();
            }
            if (transformAI._buffManager.IsExist(BuffType.ScaleDown))
            {
                transformAI.ResetScaleDown();
            }
            if (transformAI._buffManager.IsExist(BuffType.thunderbolt))
            {
                transformAI.ResetScaleDown();
            }
            transformAI.cachedRootGameObject.SetActive(false);
            originObject.SetActive(true);

            //idle로 대기 상태 강제 설정
            transformAI.EnforceIdleState();

            Vector3 position = transformAI.GetPosition();
            AI originalAI = originObject.GetComponent<Unit>().AI;
            originalAI._navAgent.Warp(position);
            SharedData.RemoveEnableTransformCsn(transformcsn);
            originalAI.cachedRootTransform.rotation = transformAI.GetRotation();
            originalAI.isVirtualPad = transformAI.isVirtualPad;
            // For the local player, the icon of the passive skill behind Transform_State is turned
            // off. The skill is found through the buff's skillIndex on the original's skill
            // manager.
            if (transformAI == GetMyPlayerAI())
            {
                BuffData buffData = transformAI._buffManager.GetBuffData(BuffType.Transform_State);
                if (buffData != null)
                {
                    PassiveSkillData passiveSkillData = originalAI._skillManager.GetPassiveSkillData(buffData.skillIndex);
                    if (passiveSkillData != null)
                    {
                        LevelUIManager.instance.OffBuffIcon(passiveSkillData, originalAI.csn, buffData.skillIndex);
                    }
                }
            }

            // The transform buffs are removed before the remaining buffs are copied, so the
            // original form does not inherit the transformed state.
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);

            List<BuffData> buffList = new List<BuffData>();
            transformAI._buffManager.GetBuffList(ref buffList);
            transformAI._buffManager.ClearAllBuff(false);
            originalAI._buffManager.AddBuff(buffList.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(originalAI);
            originalAI._skillManager.ResetSkillCoolTime(false, originalAI.csn);
            // SwapAI puts the original back into the transformed form's slot and passes on its
            // control lock and target.
            SwapAI(transformAI, originalAI);
            if (originalAI == GetMyPlayerAI())
            {
                originalAI.ChangeSkillIcon();
                if (IsCameraTarget(transformAI))
                {
                    SetCameraAI(originalAI);
                }
                SetMyPlayerAI(originalAI);
                HUDManager.instance.SetBeyondEffect(false, transformAI.partyIndex);
            }
            else
            {
                LevelUIManager.instance.ChangeTextureByCsn(originalAI.csn, originalAI.characterId);
            }
            // Skill icons are rebuilt from the transformed form's csn whenever that character data
            // exists, whether or not this entry is the local player.
            CharacterData myCharacterData = FriendManager.instance.GetMyCharacterData(transformcsn);
            if (myCharacterData != null)
            {
                HUDManager.instance.SetCharacterSkillIcon(originalAI.characterId, originalAI.csn, myCharacterData, false, originalAI.partyIndex);
            }
            
            originalAI._aniCtrl.SendEffectSignal("transform_end", 0f);
            // The listener is attached again only when the restored form is the local player.
            if (originalAI == GetMyPlayerAI())  LevelManager.instance.AttachAudioListener(true);
        }
        // The sound plays whenever the guards above pass, even if no original form was found.
        if (bSound)
        {
            AudioManager.PlaySFX("summon_friend");
        }
    }

    public override AI GetAI(long csn)
    {
        // Returns the first entry with a matching csn, or null. The predicate dereferences each
        // entry, so the list must hold no null entries.
        return myAIList.Find(delegate(AI ai)
        {
            return ai.csn == csn;
        });
    }

    public override void SetBossAnimation(int character, int regenPoint, float scale)
    {
        // After the game is over (isGameOver_ is set by OnForceClear), boss animation requests are
        // ignored as well.
        if (isDieWaitTime) return;

        // 보스 죽은 후 다음 연출에 대한 예외처리
        if (isGameOver_) return;


        base.SetBossAnimation(character, regenPoint, scale);
    }

    public override void SetBattleTimer(float a_remaindTime)
    {
        // A value of zero or less hides the label and leaves endTimer as it was. With 90, the
        // label shows and endTimer becomes 90; with 0, the label hides and the last value stays.
        bool isShow = a_remaindTime > 0;
        LevelUIManager.instance.timerLabel.cachedGameObject.SetActive(isShow);

        if (isShow)
        {
            endTimer = a_remaindTime;
        }
    }

    protected override void Awake()
    {
        // The shared instance is set first in Awake, before the helper components are added and
        // the stage is loaded.
        LevelManager.instance = this;

        base.gameObject.AddComponent<LevelRoundData>();
        base.gameObject.AddComponent<GimmickManager>();
        base.gameObject.AddComponent<CooltimeManager>();
        base.gameObject.AddComponent<DelayBuffScheduler>();
        base.gameObject.AddComponent<CharacterCombo.ComboManager>();
        base.gameObject.AddComponent<TeamBuffManager>();

        // These delegates read TeamBuffManager.instance, so the component must be added before
        // they are registered.
        AddDelegate(ref onLoadLevelStartDelegate, TeamBuffManager.instance.LoadLevelStart);
        AddDelegate(ref onLoadLevelCompleteDelegate, TeamBuffManager.instance.LoadLevelComplete);

        // The buff order index is reset before the stage loads.
        BuffManager.ClearOrderIndex();
        LoadStage(SharedData.stageIndex);
    }

    protected override void Start()
    {
        base.Start();

        LevelUIManager.instance.FadeInNow();
    }

    protected override void Update()
    {
        // During a fade, nothing runs: no HUD hp, no end check and no timer.
        if (LevelUIManager.IsFading()) return;

        UpdateAnimation();

        for (int i = 0; i < myAIList.Count; i++)
        {
            AI _ai = myAIList[i];
            if(_ai != null)
            {
                // For a transformed entry, the HUD shows the original form's hp instead of the
                // full hp the new form was given.
                CharacterStatus _status = _ai.IsTransform ? _ai.previousAI.status : _ai.status;
                HUDManager.instance.UpdatePvPHP(i, _status.hp, _status.maxhp);
            }
        }	

        // Once updateEnabled_ is cleared, by the raid-end request or by OnForceClear, the end
        // check, the switches and the timer all stop.
        if (!updateEnabled_)
        {
            return;
        }

        // 보스레이드용 변경
        if (LevelRoundData.instance)
        {
            _monsterAIList = LevelRoundData.instance.GetMobAIList();
            // The raid-end request is sent once, because updateEnabled_ is cleared at once and
            // blocks every later frame.
            if (LevelRoundData.instance.IsAllKeyMonsterDead() && Monster.TManager<BossRaidManager>.Instance.IsBossDead())
            {
                //캐릭터 죽는 처리가 캐릭터 도중 2명이 있기 때문에 서버에서 그리고 결과를 보내 주도록 수정
                Monster.TManager<BossRaidManager>.Instance.SendRequestRaidEnd();
                updateEnabled_ = false;
            }
            else
            {
                UpdateSwitches();
            }
        }
        
        // The timer also ticks when there is no LevelRoundData instance.
        UpdateTimer();
    }

    protected override void OnLoadLevelStart()
    {
        // This is called only for its side effect: it creates the camera if none exists yet.
        GetPlayerTargetCamera();
    }

    protected override void OnLoadLevelComplete()
    {  
        // Mob AI is disabled right after the cache is built. The camera registers this object as
        // an observer before the boss-raid manager is initialised, and the login request is sent
        // last.
        LevelRoundData.instance.CreateCache();
        LevelRoundData.instance.SetMobAIEnable(false);
        LevelUIManager.instance.DestoryBuffIcon();
        LevelUIManager.instance.FadeIn();

        LevelUIManager.instance.ClearSummonEffectObjs();
        AttachAudioListener(true);

        ShowLevelUI(true, true);
        PlayBGM();

        PVECamera camera = GetPlayerTargetCamera();
        if (camera != null)
        {
            camera.AddObserver(this);
            camera.SetStartTarget();
        }

        // 보스 레이드 player UI
        if (null != BossRaidPlayerUI.instance)
        {
            BossRaidPlayerUI.instance.InitPlayer();
        }
        Monster.TManager<BossRaidManager>.Instance.Init();
        Monster.TManager<BossRaidManager>.Instance.SetMyPlayerData();
        HUDManager.instance.SetPlayerImages();

        Monster.TManager<BossRaidClient>.Instance.RequestInGameLogin();
    }

    public override void OnForceClear()
    {
        if (Time.timeScale < 0f)
        {
            return;
        }

        // Clearing these flags stops Update's end check and timer, and blocks control and skill
        // input.
        updateEnabled_ = false;
        controlEnabled_ = false;

        skillClickEnabled_ = false;
        LevelUIManager.instance.SetMoveTarget(null);
        LevelUIManager.instance.SetMonsterTarget(null, true);
        LevelUIManager.instance.ShowPauseMenu(false);

        if (PopupUI.IsShow())
        {
            PopupUI.instance.Hide();
        }

        if (null != BossHPBar.instance)
        {
            BossHPBar.instance.Hide();
        }

        if (null != BossRaidPlayerUI.instance) {
            BossRaidPlayerUI.instance.ShowDieMessage(false);
        }

        // Only living entries play the success animation.
        for (int i=0; i<myAIList.Count; i++)
        {
            AI ai = myAIList[i];
            if (ai != null && !ai.IsDead())
            {
                PlaySuccessAnimation(ai.cachedRootGameObject);
            }
        }

        // Statistics are gathered before isGameOver_ is set, which from then on blocks boss
        // animations.
        AddBattleStatistics();
        isGameOver_ = true;

        // The clear plays at half speed; OnAnimationEnd sets the time scale back to 1.
        Time.timeScale = 0.5f;

        LevelUIManager.instance.SendMessage("OnLevelClear");
        AudioManager.PlaySFX("Stage_Clear_start");
    }

    protected override void OnAnimationEnd()
    {
        Time.timeScale = 1f;
        // Control is re-enabled only while LevelScoreData is still updating.
        if (LevelScoreData.instance._update)
        {
            LevelManager.instance.SetControlEnabled(true);
        }
    }

    protected override GameObject GetMainCameraObject()
    {
        PVECamera camera = GetPlayerTargetCamera();
        if (camera != null)
        {
            return camera.camera.gameObject;
        }

        return null;
    }

    protected override void OnEndGame()
    {
        // boss raid는 사용 안함
    }

    private PVECamera GetPlayerTargetCamera()
    {
        // Each call searches the scene by type. If no camera is found, the prefab is loaded from
        // the asset bundle and instantiated.
        PVECamera camera = (PVECamera)GameObject.FindObjectOfType(typeof(PVECamera));
        if (null == camera)
        {
            GameObject cameraPrefab = AssetBundleLoader.Load<GameObject>("etc/PVECamera.prefab");
            GameObject cameraObject = (GameObject)GameObject.Instantiate(cameraPrefab);
            // The prefab's own position is offset by the start point. A prefab at (0, 10, -8) with
            // a start point at (5, 0, 5) ends up at (5, 10, -3).
            cameraObject.transform.position = cameraObject.transform.position + (GetStartPointPosition());
            camera = cameraObject.GetComponent<PVECamera>();
        }

        return camera;
    }
    
    private void SwapAI(AI prev, AI next)
    {
        if (prev == null || next == null)
        {
            return;
        }
        next._controlLock = prev._controlLock;
        next.SetTargetObject(prev.targetObject);
        // If prev was the local player, next becomes the local player.
        if (prev == GetMyPlayerAI())
        {
            SetMyPlayerAI(next);
        }
        // Every slot holding prev is replaced.
        for (int i=0; i<myAIList.Count; i++)
        {
            if (myAIList[i] == prev)
            {
                // Replacing slot 0 always makes next the local player.
                if (i == 0)
                {
                    SetMyPlayerAI(next);
                }
                myAIList[i] = next;
            }
        }
    }
    
    private void SetCamCenter()
    {
        PVECamera camera = GetPlayerTargetCamera();
        if (camera != null)
        {
            camera.SetCentroindTarget();
        }
    }
    
    private bool IsCameraTarget(AI ai)
    {
        PVECamera camera = this.GetPlayerTargetCamera();
        if (camera != null)
        {
            return camera.IsTarget(ai.cachedRootTransform);
        }
        return false;
    }

    private void UpdateTimer()
    {
        // The timer stays frozen while LevelScoreData is not updating, and it runs only while the
        // clear time is positive.
        if (!LevelScoreData.instance._update) return;

        if (GetClearTime() > 0)
        {
            if (endTimer > 0)
            {
                // Once endTimer drops to zero or below, the kill branch runs on the next frame.
                endTimer -= Time.deltaTime;
                LevelUIManager.instance.SetTimeAttackTimer(endTimer);
            }
            else
            {
                for (int i = 0; i < myAIList.Count; i++)
                {
                    AI ai = myAIList[i];
                    // Entries already in the dying state are skipped, so each one is killed only
                    // once. Revival is removed before GotoDie, and hp is then set to 0.
                    if (ai != null && !ai.IsDieState())
                    {
                        if (ai._buffManager.IsExist(BuffType.Revival))
                        {
                            ai._buffManager.RemoveBuff(BuffType.Revival);
                        }
                        ai.GotoDie(false);
                        ai.UpdateHP(0);
                    }
                }
            }
        }
    }

    public void OnStateTimerEnd(int state)
    {
        // The icons and resets below run only for state 3.
        if (state == 3)
        {
            for (int i = 0; i < myAIList.Count; i++)
            {
                var ai = myAIList[i];
                // Each passive skill j of slot i gets a buff icon.
                for (int j = 0; j < ai._skillManager.PassiveSkillList.Count; j++)
                {
                    LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[j], ai.csn, j, i);
                }
            }

            // 변신으로 플레이어가 교체되었을 경우를 위해 다시 참조, updateMyAI에서 플레이어가 변경 되므로 다시 참조를 보정해준다.
            var myPlayer = LevelLoader.instance.myPlayer;
            // The local player is read again from LevelLoader.
            _myPlayerAI = myPlayer.GetComponent<Unit>().AI;

            // 보스레이드는 게임이 완전히 끝난 후 camera의 state 설정이 되므로 이전 state에 대한 observer가 남아있으면 정상적으로 처리되지 않음.
            // 그래서 마지막 Update에서 camera의 observer를 모두 Clear하면서 inactive 되도록 일단 처리함.
            PVECamera camera =GetPlayerTargetCamera();
            if(camera != null) camera.ClearObserver();
        }
    }

    private void AddBattleStatistics()
    {
        long myDamage = 0;
        long allDamage = 0;
        // allDamage is the sum over all raid players. myDamage is the damage of the player whose
        // usn matches the local user.
        List<BossRaidPlayerData> playerList = Monster.TManager<BossRaidManager>.Instance.players;
        var fm = FriendManager.instance;
        for (int i = 0; i < playerList.Count; i++)
        {
            allDamage += playerList[i].damage;
            if (playerList[i].usn == fm.myData.usn)
            {
                myDamage = playerList[i].damage;
            }
        }
        
        for (int i=0; i<myAIList.Count; i++)
        {
            AI _ai = myAIList[i];

            StatisticsData data = new StatisticsData();
            data.skinIndex = myAIList[i].GetCharacterData().skinIdx;
            data.csn = myAIList[i].csn;
            data.character = myAIList[i].characterId;
            data.enchant_lv = myAIList[i].GetCharacterData().enchant_lv;
            data.giveTotalDamage = _ai.giveTotalDamage;
            data.maxGiveTotalDamage = allDamage;
            // Each entry's damage is taken as a share of the local user's total and rounded to two
            // places. For example, 300 of 1200 gives 25, and 400 of 1200 gives 33.33. If myDamage
            // is 0, the share is 0.
            float newPercent = (myDamage == 0) ? 0f : (float)data.giveTotalDamage / (float)myDamage * 100f;
            newPercent = (float)System.Math.Round(newPercent, 2);
            data.percentDamageByTeam = newPercent;
            // The statistics index is 1-based and follows the slot order.
            data.index = i + 1;        
            SharedData.AddStatisticsData(data);
        }
    }
    
    //보스 레이드에 인터벌 타이머가 엄청난 시간을 모두 실제 시간적용 시키고 있기 때문에 이에대한 소모를 제거하고 자 applciation 을 체크하여 시간차의 차이를 적용해줌.

    System.DateTime m_lastMinimize;
    bool m_focusOver = false;

    /// <summary>
    /// The time away is measured between losing and regaining focus and then taken off the battle
    /// timer. For example, 45 seconds away with endTimer at 120 leaves 75.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            m_lastMinimize = System.DateTime.Now;
            m_focusOver = true;
        }
        else if(m_focusOver)
        {
            var time = System.DateTime.Now - m_lastMinimize;
            
            var deltaTime = (float)time.TotalSeconds; 

            if (deltaTime > 0) {
                endTimer -= deltaTime;
                // The flag is cleared only when the measured gap is positive, so a later focus
                // gain can still apply it.
                m_focusOver = false;
            }
        }
    }
}
