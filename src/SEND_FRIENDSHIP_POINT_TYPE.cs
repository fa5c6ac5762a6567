/// <summary>Where a friendship point gift is sent from (send_type of sendfriendshippoint): 2 the guild's member list.</summary>
public enum SEND_FRIENDSHIP_POINT_TYPE
{
	FRIEND = 1,
	GUILD = 2,
}
