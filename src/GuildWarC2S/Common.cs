/*
 * Assigns the client-to-server message IDs as ProudNet RmiID constants and gathers them into one
 * array. The IDs run without gaps from 10001 to 10020, a block that does not overlap the
 * 20001–20040 replies and notifications in GuildWarS2C.
 */
namespace GuildWarC2S
{
	class Common
	{
		/// <summary>
		/// Each value is a const, so code built against it embeds the number itself; changing one
		/// means recompiling every user, and both ends of the connection must agree on the same
		/// value.
		/// </summary>
		public const Nettention.Proud.RmiID RequestLogin = (Nettention.Proud.RmiID)10001;
		public const Nettention.Proud.RmiID RequestJoinGuildWar = (Nettention.Proud.RmiID)10002;
		public const Nettention.Proud.RmiID RequestRoomInfo = (Nettention.Proud.RmiID)10003;
		public const Nettention.Proud.RmiID RequestPlaceUnitOnTile = (Nettention.Proud.RmiID)10004;
		public const Nettention.Proud.RmiID RequestWithdrawUnitOnTile = (Nettention.Proud.RmiID)10005;
		public const Nettention.Proud.RmiID RequestMyInfo = (Nettention.Proud.RmiID)10006;
		public const Nettention.Proud.RmiID RequestBattleStart = (Nettention.Proud.RmiID)10007;
		public const Nettention.Proud.RmiID RequestDamage = (Nettention.Proud.RmiID)10008;
		public const Nettention.Proud.RmiID RequestDead = (Nettention.Proud.RmiID)10009;
		public const Nettention.Proud.RmiID RequestValidateBattle = (Nettention.Proud.RmiID)10010;
		public const Nettention.Proud.RmiID RequestSelectMagicBook = (Nettention.Proud.RmiID)10011;
		public const Nettention.Proud.RmiID RequestUseMagicBook = (Nettention.Proud.RmiID)10012;
		public const Nettention.Proud.RmiID RequestTileMagicBookReward = (Nettention.Proud.RmiID)10013;
		public const Nettention.Proud.RmiID RequestRemindBattleTime = (Nettention.Proud.RmiID)10014;
		public const Nettention.Proud.RmiID IamAlive = (Nettention.Proud.RmiID)10015;
		public const Nettention.Proud.RmiID RequestMessage = (Nettention.Proud.RmiID)10016;
		public const Nettention.Proud.RmiID Echo = (Nettention.Proud.RmiID)10017;
		public const Nettention.Proud.RmiID RequestCommand = (Nettention.Proud.RmiID)10018;
		public const Nettention.Proud.RmiID RequestCancelCommand = (Nettention.Proud.RmiID)10019;
		public const Nettention.Proud.RmiID RequestSetVoiceTalkID = (Nettention.Proud.RmiID)10020;
		
		/// <summary>
		/// Holds all twenty constants above, each once and in declaration order, so index i holds
		/// ID 10001 + i; a new ID has to be added here as well as declared, and keeping the order
		/// keeps that formula true.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] {
			RequestLogin,
			RequestJoinGuildWar,
			RequestRoomInfo,
			RequestPlaceUnitOnTile,
			RequestWithdrawUnitOnTile,
			RequestMyInfo,
			RequestBattleStart,
			RequestDamage,
			RequestDead,
			RequestValidateBattle,
			RequestSelectMagicBook,
			RequestUseMagicBook,
			RequestTileMagicBookReward,
			RequestRemindBattleTime,
			IamAlive,
			RequestMessage,
			Echo,
			RequestCommand,
			RequestCancelCommand,
			RequestSetVoiceTalkID
		};
	}
}
