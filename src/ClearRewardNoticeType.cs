/// <summary>
/// Clear reward notice kinds: none, notify only, or reward.
/// </summary>
public enum ClearRewardNoticeType
{
	None,
	Notify,
	Reward
}
