/*
 * Assigns the server-to-client message IDs, both direct responses and notifications, as ProudNet
 * RmiID constants and gathers them into one array. The IDs run without gaps from 20001 to 20040 in
 * declaration order. The numbering follows this file's own order rather than the request numbers
 * in GuildWarC2S, so a reply cannot in general be found from its request by adding 10000.
 */
namespace GuildWarS2C
{
	class Common
	{
		/// <summary>
		/// Replies to the first seven requests do line up with a 10000 offset: RequestLogin is
		/// 10001 and ResponseLogin is 20001, through RequestBattleStart at 10007 and
		/// ResponseBattleStart at 20007.
		/// </summary>
		public const Nettention.Proud.RmiID ResponseLogin = (Nettention.Proud.RmiID)20001;
		public const Nettention.Proud.RmiID ResponseJoinGuildWar = (Nettention.Proud.RmiID)20002;
		public const Nettention.Proud.RmiID ResponseRoomInfo = (Nettention.Proud.RmiID)20003;
		public const Nettention.Proud.RmiID ResponsePlaceUnitOnTile = (Nettention.Proud.RmiID)20004;
		public const Nettention.Proud.RmiID ResponseWithdrawUnitOnTile = (Nettention.Proud.RmiID)20005;
		public const Nettention.Proud.RmiID ResponseMyInfo = (Nettention.Proud.RmiID)20006;
		public const Nettention.Proud.RmiID ResponseBattleStart = (Nettention.Proud.RmiID)20007;
		/// <summary>
		/// From here the offset breaks: 20008 is ResponseDamageError while RequestDamage is 10008,
		/// and RequestValidateBattle at 10010 shares its name with ResponseValidateBattle at 20009.
		/// </summary>
		public const Nettention.Proud.RmiID ResponseDamageError = (Nettention.Proud.RmiID)20008;
		public const Nettention.Proud.RmiID ResponseValidateBattle = (Nettention.Proud.RmiID)20009;
		public const Nettention.Proud.RmiID ResponseSelectMagicBook = (Nettention.Proud.RmiID)20010;
		public const Nettention.Proud.RmiID ResponseUseMagicBook = (Nettention.Proud.RmiID)20011;
		public const Nettention.Proud.RmiID ResponseTileMagicBookReward = (Nettention.Proud.RmiID)20012;
		public const Nettention.Proud.RmiID NotifyTileInfo = (Nettention.Proud.RmiID)20013;
		public const Nettention.Proud.RmiID NotifyMyInfo = (Nettention.Proud.RmiID)20014;
		public const Nettention.Proud.RmiID NotifyDamage = (Nettention.Proud.RmiID)20015;
		public const Nettention.Proud.RmiID NotifyChangeUnit = (Nettention.Proud.RmiID)20016;
		public const Nettention.Proud.RmiID NotifyBattleTimeOut = (Nettention.Proud.RmiID)20017;
		public const Nettention.Proud.RmiID NotifyBattleEnd = (Nettention.Proud.RmiID)20018;
		public const Nettention.Proud.RmiID NotifyAddBattleMember = (Nettention.Proud.RmiID)20019;
		public const Nettention.Proud.RmiID NotifyRemoveBattleMember = (Nettention.Proud.RmiID)20020;
		public const Nettention.Proud.RmiID NotifyGuildResourceInfo = (Nettention.Proud.RmiID)20021;
		public const Nettention.Proud.RmiID NotifyBothGuildResourceInfo = (Nettention.Proud.RmiID)20022;
		public const Nettention.Proud.RmiID NotifyMagicBookInfo = (Nettention.Proud.RmiID)20023;
		public const Nettention.Proud.RmiID NotifyMagicBookStart = (Nettention.Proud.RmiID)20024;
		public const Nettention.Proud.RmiID NotifyMagicBookExpired = (Nettention.Proud.RmiID)20025;
		public const Nettention.Proud.RmiID NotifyDefenseUnit = (Nettention.Proud.RmiID)20026;
		public const Nettention.Proud.RmiID NotifyGameOver = (Nettention.Proud.RmiID)20027;
		/// <summary>
		/// Example of the drift: RequestRemindBattleTime is 10014 but this reply is 20028, fourteen
		/// IDs past what a fixed offset would give.
		/// </summary>
		public const Nettention.Proud.RmiID ResponseRemindBattleTime = (Nettention.Proud.RmiID)20028;
		public const Nettention.Proud.RmiID ResponseMessage = (Nettention.Proud.RmiID)20029;
		public const Nettention.Proud.RmiID ServerMessage = (Nettention.Proud.RmiID)20030;
		public const Nettention.Proud.RmiID Ping = (Nettention.Proud.RmiID)20031;
		public const Nettention.Proud.RmiID ResponseCommand = (Nettention.Proud.RmiID)20032;
		public const Nettention.Proud.RmiID ResponseCancelCommand = (Nettention.Proud.RmiID)20033;
		public const Nettention.Proud.RmiID NotifyCommand = (Nettention.Proud.RmiID)20034;
		public const Nettention.Proud.RmiID NotifyMyContribution = (Nettention.Proud.RmiID)20035;
		public const Nettention.Proud.RmiID NotifyOnlineUserCount = (Nettention.Proud.RmiID)20036;
		public const Nettention.Proud.RmiID NotifyVoiceTalkID = (Nettention.Proud.RmiID)20037;
		public const Nettention.Proud.RmiID NotifyAddOnlineMember = (Nettention.Proud.RmiID)20038;
		public const Nettention.Proud.RmiID NotifyRemoveOnlineMember = (Nettention.Proud.RmiID)20039;
		/// <summary>
		/// ResponseDamage takes the last number, 20040, apart from ResponseDamageError at 20008, so
		/// the two are distinct IDs and neither can stand in for the other.
		/// </summary>
		public const Nettention.Proud.RmiID ResponseDamage = (Nettention.Proud.RmiID)20040;
		
		/// <summary>
		/// Holds all forty constants above, each once and in declaration order, so index i holds ID
		/// 20001 + i, with ResponseDamage last at index 39; a new ID belongs both in the
		/// declarations and here, and keeping the order keeps that formula true.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] {
			ResponseLogin,
			ResponseJoinGuildWar,
			ResponseRoomInfo,
			ResponsePlaceUnitOnTile,
			ResponseWithdrawUnitOnTile,
			ResponseMyInfo,
			ResponseBattleStart,
			ResponseDamageError,
			ResponseValidateBattle,
			ResponseSelectMagicBook,
			ResponseUseMagicBook,
			ResponseTileMagicBookReward,
			NotifyTileInfo,
			NotifyMyInfo,
			NotifyDamage,
			NotifyChangeUnit,
			NotifyBattleTimeOut,
			NotifyBattleEnd,
			NotifyAddBattleMember,
			NotifyRemoveBattleMember,
			NotifyGuildResourceInfo,
			NotifyBothGuildResourceInfo,
			NotifyMagicBookInfo,
			NotifyMagicBookStart,
			NotifyMagicBookExpired,
			NotifyDefenseUnit,
			NotifyGameOver,
			ResponseRemindBattleTime,
			ResponseMessage,
			ServerMessage,
			Ping,
			ResponseCommand,
			ResponseCancelCommand,
			NotifyCommand,
			NotifyMyContribution,
			NotifyOnlineUserCount,
			NotifyVoiceTalkID,
			NotifyAddOnlineMember,
			NotifyRemoveOnlineMember,
			ResponseDamage
		};
	}
}
