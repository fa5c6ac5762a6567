/// <summary>
/// Lucky bag difficulty; NONE is 0, and HARD through EASY are 1 to 3.
/// </summary>
public enum EVENT_LUCKYBAG_TYPE
{
	NONE,
	HARD,
	NORMAL,
	EASY
}
