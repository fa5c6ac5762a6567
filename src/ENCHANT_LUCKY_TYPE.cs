/// <summary>
/// Enchant luck results; NONE is 0, and NORMAL through GREATE_LUCKY are 1 to 3.
/// </summary>
public enum ENCHANT_LUCKY_TYPE
{
	NONE,
	NORMAL,
	LUCKY,
	GREATE_LUCKY
}
