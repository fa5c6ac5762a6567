/*
 * Gives each peer-to-peer call a fixed Nettention.Proud.RmiID constant and collects all of them,
 * in declaration order, in RmiIDList. Both ends of a call must agree on its number, so an existing
 * number can be neither changed nor reused.
 */
namespace GameRoomServerC2C
{
	/// <summary>
	/// RMI numbers of the peer-to-peer calls between game room clients, 5001 to 5013,
	/// as this group's proxy writes them; its stub matches incoming calls against them.
	/// </summary>
	internal class Common
	{
		public const Nettention.Proud.RmiID GameLeaveNotify = (Nettention.Proud.RmiID)5001;
		public const Nettention.Proud.RmiID SyncMovePlayer = (Nettention.Proud.RmiID)5002;
		public const Nettention.Proud.RmiID SyncStopPlayer = (Nettention.Proud.RmiID)5003;
		public const Nettention.Proud.RmiID SyncMoveMonster = (Nettention.Proud.RmiID)5004;
		public const Nettention.Proud.RmiID SyncStopMonster = (Nettention.Proud.RmiID)5005;
		public const Nettention.Proud.RmiID UseSkillNotify = (Nettention.Proud.RmiID)5006;
		public const Nettention.Proud.RmiID SummonUseSkillNotify = (Nettention.Proud.RmiID)5007;
		public const Nettention.Proud.RmiID GetHitInfoNotify = (Nettention.Proud.RmiID)5008;
		public const Nettention.Proud.RmiID AddBuffNotify = (Nettention.Proud.RmiID)5009;
		public const Nettention.Proud.RmiID TargetOnObjectNotify = (Nettention.Proud.RmiID)5010;
		public const Nettention.Proud.RmiID SyncMonsterPosition = (Nettention.Proud.RmiID)5011;
		public const Nettention.Proud.RmiID CharacterDropObjectNotify = (Nettention.Proud.RmiID)5012;
		/// <summary>
		/// A new call needs the next free number here and its own entry in RmiIDList below.
		/// </summary>
		public const Nettention.Proud.RmiID CharacterDropObjectDeleteNotify = (Nettention.Proud.RmiID)5013;

		/// <summary>
		/// Lists the same thirteen constants once each, in the order they are declared.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			GameLeaveNotify,
			SyncMovePlayer,
			SyncStopPlayer,
			SyncMoveMonster,
			SyncStopMonster,
			UseSkillNotify,
			SummonUseSkillNotify,
			GetHitInfoNotify,
			AddBuffNotify,
			TargetOnObjectNotify,
			SyncMonsterPosition,
			CharacterDropObjectNotify,
			CharacterDropObjectDeleteNotify,
		};
	}
}
