/// <summary>How a player-against-player fight ended for the player (the battle field's result logos
/// are indexed by it).</summary>
public enum ResultPvP
{
	Win,
	Draw,
	Lose,
	CaptureWin,
	CaptureLose,
	None = -1
}
