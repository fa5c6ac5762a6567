/*
 * Handles the status side of a combat unit: cooldown cuts, skill locks, scale-change setup,
 * buff-driven damage rules, revival, idle detection and PvP target choice. Most work is handed to
 * _skillManager, _buffManager and the LevelManager, LevelUIManager and HUDManager singletons.
 * lockedSkillList maps a lock buff type to the skill indexes it blocks. SetLockedSkillList fills
 * an entry, ContainLockSkill reads all entries, and ClearLockedSkillList must drop a type before
 * that type can be recorded again. The non-play fields (elapseHpChangeTime, CheckTimeStamp,
 * prevHp, prevPos) are shared by IsNonPlay, CheckDontMove, CheckNotChangeHP and ResetNonplayCheck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AI : IComponentBase
{
  /// <summary>
  /// Returns early when CheckMask(32) is set or the list is null. Otherwise it passes the parsed
  /// indexes to the skill manager and then refreshes the cooldown buff icons from the passive skill
  /// time table.
  /// </summary>
  public void ReduceCooltime(string skillList, float reduceRateCurr, float redueceRateTotal, float reduceTime)
  {
    if (this.CheckMask(32))
      return;
    if (skillList == null)
      return;
    // Empty entries are dropped, so "1,,3" becomes {1, 3}.
    string[] skillEntries = skillList.Split(new string[1]
    {
      ","
    }, StringSplitOptions.RemoveEmptyEntries);
    // int.Parse accepts surrounding spaces such as " 2". A non-numeric entry throws
    // FormatException before any cooldown is changed.
    int[] skillIndexes = Array.ConvertAll<string, int>(skillEntries, new Converter<string, int>(int.Parse));
    this._skillManager.ReduceCooltime(skillIndexes, reduceRateCurr, redueceRateTotal, reduceTime);
    LevelUIManager.instance.SetCoolTimeBuffIcon(this._skillManager.PassiveSkillList, this.csn, this._skillManager.GetPassiveTimeTable(), false);
  }

  public float GetCooltimeRate()
  {
    return this.cooltimeRate;
  }

  /// <summary>
  /// Restarts the timer at 0 and stores the rate. The start is the current local scale, and the end
  /// is a uniform data.scale * scaleRate. For example, data.scale 1.2 and scaleRate 1.5 give a
  /// target of (1.8, 1.8, 1.8). With no transform or data, only the error is logged; the timer and
  /// rate are still written.
  /// </summary>
  public void SetScaleUp(float upScaleRate = 0.0f)
  {
    this.scaleTimer = 0.0f;
    this.scaleUpRate = upScaleRate;
    if (this.cachedRootTransform != null && this.data != null)
    {
      this.fromScale = this.cachedRootTransform.localScale;
      this.toScale = new Vector3(this.data.scale * this.scaleRate, this.data.scale * this.scaleRate, this.data.scale * this.scaleRate);
    }
    else
      Debug.LogError("cachedRootTransform has null.");
  }

  public void SetScaleDown(float downScaleRate = 0.0f)
  {
    this.scaleTimer = 0.0f;
    this.scaleDownRate = downScaleRate;
    if (this.cachedRootTransform != null && this.data != null)
    {
      this.fromScale = this.cachedRootTransform.localScale;
      this.toScale = new Vector3(this.data.scale * this.scaleRate, this.data.scale * this.scaleRate, this.data.scale * this.scaleRate);
    }
    else
      Debug.LogError("cachedRootTransform has null.");
  }

  public void SetCounterType(int noCounter)
  {
    if (this.data == null)
      return;
    this.data.noCounterType = noCounter;
  }

  /// <summary>
  /// Same endpoints as SetScaleUp, but scaleTimer is set to -1 rather than 0.
  /// </summary>
  public void ResetScaleUp(float upScaleRate = 0.0f)
  {
    this.scaleTimer = -1f;
    this.scaleUpRate = upScaleRate;
    if (this.cachedRootTransform != null && this.data != null)
    {
      this.fromScale = this.cachedRootTransform.localScale;
      this.toScale = new Vector3(this.data.scale * this.scaleRate, this.data.scale * this.scaleRate, this.data.scale * this.scaleRate);
    }
    else
      Debug.LogError("cachedRootTransform has null.");
  }

  public void ResetScaleDown(float downScaleRate = 0.0f)
  {
    this.scaleTimer = -1f;
    this.scaleDownRate = downScaleRate;
    if (this.cachedRootTransform != null && this.data != null)
    {
      this.fromScale = this.cachedRootTransform.localScale;
      this.toScale = new Vector3(this.data.scale * this.scaleRate, this.data.scale * this.scaleRate, this.data.scale * this.scaleRate);
    }
    else
      Debug.LogError("cachedRootTransform has null.");
  }

  /// <summary>
  /// Recomputes speed from whichever movement clip is playing. When neither dash nor walk plays,
  /// the current speed is kept.
  /// </summary>
  public void ResetSpeed()
  {
    if (this._aniCtrl.IsPlaying("dash"))
      this._navAgent.speed = this.data.dashSpeed * this.status.move_speed;
    else if (this._aniCtrl.IsPlaying("walk"))
      this._navAgent.speed = this.data.walkSpeed * this.status.move_speed;
  }

  /// <summary>
  /// In PvP, enemies get the enemy list and every other unit gets the PvP list. In PvE and Chaos
  /// modes only players get the player list. All other cases return null, which callers must
  /// handle.
  /// </summary>
  public List<AI> GetPvPTeamAIList()
  {
    if (SharedData.IsPvPMode())
    {
      if (this.IsEnemy())
        return LevelManager.instance.GetEnemyAIList();
      return LevelManager.instance.GetPvPAIList();
    }
    if (SharedData.IsPvEMode())
    {
      if (this.IsPlayer())
        return LevelManager.instance.GetPlayerAIList();
    }
    else if (SharedData.GetGameMode(-1) == GameMode.Chaos && this.IsPlayer())
      return LevelManager.instance.GetPlayerAIList();
    return null;
  }

  /// <summary>
  /// A null immune list means the unit is immune to nothing.
  /// </summary>
  public bool isImmune(BuffType buffType)
  {
    if (this._immuneList == null)
      return false;
    for (int index = 0; index < this._immuneList.Length; ++index)
    {
      if (this._immuneList[index] == buffType)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Only the first buff of a given type is recorded; later ones are ignored until the entry is
  /// cleared. param1 selects the scope: -1 locks the single index in tempParam1, 0/1/2/4 ask the
  /// skill manager by LockedSkillType, and 3 passes the comma list in paramString. Any other value
  /// records an empty list.
  /// </summary>
  public void SetLockedSkillList(BuffData buffData)
  {
    if (buffData == null)
      return;
    if (!buffData.IsLockSkillBuffType())
      return;
    if (this.lockedSkillList.ContainsKey(buffData.type))
      return;
    List<int> lockedSkills = new List<int>();
    // Convert.ToInt32 rounds the float param1 to the nearest integer, so -1.0 becomes -1.
    int lockScope = Convert.ToInt32(buffData.param1);
    switch (lockScope)
    {
      case -1:
        lockedSkills.Add(buffData.tempParam1);
        break;
      case 0:
      case 1:
      case 2:
      case 4:
        lockedSkills.AddRange(this._skillManager.GetSkillIdxList((LockedSkillType) lockScope, null));
        break;
      case 3:
        List<int> skillsWithList = CommonUtil.ParseStrToIntList(",", buffData.paramString);
        lockedSkills.AddRange(this._skillManager.GetSkillIdxList((LockedSkillType) lockScope, skillsWithList));
        break;
    }
    // The list is stored even when empty, which still blocks duplicates of this type. In PvP, each
    // locked index is then shown on the enemy or the PvP HUD.
    this.lockedSkillList.Add(buffData.type, lockedSkills);
    if (!SharedData.IsPvPMode())
      return;
    for (int index = 0; index < lockedSkills.Count; ++index)
    {
      if (this.IsEnemy())
        HUDManager.instance.EnemyLockSkill(this.partyIndex, lockedSkills[index], true);
      else
        HUDManager.instance.PvPLockSkill(this.partyIndex, lockedSkills[index], true);
    }
  }

  /// <summary>
  /// isPassive true affects ordinary passives, meaning neither leader nor pet skills. isPassive
  /// false affects leader skills only. Each affected skill has its remaining time zeroed and its
  /// icon updated with the lock flag. Only locking also strips active buffs marked isLeaderBuff.
  /// </summary>
  public void SetLeaderSkillLock(bool isLock, bool isPassive, float lockSec = 0.0f)
  {
    List<PassiveSkillData> passiveSkillList = this._skillManager.PassiveSkillList;
    if (passiveSkillList != null)
    {
      for (int index = 0; index < passiveSkillList.Count; ++index)
      {
        PassiveSkillData skillData = passiveSkillList[index];
        if (skillData == null)
          continue;
        bool affected = isPassive ? (!skillData.isLeaderSkill && !skillData.isPetSkill) : skillData.isLeaderSkill;
        if (!affected)
          continue;
        SkillTimeData timeData = this._skillManager.GetPassiveTimeData(index);
        if (timeData != null)
          timeData.remainTime = 0.0f;
        LevelUIManager.instance.SetLockBuffIcon(skillData, this.csn, index, isLock, lockSec);
      }
    }
    if (!isLock)
      return;
    List<BuffData> buffList = new List<BuffData>();
    // Removal walks the list filled by GetBuffList, not the manager's own storage.
    this._buffManager.GetBuffList(ref buffList);
    for (int index = 0; index < buffList.Count; ++index)
    {
      BuffData buffData = buffList[index];
      if (buffData.isLeaderBuff)
        this._buffManager.RemoveBuff(buffData.type);
    }
  }

  public bool IsLockLeaderSkill()
  {
    if (null != this._buffManager && this._buffManager.IsExist(BuffType.SkillLock_Leader))
      return true;
    return false;
  }

  public bool IsLockPassive(PassiveSkillData data_)
  {
    // True only while SkillLock_Passive is active and data_ is a regular passive: not a leader,
    // pet, equipment or ordeal skill.
    if (null != this._buffManager && this._buffManager.IsExist(BuffType.SkillLock_Passive) && (data_ != null && !data_.isLeaderSkill) && (!data_.isPetSkill && !data_.bEquipmentPassive && !data_.IsOrdealSkill))
      return true;
    return false;
  }

  /// <summary>
  /// The HUD unlock happens only in PvP, and only for indexes that no other lock type still holds.
  /// Example: A locks {1, 2} and B locks {2}; clearing A unlocks only 1. The pruning edits A's
  /// stored list in place just before the entry is removed.
  /// </summary>
  public void ClearLockedSkillList(BuffType type)
  {
    if (!this.lockedSkillList.ContainsKey(type))
      return;
    if (SharedData.IsPvPMode())
    {
      List<int> lockedSkills = this.lockedSkillList[type];
      if (lockedSkills != null)
      {
        Dictionary<BuffType, List<int>>.Enumerator enumerator = this.lockedSkillList.GetEnumerator();
        while (enumerator.MoveNext())
        {
          if (type != enumerator.Current.Key)
          {
            List<int> current = enumerator.Current.Value;
            if (current != null)
            {
              for (int index = 0; index < current.Count; ++index)
              {
                if (lockedSkills.Contains(current[index]))
                  lockedSkills.Remove(current[index]);
              }
            }
          }
          // Once every index is shared with another lock, nothing is left to unlock, so the scan
          // stops.
          if (lockedSkills.Count == 0)
            break;
        }
        for (int index = 0; index < lockedSkills.Count; ++index)
        {
          if (this.IsEnemy())
            HUDManager.instance.EnemyLockSkill(this.partyIndex, lockedSkills[index], false);
          else
            HUDManager.instance.PvPLockSkill(this.partyIndex, lockedSkills[index], false);
        }
      }
    }
    this.lockedSkillList.Remove(type);
  }

  /// <summary>
  /// True when any recorded lock type lists this index, whatever the type.
  /// </summary>
  private bool ContainLockSkill(int index)
  {
    Dictionary<BuffType, List<int>>.Enumerator enumerator = this.lockedSkillList.GetEnumerator();
    while (enumerator.MoveNext())
    {
      List<int> current = enumerator.Current.Value;
      if (current != null && current.Contains(index))
        return true;
    }
    return false;
  }

  public bool IsStatic()
  {
    return this.data.isStatic;
  }

  /// <summary>
  /// Only a dead unit is revived. Revival turns collision and navigation back on, moves the unit to
  /// the start point, restores full HP, drops the target and returns to idle. A transformed form is
  /// restored the same way. Controls, HP bars, cooldowns and combos are then reset, and a system
  /// invincibility is added.
  /// </summary>
  public void SetRevival()
  {
    if (!this.IsDead())
      return;
    CharacterController controller = this.cachedRootGameObject.GetComponent<CharacterController>();
    controller.enabled = true;
    this.cachedRootTransform.position = LevelManager.instance.GetStartPointPosition();
    this._navAgent.enabled = true;
    this.UpdateHP(this.status.maxhp);
    this.SetTargetObject(null, -1, false, false);
    this.dieState.enabled = false;
    this.GotoIdleState();
    if (null != this.transformAI)
    {
      this.transformAI.UpdateHP(this.transformAI.status.maxhp);
      if (null != this.transformAI.dieState)
        this.transformAI.dieState.enabled = false;
      this.transformAI.GotoIdleState();
    }
    LevelManager.instance.SetControlEnabled(true);
    LevelManager.instance.SetSkillClickEnabled(true);
    if (this._hpBar.uiSlider != null)
      NGUITools.SetActive(this._hpBar.uiSlider.gameObject, true);
    if (this._hpBar.uiPerviousSlider != null)
      NGUITools.SetActive(this._hpBar.uiPerviousSlider.gameObject, true);
    LevelUIManager.instance.ShowDustEffect(this.cachedRootTransform.position, null);
    AudioManager.PlaySFX("summon_friend", 0.0f, false);
    this._skillManager.CooltimeReset(false);
    CharacterCombo.ComboManager.instance.Reset(this);
    LevelUIManager.instance.ResetSkillCooltime();
    // Grants 3 seconds of Invincible_Sys at grade 2 with maintainTag set.
    BuffData data = new BuffData();
    data.type = BuffType.Invincible_Sys;
    data.time = 3f;
    data.grade = 2f;
    data.maintainTag = true;
    this._buffManager.AddBuff(data, true, null, true, false);
    // Re-registers the unit as an active-skill AI when it has that passive condition.
    if (this._skillManager.passiveCondition_ActiveSkill != null && null != LevelManager.instance)
      LevelManager.instance.AddActiveSkillAI(this);
    AI petAi = LevelManager.instance.GetPetAI();
    if (!(null != petAi))
      return;
    // The offset is turned by the unit's facing, so the pet lands one unit to its left and one
    // unit behind. With identity rotation at (5, 0, 5), the pet warps to (4, 0, 4).
    Vector3 offset = new Vector3(-1f, 0.0f, -1f);
    Vector3 point = this.cachedRootTransform.rotation * offset;
    Vector3 petPosition = point + this.cachedRootTransform.position;
    petAi._navAgent.Warp(petPosition);
    LevelUIManager.instance.ShowSummonEffect(petAi.cachedRootTransform.position, petAi.summonEffect);
  }

  /// <summary>
  /// Resets the position and cooldowns only, passing true to CooltimeReset where revival passes
  /// false.
  /// </summary>
  public void InitCharacter()
  {
    this.cachedRootTransform.position = LevelManager.instance.GetStartPointPosition();
    this._skillManager.CooltimeReset(true);
    LevelUIManager.instance.ResetSkillCooltime();
  }

  // The agent's acceleration before the first power-up, which each call scales afresh.
  private float baseAcceleration = -1f;

  /// <summary>
  /// Does nothing without an enabled agent and a target. When CheckTargetDistance(dashRange) holds,
  /// the dash clip and dash speed are used; otherwise walk. Speed is the data speed times
  /// status.move_speed, so dashSpeed 6 and move_speed 1.2 give 7.2.
  /// </summary>
  public virtual void GoToTarget()
  {
    if (!(null != this._navAgent) || !this._navAgent.enabled || !(null != this._targetTM))
      return;
    if (this.CheckTargetDistance(this.data.dashRange))
    {
      if (!this._aniCtrl.IsPlaying("dash"))
        this._aniCtrl.Play("dash", false, false);
      this._navAgent.speed = this.data.dashSpeed * this.status.move_speed;
      this._navAgent.SetDestination(this._targetTM.position);
    }
    else
    {
      if (!this._aniCtrl.IsPlaying("walk"))
        this._aniCtrl.Play("walk", false, false);
      this._navAgent.speed = this.data.walkSpeed * this.status.move_speed;
      this._navAgent.SetDestination(this._targetTM.position);
    }
    this._navAgent.updatePosition = true;
    this._navAgent.updateRotation = true;
    // This scales the agent's starting acceleration, so repeated calls do not compound. With a
    // power-up rate of 0.1, every call gives 1.1 times the starting value.
    if (this.baseAcceleration < 0f)
      this.baseAcceleration = this._navAgent.acceleration;
    this._navAgent.acceleration = this.baseAcceleration * (1f + LevelManager.instance.GetPowerUpRate());
  }

  public void RotateToTarget()
  {
    if (!(null != this.targetObject))
      return;
    this.cachedRootTransform.localRotation = Quaternion.LookRotation((this.targetObject.transform.position - this.GetPosition()).normalized);
  }

  /// <summary>
  /// Returns 0 when there is no target or the target has no NavMeshAgent.
  /// </summary>
  public float GetTargetNevAgentRadius()
  {
    if (null == this.targetObject || null == this.targetObject.GetComponent<NavMeshAgent>())
      return 0.0f;
    return this.targetObject.GetComponent<NavMeshAgent>().radius;
  }

  public bool isAttachedMobAI(AI ai)
  {
    if (this.attachInfoList == null)
      return false;
    // Matches by Unity object equality against each attached entry's ai.
    return Array.Find<AttachInfo>(this.attachInfoList, (Predicate<AttachInfo>) (arg => (UnityEngine.Object) arg.ai == (UnityEngine.Object) ai)) != null;
  }

  public void SetChildPropActive(string name, bool enable)
  {
    // Uses the first entry with this name; a missing entry or target leaves everything unchanged.
    AttachInfo attachInfo = Array.Find<AttachInfo>(this.attachInfoList, (Predicate<AttachInfo>) (arg => arg.name == name));
    if (attachInfo == null || !(null != attachInfo.target))
      return;
    attachInfo.target.gameObject.SetActive(enable);
  }

  public void BuffTriggerEnter(BuffTrigger buffTrigger)
  {
    this.buffTriggerList.Add(buffTrigger);
  }

  public void BuffTriggerExit(BuffTrigger buffTrigger)
  {
    this.buffTriggerList.Remove(buffTrigger);
  }

  /// <summary>
  /// A copy is iterated, so changes to buffTriggerList during the RemoveAI calls do not disturb the
  /// loop.
  /// </summary>
  private void ClearBuffTrigger()
  {
    List<BuffTrigger> buffTriggerList = new List<BuffTrigger>();
    buffTriggerList.AddRange(this.buffTriggerList);
    for (int index = 0; index < buffTriggerList.Count; ++index)
    {
      BuffTrigger buffTrigger = buffTriggerList[index];
      if (null != buffTrigger)
        buffTrigger.RemoveAI(this);
    }
  }

  private void OnDisable()
  {
    if (this.buffTriggerList.Count <= 0)
      return;
    this.ClearBuffTrigger();
  }

  /// <summary>
  /// Damage is credited to the pre-transform AI when transformed, else to the shadow's owner, else
  /// to the hitter itself.
  /// </summary>
  public void DamageReport(AI hitterAI, AI targetAI, HitData hitData, long damage)
  {
    if (hitterAI.IsTransform && hitterAI.previousAI != null)
      hitterAI.previousAI.giveTotalDamage += damage;
    else if (null != hitterAI.shadowOwnAI)
      hitterAI.shadowOwnAI.giveTotalDamage += damage;
    else
      hitterAI.giveTotalDamage += damage;
  }

  /// <summary>
  /// Because of the Conditional attribute, calls are compiled only when UNITY_EDITOR is defined.
  /// Time accrues for players and enemies in PvP, and only for the local player in other modes.
  /// </summary>
  [System.Diagnostics.Conditional("UNITY_EDITOR")]
  protected void UpdateActivationTime()
  {
    if (this.IsDead() || !LevelManager.instance.isControlEnabled())
      return;
    if (SharedData.IsPvPMode())
    {
      if (!this.IsPlayer() && !this.IsEnemy())
        return;
      GlobalReferencingMonoBehaviour<SandBoxManager>.Instance.UpdateActivationTime(this.characterId, Time.deltaTime);
    }
    else
    {
      if (!this.IsMyPlayer())
        return;
      GlobalReferencingMonoBehaviour<SandBoxManager>.Instance.UpdateActivationTime(this.characterId, Time.deltaTime);
    }
  }

  /// <summary>
  /// When IsNonPlay reports an idle unit, the unit is teleported with collision off. A summoned
  /// player goes to the local player, a mob goes to its regen point when one is set, and anything
  /// else goes to the start point. The pet is moved beside it afterwards.
  /// </summary>
  private void CheckNonPlay()
  {
    if (!this.IsNonPlay())
      return;
    Debug.Log("CheckNonPlay()");
    this.EnableCollision(false);
    if (this.IsSummonPlayer())
      this.cachedRootTransform.position = LevelManager.instance.GetMyPlayerAI().cachedRootTransform.position;
    else if (this.IsMob() && this.mobRegenPoint != Vector3.zero)
      this.cachedRootTransform.position = this.mobRegenPoint;
    else
      this.cachedRootTransform.position = LevelManager.instance.GetStartPointPosition();
    AI petAi = LevelManager.instance.GetPetAI();
    if (null != petAi)
    {
      Vector3 offset = new Vector3(-1f, 0.0f, -1f);
      Vector3 point = this.cachedRootTransform.rotation * offset;
      Vector3 petPosition = point + this.cachedRootTransform.position;
      petAi._navAgent.Warp(petPosition);
      LevelUIManager.instance.ShowSummonEffect(petAi.cachedRootTransform.position, petAi.summonEffect);
    }
    this.EnableCollision(true);
  }

  /// <summary>
  /// elapseHpChangeTime counts down one check window while CheckTimeStamp accumulates. When a
  /// window ends, the window restarts. True is returned once the accumulated time exceeds
  /// NONPLAY_WAIT_CHECK_TIME; otherwise movement is checked. Any reset zeroes CheckTimeStamp, so
  /// only a long enough spell with no reset reports non-play.
  /// </summary>
  private bool IsNonPlay()
  {
    if ((double) this.elapseHpChangeTime > 0.0)
    {
      this.elapseHpChangeTime -= Time.deltaTime;
      this.CheckTimeStamp += Time.deltaTime;
    }
    else
    {
      this.elapseHpChangeTime = CommonConst.NONPLAY_CHECK_TIME;
      if ((double) this.CheckTimeStamp > (double) CommonConst.NONPLAY_WAIT_CHECK_TIME)
      {
        this.ResetNonplayCheck();
        return true;
      }
      this.CheckDontMove();
      this.CheckTimeStamp += Time.deltaTime;
      this.elapseHpChangeTime -= Time.deltaTime;
    }
    return false;
  }

  /// <summary>
  /// A change in HP counts as activity and restarts the idle measurement.
  /// </summary>
  private void CheckNotChangeHP()
  {
    if (this.prevHp == this.status.hp)
      return;
    this.ResetNonplayCheck();
    this.prevHp = this.status.hp;
  }

  private void CheckDontMove()
  {
    Vector3 position = this.cachedRootTransform.position;
    // Only the x and y components are compared, against a 2x2 square centred on the unit. From (5,
    // 0, 7), a prevPos of (4.5, 0.5) lies inside x 4..6 and y -1..1, so the unit counts as not
    // moved.
    if (new Rect(position.x - 1f, position.y - 1f, 2f, 2f).Contains(this.prevPos))
      return;
    this.ResetNonplayCheck();
    this.prevPos = new Vector2(position.x, position.y);
  }

  /// <summary>
  /// prevHp and prevPos are zeroed, so the next HP or movement check usually sees a difference,
  /// stores fresh values and resets again.
  /// </summary>
  private void ResetNonplayCheck()
  {
    this.elapseHpChangeTime = CommonConst.NONPLAY_CHECK_TIME;
    this.CheckTimeStamp = 0.0f;
    this.prevHp = 0L;
    this.prevPos = Vector2.zero;
  }

  public List<long> GetHitDamageList()
  {
    return this._hitDamageList;
  }

  public void ClearHitDamageList()
  {
    this._hitDamageList.Clear();
  }

  /// <summary>
  /// a_Clear removes both markers. With a target, the monster marker is shown and the move marker
  /// is cleared. Without a target, the move marker is placed at the agent's destination.
  /// </summary>
  public void SetTargetUI(bool a_Clear = false)
  {
    if (a_Clear)
    {
      LevelUIManager.instance.SetMoveTarget(null);
      LevelUIManager.instance.SetMonsterTarget(null, true);
    }
    else if ((bool) this._targetTM)
    {
      LevelUIManager.instance.SetMoveTarget(null);
      LevelUIManager.instance.SetMonsterTarget(this.targetObject, true);
    }
    else
      LevelUIManager.instance.SetMoveTarget(this._navAgent.destination);
  }

  public void EnableSkillManager(bool a_enable)
  {
    this._skillManager.enabled = a_enable;
  }

  public void CriticalEffect(string a_effName)
  {
    // Always sends the fixed "hit_critical" signal.
    this._aniCtrl.SendEffectSignal("hit_critical", 0.0f);
  }

  /// <summary>
  /// Mobs get null. Other units look up FreeMove in their children once and cache the result.
  /// </summary>
  private FreeMove GetFremoveComponent()
  {
    if (this.IsMob())
      return null;
    if (this._freeMove == null)
      this._freeMove = this.gameObject.GetComponentInChildren<FreeMove>();
    return this._freeMove;
  }

  /// <summary>
  /// Players and summoned players get null; other units cache the first Patrol found in their
  /// children.
  /// </summary>
  private Patrol GetPatrolComponent()
  {
    if (this.IsPlayer() || this.IsSummonPlayer())
      return null;
    if (this._patrol == null)
      this._patrol = this.gameObject.GetComponentInChildren<Patrol>();
    return this._patrol;
  }

  /// <summary>
  /// While transformed, the pre-transform status is used. The test is strict: hp 300 of 1000 gives
  /// 0.3, which is not greater than a rate of 0.3.
  /// </summary>
  public bool IsGraeaterHPRate(float rate)
  {
    CharacterStatus characterStatus = !(this.IsTransform && null != this.previousAI) ? this.status : this.previousAI.status;
    if ((float) characterStatus.hp / (float) characterStatus.maxhp > rate)
      return true;
    return false;
  }

  public float GetHPRate()
  {
    CharacterStatus characterStatus = !(this.IsTransform && null != this.previousAI) ? this.status : this.previousAI.status;
    return (float) ((double) characterStatus.hp / (double) characterStatus.maxhp);
  }

  public void EnableHPBar_Hit()
  {
    if (!(null != this._hpBar) || this.IsPlayer() || !(this._hpBar.uiSlider != null))
      return;
    NGUITools.SetActive(this._hpBar.uiSlider.gameObject, true);
  }

  /// <summary>
  /// The expected format is "buffId,action", for example "15, 1"; fields are trimmed before
  /// parsing. A missing field stays -1. Actions other than add or remove do nothing, and an unknown
  /// buff id only logs an error.
  /// </summary>
  public void OnBuffActionSignal(string signalParam)
  {
    string[] fields = signalParam.Split(',');
    int action = -1;
    int buffId = -1;
    if (fields.Length >= 1)
      buffId = int.Parse(fields[0].Trim());
    if (fields.Length >= 2)
      action = int.Parse(fields[1].Trim());
    BuffData2 buff = SkillManager.commonBuff_.GetBuff(buffId);
    if (buff != null)
    {
      if (AI.BUFF_ACTION_TYPE_ADD == action)
      {
        BuffData data = new BuffData(buff);
        data.SetCaster(this);
        this._buffManager.AddBuff(data, false, null, false, false);
      }
      else
      {
        if (AI.BUFF_ACTION_TYPE_REMOVE != action)
          return;
        this._buffManager.RemoveBuff(buff.type);
      }
    }
    else
      Debug.LogError("common_buff.prefab 에 매칭되는 BuffData가 없습니다.");
  }

  /// <summary>
  /// Keeps only the skills whose activeMode is enabled; an empty result adds nothing.
  /// </summary>
  public void AddLeaderSkill(List<PassiveSkillData> list)
  {
    List<PassiveSkillData> enabledSkills = list.FindAll((Predicate<PassiveSkillData>) (d => SharedData.GetAbliltyMode(d.activeMode)));
    if (enabledSkills.Count <= 0)
      return;
    this._skillManager.AddLeaderSkillList(enabledSkills.ToArray());
  }

  /// <summary>
  /// Unlike leader and pet skills, ordeal skills are not filtered by mode.
  /// </summary>
  public void AddOrdealSkill(List<PassiveSkillData> list)
  {
    if (list.Count <= 0)
      return;
    this._skillManager.AddOrdealSkillList(list.ToArray());
  }

  public void AddPetSkill(List<PassiveSkillData> list)
  {
    List<PassiveSkillData> enabledSkills = list.FindAll((Predicate<PassiveSkillData>) (p => SharedData.GetAbliltyMode(p.activeMode)));
    if (enabledSkills.Count <= 0)
      return;
    this._skillManager.AddPetSkillList(enabledSkills.ToArray());
  }

  public void RemoveLeaderSkill()
  {
    this._skillManager.RemoveLeaderSkillList();
  }

  /// <summary>
  /// Each buff type tied to this condition loses one from cancelParam and is removed at or below 0.
  /// With cancelParam 2, the first event leaves 1 and the second removes the buff. Types with no
  /// live buff are removed as well.
  /// </summary>
  public void CheckBuffCancelCondition(BuffCancelConditon a_condition)
  {
    if (!this.buffCancelConditionTable.ContainsKey(a_condition))
      return;
    HashSet<BuffType> buffTypeSet = this.buffCancelConditionTable[a_condition];
    this.buffCancelConditionRemoveList.Clear();
    HashSet<BuffType>.Enumerator enumerator = buffTypeSet.GetEnumerator();
    while (enumerator.MoveNext())
    {
      BuffType current = enumerator.Current;
      BuffData buffData = this._buffManager.GetBuffData(current);
      if (buffData != null)
      {
        buffData.cancelParam--;
        if ((double) buffData.cancelParam <= 0.0)
          this.buffCancelConditionRemoveList.Add(current);
      }
      else
        this.buffCancelConditionRemoveList.Add(current);
    }
    // Removal waits until enumeration ends, so the set is not being walked while buffs are
    // removed.
    for (int index = 0; index < this.buffCancelConditionRemoveList.Count; ++index)
    {
      BuffType type = this.buffCancelConditionRemoveList[index];
      this._buffManager.RemoveBuff(type);
    }
    this.buffCancelConditionRemoveList.Clear();
  }

  /// <summary>
  /// Redirects to the shadow only when it is active in the hierarchy and is a Shadow2 or Shadow3
  /// summon.
  /// </summary>
  public AI CheckInsteadOfMe()
  {
    if (null != this.shadowAI && this.shadowAI.cachedRootGameObject.activeInHierarchy && (this.shadowAI.summonType == SummonType.Shadow2 || this.shadowAI.summonType == SummonType.Shadow3))
      return this.shadowAI;
    return this;
  }

  public void RestoreTransform()
  {
    this.StartCoroutine(this.RestoreTransform_Routine());
  }

  /// <summary>
  /// Plays the transform_end skill when one exists and waits for its clip length. The wait object
  /// is cached on first use, so later restores reuse that first length. Without the skill, the
  /// restore runs at once.
  /// </summary>
  private IEnumerator RestoreTransform_Routine()
  {
    int skillIndex = this._skillManager.GetSkillIndexFromAniName("transform_end");
    if (skillIndex != -1)
    {
      this.UseSkill(skillIndex, false);
      if (this.RestoreTransformWait == null)
        this.RestoreTransformWait = new WaitForSeconds(this._aniCtrl.GetAnimationLength("transform_end"));
      yield return this.RestoreTransformWait;
    }
    if (this.IsPlayer())
      LevelManager.instance.RestoreTransformPlayer(this, true);
    else
      LevelManager.instance.RestoreTransformMob(this, true);
  }

  /// <summary>
  /// Target identity uses the pre-transform character id. When the hitter's AttackToSelectedTarget
  /// buff matches this target, param1 is added to damageMul and param2 to damageRate_byMaxHP.
  /// </summary>
  private void SetGroupDamageOption(ref HitData hitData, AI hitterAI)
  {
    if (hitData == null || null == hitterAI)
      return;
    int targetCharacterId = this.characterId;
    if (this.IsTransform && null != this.previousAI)
      targetCharacterId = this.previousAI.characterId;
    sCharacterData characterData = CharacterDataManager.GetCharacterData(targetCharacterId);
    if (characterData == null)
      return;
    float addedDamageMul = 0.0f;
    float addedRateByMaxHp = 0.0f;
    BuffManager buffManager = hitterAI._buffManager;
    if (buffManager.IsExist(BuffType.AttackToSelectedTarget) && hitterAI.status != null)
    {
      BuffData buffData = buffManager.GetBuffData(BuffType.AttackToSelectedTarget);
      if (buffData != null && this.IsAttackToSelectedTarget(characterData, buffData.paramString))
      {
        addedDamageMul += buffData.param1;
        addedRateByMaxHp += buffData.param2;
      }
    }
    hitData.damageMul += addedDamageMul;
    hitData.damageRate_byMaxHP += addedRateByMaxHp;
  }

  /// <summary>
  /// Negative entries match a character class by absolute value, and non-negative entries match a
  /// group, where 0 matches any group. For example, "-3,5" matches class 3 or group 5.
  /// </summary>
  private bool IsAttackToSelectedTarget(sCharacterData cData, string param)
  {
    if (cData == null)
      return false;
    List<int> targetKinds = CommonUtil.ParseStrToIntList(",", param);
    if (targetKinds != null && targetKinds.Count > 0)
    {
      for (int index = 0; index < targetKinds.Count; ++index)
      {
        if (0 > targetKinds[index])
        {
          CHARACTER_CLASS characterClass = (CHARACTER_CLASS) Mathf.Abs(targetKinds[index]);
          if (characterClass == cData.characterClass)
            return true;
        }
        else
        {
          CHARACTER_GROUP characterGroup = (CHARACTER_GROUP) targetKinds[index];
          if (characterGroup == cData.characterGroup || characterGroup == 0)
            return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// PvP players search the enemy list, enemies search the PvP list, and any other unit gets null.
  /// The first started, living unit is the default. It is replaced by any unit that
  /// CheckTargetCondition accepts, with refValue carried between checks. A taunt overrides the
  /// choice, and the clicked unit is used only when nothing else was found.
  /// </summary>
  public GameObject FindTargetBySelectAI(AI clickTargetAI = null)
  {
    List<AI> aiList;
    if (this.IsPvPPlayer())
    {
      aiList = LevelManager.instance.GetEnemyAIList();
    }
    else
    {
      if (!this.IsEnemy())
        return null;
      aiList = LevelManager.instance.GetPvPAIList();
    }
    GameObject target = null;
    if (this.targetingType == TargetingType.None)
      this.targetingType = this.staticTargetingType;
    float refValue = 0.0f;
    this.SetTargetRefValue(out refValue);
    AI refAI = null;
    for (int index = 0; index < aiList.Count; ++index)
    {
      AI ai = aiList[index];
      if (ai.isSetStart_ && !ai.IsDead())
      {
        if (null == refAI)
          refAI = ai;
        if (this.CheckTargetCondition(ai, ref refValue))
          refAI = ai;
      }
    }
    if (refAI != null)
      target = refAI.cachedRootGameObject;
    if (this.CheckTaunted())
      target = this._tauntTargetObject;
    if (target == null && clickTargetAI != null)
      target = clickTargetAI.cachedRootGameObject;
    // In record mode, each change of target is logged with both units' pvpIndex.
    if (SharedData.recordMode == RecordMode.Record && this.targetObject != target)
      PvPLogRecorder.Targeting(LevelManager.instance.ElapsedPlayTime, this.pvpIndex, target.GetComponent<Unit>().AI.pvpIndex);
    return target;
  }

  private void EnableCharacterBlendColor(bool isEnable)
  {
    this.m_isEnableCharacterBlendColor = isEnable;
    if (!(null != this._charMaterial))
      return;
    this._charMaterial.isEnableBlendColor = isEnable;
  }

  /// <summary>
  /// An Absol_Defense hit counts when damage is at least maxhp * param2, rounded. Such a hit spends
  /// one charge from tempParam1 and is ignored. With maxhp 10000 and param2 0.2, a 2500 hit with 3
  /// charges is ignored and leaves 2. Smaller hits keep their charges.
  /// </summary>
  private bool CheckIgnoreDamageByCnt(long damage)
  {
    if (this._buffManager.IsExist(BuffType.Absol_Defense))
    {
      BuffData buffData = this._buffManager.GetBuffData(BuffType.Absol_Defense);
      if (buffData != null)
      {
        int threshold = Mathf.RoundToInt((float) this.status.maxhp * buffData.param2);
        if (damage >= (long) threshold && buffData.tempParam1 > 0)
        {
          --buffData.tempParam1;
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Priority is Absol_Immortal, then Immortal, then Cure. A positive flat value wins over a rate;
  /// a rate is clamped to 0..1 and applied to maxhp. Rate 0.1 on maxhp 5000 gives 500, and having
  /// none of these buffs gives 0.
  /// </summary>
  private int GetImmortalMinHP()
  {
    int minHP = 0;
    float flatMinHP = 0.0f;
    float minHPRate = 0.0f;
    if (this._buffManager.IsExist(BuffType.Absol_Immortal))
    {
      BuffData buffData = this._buffManager.GetBuffData(BuffType.Absol_Immortal);
      if (buffData != null)
        minHPRate = buffData.param1;
    }
    else if (this._buffManager.IsExist(BuffType.Immortal))
    {
      BuffData buffData = this._buffManager.GetBuffData(BuffType.Immortal);
      if (buffData != null)
      {
        flatMinHP = buffData.param1;
        minHPRate = buffData.param2;
      }
    }
    else if (this._buffManager.IsExist(BuffType.Cure))
    {
      BuffData buffData = this._buffManager.GetBuffData(BuffType.Cure);
      if (buffData != null)
      {
        flatMinHP = buffData.param2;
        minHPRate = buffData.param3;
      }
    }
    if ((double) flatMinHP > 0.0)
      minHP = Convert.ToInt32(Mathf.Max(1f, flatMinHP));
    else if ((double) minHPRate > 0.0)
      minHP = (int) ((double) this.status.maxhp * (double) Mathf.Clamp(minHPRate, 0.0f, 1f));
    return minHP;
  }

  /// <summary>
  /// Acts only during Transform_Ready or Transform_State, and restores at once without the
  /// transform_end animation that RestoreTransform plays.
  /// </summary>
  public void SetUnableToTransforma()
  {
    if (!this._buffManager.IsExist(BuffType.Transform_Ready) && !this._buffManager.IsExist(BuffType.Transform_State))
      return;
    if (this.IsPlayer())
      LevelManager.instance.RestoreTransformPlayer(this, true);
    else
      LevelManager.instance.RestoreTransformMob(this, true);
  }
}
