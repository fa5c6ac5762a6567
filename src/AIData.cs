/*
 * Serializable settings for one AI character, with defaults used when nothing else is set: combat
 * flags, the names of the state scripts, movement and sight values, targeting options and level
 * spawn data. GetTargetingPriorityList turns the comma-separated priority text into attack types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AIData
{
	public ExtraData _extraData = new ExtraData();
	public FreeMoveTarget _freeMoveTarget = new FreeMoveTarget();
	public DelaySkillData _delaySkillData = new DelaySkillData();
	public PassivePropertyData _passivePropertyData = new PassivePropertyData();
	/// <summary>
	/// AI.Start compares this with the BONUS values to set bonusScore.
	/// </summary>
	public int bonus = 1;
	public int enableClickTouch = (int)ClickTouchState.Dim;
	public int enableHitting = 1; // True
	public int enableSummonning = 1; // True
	public int hitAbility = 1;
	public bool enableCircleLocking = false;
	public bool enableFixedTargetIndex = false;
	public float normalAttackDelay = 1.25f;
	/// <summary>
	/// The state numbers default to the matching CHARACTER_STATE values, stored as ints.
	/// </summary>
	public int hitPreDelayState = (int)CHARACTER_STATE.HIT;
	public int summonState = (int)CHARACTER_STATE.SUMMON;
	public int emergencyEscapeState = (int)CHARACTER_STATE.EMERGENCYESCAPE;
	public float summonDuration = 0f;
	public float emergencyEscapeDuration = 0f;
	public TargetingType staticTargetingType = TargetingType.None;

	/// <summary>How the AI looks for a target.</summary>
	public enum E_TARGETING_TYPE
	{
		eTT_Default = 0,
		eTT_Angle,
		eTT_AttackType,
		eTT_StrategyType,
	}

	// The state scripts, added by name (an empty name leaves the state out).
	public string idleScript = "Idle";
	public string targetedScript = "Attack";
	public string hitScript = "Hit";
	public string dieScript = "Die";
	public string reviveScript = "Revive";

	public float scale = 1.0f;
	public float height = 0f;
	public float mass = 1.0f;
	public Texture texture = null;
	public float walkSpeed = 3.5f;
	public float addSpeed = 0f;
	public float dashSpeed = 5f;
	public float dashRange = 10f;
	public float sight = 10f;
	public bool isRotate = true;
	public bool isStatic = false;
	public float retargeting = 0f;
	public int objectattack = 0;

	public E_TARGETING_TYPE targetingType = E_TARGETING_TYPE.eTT_Default;
	public float targetingCustomAngle = 0f;
	/// <summary>Attack types (CharacterAttackType numbers) the AI prefers, in order, separated by commas.</summary>
	public string targetingTypePriority = string.Empty;
	public StrategyType strategyType = StrategyType.None;

	// Set from the level's regen data.
	public int level = 1;
	public bool firstAttack = false;
	public int mobGroup = -1;
	public bool isKeyMob = false;
	public int bossType = 0;
	public int controlType = 0;
	public int noCounterType = 0;
	public int coin = 0;
	public float patrolDist = 0f;
	public float[] patrolInterval = null;
	public int[] patrolPoints = null;
	public bool patrolOnce = false;
	public int gateNo = -1;
	public int switchNo = -1;
	public int trigMaster = -1;
	public bool hideHP = false;
	public bool hideCaution = false;
	/// <summary>Skill index a controlled monster uses when freed (see LevelRoundData.SetMobAITargetFree).</summary>
	public int freeSkill = -1;

	/// <summary>The attack types of targetingTypePriority, in order.</summary>
	public List<CharacterAttackType> GetTargetingPriorityList()
	{
		// Returns a new list on each call. For example, " 2, x,5" gives attack types 2 and 5:
		// parts are trimmed, non-numbers are skipped, and empty text gives an empty list. Numbers
		// are cast without checking that the attack type is defined.
		List<CharacterAttackType> list = new List<CharacterAttackType>();
		if (string.IsNullOrEmpty(targetingTypePriority))
			return list;
		foreach (string part in targetingTypePriority.Split(','))
		{
			int value;
			if (int.TryParse(part.Trim(), out value))
				list.Add((CharacterAttackType)value);
		}
		return list;
	}
}
