/// <summary>
/// Tabs 0 to 3 in declaration order.
/// </summary>
public enum FRIEND_TAB
{
	KAKAOFRIEND,
	FRIEND,
	REQUESTED,
	INVITE
}
