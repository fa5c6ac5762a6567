/// <summary>The three places of the weekly PvP ban list (and of the team PvP scoreboard).</summary>
public enum BanCharacterPvPPosition
{
	FIRST,
	SECOND,
	THIRD,
	MAX
}
