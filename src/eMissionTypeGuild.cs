/// <summary>The guild mission lists the guild war asks for (GuildOccupyClient.RequestMissionList).</summary>
public enum eMissionTypeGuild
{
	eMT_GUILD_CHALLENGE = 1,
	eMT_GUILD_OCCUPY = 2,
}
