/// <summary>The player's progress in the dice event: board position, round and throws left.</summary>
public class DiceEventInfo
{
	public int curPosition;
	public int curRound;
	public int tryCount;
}
