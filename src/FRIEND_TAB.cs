/// <summary>
/// Tabs 0 to 4 in declaration order.
/// </summary>
public enum FRIEND_TAB
{
	KAKAOFRIEND,
	FRIEND,
	REQUESTED,
	INVITE,
	/// <summary>The friends tab that also marks dormant friends (their last login shows as dormant).</summary>
	PANG_HACKER
}
