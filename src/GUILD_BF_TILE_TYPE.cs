/// <summary>
/// Names for tile kinds (GUILD_BF_TILE) as the guild war field screens compare them: a filler
/// cell of the grid (NONE) and the guild's camp (CAMPSITE, the start tile).
/// </summary>
public static class GUILD_BF_TILE_TYPE
{
	public const GUILD_BF_TILE NONE = GUILD_BF_TILE.NONE;
	public const GUILD_BF_TILE CAMPSITE = GUILD_BF_TILE.START;
}
