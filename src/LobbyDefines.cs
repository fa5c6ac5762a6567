/// <summary>
/// Lobby enumerations: invite reward steps, league data and grades, tower modes, level balance
/// tables, lights, limit periods, lobby enter behaviours, new marks, lobby scenes, login log kinds,
/// message send kinds and tabs, tutorial kinds, mission conditions and types, news events, open
/// contents and participant kinds. Every member has an explicit value, so values stay fixed when
/// members are added or reordered, and many sets have gaps. Some sets end with END or MAX equal to
/// the count of members before it, but MissionType's MAX does not. The steps here hold 5, 10, 20,
/// 30 and 40.
/// </summary>
public enum KAKAOFRIEND_INVITE_REWARD_NUM
{
    STEP_0                  = 5,
    STEP_1                  = 10,
    STEP_2                  = 20,
    STEP_3                  = 30,
    STEP_4                  = 40,
}

/// <summary>
/// END = 2 equals the number of members before it (PVP and BOSS), so it can size an array indexed
/// by the other two values.
/// </summary>
public enum LEAGE_INFO_DATA
{
    PVP                     = 0,
    BOSS                    = 1,
    END                     = 2,
}

/// <summary>
/// Only two modes, Normal = 0 and PvP = 1; a default-initialised field of this type holds Normal.
/// </summary>
public enum LEGEND_TOWER_MODE
{
    Normal                  = 0,
    PvP                     = 1,
}

/// <summary>
/// Members run without gaps from BOSS = 0 to GUILDPVP = 7, so MAX = 8 is both the count and one
/// past the last valid index; a loop from 0 to below MAX visits each table type once.
/// </summary>
public enum LEVELBALANCETABLE_TYPE
{
    BOSS                    = 0,
    THEME                   = 1,
    PROOF                   = 2,
    ORDEAL                  = 3,
    STAGE                   = 4,
    CHANCE                  = 5,
    PVP                     = 6,
    GUILDPVP                = 7,
    MAX                     = 8,
}

/// <summary>
/// Two settings: UI_LOBBY = 0, which is also the default value of a field of this type, and
/// GAME_PVP = 1.
/// </summary>
public enum LIGHT_TYPE
{
    UI_LOBBY                = 0,
    GAME_PVP                = 1,
}

/// <summary>
/// Value 4 has no member, since MONTH is 3 and HALF_MONTH is 5, so code that steps through the
/// values by adding one meets an unnamed 4; INFINITY = 6 is last.
/// </summary>
public enum LIMIT_PERIOD_TYPE
{
    NONE                    = 0,
    DAILY                   = 1,
    WEEK                    = 2,
    MONTH                   = 3,
    HALF_MONTH              = 5,
    INFINITY                = 6,
}

/// <summary>
/// Grades step by ten (10, 20, 30) above None = 0, so they do not line up with LeagueType's 0 to 2;
/// for example, Silver is 20 here but SILVER is 1 there.
/// </summary>
public enum LeagueGrade
{
    None                    = 0,
    Bronze                  = 10,
    Silver                  = 20,
    Gold                    = 30,
}

/// <summary>
/// END = 3 equals the count of BRONZE, SILVER and GOLD, which run from 0 to 2 with no gap.
/// </summary>
public enum LeagueType
{
    BRONZE                  = 0,
    SILVER                  = 1,
    GOLD                    = 2,
    END                     = 3,
}

