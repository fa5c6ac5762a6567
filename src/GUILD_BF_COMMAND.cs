/// <summary>
/// Guild battlefield commands; NONE is 0, and MAX equals 3.
/// </summary>
public enum GUILD_BF_COMMAND
{
	NONE,
	ATTACK,
	DEFENCE,
	MAX
}
