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
	/// A hit lands on this AI. The hit is copied first (the AttackToSelectedTarget bonus must not
	/// reach the skill's stored record). Dodge and invincibility are checked; then the damage is
	/// reckoned (GetHitDamage), applied and shown, the hitter's strike passives and combos run, the
	/// hit's buffs are added or reflected, this AI's hit and debuff passives and combos run, and it
	/// dies at zero HP or plays its hit reaction when bSetState and the hit type call for one.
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

		HitData hit = new HitData(hitData);
		SetGroupDamageOption(ref hit, hitterAI);

		_hitterObject = hitterObject;
		_projectileObject = projectileObject;
		_hitData = hit;
		EnableHPBar_Hit();

		float dodgeRate = (status != null && !hit.HasBuffType(BuffType.SkillLock_Leader)) ? status.dodge : 0f;
		if (GotoHitStateWhenExistInvincibleOrDodge(hitterAI, hitterObject, hit, dodgeRate, bDropBuff))
		{
			CheckBuffCancelCondition(BuffCancelConditon.Dodge);
			return;
		}

		LookHitterObject(hitterObject, ref hitterAI);
		if (hitterObject != null)
			SetGroupTarget(hitterObject);

		if (hit.isCritical && SharedData.recordMode == RecordMode.Record)
			PvPLogRecorder.Critical(LevelManager.instance.ElapsedPlayTime, pvpIndex);

		long damage = GetHitDamage(hit, hitterAI);
		string effName = string.Empty;
		GenerateCriticalEffect(ref hit, ref hitterObject, ref effName);
		if (damage > 0)
		{
			if (IsPlayer())
				damage = SetHitDamage(damage);
			damage = GetLimitDamage(damage);
			damage = ProcessDamage(damage, true);

			GenerateDamagePoint(damage, ref hitterObject, ref hitterAI, ref hit, ref targetProp, a_aiPropIdx, effName);
			if (hitterAI != null && damage > 0)
				hitterAI.DamageReport(hitterAI, this, hit, damage);

			BuffData link = _buffManager.GetBuffData(BuffType.LinkDamage);
			BuffBehavior.LinkDamage linkBehavior = link != null ? link.buffBehavior as BuffBehavior.LinkDamage : null;
			if (linkBehavior != null)
				linkBehavior.ShareDamage(damage);
		}

		if (hitterAI != null && !isPassive)
			hitterAI.StrikeTarget(damage, hit, this, false, bMultiDamageTarget);

		// The hit's buffs land on this AI or are reflected to the hitter; a debuff also fires
		// this AI's debuff passives.
		ProcessBuffReflection(hit, hitterAI, bDropBuff);
		if (hit.IsDebuff())
		{
			ProcessSkillConditionRefDebuff(hit, hitterAI);
			ProcessSkillConditionHitDebuff(hit, hitterAI);
			ProcessSkillConditionHitDebuff2(hit, hitterAI);
		}

		if (null != _skillManager && hitterAI != null)
		{
			_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_Hit, hitterAI, hit);
			_skillManager.CheckComboCondition(_skillManager.comboCondition_Hit, hitterAI, hit.skillIndex, CharacterCombo.ComboType.Hit);
		}
		CheckBuffCancelCondition(BuffCancelConditon.Hit);

		if (status != null && status.hp <= 0 && !IsTransform)
		{
			GotoDie();
			return;
		}

		if (bSetState && !CheckIgnoreHitState() && IsHitMotion(hit) && hitState != null)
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
	/// What a hit takes off this AI, in the order the AI and BuffManager code gives its parts: no
	/// damage under a no-damage buff (BuffManager.IsExistNoDamage); the hit's damage
	/// (CalcHitDamage); none of it when an Ignore_ByDamageType buff ignores this kind of hit; the
	/// DamageReduce buffs (GetReduceDamage, param1, weakened by the hitter's Fire_Condition) and
	/// Boss_ProjReduceDamage against projectiles; Absorb (BuffManager.GetAbsorb); the shields
	/// (ProcessShield); the immortal floor (as AddAbsoluteHp keeps it); and, under Protection_Sub,
	/// the guard's share goes to the guard.
	/// </summary>
	long GetHitDamage(HitData hit, AI hitterAI)
	{
		bool isNoDamage = _buffManager.IsExistNoDamage();
		long damage = isNoDamage ? 0 : CalcHitDamage(hit, hitterAI);
		if (damage <= 0)
			return damage;

		if (ProcessBuffIgnoreByDamageType(hit, BuffType.Ignore_ByDamageType, isNoDamage)
			|| ProcessBuffIgnoreByDamageType(hit, BuffType.Ignore_ByDamageType_L, isNoDamage))
		{
			if (SharedData.recordMode != RecordMode.Play)
				DamageManager.Instance.SetDamagePoint(cachedRootTransform, "n", GetHeight(), null, Color.white, 0.2f);
			return 0;
		}

		BuffType[] reduceTypes = { BuffType.DamageReduce, BuffType.DamageReduce_L, BuffType.DamageReduce_P,
			BuffType.DamageReduce_Pet, BuffType.DamageReduce_E, BuffType.DamageReduce_Ani };
		for (int i = 0; i < reduceTypes.Length; i++)
		{
			if (_buffManager.IsExist(reduceTypes[i]))
				damage = GetReduceDamage(damage, reduceTypes[i], hitterAI);
		}
		if (hit.projectile && _buffManager.IsExist(BuffType.Boss_ProjReduceDamage))
			damage = GetReduceDamage(damage, BuffType.Boss_ProjReduceDamage, hitterAI);
		damage = _buffManager.GetAbsorb(damage);

		ProcessShield(ref damage, BuffType.Shield, isNoDamage);
		ProcessShield(ref damage, BuffType.Shield2, isNoDamage);

		if (damage > 0 && _buffManager.IsImmortalType())
		{
			int minHP = GetImmortalMinHP();
			if (status.hp < minHP)
				damage = 0;
			else if (status.hp - damage < minHP)
				damage = status.hp - minHP;
		}

		BuffData guard = _buffManager.GetBuffData(BuffType.Protection_Sub);
		BuffBehavior.Protection_Sub protection = guard != null ? guard.buffBehavior as BuffBehavior.Protection_Sub : null;
		if (damage > 0 && protection != null && protection.ai == this && protection.Protector != null)
		{
			long taken = protection.GetProtectedDamage(damage);
			protection.Protector.AddAbsoluteHp(-taken, hitterAI, false);
			damage -= taken;
		}
		return damage;
	}

	/// <summary>
	/// The damage a hit would do to this AI before its buffs: the multiplier and the share of max HP
	/// of the hit, each raised by the hit's AddDamageBy* bonuses that match this AI (its attack type,
	/// its class, an active shadow at its side).
	/// What src shows is followed: a hit with neither value positive carries no atk damage
	/// (HitData.IsExistDamageValue), and a negative multiplier is a flat amount, as for dot buffs
	/// (BuffManager.CalcDamageByDotBuff: -250 does 250); the attack and defence used are the status
	/// ones made for the damage formula (CharacterStatus.atk, def), plus the net melee, range or
	/// magic adjustment for the hit's AtkType; penetration is a share of defence and
	/// ignoreHitterPenetration a share of the hitter's penetration that is ignored; criticalDamage is
	/// a fraction, beyond and weakness critical damage and the damage reductions are per cent
	/// (CharacterDetailInfoSlot); the max HP part is taken from maxhpordeal, the value the status
	/// keeps for the target side of the formula, less damageRateByMaxHPReduce; whole damage is
	/// floored and at least 1, as for dots.
	/// Invented, since no file of src holds it: attack and defence combine as
	/// atk * multiplier * 100 / (100 + defence), a critical adds criticalDamage (0.5 when the status
	/// has none), the critical, beyond, weakness and reduction factors multiply in that order, and
	/// an Ignore_HP_Rate_Damage buff (read by its name) drops the max HP part.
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
		if (hitData.addDamageByShadow != null && shadowAI != null && shadowAI.cachedRootGameObject != null && shadowAI.cachedRootGameObject.activeInHierarchy)
		{
			mul += hitData.addDamageByShadow.damageMul;
			rateByMaxHp += hitData.addDamageByShadow.damageRate_byMaxHP;
		}

		if (mul < 0f)
			return Mathf.FloorToInt(-mul);
		if (mul <= 0f && rateByMaxHp <= 0f)
			return 0;

		CharacterStatus hitter = hitterAI != null ? hitterAI.status : null;
		float damage = 0f;
		if (mul > 0f && hitter != null)
		{
			float atk = hitter.atk;
			float def = status.def;
			switch (hitData.atkType)
			{
			case AtkType.Melee: atk += hitter.meleeAtk; def += status.meleeDef; break;
			case AtkType.Range: atk += hitter.rangeAtk; def += status.rangeDef; break;
			case AtkType.Magic: atk += hitter.magicAtk; def += status.magicDef; break;
			}
			float penetration = Mathf.Clamp01(hitter.penetration) * (1f - Mathf.Clamp01(status.ignoreHitterPenetration));
			def = Mathf.Max(0f, def * (1f - penetration));
			damage = Mathf.Max(0f, atk) * mul * 100f / (100f + def);

			if (hitData.isCritical)
			{
				float bonus = hitter.criticalDamage > 0f ? hitter.criticalDamage : 0.5f;
				damage *= 1f + Mathf.Max(0f, bonus - status.criDamageReduce);
			}
			if (hitData.isBeyondCritical)
			{
				float bonus = (hitter.beyond_criticalDamage + hitter.equipBeyondCriticalDamage) / 100f;
				damage *= 1f + Mathf.Max(0f, bonus - status.beyondCriDamageReduce);
				damage *= 1f - Mathf.Clamp01(status.beyondDamageRedution / 100f);
			}
			if (hitData.isWeaknessCritical)
			{
				float bonus = (hitter.weakness_criticalDamage - status.weaknessCriDamageRedution) / 100f;
				damage *= 1f + Mathf.Max(0f, bonus);
			}
		}
		damage *= 1f - Mathf.Clamp01(status.DamageRedution / 100f);

		if (rateByMaxHp > 0f && !_buffManager.IsExist(BuffType.Ignore_HP_Rate_Damage))
			damage += status.maxhpordeal * rateByMaxHp * (1f - Mathf.Clamp01(status.damageRateByMaxHPReduce));

		return System.Math.Max(1L, (long)Mathf.Floor(damage));
	}
}
