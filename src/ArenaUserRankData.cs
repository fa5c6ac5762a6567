/// <summary>One row of the grand arena ranking list.</summary>
public class ArenaUserRankData
{
	public long usn;
	public string nick = string.Empty;
	public int rank;
	public string img_url = string.Empty;
	public bool block_info;
}
