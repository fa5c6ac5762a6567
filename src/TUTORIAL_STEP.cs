/// <summary>
/// The tutorials, and a few of their steps. A tutorial's number is the hundreds of its step
/// numbers (ConstTutorialStep: 6xx dungeon, 7xx enchant, 13xx friends ... 42xx main quest; see
/// CommonUtil.GetTutorialIndex and GetTutorialStepOfStart); the stage tutorial is made of the move,
/// attack, skill and tag parts 1 to 4 and counts as STAGE. The members that name a single step
/// (STAGE_REWARD_1, FRIEND_TUTORIAL_*, EQUIP_TUTORIAL_SHOW_CHARACTER, the in-game stage steps)
/// hold that step's number.
/// </summary>
public enum TUTORIAL_STEP
{
	NONE = 0,
	MOVE = 1,
	ATTACK = 2,
	SKILL = 3,
	TAG = 4,
	STAGE = 5,
	DUNGEON = 6,
	ENCHANT = 7,
	COMPOSE = 8,
	EQUIP = 9,
	EQUIP_TUTORIAL_START = EQUIP,
	INGAMETAG = 10,
	MAKEFRIEND = 13,
	TEAMADD = 15,
	SKILLCHANGE = 16,
	ARENA = 17,
	RETURNUSER = 18,
	SOULSTONE = 22,
	EVOLVE = 27,
	MESSAGE = 28,
	PVPNORMALGRADE = 31,
	NEWROOKIEPVP = 32,
	STAGE_REWARD = 35,
	BEYOND_CHARACTER = 36,
	EQUIP_EVOLVE = 37,
	BREAK_LIMIT_CHAR = 38,
	ENCHANT_CHARACTER_BEYOND = 39,
	BEYOND_EQUIPMENT = 40,
	BEYONDDECOMPOSE = 41,
	MAIN_QUEST = 42,
	BREAKLIMIT = 43,
	BREAKLIMIT_BEYOND = 44,
	GUILD_MONSTER_EAT = 45,

	// single steps of the stage tutorial, played in the stage
	SUMMON = 501,
	EFF_5sec_relive = 502,
	STAGE_AUTO = 503,
	STAGE_AUTO_UI = 504,
	STAGE_SUMMON = 505,
	STAGE_SKILL = 506,

	// single steps of other tutorials
	EQUIP_TUTORIAL_SHOW_CHARACTER = 901,
	FRIEND_TUTORIAL_FIND_MYFRIEND_DESC = 1302,
	FRIEND_TUTORIAL_FIND_REQ_ACCEPT_Z_DESC = 1303,
	FRIEND_TUTORIAL_FIND_INVITE_Z_DESC = 1306,
	FRIEND_TUTORIAL_FIND_FRIEND_Z_CLICK = 1310,
	STAGE_REWARD_1 = 3501,
	STAGE_ENTER_1 = 3502,
	STAGE_REWARD_3 = 3503,
	STAGE_REWARD_6 = 3506,
}
