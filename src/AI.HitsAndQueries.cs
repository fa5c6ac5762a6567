/*
 * Resolves this unit's attacks onto targets and answers the queries that combat code asks about a
 * unit. SendHitMessage first rolls a miss from debuffs. Otherwise it starts HitRoutine, which
 * moves a hit on a prop to the prop's owner. HitRoutine then either applies a single hit directly,
 * or builds an attack area and runs MultiHitVerification over the target and every AI that
 * LevelManager lists for the hit type. MultiHitVerification picks the nearest attached prop, tests
 * collision, enforces a per-target hit cap through the hitter's SkillManager, and then buffs or
 * hits the target. UpdateHP clamps and stores hit points and pushes them to the HP bar, HUD,
 * shared data and raid sync; the remaining members are role, range and targeting helpers plus
 * skill use.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

#region AI 클래스
public partial class AI : IComponentBase
{
    #region 멀티 타겟 처리

    /// <summary>
    /// Coroutine started by SendHitMessage. Its only yields are yield breaks, so it runs to the end
    /// in the frame it starts. The target comes from targetObj when that object is active, and from
    /// the current targetObject field otherwise.
    /// </summary>
    private IEnumerator HitRoutine (HitData hitData, GameObject targetObj)
    {
        // Without a cached root object there is no hitter to pass to GotoHitState, so nothing is
        // done.
        GameObject hitterObject = cachedRootGameObject;
        if (null == hitterObject)
            yield break;

        // Stays null for a hitter without a Unit component, and MultiHitVerification then skips
        // the hit-count cap.
        SkillManager hitterSkillMgr = null;
        Unit hitterUnit = hitterObject.GetComponent<Unit>();
        if (null != hitterUnit)
        {
            hitterSkillMgr = hitterUnit.SkillManager;
        }
        
        // targetAIProp keeps the prop that was hit directly, after targetAI has been swapped for
        // that prop's owner below.
        AI targetAI = null;
        AI targetAIProp = null;
        if (null != targetObj && targetObj.activeSelf)
        {
            // A Unit exposes its AI directly; an object without one falls back to the first AI
            // found in its hierarchy.
            Unit unit = targetObj.GetComponent<Unit> ();

            if (null != unit)
            {
                targetAI = unit.AI;
            }
            else
            {
                targetAI = targetObj.GetComponentInChildren<AI>();
            }
        }
        else if (targetObject != null)
        {
            Unit unit = targetObject.GetComponent<Unit> ();

            if (null != unit)
            {
                targetAI = unit.AI;
            }
            else
            {
                targetAI = targetObject.GetComponentInChildren<AI>();
            }
        }

        // A prop's AI is replaced by its owner so the owner takes the hit, and the prop is passed
        // along as targetAIProp. Any exception here is logged, and the hit goes on with whatever
        // targetAI holds.
        try {
            if (null != targetAI && null != targetAI.GetOwnerAI ())
            {
                targetAIProp = targetAI;
                targetAI = targetAI.GetOwnerAI ();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        // This check comes after the target lookup, so a null hitData still ends the routine with
        // no hit.
        if (hitData == null)
            yield break;

        // A target with the KnockBackSelf buff turns the hit into a knockback. hitData is the
        // caller's object and is changed in place, so the change also reaches every
        // MultiHitVerification call below, which copy it.
        if (null != targetAI && targetAI._buffManager.IsExist(BuffType.KnockBackSelf))
        {
            hitData.hitType = HitType.KnockBack;
        }

        // Single-target path, taken when the multi-target type is None or the range is zero or
        // negative. ChildProp is the exception and always goes through the area checks. Example:
        // type Target with range 0 hits only targetAI, and only when it is alive.
        if (hitData.multiTargetType != MultiTargetType.ChildProp &&
            (hitData.multiTargetRange <= 0f || hitData.multiTargetType == MultiTargetType.None))
        {
            if (null != targetAI && ! targetAI.IsDead ())
            {
                targetAI.GotoHitState(hitterObject, hitData, false, null, targetAIProp, _AIPropIdx);
            }
            yield break;
        }

        // Area-hit candidates come from LevelManager, filtered by the hit's targetHitType.
        List<AI> aiList = LevelManager.instance.GetTargetAIList(this, hitData.targetHitType);
        GameObject tempAttackArea = null;

        // With no targetObj the area path only does cleanup, even if targetObject was used for the
        // lookup above.
        if (null != targetObj)
        {
            Transform attackArea = null;

            // The attack area is the origin for the collision test. Melee hits centre on the
            // target (Target), a saved point (SavedPosition) or the attacker itself. Projectile
            // hits centre on the saved point or on targetObj.
            if (!hitData.projectile)
            {
                if (hitData.multiTargetType == MultiTargetType.Target)
                {
                    attackArea = targetObj.transform;
                }
                else if (hitData.multiTargetType == MultiTargetType.SavedPosition)
                {
                    // A temporary object at fixedTargetPos, rotated to face back toward this unit,
                    // serves as the area. It is parented under mobBase and destroyed at the end of
                    // the routine.
                    tempAttackArea = new GameObject("SavedPosition tempAttackArea");
                    attackArea = tempAttackArea.transform;
                    attackArea.position = hitData.fixedTargetPos;
                    attackArea.rotation = QuaternionWrapper.LookRotation((GetPosition() - hitData.fixedTargetPos).normalized);
                    attackArea.parent = LevelManager.instance.mobBase.transform;
                }
                else
                {
                    attackArea = cachedRootTransform;
                }
            }
            else 
            {
                if (hitData.multiTargetType == MultiTargetType.SavedPosition)
                {
                    tempAttackArea = new GameObject("SavedPosition tempAttackArea");
                    attackArea = tempAttackArea.transform;
                    attackArea.position = hitData.fixedTargetPos;
                    attackArea.rotation = QuaternionWrapper.LookRotation((GetPosition() - hitData.fixedTargetPos).normalized);
                    attackArea.parent = LevelManager.instance.mobBase.transform;
                }
                else
                {
                    attackArea = targetObj.transform;
                }
            }

            // The primary target is checked first with bMultiDamageTarget false; every other
            // listed AI follows with it true.
            MultiHitVerification(targetAI, attackArea, hitData, hitterSkillMgr, targetObj, false);

            int cachedCount = aiList.Count;
            for (int i = 0; i < cachedCount; i++)
            {
                AI ai = aiList[i];
                // Skips the primary target and its transformAI and previousAI, so one character is
                // not hit a second time through a linked form.
                if (ai == targetAI ||
                    ai == (null != targetAI ? targetAI.transformAI : null) ||
                    ai == (null != targetAI ? targetAI.previousAI : null))
                    continue;

                MultiHitVerification(ai, attackArea, hitData, hitterSkillMgr, targetObj, true);
            }
        }
        
        // Destroys only the temporary SavedPosition object; the other attack areas are existing
        // transforms and are left alone.
        if( null != tempAttackArea)
        {
            GameObject.Destroy(tempAttackArea);
            tempAttackArea = null;
        }
    }

    /// <summary>
    /// Tests one candidate against the attack area and applies the hit to it. It works on a copy of
    /// the hit data, so per-target changes such as the collision centre stay with this candidate.
    /// </summary>
    private void MultiHitVerification(AI ai, Transform attackArea, HitData _hitData, SkillManager hitterSkillMgr, 
        GameObject targetObj, bool bMultiDamageTarget)
    {
        if (null == ai)
            return;

        HitData hitData = new HitData(_hitData);

        //2.0 대격변에서 그림자 최초 타겟이 그림자 + 그림자 중복 소환인 경우 최상위 그림자로 체인지
        if (null != ai.shadowAI && ai.shadowAI.cachedRootGameObject.activeInHierarchy)
        {
            // Only Shadow2 and Shadow3 summons replace the candidate; other active shadows leave
            // it unchanged.
            if (ai.shadowAI.summonType == SummonType.Shadow2 || ai.shadowAI.summonType == SummonType.Shadow3)
            {
                ai = ai.shadowAI;
            }
        }
        // Candidates whose isSetStart_ flag is not yet set are skipped entirely.
        if (!ai.isSetStart_)
            return;

        AI hitProp = null;
        Transform target = null;
        int targetAIPropIdx = -1;
        // Dead targets, and targets whose noCounterType is non-zero, are never hit.
        if (!ai.IsDead() && !ai.IsNoCounter())
        {
            if (ai.attachInfoList != null)
            {
                // y is zeroed on the body and attack-area points. The body's own squared distance
                // seeds minDist, so a prop is chosen only when it is at least as close to the
                // attack area as the body. Example: body at 3 units (9) and prop at 2 units (4)
                // picks the prop.
                Vector3 targetPos = ai.GetPosition();
                Vector3 targetPos2 = attackArea.position;
                targetPos.y = targetPos2.y = 0f;
                float minDist = (targetPos2 - targetPos).sqrMagnitude;
                hitProp = ai.GetHitPropByDistance(targetPos2, ref minDist, ref targetAIPropIdx);
            }

            // addedLength widens the collision test by the radius of the object being tested: the
            // prop's NavMeshObstacle or the body's NavMeshAgent. It stays 0 when neither exists.
            float addedLength = 0f;

            if (null != hitProp)
            {
                target = hitProp.cachedRootTransform;

                if (null != hitProp._navObstacle)
                {
                    addedLength = hitProp._navObstacle.radius;
                }
            }
            else
            {
                target = ai.cachedRootTransform;

                if (null != ai._navAgent)
                {
                    addedLength = ai._navAgent.radius;
                }
            }

            bool hitTest = false;

            // A ChildProp hit passes when one of this attacker's attached colliders overlaps the
            // target. Otherwise SimpleCollision decides, and it is not called at all once hitTest
            // is true. The colour passed is red for Player- or Enemy-tagged attackers and blue
            // otherwise.
            if (hitData.multiTargetType == MultiTargetType.ChildProp &&
                IsDetectHitByChildProp(ref ai, ref hitData) == true)
            {
                hitTest = true;
            }

            if (hitTest ||
                SimpleCollision.Check(attackArea, target, addedLength, hitData, IsPlayer() ? Color.red : Color.blue) == true)
            {
                // After a hit the collision centre is recorded, and a prop hit is credited to the
                // prop's owner.
                hitData.SetCollisionCenter(attackArea.transform);

                if (null != hitProp)
                {
                    ai = hitProp.GetOwnerAI ();
                }

                // maxCheckHitCount caps how many times the hitter's SkillManager lets one AI be
                // hit. Counting is per owner AI because of the swap above. Example: with a cap of
                // 2, the third check against the same AI returns before any effect. A cap of zero,
                // or no SkillManager, means no limit.
                if (hitData.maxCheckHitCount > 0 && null != hitterSkillMgr)
                {
                    if (hitterSkillMgr.GetHitCount(ai) >= hitData.maxCheckHitCount)
                    {
                        return;
                    }

                    hitterSkillMgr.AddHitCount(ai);
                }

                // onHitBuff hits apply buffs instead of a hit state. They apply only to AIs that
                // are neither Enemy-tagged nor mobs, and each sub-buff is also filtered by its own
                // target condition.
                if (hitData.onHitBuff)
                {
                    if (false == ai.IsEnemy() && false == ai.IsMob())
                    {
                        for (int idx = 0, max = hitData.subBuffDatas.Count; idx < max; ++idx)
                        {
                            BuffData subBuffData = hitData.subBuffDatas[idx];
                            if (false == subBuffData.CheckTargetCodition(hitData.ai, this))
                                continue;

                            ai._skillManager.AddBuff(ref subBuffData);
                        }
                    }
                }
                else
                {
                    // Projectile-object hits pass targetObj on to GotoHitState; other hits pass
                    // null.
                    if (hitData.useProjectileObject)
                    {
                        ai.GotoHitState(cachedRootGameObject, hitData, false, targetObj, hitProp, targetAIPropIdx, false, bMultiDamageTarget);
                    }   
                    else 
                    {
                        ai.GotoHitState(cachedRootGameObject, hitData, false, null, hitProp, targetAIPropIdx, false, bMultiDamageTarget);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks each attached collider listed in atkChildProp against the target's
    /// CharacterController bounds with an axis-aligned overlap test, and returns true on the first
    /// overlap. Indices at or beyond the length of attachInfoList are skipped, and missing
    /// colliders are logged and skipped. The target's root object must carry a CharacterController.
    /// </summary>
    private bool IsDetectHitByChildProp(ref AI targetAI, ref HitData hitData)
    {
        if( attachInfoList != null )
        {
            Bounds target = targetAI.cachedRootGameObject.GetComponent<CharacterController>().bounds;
            for( int i_hit_prop = 0, n_hit_prop = hitData.atkChildProp.Count; i_hit_prop < n_hit_prop; ++i_hit_prop)
            {
                int propIndex = hitData.atkChildProp[i_hit_prop];
                if( propIndex < attachInfoList.Length )
                {
                    if (null == attachInfoList[propIndex].boxCollider)
                    {
                        Debug.LogError("boxCollider is NULL PropIndex[" + i_hit_prop + "]");
                        continue;
                    }
                    Collider col = attachInfoList[propIndex].boxCollider;
                    if (col.bounds.Intersects(target))
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the targetable attached prop nearest to targetPos whose squared distance does not
    /// exceed the incoming distance. As it goes, it narrows distance and stores the prop's index in
    /// a_subAIIdx. The test is &lt;=, so ties go to the later prop. With no qualifying prop it
    /// returns null and leaves both ref values unchanged. Callers must pass a squared bound.
    /// </summary>
    public AI GetHitPropByDistance (Vector3 targetPos, ref float distance, ref int a_subAIIdx)
    {
        AI retAI = null;
        if( attachInfoList != null )
        {
            for (int i = 0, max = attachInfoList.Length; i < max; ++i)
            {
                AI ai = attachInfoList[i].ai;
                if (null == ai)
                {
                    Debug.LogError ("AI is NULL PropIndex[" + i + "]");
                    continue;
                }

                if (ai.ignore_targeting)
                    continue;

                // tempVec3 is a shared field used as scratch space for the prop position; the
                // prop's y is not zeroed.
                tempVec3 = attachInfoList[i].ai.GetPosition ();
                float tempDist = (targetPos - tempVec3).sqrMagnitude;
                if (tempDist <= distance)
                {
                    a_subAIIdx = i;
                    distance = tempDist;
                    retAI = attachInfoList[i].ai;
                }
            }
        }
        return retAI;
    }
    #endregion



    /// <summary>
    /// Guild-occupation recording adds damage only on AIs that are not Enemy-tagged, whatever a_AI
    /// is.
    /// </summary>
    private void StackHitList_GuildOcc (AI a_AI, long a_damagePoint)
    {
        if (!IsEnemy ())
        {
            _hitDamageList.Add (a_damagePoint);
        }
    }

    /// <summary>
    /// Boss-raid recording adds damage only when the list exists and a_AI is a boss.
    /// </summary>
    private void StackHitList_BossRaid (AI a_AI, long a_damagePoint)
    {
        if (_hitDamageList != null && null != a_AI && a_AI.IsBoss ())
        {
            _hitDamageList.Add (a_damagePoint);
        }
    }

    /// <summary>
    /// Routes damage recording by mode, checking guild occupation before BossRaid and AWRaid; any
    /// other mode records nothing.
    /// </summary>
    public void StackHitList (AI a_AI, long a_damagePoint, ref HitData a_hitData, string a_criEffName, int a_subAIIdx)
    {
        if (SharedData.isGuildOccupy)
        {
            StackHitList_GuildOcc (a_AI, a_damagePoint);
        }
        else if (SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid)
        {
            StackHitList_BossRaid (a_AI, a_damagePoint);
        }
    }

    /// <summary>
    /// Entry point for delivering a hit. A miss is rolled unless a NoMiss buff or the skill's
    /// noMiss flag rules it out. A miss shows a damage popup, except during playback, and is logged
    /// when recording. Without a miss, HitRoutine runs if this object is active. The SkillManager's
    /// hit list is sent in every case.
    /// </summary>
    public void SendHitMessage(HitData hitData, GameObject targetObj)
    {
        bool isNoMiss = false;
        SkillData _skilldata = _skillManager.GetSkillData(hitData.skillIndex);
        if (_skilldata != null) isNoMiss = _skilldata.noMiss;
        if (!_buffManager.IsExistNoMiss() && !isNoMiss && GetRandomMiss())
        {
            if (SharedData.recordMode != RecordMode.Play)
            {
                DamageManager.Instance.SetDamagePoint(cachedRootTransform, "b", GetHeight(), null, Color.white, 0.2f);
            }
            if (SharedData.recordMode == RecordMode.Record)
            {
                PvPLogRecorder.Blind(LevelManager.instance.ElapsedPlayTime, pvpIndex);
            }
        }
        else if(null != this && gameObject.activeInHierarchy)
        {
            StartCoroutine(HitRoutine (hitData, targetObj));
        }

        _skillManager.SendHitList();
    }
    
    /// <summary>
    /// Rolls one independent chance per active debuff, in a fixed order, and stops at the first
    /// miss. param1 (param2 for Despair and Venom) is a 0 to 1 fraction scaled to percent. Example:
    /// Blind at 0.3 misses on a roll of 1 to 30 out of 1 to 100, which is 30%; adding Rust at 0.2
    /// gives 1 − 0.7 × 0.8 = 44% overall.
    /// </summary>
    private bool GetRandomMiss()
    {
        bool retVal = false;
        if (_buffManager.IsExist(BuffType.Blind))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Blind).param1 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Blind2))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Blind2).param1 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Rust))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Rust).param1 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Charm))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Charm).param1 * 100.0f);

        // For Sleep the comparison is reversed: a miss happens when the roll exceeds param1 × 100,
        // so param1 0.3 gives a 70% miss chance.
        if (!retVal && _buffManager.IsExist(BuffType.Sleep))
            retVal = UnityEngine.Random.Range(1, 101) > (_buffManager.GetBuffData(BuffType.Sleep).param1 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Despair))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Despair).param2 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Melancholy))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Melancholy).param1 * 100.0f);

        if (!retVal && _buffManager.IsExist(BuffType.Venom))
            retVal = UnityEngine.Random.Range(1, 101) <= (_buffManager.GetBuffData(BuffType.Venom).param2 * 100.0f);

        return retVal;
    }

    /// <summary>
    /// True when the current target lies within distance plus its nav radius, compared as squared
    /// 3D distances. Infinite range always passes, and no target always fails. Example: range 2
    /// with agent radius 0.5 passes up to 2.5 units, a sqrMagnitude of 6.25.
    /// </summary>
    public bool CheckTargetDistance(float distance)
    {
        if (distance == float.PositiveInfinity)
            return true;

        if (null == targetObject)
            return false;

        if (null != _targetAI._navAgent)
        {
            distance += _targetAI._navAgent.radius;
        }
        else if (_targetAI && _targetAI._navObstacle)
        {
            distance += _targetAI._navObstacle.radius;
        }

        return (GetPosition() - _targetAI.GetPosition()).sqrMagnitude <= distance * distance;
    }

    public Vector3 GetPosition()
    {
        return cachedRootTransform.position;
    }

    public Vector2 GetPositionXZ()
    {
        return new Vector2 (GetPosition ().x, GetPosition ().z);
    }

    public Quaternion GetRotation()
    {
        return cachedRootTransform.rotation;
    }

    public void SetRotation(Quaternion q)
    {
        cachedRootTransform.rotation = q;
    }

    /// <summary>
    /// A transformed AI, an AI without status, or one in revive state is never reported dead;
    /// otherwise hp of zero or below means dead.
    /// </summary>
    public bool IsDead()
    {
        if (IsTransform)
            return false;

        if (status == null)
            return false;

        if (IsReviveState())
            return false;

        return status.hp <= 0;
    }

    /// <summary>
    /// Switches to targetedState unless the AI is already targeted or idle.
    /// </summary>
    public void GotoSkillUsableState()
    {
        if (IsTargetedState() || IsIdleState())
            return;
        SetState(targetedState);
    }

    /// <summary>
    /// Both Player- and Enemy-tagged objects count as players; IsPvPPlayer and IsEnemy split them
    /// by tag.
    /// </summary>
    public bool IsPlayer()
    {
        return cachedRootGameObject.CompareTag("Player") || cachedRootGameObject.CompareTag("Enemy");
    }

    public bool IsPet()
    {
        return cachedRootGameObject.CompareTag("Pet");
    }

    public bool IsPvPPlayer()
    {
        return cachedRootGameObject.CompareTag("Player");
    }

    public bool IsEnemy()
    {
        return cachedRootGameObject.CompareTag("Enemy");
    }

    /// <summary>
    /// partyIndex 99 never counts as the local player. Outside Chaos mode, partyIndex 2 is excluded
    /// too, which is the index IsSummonPlayer requires.
    /// </summary>
    public bool IsMyPlayer()
    {
        if (SharedData.GetGameMode() == GameMode.Chaos)
        {
            return IsPlayer() && partyIndex != 99;
        }else
        {
            return IsPlayer() && partyIndex != 2 && partyIndex != 99;
        }
    }

    public bool IsPlayingPlayer()
    {
        return IsMyPlayer() && partyIndex == LevelManager.instance.playingIndex;
    }

    /// <summary>
    /// A shadow answers through its owner. The result is true only in world dungeon stages outside
    /// Chaos, for a player with partyIndex 2.
    /// </summary>
    public bool IsSummonPlayer()
    {
        AI _tempAI = this;
        if (null != shadowOwnAI_)
        {
            _tempAI = shadowOwnAI_;
        }
        return SharedData.IsWorldDungeonStage() && SharedData.GetGameMode() != GameMode.Chaos && _tempAI.IsPlayer() && _tempAI.partyIndex == 2;
    }

    /// <summary>
    /// The exact opposite of IsBox.
    /// </summary>
    public bool IsCharacter()
    {
        return ! CharacterDataManager.IsBox(characterId);
    }

    public bool IsNoCounter()
    {
        if (data.noCounterType == 0)
            return false;
        return true;
    }

    public bool IsBox()
    {
        return CharacterDataManager.IsBox(characterId);
    }

    /// <summary>
    /// A mob is any non-box that is neither Player/Enemy-tagged nor a pet, so bosses and moving
    /// bosses are subsets of mobs.
    /// </summary>
    public bool IsMob()
    {
        return IsCharacter() && !IsPlayer() && !IsPet();
    }

    public bool IsBoss()
    {
        return IsMob() && data.bossType != 0;
    }

    public float IsScale()
    {
        return data.scale;
    }

    public bool IsMoveBoss()
    {
        return IsMob() && data.controlType != 0;
    }

    /// <summary>
    /// Non-mobs always report boss type 0.
    /// </summary>
    public int GetBossType()
    {
        if (!IsMob())
            return 0;

        return data.bossType;
    }

    /// <summary>
    /// Sends a state message to each linked party member's current state and to that member's
    /// transformed form. It then does the same for the NPC object and finally for this unit's
    /// shadows. Receivers without the method are ignored, and null slots and inactive objects are
    /// skipped. Each linked object and the NPC must carry a Unit component.
    /// </summary>
    public void SendMessageToParty(string methodName, object param)
    {
        if (null != linkedObjects)
        {
            for (int i = 0, max = linkedObjects.Length; i < max; ++i)
            {
                if (null == linkedObjects[i])
                    continue;

                AI ai = linkedObjects[i].GetComponent<Unit>().AI;
                if (null != ai)
                {
                    if (null != ai._curState && ai.gameObject.activeInHierarchy)
                        ai._curState.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);

                    GameObject go = null;
                    if (null != ai.transformAI)
                        go = ai.transformAI.cachedRootGameObject;

                    if (null != go)
                    {
                        AI transformedAI = go.GetComponent<Unit>().AI;
                        if (null != transformedAI)
                        {
                            if (null != transformedAI._curState && transformedAI.gameObject.activeInHierarchy)
                                transformedAI._curState.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }

        if (null != NpcObjects)
        {
            AI NpcAI = NpcObjects.GetComponent<Unit>().AI;
            if (null != NpcAI)
            {
                if (null != NpcAI._curState && NpcAI.gameObject.activeInHierarchy)
                    NpcAI._curState.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);

                GameObject go = null;
                if (null != NpcAI.transformAI)
                    go = NpcAI.transformAI.cachedRootGameObject;

                if (null != go)
                {
                    AI transformedAI = go.GetComponent<Unit>().AI;
                    if (null != transformedAI)
                    {
                        if (null != transformedAI._curState && transformedAI.gameObject.activeInHierarchy)
                            transformedAI._curState.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        SendMessageToShadow(methodName, param);
    }

    /// <summary>
    /// Shadows are looked up by this unit's csn. Missing shadows and those with activeSelf false
    /// are skipped; the message then goes to any shadow whose state exists.
    /// </summary>
    public void SendMessageToShadow(string methodName, object param)
    {
        List<GameObject> shadowList = LevelManager.instance.GetOwnShadow(csn);
        if (null != shadowList)
        {
            for (int i = 0, max = shadowList.Count; i < max; ++i)
            {
                GameObject go = shadowList[i];
                if (null == go || !go.activeSelf)
                    continue;

                AI ai = shadowList[i].GetComponent<Unit>().AI;
                if (null != ai)
                {
                    if (null != ai._curState)
                        ai._curState.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Enemy-tagged units update the enemy HUD slot and all others the PvP slot, both by
    /// partyIndex.
    /// </summary>
    public void UpdateHUD_HP ()
    {
        if (IsEnemy ())
        {
            HUDManager.instance.UpdateEnemyHP (partyIndex, status.hp, status.maxhp);
        }
        else
        {
            HUDManager.instance.UpdatePvPHP (partyIndex, status.hp, status.maxhp);
        }
    }
    
    /// <summary>
    /// Central hit-point setter. It clamps newHp, records the change, applies the HP-down limit and
    /// handles Ghastly transformation. It then passes the result to raid sync, the HP bar, shared
    /// data and the HUD. The whole update is ignored while a stage animation plays.
    /// </summary>
    public void UpdateHP(long newHp)
    {
        if (StageAnimationUI.IsPlaying())
            return;

        // In tutorials the local player cannot fall below 30% of max hp. Example: with maxhp 1000,
        // newHp 100 becomes 300.
        if (IsMyPlayer() && SharedData.IsTutorial())
        { 
            newHp = System.Math.Max(newHp, status.maxhp*3/10);
        }

        // rfa is the floor for newHp. It is 0 normally and 1 for non-transformed Enemy-tagged
        // units in guild-occupation PvP, which keeps them at 1 hp.
        long rfa = 0;
        if (SharedData.IsPvPMode())
        {
            if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
            {
                if (!IsTransform)
                    if (IsEnemy())
                        rfa = 1;
            }
        }

        //체력 최소값 0을 만들어준다
        newHp = System.Math.Max(rfa, newHp);
        
        // The recording logs the change before the HP-down limit below can adjust newHp.
        if (status.hp != newHp && SharedData.recordMode == RecordMode.Record)
        {
            PvPLogRecorder.HPChange(LevelManager.instance.ElapsedPlayTime, pvpIndex, status.hp, newHp);
        }
        
        // Applies only while hp is dropping, the AI is enabled and in targeted state, and
        // CheckHPLimit (which takes newHp by reference) returns true. A positive invicibleTime
        // then adds a system invincibility buff cast by this unit, and the custom AI component
        // changes phase.
        if (null != _hpDownLimit && status.hp > newHp &&
            AIEnable && IsTargetedState() && _hpDownLimit.CheckHPLimit (ref newHp))
        {
            if (0.0f < _hpDownLimit.invicibleTime)
            {
                BuffData buffData = new BuffData ();
                buffData.type = BuffType.Invincible_Sys;
                buffData.time = _hpDownLimit.invicibleTime;
                buffData.grade = 2.0f;
                buffData.maintainTag = true;
                buffData.SetCaster (this);
                _buffManager.AddBuff (buffData, true);
            }
            status.hp = newHp;

            if (null != _customAIComponent)
            {
                _customAIComponent.ChangePhase ();
            }
        }

        // In Ghastly mode a transformed unit never takes newHp here. With positive newHp and the
        // passive present, hp and maxhp come from trsnformHp and the last passive's condParam2. A
        // non-transformed unit stores newHp after priming the bar's previous hp.
        if (_Transform_Ghastly) {
            if (IsTransform) {
                if (newHp > 0 && passiveTable.ContainsKey (SkillCondition.Transform_Ghastly)) {

                    List<int> transformPassives = passiveTable [SkillCondition.Transform_Ghastly];

                    for (int i = 0, max = transformPassives.Count; i < max; ++i) {
                        int index = transformPassives [i];

                        if( null != _skillManager )
                        {
                            status.hp = Mathf.RoundToInt (status.trsnformHp);
                            status.maxhp = Mathf.RoundToInt (_skillManager.PassiveSkillList [index].condParam2);
                        }
                    }
                }
            } else {
                if (passiveTable.ContainsKey (SkillCondition.Transform_Ghastly)) {

                    List<int> transformPassives = passiveTable [SkillCondition.Transform_Ghastly];

                    for (int i = 0, max = transformPassives.Count; i < max; ++i) {
                        int index = transformPassives [i];

                        if( null != _skillManager && null != _hpBar )
                        {
                            _hpBar.SetPreviousHP (Mathf.RoundToInt (status.trsnformHp), Mathf.RoundToInt (_skillManager.PassiveSkillList [index].condParam2));
                        }
                    }
                }
                status.hp = newHp;
            }
        
        } else {
            status.hp = newHp;
        }

        // In raid modes with a live in-game server connection, only the super peer sends a boss's
        // hp, while players request a data sync delayed by 0.3.
        if ( SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid )
        {
            if (BossRaidClient.IsConnectInGameServer ())
            {
                if (IsBoss ())
                {
                    if (Monster.TManager<BossRaidClient>.Instance.isSuperPeer)
                    {
                        Monster.TManager<BossRaidClient>.Instance.RequestInGameSyncHP (status.hp);
                    }
                }
                else if (IsPlayer ())
                {
                    Monster.TManager<BossRaidClient>.Instance.RequestInGameSyncDataDelay (0.3f);
                }
            }
        }
        
        if (null != _hpBar)
        {
            _hpBar.SetHP(status.hp, status.maxhp);
            
            // Only when an HP bar exists. The pre-transformation hp is published for the playing
            // player, and the transformed hp for any player.
            if (IsTransform)
            {   // 변신 체력 동기화
                if( null != previousAI && IsPlayingPlayer() )
                {
                    SharedData.UpdatePlayerHP(previousAI.status.hp);
                    SharedData.UpdateTrsnformHp(previousAI.status.trsnformHp);
                }
                if( IsPlayer() )
                {
                    SharedData.UpdateEnableTransformHP(status.hp);
                    SharedData.UpdateTrsnformHp(status.trsnformHp);
                }
            }
        }
        
        // HUD updates only for the base unit, meaning not a summon and not transformed. In PvP All
        // and guild occupation they pause while teams change, and PvE updates nothing. Otherwise
        // only the playing player updates the main HUD and the hp warning.
        if (summonType == SummonType.None && !IsTransform)
        {
            if (SharedData.IsPvPMode() && !IsPet())
            {
                if (SharedData.pvpMode == PVP_Mode.All || SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                {
                    if (! LevelManager.instance.ischangingTeam)
                    {
                        if (IsEnemy())
                            HUDManager.instance.UpdateEnemyHP(partyIndex, status.hp, status.maxhp);
                        else
                            HUDManager.instance.UpdatePvPHP(partyIndex, status.hp, status.maxhp);
                    }
                }
                else
                {
                    if (IsEnemy())
                        HUDManager.instance.UpdateEnemyHP(partyIndex, status.hp, status.maxhp);
                    else
                        HUDManager.instance.UpdatePvPHP(partyIndex, status.hp, status.maxhp);
                }
            }
            else if (SharedData.IsPvEMode())
            {
            }
            else if (IsPlayingPlayer())
            {
                HUDManager.instance.UpdateHP(status.hp, status.maxhp);
                SharedData.UpdatePlayerHP(status.hp);
                SharedData.UpdateTrsnformHp(status.trsnformHp);
                UpdateHPWarning();
            }
        }

        // Shadow2 and Shadow3 summons publish their hp to shared data under their csn in world
        // dungeon stages.
        if(summonType == SummonType.Shadow2 || summonType == SummonType.Shadow3)
        {
            if(SharedData.IsWorldDungeonStage())
            {
                SharedData.UpdateShadowHP(csn, status.hp);
            }
        }

    }

    /// <summary>
    /// Clears the target. The exception is TargetLock: a dead Shadow2 or Shadow3 then passes
    /// targeting to its owner object.
    /// </summary>
    protected void OnTargetDead()
    {
        if (_targetAI == null)
        {
            return;
        }

        if (_buffManager.IsExist(BuffType.TargetLock) && 
            (_targetAI.summonType == SummonType.Shadow2 || _targetAI.summonType == SummonType.Shadow3))
        {
            targetObject = _targetAI.shadowOwnObject;
        }
        else
        {
            targetObject = null;
        }
    }

    /// <summary>
    /// Only for the normal skill with the virtual pad. Returns true when the skill in use is the
    /// one named by nextAni or by any entry of nextAniList.
    /// </summary>
    public bool IsUsingNextSkill(int skillIndex)
    {
        if (CommonConst.NORMAL_SKILL_INDEX == skillIndex && null != LevelManager.instance && LevelManager.instance.IsVirtualPad)
        {
            string aniName = _skillManager.SkillList[skillIndex].nextAni;
            if (false == string.IsNullOrEmpty(aniName))
            {
                if (_skillManager.GetUsingSkillIndex() == _skillManager.GetSkillIndexFromAniName(aniName))
                {
                    return true;
                }
            }

            for (int i = 0, cnt = _skillManager.SkillList[skillIndex].nextAniList.Count; i < cnt; ++i)
            {
                aniName = _skillManager.SkillList[skillIndex].nextAniList[i].name;
                if (false == string.IsNullOrEmpty(aniName))
                {
                    if (_skillManager.GetUsingSkillIndex() == _skillManager.GetSkillIndexFromAniName(aniName))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True only for the normal skill index while the AI is in hit state.
    /// </summary>
    public bool IsNormalSkillCondition (int skillIndex)
    {
        if (CommonConst.NORMAL_SKILL_INDEX != skillIndex)
            return false;

        if (false == IsHitState ())
            return false;

        return true;
    }

    /// <summary>
    /// Picks a target only when none is set. PvP uses FindTargetForPvP; other modes use the closest
    /// target along with _AIPropIdx. The monster-target UI is then refreshed with the result, which
    /// may still be null.
    /// </summary>
    public virtual void ProcessSetTargetting(bool a_useVR)
    {
        if (null == targetObject)
        {
            if (SharedData.IsPvPMode())
            {
                SetTargetObject(FindTargetForPvP());
                
            }
            else
            {
                GameObject go = FindClosestTarget(0f, 0, a_useVR);
                SetTargetObject(go,_AIPropIdx);
            }
            
            LevelUIManager.instance.SetMonsterTarget(targetObject, true);
        }
    }

    /// <summary>
    /// Returns true only when the skill actually fires. It refuses when the AI is dead or unusable,
    /// when the skill is unusable or already in use, under silence (for any index but 0), or under
    /// skill lock for this index. Infinite range fires at once without targeting.
    /// </summary>
    public virtual bool UseSkill(int skillIndex, bool useVR = false)
    {
        if (IsDead() || !IsUseable() || !_skillManager.IsUseable(skillIndex) || _skillManager.GetUsingSkillIndex() == skillIndex ||
            ((skillIndex != 0 && _buffManager.IsExistSilence()) || (_buffManager.IsExistSkillLock() && ContainLockSkill(skillIndex))))
            return false;

        float range = _skillManager.GetSkillRange(skillIndex);
        if (range < float.PositiveInfinity)
        {
            // A ranged skill first acquires a target and enters targeted state. Out of range, the
            // state gets the skill index, the use is recorded, a controlled unit also gets its
            // free skill, and false is returned.
            ProcessSetTargetting(useVR);
            GotoTargetedState (targetObject);

            if (CheckTargetDistance(range))
            {
                _skillManager.UseSkill(skillIndex);
                // -1 goes to the state once the skill has fired, in place of the index sent when
                // out of range.
                _curState.SendMessage("OnUseSkill", -1, SendMessageOptions.DontRequireReceiver);
                return true;
            }
            else
            {
                _curState.SendMessage("OnUseSkill", skillIndex, SendMessageOptions.DontRequireReceiver);
                if (SharedData.recordMode == RecordMode.Record)
                {
                    PvPLogRecorder.OnUseSkill(LevelManager.instance.ElapsedPlayTime, pvpIndex, skillIndex);
                }
                if (data.controlType > 0)
                {
                    _curState.SendMessage("OnFreeSkill", data.freeSkill, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else
        {
            _skillManager.UseSkill (skillIndex);
            return true;
        }
        
        return false;
    }

    public void OnUseSkill_PVPPlay(int skillIndex)
    {
        _curState.SendMessage("OnUseSkill", skillIndex, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Scans the opposing list for the nearest living character or attached prop whose
    /// noCounterType is zero, by squared distance. Outside PvP that list is monsters or players; in
    /// PvP it is enemy or PvP AIs. IsProcessTarget decides whether a candidate replaces the current
    /// best. A body with ignore_targeting is passed over, but its props are still scanned, and a
    /// winning prop stores its index in _AIPropIdx.
    /// </summary>
    public virtual bool FindClosestTarget(ref float distance, ref GameObject targetObj, float sight = 0.0f)
    {
        List<AI> list;
        if (SharedData.GetGameMode() != GameMode.PvP)
        {
            if (IsPlayer())
            {
                list = LevelManager.instance.GetMonsterAIList();
            }
            else
            {
                list = LevelManager.instance.GetPlayerAIList();
            }
        }
        else
        {
            if (IsPvPPlayer())
            {
                list = LevelManager.instance.GetEnemyAIList();
            }
            else
            {
                list = LevelManager.instance.GetPvPAIList();
            }
        }
        // A missing list returns false and leaves both ref values untouched.
        if (list == null)
        {
            return false;
        }
        float minDist = float.PositiveInfinity;
        GameObject minObj = null;
        int i = 0;
        int count = list.Count;
        while (i < count)
        {
            AI ai = list[i];
            if (!ai.IsDead())
            {
                if (ai.IsCharacter())
                {
                    if (!ai.IsNoCounter())
                    {
                        float instDist = (GetPosition() - ai.GetPosition()).sqrMagnitude;
                        if (!ai.ignore_targeting && LevelManager.instance.IsProcessTarget(minObj, instDist, minDist))
                        {
                            minObj = ai.cachedRootGameObject;
                            minDist = instDist;
                        }

                        if (ai.attachInfoList != null)
                        {
                            for (int j = 0, maxCount = ai.attachInfoList.Length; j < maxCount; ++j)
                            {
                                if (null == ai.attachInfoList[j].ai)
                                {
                                    Debug.LogError("AI is NULL PropIndex[" + j + "]");
                                    continue;
                                }

                                AI propAI = ai.attachInfoList[j].ai;

                                if (propAI.ignore_targeting)
                                    continue;

                                instDist = (GetPosition() - propAI.GetPosition()).sqrMagnitude;
                                if (LevelManager.instance.IsProcessTarget(minObj, instDist, minDist))
                                {
                                    minObj = propAI.cachedRootGameObject;
                                    minDist = instDist;
                                    _AIPropIdx = j;
                                }
                            }
                        }
                    }
                }
            }
            i++;
        }
        // distance is squared and is infinity when nothing qualified. It is compared with sight
        // squared, so sight 0 never returns true.
        distance = minDist;
        targetObj = minObj;
        if (minDist < sight * sight)
        {
            return true;
        }
        return false;
    }
}
#endregion //AI 클래스
