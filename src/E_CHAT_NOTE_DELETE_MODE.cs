/// <summary>
/// eDM_NONE is 0 and therefore the default.
/// </summary>
public enum E_CHAT_NOTE_DELETE_MODE
{
	eDM_NONE,
	eDM_DELETE
}

/// <summary>Another name of E_CHAT_NOTE_DELETE_MODE that the note slots use.</summary>
public static class E_NOTE_DELETE_MODE
{
	public const E_CHAT_NOTE_DELETE_MODE eDM_NONE = E_CHAT_NOTE_DELETE_MODE.eDM_NONE;
}
