/// <summary>
/// 캐릭터 지휘 계급
/// </summary>
public enum CHARACTER_CATEGORY 
{
    /// <summary>
    /// Values are grouped by hundreds: 100s one army, 200s another, 300s a third plus its land
    /// expeditions, 400s gods, 500s pets. Keep new entries inside their block.
    /// </summary>
    NONE							= 0,

	DEATH_LEGION_LEADER				= 100,				// 사신군단::특수병
	DARK_ELITE_TROOP				= 101,				// 사신군단::정예군
	DARKNESS_FOLLOWER				= 102,				// 사신군단::중보병
	DESPAIR_PATROL					= 103,				// 사신군단::경보병
	
	LIGHT_GUARD_LEADER				= 200,				// 수호군단::특수병
	LIGHT_GUARD						= 201,				// 수호군단::정예군(광휘) 
	LIGHT_FOLLOWER					= 202,				// 수호군단::중보병
	LIGHT_PATROL					= 203,				// 수호군단::경보병
	
	ROYAL_GUARD_LEADER				= 300,				// 리우니아::특수병
	ROYAL_GUARD						= 301,				// 리우니아::정예군
	VERNA_FREE_COMPANY				= 302,				// 리우니아::중보병
	ANCIENT_KINGDOM_DESCENDANT		= 303,				// 리우니아::경보병
	EXPEDITION_LAND_FRONTIER		= 304,				// 리우니아::영토원정대(전선)
	EXPEDITION_LAND_SWAMP			= 305,				// 리우니아::영토원정대(늪지대)
	EXPEDITION_LAND_FORTRESS		= 306,				// 리우니아::영토원정대(요새)
	EXPEDITION_LAND_LAVA			= 307,				// 리우니아::영토원정대(용암지대)
	EXPEDITION_LAND_MINERAL			= 308,				// 리우니아::영토원정대(미네랄라)
	
	/// <summary>
	/// Gods step by ten (400, 410, 420, 430) so each family keeps room for entries such as 401
	/// without renumbering.
	/// </summary>
	THE_FOUR_SYMBOLS_PARTRON_SAINT	= 400,				// 사신
	END_LAND_BORDERLINE				= 401,				// 국경지대 펫, NPC
	
	THE_FOUR_DESTRUCTION_GODS		= 410,				// 파괴신
	
	THE_FOUR_DIMENTIONAL_ADMIN		= 420,				// 차원신
	
	THE_FOUR_NATURE_GOD				= 430,				// 자연신
	
	/// <summary>
	/// Pets run contiguously from 500 to 522, so a range check on 500..522 covers every pet; append
	/// after 522 to keep it that way.
	/// </summary>
	PET_BLUE_DRAGON					= 500,				// 동방청룡
	PET_PHOENIX						= 501,				// 남방주작
	PET_WHITE_TIGER					= 502,				// 서방백호
	PET_BLACK_TURTLE				= 503,				// 북방현무
	
	PET_KIRIN						= 504,				// 기린
	PET_DOCHEOL						= 505,				// 도깨비
	PET_DOCALL						= 506,				// 도깔
	PET_HONDON						= 507,				// 혼돈
	PET_GUNGGI						= 508,				// 궁기
	PET_HEUKYOUNG					= 509,				// 흑경
	PET_YAHONG						= 510,				// 야홍
	PET_KYLE						= 511,				// 카일
	
	PET_DIM_3						= 512,				// 극성3차원
	PET_DIM_4						= 513,				// 극성4차원
	PET_DIM_5						= 514,				// 극성5차원
	
	PET_DESTRUCTIVE_1				= 515,				// 파괴펫 단계1
	PET_DESTRUCTIVE_2				= 516,				// 파괴펫 단계2
	PET_DESTRUCTIVE_3				= 517,				// 파괴펫 단계3
	PET_DESTRUCTIVE_4				= 518,				// 파괴펫 단계4
	
	PET_HEAVEN_1					= 519,				// 자연펫 단계1
	PET_HEAVEN_2					= 520,				// 자연펫 단계2
	PET_HEAVEN_3					= 521,				// 자연펫 단계3
	PET_HEAVEN_4					= 522				// 자연펫 단계4
}

/// <summary>
/// 캐릭터 병과
/// </summary>
public enum CHARACTER_CLASS
{
    /// <summary>
    /// Base classes sit in 1 to 7, land expeditions in 100s; CHANCELAND_BOSS at 110 stays outside
    /// the 100..106 expedition run.
    /// </summary>
    NONE			= 0,

	ADVENTURER		= 1,	// 모험가
	GUARDIAN		= 2,	// 수호자
	IMMORTAL		= 3,	// 불멸자
	CHARACTER_CLASS_IMMORTAL = IMMORTAL,
	ORIENTAL		= 4,	// 이국
	DESTRUCTION		= 5,	// 파괴신
	DIMENTIONAL		= 6,	// 차원신
	NATURE			= 7,	// 자연신
	
