namespace GuildBattle
{
	/// <summary>One battle of the season log: its result, both sides' fortresses and the points won.</summary>
	public class GuildBattleSeasonLogInfo
	{
		/// <summary>1 win, 2 loss, otherwise a draw.</summary>
		public int state;
		public GuildBattleFortressInfo ally = new GuildBattleFortressInfo();
		public GuildBattleFortressInfo enemy = new GuildBattleFortressInfo();
		public int addPoint;
		/// <summary>Time left until the entry's battle (0 once it has been fought).</summary>
		public TimerData remainTime;

		public string GetRemainString()
		{
			remainTime.Elapse();
			return CommonUtil.GetTimeString(remainTime.remainTime);
		}
	}
}
