using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The parts of AI that the hit, mask, passive and shadow code of the other AI files call.
public partial class AI
{
	/// <summary>Locks that a scene puts on an AI through AddMask (bits of the same mask as AIMask, MASK ...).</summary>
	[System.Flags]
	public enum Mask
	{
		ActionLock = 1 << 0,
		HitLock = 1 << 1,
		MoveLock = 1 << 2,
		SysAttackLock = 1 << 3,
	}

	/// <summary>Whether the AI can be countered (AIData.noCounterType).</summary>
	public enum COUNTERTYPE
	{
		ATTACK = 0,
		COUNTER = 1,
	}

	int mask_ = 0;

	public void AddMask(int mask)
	{
		mask_ |= mask;
	}

	public void RemoveMask(int mask)
	{
		mask_ &= ~mask;
	}

	/// <summary>True when any bit of mask is set.</summary>
	public bool CheckMask(int mask)
	{
		return (mask_ & mask) != 0;
	}

	/// <summary>The AI that owns this one (a summon's or a prop's caster), or null.</summary>
	public AI GetOwnerAI()
	{
		return ownerAI_;
	}

	public void SetSkillControll(SpeciticEffectController controller)
	{
		skillControll = controller;
	}

	/// <summary>Creates a passive of type T for the passive at index, and registers it for its condition.</summary>
	PassiveBehavior.Behavior AddPassive<T>(ref PassiveBehavior.Delegate_PassiveCondition condition, PassiveSkillData psd, int index) where T : PassiveBehavior.Behavior, new()
	{
		T behavior = new T();
		behavior.Set(psd, index, this);
		_skillManager.AddPassiveCondition(ref condition, behavior.CheckActiveSkill);
		return behavior;
	}

	public void AddBuffCancelConditionTable(BuffData buffData)
	{
		if (buffData == null || buffData.cancelCondition == BuffCancelConditon.None)
			return;
		HashSet<BuffType> types;
		if (!buffCancelConditionTable.TryGetValue(buffData.cancelCondition, out types))
		{
			types = new HashSet<BuffType>();
			buffCancelConditionTable.Add(buffData.cancelCondition, types);
		}
		types.Add(buffData.type);
	}

	public void RemoveBuffCnacelConditionTable(BuffData buffData)
	{
		if (buffData == null)
			return;
		HashSet<BuffType> types;
		if (buffCancelConditionTable.TryGetValue(buffData.cancelCondition, out types))
			types.Remove(buffData.type);
	}

	/// <summary>The share of HP left in percent, 0 to 100, reported at the end of a chance-land stage (WWWPacket.ChanceLandResult.hp).</summary>
	public int GetChanceLaneHpRate()
	{
		if (status == null || status.maxhp <= 0)
			return 0;
		return Mathf.RoundToInt(Mathf.Clamp01((float)status.hp / status.maxhp) * 100f);
	}

	/// <summary>Ends a shadow copy's time: it leaves the battle at once.</summary>
	public void OnShadowEnd()
	{
		if (shadowTimer != null)
			shadowTimer.remainTime = 0f;
		if (!IsDead())
			GotoDie(true, false);
	}

	/// <summary>Shows the stored transform HP of a character with a Transform_Ghastly passive.</summary>
	public void UpdateTranformHp()
	{
		if (_Transform_Ghastly && status != null)
			SharedData.UpdateTrsnformHp(status.trsnformHp);
	}

	/// <summary>Ends the Transform_Ghastly form after seconds.</summary>
	public void SetTransFormGhastlyCoroutine(float seconds)
	{
		StopCoroutine("CorutinTrsnform_Ghastly");
		StartCoroutine("CorutinTrsnform_Ghastly", seconds);
	}

	IEnumerator CorutinTrsnform_Ghastly(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (IsTransform && previousAI != null)
			LevelManager.instance.RestoreTransformPlayer(this);
	}

	/// <summary>Damage that the player takes is limited by the stage's limitDamage, when it has one.</summary>
	long SetHitDamage(long damage)
	{
		if (limitDamage > 0 && damage > limitDamage)
			return limitDamage;
		return damage;
	}

	/// <summary>When a summon or prop made the kill, its owner's OnKill2 passives fire too.</summary>
	void ProcessSkillConditionOnKill2()
	{
		if (_hitData == null || _hitData.ai == null)
			return;
		AI owner = _hitData.ai.GetOwnerAI();
		if (owner != null && owner != _hitData.ai && !owner.IsDead())
			owner.ProcessSkillConditionOn(SkillCondition.OnKill2);
	}