/// <summary>
/// Values are explicit and sparse: 2, 7, 10, 31, 36 and 41 have no member, and an int outside the
/// named set still casts to this type without error.
/// </summary>
public enum LobbyEnterBehavior
{
    None                        = 0,
    Dungeon                     = 1,
    PvP                         = 3,
    Dungeon_Replay              = 4,
    Dungeon_Next                = 5,
    Dungeon_Prev                = 6,
    Manage                      = 8,
    Shop                        = 9,
    UserInfo                    = 11,
    GuildBattleEntree           = 12,
    GuildBattle                 = 13,
    GuildBattleLog              = 14,
    GuildBattleFortress         = 15,
    Friend                      = 16,
    Dungeon_Require_Coin        = 17,
    Dungeon_Require_Key         = 18,
    Dungeon_Impossible_Enter    = 19,
    ErrorPopup_Lobby            = 20,
    CostumePreviewByShop        = 21,
    CostumePreviewByManage      = 22,
    RaidLobby                   = 23,
    Arena                       = 24,
    CostumePreviewByCatalogue   = 25,
    QuickLink                   = 26,
    Misssion                    = 27,
    Quest                       = 28,
    SkillPreviewByHistory       = 29,
    SkillPreviewByManage        = 30,
    Undertemple                 = 32,
    Undertemple_Next            = 33,
    Dungeon_With_NextStage      = 34,
    Event_Bingo                 = 35,
    EventLuckyBag               = 37,
    EventLikabilityMission      = 38,
    RunStageRewardTutorial      = 39,
    GuildLobby                  = 40,
    GuildBattleField            = 42,
    GuildBattleFieldTile        = 43,
    GuildBattleFieldLobby       = 44,
    Dungeon_OpenDailyItemPopup  = 45,
    EventPuzzle                 = 46,
    MainQuest                   = 47,
    BossRaid                    = 48,
    GuildFriendBattle           = 49,
    EventDescent                = 50,
    EventDescent_Next           = 51,
    Ordeal                      = 52,
    Challenge                   = 53,
    GrowingHelp                 = 54,
    Monthly_Magical_165         = 55,
    SilverStar                  = 56,
    AWRaid                      = 57,
    ChanceLand                  = 58,
    GUILD_RAID                  = 59,
}

/// <summary>
/// Numbered from Friend = 0 to Event = 37, with gaps at 10, 11, 15, 17 to 19, 23 and 33; the
/// numbers are not a count, so an array indexed by these values needs 38 slots, not one per member.
/// </summary>
public enum LobbyNewMark
{
    Friend                  = 0,
    Message                 = 1,
    Mission                 = 2,
    History                 = 3,
    Shop                    = 4,
    Costume                 = 5,
    ExpBoost                = 6,
    Key                     = 7,
    CustomMission           = 8,
    News                    = 9,
    MissionSpecial          = 12,
    ShopDailyBoxTab         = 13,
    ShopVIP                 = 14,
    QuestMission            = 16,
    ShopPackageTab          = 20,
    NewsAll                 = 21,
    GuildNewIcon            = 22,
    EquipmentHistory        = 24,
    Hero                    = 25,
    GuildManage             = 26,
    GuildManageBoardTab     = 27,
    GuildSquare             = 28,
    GuildSquareInviteTab    = 29,
    PetHistory              = 30,
    ShopDailyGacha          = 31,
    MainQuest               = 32,
    Ablity                  = 34,
    TeamBattle              = 35,
    Dungeon                 = 36,
    Event                   = 37,
}

