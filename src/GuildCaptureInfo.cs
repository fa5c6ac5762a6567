/// <summary>The player's guild in the guild occupation war's lobby: its guild, rank, points and members entered.</summary>
public class GuildCaptureInfo
{
	public int guild_no;
	public int guild_level;
	public string guild_name = string.Empty;
	public int rank_no;
	public int battle_point;
	public int match_user_count;
	public int guild_member_count;
}
