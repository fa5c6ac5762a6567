/// <summary>
/// Costume kinds; NONE is 0, so an unset value means no costume.
/// </summary>
public enum COSTUME_TYPE
{
	NONE,
	NORMAL,
	GUILD,
	TIME_LIMIT,
	ART_BOOK
}
