/// <summary>The guild matched against the player's guild in a guild occupation war.</summary>
public class GuildOpponentData
{
	public long match_no;
	public int enemy_guild_no;
	public int enemy_guild_level;
	public string enemy_guild_name = string.Empty;
	public int enemy_rank_no;
	public int enemy_battle_point;
	public int enemy_match_user_count;
	public int enemy_guild_member_count;
}
