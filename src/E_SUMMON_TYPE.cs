/// <summary>
/// The kinds of summons, as their tickets name them (REWARD_TYPE.SUMMON_CHARACTER, SUMMON_EQUIPMENT,
/// SUMMON_EXCLUSIVE_ITEM); MAX counts them, e.g. for tables with a row per kind.
/// </summary>
public enum E_SUMMON_TYPE
{
	CHARACTER = 0,
	EQUIPMENT,
	EXCLUSIVE_ITEM,
	MAX
}
