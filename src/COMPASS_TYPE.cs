/// <summary>
/// Compass mode, either normal (0) or navigation (1).
/// </summary>
public enum COMPASS_TYPE
{
	eCT_NORMAL,
	eCT_NAVI
}
