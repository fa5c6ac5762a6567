/// <summary>
/// eDM_NONE is 0 and therefore the default.
/// </summary>
public enum E_CHAT_NOTE_DELETE_MODE
{
	eDM_NONE,
	eDM_DELETE
}
