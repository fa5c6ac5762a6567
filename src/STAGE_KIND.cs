/// <summary>The kind of an ordeal stage.</summary>
public enum STAGE_KIND
{
	NORMAL = 0,
	HONEYBONUS,
	BOSS,
}
