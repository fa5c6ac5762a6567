/*
 * Fixes the wire number of every server-to-client call of the game room group, so that sender and
 * receiver agree on which method a message carries. A number changed on one side only sends the
 * message to the wrong handler or to none. The constants name the calls one by one, and RmiIDList
 * gathers the same values into one array for code that needs the whole set at once.
 */
namespace GameRoomServerS2C
{
	/// <summary>
	/// RMI numbers of the server-to-client calls of the game room server, 4001 to 4036,
	/// as this group's proxy writes them; its stub matches incoming calls against them.
	/// </summary>
	internal class Common
	{
		/// <summary>
		/// Numbering starts at 4001 and rises by one per call in declaration order, ending at 4036
		/// with GetRoomListResult. A new call would take 4037 and also need an entry at the end of
		/// RmiIDList. Being const, the values are copied into every caller at compile time, so a
		/// renumbering reaches other assemblies only when they are rebuilt.
		/// </summary>
		public const Nettention.Proud.RmiID SendFail = (Nettention.Proud.RmiID)4001;
		public const Nettention.Proud.RmiID LoginResult = (Nettention.Proud.RmiID)4002;
		public const Nettention.Proud.RmiID SendPartyChatNotify = (Nettention.Proud.RmiID)4003;
		public const Nettention.Proud.RmiID SendNewPlayerInfoInRoom = (Nettention.Proud.RmiID)4004;
		public const Nettention.Proud.RmiID SendRoomInfo = (Nettention.Proud.RmiID)4005;
		public const Nettention.Proud.RmiID GetRoomInfoNotify = (Nettention.Proud.RmiID)4006;
		public const Nettention.Proud.RmiID LockRoomNotify = (Nettention.Proud.RmiID)4007;
		public const Nettention.Proud.RmiID UnlockRoomNotify = (Nettention.Proud.RmiID)4008;
		public const Nettention.Proud.RmiID CancelSearchForRoomNotify = (Nettention.Proud.RmiID)4009;
		public const Nettention.Proud.RmiID ExitRoomNotify = (Nettention.Proud.RmiID)4010;
		public const Nettention.Proud.RmiID KickRoomMemberNofity = (Nettention.Proud.RmiID)4011;
		public const Nettention.Proud.RmiID ReadyToPlayerNotify = (Nettention.Proud.RmiID)4012;
		public const Nettention.Proud.RmiID ChangeHostInRoomNotify = (Nettention.Proud.RmiID)4013;
		public const Nettention.Proud.RmiID ExpireHostAuthority = (Nettention.Proud.RmiID)4014;
		public const Nettention.Proud.RmiID SyncStageInfo = (Nettention.Proud.RmiID)4015;
		public const Nettention.Proud.RmiID LoadingCompleteNotify = (Nettention.Proud.RmiID)4016;
		public const Nettention.Proud.RmiID GamePlayNotify = (Nettention.Proud.RmiID)4017;
		public const Nettention.Proud.RmiID GameLeaveNotify = (Nettention.Proud.RmiID)4018;
		public const Nettention.Proud.RmiID DeadPlayerNotify = (Nettention.Proud.RmiID)4019;
		public const Nettention.Proud.RmiID FakeDieNotify = (Nettention.Proud.RmiID)4020;
		public const Nettention.Proud.RmiID DeadMonsterNotify = (Nettention.Proud.RmiID)4021;
		public const Nettention.Proud.RmiID GameOverNotify = (Nettention.Proud.RmiID)4022;
		public const Nettention.Proud.RmiID GameClearNotify = (Nettention.Proud.RmiID)4023;
		public const Nettention.Proud.RmiID RevivePlayerNotify = (Nettention.Proud.RmiID)4024;
		public const Nettention.Proud.RmiID CreateMonsterNotify = (Nettention.Proud.RmiID)4025;
		public const Nettention.Proud.RmiID AppointSuperPeer = (Nettention.Proud.RmiID)4026;
		public const Nettention.Proud.RmiID DismissSuperPeer = (Nettention.Proud.RmiID)4027;
		public const Nettention.Proud.RmiID CreateRoomResult = (Nettention.Proud.RmiID)4028;
		public const Nettention.Proud.RmiID QuickJoinRoomResult = (Nettention.Proud.RmiID)4029;
		public const Nettention.Proud.RmiID TransformNotify = (Nettention.Proud.RmiID)4030;
		public const Nettention.Proud.RmiID RestoreTransformNotify = (Nettention.Proud.RmiID)4031;
		public const Nettention.Proud.RmiID AddPassiveBuffNotify = (Nettention.Proud.RmiID)4032;
		public const Nettention.Proud.RmiID UseMonsterSkillNotify = (Nettention.Proud.RmiID)4033;
		public const Nettention.Proud.RmiID SyncAINotify = (Nettention.Proud.RmiID)4034;
		public const Nettention.Proud.RmiID SyncAITargetOnNotify = (Nettention.Proud.RmiID)4035;
		public const Nettention.Proud.RmiID GetRoomListResult = (Nettention.Proud.RmiID)4036;

		/// <summary>
		/// Built from the constants above, in the same order from 4001 through 4036, once when the
		/// class is first used. It therefore follows a renumbered constant, but a new constant is
		/// left out until it is also added here.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			SendFail,
			LoginResult,
			SendPartyChatNotify,
			SendNewPlayerInfoInRoom,
			SendRoomInfo,
			GetRoomInfoNotify,
			LockRoomNotify,
			UnlockRoomNotify,
			CancelSearchForRoomNotify,
			ExitRoomNotify,
			KickRoomMemberNofity,
			ReadyToPlayerNotify,
			ChangeHostInRoomNotify,
			ExpireHostAuthority,
			SyncStageInfo,
			LoadingCompleteNotify,
			GamePlayNotify,
			GameLeaveNotify,
			DeadPlayerNotify,
			FakeDieNotify,
			DeadMonsterNotify,
			GameOverNotify,
			GameClearNotify,
			RevivePlayerNotify,
			CreateMonsterNotify,
			AppointSuperPeer,
			DismissSuperPeer,
			CreateRoomResult,
			QuickJoinRoomResult,
			TransformNotify,
			RestoreTransformNotify,
			AddPassiveBuffNotify,
			UseMonsterSkillNotify,
			SyncAINotify,
			SyncAITargetOnNotify,
			GetRoomListResult,
		};
	}
}