/// <summary>
/// Scene numbers are explicit and not consecutive, and two pairs share a value: Lobby with Main at
/// 1, and MaterialSell with Ready at 4. A comparison against either name of a pair matches the same
/// value, and ToString on such a value may print either name.
/// </summary>
public enum LobbyScene
{
    None                    = 0,
    Main                    = 1,
    /// <summary>The lobby's main screen (another name of Main).</summary>
    Lobby                   = Main,
    Games                   = 3,
    Ready                   = 4,
    /// <summary>Not a scene: the materials list's flag in SharedData.isManageClear (ManageSubMenu.MATERIAL).</summary>
    MaterialSell            = 4,
    Shop                    = 5,
    Enchant                 = 6,
    Manage                  = 7,
    Friend                  = 8,
    UserInfo                = 9,
    History                 = 10,
    Guild                   = 12,
    GuildTotal              = 13,
    MyGuildInfo             = 14,
    ManageGuild             = 15,
    VisitGuildInfo          = 16,
    GuildSkill              = 17,
    GuildBoard              = 18,
    GuildBattle             = 19,
    GuildBattlePrepare      = 20,
    GuildBattleManage       = 21,
    GuildBattleLog          = 22,
    GuildBattleEntree       = 23,
    DungeonMode             = 24,
    GuildBattleGuide        = 26,
    Mission                 = 28,
    MissionSpecial          = 29,
    PointShop               = 30,
    CostumeShop             = 31,
    Quest                   = 33,
    Undertemple             = 34,
    Raid                    = 35,
    GrandArena              = 36,
    HallOfFrame             = 37,
    TwoyearEvent            = 38,
    GuildBBS                = 40,
    GuildLab                = 41,
    GuildManage             = 42,
    GuildSquare             = 43,
    GuildBattleFortress     = 44,
    EventShop               = 47,
    Dungeon_Region          = 49,
    RaidEnterUI             = 50,
    DailyDungeon            = 52,
    QuestRequest            = 53,
    WeaponHistory           = 54,
    EventLuckyBag           = 57,
    EventLikability         = 58,
    GuildMonster            = 59,
    GuildShop               = 60,
    GuildBattleFieldLobby   = 62,
    GuildBattleField        = 63,
    EventExchange           = 64,
    PetEnchant              = 66,
    Training                = 67,
    EventPuzzle2            = 68,
    MainQuest               = 69,
    EventExchange2          = 71,
    ExchangeShop            = 73,
    TrainingEquip           = 74,
    BossRaid                = 75,
    EventToken              = 76,
    ExchangeGacha           = 77,
    PetEnchant2             = 78,
    BossRaidEnter           = 79,
    Storage                 = 80,
    EventDescent            = 81,
    AbliltyToHold           = 82,
    Ordeal                  = 83,
    GrowingHelp             = 84,
    SilverStar              = 85,
    ChanceLand              = 87,
    /// <summary>
    /// GUILD_RAID = 88 is the highest value; 86 and the lower numbers 2, 11, 25, 27, 32, 39, 45,
    /// 46, 48, 51, 55, 56, 61, 65, 70 and 72 have no member.
    /// </summary>
    GUILD_RAID              = 88,
}

/// <summary>
/// Three kinds numbered 0 to 2; Normal = 0 is what an unassigned field of this type holds.
/// </summary>
public enum LoginLogType
{
    Normal                  = 0,
    Resume                  = 1,
    DayFirst                = 2,
}

