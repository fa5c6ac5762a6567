/// <summary>
/// Recommendation kinds with bit values 0x1, 0x4, 0x10 and 0x40, so each can be tested on its own.
/// </summary>
public enum CHARACTER_RECOMMEND
{
	NONE = 0x0,
	DUNGEON = 0x1,
	PVP = 0x4,
	FUSION_DUNGEON = 0x10,
	FUSION_PVP = 0x40
}
