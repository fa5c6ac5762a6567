/// <summary>A dungeon's difficulty (the undertemple has a normal and a hard tower).</summary>
public enum STAGE_LEVEL_TYPE
{
	NORMAL,
	HARD
}
