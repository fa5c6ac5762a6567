/*
 * Declares the fifteen RMI IDs for server-to-client raid messages, 30001 through 30015 with no
 * gaps, and a static array naming them in declaration order. The proxy in this namespace returns
 * that array from GetRmiIDList. Its send methods write matching numeric literals rather than these
 * constants, so renumbering an ID here must also be done there.
 */
using Nettention.Proud;


namespace RaidS2C
{
	internal class Common
	{
		#region group RaidS2C
		/// <summary>
		/// Each ID here has a send method of the same name in Proxy that writes the same number.
		/// </summary>
		public const Nettention.Proud.RmiID Login = (Nettention.Proud.RmiID)30001; // RaidS2C.Login
		public const Nettention.Proud.RmiID AppointSuperPeer = (Nettention.Proud.RmiID)30002; // RaidS2C.AppointSuperPeer
		public const Nettention.Proud.RmiID DismissSuperPeer = (Nettention.Proud.RmiID)30003; // RaidS2C.DismissSuperPeer
		public const Nettention.Proud.RmiID RaidStart = (Nettention.Proud.RmiID)30004; // RaidS2C.RaidStart
		public const Nettention.Proud.RmiID RaidEnd = (Nettention.Proud.RmiID)30005; // RaidS2C.RaidEnd
		public const Nettention.Proud.RmiID PlayerInfo = (Nettention.Proud.RmiID)30006; // RaidS2C.PlayerInfo
		public const Nettention.Proud.RmiID PlayerDie = (Nettention.Proud.RmiID)30007; // RaidS2C.PlayerDie
		public const Nettention.Proud.RmiID PlayerRevival = (Nettention.Proud.RmiID)30008; // RaidS2C.PlayerRevival
		public const Nettention.Proud.RmiID PlayerLeave = (Nettention.Proud.RmiID)30009; // RaidS2C.PlayerLeave
		public const Nettention.Proud.RmiID AddDamage = (Nettention.Proud.RmiID)30010; // RaidS2C.AddDamage
		public const Nettention.Proud.RmiID Pause = (Nettention.Proud.RmiID)30011; // RaidS2C.Pause
		public const Nettention.Proud.RmiID KickUser = (Nettention.Proud.RmiID)30012; // RaidS2C.KickUser
		public const Nettention.Proud.RmiID ServerCheat = (Nettention.Proud.RmiID)30013; // RaidS2C.ServerCheat
		public const Nettention.Proud.RmiID Ping = (Nettention.Proud.RmiID)30014; // RaidS2C.Ping
		public const Nettention.Proud.RmiID PhaseEnd = (Nettention.Proud.RmiID)30015; // RaidS2C.PhaseEnd
		#endregion

		/// <summary>
		/// The fifteen entries follow the order of the constants; an ID added above but left out of
		/// this array is missing from what the proxy reports.
		/// </summary>
		public static RmiID[] RmiIDList = new RmiID[]
		{
			Login,
			AppointSuperPeer,
			DismissSuperPeer,
			RaidStart,
			RaidEnd,
			PlayerInfo,
			PlayerDie,
			PlayerRevival,
			PlayerLeave,
			AddDamage,
			Pause,
			KickUser,
			ServerCheat,
			Ping,
			PhaseEnd,
		};
	}
}
