/// <summary>The kind of an undertemple floor, as the stage table's "mode" gives it.</summary>
public enum UNDERTEMPLE_MODE
{
	NORMAL,
	BOSS,
	TOP,
	BOTTOM
}
