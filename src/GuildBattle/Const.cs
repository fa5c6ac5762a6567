namespace GuildBattle
{
	public static class Const
	{
		/// <summary>Members with an entered team that a guild needs to be matched.</summary>
		public const int MinEntreeGuildMemberNum = 5;
	}
}
