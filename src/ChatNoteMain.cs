/// <summary>The notes screen's names for the note list modes (E_CHAT_NOTE_MODE).</summary>
public class ChatNoteMain
{
	public static class NOTE_MODE
	{
		public const E_CHAT_NOTE_MODE eRECV = E_CHAT_NOTE_MODE.eNM_RECEIVENOTE;
	}
}
