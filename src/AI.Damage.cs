/*
 * Resolves what happens to this unit when it is hit or healed. It decides whether a hit is
 * absorbed by dodge or invincibility, shrinks damage through shields and reduction buffs, writes
 * HP and handles mode-specific scoring and raid reporting. It also reflects or applies incoming
 * debuffs and fires passive skills keyed by SkillCondition in passiveTable.
 * GotoHitStateWhenExistInvincibleOrDodge can end a hit early. AddAbsoluteHp sends negative amounts
 * through ProcessDamage, and StrikeTarget runs the attacker-side follow-ups. All of these read and
 * change the shared _buffManager, _skillManager, passiveTable and status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Monster;

public partial class AI : IComponentBase
{
	/// <summary>
	/// Turns the reduction buff's param into a percent and can weaken it by the attacker's
	/// Fire_Condition. Example: param 0.3 gives ratio 30, Fire_Condition 0.5 cuts it to 15, and
	/// damage 1000 loses 150 to become 850.
	/// </summary>
	public long GetReduceDamage(long damage, BuffType type, AI hitterAI_, int param = 1)
	{
		float ratio = _buffManager.GetBuffParam(type, param) * 100;
		if (hitterAI_ != null && hitterAI_._buffManager.IsExist(BuffType.Fire_Condition))
		{
			// The attacker's Fire_Condition value is clamped to 0..1, so at most it cancels the
			// whole reduction and can never make it negative.
			float downRatio = Mathf.Clamp01(hitterAI_._buffManager.GetBuffParam(BuffType.Fire_Condition));
			float reduceRatio = ratio * downRatio;
			ratio -= reduceRatio;
		}

		int reduceValue = 0;
		// A ratio of zero or below means no reduction at all, so negative buff values never raise
		// damage.
		if (ratio > 0f)
		{
			// The product is a float, and Convert.ToInt32 rounds it to the nearest integer, with
			// exact halves going to the even integer.
			reduceValue = Convert.ToInt32(damage * ratio / 100f);
		}
		// A ratio above 100 would make the reduction larger than the damage, so the result is
		// floored at 0.
		damage = Math.Max(damage - reduceValue, 0);
		return damage;
	}

	public long GetLimitDamage(long damage)
	{
		// When a cap is set, any positive damage is replaced by limitDamage, including damage
		// below it. Example: limitDamage 100 turns both 5 and 5000 into 100. Zero or negative
		// damage passes through unchanged.
		if (0 < damage && 0 < limitDamage)
		{
			return limitDamage;
		}
		return damage;
	}

	/// <summary>
	/// Decides whether the hit should play a reaction. The checks run in a fixed order:
	/// Transform_Ready blocks every reaction, the hit's own strength decides the Strong and Weak
	/// cases, and any other case falls through to the ignore flags and super armor.
	/// </summary>
	bool IsHitMotion(HitData hitData = null)
	{
		if (_buffManager.IsExist(BuffType.Transform_Ready))
		{
			return false;
		}
		if (hitData != null)
		{
			// This start value is overwritten in every branch below. It only fixes the variable's
			// initial state.
			HitType resultHitType = HitType.Weak;
			// With IMMUNE_WEAK, a Strong or ForceMoveToStrong hit is downgraded to Normal, so it
			// no longer forces a reaction and goes on to the later checks.
			if (CheckMask(UNITCONDITION.IMMUNE_WEAK))
			{
				if (hitData.hitType == HitType.Strong || hitData.hitType == HitType.ForceMoveToStrong)
				{
					resultHitType = HitType.Normal;
				}
				else
				{
					resultHitType = hitData.hitType;
				}
			}
			else
			{
				resultHitType = hitData.hitType;
			}
			// A strong hit forces a reaction and skips the ignore flags and super armor. A weak
			// hit never reacts. Normal and other types fall through.
			if (resultHitType == HitType.Strong || resultHitType == HitType.ForceMoveToStrong)
			{
				return true;
			}
			if (resultHitType == HitType.Weak)
			{
				return false;
			}
		}

		if (status.isIgnoreHitType)
		{
			return false;
		}
		// While a hit-ignoring skill is active, players never react. Other units skip the reaction
		// only for hits that carry hitData with skillIndex 0.
		if (_skillManager.IsHitIgnore())
		{
			if (IsPlayer())
			{
				return false;
			}
			if (hitData != null && hitData.skillIndex == 0)
			{
				return false;
			}
		}

		if (_buffManager.IsExistSuperArmor())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Absorbs damage into an active Shield or Shield2 buff. Capacity is param1 times max HP, and
	/// tempParam1 holds the damage absorbed so far. Example: param1 0.2 and maxhp 1000 give
	/// capacity 200. With 150 already absorbed, a hit of 100 reaches 250, so the buff is removed
	/// and 50 passes through.
	/// </summary>
	void ProcessShield(ref long damage, BuffType buffShieldType, bool isNoDamage)
	{
		if (buffShieldType == BuffType.Shield || buffShieldType == BuffType.Shield2)
		{
			// When isNoDamage is set, the shield is neither charged nor consulted, and damage is
			// left untouched.
			if (_buffManager.IsExist(buffShieldType) && !isNoDamage)
			{
				var shieldBuff = _buffManager.GetBuffData(buffShieldType);
				// A shield whose absorbed total has already reached capacity lets damage through
				// unchanged.
				if (shieldBuff.param1 * status.maxhp > shieldBuff.tempParam1)
				{
					// The next line casts damage to int before adding it to tempParam1, so this
					// log flags values that would not fit.
					if (damage >= int.MaxValue)
					{
						Debug.LogError("damage is over of int.Max");
					}
					shieldBuff.tempParam1 += (int)damage;
					if (shieldBuff.param1 * status.maxhp <= shieldBuff.tempParam1)
					{
						_buffManager.RemoveBuff(shieldBuff.type);
						// Only the overflow above capacity is passed on as damage.
						damage = (int)(shieldBuff.tempParam1 - shieldBuff.param1 * status.maxhp);
					}
					else
					{
						if (SharedData.recordMode != RecordMode.Play)
						{
							DamageManager.Instance.SetDamagePoint(cachedRootTransform, "a", GetHeight(), null, Color.white, 0.2f);
						}
							
						if (SharedData.recordMode == RecordMode.Record)
						{
							PvPLogRecorder.Shield(LevelManager.instance.ElapsedPlayTime, pvpIndex);
						}

						// The changed absorbed total must be written back through UpdateBuff so
						// that it carries over to the next hit.
						_buffManager.UpdateBuff(shieldBuff);
						damage = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies damage to HP and returns the amount actually used. While waitNextRound is set,
	/// nothing happens and the input is returned unchanged.
	/// </summary>
	public virtual long ProcessDamage(long damage, bool checkNoHit)
	{
		if (false == LevelManager.instance.waitNextRound)
		{
			// A count-based ignore can zero the damage. Only positive damage then triggers the
			// NoHit passive event, and only when the caller asks for it.
			if (CheckIgnoreDamageByCnt(damage))
				damage = 0;

			if (damage > 0)
			{
				if (checkNoHit)
				{
					_skillManager.CheckPassiveEvent(_skillManager.passiveEvent_NoHit, PassiveBehavior.NoHit.PROCESS_DAMAGE_EVENT);
				}
			}

			bool shouldUpdateHP = true;

			// 보스레이드 모드일때 보스는 여기서 체력계산을 하지 않는다.
			if (SharedData.GetGameMode() == GameMode.BossRaid ||
				SharedData.GetGameMode() == GameMode.AWRaid)
			{
				if (IsBoss() && BossRaidClient.IsConnectInGameServer())
				{ // boss 만 체력을 계산안함
					shouldUpdateHP = false;
				}
			}
			
			// Guild raid boss damage becomes score at one point per guildRaidScoreRate damage, and
			// the remainder is banked. Example with a rate of 100: 250 damage adds 2 points and
			// banks 50. If 70 was already banked, the total of 120 adds 1 more point and leaves
			// 20.
			if (SharedData.GetGameMode() == GameMode.GUILD_RAID && IsBoss())
			{
				LevelScoreData.instance.AddBaseScore(damage / (int)CommonConst.guildRaidScoreRate);

				GuildRaidDataManager.instance.decimalPointScore += damage % CommonConst.guildRaidScoreRate;

				if (GuildRaidDataManager.instance.decimalPointScore >= (int)CommonConst.guildRaidScoreRate)
				{
					var rmd = (int)(GuildRaidDataManager.instance.decimalPointScore / CommonConst.guildRaidScoreRate);
					LevelScoreData.instance.AddBaseScore(rmd);
					GuildRaidDataManager.instance.decimalPointScore -= rmd * CommonConst.guildRaidScoreRate;
				}
				
				LevelScoreData.instance.AddTodayScore();
			}

			// HP is not written for a boss in a connected boss raid. The HP write is skipped while
			// the damage is still returned and the score is still counted.
			if (shouldUpdateHP)
			{
				UpdateHP(status.hp - damage);
			}
		}
		return damage;
	}

	/// <summary>
	/// Fires every usable RefDebuff passive against the attacker. Returns true if any of them
	/// became unusable right after firing. A missing attacker returns false without firing
	/// anything.
	/// </summary>
	bool ProcessSkillConditionRefDebuff(HitData hitData, AI hitterAI)
	{
		if (hitData == null)
		{
			Debug.LogError("hitData is null");
			return false;
		}
		if (hitterAI == null)
		{
			return false;
		}
		bool bNoTarget = false;
		if (passiveTable.ContainsKey(SkillCondition.RefDebuff))
		{
			List<int> passive = passiveTable[SkillCondition.RefDebuff];
			for (int i = 0, max = passive.Count; i < max; i++)
			{
				int passiveIdx = passive[i];
				if (_skillManager.IsPassiveUseable(passiveIdx))
				{
					_skillManager.UsePassiveSkill(passiveIdx, hitterAI, hitData);
					if (!_skillManager.IsPassiveUseable(passiveIdx))
					{
						bNoTarget = true;
					}
				}
			}
		}
		return bNoTarget;
	}

	/// <summary>
	/// Fires each usable passive listed under HitDebuff, or under hitDebuff2 when bParty is set.
	/// Returns true unless hitData is null.
	/// </summary>
	bool ProcessSkillConditionHitDebuffBase(HitData hitData, AI hitterAI, bool bParty)
	{
		if (hitData == null)
		{
			Debug.LogError("hitData is null");
			return false;
		}

		SkillCondition skillCond = bParty ? SkillCondition.hitDebuff2 : SkillCondition.HitDebuff;

		if (passiveTable.ContainsKey(skillCond))
		{
			List<int> passive = passiveTable[skillCond];
			for (int i = 0, max = passive.Count; i < max; i++)
			{
				int passiveIdx = passive[i];
				if (_skillManager.IsPassiveUseable(passiveIdx))
				{
					_skillManager.UsePassiveSkill(passiveIdx, hitterAI, hitData);
				}
			}
		}
		return true;
	}
	public bool ProcessSkillConditionHitDebuff(HitData hitData, AI hitterAI)
	{
		return ProcessSkillConditionHitDebuffBase(hitData, hitterAI, false);
	}

	bool ProcessSkillConditionHitDebuff2Party(HitData hitData, AI hitterAI)
	{
		return ProcessSkillConditionHitDebuffBase(hitData, hitterAI, true);
	}

	/// <summary>
	/// Only PvP spreads the party variant to every living member of the team. Other modes do
	/// nothing here but still return true.
	/// </summary>
	public bool ProcessSkillConditionHitDebuff2(HitData hitData, AI hitterAI)
	{
		if (hitData == null)
		{
			Debug.LogError("hitData is null");
			return false;
		}
		if (SharedData.IsPvPMode())
		{
			List<AI> friends = GetPvPTeamAIList();
			for (int i = 0, max = friends.Count; i < max; i++) // myPlayer 도 같이 체크한다.
			{
				AI friendAI = friends[i];
				if (null != friendAI && !friendAI.IsDead())
				{
					friendAI.ProcessSkillConditionHitDebuff2Party(hitData, hitterAI);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The passives fire with no target and no hit data. The null check on passiveTable lets this
	/// run on units that have no passive table.
	/// </summary>
	bool ProcessSkillConditionOn(SkillCondition cond)
	{
		if (this.passiveTable is object)
		{
			if (passiveTable.ContainsKey(cond))
			{
				List<int> passive = passiveTable[cond];
				for (int i = 0, max = passive.Count; i < max; i++)
				{
					int passiveIdx = passive[i];
					if (_skillManager.IsPassiveUseable(passiveIdx))
					{
						_skillManager.UsePassiveSkill(passiveIdx, null, null);
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Picks the team source by mode: the PvP team list in PvP, and the level's player list in PvE
	/// or Chaos. Any other mode triggers no passives.
	/// </summary>
	public bool ProcessSkillConditionOnDeadParty(SkillCondition cond)
	{
		if (SharedData.IsPvPMode())
		{
			List<AI> friends = GetPvPTeamAIList();
			for (int i = 0, max = friends.Count; i < max; i++) // myPlayer 도 같이 체크한다.
			{
				AI friendAI = friends[i];
				if (null != friendAI && !friendAI.IsDead())
				{
					friendAI.ProcessSkillConditionOn(cond);
				}
			}
		}
		else if (SharedData.IsPvEMode() || SharedData.GetGameMode() == GameMode.Chaos)
		{
			List<AI> friends = LevelManager.instance.GetPlayerAIList();
			if (friends is object)
			{
				for (int i = 0, max = friends.Count; i < max; i++) // myPlayer 도 같이 체크한다.
				{
					AI friendAI = friends[i];
					if (null != friendAI && !friendAI.IsDead())
					{
						friendAI.ProcessSkillConditionOn(cond);
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Handles one incoming buff. Self-cast buffs are ignored. If this unit has reflection and the
	/// buff is a debuff, a roll can send the buff to the attacker. Otherwise the buff lands here
	/// unless this unit is immune. Returns whether the buff was reflected.
	/// </summary>
	bool ProcessBuffReflectionBase(BuffData buffData, AI hitterAI, bool bDropBuff)
	{
		bool reflection = false;
		if (false == BuffManager.IsSelf(ref buffData))
		{
			if (_buffManager.IsExistReflection())
			{
				if (BuffManager.IsDebuff(buffData))
				{
					BuffData reflectBuff = _buffManager.GetReflectionData();
					// The roll is 0..100 inclusive and succeeds when it is at most param2 times
					// 100. Example: param2 0.3 succeeds on 31 of the 101 possible values.
					int ratio = UnityEngine.Random.Range(0, 101);
					if (hitterAI != null && (ratio <= reflectBuff.param2 * 100) && buffData.type != BuffType.None)
					{
						BuffManager.CalcDamageByDotBuff(buffData, hitterAI, this);
						if (SharedData.recordMode != RecordMode.Play)
						{
							DamageManager.Instance.SetDamagePoint(cachedRootTransform, "r", GetHeight(), null, Color.white, 0.2f);
						}
						if (SharedData.recordMode == RecordMode.Record)
						{
							PvPLogRecorder.Reflect(LevelManager.instance.ElapsedPlayTime, pvpIndex);
						}
						// The reflected buff reaches the attacker only if it is not invincible,
						// not immune to the type, and bDropBuff is off. The reflection still
						// counts and still fires IsBuffReflection passives when the buff is not
						// applied.
						if (false == hitterAI._buffManager.IsExistInvincible()
							&& false == hitterAI.isImmune(buffData.type)
							&& false == bDropBuff)
						{
							hitterAI._buffManager.AddBuff(buffData);
						}
						reflection = true;

						if (passiveTable.ContainsKey(SkillCondition.IsBuffReflection))
						{
							List<int> passive = passiveTable[SkillCondition.IsBuffReflection];
							for (int i = 0, max = passive.Count; i < max; i++)
							{
								int passiveIdx = passive[i];
								if (_skillManager.IsPassiveUseable(passiveIdx))
								{
									_skillManager.UsePassiveSkill(passiveIdx, hitterAI, null);
								}
							}
						}
					}
				}
			}
			// When the buff is not reflected, the damage-over-time calculation still runs for
			// BuffType.None. Only the AddBuff step is skipped for it.
			if (reflection == false && !isImmune(buffData.type))
			{
				BuffManager.CalcDamageByDotBuff(buffData, hitterAI, this);
				if (buffData.type != BuffType.None)
				{
					_buffManager.AddBuff(buffData);
				}
			}
		}
		return reflection;
	}

	/// <summary>
	/// Sends each of the hit's sub-buffs through reflection handling and skips those that fail
	/// their target condition. It stops at the first reflected buff, so later sub-buffs in the list
	/// are neither reflected nor applied.
	/// </summary>
	public bool ProcessBuffReflection(HitData hitData, AI hitterAI, bool bDropBuff = false)
	{
		if (hitData == null)
		{
			return false;
		}
		bool reflection = false;
		for (int i = 0, max = hitData.subBuffDatas.Count; i < max; i++)
		{
			if (null != hitData.subBuffDatas[i] && false == hitData.subBuffDatas[i].CheckTargetCodition(hitterAI, this))
			{
				continue;
			}
			if (ProcessBuffReflectionBase(hitData.subBuffDatas[i], hitterAI, bDropBuff))
			{
				reflection = true;
				break;
			}
		}
		return reflection;
	}

	/// <summary>
	/// Returns true when an active buff of the given type has Ignore_ByDamageType behavior matching
	/// this hit's critical flags and whether the attacker is transformed. A hit with no attacker
	/// counts as not transformed.
	/// </summary>
	bool ProcessBuffIgnoreByDamageType(HitData hitData, BuffType type, bool isNoDamage)
	{
		if (_buffManager.IsExist(type) && !isNoDamage)
		{
			BuffData buffData = _buffManager.GetBuffData(type);
			if (null != buffData)
			{
				BuffBehavior.Ignore_ByDamageType beh = buffData.buffBehavior as BuffBehavior.Ignore_ByDamageType;
				if (null != beh)
				{
					bool bIgnoreTransform = false;
					if (hitData.ai != null) 
					{
						bIgnoreTransform = hitData.ai.IsTransform;
					}
					if (beh.IsIgnoreDamageType(hitData.isCritical, hitData.isBeyondCritical, bIgnoreTransform, hitData.isWeaknessCritical))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the hit is fully absorbed by a dodge or by invincibility. Returns false
	/// when the hit should land. Any sub-buffs that still get through invincibility are applied
	/// here.
	/// </summary>
	private bool GotoHitStateWhenExistInvincibleOrDodge(AI hitterAI_, GameObject hitterObject, HitData hitData, float dodgeRate,
		bool bDropBuff = false, bool bCheckStrike = true)
	{
		if (null == targetObject)
		{
			SetTargetOnHit(hitterObject);
		}

		// 회피 체크
		bool bDodge = false;
		if (dodgeRate > 0f)
		{
			// The roll is 1..100 and succeeds when it is at most dodgeRate times 100, so a
			// dodgeRate of 0.25 dodges on 25 of the 100 values.
			bDodge = UnityEngine.Random.Range(1, 101) <= dodgeRate * 100f;
			if (bDodge)
			{
				// The dodge marker, the record entry and the IsDodge passives fire as soon as the
				// roll succeeds. This happens before the ignore-dodge check below, which can still
				// make the method return false.
				if (SharedData.recordMode != RecordMode.Play)
				{
					DamageManager.Instance.SetDamagePoint(cachedRootTransform, "d", GetHeight(), null, Color.white, 0.2f);
				}
				if (SharedData.recordMode == RecordMode.Record)
				{
					PvPLogRecorder.Dodge(LevelManager.instance.ElapsedPlayTime, pvpIndex);
				}
				if (passiveTable.ContainsKey(SkillCondition.IsDodge))
				{
					List<int> passive = passiveTable[SkillCondition.IsDodge];
					for (int i = 0, max = passive.Count; i < max; i++)
					{
						int passiveIdx = passive[i];
						if (_skillManager.IsPassiveUseable(passiveIdx))
						{
							_skillManager.UsePassiveSkill(passiveIdx, hitterAI_, null);
						}
					}
				}
			}
		}

		// A SkillLock_Leader buff or an ignore-dodge hit returns false before both the dodge
		// result and the invincibility checks, so it bypasses both.
		if (hitData.HasBuffType(BuffType.SkillLock_Leader) ||
			BuffManager.CheckIgnoreDodge(hitData))
		{
			return false;
		}

		if (bDodge)
		{
			return true;
		}

		// 공격자가 무적 무시 버프를 가지고 있고 등급이 같거나 높으면 공격해야함
		if (_buffManager.IsExistInvincible())
		{
			// The grade comparison only covers the plain Invincible buff. An attacker whose
			// Ignore_Invincible grade is at least as high as that buff's grade lands the hit.
			if (hitterAI_ != null && _buffManager.IsExist(BuffType.Invincible))
			{
				if (hitterAI_._buffManager.IsExist(BuffType.Ignore_Invincible))
				{
					var pc = _buffManager.GetBuffData(BuffType.Invincible);
					var ig = hitterAI_._buffManager.GetBuffData(BuffType.Ignore_Invincible);
					if (ig != null && pc != null)
					{
						if (ig.grade >= pc.grade)
						{
							return false;
						}
					}
				}
			}

			// Under Resist, only sub-buffs that cancel the resist get through. They go through
			// reflection handling and are also added here. If none of them qualifies, a marker is
			// shown instead.
			if (_buffManager.IsExist(BuffType.Resist))
			{
				BuffData resistBuff = _buffManager.GetBuffData(BuffType.Resist);
				if (null != resistBuff)
				{
					bool bNotCheck = false;
					for (int i = 0, max = hitData.subBuffDatas.Count; i < max; i++)
					{
						if (false == hitData.subBuffDatas[i].CheckTargetCodition(hitData.ai, this))
						{
							continue;
						}
						if (BuffManager.IsCancelResistBuff(resistBuff, hitData.subBuffDatas[i]))
						{
							ProcessBuffReflectionBase(hitData.subBuffDatas[i], hitterAI_, bDropBuff);
							_buffManager.AddBuff(hitData.subBuffDatas[i]);
							bNotCheck = true;
						}
					}
					if (bNotCheck == false)
					{
						DamageManager.Instance.SetDamagePoint(cachedRootTransform, "n", GetHeight(), null, Color.white, 0.2f);
					}
				}
				else
				{
					Debug.LogError("resistBuff has null.");
				}
			}
			else
			{
				// Without Resist, only cancel-type sub-buffs that pass their target condition are
				// applied through invincibility.
				for (int i = 0, max = hitData.subBuffDatas.Count; i < max; i++)
				{
					if (false == hitData.subBuffDatas[i].CheckTargetCodition(hitData.ai, this))
					{
						continue;
					}
					if (BuffManager.IsCancel(hitData.subBuffDatas[i].type))
					{
						_buffManager.AddBuff(hitData.subBuffDatas[i]);
					}
				}
			}

			// The attacker is told about the blocked hit so that its cancel-type strike passives
			// can still fire.
			if (null != hitterAI_ && bCheckStrike)
			{
				hitterAI_.OnInvincibleHit(this);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays the hit effect on this unit and writes its name to a_criEffName. It only acts for
	/// non-projectile hits or for projectiles whose data has no hit prefab. Priority order: the
	/// hit's own effect, then weakness critical, critical with beyond, beyond alone, plain
	/// critical, and finally the normal hit.
	/// </summary>
	public virtual void GenerateCriticalEffect(ref HitData hitData, ref GameObject hitterObject, ref string a_criEffName)
	{
		if (false == hitData.projectile || (hitData.projData != null && hitData.projData.hitPrefab == null)) // 이펙트 나갈때 한번더 연출
		{
			if (hitData.hitEffect != null && hitData.hitEffect.prefab != null)
			{
				a_criEffName = hitData.hitEffect.id;
				_aniCtrl.SendEffectSignal(hitData.hitEffect.id, 0);
			}
			else if (hitData.isWeaknessCritical)
			{
				a_criEffName = "weakness_critical";
				_aniCtrl.SendEffectSignal("weakness_critical", 0);
			}
			else if (hitData.isCritical && hitData.isBeyondCritical)
			{
				a_criEffName = "beyond_critical";
				_aniCtrl.SendEffectSignal("beyond_critical", 0);
			}
			else if (hitData.isBeyondCritical)
			{
				a_criEffName = "beyond_hit";
				_aniCtrl.SendEffectSignal("beyond_hit", 0);
			}
			else if (hitData.isCritical)
			{
				a_criEffName = "hit_critical";
				_aniCtrl.SendEffectSignal("hit_critical", 0);
			}
			else
			{
				a_criEffName = "hit";
				_aniCtrl.SendEffectSignal("hit", 0);
			}
		}
	}

	/// <summary>
	/// Shows the damage number in a mode-dependent way. In guild occupy and boss raid modes it also
	/// records the hit on the attacker, reporting damage over the mode's cap. Zero damage shows and
	/// records nothing.
	/// </summary>
	public virtual void GenerateDamagePoint(long a_damage, ref GameObject a_hitterObject, ref AI a_hitterAI, ref HitData a_hitData,
		ref AI a_targetProp, int a_aiPropIdx, string a_effName)
	{
		if (a_damage != 0)
		{
			// Outside party play, and in Chaos, numbers appear only when a player is hit or when
			// the local player is the attacker. Players get red numbers.
			if (!SharedData.IsPartyPlayMode() || SharedData.GetGameMode() == GameMode.Chaos)
			{// 던전
				if (IsPlayer() || LevelManager.instance.GetMyPlayer() == a_hitterObject)
				{
					DamageManager.Instance.SetDamagePoint(a_targetProp != null ? a_targetProp.cachedRootTransform : cachedRootTransform, a_damage.ToString(), GetHeight(),
							a_hitData, IsPlayer() ? Color.red : Color.white);
				}
			}
			else if (SharedData.isGuildOccupy)
			{
				Color colorDamageText = Color.white;
				// In guild occupy, numbers are red only when an enemy hits a non-enemy unit.
				if (a_hitterAI.IsEnemy() && IsEnemy() == false)
				{
					colorDamageText = Color.red;
				}
				DamageManager.Instance.SetDamagePoint(cachedRootTransform, a_damage.ToString(), GetHeight(), a_hitData, colorDamageText, 0.2f);
			}
			else if (SharedData.recordMode != RecordMode.Play)
			{// 레이드류 : PVP 만 스킵
				DamageManager.Instance.SetDamagePoint(cachedRootTransform, a_damage.ToString(), GetHeight(), a_hitData, Color.white, 0.2f);
			}

			// Both branches below dereference a_hitterAI, so these modes expect an attacker. In
			// raids, the over-cap report applies only when the target is a boss.
			if (SharedData.isGuildOccupy)
			{
				if (a_damage > CommonConst.OCCUPY_MAX_HIT_DAMAGE)
				{
					CyraVan.OverDamage(a_hitterAI.csn, a_damage, SharedData.stageIndex);
				}
				a_hitterAI.StackHitList(this, a_damage, ref a_hitData, a_effName, a_aiPropIdx);
			}
			else if (SharedData.GetGameMode() == GameMode.BossRaid ||
					 SharedData.GetGameMode() == GameMode.AWRaid)
			{
				if (a_damage > CommonConst.RAID_MAX_HIT_DAMAGE && IsBoss())
				{
					CyraVan.OverDamage(a_hitterAI.csn, a_damage, SharedData.stageIndex);
				}

				a_hitterAI.StackHitList(this, a_damage, ref a_hitData, a_effName, a_aiPropIdx);
			}
		}
	}

	/// <summary>
	/// Runs the attacker-side effects after this unit hits targetAI. These are strike and polymorph
	/// passives, combos for single-target hits, property and target-buff passives, critical
	/// passives, vampire healing and the strike cancel condition. An invincible hit limits most of
	/// these to cancel-type effects.
	/// </summary>
	public void StrikeTarget(long damage, HitData hitData, AI targetAI, bool bInvincibleHit = false, bool bMultiDamageTarget = true)
	{
		_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_Strike, targetAI, null, new object[] { bInvincibleHit });
		_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_Polymorph, targetAI, null, new object[] { bInvincibleHit });
		// Combo checks run only for single-target hits. A non-skill hit, or one with no hit data,
		// passes index -1.
		if (false == bMultiDamageTarget)
		{
			int convertedIndex = -1;
			if (hitData != null && hitData.skillType == SkillType.Skill)
			{
				convertedIndex = _skillManager.TransformSkillChangeToSkillList(hitData.skillIndex);
			}
			_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_StrikeCombo, targetAI, null, new object[] { bInvincibleHit });
			_skillManager.CheckComboCondition(_skillManager.comboCondition_Strike, targetAI, convertedIndex, CharacterCombo.ComboType.Strike);
			_skillManager.CheckComboCondition(_skillManager.comboCondition_Strike_Aw, targetAI, convertedIndex, CharacterCombo.ComboType.Strike_Aw);
		}

		// The flag holds the critical result of the hit and stays false when there is no hit data.
		bool bNormalStrike = false;
		if (hitData != null)
		{
			bNormalStrike = hitData.isCritical;
		}

		if (passiveTable.ContainsKey(SkillCondition.StrikeProperty))
		{
			List<int> passive = passiveTable[SkillCondition.StrikeProperty];
			for (int i = 0, max = passive.Count; i < max; i++)
			{
				int passiveIdx = passive[i];
				if (_skillManager.IsPassiveUseable(passiveIdx))
				{
					PassiveSkillData passiveData = _skillManager.PassiveSkillList[passiveIdx];
					if (null != passiveData)
					{
						// A StrikeProperty passive fires only when its condParam matches the
						// target's property. On an invincible hit it fires only if one of its two
						// buffs is a cancel type.
						if (passiveData.condParam == targetAI.property)
						{
							if (bInvincibleHit)
							{
								if (BuffManager.IsCancel(passiveData.buffData.type) || BuffManager.IsCancel(passiveData.buffData2.type))
								{
									_skillManager.UsePassiveSkill(passiveIdx, targetAI, null);
								}
							}
							else
							{
								_skillManager.UsePassiveSkill(passiveIdx, targetAI, null);
							}
						}
					}
				}
			}
		}

		// 치명타 적중한 경우 패시브 스킬 발동
		_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_IsCritical, targetAI
				, null, new object[] { bInvincibleHit, bNormalStrike });

		// Vampire heals param1 times the damage, capped at missing HP. A nonzero param2 times max
		// HP sets a lifetime limit tracked in param3. Example: damage 500 and param1 0.1 heal 50.
		// A limit of 100 with 80 used reaches 130, so the buff is removed and only 20 is healed.
		if (!bInvincibleHit && _buffManager.IsExist(BuffType.Vampire) && !IsDead())
		{
			BuffData skillBuff = _buffManager.GetBuffData(BuffType.Vampire);
			float addHp = damage * skillBuff.param1;
			if ((status.hp + addHp) > status.maxhp)
			{
				addHp = status.maxhp - status.hp;
			}
			
			if (0f < skillBuff.param2 && skillBuff.param2 * status.maxhp > skillBuff.param3)
			{
				skillBuff.param3 += addHp;
				if (skillBuff.param2 * status.maxhp <= skillBuff.param3)
				{
					_buffManager.RemoveBuff(skillBuff.type);
					addHp -= (int)(skillBuff.param3 - skillBuff.param2 * status.maxhp);
				}
			}

			AddAbsoluteHp(Convert.ToInt32(addHp), skillBuff.casterAI, true, true);
		}

		ProcessPassiveTargetBuff(targetAI, bInvincibleHit);

		// A blocked hit does not count as a strike for buff cancel conditions.
		if (!bInvincibleHit)
		{
			CheckBuffCancelCondition(BuffCancelConditon.Strike);
		}
	}

	/// <summary>
	/// For each usable TargetBuff passive, builds its list of condition buff types from condParam
	/// and the comma-separated condParamString, dropping None and duplicates. The passive fires
	/// once, at the first type found on the target.
	/// </summary>
	void ProcessPassiveTargetBuff(AI targetAI, bool bInvincibleHit = false)
	{
		if (passiveTable.ContainsKey(SkillCondition.TargetBuff))
		{
			List<int> passive = passiveTable[SkillCondition.TargetBuff];
			PassiveSkillData passiveData = null;
			for (int i = 0, max = passive.Count; i < max; i++)
			{
				int passiveIdx = passive[i];
				if (_skillManager.IsPassiveUseable(passiveIdx))
				{
					bool existBuff = false;
					passiveData = _skillManager.PassiveSkillList[passiveIdx];
					if (passiveData != null)
					{
						List<BuffType> condBuffs = new List<BuffType>();
						BuffType behType = (BuffType)Convert.ToInt32(passiveData.condParam);
						float condBuffMinGrade = Convert.ToSingle(passiveData.condParam2);
						if (behType != BuffType.None)
						{
							condBuffs.Add(behType);
						}
						string condString = passiveData.condParamString;
						if (!string.IsNullOrEmpty(condString))
						{
							char[] splitChar = { ',' };
							string[] splitStr = condString.Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
							for (int j = 0, jMax = splitStr.Length; j < jMax; j++)
							{
								// int.Parse throws on any entry that is not an integer.
								BuffType bt = (BuffType)(int.Parse(splitStr[j]));
								if (bt != BuffType.None && !condBuffs.Contains(bt))
								{
									condBuffs.Add(bt);
								}
							}
						}
						for (int j = 0, jMax = condBuffs.Count; j < jMax; j++)
						{
							BuffType bt = condBuffs[j];
							// The generic Buff and DeBuff entries match any buff or debuff on the
							// target whose grade is at least condParam2.
							if (bt == BuffType.Buff)
							{
								existBuff = targetAI._buffManager.HasBuff(condBuffMinGrade);
							}
							else if (bt == BuffType.DeBuff)
							{
								existBuff = targetAI._buffManager.HasDebuff(condBuffMinGrade);
							}
							else if (targetAI._buffManager.IsExist(bt))
							{
								existBuff = true;
							}

							if (existBuff)
							{
								if (bInvincibleHit)
								{
									if (BuffManager.IsCancel(passiveData.buffData.type) ||
										BuffManager.IsCancel(passiveData.buffData2.type))
									{
										_skillManager.UsePassiveSkill(passiveIdx, targetAI, null);
									}
								}
								else
								{
									_skillManager.UsePassiveSkill(passiveIdx, targetAI, null);
								}

								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the strike path with zero damage, no hit data and the invincible flag set. As a result
	/// only cancel-type passives can fire, vampire and the strike cancel condition are skipped, and
	/// no combo checks run.
	/// </summary>
	public void OnInvincibleHit(AI targetAI)
	{
		StrikeTarget(0, null, targetAI, true);
	}

    /// <summary>
    /// Changes HP by addRate percent of max HP and returns the signed amount. Example: maxhp 5000
    /// and rate 10 give 500, capped at the missing HP. Nothing happens during PvP playback, on a
    /// dead unit, or under heal immunity, and 0 is returned.
    /// </summary>
    public long AddHP(float addRate, bool bParty = true, bool bVisible = true)
    {
        if ((SharedData.GetGameMode() == GameMode.PvP && SharedData.recordMode == RecordMode.Play)
            || IsDead() || CheckMask(UNITCONDITION.IMMUNE_HEAL))
        {
            return 0;
        }
        if (null != _hpBar && !IsPlayer() && null != _hpBar.uiSlider)
        {
            NGUITools.SetActive(_hpBar.uiSlider.gameObject, true);
        }
        long addHP = 0;
        if (addRate > 0)
        {
            if (IsTransform || IsFullHP() == false)
            {
                // While transformed, healing goes to the pre-transform unit's status, and its HP
                // bar shows the result.
                if (IsTransform)
                {
                    CharacterStatus prevStatus = previousAI.status;
                    if (previousAI.IsFullHP() == false)
                    {
                        addHP = (int)(prevStatus.maxhp * addRate / 100f);
                        if ((prevStatus.hp + addHP) > prevStatus.maxhp)
                        {
                            addHP = prevStatus.maxhp - prevStatus.hp;
                        }
                        previousAI.UpdateHP(prevStatus.hp + addHP);
                        if (null != _hpBar)
                        {
                            _hpBar.SetPreviousHP(prevStatus.hp, prevStatus.maxhp);
                        }
                    }
                }
                else
                {
                    if (IsFullHP() == false)
                    {
                        addHP = (int)(status.maxhp * addRate / 100f);
                        if ((status.hp + addHP) > status.maxhp)
                        {
                            addHP = status.maxhp - status.hp;
                        }
                        UpdateHP(status.hp + addHP);
                    }
                }

                // The heal number is shown in party modes, for non-players, or for the playing
                // player.
                if (SharedData.IsPartyPlayMode() || !IsPlayer() || IsPlayingPlayer())
                {
                    if (addHP != 0 && bVisible)
                    {
                        DamageManager.Instance.SetDamagePoint(cachedRootTransform, addHP.ToString(),
                                    GetHeight(), null, Color.green, 0.2f);
                        _aniCtrl.SendEffectSignal("heal", 0);
                    }
                }
            }
            // Linked units heal by the same rate with bParty false, so they do not spread the heal
            // again. They heal even when this unit is already full.
            if (bParty && linkedObjects != null)
            {
                for (int i = 0, max = linkedObjects.Length; i < max; i++)
                {
                    if (null == linkedObjects[i])
                    {
                        continue;
                    }
                    AI tempAI = linkedObjects[i].GetComponent<Unit>().AI;
                    if (null != tempAI)
                    {
                        tempAI.AddHP(addRate, false);
                    }
                }
            }
        }
        else
        {
            // A negative rate lowers HP directly through UpdateHP, bypassing shields and
            // ProcessDamage. The loss is floored so HP stops at 0. Example: rate -5 and maxhp 2000
            // give -100.
            addHP = (int)(status.maxhp * addRate / 100f);
            if ((status.hp + addHP) < 0)
            {
                addHP = -status.hp;
            }

            if (addHP != 0 && bVisible)
            {
                DamageManager.Instance.SetDamagePoint(cachedRootTransform, addHP.ToString(), GetHeight(),
                        null, IsPlayer() ? Color.red : Color.white, 0.2f);
            }

            UpdateHP(status.hp + addHP);
        }
        return addHP;
    }

    /// <summary>
    /// Changes HP by a flat amount. A positive amount heals, capped at the missing HP. Zero or
    /// negative amounts take the damage path through SetHitDamage for players, then ProcessDamage,
    /// caster reporting and mode-specific server updates.
    /// </summary>
    public void AddAbsoluteHp(long _addHP, AI _caster, bool bParty = true, bool bHitChecker = true)
    {
        if ((SharedData.GetGameMode() == GameMode.PvP && SharedData.recordMode == RecordMode.Play)
            || CheckMask(UNITCONDITION.IMMUNE_HEAL) || IsDead())
        {
            return;
        }
        long addHP = _addHP;
        if (null != _hpBar && !IsPlayer() && null != _hpBar.uiSlider)
        {
            NGUITools.SetActive(_hpBar.uiSlider.gameObject, true);
        }
        if (addHP > 0)
        {
            if (IsFullHP() == false)
            {
                if ((status.hp + addHP) > status.maxhp)
                {
                    addHP = status.maxhp - status.hp;
                }
                UpdateHP(status.hp + addHP);

                if (SharedData.IsPvPMode() || !IsPlayer() || IsPlayingPlayer())
                {
                    if (addHP != 0)
                    {
                        DamageManager.Instance.SetDamagePoint(cachedRootTransform, addHP.ToString(),
                                GetHeight(), null, Color.green, 0.2f);
                        _aniCtrl.SendEffectSignal("heal", 0);
                    }
                }
            }

            // Linked units receive the amount after this unit's cap. A unit that was already full
            // passes on the full requested amount.
            if (bParty && linkedObjects != null)
            {
                for (int i = 0, max = linkedObjects.Length; i < max; i++)
                {
                    if (null == linkedObjects[i])
                    {
                        continue;
                    }
                    AI tempAI = linkedObjects[i].GetComponent<Unit>().AI;
                    if (null != tempAI)
                    {
                        tempAI.AddAbsoluteHp(addHP, _caster, false);
                    }
                }
            }

            // 길드점령 중 적 hp회복은 어그로와 관계없이 hit으로 전송되어서 별도 처리가 필요함. 길드점령 메세지 check_point_request가 여러 개 오더라도 서버에서 잘 처리됨
            if (SharedData.isGuildOccupy && IsEnemy() && IsFullHP() == false)
            {
                Monster.TManager<GuildOccupyClient>.Instance.SendHeal(addHP);
            }
        }
        else
        {
            // Immortal units never drop below the minimum HP. Example: minimum 1, hp 50 and -80
            // become -49. A unit already below the minimum takes no loss at all.
            if (_buffManager.IsImmortalType())
            {
                int minHP = GetImmortalMinHP();
                if (status.hp < minHP)
                {
                    addHP = 0;
                }
                else if ((status.hp + addHP) < minHP)
                {
                    addHP = -(status.hp - minHP);
                }
            }
            // Outside guild occupy, the loss is floored so HP stops at 0. Guild occupy keeps the
            // full amount.
            if (SharedData.isGuildOccupy == false && (status.hp + addHP) < 0)
            {
                addHP = -status.hp;
            }
            if (_Transform_Ghastly && IsTransform && addHP < 0 && passiveTable.ContainsKey(SkillCondition.Transform_Ghastly))
            {
                addHP = 0;
            }

            // The sign flips here, so the damage path receives a positive amount, or 0.
            long damage = -addHP;
            if (IsPlayer())
            {
                damage = SetHitDamage(damage);
            }
            damage = ProcessDamage(damage, bHitChecker);
            if (damage != 0 && null != _caster)
            {
                _caster.DamageReport(_caster, this, null, damage);
            }

            // The number is shown even when the damage is 0.
            DamageManager.Instance.SetDamagePoint(cachedRootTransform, damage.ToString(),
                    GetHeight(), null, IsPlayer() ? Color.red : Color.white, 0.2f);

            if (SharedData.isGuildOccupy && IsEnemy())
            {
                Monster.TManager<GuildOccupyClient>.Instance.SendDamage(System.Math.Abs(damage));
            }
            // 보스 몬스터일 경우, Raid server에 누적 대미지 값 전달
            else if (SharedData.GetGameMode() == GameMode.BossRaid ||
						   SharedData.GetGameMode() == GameMode.AWRaid)
			{
				// Boss damage is added to the raid total only while the boss lacks Invincible_Sys.
				if (IsBoss() && !_buffManager.IsExist(BuffType.Invincible_Sys))
				{
					if (damage != 0)
					{
						Monster.TManager<BossRaidClient>.Instance.StackInGameAddDamage(damage);
					}
				}
			}
		}
	}

	public void UpdateHPWarning()
	{
		if (IsMyPlayer() == false || null == _hpBar || IsTransform)
		{
			return;
		}
		// The warning threshold is 30 percent in integer arithmetic. Example: maxhp 1000 warns
		// below 300. It applies only to the local player while untransformed.
		bool bWarning = (status.hp < ((status.maxhp * 3) / 10));
		_hpBar.ShowWarning(bWarning);
		LevelUIManager.instance.ShowWarning(bWarning);
	}

	public bool IsHPWarning(int percent)
	{
		// The argument is in tenths of max HP, so 3 checks for HP below 30 percent.
		return (status.hp < ((status.maxhp * percent) / 10));
	}

	public bool IsFullHP()
	{
		return (status.hp >= status.maxhp);
	}

	/// <summary>
	/// Alerts the hit mob's group to the hitter, except in PvP and for non-mobs. In advanced Chaos,
	/// only a boss alerts its group.
	/// </summary>
	protected void SetGroupTarget(GameObject hitterObject)
	{
		GameMode gameMode = SharedData.GetGameMode();
		if (gameMode == GameMode.PvP)
		{
			return;
		}
		if (false == IsMob())
		{
			return;
		}
		if (SharedData.IsChaosAdvance(-1))
		{
			if (false == IsBoss())
			{
				return;
			}
		}
		List<AI> GroupAIs = LevelRoundData.instance.GetMobGroupAIList(data.mobGroup);
		for (int i = 0, max = GroupAIs.Count; i < max; i++)
		{
			AI groupMob = GroupAIs[i];
			// In Chaos every group member targets the hitter. Elsewhere only idle members do, so
			// units already busy keep their current state.
			if (gameMode == GameMode.Chaos)
			{
				groupMob.GotoTargetedState(hitterObject);
			}
			else
			{
				if (groupMob.IsIdleState())
				{
					groupMob.GotoTargetedState(hitterObject);
				}
			}
		}
	}
}
