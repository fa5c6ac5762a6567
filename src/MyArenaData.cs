/// <summary>The player's own grand arena state, as the arena summary gives it: rank, attempts used
/// today and their limit, the attack and defence cool-downs, and the attack and defence decks.</summary>
public class MyArenaData
{
	public int rank;
	public int atkCnt;
	public int limit_cnt;
	public TimerData atkCoolTime;
	public TimerData defCoolTime;
	public DeckInfo _attackDeck = new DeckInfo();
	public DeckInfo _defenceDeck = new DeckInfo();
}
