/// <summary>One reward of a game mode's reward list as the server sends it: its place (index), type,
/// value, count and option text.</summary>
public struct sGamesRewardData
{
	public int index;
	public int type;
	public int value;
	public int qty;
	public string option;
}
