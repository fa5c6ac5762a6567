/// <summary>A guild of the guild square's ranking.</summary>
public class GuildRankData
{
	public int gid;
	public int rank;
	public int level;
	public int point;
	public string name = string.Empty;
	public string intro = string.Empty;
}
