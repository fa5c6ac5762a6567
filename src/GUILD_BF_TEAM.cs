/// <summary>
/// NONE is -1, so the default is NEUTRAL; MAX is 3.
/// </summary>
public enum GUILD_BF_TEAM
{
	NONE = -1,
	NEUTRAL,
	BLUE,
	RED,
	MAX
}

/// <summary>Another name of GUILD_BF_TEAM that the battle screen uses.</summary>
public static class AttackTeam
{
	public const GUILD_BF_TEAM NONE = GUILD_BF_TEAM.NONE;
}
