/*
 * Holds the eleven RMI message IDs that clients send to the server for raid calls, numbered 40001
 * through 40011 with no gaps, plus a static array listing them in the same order. The constants
 * are compile-time values, so code that uses them has these numbers built in.
 */
using Nettention.Proud;


namespace RaidC2S
{
	internal class Common
	{
		#region group RaidC2S
		public const Nettention.Proud.RmiID Login = (Nettention.Proud.RmiID)40001; // RaidC2S.Login
		public const Nettention.Proud.RmiID RaidStart = (Nettention.Proud.RmiID)40002; // RaidC2S.RaidStart
		public const Nettention.Proud.RmiID RaidEnd = (Nettention.Proud.RmiID)40003; // RaidC2S.RaidEnd
		public const Nettention.Proud.RmiID PlayerDie = (Nettention.Proud.RmiID)40004; // RaidC2S.PlayerDie
		public const Nettention.Proud.RmiID PlayerRevival = (Nettention.Proud.RmiID)40005; // RaidC2S.PlayerRevival
		public const Nettention.Proud.RmiID AddDamage = (Nettention.Proud.RmiID)40006; // RaidC2S.AddDamage
		public const Nettention.Proud.RmiID Pause = (Nettention.Proud.RmiID)40007; // RaidC2S.Pause
		public const Nettention.Proud.RmiID KickUser = (Nettention.Proud.RmiID)40008; // RaidC2S.KickUser
		public const Nettention.Proud.RmiID ServerCheat = (Nettention.Proud.RmiID)40009; // RaidC2S.ServerCheat
		public const Nettention.Proud.RmiID Ping = (Nettention.Proud.RmiID)40010; // RaidC2S.Ping
		public const Nettention.Proud.RmiID PhaseEnd = (Nettention.Proud.RmiID)40011; // RaidC2S.PhaseEnd
		#endregion

		/// <summary>
		/// This is one static, mutable array that every reader shares, so editing an element
		/// changes what all of them see, while the constants above stay fixed.
		/// </summary>
		public static RmiID[] RmiIDList = new RmiID[]
		{
			Login,
			RaidStart,
			RaidEnd,
			PlayerDie,
			PlayerRevival,
			AddDamage,
			Pause,
			KickUser,
			ServerCheat,
			Ping,
			PhaseEnd,
		};
	}
}
