/// <summary>
/// Character list sort options as bits 0x4, 0x8, 0x10 and 0x20.
/// </summary>
internal enum CHARLIST_SORT_MASK
{
	NONE = 0x0,
	JOIN_GUILD_BATTLE = 0x4,
	GUILD_BATTLE_CONTRIBUTION = 0x8,
	JOIN_ARENA = 0x10,
	DEFAULT = 0x20
}
