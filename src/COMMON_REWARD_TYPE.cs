public enum COMMON_REWARD_TYPE
{
	/// <summary>
	/// Starts at 1, so 0 is not a valid reward kind.
	/// </summary>
	TYPE_BATTLEFIELD_SEASON			= 1,	// 전장 시즌 보상
	TYPE_BATTLEFIELD_CONTRIBUTION	= 2,	// 전장 기여도 보상
}
