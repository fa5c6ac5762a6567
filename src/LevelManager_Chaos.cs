/*
 * Runs a chaos-mode level in which the player's party shares the field with an NPC, and losing the
 * NPC fails the stage. myAIList is the shared state: its indexes match the HUD slots, and its
 * entries are replaced in place when a member transforms or reverts. Awake registers the level and
 * loads the stage. OnLoadLevelComplete resets the per-level values and sets up the camera.
 * OnStateTimerEnd(3) starts play, and one second later ControlSetting switches control to slot 0.
 * While play runs, Update pushes every slot's HP to the HUD and checks for a clear, and OnAIDie
 * and OnActionTriggerStep decide whether the run ends in failure. In guard and protect modes,
 * FixedUpdate fades the NPC whenever it stands between the player and the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public sealed class LevelManager_Chaos : LevelManager, ICameraObserver
{
    #region Fields
    /// <summary>
    /// Delay in seconds used by SetGameOverFail and by the guard-mode SetGameClear. WaitForSeconds
    /// counts scaled time, so after SetGameClear sets the time scale to 0.5 this wait lasts about
    /// four real seconds.
    /// </summary>
    readonly float GAMEOVER_WAIT_DELAY_SEC = 2.0f;
    /// <summary>
    /// Party members in the order they were registered. Index i is the slot number used by
    /// UpdatePvPHP, SetChangePlayerImg, TagPlayer and OnClickPlayerImage. SwapAI swaps a form into
    /// its owner's index, so the slot stays the same through a transform.
    /// </summary>
    List<AI> myAIList = new List<AI>();
    /// <summary>
    /// True only while SetGameOverFail waits out its delay. SetBossAnimation reads it so that no
    /// boss animation starts during that wait.
    /// </summary>
    bool isDieWaitTime = false;
    /// <summary>
    /// Boss maximum HP stored by OnSetBossHp; OnBossHp uses it to find the 30% warning threshold.
    /// OnLoadLevelComplete resets it to zero.
    /// </summary>
    int maxHp = 0;
    bool iswarning = false;

    /// <summary>
    /// Objects that blocked the camera ray on the previous FixedUpdate. They are compared by name
    /// with the current frame's list to decide which renderers to fade and which to restore.
    /// </summary>
    List<GameObject> listPrevObject = new List<GameObject>();

    /// <summary>
    /// Looked up once in Awake. The first shader is swapped in to make the NPC see-through, and the
    /// second is swapped back in to restore it.
    /// </summary>
    Shader vertexListSharder;
    Shader baseCharacterShader;
    /// <summary>
    /// The current player's CharacterController, set by SetMyPlayerAI only in guard or protect
    /// mode. The centre of its bounds is where the transparency ray starts.
    /// </summary>
    CharacterController bounder;
    /// <summary>
    /// The NPC's renderers, captured in AddMyAI. These are the renderers SetObjTransParent fades,
    /// whatever object the ray actually hit.
    /// </summary>
    SkinnedMeshRenderer[] skinnMeshRender;
    GameObject npcObj;
    #endregion

    #region Public

    public override void Restart()
    {
        // Clearing before base.Restart leaves the list empty, so AddMyAI can register members
        // again without its duplicate check skipping them.
        myAIList.Clear();
        base.Restart();
    }
    /// <summary>
    /// Ignores null, logging an error, and ignores an AI that is already listed. Registering the
    /// NPC also stores its root object and skinned renderers for the camera fade.
    /// </summary>
    public override void AddMyAI(AI _ai)
    {
        if (_ai == null)
        {
            Debug.LogError("_ai has null");
            return;
        }

        if (!myAIList.Contains(_ai))
        {
            myAIList.Add(_ai);

            if (_ai.partyIndex == CommonData.NpcIndex)
            {
                skinnMeshRender = _ai.cachedRootGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                npcObj = _ai.cachedRootGameObject;
            }
        }
    }
    public override AI GetPvPAI(int index)
    {
        // An out-of-range index gives null rather than an exception.
        if (0 <= index && myAIList.Count > index)
        {
            return myAIList[index];
        }

        return null;
    }
    public override void SetCameraAI(AI _ai)
    {
        // A null or dead AI is ignored. Otherwise the camera zooms out onto that AI, and the
        // compass follows it unless autoplay is on.
        if (null == _ai || _ai.IsDead())
        {
            return;
        }

        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            pveCamera.SetState(PVECamera.PVE_SETTING_TYPE.ZOOM_OUT, _ai.cachedRootTransform);
        }

        if (false == SharedData.autoPlay)
        {
            Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, _ai, null);
        }
    }
    /// <summary>
    /// Makes slot index the controlled character and always returns true. The index goes straight
    /// into the list, so the caller has to supply a valid slot.
    /// </summary>
    public override bool TagPlayer(int index)
    {
        AI prevAI = GetMyPlayerAI();
        AI nextAI = myAIList[index];

        // Swaps the two lock flags when a ChangeCtrlState exists. For example, if the outgoing
        // player is unlocked (false) and the incoming member is locked (true), the incoming member
        // becomes controllable and the outgoing one becomes locked.
        if (null != ChangeCtrlState.instance)
        {
            bool isControlLock = prevAI._controlLock;
            prevAI._controlLock = nextAI._controlLock;
            nextAI._controlLock = isControlLock;
        }
        // 캐릭터 교체
        this.playingIndex = nextAI.partyIndex;
        nextAI.ChangeSkillIcon();
        SetMyPlayerAI(nextAI);
        nextAI.UpdateHPWarning();
        return true;
    }
    public override List<AI> GetPlayerAIList()
    {
        return myAIList;
    }

    /// <summary>
    /// A null argument only logs a warning and keeps the current player. In guard or protect mode
    /// the bounder is refreshed so the fade ray follows the new player.
    /// </summary>
    void SetMyPlayerAI(AI myPlayerAI)
    {
        if (null != myPlayerAI)
        {
            _myPlayerAI = myPlayerAI;
            if (true == SharedData.IsChaosGuard() || true == SharedData.IsChaosProtect())
            {
                bounder = _myPlayerAI.cachedRootGameObject.GetComponent<CharacterController>();
            }
        }
        else
        {
            Debug.LogWarning("_myPlayerAI has null.");
        }
    }

    /// <summary>
    /// Ignores target and checks strict distance only. For example, d 5 and dist 5 give false, and
    /// d 4.9 gives true.
    /// </summary>
    public override bool IsProcessTarget(GameObject target, float d, float dist)
    {
        return d < dist;
    }
    /// <summary>
    /// What a death causes depends on who died. The NPC dying schedules failure, and a
    /// non-controlled member dying changes nothing. When the controlled player dies, control passes
    /// to the first living non-NPC member in list order; if there is none, the party is wiped out
    /// and failure is scheduled.
    /// </summary>
    public override void OnAIDie(AI ai)
    {
        if (null == ai)
        {
            return;
        }

        // Checked before the player test, so the NPC's death fails the stage even though it is
        // never the controlled character.
        if (CommonData.NpcIndex == ai.partyIndex)
        {
            StartCoroutine(SetGameOverFail(GAMEOVER_WAIT_DELAY_SEC));
            return;
        }

        if (ai != GetMyPlayerAI())
        {
            return;
        }

        // 전멸이 아니면 현황판 유지
        for (int i = 0; i < myAIList.Count; ++i)
        {
            AI memberAI = myAIList[i];
            if (null == memberAI || CommonData.NpcIndex == memberAI.partyIndex || memberAI.IsDead())
            {
                continue;
            }

            // 교체
            ChangeSlot(i, true);
            return;
        }
        // 전멸
        StartCoroutine(SetGameOverFail(GAMEOVER_WAIT_DELAY_SEC));
    }
    /// <summary>
    /// Points the camera's clear shot at the current player.
    /// </summary>
    public override void ShowClearAnimation()
    {
        var camera = GetPlayerTargetCamera();
        if (null != camera)
        {
            camera.SetClearTarget(_myPlayerAI.cachedRootTransform);
        }
    }
    /// <summary>
    /// Aims the fail shot at the first NPC in the list. If the list has no NPC, the camera target
    /// stays as it was.
    /// </summary>
    public override void ShowFailAnimation()
    {
        var camera = GetPlayerTargetCamera();
        if (null != camera)
        {
            for (int i = 0; i < myAIList.Count; ++i)
            {
                AI ai = myAIList[i];
                if (null == ai || CommonData.NpcIndex != ai.partyIndex)
                {
                    continue;
                }

                camera.SetClearTarget(ai.cachedRootTransform);
                break;
            }
        }
    }

    /// <summary>
    /// Swaps sourceAI for its prepared transformed form. The source is hidden and the form is shown
    /// at the same place and rotation at full HP. Buffs carry over with transform buffs first,
    /// cooldowns are reset, and the form takes the source's list slot. Nothing happens while
    /// fading, for a dead or null source, or when no transformed object exists.
    /// </summary>
    public override void TransformPlayer(AI sourceAI, string transformAniName)
    {
        if (LevelUIManager.IsFading())
        {
            return;
        }
        if (null == sourceAI || sourceAI.IsDead())
        {
            return;
        }

        // 변신 전 저장
        long csn = sourceAI.csn;

        // For the controlled player, skills are reset and the audio listener is detached here. The
        // listener is attached again near the end, after the camera has moved to the new form.
        if (sourceAI == this.GetMyPlayerAI())
        {
            sourceAI._skillManager.ResetSkill();
            LevelManager.instance.AttachAudioListener(false);
        }

        GameObject unitObject = null;
        if (null != sourceAI.transformAI)
        {
            unitObject = sourceAI.transformAI.cachedRootGameObject;
        }

        if (null != unitObject)
        {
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

            // The source is hidden before the form is enabled, but its position and rotation are
            // still read afterwards and copied to the form.
            sourceAI.cachedRootGameObject.SetActive(false);

            Vector3 prevPosition = sourceAI.GetPosition();

            Unit unit = unitObject.GetComponent<Unit>();
            AI nextAI = unit.AI;
            // The form is put into idle before its object is activated.
            nextAI.EnforceIdleState();

            unitObject.SetActive(true);
            nextAI.status.hp = nextAI.status.maxhp;
            nextAI.isVirtualPad = sourceAI.isVirtualPad;

            // NavMeshAgent.Warp teleports the agent onto the source's position instead of walking
            // it there.
            nextAI._navAgent.Warp(prevPosition);

            nextAI.cachedRootTransform.rotation = sourceAI.GetRotation();

            this.GetExplosionAI(unitObject, nextAI);

            this.Trsnform_Ghastly(nextAI);

            // 버프 정보는 넘겨주고..
            List<BuffData> buffListCache = new List<BuffData>();
            // Buffs are copied out first and then cleared from the source, so the same buffs are
            // not left active on the hidden object.
            sourceAI._buffManager.GetBuffList(ref buffListCache);
            sourceAI._buffManager.ClearAllBuff(false);
            // The comparer returns 1 when only the second buff is Transform_Ready or
            // Transform_State and -1 when only the first is, which moves transform buffs ahead of
            // the others before they are added to the new form.
            buffListCache.Sort(delegate(BuffData x1, BuffData x2)
            {
                if (x1.type != BuffType.Transform_Ready && x1.type != BuffType.Transform_State)
                {
                    if (x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State)
                    {
                        return 1;
                    }
                }
                else if (x2.type != BuffType.Transform_Ready && x2.type != BuffType.Transform_State)
                {
                    return -1;
                }

                return 0;
            });

            // The sorted array goes in as one batch. List.Sort is not a stable sort, so buffs with
            // equal keys may change order, but transform buffs still come first.
            nextAI._buffManager.AddBuff(buffListCache.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(nextAI);

            // 쿨타임은 리셋!
            nextAI._skillManager.ResetSkillCoolTime(false, nextAI.csn);

            // Puts nextAI into sourceAI's list slot and copies its control lock and target. After
            // this step the HUD loop in Update reads the form's previousAI status for that slot.
            this.SwapAI(sourceAI, nextAI);

            if (sourceAI == this.GetMyPlayerAI())
            {
                CharacterData myCharacter = FriendManager.instance.GetMyCharacterData(csn);
                HUDManager.instance.SetCharacterSkillIcon(nextAI.characterId, nextAI.csn, myCharacter, false, sourceAI.partyIndex);
                nextAI.ChangeSkillIcon();

                // Camera, player reference and compass move to the form only when the camera was
                // following the source. Otherwise only the skill icons change.
                if (this.IsCameraTarget(sourceAI))
                {
                    this.SetCameraAI(nextAI);
                    this.SetMyPlayerAI(nextAI);
                    if (false == SharedData.autoPlay)
                    {
                        Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, nextAI, null);
                    }
                }
                LevelManager.instance.AttachAudioListener(true);
            }
            else    // other is transform
            {
                // For another party member, only the portrait texture for its csn is swapped.
                LevelUIManager.instance.ChangeTextureByCsn(nextAI.csn, nextAI.characterId);
            }

            // Turns the transform effect on for the source's slot; RestoreTransformPlayer turns it
            // off again.
            HUDManager.instance.SetBeyondEffect(true, sourceAI.partyIndex);

            if (nextAI._buffManager.IsExistPetrification() == false)
            {
                nextAI._buffManager.ClearPertification();
            }
            if (null != nextAI)
            {
                nextAI._aniCtrl.Play(transformAniName, false, false);
                // The transform animation plays once and is then followed by "wait" if the form
                // has that clip, or by "idle" if it does not.
                if (nextAI._aniCtrl.IsExist("wait"))
                {
                    nextAI._aniCtrl.PlayQueued("wait", false);
                }
                else
                {
                    nextAI._aniCtrl.PlayQueued("idle", false);
                }
                
            }

            // The bar is given the previous form's HP as its previous value and the new full HP as
            // its current value.
            if (null != nextAI.hpBar)
            {
                nextAI.hpBar.SetPreviousHP(nextAI.previousAI.status.hp, nextAI.previousAI.status.maxhp);
                nextAI.hpBar.SetHP(nextAI.status.hp, nextAI.status.maxhp);
            }
        }
    }

    /// <summary>
    /// Reverses TransformPlayer. The transformed form is hidden, the original is shown at the same
    /// place and rotation, the transform buffs are dropped and the remaining buffs are passed back.
    /// The original keeps its own stored HP. The "summon_friend" sound plays whenever bSound is set
    /// and the early checks pass, even if there is no original object to restore.
    /// </summary>
    public override void RestoreTransformPlayer(AI transformAI, bool bSound = true)
    {
        if (LevelUIManager.IsFading())
        {
            return;
        }
        if (null == transformAI || transformAI.IsDead())
        {
            return;
        }

        // 변신 전 저장
        long csn = transformAI.csn;

        if (transformAI == this.GetMyPlayerAI())
        {
            transformAI._skillManager.ResetSkill();
            LevelManager.instance.AttachAudioListener(false);
        }

        GameObject prevObject = null;
        if (null != transformAI.previousAI)
        {
            prevObject = transformAI.previousAI.cachedRootGameObject;
        }

        if (null != prevObject)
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

            // The original is enabled before the transformed form's position is read, so the
            // original is warped onto where the form stood.
            transformAI.cachedRootGameObject.SetActive(false);

            prevObject.SetActive(true);

            transformAI.EnforceIdleState();

            Vector3 prevPosition = transformAI.GetPosition();

            Unit unit = prevObject.GetComponent<Unit>();
            AI prevAI = unit.AI;
            prevAI._navAgent.Warp(prevPosition);

            // Removes this csn from the shared enable-transform record.
            SharedData.RemoveEnableTransformCsn(csn);

            prevAI.cachedRootTransform.rotation = transformAI.GetRotation();
            prevAI.isVirtualPad = transformAI.isVirtualPad;

            // 변신상태는 원래대로..
            if (transformAI == this.GetMyPlayerAI())
            {
                // 버프아이콘 삭제
                BuffData buffData = transformAI._buffManager.GetBuffData(BuffType.Transform_State);
                // For the controlled player, the icon of the passive skill that caused
                // Transform_State is switched off. The skill is looked up on the original
                // character by the buff's skill index.
                if (buffData != null)
                {
                    PassiveSkillData passiveSkillData = prevAI._skillManager.GetPassiveSkillData(buffData.skillIndex);
                    if (passiveSkillData != null)
                    {
                        LevelUIManager.instance.OffBuffIcon(passiveSkillData, prevAI.csn, buffData.skillIndex);
                    }
                }
            }

            // Both transform buffs are removed before copying, so the original does not get the
            // transformed state back.
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);

            // 버프 정보는 넘겨줘야..
            List<BuffData> buffListCache = new List<BuffData>();
            transformAI._buffManager.GetBuffList(ref buffListCache);
            transformAI._buffManager.ClearAllBuff(false);

            prevAI._buffManager.AddBuff(buffListCache.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(prevAI);

            prevAI._skillManager.ResetSkillCoolTime(false, prevAI.csn);

            // Puts the original back into the transformed form's list slot.
            this.SwapAI(transformAI, prevAI);

            if (transformAI == this.GetMyPlayerAI())
            {
                prevAI.ChangeSkillIcon();

                if (this.IsCameraTarget(transformAI))
                {
                    this.SetCameraAI(prevAI);
                    this.SetMyPlayerAI(prevAI);
                    if (false == SharedData.autoPlay)
                    {
                        Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, prevAI, null);
                    }
                }
            }
            else
            {
                LevelUIManager.instance.ChangeTextureByCsn(prevAI.csn, prevAI.characterId);
            }

            HUDManager.instance.SetBeyondEffect(false, transformAI.partyIndex);

            CharacterData myCharacter = FriendManager.instance.GetMyCharacterData(csn);
            // Unlike the transform path, this refresh runs for any member whose character data is
            // found. It is skipped when the lookup returns null.
            if (null != myCharacter)
            {
                HUDManager.instance.SetCharacterSkillIcon(prevAI.characterId, prevAI.csn, myCharacter, false, prevAI.partyIndex);
            }

            // HP.. 현재 체력 유지라서 굳이 셋팅할 필요 없음.

            prevAI._aniCtrl.SendEffectSignal("transform_end", 0.0f);

            // Both are checked because SetMyPlayerAI may already have made prevAI the player.
            if (transformAI == this.GetMyPlayerAI() || prevAI == this.GetMyPlayerAI())
            {
                LevelManager.instance.AttachAudioListener(true);
            }
        }

        if (bSound)
        {
            AudioManager.PlaySFX("summon_friend");
        }
    }
    public override AI GetAI(long csn)
    {
        // Returns the first member with a matching csn, or null when there is none.
        return myAIList.Find(delegate(AI ai)
        {
            return ai.csn == csn;
        });
    }

    public override void SetBossAnimation(int character, int regenPoint, float scale)
    {
        // Boss entrance animations are suppressed during the failure wait and after the game is
        // over.
        if (isDieWaitTime)
        {
            return;
        }
        if (this.isGameOver_)
        {
            return;
        }

        base.SetBossAnimation(character, regenPoint, scale);
    }
    /// <summary>
    /// Ends the round at once and reports it as game over. It stops updates, input, skill clicks,
    /// targeting, the monster-dead routine and mob regeneration, then sends OnGameOver by message
    /// name.
    /// </summary>
    public override void OnForceClear()
    {
        if (Time.timeScale < 0.0f)
        {
            return;
        }

        this.updateEnabled_ = false;
        this.controlEnabled_ = false;
        this.skillClickEnabled_ = false;
        LevelUIManager.instance.SetMoveTarget(null);
        LevelUIManager.instance.SetMonsterTarget(null, true);

        // StopCoroutine with a string stops only coroutines that were started by that same name.
        StopCoroutine("AllMonsterDeadRoutine");
        LevelRoundData.instance.StopCoroutine_RegenRoutine();

        this.isGameOver_ = true;
        LevelUIManager.instance.SendMessage("OnGameOver");
    }

    #endregion

    #region Protected, private

    #region MonoBehaviour
    /// <summary>
    /// The static instance is set first, so the components added next can reach this level.
    /// AddComponent runs each component's Awake immediately, which lets TeamBuffManager.instance be
    /// used on the very next lines. LoadStage comes last, after every helper component exists.
    /// </summary>
    protected override void Awake()
    {
        LevelManager.instance = this;

        // Shader.Find returns null for a shader that is not included in the build.
        vertexListSharder = Shader.Find("Transparent/VertexLit");
        baseCharacterShader = Shader.Find("Shader Forge/base_Character");

        this.gameObject.AddComponent<LevelRoundData>();
        this.gameObject.AddComponent<GimmickManager>();
        this.gameObject.AddComponent<CooltimeManager>();

        this.gameObject.AddComponent<DelayBuffScheduler>();
        this.gameObject.AddComponent<CharacterCombo.ComboManager>();
        this.gameObject.AddComponent<TeamBuffManager>();

        AddDelegate(ref onLoadLevelStartDelegate, TeamBuffManager.instance.LoadLevelStart);
        AddDelegate(ref onLoadLevelCompleteDelegate, TeamBuffManager.instance.LoadLevelComplete);

        this.LoadStage(SharedData.stageIndex);
    }
    protected override void Start()
    {
        base.Start();

        // Fades in at once after the base start-up.
        LevelUIManager.instance.FadeInNow();
    }
    protected override void Update()
    {
        // While a fade is running, nothing below runs: no animation, no HUD HP and no clear check.
        if (LevelUIManager.IsFading())
        {
            return;
        }

        this.UpdateAnimation();

        for (int i = 0; i < myAIList.Count; ++i)
        {
            AI ai = myAIList[i];
            if (null != ai)
            {
                // A transformed member is shown with its original form's status, so the slot's bar
                // tracks the owner's HP instead of the form's full pool.
                CharacterStatus status = ai.IsTransform ? ai.previousAI.status : ai.status;
                HUDManager.instance.UpdatePvPHP(i, status.hp, status.maxhp);
                if (CommonData.NpcIndex == ai.partyIndex)
                {
                    // Long arithmetic keeps the product from overflowing. For example, maxhp 1000
                    // gives a threshold of 300, so hp 299 shows the warning and hp 300 does not.
                    bool isWarning = status.hp < (status.maxhp * 3L / 10L);
                    if (null != ai.hpBar)
                    {
                        ai.hpBar.ShowWarning(isWarning);
                    }
                    LevelUIManager.instance.ShowWarningSprite(isWarning);

                    // 543 제압 NPC 체력표시
                    if (true == SharedData.IsChaosGuard() && null != ai.effectOnOff)
                    {
                        // Passes HP as a percentage, for example 250 of 1000 gives 25.
                        ai.effectOnOff.SetOn((float)status.hp / (float)status.maxhp * 100);
                    }
                }
            }
        }

        // 게임오버거나 클리어이면 업데이트 하지 않는다
        if (!updateEnabled_)
        {
            // The HUD above keeps updating after a clear or game over, but the clear check below
            // does not.
            return;
        }
        if (LevelRoundData.instance)
        {
            _monsterAIList = LevelRoundData.instance.GetMobAIList();
            if (LevelRoundData.instance.IsAllKeyMonsterDead())
            {
                // SetGameClear sets updateEnabled_ to false straight away, so this coroutine
                // starts only once even though Update runs every frame.
                StartCoroutine("SetGameClear", 0.1f);
            }
            else
            {
                UpdateSwitches();
            }
        }

    }

    /// <summary>
    /// Runs the camera-obstruction fade on every physics step, but only in guard or protect mode.
    /// </summary>
    void FixedUpdate()
    {
        // 제압 보호  전부 충돌되는곳  투명하게 해준다.
        if (true == SharedData.IsChaosGuard() || true == SharedData.IsChaosProtect())
        {
            SetObjTransParent();
        }

    }
    #endregion

    protected override void OnLoadLevelStart()
    {
        // 카메라 참조
        GetPlayerTargetCamera();
    }
    /// <summary>
    /// Resets the boss HP state, prepares the round cache with mobs disabled, hides the level UI,
    /// and registers this level as a camera observer. The observer is released again in
    /// OnStateTimerEnd.
    /// </summary>
    protected override void OnLoadLevelComplete()
    {
        maxHp = 0;
        iswarning = false;

        // 기본값 셋팅
        LevelRoundData.instance.CreateCache();
        LevelRoundData.instance.SetMobAIEnable(false);
        LevelUIManager.instance.DestoryBuffIcon();
        LevelUIManager.instance.FadeIn();
        LevelUIManager.instance.ClearSummonEffectObjs();
        ShowLevelUI(false, true);

        this.PlayBGM();

        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            pveCamera.AddObserver(this);
            pveCamera.SetStartTarget();
        }

        HUDManager.instance.SetPlayerImages();

        SharedData.continue_cash = 0;
    }
    protected override void OnRestart()
    {
        LevelBase_pvp.instance.Restart();
        ResultPanel.RestartPanel();
        LevelUIManager.instance.SetCameraDesc(true);

        // Clearing the party and the failure flag lets the next run register members and animate
        // the boss again.
        myAIList.Clear();

        this.isDieWaitTime = false;
        base.OnRestart();
    }
    protected override void OnAnimationEnd()
    {
        // Puts the time scale back to normal. Control is re-enabled only while LevelScoreData is
        // still updating.
        Time.timeScale = 1.0f;
        if (LevelScoreData.instance._update)
        {
            LevelManager.instance.SetControlEnabled(true);
        }
    }
    protected override GameObject GetMainCameraObject()
    {
        // Returns null when no camera component was found.
        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            return pveCamera.camera.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Moves control to slot index. The camera follows only if the new player exists and is alive,
    /// but the HUD slot image changes in every case.
    /// </summary>
    void ChangeSlot(int index, bool isDie = false)
    {
        // 캐릭터 교체 (슬롯 바꾼 사람 없으면 다시)
        if (this.TagPlayer(index) && (_myPlayerAI != null && false == _myPlayerAI.IsDead()))
        {
            SetCameraAI(_myPlayerAI);
        }
        HUDManager.instance.SetChangePlayerImg(index);
    }


    /// <summary>
    /// Unlocks the current player and locks every other member, including the NPC.
    /// </summary>
    void SetAIController()
    {
        for (int i = 0; i < myAIList.Count; ++i)
        {
            // 조종가능
            if (myAIList[i] == GetMyPlayerAI())
            {
                myAIList[i]._controlLock = false;
            }
            else
            {
                // 컨트롤 잠금
                myAIList[i]._controlLock = true;
            }
        }
    }
    /// <summary>
    /// Looks up the scene's camera on every call. If none exists, it instantiates the camera
    /// prefab, shifted by the start point position, so later calls find that instance.
    /// </summary>
    PVECamera GetPlayerTargetCamera()
    {
        PVECamera pveCamera = FindObjectOfType(typeof(PVECamera)) as PVECamera;
        if (null == pveCamera)
        {
            GameObject prefab = AssetBundleLoader.Load<GameObject>("etc/PVECamera.prefab");
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.position = go.transform.position + GetStartPointPosition();
            pveCamera = go.GetComponent<PVECamera>();
        }

        return pveCamera;
    }
    /// <summary>
    /// Gives next the lock and target of prev, then replaces every list entry equal to prev. If
    /// either argument is null, neither the list nor the AIs change.
    /// </summary>
    void SwapAI(AI prev, AI next)
    {
        if (null == prev || null == next)
        {
            return;
        }

        next._controlLock = prev._controlLock;
        next.SetTargetObject(prev.targetObject);

        for (int i = 0; i < myAIList.Count; ++i)
        {
            if (myAIList[i] == prev)
            {
                myAIList[i] = next;
            }
        }
    }
    void SetCamCenter()
    {
        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            pveCamera.SetCentroindTarget();
        }
    }
    bool IsCameraTarget(AI ai)
    {
        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            // False when there is no camera. Otherwise the camera decides whether it is following
            // the AI's root transform.
            return pveCamera.IsTarget(ai.cachedRootTransform);
        }

        return false;
    }

    /// <summary>
    /// Raises isDieWaitTime during the delay, then centres the camera, disables update, input and
    /// skills, marks the game over and sends OnGameOver.
    /// </summary>
    IEnumerator SetGameOverFail(float delay)
    {
        isDieWaitTime = true;

        yield return new WaitForSeconds(delay);

        isDieWaitTime = false;

        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera)
        {
            pveCamera.SetCentroindTarget();
        }

        this.updateEnabled_ = false;
        this.controlEnabled_ = false;
        this.skillClickEnabled_ = false;
        this.isGameOver_ = true;
        // 게임오버창 켜기 <- 논리적으로 종료한것과 연출을 개별처리해야함
        LevelUIManager.instance.SendMessage("OnGameOver");
    }
    IEnumerator SetGameClear(float delay)
    {
        // Input and updates stop before the delay, and play runs at half speed. With the 0.1 s
        // delay from Update, the result panel message comes about 0.2 real seconds later.
        LevelUIManager.instance.SetMoveTarget(null);
        LevelUIManager.instance.SetMonsterTarget(null, true);
        StartCoroutine("ClearRoundData");
        this.updateEnabled_ = false;
        this.controlEnabled_ = false;
        this.skillClickEnabled_ = false;
        this.isGameOver_ = true;
        Time.timeScale = 0.5f;

        for (int i = 0; i < myAIList.Count; ++i)
        {
            AI ai = myAIList[i];
            // Only living non-NPC members play the success animation.
            if (null != ai && false == ai.IsDead() && CommonData.NpcIndex != ai.partyIndex)
            {
                PlaySuccessAnimation(ai.cachedRootGameObject);
            }
        }


        yield return new WaitForSeconds(delay);

        LevelUIManager.instance.SendMessage("OnLevelClear");

        AudioManager.PlaySFX("Stage clear");
    }

    /// <summary>
    /// Expects a 1-based slot number, so 1 selects list index 0. Dead or null members are ignored,
    /// and nothing happens without a camera.
    /// </summary>
    void OnClickPlayerImage(int index)
    {
        // 1 ~ +
        index--;
        var pveCamera = GetPlayerTargetCamera();
        if (null != pveCamera && myAIList.Count > index)
        {
            AI ai = myAIList[index];
            if (null != ai && false == ai.IsDead())
            {
                // 캐릭터 교체
                this.ChangeSlot(index);
            }
        }
    }

    /// <summary>
    /// Only state 3 is handled. It starts actual play; all other states do nothing.
    /// </summary>
    public void OnStateTimerEnd(int state)
    {
        switch (state)
        {
            case 3:
                ChatUI.Show(true);
                ShowLevelUI(true, true);
                #region BuffIcon
                if (null != myAIList)
                {
                    for (int i = 0; i < myAIList.Count; ++i)
                    {
                        AI ai = myAIList[i];
                        // Icons are added per member and per passive skill, with j as the icon
                        // index and i as the slot.
                        for (int j = 0; j < ai._skillManager.PassiveSkillList.Count; ++j)
                        {
                            LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[j], ai.csn, j, i);
                        }

                    }
                }
                #endregion

                if (null != LevelLoader.instance)
                {
                    GameObject Player = LevelLoader.instance.myPlayer;
                    if (null != Player)
                    {
                        // The player AI is taken from the loader's player object rather than from
                        // myAIList.
                        _myPlayerAI = Player.GetComponent<Unit>().AI;
                    }
                }

                var pveCamera = GetPlayerTargetCamera();
                if (null != pveCamera)
                {
                    // Drops observers, including this level, which was added in
                    // OnLoadLevelComplete.
                    pveCamera.ClearObserver();
                }

                // Mobs start acting and respawning, every member except the player is locked, and
                // input is enabled. One second later ControlSetting switches to slot 0, and the
                // region buffs are applied right away.
                LevelRoundData.instance.SetMobAIEnable(true);
                LevelRoundData.instance.StartMobRegen();
                this.SetAIController();

                this.SetControlEnabled(true);

                StartCoroutine(ControlSetting(1.0f));
                this.SetAddBuff();
                break;
            default:
                break;
        }

    }

    /// 540 체력 바 셋팅
    void OnSetBossHp(int maxhp)
    {
        // Stores the boss maximum HP for OnBossHp. In advance mode it builds a detached AI
        // carrying only a full status and hands it to the chaos HP bar after 1.5 s.
        maxHp = maxhp;
        if (true == SharedData.IsChaosAdvance())
        {
            AI ai = new AI();
            ai.status = new CharacterStatus();
            ai.status.hp = maxhp;
            ai.status.maxhp = maxhp;
            StartCoroutine(ShowBossNpbarL(ai));
        }
    }

    /// <summary>
    /// 지역효과에 해당하는 캐릭터들에 버프 적용.
    /// </summary>
    void SetAddBuff()
    {
        // Looks up the region effect data for the current stage. Each member is compared with
        // every class, group and attack-type entry, and entries equal to -1 are skipped. Each
        // match applies the whole buff id list, so a member that matches both a class entry and a
        // group entry gets AddBuff called twice for each id.
        RegionEffectData regionEffectData = RegionEffectTableManager.Instance.GetRegionEffectData(SharedData.stageIndex);
        if ( null!= regionEffectData)
        {
            for (int i = 0; i < myAIList.Count; i++)
            {
                AI checkAi = myAIList[i];
                if (null != checkAi)
                {
                    CharacterData tmpCharacterData = CharacterDataManager.instance.GetCharacterData(checkAi.csn);

                    if (null != tmpCharacterData)
                    {
                        //ClassType
                        for(var j = 0; j < regionEffectData.characterClass.Count; ++j)
                        {
                            if(regionEffectData.characterClass[j] != -1 && regionEffectData.characterClass[j] == (int)tmpCharacterData.characterClass)
                            {
                                for (int k = 0; k < regionEffectData.buffid.Count; k++)
                                {
                                    SetBuff(checkAi, regionEffectData.buffid[k]);
                                }
                            }
                        }
                        //GroupType
                        for (var j = 0; j < regionEffectData.characterGroup.Count; ++j)
                        {
                            if (regionEffectData.characterGroup[j] != -1 && regionEffectData.characterGroup[j] == (int)tmpCharacterData.characterGroup)
                            {
                                for (int k = 0; k < regionEffectData.buffid.Count; k++)
                                {
                                    SetBuff(checkAi, regionEffectData.buffid[k]);
                                }
                            }
                        }
                        //AttackType
                        for (var j = 0; j < regionEffectData.attacktype.Count; ++j)
                        {
                            if (regionEffectData.attacktype[j] != -1 && regionEffectData.attacktype[j] == (int)tmpCharacterData.characterAttackType)
                            {
                                for (int k = 0; k < regionEffectData.buffid.Count; k++)
                                {
                                    SetBuff(checkAi, regionEffectData.buffid[k]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void SetBuff(AI ai, int buffid)
    {
        // An id missing from the shared buff table is skipped. A found template is copied into a
        // new BuffData with the receiving AI set as its own caster.
        BuffData2 tmpBuffData = SkillManager.commonBuff_.GetBuff(buffid);
        if (null != tmpBuffData)
        {
            BuffData buffData = new BuffData(tmpBuffData);
            buffData.SetCaster(ai);
            ai._buffManager.AddBuff(buffData);
        }
    }

    IEnumerator ControlSetting(float delay)
    {
        // Waits one second after play starts before handing control to slot 0 and turning on
        // character control.
        yield return new WaitForSeconds(delay);

        // 첫번째 슬롯으로 바꾼다.
        OnClickPlayerImage(1);

        // 캐릭터 플레이 활성화
        ChangeCtrlState.instance.OnChangeCtrl();
    }
    #endregion

    /// <summary>
    /// In guard mode, a trigger fired by the NPC clears the stage after the delay. Any other
    /// trigger, including any trigger outside guard mode, fails it.
    /// </summary>
    void OnActionTriggerStep(AI ai)
    {
        if (true == SharedData.IsChaosGuard() && null != ai && CommonData.NpcIndex == ai.partyIndex)
        {
            StartCoroutine(SetGameClear(GAMEOVER_WAIT_DELAY_SEC));
        }
        else
        {
            StartCoroutine(SetGameOverFail(GAMEOVER_WAIT_DELAY_SEC));
        }

    }

    void OnBossHp(int hp)
    {
        LevelUIManager.instance.SetBossHp(hp);

        // Integer math truncates, so maxHp 1000 warns below 300, and maxHp 15 warns below 4 (45 /
        // 10).
        bool isWarning = hp < (maxHp * 3 / 10);
        LevelUIManager.instance.ShowWarning(isWarning);
        iswarning = isWarning;
    }

    IEnumerator ShowBossNpbarL(AI _ai)
    {
        // Waits 1.5 seconds before showing the bar.
        yield return new WaitForSeconds(1.5f);
        LevelUIManager.instance.ShowChaosHpBar(_ai);
      
    }

    // 제압 보호  전부 충돌되는곳  투명하게 해준다.
    void SetObjTransParent() 
    {
        // Runs only when both the player controller and a main camera exist.
        if (null != this.bounder && null != Camera.main)
        {
            Transform trans = this.transform;
            Bounds bounds = this.bounder.bounds;
            Vector3 boundPosition = trans.TransformPoint(bounds.center);
            Vector3 cameraPosition = Camera.main.transform.position;


            // Casts from the player's bounds centre towards the main camera, to find what stands
            // between them.
            Ray ray = new Ray(boundPosition, cameraPosition - boundPosition);
            RaycastHit hit;

            // The bool result is ignored. When nothing is hit, hit keeps its default value and its
            // collider is null, so the check below fails.
            Physics.Raycast(ray, out hit);

            List<GameObject> list = new List<GameObject>();

            // Only a hit on the NPC's root object counts, and only if it is tagged Player, is not
            // named after this object and does not have "Bip" in its name.
            if (null != hit.collider && gameObject.name != hit.collider.name &&
                false == hit.collider.name.Contains("Bip") && hit.collider.CompareTag("Player") && 
                null != npcObj && npcObj == hit.transform.gameObject)
            {
                list.Add(hit.transform.gameObject);
            }


            for (int i = 0; i < list.Count; ++i)
            {
                GameObject obstacleObject = list[i];


                if (null != obstacleObject)
                {
                    // Renderers are faded only when the object was not blocking last step, matched
                    // by name. They get the vertex-lit shader and half alpha on _Color. Reading
                    // .material gives each renderer its own material instance.
                    if (true == (null == listPrevObject.Find(delegate(GameObject inObject)
                    {
                        return inObject.name == obstacleObject.name;
                    })))
                    {
                        if (null != skinnMeshRender)
                        {
                            for (int j = 0; j < skinnMeshRender.Length; ++j)
                            {
                                SkinnedMeshRenderer skinMeshRenderObj = skinnMeshRender[j];

                                if (null != skinMeshRenderObj)
                                {
                                    skinMeshRenderObj.material.shader = vertexListSharder;
                                    if (skinMeshRenderObj.material.HasProperty("_Color"))
                                    {
                                        Color ObjColor = skinMeshRenderObj.material.GetColor("_Color");
                                        skinMeshRenderObj.material.SetColor("_Color"
                                                                            , new Color(ObjColor.r
                                                                                        , ObjColor.g
                                                                                        , ObjColor.b
                                                                                        , 0.5f));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Previous blockers missing from this step's list get the base character shader back.
            for (int i = 0; i < listPrevObject.Count; ++i)
            {
                GameObject obstacleObject = listPrevObject[i];

                if (null != obstacleObject)
                {
                    if (null != skinnMeshRender)
                    {
                        if (true == (null == list.Find(delegate(GameObject inObject)
                        {
                            return inObject.name == obstacleObject.name;
                        })))
                        {
                            for (int j = 0; j < skinnMeshRender.Length; ++j)
                            {
                                SkinnedMeshRenderer skinMeshRenderObj = skinnMeshRender[j];

                                if (null != skinMeshRenderObj)
                                {
                                    skinMeshRenderObj.material.shader = baseCharacterShader;
                                }
                            }
                        }
                    }
                }
            }

            // This step's blockers become the comparison list for the next physics step.
            listPrevObject = list;
        }
    }

}
