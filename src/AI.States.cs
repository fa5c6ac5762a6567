/*
 * Drives a unit's per-frame behaviour and switches it between its State components. Update returns
 * at once while time is paused or a stage animation plays. Otherwise it refreshes scale and score,
 * hides HP and profile UI on death, and drops dead or inactive targets. Under auto control it
 * picks a target and fires at most one eligible active skill, then lets the skill manager update
 * and may tag or summon a partner. SetState turns each State component on or off to match the
 * requested one and runs the death side effects. SetTargetObject handles target-lock and taunt
 * buffs and can start a timed retarget coroutine, and the public hit entry points all forward to
 * _GotoHitState.
 */
using AssetBundles;
using Monster;
using Fbs;
using Proud;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CardLevelInfo = Monster.MonsterCard.CardLevelInfo;


public partial class AI : IComponentBase
{
    private void Update()
    {
        // When paused (timeScale zero or below) or during a stage animation the method returns
        // before the try block, so the skill manager's ManualUpdate in the finally block is
        // skipped for that frame too.
        if (Time.timeScale <= 0 || StageAnimationUI.IsPlaying())
            return;

        // Any exception thrown inside this block is caught and discarded, and the finally step
        // still runs, so skill updates continue even when targeting or skill choice throws partway
        // through.
        try
        {
            UpdateScale();
            UpdateBonusScore();

            // A dead unit still runs the rest of this frame; only its HP sliders and profile image
            // are hidden here, each guarded because the bar or its parts may be absent.
            if (IsDead())
            {
                if (null != _hpBar && null != _hpBar.uiSlider)
                    NGUITools.SetActive(_hpBar.uiSlider.gameObject, false);
                if (null != _hpBar && null != _hpBar.uiPerviousSlider)
                    NGUITools.SetActive(_hpBar.uiPerviousSlider.gameObject, false);
                if (null != _profileImage)
                {
                    NGUITools.SetActive(_profileImage.uiTexture.gameObject, false);
                    NGUITools.SetActive(_profileImage.uiSprite.gameObject, false);
                }
            }
            // The target is released through OnTargetDead when its object has been deactivated or,
            // when it carries an AI, when that AI reports itself dead.
            if (targetObject != null)
            {
                if (_targetAI != null)
                {
                    if (!targetObject.activeSelf)
                        OnTargetDead();
                    else
                        if (_targetAI.IsDead())
                    {
                        // For a player with an enabled navigation agent, movement and agent-driven
                        // rotation are halted and the unit goes idle, but only when no skill is in
                        // progress, so a running skill keeps its movement.
                        if (null != _navAgent && _navAgent.enabled && IsPlayer())
                        {
                            if (!_skillManager.IsUsingSkill())
                            {
                                _navAgent.Stop(true);
                                _navAgent.updatePosition = false;
                                _navAgent.updateRotation = false;
                                GotoIdleState();
                            }
                        }
                        OnTargetDead();
                    }
                }
                else
                {
                    if (!targetObject.activeSelf)
                        OnTargetDead();
                }
            }

            // The HUD level is refreshed only for the local player's normal summon, and only
            // outside PvP, PvE and Chaos.
            if (summonType == SummonType.Normal &&
                !SharedData.IsPvPMode() && !SharedData.IsPvEMode() && SharedData.GetGameMode() != GameMode.Chaos &&
                IsMyPlayer())
            {
                HUDManager.instance.UpdateLevel(status.level);
            }

            // With no level manager or control disabled, targeting and skill use stop here; the
            // finally block tests the same condition, so skills are not updated either.
            if (null == LevelManager.instance || !LevelManager.instance.isControlEnabled())
                return;

            bool AIControl = false;
            if (!AIControl)
            {
                bool pvp = SharedData.IsPvPMode();
                bool pve = SharedData.IsPvEMode();
                bool chaos = SharedData.GetGameMode() == GameMode.Chaos;

                // Automatic control covers the local player's normal summon with auto-play on,
                // every unit in PvP, and units in PvE or Chaos only while _controlLock is set.
                if ((summonType == SummonType.Normal && IsMyPlayer() && IsAutoPlay) || (pvp || ((pve || chaos) && _controlLock)))
                {
                    // Target search widens in steps: first within the range of skill 0, then
                    // within the dash range if that found nothing.
                    if (targetObject == null)
                        SetTargetObject(FindClosestTargetForAutoPlay(_skillManager.SkillList[0].Range), _AIPropIdx);

                    if (targetObject == null)
                        SetTargetObject(FindClosestTargetForAutoPlay(data.dashRange), _AIPropIdx);

                    // In PvP, unless a record is being replayed, FindTargetForPvP replaces
                    // whatever was found above, and its result is passed on even when it is null.
                    if (pvp && SharedData.recordMode != RecordMode.Play)
                    {
                        SetTargetObject(FindTargetForPvP());
                    }

                    // PvE and Chaos make one last search with range 0 when both ranged searches
                    // failed.
                    if ((pve || chaos))
                    {
                        if (targetObject == null)
                            SetTargetObject(FindClosestTargetForAutoPlay(0f), _AIPropIdx);
                    }

                    if (targetObject != null)
                    {
                        // The target marker is set with the second argument false only in PvE.
                        LevelUIManager.instance.SetMonsterTarget(targetObject, !pve);
                        if (!IsReviveState())
                        {
                            // In PvP and PvE the unit does not enter the targeted state while in
                            // the hit state; in other modes it does so even while being hit.
                            if ((!pvp && !pve) || !IsHitState())
                                GotoTargetedState(targetObject);
                            // Skills may be chosen when not in the hit state, or during a hit
                            // whose type is neither Strong nor ForceMoveToStrong.
                            if (!IsHitState() || (IsHitState() && (_hitData.hitType != HitType.Strong && _hitData.hitType != HitType.ForceMoveToStrong)))
                            {
                                // This reduces to "not PvP, or PvP not replaying a record", so a
                                // PvP replay never chooses skills here.
                                if (!pvp || (pvp && SharedData.recordMode != RecordMode.Play))
                                {
                                    // Box targets never trigger active skills.
                                    if (_targetAI != null && !_targetAI.IsBox())
                                    {
                                        // Index 0 is skipped; the other skills are tried in order
                                        // and the loop breaks after the first one that passes
                                        // every check, so at most one skill starts per frame.
                                        int cnt = _skillManager.SkillList.Count;
                                        for (int idx = 1; idx < cnt; ++idx)
                                        {
                                            // A skill is considered only if it is active,
                                            // currently usable, and no active skill is already
                                            // running.
                                            if(_skillManager.IsActiveSkill(idx) 
                                                && _skillManager.IsUseable(idx)
                                                && !_skillManager.IsUsingActiveSkill())
                                            {
                                                //? HP체크 여부 효율직 판정 로직
                                                if (!CheckActiveHealSkill(idx, BuffType.Heal)) continue;
                                                // Each Check* call returns true when the skill
                                                // carries no buff of the given type, so these lines
                                                // act as a chain of gates in which only the skill's
                                                // own buff kinds can block it; a blocked skill moves
                                                // the loop to the next index.
                                                if (!CheckActiveHealSkill(idx, BuffType.salvation)) continue;

                                                //? 도트힐 소거 스킬 효율적 판정 로직
                                                if (!CheckActiveCleanseSkill(idx, BuffType.salvation)) continue;
                                                // Cleanse-style gates pass when a debuff is present
                                                // on the relevant units, and otherwise only when
                                                // that buff's time is non-zero.
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Heal_Cleanse)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Heal2_Cleanse)) continue;

                                                //? HP 조건 추가 로직
                                                if (!CheckActiveHeal2Skill(idx, BuffType.Heal2)) continue; //? < 0.5

                                                //? HP 조건 추가 로직
                                                if (!CheckActiveHealSkill(idx, BuffType.Heal_L)) continue;


                                                //? 그 외 스킬
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.savetime)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse_P)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse_Pet)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse_E)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse_Ani)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Cleanse_Legendary)) continue;

                                                if (!CheckActiveCleanseSkill(idx, BuffType.Resist)) continue;
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Wisdom)) continue;

                                                //? 웃음 그 외 버프가 뭉쳐있는곳
                                                if (!CheckActiveCleanseSkill(idx, BuffType.Amuse)) continue;




                                                //? 기존 로직
                                                if (_skillManager.SkillList[idx].condition != SkillCondition.None)
                                                {
                                                    // A conditional skill fires only when condSkillTable
                                                    // lists its index under its condition; a missing
                                                    // condition key or a missing index skips the skill.
                                                    if (!condSkillTable.ContainsKey(_skillManager.SkillList[idx].condition) || !condSkillTable[_skillManager.SkillList[idx].condition].Contains(idx))
                                                        continue;
                                                }
                                                // Silence blocks every skill, while a skill lock
                                                // blocks only the indices ContainLockSkill reports.
                                                if (_buffManager.IsExistSilence())
                                                    continue;
                                                if (_buffManager.IsExistSkillLock())
                                                {
                                                    if (ContainLockSkill(idx))
                                                        continue;
                                                }
                                                // After UseSkill the break ends the search, so
                                                // lower-priority skills wait for a later frame.
                                                UseSkill(idx);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            // The skill manager advances on every unpaused frame with control enabled, including
            // frames where the try body threw.
            if (null != LevelManager.instance && LevelManager.instance.isControlEnabled())
                _skillManager.ManualUpdate();
        }


        // Auto tag or summon is attempted for the local auto-playing player. The player must not
        // be healing, transforming or owning a shadow, must be outside PvE and guild occupation,
        // and IsGraeaterHPRate against the configured change rate must be false.
        if (IsMyPlayer() && IsAutoPlay &&
            !_skillManager.IsUsingHealSkill() &&
            !IsTransform &&
            !LevelManager.instance.bTransforming &&
            null == shadowOwnAI &&
            !SharedData.IsPvEMode() && !SharedData.isGuildOccupy &&
            !IsGraeaterHPRate(TManager<GameConfig>.Instance.characterChangeRate))
        {
            CheckAndTag();
        }

        // Idle-play detection runs only when the movable check is on, for own, summoned or mob
        // units on world dungeon or daily stages, and never in the tutorial.
        if (CommonData.IsUseMovableCheck && (IsMyPlayer() || IsSummonPlayer() || IsMob()) &&
            (SharedData.IsWorldDungeonStage() || SharedData.IsDailyStage()) &&
            !SharedData.IsTutorial())
        {
            CheckNonPlay();
        }
    }

    /// <summary>
    /// Returns true when the skill has no buff of this type. Otherwise, in party play with a
    /// maintained buff, it returns true if any living teammate from GetPvPTeamAIList fails
    /// IsGraeaterHPRate(0.5f). Outside that case it checks this unit alone. For example, in solo
    /// play, if this unit passes IsGraeaterHPRate(0.5f) the result is false and Update skips the
    /// skill.
    /// </summary>
    private bool CheckActiveHealSkill(int skillIndex, BuffType type)
    {
        if (_skillManager.isSkillHasBuff(skillIndex, type))
        {
            if (SharedData.IsPartyPlayMode() && _skillManager.isSkillHasMaintainBuff(skillIndex))
            {
                var _pvpTeam = GetPvPTeamAIList();
                for (int tmp = 0; tmp < _pvpTeam.Count; ++tmp)
                {
                    var tmpAI = _pvpTeam[tmp];
                    if (tmpAI != null && !tmpAI.IsDead() && !tmpAI.IsGraeaterHPRate(0.5f))
                        return true;
                }
            }
            else
            {
                if (!IsGraeaterHPRate(0.5f))
                    return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same gate as CheckActiveHealSkill, except that the team-wide HP check applies in any party
    /// play, whether or not the skill has a maintained buff.
    /// </summary>
    private bool CheckActiveHeal2Skill(int skillIndex, BuffType type)
    {
        if (_skillManager.isSkillHasBuff(skillIndex, type))
        {
            if (SharedData.IsPartyPlayMode())
            {
                var _pvpTeam = GetPvPTeamAIList();
                for (int tmp = 0; tmp < _pvpTeam.Count; ++tmp)
                {
                    var tmpAI = _pvpTeam[tmp];
                    if (tmpAI != null && !tmpAI.IsDead() && !tmpAI.IsGraeaterHPRate(0.5f))
                        return true;
                }
            }
            else
            {
                if (!IsGraeaterHPRate(0.5f))
                    return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when the skill lacks this buff. Otherwise it returns true as soon as a debuff
    /// is found: on any non-null teammate in party play with a maintained buff (dead or alive), or
    /// on this unit otherwise. With no debuff found, the result falls back to whether the buff data
    /// has a non-zero time.
    /// </summary>
    private bool CheckActiveCleanseSkill(int skillIndex, BuffType type)
    {
        if (_skillManager.isSkillHasBuff(skillIndex, type))
        {
            var data = _skillManager.GetBuffData(skillIndex, type);
            // For example, a buff time of 5 lets the skill pass even with no debuff present, while
            // a time of 0 holds it back until a debuff appears.
            bool enableCleanse = data.time != 0;

            if (SharedData.IsPartyPlayMode() && _skillManager.isSkillHasMaintainBuff(skillIndex))
            {
                var _pvpTeam = GetPvPTeamAIList();
                for (int tmp = 0; tmp < _pvpTeam.Count; ++tmp)
                {
                    var tmpAI = _pvpTeam[tmp];
                    if (tmpAI != null && tmpAI._buffManager.HasDebuff())
                        return true;
                }
            }
            else
            {
                if (_buffManager.HasDebuff())
                    return true;
            }
            return enableCleanse;
        }
        return true;
    }



    /// <summary>
    /// Scans deck slots 1 then 0, skipping slots on tag cooldown or without an AI, and keeps the
    /// last slot whose IsGraeaterHPRate(0f) holds, so slot 0 wins when both qualify. Example: both
    /// qualify, so slot 0 is tagged; only slot 1 qualifies, so slot 1 is tagged; neither qualifies,
    /// so CheckAndSummon runs instead.
    /// </summary>
    private void CheckAndTag()
    {
        int tagableIndex = -1;
        float criticalRate = 0f;

        for (int i = 1; i >= 0; --i)
        {
            if (!LevelManager.instance.isTagCooltime(i))
            {
                var aiComponent = LevelManager.instance.GetDeckPlayerAI(i);
                if (aiComponent == null) continue;

                if (aiComponent.IsGraeaterHPRate(criticalRate))
                {
                    tagableIndex = i;
                }
            }
        }

        if (tagableIndex != -1)
        {
            LevelManager.instance.TagPlayer(tagableIndex);
        }
        else
        {
            CheckAndSummon();
        }
    }

    /// <summary>
    /// Requests a party summon only while this unit is alive, a summon AI exists and no summon is
    /// already in progress, and plays the summon sound after the request.
    /// </summary>
    private void CheckAndSummon()
    {
        if (IsDead())
            return;

        var aiComponent = LevelManager.instance.GetSummonAI();
        if (aiComponent == null)
            return;

        if (LevelManager.instance.isSummoning())
            return;

        LevelManager.instance.SummonParty();
        AudioManager.PlaySFX("summon_friend");
    }

    /// <summary>
    /// Null requests, an already-enabled state, and any request while the die state is enabled are
    /// ignored, so SetState cannot leave death; EnforceIdleState switches back directly instead.
    /// </summary>
    protected void SetState(State state)
    {
        if (null == state || state.enabled || (dieState != null && dieState.enabled))
            return;

        // Each present state is enabled only if it is the requested one; the die state is handled
        // separately because entering it has side effects.
        if (idleState != null) idleState.enabled = (state == idleState);
        if (targetedState != null) targetedState.enabled = (state == targetedState);
        if (hitState != null) hitState.enabled = (state == hitState);

        if (dieState != null)
        {
            if (state == dieState)
            {
                // buff 몬스터 부활
                if (_buffManager.IsExist(BuffType.Revival) && !_buffManager.IsExist(BuffType.UnableToRevival))
                {
                    // A revival buff without UnableToRevival turns death into revival: the nested
                    // SetState enables the revive state and sets _curState, and the die state is
                    // never enabled.
                    GotoReviveState();
                    return;
                }
                else if (IsReviveState())
                {
                    // A unit that is already reviving ignores the death request and keeps its
                    // earlier states switched off.
                    return;
                }
                else if (IsPlayer() && !IsTransform)
                {
                    // A non-transformed player clears its passive buff icons and fires its OnDead
                    // and OnDead2 conditions and the per-dead-party-member conditions before the
                    // die state is switched on.
                    LevelUIManager.instance.CancelBuffIcon(_skillManager.PassiveSkillList, _skillManager.projMgr, true, csn);

                    // 패시브 스킬에의한 버프 취소
                    ProcessSkillConditionOn(SkillCondition.OnDead);

                    ProcessSkillConditionOn(SkillCondition.OnDead2);

                    // 사망한 파티원 하나당 효과 발동
                    ProcessSkillConditionOnDeadParty(SkillCondition.OnDead2);
                    ProcessSkillConditionOnDeadParty(SkillCondition.OnDead3);
                }

                // The hitter recorded in _hitData, when known, gets its OnKill and OnKill2
                // conditions.
                if (_hitData != null && null != _hitData.ai)
                {
                    _hitData.ai.ProcessSkillConditionOn(SkillCondition.OnKill);
                    _hitData.ai.ProcessSkillConditionOn(SkillCondition.OnKill2);
                }

                ProcessSkillConditionOnKill2();
                // The die state is enabled only after the condition hooks above, so they run while
                // it is still off.
                dieState.enabled = (state == dieState);

                // On the Ordeal bonus stage each mob or boss death adds one bonus point and raises
                // the UI event.
                if (SharedData.GetGameMode() == GameMode.Ordeal &&
                    SharedData.stageIndex == CommonData.OrdealBonus_stage &&
                    (IsMob() || IsBoss()))
                {
                    SharedData.ordealBonusPoint += 1;
                    Monster.EventManager.SendEvent(GlobalEvents.EVENT_UI_TakeOrdealMonsterDie, true);
                }


                if (SharedData.GetGameMode() == GameMode.LiPin &&
                    (IsMob() || IsBoss()))
                {
                    // 귀신일때 있었던 위치를 저장한다
                    CommonData.DieMobPos = gameObject.transform.parent.localPosition;
                }
            }
        }

        // Also reached after a normal death, so entering the die state switches the revive state
        // off.
        if (reviveState != null) reviveState.enabled = (state == reviveState);

        // _curState holds the last state SetState switched to; the revive path sets it through its
        // nested call.
        _curState = state;
    }

    public void GotoIdleState()
    {
        SetState(idleState);
    }

    public void GotoReviveState()
    {
        SetState(reviveState);
    }

    /// <summary>
    /// Bypasses SetState, which refuses every request while dying: it flips die off and idle on
    /// directly, with no side effects and without updating _curState.
    /// </summary>
    public void EnforceIdleState()
    {
        if (false != dieState && dieState.enabled)
        {
            idleState.enabled = true;
            dieState.enabled = false;
        }
    }

    /// <summary>
    /// This and the following queries return false when the state component is absent, and
    /// otherwise report whether it is enabled.
    /// </summary>
    public bool IsIdleState()
    {
        if (null == idleState)
            return false;

        return idleState.enabled;
    }

    public bool IsReviveState()
    {
        if (null == reviveState)
            return false;

        return reviveState.enabled;
    }

    public bool IsDieState()
    {
        if (null == dieState)
            return false;

        return dieState.enabled;
    }

    public bool IsTargetedState()
    {
        if (null == targetedState)
            return false;

        return targetedState.enabled;
    }

    public bool IsHitState()
    {
        if (null == hitState)
            return false;

        return hitState.enabled;
    }

    //처음 공격대상 지정이 됐을때
    public virtual void GotoTargetedState(GameObject targetObj, bool a_isServer = false)
    {
        // A null target skips every check and only switches to the targeted state; a non-null
        // target must pass each filter below, or the method returns without changing state.
        if (null != targetObj)
        {
            Unit t_target = targetObj.GetComponent<Unit>();
            AI targetAI = null;
            if (t_target != null)
            {
                targetAI = t_target.AI;
            }
            // Targets without an AI are ignored, and so are no-counter targets unless this unit is
            // a boss.
            if (targetAI == null || (targetAI.IsNoCounter() && !IsBoss()))
            {
                return;
            }
            // A target with partyIndex 99, or this unit having the NPC index, clears the current
            // target instead.
            if (targetAI.partyIndex == 99 ||
                partyIndex == CommonData.NpcIndex)
            {
                targetObject = null;
                return;
            }

            // Nothing changes while the appear animation plays.
            if (null != _aniCtrl && _aniCtrl.IsPlaying("appear"))
                return;

            // Under a taunt only the caster of each taunt present may be targeted; if the caster
            // of either taunt type differs from the target, the request is dropped.
            if (_buffManager.IsExist(BuffType.Taunt) || _buffManager.IsExist(BuffType.Taunt_Def))
            {
                var taunt = _buffManager.GetBuffData(BuffType.Taunt);
                if (taunt != null && taunt.casterAI != targetAI)
                {
                    return;
                }
                taunt = _buffManager.GetBuffData(BuffType.Taunt_Def);
                if (taunt != null && taunt.casterAI != targetAI)
                {
                    return;
                }
            }

            // The caution effect plays only when a non-player that had no target acquires one.
            if (null == targetObject && !IsPlayer() && !data.hideCaution && null != _aniCtrl)
                _aniCtrl.SendEffectSignal("caution");
            // With TargetLock and a current target, the party is told about the new target, but
            // this unit keeps its own and does not change state.
            if (_buffManager.IsExist(BuffType.TargetLock) && targetObject != null)
            {
                this.SendMessageToParty("SetTargetObject", targetObj);
                return;
            }

            // Otherwise the target is set locally, broadcast to the party, and the targeted state
            // entered.
            SetTargetObject(targetObj);
            this.SendMessageToParty("SetTargetObject", targetObj);
        }
        SetState(targetedState);
    }

    /// <summary>
    /// 몬스터의 경우 hit시 타겟 셋팅
    /// 파티원간 경우 hit 시에는 타겟이 변경되지 않음
    /// </summary>
    protected void SetTargetOnHit(GameObject hitterObject)
    {
        // A player turns on the hitter only when autoReversalAttack is 0 and it can move, and
        // never in BossRaid or AWRaid.
        if (IsPlayer())
        {
            if (TManager<GameConfig>.Instance.autoReversalAttack == 0 &&
                IsMovable())
            {
                if (SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid)
                {
                    return;
                }


                GotoTargetedState(hitterObject);

                if (IsMyPlayer())
                {
                    LevelUIManager.instance.SetMonsterTarget(targetObject);
                }
            }
        }
        else
        {
            // Non-boss mobs in Chaos advance keep their current target; other non-players switch
            // to FindClosestTarget's result rather than to the hitter itself.
            if (IsMob() && SharedData.IsChaosAdvance() && !IsBoss())
                return;

            GameObject closestTarget = FindClosestTarget(0f, 0, false);

            GotoTargetedState(closestTarget);
        }
    }

    /// <summary>
    /// Order of resolution: an active target lock (unless re-targeting) keeps the current target, a
    /// valid taunt overrides everything with the taunter, and otherwise the given object is used. A
    /// running retarget coroutine is stopped first, and a new one starts only for a non-taunt,
    /// non-null target when data.retargeting is positive.
    /// </summary>
    public virtual void SetTargetObject(GameObject a_targetObject, int a_AIPropIdx = -1, bool a_isServer = false, bool isReTargeting = false)
    {
        if (CheckTargetLock(isReTargeting))
        {
            a_targetObject = targetObject;
        }

        if (data != null && data.retargeting > 0) StopCoroutine("RetargettingRoutine");

        if (CheckTaunted())
        {
            targetObject = _tauntTargetObject;
        }
        else
        {
            targetObject = a_targetObject;

            if (targetObject != null && data != null && data.retargeting > 0)
            {
                StartCoroutine("RetargettingRoutine");
            }
        }

        if (targetObject != null)
        {
            // _AIPropIdx follows the final target and is reset to -1 whenever no target remains.
            _AIPropIdx = a_AIPropIdx;

            if (null != _buffManager && _buffManager.IsExist(BuffType.TargetLock))
            {
                SetLockTarget();
            }
        }
        else
        {
            _AIPropIdx = -1;
        }
    }

    private IEnumerator RetargettingRoutine()
    {
        // With retargeting 3, the target is cleared after 3 seconds unless a lock or taunt keeps
        // it, since the clear goes through SetTargetObject.
        yield return new WaitForSeconds(data.retargeting);
        SetTargetObject(null);
    }

    /// <summary>
    /// True only with a TargetLock buff, an existing target, and isMove false.
    /// </summary>
    private bool CheckTargetLock(bool isMove)
    {
        bool targetLock = false;

        if (null != _buffManager && _buffManager.IsExist(BuffType.TargetLock))
        {
            targetLock = true;
        }

        return targetLock && targetObject != null && !isMove;
    }

    /// <summary>
    /// Taunt_Def is checked after Taunt and overwrites its result when present. With a TargetLock
    /// and a current target, a taunt wins only when its grade is strictly higher, so a taunt grade
    /// of 2 against a lock grade of 2 gives false. The result also needs a current target and a
    /// live, active taunter.
    /// </summary>
    private bool CheckTaunted()
    {
        bool taunt = false;

        if (null != _buffManager)
        {
            if (_buffManager.IsExist(BuffType.Taunt))
            {
                taunt = true;
                BuffData tauntData = _buffManager.GetBuffData(BuffType.Taunt);

                if (_buffManager.IsExist(BuffType.TargetLock) && null != targetObject)
                {
                    BuffData targetLock = _buffManager.GetBuffData(BuffType.TargetLock);
                    // 도발,방도발 중첩에 관해서는 고려할 필요가 없음
                    if (tauntData != null && targetLock != null)
                    {
                        taunt = tauntData.grade > targetLock.grade;
                    }
                }
            }
            // 방도발
            if (_buffManager.IsExist(BuffType.Taunt_Def))
            {
                taunt = true;
                BuffData tauntData = _buffManager.GetBuffData(BuffType.Taunt_Def);

                if (_buffManager.IsExist(BuffType.TargetLock) && null != targetObject)
                {
                    BuffData targetLock = _buffManager.GetBuffData(BuffType.TargetLock);
                    // 도발,방도발 중첩에 관해서는 고려할 필요가 없음
                    if (tauntData != null && targetLock != null)
                    {
                        taunt = tauntData.grade > targetLock.grade;
                    }
                }
            }
        }

        return taunt && targetObject != null && (_tauntTargetObject != null && _tauntTargetObject.activeSelf && !_tauntTargetObject.GetComponent<Unit>().AI.IsDead());
    }

    /// <summary>
    /// Only checks that the target or its children hold an AI and logs an error if not; no state
    /// changes.
    /// </summary>
    public void SetLockTarget()
    {
        if (targetObject != null)
        {
            AI targetAI = targetObject.GetComponentInChildren<AI>();
            if (targetAI == null)
                Debug.LogError("ai has null.");
        }
    }

    /// <summary>
    /// Clears the target's own target through its SetTargetObject(null), which that unit's own lock
    /// or taunt can still override.
    /// </summary>
    public void StopLockTarget()
    {
        if (targetObject != null)
        {
            AI targetAI = targetObject.GetComponentInChildren<AI>();
            if (targetAI != null)
            {
                targetAI.SetTargetObject(null);
            }
            else
                Debug.LogError("ai has null.");
        }
    }

    /// <summary>
    /// The taunter is stored first so CheckTaunted, reached through SetTargetObject, can select it.
    /// </summary>
    protected void SetTargetOnTaunt(GameObject hitterObject)
    {
        _tauntTargetObject = hitterObject;
        GotoTargetedState(hitterObject);

        if (IsMyPlayer())
        {
            LevelUIManager.instance.SetMonsterTarget(hitterObject);
        }
    }

    /// <summary>
    /// Hits are ignored during stage animations, while reviving, for Shadow and GuildShadow
    /// summons, and while this unit's Shadow2 or Shadow3 shadow still has time left.
    /// </summary>
    public bool CheckIgnoreHitState()
    {
        if (StageAnimationUI.IsPlaying())
            return true;


        if (IsReviveState())
            return true;

        if (summonType == SummonType.Shadow || summonType == SummonType.GuildShadow)
            return true;

        if (null != shadowAI)
        {
            if (shadowAI.shadowTimer.remainTime > 0)
            {
                if (shadowAI.summonType == SummonType.Shadow2 || shadowAI.summonType == SummonType.Shadow3)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears hitter and projectile, installs a neutral Normal hit with zero damage, and enters the
    /// hit state only if IsHitMotion accepts that hit.
    /// </summary>
    public void GotoHitState()
    {
        if (CheckIgnoreHitState())
        {
            return;
        }

        _hitterObject = null;
        _projectileObject = null;
        _hitData = new HitData()
        {
            damageMul = 0,
            hitType = HitType.Normal,
            hitSound = null,
            isCritical = false,
            projectile = false,
            skillIndex = 0,
            force = 0,
            multiTargetType = MultiTargetType.Target,
            multiTargetRange = 0,
        };

        if (IsHitMotion(_hitData))
        {
            // hitState is switched off first because SetState ignores a state that is already
            // enabled, so an ongoing hit state is entered again.
            hitState.enabled = false;
            SetState(hitState);
        }


    }


    /// <summary>
    /// Turns the cached root toward the hitter AI's position when IsLookHitterObject allows it; a
    /// null hitter AI exits early, and the ref argument is not reassigned here.
    /// </summary>
    protected void LookHitterObject(GameObject a_hitterObject, ref AI a_hitterAI)
    {
        if (null == a_hitterAI) return;
        if (a_hitterObject != null && IsLookHitterObject())
        {
            Vector3 direction = a_hitterAI.GetPosition() - GetPosition();
            cachedRootTransform.localRotation = Quaternion.LookRotation(direction.normalized);
        }
    }

    /// <summary>
    /// Only non-local, non-boss, non-box movable units outside party play that are not ignoring
    /// hits turn toward their hitter.
    /// </summary>
    protected bool IsLookHitterObject()
    {
        return !IsMyPlayer() && !SharedData.IsPartyPlayMode() &&
            !IsBox() && !IsBoss() && IsMovable() && !ignoreHit;
    }

    // setstate하지 않고 데미지만 입히는 팀버프의 경우
    public virtual void GotoHitStateByTeamBuff(HitData hitData, bool isPassive)
    {
        // Passes no hitter, projectile or prop and false for the last three flags.
        _GotoHitState(null, hitData, isPassive, null, null, -1, false, false, false);
    }

    public virtual void GotoHitStateByDropObject(GameObject hitterObject, HitData hitData)
    {
        // Drop objects pass true for the drop-buff flag and the final flag, and false for
        // multi-target.
        _GotoHitState(hitterObject, hitData, false, null, null, -1, true, false, true);
    }

    // setstate하고 데미지만 입히는 팀버프의 경우
    public virtual void GotoHitStateByTagExplosion(GameObject hitterObject, HitData hitData)
    {
        // Tag explosions pass false, true, false for the last three flags.
        _GotoHitState(hitterObject, hitData, false, null, null, -1, false, true, false);
    }

    public virtual void GotoHitState(GameObject hitterObject, HitData hitData, bool isPassive = false, GameObject projectileObject = null, AI targetProp = null, int a_aiPropIdx = -1, bool bDropBuff = false, bool bMultiDamageTarget = true)
    {
        // Forwards its arguments unchanged and always passes true as the final flag, as drop
        // objects do; team buffs and tag explosions pass false.
        _GotoHitState(hitterObject, hitData, isPassive, projectileObject, targetProp, a_aiPropIdx, bDropBuff, bMultiDamageTarget, true);
    }
}
