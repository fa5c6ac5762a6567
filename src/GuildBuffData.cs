using System;

// LobbyServer Enum
#region - Enum Data -

/// <summary>
/// 길드 버프 하위 그룹 단위
/// 버프 / 디버프로 나눌 시 숫자를 낭비하기 떄문에 같은 값에 +- 1로 버프, 디버프 구분
/// 무조건 +버프 , -디버프
/// </summary>
public enum GUILD_BUFF_SUB_GROUP
{
    /// <summary>
    /// Each group number is used both ways: the positive value is the buff and its negation the
    /// debuff of the same group. Zero has no sign to carry, so it stays NONE.
    /// </summary>
    NONE = 0,
    EXP = 1,
    GOLD = 2,
    CHARACTER = 3,
    EQUIPMENT = 4,
    FREEPASS = 5,
    LIFESALE = 6,
    GUILDPOINT = 7,
    CRACK = 8,      // 균열 재료
    EXCLUSIVEEQUIPMENT = 9,
    RUBY = 10,
    WATER = 11,
    OCCULT_CRYSTAL = 12,    //오컬트 크리스탈
    ORIENTAL_TILE = 13,     //오리엔탈 타일
    DIMETION_EYE = 14,      //디멘션 아이
    GOLD_DUST = 15,    //골드 더스트

    /// <summary>
    /// Private groups sit apart from the 1 to 15 block and step by 100, from 101 up to 601.
    /// </summary>
    PRIVATE_ATK = 101,  //개인 공격력
    PRIVATE_DEF = 201,  //개인 방어력
    PRIVATE_HP = 301,   //개인 체력
    PRIVATE_CRI = 401,  //개인 캐추공
    PRIVATE_WEAK_HIT = 501, //개인 약점
    PRIVATE_GET_GOLD = 601, //개인 골드 획득
    ATK_AND_SPEED = 1000,
}

/// <summary>
/// 길드 건물 종류 리스트
/// </summary>
public enum GUILD_BUILDING_TYPE : int
{
    /// <summary>
    /// NONE is -1 because SQUARE owns 0. Later members are implicit, so MAX equals 8, and an entry
    /// inserted above it renumbers everything after.
    /// </summary>
    NONE = -1,
    SQUARE = 0,    // 0 ) 나무 길드 광장 // 광장 서버상에 저장되지 않음.
    MANAGEMENT,  // 1 ) 경영 // 길드 경영도
    SHOP,        // 2 ) 상점 // 길드 상점
    LAB,         // 3 ) 실험실	// 길드 연구소
    BATTLE,      // 4 ) 훈련장 // 길드 전투
    MONSTER,     // 5 ) 몬스터농장 // 길드 몬스터
    OCCUPY,      // 6 ) 점령 건물 // 길드 점령
    GUILD_RAID,  // 7 ) 길드 레이드
    MAX,
}

/// <summary>
/// 길드 이벤트 카테고리
/// </summary>
public enum GUILD_EVENT_CATE : int
{
    /// <summary>
    /// The implicit order differs from GUILD_BUILDING_TYPE (LAB is 2 here, 3 there), so a cast
    /// between the two lands on the wrong entry.
    /// </summary>
    NONE                           = 0,
    GUILD_MANAGEMENT,
    GUILD_LAB,
    GUILD_MONSTER,
    GUILD_SHOP,
    MAX
}

/// <summary>
/// 길드 연구소 스킬
/// </summary>
public enum GUILD_LAB_SKILL : int
{
    /// <summary>
    /// 이동속도 증가
    /// </summary>
    MOVESPEED = 1,
    /// <summary>
    /// 크리티컬 피해 증가
    /// </summary>
    CRIDAMAGE = 2,
    /// <summary>
    /// 보스 크리티컬 데미지 감소 (ATTACK_TARGET_TYPE = 1)
    /// </summary>
    CRIDAMAGE__REDUCE = 3,
    /// <summary>
    /// 초과 보스 크리티컬 데미지 감소 (ATTACK_TARGET_TYPE = 3)
    /// </summary>
    BEYOND_CRIDAMAGE_REDUCE = 4,
    /// <summary>
    /// 공격 속도 증가
    /// </summary>
    ATKSPEED = 5,
    /// <summary>
    /// 체력 증가
    /// </summary>
    HP = 6,
    /// <summary>
    /// 방어력 증가
    /// </summary>
    DEF = 7,
    /// <summary>
    /// 공격력 증가
    /// </summary>
    ATK = 8,
    /// <summary>
    /// 방어 관통 증가
    /// </summary>
    PENETRATION = 9,
    /// <summary>
    /// 전체 증가
    /// </summary>
    ALL = 10,
    /// <summary>
    /// 약점 상대의 캐추공 데미지 증가
    /// </summary>
    WEAKHIT_DAMAGE_DECREASE = 11,
    /// <summary>
    /// 보스 약점 상대의 캐추공 데미지 증가 재료
    /// </summary>
    WEAKHIT_DAMAGE_REDUCE = 12,
    /// <summary>
    /// 약점 캐추공 확률
    /// </summary>
    WEAKHIT_DECREASE = 13,
}


#endregion

/// <summary>
/// One guild buff of the guild buff table (GuildBuffDataManager): its group and sub group (which
/// bonus it gives), the guild shop item that buys it, its name and icon.
/// </summary>
public class GuildBuffData
{
	public int id;
	public GUILD_BUFF_GROUP buff_group = GUILD_BUFF_GROUP.NONE;
	public GUILD_BUFF_SUB_GROUP buff_sub_group = GUILD_BUFF_SUB_GROUP.NONE;
	public int shop_sn;
	public string buff_name = string.Empty;
	public string icon = string.Empty;

	public string name
	{
		get { return buff_name; }
	}
}
