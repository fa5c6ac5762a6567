/*
 * Declares the shared enumerations that the game passes around as codes: AI phases and
 * instructions, buff kinds, battlefield modes and states, billing steps, chance land states and
 * name-change errors. Most count up from zero in order. Several pin explicit values instead, such
 * as negative NONE markers, gaps, starting at 1, or a 3006 offset, and some members are aliases
 * that share another member's number. The two [Flags] enums pack grade choices into bits, with
 * each *_MAX member equal to the OR of its group. Two static classes expose const aliases of
 * members of other enums.
 */
using System;

public enum ACC_ATTENDANCE_TYPE
{
	Normal,
	Newbie,
	Comeback,
	/// <summary>
	/// None is pinned at 99 rather than 0, so a default or zeroed ACC_ATTENDANCE_TYPE reads as
	/// Normal (0), not None; Newbie and Comeback are 1 and 2.
	/// </summary>
	None = 99
}

public enum AI_COMPARE_FUNC
{
	None,
	Less,
	Greater,
	GreaterOrEqual,
	LessOrEqaul,
	Equal,
	RangeForTime
}

public enum AI_INSTRUCTION
{
	ChaseAttack,
	Attack,
	Wait,
	Chase,
	PlayAnimation,
	Warp,
	MoveToRelative,
	MoveToPotalPoint,
	CollisionOn,
	CollisionOff,
	EnforceTageting,
	ChangeModel,
	TestEscape,
	CleanBuff,
	PlayerTargetOff
}

public enum AI_PHASECONDITION
{
	None,
	HP,
	Distance,
	HasBuff,
	HPandDistance,
	HPandBuff,
	Time,
	CycleTime,
	Distance_SufficientCon,
	Distance_LeastOne,
	RunOnce
}

public enum ALIGN_TEXT
{
	eAT_LEFT,
	eAT_CENTER,
	eAT_RIGHT
}

public enum ATTACK_POWER_TYPE
{
	/// <summary>
	/// NONE = -1 shifts the rest so that CHARACTER is 0, EQUIPMENT 1, SOULSTONE 2 and PET 3; a
	/// zeroed field therefore means CHARACTER, and NONE must be set explicitly.
	/// </summary>
	NONE = -1,
	CHARACTER,
	EQUIPMENT,
	SOULSTONE,
	PET
}

/// <summary>
/// Grade-5 choices use the low nibble and grade-6 choices the next nibble, so one value can hold
/// both; for example, 0x21 is GRADE_5_3 | GRADE_6_5.
/// </summary>
[Flags]
public enum AUTO_ENCHANT_MAT_OPTION
{
	NONE = 0,
	GRADE_5_3 = 0x1,
	GRADE_5_4 = 0x2,
	/// <summary>
	/// GRADE_5_MAX equals GRADE_5_3 | GRADE_5_4, so HasFlag(GRADE_5_MAX) is true only when both
	/// bits are set, and a value of exactly 0x3 prints as GRADE_5_MAX rather than as the two
	/// separate names.
	/// </summary>
	GRADE_5_MAX = 0x3,
	GRADE_6_4 = 0x10,
	GRADE_6_5 = 0x20,
	/// <summary>
	/// Likewise 0x30 is 0x10 | 0x20; masking with GRADE_6_MAX isolates the grade-6 bits, so 0x21
	/// &amp; 0x30 gives 0x20, which is GRADE_6_5.
	/// </summary>
	GRADE_6_MAX = 0x30
}

[Flags]
public enum AUTO_ENCHANT_TARGET_OPTION
{
	NONE = 0,
	GRADE_5 = 0x1,
	GRADE_6 = 0x2,
	/// <summary>
	/// GRADE_MAX is GRADE_5 | GRADE_6 (1 | 2), the value with both target grades selected.
	/// </summary>
	GRADE_MAX = 0x3
}

