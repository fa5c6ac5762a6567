/*
 * Assigns each client-to-server call of the game room server a fixed Nettention.Proud.RmiID,
 * numbered one after another in declaration order from CloseMe to GetRoomList, and collects all
 * thirty-four in RmiIDList. Sender and receiver must agree on these numbers, so renumbering or
 * reusing one breaks that call. The range stays clear of the peer-to-peer group's numbers, so the
 * two groups never collide.
 */
namespace GameRoomServerC2S
{
	/// <summary>
	/// RMI numbers of the client-to-server calls of the game room server, 3001 to 3034,
	/// as this group's proxy writes them; its stub matches incoming calls against them.
	/// </summary>
	internal class Common
	{
		/// <summary>
		/// These are const fields, so their numbers are compiled into every place that uses them;
		/// changing one here also needs those places rebuilt.
		/// </summary>
		public const Nettention.Proud.RmiID CloseMe = (Nettention.Proud.RmiID)3001;
		public const Nettention.Proud.RmiID LoginByHash = (Nettention.Proud.RmiID)3002;
		public const Nettention.Proud.RmiID SendPartyChat = (Nettention.Proud.RmiID)3003;
		public const Nettention.Proud.RmiID CreateRoom = (Nettention.Proud.RmiID)3004;
		public const Nettention.Proud.RmiID QuickJoinRoom = (Nettention.Proud.RmiID)3005;
		public const Nettention.Proud.RmiID CancelSearchForRoom = (Nettention.Proud.RmiID)3006;
		public const Nettention.Proud.RmiID JoinRoom = (Nettention.Proud.RmiID)3007;
		public const Nettention.Proud.RmiID GetRoomInfo = (Nettention.Proud.RmiID)3008;
		public const Nettention.Proud.RmiID ExitRoom = (Nettention.Proud.RmiID)3009;
		public const Nettention.Proud.RmiID KickRoomMember = (Nettention.Proud.RmiID)3010;
		public const Nettention.Proud.RmiID LockRoom = (Nettention.Proud.RmiID)3011;
		public const Nettention.Proud.RmiID UnlockRoom = (Nettention.Proud.RmiID)3012;
		public const Nettention.Proud.RmiID ReadyToPlay = (Nettention.Proud.RmiID)3013;
		public const Nettention.Proud.RmiID ChangeHostInRoom = (Nettention.Proud.RmiID)3014;
		public const Nettention.Proud.RmiID GameStart = (Nettention.Proud.RmiID)3015;
		public const Nettention.Proud.RmiID GamePlay = (Nettention.Proud.RmiID)3016;
		public const Nettention.Proud.RmiID GameLeave = (Nettention.Proud.RmiID)3017;
		public const Nettention.Proud.RmiID DeadPlayer = (Nettention.Proud.RmiID)3018;
		public const Nettention.Proud.RmiID FakeDie = (Nettention.Proud.RmiID)3019;
		public const Nettention.Proud.RmiID DeadMonster = (Nettention.Proud.RmiID)3020;
		public const Nettention.Proud.RmiID GameClear = (Nettention.Proud.RmiID)3021;
		public const Nettention.Proud.RmiID LoadingComplete = (Nettention.Proud.RmiID)3022;
		public const Nettention.Proud.RmiID RevivePlayer = (Nettention.Proud.RmiID)3023;
		public const Nettention.Proud.RmiID CreateMonster = (Nettention.Proud.RmiID)3024;
		public const Nettention.Proud.RmiID AddHitInfo = (Nettention.Proud.RmiID)3025;
		public const Nettention.Proud.RmiID SendPause = (Nettention.Proud.RmiID)3026;
		public const Nettention.Proud.RmiID KeepAlive = (Nettention.Proud.RmiID)3027;
		public const Nettention.Proud.RmiID Transform = (Nettention.Proud.RmiID)3028;
		public const Nettention.Proud.RmiID RestoreTransform = (Nettention.Proud.RmiID)3029;
		public const Nettention.Proud.RmiID AddPassiveBuff2 = (Nettention.Proud.RmiID)3030;
		public const Nettention.Proud.RmiID UseMonsterSkill = (Nettention.Proud.RmiID)3031;
		public const Nettention.Proud.RmiID SyncAI = (Nettention.Proud.RmiID)3032;
		public const Nettention.Proud.RmiID SyncAITargetOn = (Nettention.Proud.RmiID)3033;
		/// <summary>
		/// GetRoomList, at 3034, holds the highest number in use; the next free number in this
		/// range is 3035.
		/// </summary>
		public const Nettention.Proud.RmiID GetRoomList = (Nettention.Proud.RmiID)3034;

		/// <summary>
		/// Lists all thirty-four constants once, in declaration order. The array is written out
		/// separately from the declarations, so a new constant belongs both above and here.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			CloseMe,
			LoginByHash,
			SendPartyChat,
			CreateRoom,
			QuickJoinRoom,
			CancelSearchForRoom,
			JoinRoom,
			GetRoomInfo,
			ExitRoom,
			KickRoomMember,
			LockRoom,
			UnlockRoom,
			ReadyToPlay,
			ChangeHostInRoom,
			GameStart,
			GamePlay,
			GameLeave,
			DeadPlayer,
			FakeDie,
			DeadMonster,
			GameClear,
			LoadingComplete,
			RevivePlayer,
			CreateMonster,
			AddHitInfo,
			SendPause,
			KeepAlive,
			Transform,
			RestoreTransform,
			AddPassiveBuff2,
			UseMonsterSkill,
			SyncAI,
			SyncAITargetOn,
			GetRoomList,
		};
	}
}
