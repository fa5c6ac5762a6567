/// <summary>
/// Guild buff group codes spaced apart, such as ATK 100 and DEF 200.
/// </summary>
public enum GUILD_BUFF_GROUP
{
	NONE,
	COMMON = 1,
	ATK = 100,
	DEF = 200,
	HP = 300,
	CRI = 400,
	WEAK_HIT = 500,
	GET_GOLD = 600,
	ATK_AND_SPEED = 1000
}