public enum AUTO_REPLAY_LIFE_TYPE
{
	NONE = -1,
	KEY,
	/// <summary>The normal stages' life: the key (another name of KEY).</summary>
	NORMAL = KEY,
	/// <summary>
	/// Numbering continues from the alias above: NORMAL is 0, so CRACKSTONE is 1, DAILY 2, BOSSRAID
	/// 3, UNDERTEMPLE 4 and AWRAID 5.
	/// </summary>
	CRACKSTONE,
	DAILY,
	BOSSRAID,
	UNDERTEMPLE,
	AWRAID
}

public enum AtkType
{
	Default,
	/// <summary>The name SkillManager gives Default: a hit with no type set.</summary>
	None = Default,
	/// <summary>
	/// Counting resumes after the alias at 0, so Melee is 1, Range 2 and Magic 3.
	/// </summary>
	Melee,
	Range,
	Magic
}

public enum BATTLEFIELD_MODE
{
	NONE,
	MODE_RANKING,
	MODE_FRIENDLY,
	MODE_TEST
}

public enum BATTLEFIELD_REWARD_TYPE
{
	TYPE_NONE,
	TYPE_SEASON,
	TYPE_RANKING,
	TYPE_FRIENDLY
}

public enum BATTLEFIELD_STATE_TYPE
{
	TYPE_READY,
	TYPE_MATCHING,
	TYPE_BATTLE,
	TYPE_CALCULATE,
	TYPE_RESULT,
	TYPE_WAIT,
	TYPE_WAIT_SEASON,
	TYPE_CALCULATE_SEASON
}

public enum BATTLE_FILED_INVITE_SLOT_TYPE
{
	/// <summary>
	/// Numbering starts at 1, so 0, the default of a fresh field, names no slot type.
	/// </summary>
	TYPE_RECOMMEND = 1,
	TYPE_APPLY,
	TYPE_INVITE
}

public enum BF_SELECT_TILE_MODE
{
	NONE,
	MAGIC_BOOK,
	COMMAND
}

public enum BILLING_STATUS
{
	NONE,
	START_BILLING,
	PURCHASE,
	VERIFY,
	CONSUME
}

public enum BUYER_TYPE_INDEX
{
	NONE,
	NEWVIE,
	DORMANT,
	/// <summary>
	/// SPOTDISPLAYTARGET stands apart at 1000, while NEWVIE and DORMANT stay 1 and 2.
	/// </summary>
	SPOTDISPLAYTARGET = 1000
}

public enum BUY_CASH_TYPE
{
	None,
	Normal,
	FirstBuy,
	MonthlyBuy
}

/// <summary>
/// Declared internal, so unlike its neighbours it cannot appear in public member signatures.
/// </summary>
internal enum BalanceStageBaseType
{
	Stage,
	Tower,
	Daily,
	Undertemple,
	Event,
	Raid
}

public enum BalanceStageType
{
	Commons,
	Event,
	Raid
}

public enum BalanceThemeType
{
	Theme,
	Proof,
	Pvp,
	Guildpvp
}

public enum BossAttackType
{
	Normal,
	Ground,
	Object,
	Recall,
	Wide,
	Control,
	Phase,
	Projectile,
	LinePathProjectile
}

public enum BreakLimitMobID
{
	/// <summary>
	/// IDs run DEFENCE 3006, SUPPORT 3007, ATTACK 3008, COMPLEX 3009 and ALL 3010.
	/// </summary>
	DEFENCE = 3006,
	SUPPORT,
	ATTACK,
	COMPLEX,
	ALL,
	/// <summary>
	/// MIN and MAX repeat the first and last IDs, so the inclusive check MIN &lt;= id &lt;= MAX
	/// accepts exactly these five. Because two names share 3006 and two share 3010, Enum.GetName or
	/// ToString on those values may return either name.
	/// </summary>
	MIN = 3006,
	MAX = 3010
}

public enum BuffCancelConditon
{
	None,
	Strike,
	Hit,
	Dodge,
	OnDead
}

