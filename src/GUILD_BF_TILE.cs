/// <summary>
/// Battlefield tile kinds 0 to 2; NONE is -1, and MAX equals 3.
/// </summary>
public enum GUILD_BF_TILE
{
	NONE = -1,
	START,
	NORMAL,
	MAGIC,
	MAX
}