	/// <summary>
	/// A hit lands on this AI. Dodge and invincibility are checked first; then the damage is
	/// reckoned (see CalcHitDamage), applied and shown, the hitter's strike passives and combos run,
	/// the hit's buffs are added, this AI's hit passives and combos run, and it dies at zero HP or
	/// plays its hit reaction when bSetState and the hit type call for one.
	/// </summary>
	protected virtual void _GotoHitState(GameObject hitterObject, HitData hitData, bool isPassive, GameObject projectileObject,
		AI targetProp, int a_aiPropIdx, bool bDropBuff, bool bMultiDamageTarget, bool bSetState)
	{
		if (hitData == null || IsDead() || ignore_targeting)
			return;
		if (CheckMask((int)Mask.HitLock))
			return;

		AI hitterAI = hitData.ai;
		if (hitterAI == null && hitterObject != null)
		{
			Unit unit = hitterObject.GetComponent<Unit>();
			hitterAI = unit != null ? unit.AI : null;
		}

		_hitterObject = hitterObject;
		_projectileObject = projectileObject;
		_hitData = hitData;

		float dodgeRate = (status != null && !hitData.HasBuffType(BuffType.SkillLock_Leader)) ? status.dodge : 0f;
		if (GotoHitStateWhenExistInvincibleOrDodge(hitterAI, hitterObject, hitData, dodgeRate, bDropBuff))
		{
			CheckBuffCancelCondition(BuffCancelConditon.Dodge);
			return;
		}

		LookHitterObject(hitterObject, ref hitterAI);

		long damage = CalcHitDamage(hitData, hitterAI);
		if (damage > 0)
		{
			if (IsPlayer())
				damage = SetHitDamage(damage);
			damage = GetLimitDamage(damage);
			damage = ProcessDamage(damage, true);

			string effName = string.Empty;
			GenerateCriticalEffect(ref hitData, ref hitterObject, ref effName);
			GenerateDamagePoint(damage, ref hitterObject, ref hitterAI, ref hitData, ref targetProp, a_aiPropIdx, effName);
			if (hitterAI != null)
			{
				hitterAI.giveTotalDamage += damage;
				hitterAI.DamageReport(hitterAI, this, hitData, damage);
			}
		}
		else if (damage < 0)
		{
			// A negative multiplier heals.
			AddAbsoluteHp(-damage, hitterAI, false, false);
		}

		if (hitterAI != null && !isPassive)
			hitterAI.StrikeTarget(damage, hitData, this, false, bMultiDamageTarget);

		// The hit's buffs land on this AI or are reflected to the hitter.
		ProcessBuffReflection(hitData, hitterAI, bDropBuff);

		if (null != _skillManager && hitterAI != null)
		{
			_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_Hit, hitterAI, hitData);
			_skillManager.CheckComboCondition(_skillManager.comboCondition_Hit, hitterAI, hitData.skillIndex, CharacterCombo.ComboType.Hit);
		}
		CheckBuffCancelCondition(BuffCancelConditon.Hit);

		if (status != null && status.hp <= 0 && !IsTransform)
		{
			GotoDie();
			return;
		}

		if (bSetState && !CheckIgnoreHitState() && IsHitMotion(hitData) && hitState != null)
		{
			hitState.enabled = false;
			SetState(hitState);
		}
		else if (null == targetObject && hitterObject != null)
		{
			SetTargetOnHit(hitterObject);
		}
	}

	/// <summary>
	/// The damage of a hit: the hitter's attack times the hit's multiplier (plus the bonuses for the
	/// target's attack type, class and shadow), reduced by this AI's defence as def / (def + 100)
	/// after the hitter's penetration, raised by critical, beyond and weakness criticals, plus the
	/// share of this AI's max HP the hit names. A positive multiplier does at least 1.
	/// </summary>
	public long CalcHitDamage(HitData hitData, AI hitterAI)
	{
		if (status == null)
			return 0;
		float mul = hitData.damageMul;
		float rateByMaxHp = hitData.damageRate_byMaxHP;
		if (hitData.addDamageByAttackType != null && hitData.addDamageByAttackType.attackType == status.characterAttackType)
		{
			mul += hitData.addDamageByAttackType.damageMul;
			rateByMaxHp += hitData.addDamageByAttackType.damageRate_byMaxHP;
		}
		if (hitData.addDamageByClassType != null && hitData.addDamageByClassType.IsClassType(status.characterclass))
		{
			mul += hitData.addDamageByClassType.damageMul;
			rateByMaxHp += hitData.addDamageByClassType.damageRate_byMaxHp;
		}
		if (hitData.addDamageByShadow != null && shadowAI != null && shadowAI.cachedRootGameObject.activeInHierarchy)
		{
			mul += hitData.addDamageByShadow.damageMul;
			rateByMaxHp += hitData.addDamageByShadow.damageRate_byMaxHP;
		}
		if (mul == 0f && rateByMaxHp <= 0f)
			return 0;

		float atk = hitterAI != null && hitterAI.status != null ? hitterAI.status.atk : 0f;
		if (mul < 0f)
			return Mathf.RoundToInt(atk * mul);

		float penetration = hitterAI != null && hitterAI.status != null ? Mathf.Clamp01(hitterAI.status.penetration) : 0f;
		float def = Mathf.Max(0f, status.def * (1f - penetration));
		float damage = atk * mul * (100f / (100f + def));

		if (hitData.isCritical)
		{
			float criMul = hitterAI != null && hitterAI.status != null && hitterAI.status.criticalDamage > 0f ? hitterAI.status.criticalDamage : 1.5f;
			damage *= Mathf.Max(1f, criMul - status.criDamageReduce);
		}
		if (hitData.isBeyondCritical && hitterAI != null && hitterAI.status != null && hitterAI.status.beyond_criticalDamage > 0f)
			damage *= Mathf.Max(1f, hitterAI.status.beyond_criticalDamage - status.beyondCriDamageReduce);
		if (hitData.isWeaknessCritical && hitterAI != null && hitterAI.status != null && hitterAI.status.weakness_criticalDamage > 0f)
			damage *= Mathf.Max(1f, hitterAI.status.weakness_criticalDamage);

		if (rateByMaxHp > 0f)
			damage += status.maxhp * rateByMaxHp * Mathf.Clamp01(1f - status.damageRateByMaxHPReduce);

		return mul > 0f || rateByMaxHp > 0f ? System.Math.Max(1L, (long)Mathf.Round(damage)) : 0L;
	}
}
