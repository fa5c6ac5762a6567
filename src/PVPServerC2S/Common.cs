namespace PVPServerC2S
{
	/// <summary>
	/// RMI numbers of the client-to-server calls of the chat and guild chat server, 3001 to 3010,
	/// as this group's proxy writes them; its stub matches incoming calls against them.
	/// </summary>
	internal class Common
	{
		public const Nettention.Proud.RmiID LoginByHash = (Nettention.Proud.RmiID)3001;
		public const Nettention.Proud.RmiID JoinChannel = (Nettention.Proud.RmiID)3002;
		public const Nettention.Proud.RmiID JoinGuildChannel = (Nettention.Proud.RmiID)3003;
		public const Nettention.Proud.RmiID SendChat = (Nettention.Proud.RmiID)3004;
		public const Nettention.Proud.RmiID SendGuildChat = (Nettention.Proud.RmiID)3005;
		public const Nettention.Proud.RmiID RequestGuildMemberStatus = (Nettention.Proud.RmiID)3006;
		public const Nettention.Proud.RmiID RequestGuildOnlineMemberList = (Nettention.Proud.RmiID)3007;
		public const Nettention.Proud.RmiID RequestNotifyGuildBuff = (Nettention.Proud.RmiID)3008;
		public const Nettention.Proud.RmiID RequestNotifyCaptureFriendshipAccept = (Nettention.Proud.RmiID)3009;
		public const Nettention.Proud.RmiID RequestNotifyCaptureRankBattleApply = (Nettention.Proud.RmiID)3010;

		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			LoginByHash,
			JoinChannel,
			JoinGuildChannel,
			SendChat,
			SendGuildChat,
			RequestGuildMemberStatus,
			RequestGuildOnlineMemberList,
			RequestNotifyGuildBuff,
			RequestNotifyCaptureFriendshipAccept,
			RequestNotifyCaptureRankBattleApply,
		};
	}
}
