/*
 * One guild's row in the battlefield ranking, filled from server JSON by JsonParser; a rank_no of
 * 0 shows as "-" in the slot.
 */
using UnityEngine;
using JsonData;

public class BattleFieldGuildRankData : JsonParser<BattleFieldGuildRankData>
{
	public int guild_level		= 1;
	public int guild_status		= 0;

	public int guild_member_count= 0;	// ギルドメンバー数
	public int max_member_count	= 0;

	public int battle_point		= 0;
	public int guild_no			= 0;

	public string guild_name	= string.Empty;

	public int lose				= 0;
	public int win				= 0;
	public int draw				= 0;

	public int rank_no			= 0;
}
