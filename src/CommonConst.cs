// Files outside namespace Monster name this class without the namespace.
global using CommonConst = Monster.CommonConst;
using UnityEngine;

namespace Monster
{
	/// <summary>
	/// Fixed numbers, keys and colours the game shares. Stage indexes follow the layout the stage code
	/// uses (world code * 10000 + difficulty * 100 + stage number, see CommonUtil.GetFirstStageInRegion).
	/// Where neither the code nor its comments give a value, the value is a plain one that fits its use
	/// (marked "chosen").
	/// A few members are not constants but switches the screens flip while the game runs.
	/// </summary>
	public class CommonConst
	{
		#region invalid ids
		public const int InvalidCharacterId = 0;
		public const long InvalidCSNId = -1;
		public const int InvalidFindIndex = -1;
		public const int InvalidStageId = -1;
		/// <summary>No tile (tile indexes travel as bytes, so the top byte value).</summary>
		public const int InvalidTileIndex = 255;
		public const int INVALID_EQUIP_ENCHANT_ID = -1;
		/// <summary>csn of the borrowed friend character and of the costume preview character (negative: never a real csn).</summary>
		public const long FriendCsn = -100;
		public const long CostumePreviewCsn = -200;
		/// <summary>Tutorial characters get csn OFFSET, OFFSET-1 ... (chosen: negative, apart from real csns).</summary>
		public const int ENCHANT_TUTORIAL_CSN_OFFSET = -1000;
		#endregion

		#region stage indexes
		public const int NumOfTheme = 5;
		public const int NumOfStagePerTheme = 10;	// chosen
		public const int NumOfStagePerWorld = 6;
		public const int NumOfStagePerWorldThemeDefault = 6;
		public const int NumOfStagePerWorldThemeSwamp = 6;
		public const int NumOfStagePerWorldThemeFortress = 6;
		public const int NumOfStagePerWorldThemeLava = 6;
		public const int NumOfStagePerWorldThemeMineral = 6;
		public const int NumOfStagePerDespair = 6;
		public const int NumOfStagePerHeaven = 6;
		public const int NumOfStagePerOrient = 6;
		public const int NumOfStagePerChaos = 6;
		/// <summary>Also the count of the event region (90141..90145).</summary>
		public const int NumOfStagePerCrack = 5;

		public const int DESPAIR_WORLD_STAGE_BASE_INDEX = 910101;
		public const int HEAVEN_WORLD_STAGE_BASE_INDEX = 1010101;
		public const int ORIENT_WORLD_STAGE_BASE_INDEX = 1110101;
		public const int BORDERLINE_WORLD_STAGE_BASE_INDEX = 1210101;
		public const int CHAOS_WORLD_STAGE_BASE_INDEX = 1410101;
		public const int CRACK_WORLD_STAGE_BASE_INDEX = 210101;
		public const int CRACK_FIRST_WORLD_STAGE_END_INDEX = 210105;
		public const int CRACK_SECOND_WORLD_STAGE_END_INDEX = 210205;
		public const int EVENT_WORLD_STAGE_BASE_INDEX = 90141;

		/// <summary>Last theme open at each frontier difficulty.</summary>
		public const int EnabledBasicTheme = 5;
		public const int EnabledDifficultTheme = 5;
		public const int EnabledVeryDifficultTheme = 5;
		/// <summary>Last open stage of each world (the last stage of its last region).</summary>
		public const int EnabledDespairStageIndex = 910306;
		public const int EnabledHeavenStageIndex = 1010306;
		public const int EnabledOrientStageIndex = 1110606;
		public const int EnabledBorderlineStageIndex = 1210101;
		public const int EnabledChaosStageIndex = 1410306;
		public const int EnabledCrackStageIndex = 210205;
		public const int EnabledEventStageIndex = 90145;

		/// <summary>[0], [1]: boss raids sharing one record; [2]: the awakening raid (AWRaid range).</summary>
		public static readonly int[] BOSSRAID_STAGEINDEX = { 510001, 510002, 510101 };
		#endregion

