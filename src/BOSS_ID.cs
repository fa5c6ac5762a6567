/// <summary>The weekly boss the player faces; NONE when there is none.</summary>
public enum BOSS_ID
{
	NONE = 0,
}