/// <summary>
/// NONE is -1 because HEART already takes 0. The other values are explicit and sparse, for example
/// 16 to 20, 22, 23 and 26 have no member, so a new kind needs an unused number rather than the
/// previous line's value plus one.
/// </summary>
public enum MESSAGE_SEND_TYPE
{
    NONE                                = -1,
    HEART                               = 0,
    MISSION                             = 1,
    SURVIVAL_REWARD                     = 2,
    PVP_REWARD                          = 3,
    EVENT_REWARD                        = 4,
    GM_MSG                              = 5,
    MAX_LV_REWARD                       = 6,
    URL                                 = 7,
    HONORPNT_BUY                        = 8,
    ATTENDANCE                          = 9,
    LUCKBOX                             = 10,
    CLEAR_REWARD                        = 11,
    MARKET                              = 12,
    FORTUNE_EVENT                       = 13,
    NEWBIE_PVP_REWARD                   = 14,
    VALENTIN_REWARD                     = 15,
    CLARA                               = 21,
    LUCKBOX2                            = 24,
    LUCKBOX3                            = 25,
    LUCKBOX4                            = 27,
    ROULETTE                            = 28,
    WORLDCUP                            = 29,
    SHOP                                = 30,
    ONEYEAR                             = 35,
    EVENT_BIRTHDAY                      = 36,
    ACC_LOGIN_EVENT                     = 37,
    NEWBIE_SUPPORT                      = 39,
    ACC_ATTENDANCE                      = 40,
    HALLOWEEN_ACC                       = 41,
    HALLOWEEN_BOX                       = 42,
    TOWER_OF_LEGEND                     = 43,
    CHRISTMAS_FIREMANBOX                = 44,
    NEWBIE_PACKAGE                      = 45,
    CONQUESTPNT_BUY                     = 46,
    VICTORYPNT_BUY                      = 47,
    DAILY_BOX1                          = 48,
    DAILY_BOX2                          = 49,
    MONTHLY_SHOP_ITEM                   = 50,
    NEWYEAR_LUCKYBOX                    = 51,
    HUMAN_REWARD                        = 53,
    FAMILYBOX1                          = 55,
    FAMILYBOX2                          = 56,
    FAMILYBOX3                          = 57,
    FAMILYBOX4                          = 58,
    ANCIENTEQUIP_FRONTIER               = 59,
    ANCIENTEQUIP_SWAMP                  = 60,
    ANCIENTEQUIP_FORTRESS               = 61,
    ANCIENTEQUIP_LAVA                   = 62,
    ANCIENTEQUIP_MINERAL                = 63,
    ANCIENTEQUIP_SHOP                   = 64,
    ARENA_REWARD                        = 65,
    TWOYEAR_EVENT                       = 67,
    KAKAO_LOGIN_REWARD                  = 68,
    PRAN_DAILY_BOX                      = 70,
    MONTHLY_MATERIAL_ITEM               = 71,
    BEYONDENCHANTMATERIAL_PACKAGE_ITEM  = 72,
    BEYOND_LUCKYBOX                     = 73,
    FORTUNE_EVENT2015                   = 74,
    EVENT_CHRISTMAS2015_SMALL_POCKET    = 75,
    EVENT_CHRISTMAS2015_MIDDLE_POCKET   = 76,
    EVENT_CHRISTMAS2015_BIG_POCKET      = 77,
    BILLING_PACKAGE                     = 78,
    MISSION_LUCKY_BOX                   = 79,
    EVENT_VALENTINE2016_LOVEBOX_RANDOM  = 80,
    EVENT_DICE                          = 81,
    EVENT_WHITEDAY2016_LOVEBOX_RANDOM   = 82,
    MONTHLY_PURCHASE_REWARD             = 84,
    WEEKLY_PURCHASE_REWARD              = 85,
    GUILDBATTLE_DAILY_REWARD            = 86,
    GUILDBATTLE_SEASON_REWARD           = 87,
    GUILDBATTLE_VICTORY_BOX             = 88,
    GUILDBATTLE_DRAW_BOX                = 89,
    GUILDBATTLE_DEFEAT_BOX              = 90,
    TIMEATTACK_REWARD_RANK              = 91,
    TIMEATTACK_REWARD_SUCC              = 92,
    TIMEATTACK_REWARD_FAIL              = 93,
    TIMEATTACK_REWARD_LAST              = 94,
    OX_QUIZ_BOX                         = 95,
    OX_QUIZ_BOX_RIGHT                   = 96,
    OX_QUIZ_BOX_WRONG                   = 97,
    NEWYEAR_LOCKY_LOTUS_FLOWER          = 98,
    /// <summary>
    /// QUEST0 to QUEST3 take 99 to 102 and QUEST_CLEAR0 to QUEST_CLEAR3 take 103 to 106, so entry n
    /// is QUEST0 + n or QUEST_CLEAR0 + n; for example, QUEST2 is 99 + 2 = 101.
    /// </summary>
    QUEST0                              = 99,
    QUEST1                              = 100,
    QUEST2                              = 101,
    QUEST3                              = 102,
    QUEST_CLEAR0                        = 103,
    QUEST_CLEAR1                        = 104,
    QUEST_CLEAR2                        = 105,
    QUEST_CLEAR3                        = 106,
    MILEAGE_BUY                         = 107,
    EVENT_SHOP                          = 108,
    HELP_FRIEND                         = 109,
    NEW_COMBACK_MISSION                 = 110,
    SUMMER_EVENT                        = 111,
    UNDERTEMPLE_REWARD                  = 112,
    RPS_REWARD                          = 113,
    GROW_PACKAGE                        = 114,
    MONTHLY_CRISTAL_ITEM_1              = 115,
    FRIENDSHIP_LUCKYBOX                 = 122,
    GUILD_HEART                         = 123,
    EVENT_CHRISTMAS2016_BOX             = 124,
    COMBACK_MISSION                     = 127,
    EVENT_LUCKYBAG_HARD                 = 128,
    EVENT_LUCKYBAG_NORMAL               = 129,
    EVENT_LUCKYBAG_EASY                 = 130,
    EVENT_LUCKYBAG_COLLECT              = 131,
    PACKAGE_BONUS_ITEM                  = 132,
    CRACK_BLESS_ITEM                    = 133,
    /// <summary>
    /// The five CLOVER boxes take 135 to 139 and the five LIPIN boxes take 140 to 144, each in the
    /// order NORMAL, HIGH, RARE, LEGEND, BEYOND, so offset k gives CLOVER_BOX_NORMAL + k; for
    /// example, RARE is 135 + 2 = 137.
    /// </summary>
    CLOVER_BOX_NORMAL                   = 135,
    CLOVER_BOX_HIGH                     = 136,
    CLOVER_BOX_RARE                     = 137,
    CLOVER_BOX_LEGEND                   = 138,
    CLOVER_BOX_BEYOND                   = 139,
    LIPIN_BOX_NORMAL                    = 140,
    LIPIN_BOX_HIGH                      = 141,
    LIPIN_BOX_RARE                      = 142,
    LIPIN_BOX_LEGEND                    = 143,
    LIPIN_BOX_BEYOND                    = 144,
    GUILD_SHOP                          = 145,
    PROOF_ISLAND_CLEAR_REWARD           = 146,
    VVIP_ACC_REWARD                     = 147,
    /// <summary>
    /// Values jump from 147 to 164 here; 148 to 163 have no member.
    /// </summary>
    EVENT_EXCHANGE                      = 164,
    EVENT_LIKABILITY_REWARD             = 165,
    MONTHLY_CRISTAL_ITEM_2              = 166,
    ADV_BOOST_ITEM                      = 167,
    GROW_MATERIAL_BOX                   = 168,
    EVENT_ATTENDANCE                    = 169,
    EVENT_VOTE                          = 170,
    EXCHANGE_SHOP                       = 171,
    TUTORIAL_REWARD                     = 172,
    TOKEN_EVENT                         = 173,
    EVENT_GOLD_CRACK                    = 175,
    BILLING_ITEM_CHECK                  = 177,
    /// <summary>
    /// The highest value, 182; 178 to 181 have no member.
    /// </summary>
    PREMIUM_MONTH_REWARD                = 182,
}