	LAND_GROWTH		= 100,	// 영토원정대(파워레벨링)
	LAND_ADVENTURE	= 101,	// 영토원정대(모험지대터)
	LAND_DESPAIR	= 102,	// 영토원정대(절망의땅)
	LAND_HEAVEN		= 103,	// 영토원정대(천공벌판)
	LAND_EAST		= 104,	// 영토원정대(동방지평)
	LAND_BORDERLINE	= 105,	// 영토원정대(국경지대)
	LAND_CHAOS		= 106,	// 영토원정대(카오스천공)
	
	CHANCELAND_BOSS	= 110,	// 기회의땅 보스
	
	ETC				= 200,	// 기타(국경지대 펫, NPC 전용)
	GUILD_MONSTER	= 300,	// 길드 몬스터
	
	PET				= 400	// 펫
}

/// <summary>
/// 캐릭터 등급
/// </summary>
public enum CHARACTER_GRADE
{
	/// <summary>
	/// No zero member exists, so a default CHARACTER_GRADE holds 0, which matches no named grade.
	/// </summary>
	FIVE			= 5,	// 5성 장군급
	SIX				= 6,	// 6성 고급장교급
	SEVEN			= 7,	// 7성 소위/영관급
	BEYOND			= 8,	// 8성 대마왕급
	IMMORTAL_BEYOND	= 9,	// 9성 영웅급
	
	/// <summary>
	/// Star grades carry their star count as the value (5 to 9); special grades start at 100 so
	/// they never collide with a star count.
	/// </summary>
	ORIENTAL		= 100,	// 이국
	DESTRUCTION		= 101,	// 파괴신
	DIMENTIONAL		= 102,	// 차원신
	NATURE			= 103,	// 자연신	
}

/// <summary>
/// 캐릭터 그룹
/// </summary>
public enum CHARACTER_GROUP
{
    NONE			= 0,

	DEVILDOM		= 1,	// 마의국
	HEAVENS			= 2,	// 신성국
	MIDDLE_EARTH	= 3,	// 인간도
	PARTRON_SAINT	= 4,	// 사신
	GOD_OF_DESTRUCTION = 5,	// 파괴신
	GOD_OF_DIMENTION = 6,	// 차원신
	GOD_OF_NATURE	= 7,	// 자연신
	
	LAND_NATURE		= 100,	// 영토원정대 자연펫
	LAND_WATER		= 101,	// 영토원정대 물펫
	LAND_DARKNESS	= 102,	// 영토원정대 어둠펫
	LAND_FIRE		= 103,	// 영토원정대 불펫
	LAND_STAR		= 104,	// 영토원정대 별펫
	LAND_HERO		= 105,	// 영토원정대 히어로펫
	LAND_FRONTIER	= 106,	// 영토원정대 전선
	LAND_SWAMP		= 107,	// 영토원정대 늪지대
	LAND_FORTRESS	= 108,	// 영토원정대 요새
	LAND_LAVA		= 109,	// 영토원정대 용암지대
	LAND_MINERAL	= 110,	// 영토원정대 미네랄라
	LAND_DESPAIR	= 111,	// 영토원정대 절망의 타워
	LAND_HEAVEN		= 112,	// 영토원정대 천공벌판
	LAND_EAST		= 113,	// 영토원정대 동방지평
	EASTLAND_PET	= 114,	// 동방지평 펫
	DESTRUCTION_EAST = 115,	// 영토원정대 동방지평 파괴신 펫
	DESTRUCTION_PET	= 116,	// 파괴신 펫
	LAND_BORDERLINE	= 117,	// 영토원정대 국경지방
	BORDERLINE_PET	= 118,	// 국경지방 펫
	DESTRUCTIVE_PET	= 119,	// 파괴신 펫 (영토원정대 카오스퀘스트맵)
	HEAVEN_PET		= 120,	// 천공벌판 펫
    LAND_CHAOS		= 121,	// 영토원정대 카오스 맵

	/// <summary>
	/// 200s mark quest, event and trial characters, apart from the 100s land groups.
	/// </summary>
	DAILY	= 200,	// 일일 퀘스트 캐릭터
	EVENT	= 201,	// 이벤트 캐릭터
	PROBATION = 202,// 시험의 산 캐릭터
}

/// <summary>What a character view shows; the value is the view's slot (LobbyCharacterView.LoadCharacter).</summary>
public enum CHARACTER_TYPE
{
    PET = 1,
}

/// <summary>
/// 같은 몬스터 체크시 타입
/// </summary>
public enum CHECK_SAME_CHARACTER_TYPE
{
    /// <summary>
    /// These values are stored as plain integers, so renumbering existing members changes the
    /// meaning of saved or sent values.
    /// </summary>
    NONE							= 0,

    TYPE_IMMORTAL					= 1,
    TYPE_SAME_CHARACTER				= 2,
    TYPE_BEYOND						= 3,
    TYPE_EVOLVE						= 4, // 진화
    TYPE_DESTRUCTION				= 5,
    TYPE_ORIENTAL					= 6,
}
