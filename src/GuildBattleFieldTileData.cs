/// <summary>
/// One tile of the guild war field's table (GuildBattleFieldTileDataMgr): its place on the grid,
/// kind, stage fought on it, names (as seen by the blue and the red side), the magic book group it
/// gives, and its score and reward.
/// </summary>
public class GuildBattleFieldTileData
{
	public int index;
	public int pos_x;
	public int pos_y;
	public GUILD_BF_TILE type = GUILD_BF_TILE.NORMAL;
	public int stage;
	public string name = string.Empty;
	public string name_B = string.Empty;
	public string name_R = string.Empty;
	/// <summary>E_MAGICBOOK_GROUP of a magic tile's book.</summary>
	public int skillbook;
	public int score;
	public REWARD_TYPE reward_type = REWARD_TYPE.COIN;
	public int reward;
}