/// <summary>Another name of BuffCancelConditon that BuffManager uses.</summary>
public static class CancelCondition
{
	/// <summary>
	/// As a const of the enum type, it can stand in case labels and default parameter values just
	/// like BuffCancelConditon.None, but no variable can be declared with CancelCondition as its
	/// type.
	/// </summary>
	public const BuffCancelConditon None = BuffCancelConditon.None;
}

public enum BuffTarget
{
	eBT_NONE,
	eBT_SELF,
	eBT_OTHER
}

public enum BuffTargetCodition
{
	None,
	Enemy,
	Ally,
	All,
	EnemyExcludeCaster,
	AllyExcludeCaster,
	AllExcludeCaster
}

public enum BuffType
{
	/// <summary>
	/// DeBuff and Buff sit below None as negative values, so concrete buff kinds start at 1 and a
	/// test such as type &gt; None excludes these two.
	/// </summary>
	DeBuff = -2,
	Buff = -1,
	None = 0,
	/// <summary>
	/// NONE shares 0 with None, so the two compare equal and ToString on 0 may yield either name.
	/// </summary>
	NONE = None,
	/// <summary>
	/// From here on every member carries an explicit number, so inserting or reordering lines does
	/// not renumber existing members.
	/// </summary>
	Stun = 1,
	Fright = 2,
	Debuff_All = 3,
	Debuff_AtkSpeed = 4,
	Debuff_Atk = 5,
	Debuff_Def = 6,
	Buff_AtkSpeed = 7,
	Buff_Atk = 8,
	Buff_Def = 9,
	Bleed = 10,
	Heal = 11,
	Reflection = 12,
	Invincible = 13,
	KnockUp = 14,
	DoubleScore = 15,
	BloodLust = 16,
	Freeze = 17,
	Snare = 18,
	Web = 19,
	Debuff_MoveSpeed = 20,
	Buff_MoveSpeed = 21,
	Burn = 22,
	Poison = 23,
	Holic = 24,
	Dodge = 25,
	Blind = 26,
	Cleanse = 27,
	Cancel = 28,
	SuperArmor = 29,
	Vampire = 30,
	Boss_ProjReduceDamage = 31,
	Boss_Fury = 32,
	Buff_Speed = 33,
	Debuff_Speed = 34,
	Silence = 35,
	Buff_Critical = 36,
	Passive_Reflection = 37,
	Shield = 38,
	Barrier = 39,
	Polymorph = 40,
	MeleeAtkUp = 41,
	MeleeAtkDown = 42,
	MeleeDefUp = 43,
	MeleeDefDown = 44,
	RangeAtkUp = 45,
	RangeAtkDown = 46,
	RangeDefUp = 47,
	RangeDefDown = 48,
	MagicAtkUp = 49,
	MagicAtkDown = 50,
	MagicDefUp = 51,
	MagicDefDown = 52,
	Buff_All = 53,
	Berserk = 54,
	ScaleUp = 55,
	ScaleDown = 56,
	Shock = 57,
	CoolTimeDown = 58,
	CoolTimeUp = 59,
	Immune = 60,
	RandomBuff = 61,
	RandomDebuff = 62,
	Taunt = 63,
	CoolTimeReduce = 64,
	Summon = 65,
	Congratu = 66,
	Thank = 67,
	Love = 68,
	Suicide = 69,
	Heal2 = 70,
	Fade = 71,
	Curse = 72,
	RangeReduce = 73,
	SkillLock = 74,
	Immortal = 75,
	AggroOff = 76,
	Immune2 = 77,
	Awake = 78,
	BleedSelf = 79,
	BurnSelf = 80,
	PoisonSelf = 81,
	ShockSelf = 82,
	Penetration = 83,
	Cleanse_Legendary = 84,
	DamageReduce_WeightByLvGap = 85,
	Petrification = 86,
	PetrificationSelf = 87,
	Raid_Silence = 88,
	NoMiss = 89,
	Continue_Cancel = 90,
	Burn_DefDown = 91,
	Shadow = 92,
	Weaken1 = 93,
	Weaken2 = 94,
	Blessing1 = 95,
	Blessing2 = 96,
	NoDamage_Reflection = 97,
	Cancel2 = 98,
	Berserk_Legendary = 99,
	DamageReduce = 100,
	Transform_Ready = 101,
	Transform_State = 102,
	Protection = 103,
	Protection_Sub = 104,
	Heal_Cleanse = 105,
	Heal2_Cleanse = 106,
	Ignore_ByDamageType = 107,
	PetrificationHealSelf = 108,
	Buff_BeyondCritical = 109,
	AggroUp = 110,
	Blind2 = 111,
	RangeExpand = 112,
	LinkDamage = 113,
	LinkDamage_Sub = 114,
	Invincible_TeamChange = 115,
	Ignore_HitterPenetration = 116,
	Invincible_Stun = 117,
	Invincible_Ani = 118,
	Shield2 = 119,
	ExtraDamage = 120,
	KnockBackSelf = 121,
	RandomBuff_EachType = 122,
	EquipPassiveLock = 123,
	HealRateDown = 124,
	Revival = 125,
	Resist = 126,
	Buff_Atk_L = 127,
	Ignore_ByDamageType_L = 128,
	Dodge_Legendary = 129,
	Buff_Atk_Legendary = 130,
	Tenacity_RateUp = 131,
	Shadow2 = 132,
	MultiHit_DamageDownRate = 133,
	TargetLock = 134,
	Cancel3 = 135,
	Buff_Def_L = 136,
	AtkUP_DefDown = 137,
	Debuff_Atk_L = 138,
	Stun2 = 139,
	NoMiss_L = 140,
	Cleanse_Ani = 141,
	DamageReduce_L = 142,
	AttackToSelectedTarget = 143,
	Ignore_Invincible = 144,
	Invincible_Sys = 145,
	Invincible_Box = 146,
	SkillLock_Heal = 147,
	Check_Over_HP = 148,
	Shadow3 = 149,
	All_Down = 150,
	Freeze2 = 151,
	Shock2 = 152,
	Burn2 = 153,
	Ignore_HP_Rate_Damage = 154,
	Confusion = 155,
	Rust = 156,
	Wisdom = 157,
	DamageReflection = 158,
	SkillLock_Leader = 159,
	HP_Rate_Damage_Down = 160,
	Dodge100 = 161,
	Buff_Damage = 162,
	DeBuff_Damage = 163,
	DamageReduce_Type = 164,
	ResistCleanse = 165,
	Absol_Defense = 166,
	Absol_Immortal = 167,
	Debuff_Protection = 168,
	UnableToRevival = 169,
	Brand = 170,
	Amuse = 171,
	Trance = 172,
	Melee_Invincible = 173,
	All_Panic = 174,
	Invincible_weakpoint = 175,
	Ratedown_Limit = 176,
	Charm = 177,
	UnableToTransforml = 178,
	Fire_Condition = 179,
	HP_Rate_buff = 180,
	Check_Down_Hp = 181,
	Sleep = 182,
	RangeReduce2 = 183,
	Dragon_Armor = 184,
	Dragon_Fury = 185,
	Despair = 186,
	IGnore_Buffaction = 187,
	Impregnable = 188,
	Fortress = 189,
	Melancholy = 190,
	Ironwall = 191,
	Limit_Damage = 192,
	Anti_Heal = 193,
	Debuff_Critical = 194,
	Change_Delay = 195,
	Debuff_MaxHp = 196,
	Buff_MaxHp = 197,
	HP_Rate_Poison = 198,
	Attacktype_Damage_Reduce = 199,
	Grace = 200,
	SkillLock_Passive = 201,
	Heal3 = 202,
	Horror = 203,
	Debuff_Dodge = 204,
	Protection_Mantra = 205,
	Pollution = 206,
	Cancel_Transfrom = 207,
	Weakness = 208,
	Ignore_Invincible_Ani = 209,
	Seriesatk = 210,
	HolySpirit = 211,
	DamageReduce_Type2 = 212,
	SuperBarrier = 213,
	CoolTimeUp2 = 214,
	GoodLuck = 215,
	DamageReduce_Skill = 216,
	Buff_Critical_L = 217,
	Buff_All_L = 218,
	Immune_LeaderSkillLock = 219,
	TagCoolTimeReduce = 220,
	Heal_L = 221,
	ALL_Immune = 222,
	Buff_Damage_L = 223,
	Critical_Rate_0_L = 224,
	Venom = 225,
	Target_Add_Damage = 226,
	Target_Add_Damage2 = 227,
	DisinFection = 228,
	Cleanliness = 229,
	/// <summary>
	/// These groups repeat a base kind with _P, _Pet, _E and _Ani suffixes under separate numbers;
	/// each is a distinct value, so code that matches Buff_Atk (8) does not match Buff_Atk_P (234).
	/// </summary>
	Buff_AtkSpeed_P = 230,
	Buff_AtkSpeed_Pet = 231,
	Buff_AtkSpeed_E = 232,
	Buff_AtkSpeed_Ani = 233,
	Buff_Atk_P = 234,
	Buff_Atk_Pet = 235,
	Buff_Atk_E = 236,
	Buff_Atk_Ani = 237,
	Buff_Def_P = 238,
	Buff_Def_Pet = 239,
	Buff_Def_E = 240,
	Buff_Def_Ani = 241,
	Buff_MoveSpeed_P = 242,
	Buff_MoveSpeed_Pet = 243,
	Buff_MoveSpeed_E = 244,
	Buff_MoveSpeed_Ani = 245,
	Cleanse_P = 246,
	Cleanse_Pet = 247,
	Cleanse_E = 248,
	SuperArmor_P = 249,
	SuperArmor_Pet = 250,
	SuperArmor_E = 251,
	SuperArmor_Ani = 252,
	Buff_Speed_P = 253,
	Buff_Speed_Pet = 254,
	Buff_Speed_E = 255,
	Buff_Speed_Ani = 256,
	Buff_All_P = 257,
	Buff_All_Pet = 258,
	Buff_All_E = 259,
	Buff_All_Ani = 260,
	Berserk_P = 261,
	Berserk_Pet = 262,
	Berserk_E = 263,
	Berserk_Ani = 264,
	Immune_P = 265,
	Immune_Pet = 266,
	Immune_E = 267,
	Immune_Ani = 268,
	Penetration_P = 269,
	Penetration_Pet = 270,
	Penetration_E = 271,
	Penetration_Ani = 272,
	DamageReduce_P = 273,
	DamageReduce_Pet = 274,
	DamageReduce_E = 275,
	DamageReduce_Ani = 276,
	WhiteHeat = 277,
	DryHeat = 278,
	Explosive_Fire = 279,
	Super_Cleanse = 280,
	Taunt_Def = 281,
	Die_Transform = 282,
	Absorb = 283,
	Blueflame = 284,
	Anger = 285,
	SpeedRatedown_Limit = 286,
	Bless = 287,
	Cure = 288,
	Mystery = 289,
	SlowDown = 290,
	Imprison = 291,
	illusion = 292,
	savetime = 293,
	pause = 294,
	fancy = 295,
	Snare2 = 296,
	switchon = 297,
	evasion = 298,
	knockdown = 299,
	thunderbolt = 300,
	durability = 301,
	salvation = 302,
	retribution = 303,
	Ignore_Invincible_Ani_P = 304,
	Ignore_Invincible_Ani_pet = 305,
	Ignore_Invincible_Ani_E = 306,
	retribution_stun = 307,
	Buff_Critical_P = 308,
	Buff_Critical_Pet = 309,
	Buff_Critical_E = 310,
	Buff_Critical_Ani = 311,
	DamageReduce_WeaknessCri = 312,
	Immune_Retribution = 313
}

