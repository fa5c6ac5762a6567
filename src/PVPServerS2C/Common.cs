/*
 * Holds one RmiID constant for each server-to-client message and gathers all twelve in RmiIDList.
 */
namespace PVPServerS2C
{
	/// <summary>
	/// RMI numbers of the server-to-client calls of the chat and guild chat server, 4001 to 4012,
	/// as this group's proxy writes them; its stub matches incoming calls against them.
	/// </summary>
	internal class Common
	{
		/// <summary>
		/// Each id is a cast integer. A value changed here no longer matches the number that call
		/// arrives with.
		/// </summary>
		public const Nettention.Proud.RmiID LoginResult = (Nettention.Proud.RmiID)4001;
		public const Nettention.Proud.RmiID Chat = (Nettention.Proud.RmiID)4002;
		public const Nettention.Proud.RmiID JoinChannelResult = (Nettention.Proud.RmiID)4003;
		public const Nettention.Proud.RmiID JoinGuildChannelResult = (Nettention.Proud.RmiID)4004;
		public const Nettention.Proud.RmiID ResponseGuildMemberStatus = (Nettention.Proud.RmiID)4005;
		public const Nettention.Proud.RmiID ResponseGuildOnlineMemberList = (Nettention.Proud.RmiID)4006;
		public const Nettention.Proud.RmiID NotifyGuildMemberOnOff = (Nettention.Proud.RmiID)4007;
		public const Nettention.Proud.RmiID ResponseNotifyGuildBuff = (Nettention.Proud.RmiID)4008;
		public const Nettention.Proud.RmiID NotifyCaptureFriendshipAccept = (Nettention.Proud.RmiID)4009;
		public const Nettention.Proud.RmiID NotifyCaptureRankBattleApply = (Nettention.Proud.RmiID)4010;
		public const Nettention.Proud.RmiID NotifyDuplicatedSession = (Nettention.Proud.RmiID)4011;
		public const Nettention.Proud.RmiID NotifyInspection = (Nettention.Proud.RmiID)4012;

		/// <summary>
		/// Lists the constants in ascending order. A message added to the group needs both a
		/// constant above and an entry here, or this list leaves it out.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			LoginResult,
			Chat,
			JoinChannelResult,
			JoinGuildChannelResult,
			ResponseGuildMemberStatus,
			ResponseGuildOnlineMemberList,
			NotifyGuildMemberOnOff,
			ResponseNotifyGuildBuff,
			NotifyCaptureFriendshipAccept,
			NotifyCaptureRankBattleApply,
			NotifyDuplicatedSession,
			NotifyInspection,
		};
	}
}
