/// <summary>
/// Dungeon regions numbered from 0; NONE is -1, outside the valid range.
/// </summary>
public enum DUNGEON_REGION_TYPE
{
	NONE = -1,
	ADVENTURE,
	DESPAIR,
	HEAVEN,
	ORIENT,
	BORDERLINE,
	CHAOS
}
