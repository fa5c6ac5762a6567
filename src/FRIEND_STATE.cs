/// <summary>
/// Friend relation states: not a friend, friend, request sent, or request received.
/// </summary>
public enum FRIEND_STATE
{
	NOT,
	ISFRIEND,
	REQUEST,
	REQUESTED
}
