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
