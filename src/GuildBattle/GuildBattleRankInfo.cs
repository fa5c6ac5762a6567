namespace GuildBattle
{
	/// <summary>One guild of the guild battle ranking.</summary>
	public class GuildBattleRankInfo
	{
		public int gid;
		public string name = string.Empty;
		public int guildLevel;
		public int rank;
		public long point;
	}
}
