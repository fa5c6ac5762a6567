/// <summary>What a guild is for, as it is created (guildgoals) and shown (GuildData.guild_goals).</summary>
public enum eGUILD_GOAL
{
	eGUILDGOAL_ALL = 0,
	eGUILDGOAL_FRIENDLY = 1,
	eGUILDGOAL_BATTLE = 2,
	eGUILDGOAL_FREE = 3,
}