/// <summary>
/// NONE = -1 keeps 0 free for KEY, so the tabs 0 to 4 can index a five-entry array while NONE falls
/// outside it.
/// </summary>
public enum MESSAGE_TAB
{
    NONE                    = -1,
    KEY                     = 0,
    FRIENDPOINT             = 1,
    GACHA                   = 2,
    OTHER                   = 3,
    MONSTER                 = 4,
}

/// <summary>
/// Two tutorial kinds, 0 and 1; MINA_TUTORIAL is the default value.
/// </summary>
public enum MINA_TUTORIAL_TYPE
{
    MINA_TUTORIAL           = 0,
    PRAN_TUTORIAL           = 1,
}

/// <summary>
/// Both NOT_DEFINED = -1 and NONE = 0 exist, so a default-initialised field holds NONE, not
/// NOT_DEFINED; the other values are scattered explicit numbers from 25 to 176.
/// </summary>
public enum MISSION_COND_TYPE
{
    NOT_DEFINED             = -1,
    NONE                    = 0,
    DUNGEON_CLEAR           = 25,
    THEMA_CLEAR             = 70,
    BATTLE_INFINITY         = 88,
    BATTLE_TEAM             = 89,
    BATTLE_BOSS             = 90,
    THEMA_PARTICIPATION     = 176,
}