		#region character levels and grades
		public const int DefaultMaxCharacterLevel = 40;
		public const int MaxEnchantLevel = 10;
		public const int MaxCharacterGrade = 6;
		public const int MaxGradeToEvolve = 5;
		public const int ReselectCharacterGrade = 5;
		public const int PET_INTRO_PLAY_MIN_GRADE = 5;
		public const int SoulStoneEquipGrade = 5;
		public const int SoulStoneRecommendGrade = 5;
		public const int UltimateEnchatEableGrade = 6;
		public const int MaxUltimateEnchantLevel = 20;
		public const int _ENCHANT_NOTICE_MAX_LEVEL = 10;

		public const int BreakLimitLevel = 40;
		public const int BreakLimitEnchantLevel = 10;
		public const int BreakLimitLevelStep = 5;
		public const int BreakLimitMaxLevel = 60;
		public const int BreakLimitBeyondCharacterLevel = 60;
		public const int BreakLimitBeyondEnchantLevel = 15;
		public const int BreakLimitBeyondLevelStep = 5;
		public const int BreakLimitBeyondCharacterMaxLevel = 80;
		public const int BreakLimitImmortalCharacterLevel = 60;
		public const int BreakLimitImmortalEnchantLevel = 15;
		public const int BreakLimitImmortalCharacterMaxLevel = 70;
		public const int BeyondCharacterMaxLevel = 60;
		public const int MaxBeyondEnchantLevel = 20;
		public const int ArousalCharacterMaxLevel = 90;
		public const int OrbLimitMaxLevel_Immortal = 60;

		public const int IMMORTAL_CHARACTER_ENCHANT_UNLOCK = 45;
		public const int IMMORTAL_CHARACTER_LEADERSKILL_UNLOCK = 50;
		public const int IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK = 42;
		public const int IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44 = 44;
		public const int IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50 = 50;

		public const int EvolveMaxLevel = 40;
		public const int EvolveMaxEnchantLevel = 10;
		public const int EvolveTutorialCharacterID = 3003;
		public static readonly int[] EvolveTutorialMaterial = { 3003, 3004 };
		public static readonly int[] EvolveTutorialMaterialCount = { 1, 1 };
		public const int characterTutorialTeamJoin = 3003;

		public const int MIN_AUTO_ENCHANT_MAT_LEVEL = 1;
		public const int MIN_AUTO_ENCHANT_MAT_ENCHANT_LV = 1;
		public const int SKIN_GRADE_DEFAULT = 1;
		#endregion

		#region skills
		public const int NORMAL_SKILL_INDEX = 0;
		public const int LEADER_SKILL_INDEX = 100;
		public const int PASSIVE_SKILL_INDEX = 101;
		public const float CostumePreviewSkillCoolTime = 3f;
		#endregion

		#region equipment, training, soul stones
		public const int MaxEquipmentEnchantLevel = 15;
		public const int MaxEquipmentEnchantLevel_NCSoft = 20;
		public const int MaxBeyondEquipmentEnchantLevel = 20;
		public const int MaxCharacterEquipmentMaxLevel = 60;
		public const int MaxCharacterEquipmentMaxLevel_ADVENTURER = 70;
		public const int MaxCharacterEquipmentMaxLevel_IMMORTAL = 70;
		public const int MaxCharacterRaidEquipmentMaxLevel = 60;
		public const int EquipmentBeyoudImmortalDataIndex = 1;
		public const bool IS_USING_EQUIPMENT_ORIENTAL = true;
		public const int MaxSoulStoneEnchantLevel = 15;
		public const int SoulStoneSlotCount = 3;
		public const int MaxDarkStoneGrade = 6;

		/// <summary>Training equipment tiers (slot levels) and the skill keys they unlock (Key_5, Key_10, Key_15).</summary>
		public const int T_E_LV_1 = 5;
		public const int T_E_LV_2 = 10;
		public const int T_E_LV_3 = 15;
		public const int T_E_SKILL_1 = 5;
		public const int T_E_SKILL_2 = 10;
		public const int T_E_SKILL_3 = 15;
		/// <summary>Effect number of each training equipment level (index level-1).</summary>
		public static readonly int[] trainingequipeffectnum = { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3 };
		/// <summary>Equipment piece chosen on the training equipment screen.</summary>
		public static E_SUB_CATE EQUIPSLOT;
		public static bool IsTrainingEffectStart;

