/// <summary>
/// Write is 0 and therefore the default.
/// </summary>
public enum E_NOTE_MODE
{
	eNM_WRITE,
	eNM_REPLY,
	eNM_WRITETO,
	eNM_MENU,
	eNM_DELETE,
	eNM_NONE = -1
}
