/// <summary>Whether a PvP match is played normally, recorded to a log, or played back from one.</summary>
public enum RecordMode
{
	Normal = 0,
	Record,
	Play,
}
