/// <summary>One row of the PvP ranking list (global or among friends).</summary>
public class UserRankData
{
	public int rank;
	public string nick = string.Empty;
	public long usn;
	public int character;
	public string img_url = string.Empty;
	public int score;
	public PROFILE_BLOCK_INFO block_info;
}
