/// <summary>The cool-down of one skill or passive: remainTime counts down to zero, when the skill is ready again.</summary>
public class SkillTimeData : PassiveSkillData.PassiveTimeData
{
	public int skillIndex;
	public float remainTime;
	/// <summary>The part of remainTime that waits for the skill's buffs to start.</summary>
	public float delayTime;
	/// <summary>Set while the passive is switched off; cleared when remainTime runs out.</summary>
	public bool passiveOff;
}
