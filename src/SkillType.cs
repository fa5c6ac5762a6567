/// <summary>Whether a skill entry is an active skill or a passive.</summary>
public enum SkillType
{
	Skill = 0,
	Passive,
}
