/// <summary>
/// Recommendation tabs in order; END equals 2, the tab count.
/// </summary>
public enum CHARACTER_RECOMMEND_TAB
{
	DUNGEON,
	PVP,
	END
}
