namespace GuildBattle
{
	/// <summary>One member's attacks on the stone: its team and the score of each attack.</summary>
	public class GuildBattleStoneLogInfo
	{
		public string name = string.Empty;
		public DeckInfo deckInfo = new DeckInfo(1, 3);
		public int attackCount;
		/// <summary>Scores of the first and second attack, below 0 when there is none.</summary>
		public long scoreFrist = -1;
		public long scoreSecond = -1;
	}
}