		public const int ENCHANT_POWDER = 900001;
		public const int ENCHANT_LUCKY_CHAM_MAT_ID = 900002;
		public const int EnchantAssistItemID = 900003;
		public const string EnchantAssistItemSpriteName = "icon_enchant_assist";
		public const int UseableEnchantAssistItemLevel = 15;
		/// <summary>Tile materials of the oriental step-up shop.</summary>
		public const int EC_PartronSaintAmulet = 910001;
		public const int EC_PartronSaintJade = 910002;
		public const int EEC_DestructionAmulet = 910003;
		public const int EEC_DestructionJade = 910004;
		public const int EEEC_DimentionalAmulet = 910005;
		public const int EEEC_DimentionalJade = 910006;
		public const int EEEEC_NatureAmulet = 910007;
		public const int EEEEC_NatureJade = 910008;
		#endregion

		#region pets
		public const int PET_MAX_GRADE = 6;
		public const int PET_MAX_ENCHANT_LV = 10;
		public const int PET_SPRITE_MAX_ENCHANT_LV = 15;
		public const int PET_MAX_SOURCECOUNT = 5;
		public const int PET_SPIRIT_MATERIAL_COUNT = 5;
		#endregion

		#region teams, pvp, raids, guild
		public const int MaxTeamCharacterSlot = 4;
		public const int PVPMinNumber = 3;
		public const int PVPBanCharacterCount = 3;
		public const int PVPBanCharacterDefaultVoteCount = 1;
		/// <summary>Seconds of a pvp match; 0 means the 180 s default.</summary>
		public static float _pvpTimeout = 0f;
		public const long OCCUPY_MAX_HIT_DAMAGE = 100000000;
		public const long RAID_MAX_HIT_DAMAGE = 100000000;
		/// <summary>Damage per guild raid score point.</summary>
		public const double guildRaidScoreRate = 1000;
		public const int MaxGuildLevel = 10;
		public const int GUILD_BATTLE_FIELD_MAX_BEHAVIOR = 10;
		public const int GUILD_BATTLE_BEHAVIOR_BY_PER_SLOT = 2;
		public const float GUILD_OCCUPY_MAX_TIME = 180f;
		public const int MAGICBOOK_TILE_DAMAGE = 1;
		public const int MAGICBOOK_INVINCIBLE = 2;
		public const int CHAT_BLOCK_LIST_MAX_COUNT = 50;
		#endregion

