using UnityEngine;
using System;

[Serializable]
public class AIData
{
	public ExtraData _extraData = new ExtraData();
	public FreeMoveTarget _freeMoveTarget = new FreeMoveTarget();
	public DelaySkillData _delaySkillData = new DelaySkillData();
	public PassivePropertyData _passivePropertyData = new PassivePropertyData();
	/// <summary>
	/// Read once in AI.Start. BONUS_CHARACTERDATA takes the character's score, NO_BONUS gives zero,
	/// and any other value becomes the bonus score itself.
	/// </summary>
	public int bonus = 1;
	public int enableClickTouch = (int)ClickTouchState.Dim;
	public int enableHitting = 1; // True
	public int enableSummonning = 1; // True
	public int hitAbility = 1;
	public bool enableCircleLocking = false;
	public bool enableFixedTargetIndex = false;
	public float normalAttackDelay = 1.25f;
	public int hitPreDelayState = (int)CHARACTER_STATE.HIT;
	public int summonState = (int)CHARACTER_STATE.SUMMON;
	public int emergencyEscapeState = (int)CHARACTER_STATE.EMERGENCYESCAPE;
	public float summonDuration = 0f;
	public float emergencyEscapeDuration = 0f;
	public TargetingType staticTargetingType = TargetingType.None;
}
