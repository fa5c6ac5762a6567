/// <summary>The warning a purchase popup adds to its item's description (none so far).</summary>
public enum WARNING_POPUP_TYPE
{
	NONE = 0,
}
