/*
 * Declares the three RMI message IDs for client-to-client raid sync calls, numbered 50001 to
 * 50003, and gathers them in declaration order into one shared array.
 */
using Nettention.Proud;


namespace RaidC2C
{
	internal class Common
	{
		#region group RaidC2C
		public const Nettention.Proud.RmiID SyncHP = (Nettention.Proud.RmiID)50001; // RaidC2C.SyncHP
		public const Nettention.Proud.RmiID SyncDamage = (Nettention.Proud.RmiID)50002; // RaidC2C.SyncDamage
		public const Nettention.Proud.RmiID SyncData = (Nettention.Proud.RmiID)50003; // RaidC2C.SyncData
		#endregion

		public static RmiID[] RmiIDList = new RmiID[]
		{
			SyncHP,
			SyncDamage,
			SyncData,
		};
	}
}
