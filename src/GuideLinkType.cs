/// <summary>
/// GuideLinkType
/// </summary>
public enum GuideLinkType
{
    NONE						                     	 = 0,
    /// <summary>
    /// Implicit values run from 1 here up to PET at 21, so adding a line in this run shifts every
    /// value after it up to PET.
    /// </summary>
    CHARACTER_ENCHANT											,	// 캐릭터 강화
    CHARACTER_MIX												,	// 캐릭터 조합
    EQUIPMENT_EQUIP												,	// 장비 장착
    EQUIPMENT_ENCHANT											,	// 장비 강화
    EQUIPMENT_DECOMPOSE									 	 	,	// 장비 분해
    SKILL_CHANAGE											 	,	// 스킬 변경
    SOULSTONE												 	,	// 영혼석
    BREAKLIMIT														,	// 돌파
    BEYOND															,	// 초월강화
    EQUIPMENT_BEYOND												,	// 장비 초월
    FUSION															,	// 진화합성
    SUMMONS															,	// 소환
    BEYOND_CHARACTER_ENCHANT										,	// 초월 캐릭터 강화
    EVOLVE_CHARACTER												,	// 진화
	CHARACTER_IMMORTAL												,	// 각초
    BEYOND_BREAKLIMIT                                               ,   // 초월 돌파
    BEYOND_DECOMPOSE                                                ,   // 초월 분해
    CHARACTER_ORIENTAL                                              ,	// 전승각성 
	ORIENTAL_TRAINIG												,	// 전승훈련
	ORIENTAL_SKILLTRAINIG											,	// 전승스킬훈련
	PET                                 							,	// 펫
    /// <summary>
    /// Pinned to 25, which leaves 22 to 24 unused; the three entries below take 26 to 28.
    /// </summary>
    IMMORTAL_BEYOND													= 25,	// 각초
    IMMORTAL_BEYOND_ECHANT                                          ,   // 각초
    IMMORTAL_BEYOND_EQUIP                                           ,   // 각초
    IMMORTAL_BEYOND_BREAK                                           ,   // 각초
    /// <summary>
    /// PvP links form a separate block starting at 201 and run up to PVP_REWARD at 204.
    /// </summary>
    PVP_READY													= 201,	//PVP 준비
    PVP_PLAY														,	//PVP 실제 전투
    PVP_LEAGUE														,	//PVP 리그
    PVP_REWARD                                                      ,   //PVP 보상
}
