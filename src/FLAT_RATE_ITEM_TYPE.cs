using UnityEngine;

public enum FLAT_RATE_ITEM_TYPE
{
	/// <summary>
	/// NONE (-1) lies outside the numbered kinds 0 to 7, so it can mark that no kind is set.
	/// </summary>
	NONE = -1,

	MONTHLY_SUMMON = 0,	        // 정액권 소환
	MONTHLY_CRYSTAL = 1,	    // 정액권 크리스탈
	MONTHLY_FEATHER = 2,	    // 정액권 깃털
	MONTHLY_MAGICAL = 3,	    // 정액권 마법석
	MONTHLY_ADV_BOOST = 4,	    // 정액권 어드벤쳐부스트
	MONTHLY_PREMIUM = 5,	    // 정액권 프리미엄
	MONTHLY_AUTO_ENCHANT = 6,	// 정액권 장비 강화
	WEEKLY_FEATHER = 7,  	    // 주간 깃털 정액권
}
