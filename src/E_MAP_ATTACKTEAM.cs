/// <summary>Who holds the guild war tile being attacked, as SharedData.attackTeam (a GUILD_BF_TEAM) is compared: eMA_NONE for a tile no guild holds, defended by AI.</summary>
public static class E_MAP_ATTACKTEAM
{
	public const GUILD_BF_TEAM eMA_NONE = GUILD_BF_TEAM.NEUTRAL;
}