		#region shop and rewards
		public const int RandomItemPrice = 100;
		/// <summary>Price of each one-shot item, indexed by its ONESHOT_ITEM_TYPE value.</summary>
		public static readonly int[] OneshotItemPrices = { 0, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
		public static readonly int[] StepUpRewardCount = { 3, 6, 10 };
		/// <summary>Grow packages: {shop sn, quest id (questList.txt)}, with one banner each.</summary>
		public static readonly int[,] SHOP_GROW_PACKAGE = { { 1001, 20 }, { 1002, 40 } };
		public static readonly string[] SHOP_GROW_PACKAGE_BG = { "", "" };
		public static readonly int[] dailyRewardIdArr = { 1, 2, 3, 4 };
		public const int OneYearAccLoginMissionRewardDay = 365;
		public const int FUSION_PICKUP_COUNT = 5;
		public const int IAP_VERIFY_SUCCESS = 0;
		public const int IAP_VERIFY_SUCCESSED = 1;
		public const int IAP_VERIFY_ERROR = 2;
		public const int IAP_VERIFY_ERROR_RECEIPT = 3;
		public const int IAP_VERIFY_ERROR_OTHER = 4;
		public const int IAP_VERIFY_ERROR_ALEADY_CONSUME = 5;
		#endregion

		#region chance land
		public const int CHANCELAND_MIN_SETTING_CHARACTER = 1;
		public const int CHANCELAND_REGISTABLE_CHARACTER = 5;
		public const int CHANCELAND_REGISTABLE_PET = 5;
		public static bool IsParticipant_Char;
		public static bool IsParticipant_Pet;
		#endregion

		#region PlayerPrefs keys
		public const string CHANCELAND_CHOOSE_POPUP = "CHANCELAND_CHOOSE_POPUP";
		public const string DAILY_BUY_PRODUCT_DATE_KEY = "DAILY_BUY_PRODUCT_DATE_";
		public const string PACKAGE_BUY_DATE_KEY = "PACKAGE_BUY_DATE";
		public const string FEATHER_PACKAGE_BUY_DATE_KEY = "FEATHER_PACKAGE_BUY_DATE";
		public const string SHOP_BUY_MISSION_DATE_KEY = "SHOP_BUY_MISSION_DATE";
		public const string MONTHLY_ADVBOOST_DATE_KEY = "MONTHLY_ADVBOOST_DATE";
		public const string MILEAGE_POPUP_OPENABLE_KEY = "MILEAGE_POPUP_OPENABLE";
		public const string GROWING_HELP_POPUP = "GROWING_HELP_POPUP";
		public const string NEWICON_COSTUME_KEY = "NEWICON_COSTUME";
		public const string NEWICON_NEWS_KEY = "NEWICON_NEWS_";
		public const string ORDEAL_PRE_CLEAR_ROUND = "ORDEAL_PRE_CLEAR_ROUND";
		public const string PRAN_MISSION_TOOLTIP_DELAY_TIME = "PRAN_MISSION_TOOLTIP_DELAY_TIME";
		public const string PRAN_MISSION_TOOLTIP_VIEW_ID = "PRAN_MISSION_TOOLTIP_VIEW_ID";
		public const string QA_BUNDLE_ROUTE = "QA_BUNDLE_ROUTE";
		public const string SHOW_BALLOON_GUILD_JOINGUIDE = "SHOW_BALLOON_GUILD_JOINGUIDE";
		public const string SHOW_POPUP_GUILD_JOINGUIDE = "SHOW_POPUP_GUILD_JOINGUIDE";
		public const string WISH_LIST_ADVENTURER_KEY = "WISH_LIST_ADVENTURER";
		public const string WISH_LIST_DESTRUCTION_KEY = "WISH_LIST_DESTRUCTION";
		public const string WISH_LIST_DIMENTIONAL_KEY = "WISH_LIST_DIMENTIONAL";
		public const string WISH_LIST_GUARDIAN_KEY = "WISH_LIST_GUARDIAN";
		public const string WISH_LIST_IMMORTAL_KEY = "WISH_LIST_IMMORTAL";
		public const string WISH_LIST_NATURE_KEY = "WISH_LIST_NATURE";
		public const string WISH_LIST_ORIENTAL_KEY = "WISH_LIST_ORIENTAL";
		#endregion

		#region scene tags, layers, sprites
		public const string _TAG_NAME_STARTPOINT_ = "StartPoint";
		public const string _TAG_NAME_RESPAWN_ = "Respawn";
		public const string _TAG_NAME_PETPOINT_ = "PetPoint";
		public const string _TAG_NAME_LEVELEFFECTPOINT_ = "LevelEffectPoint";
		public const string LAYER_NAME_UI = "UI";
		public const string LAYER_NAME_UI_BACK = "UI_Back";
		public const string LAYER_NAME_UI_FADE = "UI_Fade";
		public const string LAYER_NAME_UI_NEW = "UI_New";
		public const string EVENT_AREA_SPRITEID = "icon_area_event";
		public const int ATLAS_BEYOND_SKIN_SPLIT_NUM = 100;
		#endregion

		#region colours
		public static readonly Color NAMEColor = Color.white;
		public static readonly Color GMColor = new Color(1f, 0.84f, 0f);
		public static readonly Color ArousalNameColor = new Color(1f, 0.5f, 0.1f);
		public static readonly Color UIDarkColor = new Color(0.5f, 0.5f, 0.5f);
		#endregion

		#region timings and distances
		public const float _CHARACTER_CHANGE_HOLD_DELAY_ = 0.1f;
		public const float _EXPUP_HOLD_DELAY_ = 0.5f;
		public const float _zoomOutSpeed = 1f;
		public const float GoldBoxMagnetDist = 3f;
		/// <summary>Seconds without hp change before a check, and total seconds before the idle warning.</summary>
		public const float NONPLAY_CHECK_TIME = 10f;
		public const float NONPLAY_WAIT_CHECK_TIME = 60f;
		#endregion

		/// <summary>Virtual pad switch of the game options.</summary>
		public static bool virtual_pad_enabled;
	}
}
