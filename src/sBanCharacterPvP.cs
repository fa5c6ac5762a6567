/// <summary>One banned character of the weekly PvP ban list: the character and the lowest league
/// from which the ban applies (it applies to that league and every higher one).</summary>
public struct sBanCharacterPvP
{
	[Monster.PropertyInt("ctype")]
	public int ctype;
	[Monster.PropertyEnum("league_no")]
	public E_PVPGRADE league_no;

	public void Reset()
	{
		ctype = 0;
		league_no = E_PVPGRADE.E_PG_NONE;
	}
}