/// <summary>
/// Explicit values with gaps: 11, 13 to 17, 20 and 22 to 25 have no member, and after 37 the list
/// jumps to 99.
/// </summary>
public enum MissionType
{
    NONE                            = 0,
    DAILY                           = 1,
    WEEKLY                          = 2,
    EVENT                           = 3,
    RUNNING_LOGIN                   = 4,
    RUNNING_CONQUER                 = 5,
    RUNNING_CHALLENGE               = 6,
    ROTATION_DAILY                  = 7,
    ROTATION_WEEKLY                 = 8,
    COUNT_DAILY                     = 9,
    COUNT_WEEKLY                    = 10,
    CHUSEOK_EVENT                   = 12,
    QUEST                           = 18,
    QUEST_EVENT                     = 19,
    SHOP_GROW_PACKAGE               = 21,
    EVENT_LUCKYBAG_COLLECT          = 26,
    EVENT_LUCKYBAG                  = 27,
    EVENT_LIKABILITY_COLLECT        = 28,
    EVENT_LIKABILITY                = 29,
    ROTATION_GUILD                  = 30,
    ROTATION_GUILD_WEEK_DAYS_END    = 31,
    EVENT_PUZZLE_2                  = 32,
    MAIN_QUEST                      = 33,
    /// <summary>
    /// MAX = 34 is one past MAIN_QUEST = 33 but is not the top value: EVENT_BINGO = 35 and every
    /// member after it, up to USE_STRIKER = 117, are larger, so a check such as value &lt; MAX
    /// excludes them.
    /// </summary>
    MAX                             = 34,
    EVENT_BINGO                     = 35,
    GROWING_HELP                    = 36,
    MONTHLY_MAGICAL_165             = 37,
    OPEN_CONTENTS                   = 99,
    REGION_STAGE                    = 100,
    REGION_CONQUER                  = 101,
    REGION_CLEAR                    = 102,
    REGION_CLEAR_DUMMY              = 103,
    // Categories that other parts of the client name; numbered apart from the ones above.
    NORMAL                          = 104,
    SPECIAL                         = 105,
    SPECIAL_REPEAT                  = 106,
    LINE_AREA                       = 107,
    LINE_AREA_STORY                 = 108,
    LINE_AREA_HARD_STORY            = 109,
    DAILY_CLEAR                     = 110,
    EXCEPTION_MISSION               = 111,
    JITSU                           = 112,
    NOMAD_TOWER_WORLD               = 113,
    NOMAD_TOWER_DESPAIR             = 114,
    PONG                            = 115,
    UNLOCK_CONTENTS                 = 116,
    USE_STRIKER                     = 117,
}

/// <summary>
/// None is -1 and the events start at 1, so 0 has no member; a default-initialised field holds 0,
/// which is neither None nor an event.
/// </summary>
public enum NewsEventIndex
{
    None                    = -1,
    OXQuizEvent             = 1,
    RPSGameEvent            = 2,
    DiceEvent               = 3,
    EventShop               = 4,
    WebEvent                = 5,
    AchievementEvent        = 6,
    CombackMission          = 7,
}

/// <summary>
/// NONE = 0, then 1 to 14 except 7, which has no member, so a loop from 1 to 14 also meets an
/// unnamed 7.
/// </summary>
public enum OPEN_CONTENTS_TYPE
{
    NONE                    = 0,
    BATTLE_TEAM             = 1,
    BATTLE_HERO             = 2,
    BATTLE_GUILD            = 3,
    BATTLE_GUILD_OCCUPY     = 4,
    DUNGEON_DAILY           = 5,
    RAID                    = 6,
    CRACK                   = 8,
    DUNGEON_UNDERTEMPLE     = 9,
    RAID_NORMAL             = 10,
    ORDEAL                  = 11,
    RAID_AWAKEN             = 12,
    CHANCELAND              = 13,
    GUILD_RAID              = 14,
}

/// <summary>
/// Values are consecutive from NONE = 0 to CHANCELAND = 8 with no gaps, so the eight kinds other
/// than NONE take 1 to 8.
/// </summary>
public enum PARTICIPANT_TYPE
{
    NONE                    = 0,
    TEAM                    = 1,
    PVP                     = 2,
    ARENA                   = 3,
    GUILDBATTLE             = 4,
    BATTLEFIELD             = 5,
    BOSSRAID                = 6,
    SILVERSTAR              = 7,
    CHANCELAND              = 8,
}
