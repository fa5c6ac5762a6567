/// <summary>
/// Skill data kinds, numbered 0 to 6 in declaration order.
/// </summary>
public enum CHAR_SKILL_DATA_TYPE
{
	BASE,
	TRANS,
	EXCLUSIVE,
	EXCLUSIVE_TRANS,
	SKILL_UNLOCK,
	LEADER_SKILL_UNLOCK_44,
	LEADER_SKILL_UNLOCK_50
}