public enum CAMERA_MOVE_TYPE
{
	NONE,
	CLEAR
}

public enum CAMERA_ROUTINE_TYPE
{
	FIXED_CAMERA_DIRECTION,
	LOOK_AT_TARGET_BACKWORD,
	FOLLOW_MULTI_TARGET,
	DYNAMIC_CAMEARA
}

public enum CHANCELAND_BUFF
{
	ATK,
	DEF,
	HP
}

public enum CHANCELAND_KIND_OF_BATTLE
{
	/// <summary>
	/// Values start at 1, so 0 is unnamed.
	/// </summary>
	DUNGEON = 1,
	UNDERTEMPLE = 2,
	BOSS = 3
}

public enum CHANCELAND_KIND_OF_STAGE
{
	START,
	BATTLE,
	REWARD,
	WARF,
	ARRIVE,
	BEAD,
	WAIT,
	/// <summary>
	/// WARP is an alias of WARF, and both are 3; being last, it shifts no other member.
	/// </summary>
	WARP = WARF
}

public enum CHANCELAND_LOBBY_STATE
{
	/// <summary>
	/// NONE = -1 makes LOBBY 0, so a default value reads as LOBBY.
	/// </summary>
	NONE = -1,
	LOBBY,
	MAP
}

public enum CHANCELAND_MARBLE_USE
{
	/// <summary>
	/// REVIVAL is 1, RECOVER 2 and BLESS 3, which leaves 0 unnamed.
	/// </summary>
	REVIVAL = 1,
	RECOVER,
	BLESS
}

