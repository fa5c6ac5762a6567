/// <summary>One saved team of the player: its name and the three characters in it.</summary>
public class TeamDeckData
{
	public string teamNameStr = string.Empty;
	public long csn;
	public long csn2;
	public long csn3;
}
