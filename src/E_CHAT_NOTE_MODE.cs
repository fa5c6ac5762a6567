/// <summary>
/// Note mode: received notes are 0 and sent notes 1.
/// </summary>
public enum E_CHAT_NOTE_MODE
{
	eNM_RECEIVENOTE,
	eNM_SENDNOTE
}