/// <summary>Another name of CHANCELAND_STAGE_STATUS that the chance land map uses.</summary>
public static class CHANCELAND_STAEGE_STATUS
{
	/// <summary>
	/// COMPLETE has value 1, the same as CHANCELAND_STAGE_STATUS.COMPLETE, and can be used wherever
	/// a compile-time constant is required.
	/// </summary>
	public const CHANCELAND_STAGE_STATUS COMPLETE = CHANCELAND_STAGE_STATUS.COMPLETE;
}

public enum CHANCELAND_STAGE_STATUS
{
	NONE,
	COMPLETE,
	REWARD,
	FINISH
}

public enum CHANGE_DECK_ERROR
{
	NONE,
	/// <summary>
	/// The explicit jumps leave 1 to 5 and 10 unnamed: ERROR_ALREADY is 6, ERROR_UNAVAILABLE_CHAR
	/// 7, ERROR_EMPTY_CHAR 8, ERROR_LENGTH 9 and ERROR_KOREAN_CHAR 11. Any other int still casts to
	/// the enum without error but matches no name.
	/// </summary>
	ERROR_ALREADY = 6,
	ERROR_UNAVAILABLE_CHAR,
	ERROR_EMPTY_CHAR,
	ERROR_LENGTH,
	ERROR_KOREAN_CHAR = 11
}

public enum CHANGE_NICK_ERROR
{
	NONE,
	/// <summary>
	/// Member for member, the numbers match CHANGE_DECK_ERROR, so casting one to the other through
	/// int keeps the name; for example, 9 is ERROR_LENGTH in both.
	/// </summary>
	ERROR_ALREADY = 6,
	ERROR_UNAVAILABLE_CHAR,
	ERROR_EMPTY_CHAR,
	ERROR_LENGTH,
	ERROR_KOREAN_CHAR = 11
}

public enum CHARACTER_BAN_CONDITION
{
	NONE,
	ATK_TYPE,
	SEX,
	CHAR_GRADE,
	CHAR_GROUP,
	/// <summary>
	/// MAX is 5, one past the last condition, so a loop from NONE + 1 to below MAX visits ATK_TYPE
	/// through CHAR_GROUP.
	/// </summary>
	MAX
}
