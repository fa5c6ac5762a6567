/// <summary>
/// Write is 0 and therefore the default. A note row's button groups are indexed by the last three.
/// </summary>
public enum E_NOTE_MODE
{
	eNM_WRITE,
	eNM_REPLY,
	eNM_WRITETO,
	eNM_MENU,
	eNM_DELETE,
	eNM_NONE
}
