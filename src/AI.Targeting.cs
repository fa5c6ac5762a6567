/*
 * Chooses which opposing AI this AI should target and handles related per-character actions:
 * movement-blocking buffs, death, rewards, scripted hits and nav-agent control. FindClosestTarget
 * dispatches on data.targetingType to one of four strategies, and the angle, attack-type and
 * strategy variants fall back to _processTargeting_Default when they find nothing. Candidate lists
 * come from LevelManager and are picked by game mode and by whether this AI is a player or a PvP
 * player. Distances are compared as squared magnitudes, so a sight radius is squared before use,
 * and a sight of zero means unlimited. Strategy targeting needs targetingType set, falling back to
 * staticTargetingType, which SetTargetingType fills from strategyType. It also needs
 * SetTargetRefValue to seed the comparison value before CheckTargetCondition is called for each
 * candidate.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class AI : IComponentBase
{
	//--------------------------------------------------------------------------------------------------------
	// Methods
	//--------------------------------------------------------------------------------------------------------
	public GameObject FindCharacterId(int characterid)
	{
		// Searches only the player AI list and returns the root object of the first non-null entry
		// whose characterId matches. Returns null when the list is null or nothing matches.
		GameObject characterObject = null;
		List<AI> aiList = LevelManager.instance.GetPlayerAIList();
		
		if( aiList == null )
		{
			return null;
		}
		
		for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
		{
			AI ai_ = aiList[new_index];
			if (ai_ != null && ai_.characterId == characterid) 
			{
				characterObject = ai_.cachedRootGameObject;
			
				break;
			}
		}
		
		return characterObject;
	}

	/// <summary>
	/// sight is a radius, and zero means unlimited. Every branch passes false as the strategy's
	/// useVR argument, so boxes are not candidates on this path. An unrecognised targeting type
	/// yields null.
	/// </summary>
	public virtual GameObject FindClosestTarget(float sight = 0, int a_skillIndex = 0, bool useVR = false)
	{
		float range = float.PositiveInfinity;

		switch (data.targetingType)
		{
			case AIData.E_TARGETING_TYPE.eTT_Default:		return _processTargeting_Default(ref range, sight, false);
			case AIData.E_TARGETING_TYPE.eTT_Angle:			return _processTargeting_Angle(sight, false);
			case AIData.E_TARGETING_TYPE.eTT_AttackType:	return _processTargeting_AttackType(sight, false);
			case AIData.E_TARGETING_TYPE.eTT_StrategyType:	return _processTargeting_StrategyType(sight, false);
			default:										return null;
		}
	}

	/// <summary>
	/// Scans the opposing list for the nearest live, counterable character, or also a box when
	/// useVR is set, and also weighs each qualifying candidate's attached AIs. Outside PvP, players
	/// target monsters and everyone else targets players. In PvP, PvP players target the enemy list
	/// and everyone else targets the PvP list.
	/// </summary>
	protected virtual GameObject _processTargeting_Default(ref float distance, float sight = 0, bool useVR = false)
	{
		List<AI> aiList;

		if (GameMode.PvP != SharedData.GetGameMode(-1))
		{
			if (IsPlayer()) 		aiList = LevelManager.instance.GetMonsterAIList();
			else						aiList = LevelManager.instance.GetPlayerAIList();
		}
		else
		{
			if (IsPvPPlayer())	aiList = LevelManager.instance.GetEnemyAIList();
			else						aiList = LevelManager.instance.GetPvPAIList();
		}
		
		if (null == aiList)	return null;

		float range				= float.PositiveInfinity;
		// Squaring lets the limit be compared directly with sqrMagnitude, so sight 5 becomes 25. A
		// zero sight leaves the limit at infinity.
		if (0 != sight)			range = sight * sight;

		GameObject target			= null;
		for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
		{
			AI findAI			= aiList[new_index];
			if (!findAI.isSetStart_) continue;

			// A candidate qualifies when it is alive, is a character and is not marked no-counter.
			// With useVR, a box passing the same life and no-counter tests also qualifies.
			bool check			= !findAI.IsDead() && findAI.IsCharacter() && !findAI.IsNoCounter();
			if (!check && useVR)
				check			= !findAI.IsDead() && findAI.IsBox() && !findAI.IsNoCounter();

			if (check)
			{
				float distance_	= 0f;
				// ignore_targeting keeps the candidate itself out of the selection, but its
				// attachments below are still examined.
				if (!findAI.ignore_targeting)
				{
					distance_	= (GetPosition() - findAI.GetPosition()).sqrMagnitude;
					// IsProcessTarget receives the current target, the candidate's squared
					// distance and the best squared distance so far. When it accepts, range
					// shrinks to this distance, so later candidates must beat it.
					if (LevelManager.instance.IsProcessTarget(target, distance_, range))
					{
						target		= findAI.cachedRootGameObject;
						range	= distance_;
					}
				}

				// Attached AIs compete against the same running best as their owner. _AIPropIdx is
				// assigned only when an attachment wins and otherwise keeps its previous value.
				if (findAI.attachInfoList != null)
				{
					for (int j = 0, cnt = findAI.attachInfoList.Length; j < cnt; j++)
					{
						if (null == findAI.attachInfoList[j].ai)
						{
							Debug.LogError("AI is NULL PropIndex[" + j + "]");
							continue;
						}

						AI attachAI	= findAI.attachInfoList[j].ai;
						if (attachAI.ignore_targeting) continue;

						distance_	= (GetPosition() - attachAI.GetPosition()).sqrMagnitude;
						if (LevelManager.instance.IsProcessTarget(target, distance_, range))
						{
							target		= attachAI.cachedRootGameObject;
							range	= distance_;
							_AIPropIdx = j;
						}
					}
				}
			}
		}

		return target;
	}

	/// <summary>
	/// Only monsters use the cone. Among live, counterable player characters within sight, it picks
	/// the nearest one whose direction lies within data.targetingCustomAngle degrees of this AI's
	/// forward. Other character types, or an empty cone, fall through to the default nearest search
	/// with the same sight.
	/// </summary>
	GameObject _processTargeting_Angle( float sight, bool useVR = false )
	{
		GameObject target	= null;
		float range		= float.PositiveInfinity;
		
		if (0 != sight) range = sight * sight;
		
		if (CharType == CharacterType.Monster)
		{
			List<AI> aiList = LevelManager.instance.GetPlayerAIList();
			
			for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
			{
				AI findAI = aiList[new_index];
				if(!findAI.isSetStart_) continue;
				
				if (findAI && !findAI.IsDead() && findAI.IsCharacter() && !findAI.IsNoCounter())
				{
					Vector3 direction_ = findAI.cachedRootTransform.position - cachedRootTransform.position;
					Vector3 forward_ = cachedRootTransform.forward;
					// Vector3.Angle is unsigned (0 to 180), so targetingCustomAngle acts as a
					// half-angle: a value of 45 accepts up to 45 degrees to either side. The
					// direction includes any height difference, which also adds to the angle.
					float angel_ = Vector3.Angle(direction_, forward_);
					
					if (data.targetingCustomAngle >= angel_)
					{
						float distance_ = (GetPosition() - findAI.GetPosition()).sqrMagnitude;
						// The comparison is strict. With sight 5 (range 25), a target at squared
						// distance exactly 25 is rejected, and among equal distances the earlier
						// list entry is kept.
						if (distance_ < range)
						{
							target = findAI.cachedRootGameObject;
							range = distance_;
						}
					}
				}
			}
		}
		
		if (null == target)
		{
			// A fresh local is passed, so the default search starts unbounded by the cone pass and
			// applies only its own sight limit.
			float range_	= float.PositiveInfinity;
			target				= _processTargeting_Default( ref range_, sight, useVR );
		}

		return target;
	}
	
	/// <summary>
	/// For monsters only, walks the attack types in data's priority order and picks the nearest
	/// in-range candidate within the first type that yields one. Lower-priority types are then not
	/// examined. Non-monsters return null, because the default fallback sits inside the monster
	/// branch.
	/// </summary>
	GameObject _processTargeting_AttackType( float sight, bool useVR = false )
	{
		GameObject target = null;
		float range = float.PositiveInfinity;
		
		if (0 != sight) range = sight * sight;
		if (CharType == CharacterType.Monster)
		{
			List<CharacterAttackType> priority = data.GetTargetingPriorityList();
			
			for (int new_index = 0, new_cnt = priority.Count; new_index < new_cnt; new_index++)
			{
				List<AI> aiList	 	= LevelManager.instance.GetAI_AttackType(priority[new_index]);
				if (aiList.Count > 0)
				{
					for (int j = 0, jEnd = aiList.Count; j < jEnd; ++j)
					{
						AI findAI	= aiList[j];
						if(!findAI.isSetStart_) continue;

						// Candidates here are filtered only by isSetStart_ and distance.
						// _check_distance shrinks range on success, but a later group is reached
						// only when no earlier group set a target, so range is still the sight
						// limit there.
						if (_check_distance(findAI, ref range))
						{
							target = findAI.cachedRootGameObject;
						}
					}
					
					if (target != null)
					{
						break;
					}
				}
			}
			
			if (null == target)
			{
				float range_ = float.PositiveInfinity;
				target = _processTargeting_Default( ref range_, sight, useVR );
			}
		}
		
		return target;
	}
	
	/// <summary>
	/// Picks from the same opposing list as the default search, applying targetingType's stat rule
	/// through CheckTargetCondition and keeping only candidates within sight.
	/// </summary>
	GameObject _processTargeting_StrategyType( float sight, bool useVR = false )
	{
		List<AI> aiList;
		
		if (GameMode.PvP != SharedData.GetGameMode(-1))
		{
			if (IsPlayer())	aiList = LevelManager.instance.GetMonsterAIList();
			else				aiList = LevelManager.instance.GetPlayerAIList();
		}
		else
		{
			if (IsPvPPlayer())	aiList = LevelManager.instance.GetEnemyAIList();
			else					aiList = LevelManager.instance.GetPvPAIList();
		}
		
		if (null == aiList)			return null;
		
		GameObject target				= null;
		float range					= float.PositiveInfinity;
		if (0 != sight) range		= sight * sight;
		
		// An unset targetingType is replaced by staticTargetingType before seeding. If that is
		// also None, CheckTargetCondition rejects everyone and the default nearest search decides.
		if (TargetingType.None == targetingType)
		{
			targetingType			= staticTargetingType;
		}

		// Seeds result so that the first acceptable candidate always wins: infinity for closest
		// and low rules, zero for high rules. result then carries the best value seen across the
		// loop.
		float result				= 0f;	SetTargetRefValue( out result );
		
		for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
		{
			AI findAI = aiList[new_index];
			if(!findAI.isSetStart_) continue;
			
			bool check = !findAI.IsDead() && findAI.IsCharacter() && !findAI.IsNoCounter();
			if (!check && useVR)
				check = !findAI.IsDead() && findAI.IsBox() && !findAI.IsNoCounter();
			
			// CheckTargetCondition runs first and updates result even if the candidate then fails
			// the sight test. An out-of-sight candidate with a better value therefore still raises
			// the bar for the rest. AggroUp candidates pass without touching result.
			if (check && CheckTargetCondition(findAI, ref result))
			{
				// Each candidate that passes the condition and is inside sight overwrites target.
				// _contain_distance never narrows range, so the choice follows the strategy value,
				// not the distance.
				if (_contain_distance(findAI, range))
				{
					target = findAI.cachedRootGameObject;
				}
			}
		}

		if (null == target)
		{
			float range_	= float.PositiveInfinity;
			target				= _processTargeting_Default( ref range_, sight, useVR );
		}
		
		return target;
	}
	
	/// <summary>
	/// Strict less-than test of the squared distance against a_distance, lowering a_distance on
	/// success so that repeated calls keep the nearest. Example: with a best of 16, a candidate at
	/// 9 returns true and the best becomes 9; a later candidate at 9 returns false.
	/// </summary>
	bool _check_distance(AI a_findAI, ref float a_distance)
	{
		float distance_ = (GetPosition() - a_findAI.GetPosition()).sqrMagnitude;
		bool result		= distance_ < a_distance;
		
		if (result)
		{
			a_distance	= distance_;
		}

		return result;
	}
	
	/// <summary>
	/// Same test without updating the bound, so it only checks whether the candidate is inside the
	/// radius.
	/// </summary>
	bool _contain_distance(AI a_findAI, float a_distance)
	{
		float distance_ = (GetPosition() - a_findAI.GetPosition()).sqrMagnitude;
		return distance_ < a_distance;
	}

	/// <summary>
	/// Nearest-target search for auto play: players look at monsters and everyone else at players,
	/// whatever the game mode. It does not require IsCharacter and does not consider boxes. With
	/// isDead false, dead candidates are excluded outright.
	/// </summary>
	public GameObject FindClosestTargetForAutoPlay(float sight = 0, bool isDead = true)
	{
		List<AI> aiList;
		if (IsPlayer()) 		aiList = LevelManager.instance.GetMonsterAIList();
		else 					aiList = LevelManager.instance.GetPlayerAIList();

		if (null == aiList)
		{
			return null;
		}

		float range = float.PositiveInfinity;
		if (0 != sight)			range = sight * sight;
		
		GameObject target = null;
		for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
		{
			AI findAI = aiList[new_index];
			if(!findAI.isSetStart_) continue;
			
			// With isDead true, dead candidates pass this filter. No-counter candidates are always
			// skipped.
			if ((false == isDead && findAI.IsDead()) || findAI.IsNoCounter())
				continue;

			float distance_ = 0f;
			if (!findAI.ignore_targeting)
			{
				distance_ = (GetPosition() - findAI.GetPosition()).sqrMagnitude;
				if (LevelManager.instance.IsProcessTarget(target, distance_, range))
				{
					// With isDead true, dead characters still compete on distance. A dead body
					// that is nearest clears target and takes over range, so living targets farther
					// away than it are not chosen.
					if (isDead && findAI.IsDead())
						target = null;
					else
						target = findAI.cachedRootGameObject;

					range = distance_;
				}
			}

			// Attachments are examined for every candidate that passed the filter, dead ones
			// included when isDead is true. An attachment can replace a null left by a nearer dead
			// body if IsProcessTarget accepts its distance.
			if (findAI.attachInfoList != null)
			{
				for (int j = 0, cnt = findAI.attachInfoList.Length; j < cnt; j++)
				{
					if (null == findAI.attachInfoList[j].ai)
					{
						Debug.LogError("AI is NULL PropIndex[" + j + "]");
						continue;
					}

					AI attachAI = findAI.attachInfoList[j].ai;
					if (attachAI.ignore_targeting) continue;
					
					distance_ = (GetPosition() - attachAI.GetPosition()).sqrMagnitude;
					if (LevelManager.instance.IsProcessTarget(target, distance_, range))
					{
						target = attachAI.cachedRootGameObject;
						range = distance_;
						_AIPropIdx = j;
					}
				}
			}

		}

		return target;
	}
	
	/// <summary>
	/// Only PvP players (using the enemy list) and enemies (using the PvP list) get a target;
	/// anyone else returns null. There is no sight limit here. Among living candidates, the last
	/// one CheckTargetCondition accepts wins, and the first living one is used when none is
	/// accepted.
	/// </summary>
	public GameObject FindTargetForPvP()
	{
		List<AI> aiList;
		if (IsPvPPlayer()) 		aiList = LevelManager.instance.GetEnemyAIList();
		else if (IsEnemy()) 	aiList = LevelManager.instance.GetPvPAIList();
		else 						return null;

		GameObject target 			= null;
		if (TargetingType.None == targetingType)
		{
			targetingType		= staticTargetingType;
		}
		
		float result			= 0f;	SetTargetRefValue( out result );
		
		// Starts as the first living candidate and is overwritten by each accepted one. Because
		// acceptance also tightens result, the last accepted candidate is the best under the rule
		// unless an AggroUp candidate comes later.
		AI lateStoreAI			= null;
		
		for (int new_index = 0, new_cnt = aiList.Count; new_index < new_cnt; new_index++)
		{
			AI findAI = aiList[new_index];
			if(!findAI.isSetStart_) continue;
			if (!findAI.IsDead())
			{
				if (null == lateStoreAI)
				{
					lateStoreAI = findAI;
				}
				
				if (CheckTargetCondition(findAI, ref result))
				{
					lateStoreAI = findAI;
				}
			}
		}
		
		if (null != lateStoreAI)
		{
			target = lateStoreAI.cachedRootGameObject;
		}

		// A taunt overrides whatever was chosen, including when no candidate was found.
		if (CheckTaunted())
		{
			target = _tauntTargetObject;
		}

		// In record mode, a change of target is logged with the elapsed play time and both
		// pvpIndex values, the target's index being read through its Unit component.
		if (SharedData.recordMode == RecordMode.Record)
		{
			if (targetObject != target)
			{
				PvPLogRecorder.Targeting(LevelManager.instance.ElapsedPlayTime, this.pvpIndex, target.GetComponent<Unit>().AI.pvpIndex);
			}
		}
		return target;
	}

	/// <summary>
	/// Same qualification rule as the inline checks in the search methods: a live, counterable
	/// character, or with useVR a live, counterable box.
	/// </summary>
	private bool CheckTargetingCondition(AI ai, bool useVR)
	{
		bool check = !ai.IsDead() && !ai.IsNoCounter() && ai.IsCharacter();
		if (!check && useVR)
			check = !ai.IsDead() && !ai.IsNoCounter() && ai.IsBox();

		return check;
	}

	/// <summary>
	/// AggroOff or illusion returns false with grade -1, and takes precedence over AggroUp. AggroUp
	/// returns true with grade 1. Otherwise it returns true and leaves grade unchanged.
	/// </summary>
	public bool CheckTargetAggroCond(AI _ai, ref int grade)
	{
		if (_ai._buffManager.IsExist(BuffType.AggroOff) || _ai._buffManager.IsExist(BuffType.illusion))
		{
			grade = -1;
			return false;
		}
		else if (_ai._buffManager.IsExist(BuffType.AggroUp))
		{
			grade = 1;
			return true;
		}

		return true;
	}

	/// <summary>
	/// Compares one candidate with the running best in _ref for the current targetingType. When the
	/// candidate strictly beats it, its value is stored and true is returned. Distances are
	/// squared, and ties keep the earlier candidate. Example with HighAtk seeded at 0: atk values
	/// 30, 50, 50 return true, true, false and leave _ref at 50.
	/// </summary>
	public bool CheckTargetCondition(AI _ai, ref float _ref)
	{
		if (_ai.IsNoCounter())
			return false;

		if (TargetingType.None == targetingType)
			return false;

		// The buff checks come before the stat rule. AggroOff or illusion always rejects, and
		// AggroUp always accepts without changing _ref.
		if (_ai._buffManager.IsExist(BuffType.AggroOff) || _ai._buffManager.IsExist(BuffType.illusion))
		{
			return false;
		}
		else if (_ai._buffManager.IsExist(BuffType.AggroUp))
		{
			return true;
		}

		// 가까운 타겟
		if (targetingType == TargetingType.Closest)
		{
			float distance_ = (GetPosition() - _ai.GetPosition()).sqrMagnitude;
			if (distance_ < _ref)
			{
				_ref = distance_;
				return true;
			}
		}

		// 공격력 높은 타겟
		if (targetingType == TargetingType.HighAtk)
		{
			float temp = _ai.status.atk;
			if (temp > _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// 방어력 높은 타겟
		if (targetingType == TargetingType.HighDef)
		{
			float temp = _ai.status.def;
			if (temp > _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// HP 많은 타겟
		if (targetingType == TargetingType.HighHP)
		{
			float temp = _ai.status.hp;
			if (temp > _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// HP 비율 높은 타겟
		if (targetingType == TargetingType.HighHPRate)
		{
			float temp = _ai.GetHPRate();
			if (temp > _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// Max HP 높은 타겟
		if (targetingType == TargetingType.HighMaxHP)
		{
			float temp = _ai.status.maxhp;
			if (temp > _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// 공격력 낮은 타겟
		if (targetingType == TargetingType.LowAtk)
		{
			float temp = _ai.status.atk;
			if (temp < _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// 방어력 낮은 타겟
		if (targetingType == TargetingType.LowDef)
		{
			float temp = _ai.status.def;
			if (temp < _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// HP 적은 타겟
		if (targetingType == TargetingType.LowHP)
		{
			float temp = _ai.status.hp;
			if( temp < _ref)
			{
				_ref = temp;
				return true;
			}
		}

		// HP 비율 낮은 타겟
		if (targetingType == TargetingType.LowHPRate)
		{
			float temp = _ai.GetHPRate();
			if (temp < _ref)
			{
				_ref = temp;
				return true;
			}
		}
		// Max HP 낮은 타겟
		if (targetingType == TargetingType.LowMaxHP)
		{
			float temp = _ai.status.maxhp;
			if (temp < _ref)
			{
				_ref = temp;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Seeds the running best for CheckTargetCondition: infinity for Closest and every Low rule, so
	/// any real value is smaller, and zero for the High rules and any other type. Because the
	/// comparison is strict, a zero seed means a candidate whose stat is exactly 0 is never
	/// accepted.
	/// </summary>
	public void SetTargetRefValue(out float _ref)
	{
		switch (targetingType)
		{
			// 가까운 타겟
			case TargetingType.Closest:
				// HP 비율 낮은 타겟
			case TargetingType.LowHPRate:
				// HP 적은 타겟
			case TargetingType.LowHP:
				// Max HP 낮은 타겟
			case TargetingType.LowMaxHP:
				// 공격력 낮은 타겟
			case TargetingType.LowAtk:
				// 방어력 낮은 타겟
			case TargetingType.LowDef:
				_ref = Mathf.Infinity;
				break;

			// 공격력 높은 타겟
			case TargetingType.HighAtk:
				// 방어력 높은 타겟
			case TargetingType.HighDef:
				// HP 많은 타겟
			case TargetingType.HighHP:
				// HP 비율 높은 타겟
			case TargetingType.HighHPRate:
				// Max HP 높은 타겟
			case TargetingType.HighMaxHP:
			default:
				_ref = 0;
				break;
		}
	}

	/// <summary>
	/// Maps the four attack and defense strategies onto their targeting rules. Any other
	/// strategyType leaves staticTargetingType unchanged.
	/// </summary>
	public void SetTargetingType()
	{
		if (StrategyType.ATTACK_MAX == strategyType)
		{
			staticTargetingType = TargetingType.HighAtk;
		}
		else if (StrategyType.ATTACK_MIN == strategyType)
		{
			staticTargetingType = TargetingType.LowAtk;
		}
		else if (StrategyType.DEFENSE_MAX == strategyType)
		{
			staticTargetingType = TargetingType.HighDef;
		}
		else if (StrategyType.DEFENSE_MIN == strategyType)
		{
			staticTargetingType = TargetingType.LowDef;
		}
	}

	// 일시적으로 이동 불가능한 상황인지 체크
	public bool IsMovable()
	{
		// A dead AI cannot move. Without a buff manager, death is the only thing that blocks
		// movement.
		if (IsDead())
			return false;
		
		if ( null != _buffManager )
		{
			// Transform_Ready blocks movement only while UnableToTransforml is absent.
			if (_buffManager.IsExist(BuffType.Stun) ||
			    _buffManager.IsExist(BuffType.retribution_stun) ||
			    _buffManager.IsExist(BuffType.Freeze) ||
			    _buffManager.IsExist(BuffType.Freeze2) ||
			    _buffManager.IsExist(BuffType.Snare) ||
				_buffManager.IsExist(BuffType.Fright) ||
				_buffManager.IsExist(BuffType.Confusion) ||
				_buffManager.IsExist(BuffType.Web) ||
				_buffManager.IsExist(BuffType.Holic) ||
				_buffManager.IsExist(BuffType.Petrification) ||
				_buffManager.IsExist(BuffType.PetrificationSelf) ||
				_buffManager.IsExist(BuffType.PetrificationHealSelf) ||
				 (_buffManager.IsExist(BuffType.Transform_Ready) && !_buffManager.IsExist(BuffType.UnableToTransforml)) ||
			   	_buffManager.IsExist(BuffType.Invincible_Stun) ||
			    _buffManager.IsExist(BuffType.Stun2) ||
				_buffManager.IsExist(BuffType.Trance) ||
				_buffManager.IsExist(BuffType.Sleep) ||
				_buffManager.IsExist(BuffType.Weakness) ||
				_buffManager.IsExist(BuffType.Imprison) ||
			    _buffManager.IsExist(BuffType.pause) ||
			    _buffManager.IsExist(BuffType.Snare2) ||
				_buffManager.IsExist(BuffType.knockdown))
					return false;
		}
		
		return true;
	}

	/// <summary>
	/// A narrower set than IsMovable: Fright, Confusion, Trance, Weakness and the Transform_Ready
	/// case are not included, and death is not checked.
	/// </summary>
	public bool HasMoveStopBuff()
	{
		if (_buffManager.IsExist(BuffType.Stun) ||
			 _buffManager.IsExist(BuffType.retribution_stun) ||
			 _buffManager.IsExist(BuffType.Snare) ||
			 _buffManager.IsExist(BuffType.Freeze) ||
			 _buffManager.IsExist(BuffType.Freeze2) ||
			 _buffManager.IsExist(BuffType.Web) ||
			 _buffManager.IsExist(BuffType.Holic) ||
			 _buffManager.IsExist(BuffType.Petrification) ||
			 _buffManager.IsExist(BuffType.PetrificationSelf) ||
			 _buffManager.IsExist(BuffType.PetrificationHealSelf) ||
			 _buffManager.IsExist(BuffType.Invincible_Stun) ||
			 _buffManager.IsExist(BuffType.Stun2) ||
			 _buffManager.IsExist(BuffType.Sleep) ||
			 _buffManager.IsExist(BuffType.Imprison) ||
			 _buffManager.IsExist(BuffType.pause) ||
			_buffManager.IsExist(BuffType.Snare2) ||
			 _buffManager.IsExist(BuffType.knockdown))
				return true;
		
		return false;
	}
	
	public bool IsUseable()
	{
		// Polymorph blocks use on top of every condition that blocks movement.
		if (_buffManager.IsExist(BuffType.Polymorph))
				return false;
		
		return IsMovable();
	}
	
	public float GetHeight()
	{
		// Prefers a positive configured height, then the nav agent's height, and otherwise returns
		// 0.
		if (data.height > 0)
			return data.height;
		
		if (null != _navAgent)
			return _navAgent.height;

		return 0;
	}

	public virtual void DestroyCharacter()
	{
		// The die state and animation links are shut down first. Mobs and boxes are then handed to
		// LevelRoundData for removal, while any other character is only deactivated.
		if (null != dieState)
			dieState.enabled = false;

		if (null != _aniCtrl)
			_aniCtrl.ClearLinker();

		if (IsMob() || IsBox())
		{
			LevelRoundData.instance.DestroyMob(this);
		}

		else
		{
			cachedRootGameObject.SetActive(false);
		}
	}
	
	public void AddScore()
	{
		// Coins are granted whenever rewards and score/exp are enabled. After that, event stages
		// stop further rewards when the stage index is 0 or exp mode is off. In exp mode,
		// experience is added; otherwise a score is shown as floating text and added to the level
		// score.
		if( _isNoReward )
			return;
		
		if (SharedData.IsNoScroeExp())
			return;
		
		AddCoin(GetCoin());

		if (SharedData.stageIndex == 0 || !SharedData.IsExp())
		{
			if (SharedData.IsEventStage())
				return;
		}

		if( SharedData.IsExp() )
		{
			SharedData.AddExp( GetExp() );
		}
		else
		{
			int score = GetScore(LevelManager.instance.GetMyPlayerAI());
			if (null != _scoreText)
			{
				_scoreText.hudText.Add(score, Color.white, 0.4f);
			}
			LevelScoreData.instance.AddBaseScore(score);
		}
	}
	
	public void AddCoin(int addCoin)
	{
		if (null != _coinText && null != _coinText.hudText) {

			_coinText.hudText.Add ("G+" + addCoin, Color.white, 0.4f);
		}
		
		LevelScoreData.instance.AddCoin(addCoin);
	}

	/// <summary>
	/// The value returned is bonusScore converted to int, doubled when myAi holds DoubleScore. For
	/// example, a bonusScore of 15 with DoubleScore gives 30.
	/// </summary>
	int GetScore(AI myAi)
	{
		int currentRound	= LevelRoundData.instance.GetCurrentRound();
		int score			= CharacterDataManager.GetCharacterScore(characterId, currentRound);

		score = System.Convert.ToInt32(bonusScore);

		if (null != myAi && null != myAi._buffManager && myAi._buffManager.IsExist(BuffType.DoubleScore))
		{
			score *= 2;
		}
		
		return score;
	}

	int GetCoin()
	{
		return CharacterDataManager.GetCoin(characterId, data.bossType);
	}

	int GetExp()
	{
		// Experience is granted only for a dead AI; a living one yields 0.
		if( !IsDead() )
			return 0;

		return CharacterDataManager.GetExp();
	}
	
	public virtual void GotoDie(bool bNoReward = false, bool a_isServer = false)
	{
		// Shadow summons vanish instead of dying: the object is deactivated, buffs are cleared,
		// passive cooldowns are reset, the effect is shown and the shadow timer ends. The owner's
		// passive icon is then switched off and its cooldown is not restarted.
		if (summonType == SummonType.Shadow ||
		    summonType == SummonType.Shadow2 || summonType == SummonType.Shadow3)
		{
			// 소환수는 사라진다.
			if (null != cachedRootGameObject)
				cachedRootGameObject.SetActive(false);
			
			if (null != _buffManager)
				_buffManager.ClearAllBuff(false);
			
			if (null != _skillManager)
			{
				_skillManager.ResetPassiveSkillCoolTime_excludeByIndex(-1);
			}

			// 소환사라지면서 근처에 소환이펙트 발생
			LevelUIManager.instance.ShowSummonEffect(cachedRootTransform.position, summonEffect);

			SharedData.RemoveEnableOwnShadow(csn);
			shadowTimer.OnEnd(false);

			if (null != shadowOwnAI)
			{
				PassiveSkillData psd = shadowOwnAI._skillManager.GetPassiveSkillData(shadowPassiveIndex_);
				if (null != psd)
				{
					// 죽으면 아이콘 갱신
					LevelUIManager.instance.OffBuffIcon(psd, shadowOwnAI.csn, shadowPassiveIndex_);

					// 죽으면 쿨타임 재실행하지 않음
					CooltimeManager.instance.SetMyPassiveSkillOff(shadowOwnAI.csn, shadowPassiveIndex_);
				}
			}
		}
		else if (summonType == SummonType.GuildShadow)
		{
			cachedRootGameObject.SetActive(false);
			_buffManager.ClearAllBuff(false);
			
			LevelUIManager.instance.ShowSummonEffect(cachedRootTransform.position, summonEffect);

			SharedData.RemoveEnableOwnShadow(csn);

			shadowTimer.OnEnd(false);

			if (null != shadowTimer.casterAI && null != shadowTimer.casterAI.shadowAI)
			{
				// Recursively ends the caster's own shadow through the same method, with rewards
				// not suppressed.
				shadowTimer.casterAI.shadowAI.GotoDie(false, false);
			}
		}
		else
		{
			// Ordinary death: zero hp, drop the target, record the no-reward flag and enter
			// dieState before reporting the death.
			if (_Transform_Ghastly && IsTransform)
			{
				StopCoroutine("CorutinTrsnform_Ghastly");
			}

			if (null != status) 
				status.hp = 0; 
			
			SetTargetObject(null);
			_isNoReward = bNoReward;
			SetState(dieState);
			
			// In AWRaid, the death is reported only when _curState, checked after
			// SetState(dieState), is not reviveState.
			if (SharedData.GetGameMode(-1) == GameMode.AWRaid)
			{
				if (_curState != reviveState)
				{
					LevelManager.instance.OnAIDie(this);
				}
			}
			else
			{
				LevelManager.instance.OnAIDie(this);
			}

			if (null != _skillManager)
			{
				_skillManager.CheckPassiveEvent(_skillManager.passiveEvent_NoHit, PassiveBehavior.NoHit.DIE_EVENT);

				if (_skillManager.passiveCondition_ActiveSkill != null && null != LevelManager.instance)
				{
					LevelManager.instance.RemoveActiveSkillAI(this);
				}
			}
		}
	}
	
	public void EnableCollision(bool on)
	{
		// Toggles the root's CharacterController and the nav agent together; either one may be
		// absent.
		CharacterController ctrler = cachedRootGameObject.GetComponent<CharacterController>();
		if (null != ctrler) ctrler.enabled = on;

		if (null != _navAgent) _navAgent.enabled = on;
	}
	
	/// <summary>
	/// Builds a zero-damage knockback hit with force 100 and a 3-unit multi-target range. It
	/// carries the given buff, or a 2-second stun by default, and is applied to this AI as coming
	/// from hitterObject before the skill manager's hit list is sent.
	/// </summary>
	public void HitWaterSpout(GameObject hitterObject, BuffData data_ = null)
	{		
		float range		= 3.0f;
		float force		= 100.0f;
		
		HitData hit		= new HitData();
		
		if(data_ != null)
			hit.subBuffDatas.Add(data_);
		else {
			BuffData data	= new BuffData();
			
			data.type		= BuffType.Stun;
			data.time		= 2f;
			
			hit.subBuffDatas.Add(data);
		}		
		
		hit.damageMul		= 0;
		hit.hitType			= HitType.KnockBack;
		hit.hitSound		= null;
		hit.isCritical		= false;
		hit.projectile		= false;
		hit.skillIndex		= 0;
		hit.force			= force;
		hit.multiTargetType = MultiTargetType.Player;
		hit.multiTargetRange= range;
		
		GotoHitState(hitterObject, hit); 
		_skillManager.SendHitList();
	}
	
	public void HitMeteor(GameObject hitterObject, BuffData data_ = null)
	{
		// Without a buff, this applies direct meteor damage: MeteorDamage scaled by the round's
		// percentage rate, so 200 at a rate of 50 removes 100 hp. The AI then dies at 0 hp or
		// below, or plays a hit reaction.
		if (null == data_)
		{
			AddAbsoluteHp(System.Convert.ToInt32(-1 * LevelBase.instance.MeteorDamage * LevelRoundData.instance.GetMeteorDamageRate() / 100.0), null);			
			
			if (status.hp <= 0)
			{
				GotoDie();
			}
			else
			{
				_aniCtrl.SendEffectSignal("hit", 0);

				// Without a hitState, the hit01 clip is played directly. With one, the state is
				// re-entered only when IsHitMotion allows it, and is disabled just before
				// SetState.
				if (null == hitState)
				{
					_aniCtrl.Stop();
					_aniCtrl.Play("hit01", false);
				}
				else if (IsHitMotion())
				{
					hitState.enabled = false;
					SetState(hitState);
				}
			}
		}
		else
		{
			// With a buff, no direct damage is applied; the buff is delivered through a
			// zero-damage hit instead.
			HitData hit = new HitData();
			hit.subBuffDatas.Add(data_);
			
			hit.damageMul = 0;
			hit.hitSound = null;
			hit.isCritical = false;
			hit.projectile = false;
			hit.skillIndex = 0;
			hit.multiTargetType = MultiTargetType.Player;
			
			GotoHitState(hitterObject, hit);
			_skillManager.SendHitList();
		}
	}
	
	public void HitDebuff(GameObject hitterObject, BuffData data_ = null)
	{	
		// Delivers data_ through a zero-damage hit with no knockback type or force set, then sends
		// the hit list.
		HitData hit		= new HitData();
		
		hit.subBuffDatas.Add(data_);
		
		hit.damageMul		= 0;
		hit.hitSound		= null;
		hit.isCritical		= false;
		hit.projectile		= false;
		hit.skillIndex		= 0;
		hit.multiTargetType = MultiTargetType.Player;
		
		GotoHitState(hitterObject, hit);		
		_skillManager.SendHitList();
	}
	
	public void ExplodeHumanBomb()
	{
		// Does nothing while the screen is fading or a stage animation is playing.
		if (LevelUIManager.IsFading() || StageAnimationUI.IsPlaying())
		{
			return;
		}
		
		float range = 2.5f;
		
		HitData hit = new HitData();
		hit.damageMul = -1000;
		hit.hitType = HitType.Weak;
		hit.hitSound = null;
		hit.isCritical = false;
		hit.projectile = false;
		hit.skillIndex = 0;
		hit.force = 0;
		hit.multiTargetType = MultiTargetType.Player;
		hit.multiTargetRange = range;
		
		List<AI> monsterList = LevelManager.instance.GetMonsterAIList();
		if (null != monsterList)
		{
			Vector3 pos = GetPosition();

			_aniCtrl.SendEffectSignal("humanBomb", 0);

			// Every living monster within 2.5 units, compared as a squared distance of 6.25,
			// receives the same hit, and the hit list is sent after each one.
			for (int new_index = 0, new_cnt = monsterList.Count; new_index < new_cnt; new_index++)
			{
				AI findAI = monsterList[new_index];
				
				if (!findAI.IsDead())
				{
					float distance_ = (pos - findAI.GetPosition()).sqrMagnitude;
					if (distance_ <= range * range)
					{
						findAI.GotoHitState(cachedRootGameObject, hit);
						_skillManager.SendHitList();
					}
				}
			}
		}
	}
	
	public bool isGotoNextAutoPoint()
	{
		// True only for an auto-playing player outside the NPC party with no current target, in
		// world-dungeon, Defence or Ordeal modes.
		GameMode mode						= SharedData.GetGameMode(-1);
		bool ret							= SharedData.IsWorldDungeonStage(mode) || GameMode.Defence == mode || GameMode.Ordeal == mode;
		
		if (CommonData.NpcIndex == partyIndex)
			ret = false;
		
		return ret && IsPlayer() && IsAutoPlay && null == targetObject;
	}
	
	public void StopNavMeshAgent()
	{
		// Stops the agent and clears its path. If the agent's simulated position differs from the
		// AI's position, it is moved back by that difference.
		if (null != _navAgent && _navAgent.enabled)
		{
			_navAgent.Stop();
			_navAgent.ResetPath();
			Vector3 diffPos = GetPosition() - _navAgent.nextPosition; //navAgent 내부 로직으로 인한 overrideRootPosition이 되지 않아 위치를 강제로 초기화
			
			if (!diffPos.Equals(Vector3.zero))
			{
				_navAgent.Move(diffPos);
			}
		}
	}
	
	public void StopNavMeshAgent(bool stopUpdates)
	{
		// Same steps as the parameterless version, but passes stopUpdates to the agent's Stop
		// call.
		if (null != _navAgent && _navAgent.enabled)
		{
			_navAgent.Stop(stopUpdates);
			_navAgent.ResetPath();
			Vector3 diffPos = GetPosition() - _navAgent.nextPosition; //navAgent 내부 로직으로 인한 overrideRootPosition이 되지 않아 위치를 강제로 초기화
			
			if (!diffPos.Equals(Vector3.zero))
			{
				_navAgent.Move(diffPos);
			}
		}
	}
	
	public void GotoFright()
	{
		if (IsDead())
			return;
		
		
		if (false == _aniCtrl.IsPlaying("walk"))
		{
			_aniCtrl.Play("walk", false);
		}
		
		bool isPvPMode = GameMode.PvP == SharedData.GetGameMode(-1);
		// Picks a random horizontal direction and a point data.walkSpeed units away from the
		// current position.
		Vector3 distPos = cachedRootTransform.position + Quaternion.Euler(0f, Random.Range(0f, 360f), 0) * Vector3.right * data.walkSpeed;
		
		if( isPvPMode && SharedData.recordMode == RecordMode.Record )
		{
			PvPLogRecorder.Move(LevelManager.instance.ElapsedPlayTime, this.pvpIndex, distPos);
		}
		
		// In playback mode the destination is not set, but the speed below is still applied.
		if (SharedData.recordMode != RecordMode.Play)
		{
			_navAgent.SetDestination(distPos);
		}
		
		_navAgent.speed = data.walkSpeed * status.move_speed;
	}
	
	public virtual void SetDestination(Vector3 dest)
	{
		_navAgent.SetDestination(dest);
	}
	
	public bool AvoidenceTarget(Vector3 direction, float bonusSpeed = 0)
	{
		if (IsMovable())
		{
			// Dashes along direction, jittered by up to 15 degrees either way, for a distance of
			// data.sight. With a sight of 10, the target point lies 10 units out. Returns whether
			// the agent accepted the destination.
			Vector3 destination = cachedRootTransform.position + (Quaternion.Euler(0f, Random.Range(-15f, 15f), 0) * direction) * data.sight;
			
			_aniCtrl.Stop();
			_aniCtrl.Play("dash");
			_navAgent.speed = data.dashSpeed * status.move_speed + bonusSpeed;
			
			return _navAgent.SetDestination(destination);
		}
		
		return false;
	}
	
	// 폴리모프 시작
	public void StartPolymorph()
	{
		if (IsDead())
			return;
		
		// Reads the Polymorph buff's param1 as the model id to switch to.
		BuffData data = _buffManager.GetBuffData(BuffType.Polymorph);
		
		int characterNo = System.Convert.ToInt32(data.param1);
		
		_aniCtrl.ChangeModel(characterNo);
	}

	public void ChangeModel(int characterID)
	{
		_aniCtrl.ChangeModel(characterID);
	}
	
	// 폴리모프 취소
	public void EndPolymorph()
	{
		// Restores the original model and returns to the wait clip, or to idle when no wait clip
		// exists.
		_aniCtrl.RestoreModel();
		_aniCtrl.Stop();
		
		if (_aniCtrl.IsExist("wait"))
		{
			_aniCtrl.Play("wait");
		}
		else
		{
			_aniCtrl.Play("idle");
		}
	}
	
	public void SetCooltimeUp(float upCooltimeRate)
	{
		// Ignored when the IGNORE_COOLTIME_CHANGE mask is set.
		if (CheckMask((byte) ActorMask.IGNORE_COOLTIME_CHANGE))
			return;
		
		// cooltimeRate is read before and after cooltimeUpRate changes. Both values go to
		// SetRemainCooltime so it can rescale remaining cooldowns, and then the buff icons are
		// refreshed.
		float lastRate = cooltimeRate;
		
		cooltimeUpRate = upCooltimeRate;
		
		_skillManager.SetRemainCooltime(lastRate, cooltimeRate);
		
		LevelUIManager.instance.SetCoolTimeBuffIcon(_skillManager.PassiveSkillList, csn,_skillManager.GetPassiveTimeTable(), false);
	}
	
	public void SetCooltimeDown(float downCooltimeRate)
	{
		if (CheckMask((byte) ActorMask.IGNORE_COOLTIME_CHANGE))
			return;
		
		// Mirrors SetCooltimeUp, but for cooltimeDownRate: the old and new cooltimeRate are passed
		// on before the icons are refreshed.
		float lastRate = cooltimeRate;
		
		cooltimeDownRate = downCooltimeRate;
		
		_skillManager.SetRemainCooltime(lastRate, cooltimeRate);
		
		LevelUIManager.instance.SetCoolTimeBuffIcon(_skillManager.PassiveSkillList, csn,_skillManager.GetPassiveTimeTable(), false);
	}
}
