namespace GuildBattle
{
	/// <summary>One guild's side of a guild battle, as the guild battle info reply gives it.</summary>
	public class GuildInfo
	{
		public int GID;
		public string guildName = string.Empty;
		public int guildLevel;
		public int winCount;
		public int loseCount;
		public int drawCount;
		public int totalWinCount;
		public int totalLoseCount;
		public int totalDrawCount;
		public long battlePoint;
		public int rank;
		public int totalRank;
	}
}
