/// <summary>
/// Sorting by date is 0 and therefore the default.
/// </summary>
public enum E_CHAT_SORT_TYPE
{
	eCST_NONE = -1,
	eCST_DATE,
	/// <summary>Another name of eCST_DATE.</summary>
	DATE = eCST_DATE,
	eCST_NICKNAME
}
