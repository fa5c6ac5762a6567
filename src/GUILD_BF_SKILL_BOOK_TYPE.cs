/// <summary>
/// Skill book kinds: attack, defence and utility, with NONE at 0 and MAX at 4.
/// </summary>
public enum GUILD_BF_SKILL_BOOK_TYPE
{
	NONE,
	ATK,
	DEF,
	UTIL,
	MAX
}
