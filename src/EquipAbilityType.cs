/// <summary>
/// Equipment ability kinds, with NONE at 0 and the aliases None, none and INVALID sharing that
/// value, so ATK follows as 1 and the later abilities count up from there. The five static classes
/// after the enum each expose one constant equal to EquipAbilityType.NONE, so code written against
/// those class names still reads and compares the same zero value.
/// </summary>
public enum EquipAbilityType
{
	NONE,
	// Other names of NONE (no ability) that the equipment code uses.
	None = NONE,
	none = NONE,
	INVALID = NONE,
	ATK,
	DEF,
	ATKSPEED,
	CRI,
	HP,
	CRIDAMAGE,
	PASSIVE,
	DODGE,
	TENACITY,
	PENETRATION,
	ATK_RATE,
	DEF_RATE,
	MOVESPEED,
	ALL,
	HP_RATE,
	BEYOND_CRI_SPECIAL,
	BEYOND_CRIDAMAGE_SPECIAL,
	HEALSKILL_ADD_RATE_SPECIAL,
	HEALSKILL_REDUCE_COOLTIME_SPECIAL,
	HEALSKILL_REDUCE_COOLTIME_RATE_SPECIAL,
	ATK_RATE_SPECIAL,
	ATKSPEED_SPECIAL,
	TAG_REDUCE_COOLTIME,
	DROPBOX_BUFF_INCREASE_TIME,
	BEYOND_DAMAGE_REDUTION,
	DAMAGE_REDUCE,
	BEYOND_CRI,
	BEYOND_CRIDAMAGE,
	IGNORE_HITTER_PENETRATION,
	CRIDAMAGE__REDUCE,
	BEYOND_CRIDAMAGE_REDUCE,
	DAMAGE_RATE_BY_MAX_HP_REDUCE,
	IGNORE_HIT_TYPE,
	WEAKNESS_CRITICAL_HIT,
	WEAKNESS_CRIDAMAGE_REDUCE,
	WEAKNESS_CRIDAMAGE
}

// Other names of EquipAbilityType.NONE (no ability) that the equipment and soul stone screens use.
public static class AbilityType
{
	public const EquipAbilityType NONE = EquipAbilityType.NONE;
}

public static class ACTION_TYPE
{
	public const EquipAbilityType NONE = EquipAbilityType.NONE;
}

public static class ENUM_ABILITY_DATA_TYPE
{
	public const EquipAbilityType NONE = EquipAbilityType.NONE;
}

public static class SetEffectType
{
	public const EquipAbilityType INVALID = EquipAbilityType.NONE;
}

public static class SOUL_STONE_SPECIAL_OPTION
{
	public const EquipAbilityType NONE = EquipAbilityType.NONE;
}
