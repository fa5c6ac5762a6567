using UnityEngine;

/// <summary>The guild raid's ranking of the guild's members, for today or this week.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildRaid/GuildRaidMembersRank")]
public class GuildRaidMembersRank : MonoBehaviour
{
	/// <summary>Which ranking the GuildRaid/MemberRank request asks for (its type).</summary>
	public enum MEMBER_RANK_TYPE
	{
		TODAY = 0,
		THIS_WEEK = 1,
	}
}
