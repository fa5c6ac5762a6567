/// <summary>
/// Lucky bag event tabs, starting at 1 so that MISSION is 1 and LUCKYBAG 2.
/// </summary>
public enum EVENT_LUCKYBAG_TAB_TYPE
{
	MISSION = 1,
	LUCKYBAG
}
