/*
 * Builds and sends server-to-client remote calls over ProudNet. Each public method packs one call
 * into a Message and hands it to RmiProxy.RmiSend. Every method follows the same path: create a
 * Message, copy the simple-packet setting from the base class's core, write a fixed numeric RmiID,
 * write the arguments in parameter order, then send. Each call has two overloads. One takes a
 * single HostID and wraps it in a one-element array; the other takes a HostID array. Both reach
 * RmiSend in the same array form with the same bytes. The class holds no state beyond its name
 * constants.
 */
using Nettention.Proud;
namespace GuildWarS2C
{
	/// <summary>
	/// Inherits core and RmiSend from RmiProxy. Every method reads this.core before writing
	/// anything, so the base class's core must be available before any send method here is called.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each remote call has one name constant, passed to RmiSend next to the numeric ID. Only
		/// the ID is written into the message body; the name travels as a separate argument to
		/// RmiSend.
		/// </summary>
		const string RmiName_ResponseLogin = "";
		const string RmiName_ResponseJoinGuildWar = "";
		const string RmiName_ResponseRoomInfo = "";
		const string RmiName_ResponsePlaceUnitOnTile = "";
		const string RmiName_ResponseWithdrawUnitOnTile = "";
		const string RmiName_ResponseMyInfo = "";
		const string RmiName_ResponseBattleStart = "";
		const string RmiName_ResponseDamageError = "";
		const string RmiName_ResponseValidateBattle = "";
		const string RmiName_ResponseSelectMagicBook = "";
		const string RmiName_ResponseUseMagicBook = "";
		const string RmiName_ResponseTileMagicBookReward = "";
		const string RmiName_NotifyTileInfo = "";
		const string RmiName_NotifyMyInfo = "";
		const string RmiName_NotifyDamage = "";
		const string RmiName_NotifyChangeUnit = "";
		const string RmiName_NotifyBattleTimeOut = "";
		const string RmiName_NotifyBattleEnd = "";
		const string RmiName_NotifyAddBattleMember = "";
		const string RmiName_NotifyRemoveBattleMember = "";
		const string RmiName_NotifyGuildResourceInfo = "";
		const string RmiName_NotifyBothGuildResourceInfo = "";
		const string RmiName_NotifyMagicBookInfo = "";
		const string RmiName_NotifyMagicBookStart = "";
		const string RmiName_NotifyMagicBookExpired = "";
		const string RmiName_NotifyDefenseUnit = "";
		const string RmiName_NotifyGameOver = "";
		const string RmiName_ResponseRemindBattleTime = "";
		const string RmiName_ResponseMessage = "";
		const string RmiName_ServerMessage = "";
		const string RmiName_Ping = "";
		const string RmiName_ResponseCommand = "";
		const string RmiName_ResponseCancelCommand = "";
		const string RmiName_NotifyCommand = "";
		const string RmiName_NotifyMyContribution = "";
		const string RmiName_NotifyOnlineUserCount = "";
		const string RmiName_NotifyVoiceTalkID = "";
		const string RmiName_NotifyAddOnlineMember = "";
		const string RmiName_NotifyRemoveOnlineMember = "";
		const string RmiName_ResponseDamage = "";
		const string RmiName_First = "";

		/// <summary>
		/// Sends call 20001 to one host, with the eGwERROR value as its only payload. The bool
		/// returned is whatever RmiSend reports for the send.
		/// </summary>
		public bool ResponseLogin(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			// Each call builds a new Message, so nothing written by an earlier send carries over
			// into this one.
			Message __msg = new Message();
			// Read from core on every call, so a change to the core's simple-packet mode applies
			// to the next message built without rebuilding the proxy.
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			// The ID is written before any argument so that a reader can tell which call the
			// following bytes belong to. Both overloads of a call must use the same literal, or
			// their messages would not match.
			RmiID __rmiID = (RmiID)20001;
			__msg.Write(__rmiID);
			// gwmar.Write handles the game's own types, including the eGwERROR enum; for this
			// call, that one value is the entire payload.
			gwmar.Write(__msg,error);
			// Turns the single target into the array form that RmiSend takes, so both overloads
			// end in the same send call.
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			// Passes the message together with the name constant and the ID used in the header,
			// and returns RmiSend's result unchanged.
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseLogin, __rmiID);
		}

		/// <summary>
		/// Array form of call 20001. The message is built once and handed to RmiSend with the whole
		/// remotes array, instead of building one message per host.
		/// </summary>
		public bool ResponseLogin(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20001;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseLogin, __rmiID);
		}

		/// <summary>
		/// Sends call 20002 to one host. Like 20001, its payload is just the eGwERROR value, so
		/// only the ID tells the two apart on the wire.
		/// </summary>
		public bool ResponseJoinGuildWar(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20002;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseJoinGuildWar, __rmiID);
		}

		/// <summary>
		/// Array form of call 20002; the bytes are identical to the single-host overload.
		/// </summary>
		public bool ResponseJoinGuildWar(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20002;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseJoinGuildWar, __rmiID);
		}

		/// <summary>
		/// Sends call 20003: eGwERROR first, then a GwRoomInfo. Both go through gwmar.
		/// </summary>
		public bool ResponseRoomInfo(HostID remote, RmiContext rmiContext, eGwERROR error, GwRoomInfo room_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20003;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			// room_info is written after error. Swapping these two writes would change the layout
			// of call 20003 for anything that decodes it.
			gwmar.Write(__msg,room_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseRoomInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20003, with the same field order: error, then room_info.
		/// </summary>
		public bool ResponseRoomInfo(HostID[] remotes, RmiContext rmiContext, eGwERROR error, GwRoomInfo room_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20003;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,room_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseRoomInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20004 with three gwmar-written fields in this order: error, field_tile,
		/// my_info.
		/// </summary>
		public bool ResponsePlaceUnitOnTile(HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20004;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,field_tile);
			gwmar.Write(__msg,my_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponsePlaceUnitOnTile, __rmiID);
		}

		/// <summary>
		/// Array form of call 20004, with the same three fields in the same order.
		/// </summary>
		public bool ResponsePlaceUnitOnTile(HostID[] remotes, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20004;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,field_tile);
			gwmar.Write(__msg,my_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponsePlaceUnitOnTile, __rmiID);
		}

		/// <summary>
		/// Sends call 20005. The layout matches 20004 (error, field_tile, my_info), so a reader can
		/// tell a withdraw from a place only by the ID.
		/// </summary>
		public bool ResponseWithdrawUnitOnTile(HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20005;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,field_tile);
			gwmar.Write(__msg,my_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseWithdrawUnitOnTile, __rmiID);
		}

		/// <summary>
		/// Array form of call 20005.
		/// </summary>
		public bool ResponseWithdrawUnitOnTile(HostID[] remotes, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20005;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,field_tile);
			gwmar.Write(__msg,my_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseWithdrawUnitOnTile, __rmiID);
		}

		/// <summary>
		/// Sends call 20006: error, then my_info, both through gwmar.
		/// </summary>
		public bool ResponseMyInfo(HostID remote, RmiContext rmiContext, eGwERROR error, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20006;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,my_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseMyInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20006.
		/// </summary>
		public bool ResponseMyInfo(HostID[] remotes, RmiContext rmiContext, eGwERROR error, GwMyInfo my_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20006;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg,my_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMyInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20007: error, a GwDefenseUnit, then two single bytes. For example, behavior 2
		/// and behaviorBefore 1 are written after the unit as byte 2, then byte 1.
		/// </summary>
		public bool ResponseBattleStart(HostID remote, RmiContext rmiContext, eGwERROR error, GwDefenseUnit defense_unit, byte behavior, byte behaviorBefore)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20007;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg, defense_unit);
			// The two bytes go through the ProudNet marshaler rather than gwmar. behavior is
			// written before behaviorBefore, so swapping the arguments swaps them on the wire.
			Nettention.Proud.Marshaler.Write(__msg,behavior);
			Nettention.Proud.Marshaler.Write(__msg,behaviorBefore);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseBattleStart, __rmiID);
		}

		/// <summary>
		/// Array form of call 20007, with the same order: error, defense_unit, behavior,
		/// behaviorBefore.
		/// </summary>
		public bool ResponseBattleStart(HostID[] remotes, RmiContext rmiContext, eGwERROR error, GwDefenseUnit defense_unit, byte behavior, byte behaviorBefore)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20007;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			gwmar.Write(__msg, defense_unit);
			Nettention.Proud.Marshaler.Write(__msg,behavior);
			Nettention.Proud.Marshaler.Write(__msg,behaviorBefore);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseBattleStart, __rmiID);
		}

		/// <summary>
		/// Sends call 20008, whose payload is only the eGwERROR value.
		/// </summary>
		public bool ResponseDamageError(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20008;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseDamageError, __rmiID);
		}

		/// <summary>
		/// Array form of call 20008.
		/// </summary>
		public bool ResponseDamageError(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20008;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseDamageError, __rmiID);
		}

		/// <summary>
		/// Sends call 20009, which again carries only the eGwERROR value after the ID.
		/// </summary>
		public bool ResponseValidateBattle(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20009;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseValidateBattle, __rmiID);
		}

		/// <summary>
		/// Array form of call 20009.
		/// </summary>
		public bool ResponseValidateBattle(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20009;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseValidateBattle, __rmiID);
		}

		/// <summary>
		/// Sends call 20010: error, then magic_id as a 16-bit unsigned value, so ids range from 0
		/// to 65535.
		/// </summary>
		public bool ResponseSelectMagicBook(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20010;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseSelectMagicBook, __rmiID);
		}

		/// <summary>
		/// Array form of call 20010.
		/// </summary>
		public bool ResponseSelectMagicBook(HostID[] remotes, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20010;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseSelectMagicBook, __rmiID);
		}

		/// <summary>
		/// Sends call 20011. It has the same error-plus-ushort layout as 20010 and differs only in
		/// the ID.
		/// </summary>
		public bool ResponseUseMagicBook(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20011;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseUseMagicBook, __rmiID);
		}

		/// <summary>
		/// Array form of call 20011.
		/// </summary>
		public bool ResponseUseMagicBook(HostID[] remotes, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20011;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseUseMagicBook, __rmiID);
		}

		/// <summary>
		/// Sends call 20012, the third call with the error-plus-magic_id layout. Calls 20010, 20011
		/// and 20012 are told apart only by their IDs.
		/// </summary>
		public bool ResponseTileMagicBookReward(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20012;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseTileMagicBookReward, __rmiID);
		}

		/// <summary>
		/// Array form of call 20012.
		/// </summary>
		public bool ResponseTileMagicBookReward(HostID[] remotes, RmiContext rmiContext, eGwERROR error, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20012;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseTileMagicBookReward, __rmiID);
		}

		/// <summary>
		/// Sends call 20013, the first call here with no eGwERROR field. tile_index is written
		/// first as one byte, so it can hold 0 to 255, followed by the GwFieldTile.
		/// </summary>
		public bool NotifyTileInfo(HostID remote, RmiContext rmiContext, byte tile_index, GwFieldTile field_tile)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20013;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg,field_tile);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyTileInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20013, with tile_index before field_tile.
		/// </summary>
		public bool NotifyTileInfo(HostID[] remotes, RmiContext rmiContext, byte tile_index, GwFieldTile field_tile)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20013;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg,field_tile);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyTileInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20014. Unlike most calls, the object comes first: my_info through gwmar, then
		/// notify_type as a single byte.
		/// </summary>
		public bool NotifyMyInfo(HostID remote, RmiContext rmiContext, GwMyInfo my_info, byte notify_type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20014;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,my_info);
			Nettention.Proud.Marshaler.Write(__msg,notify_type);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyMyInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20014, with my_info before notify_type.
		/// </summary>
		public bool NotifyMyInfo(HostID[] remotes, RmiContext rmiContext, GwMyInfo my_info, byte notify_type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20014;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,my_info);
			Nettention.Proud.Marshaler.Write(__msg,notify_type);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMyInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20015 with six fields. Example: NotifyDamage(remote, ctx, 3, unit, 120, 0,
		/// hitter, 1) writes ID 20015, then byte 3, unit, ulong 120, ulong 0, hitter, and byte 1,
		/// in that order.
		/// </summary>
		public bool NotifyDamage(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit, ulong blue_damage, ulong red_damage, GwBattleUserInfo hitter,byte hitter_team_color)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20015;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			// Both damage values are 64-bit unsigned, with blue written before red. A reader that
			// swaps them would credit the wrong side.
			Nettention.Proud.Marshaler.Write(__msg,blue_damage);
			Nettention.Proud.Marshaler.Write(__msg,red_damage);
			// The hitter is a GwBattleUserInfo written through gwmar. Its team color follows as a
			// separate byte rather than being part of it.
			gwmar.Write(__msg, hitter);
			Nettention.Proud.Marshaler.Write(__msg, hitter_team_color);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyDamage, __rmiID);
		}

		/// <summary>
		/// Array form of call 20015, with the same six fields in the same order.
		/// </summary>
		public bool NotifyDamage(HostID[] remotes, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit, ulong blue_damage, ulong red_damage, GwBattleUserInfo hitter, byte hitter_team_color)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20015;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			Nettention.Proud.Marshaler.Write(__msg,blue_damage);
			Nettention.Proud.Marshaler.Write(__msg,red_damage);
			gwmar.Write(__msg, hitter);
			Nettention.Proud.Marshaler.Write(__msg, hitter_team_color);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyDamage, __rmiID);
		}

		/// <summary>
		/// Sends call 20016: tile_index as a byte, then a GwDefenseUnit.
		/// </summary>
		public bool NotifyChangeUnit(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20016;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyChangeUnit, __rmiID);
		}

		/// <summary>
		/// Array form of call 20016.
		/// </summary>
		public bool NotifyChangeUnit(HostID[] remotes, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20016;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyChangeUnit, __rmiID);
		}

		/// <summary>
		/// Sends call 20017. It shares the tile_index-plus-defense_unit layout with 20016 and
		/// 20026, so the ID alone separates them.
		/// </summary>
		public bool NotifyBattleTimeOut(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20017;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyBattleTimeOut, __rmiID);
		}

		/// <summary>
		/// Array form of call 20017.
		/// </summary>
		public bool NotifyBattleTimeOut(HostID[] remotes, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20017;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyBattleTimeOut, __rmiID);
		}

		/// <summary>
		/// Sends call 20018, the largest payload here. The order is: tile_index, capture_state,
		/// field_tile, blue_info, red_info, blue_magic_book_info, red_magic_book_info, and
		/// magic_book_cooltime. Blue always precedes red in each pair.
		/// </summary>
		public bool NotifyBattleEnd(HostID remote, RmiContext rmiContext, byte tile_index, byte capture_state, GwFieldTile field_tile, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info, GwMagicBookInfo blue_magic_book_info, GwMagicBookInfo red_magic_book_info, uint magic_book_cooltime)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20018;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			// capture_state is written as a raw byte straight after tile_index. Its values are not
			// checked here.
			Nettention.Proud.Marshaler.Write(__msg,capture_state);
			gwmar.Write(__msg, field_tile);
			gwmar.Write(__msg, blue_info);
			gwmar.Write(__msg, red_info);
			gwmar.Write(__msg, blue_magic_book_info);
			gwmar.Write(__msg, red_magic_book_info);
			// The cooltime goes last, as a 32-bit unsigned value, after both magic book infos.
			Nettention.Proud.Marshaler.Write(__msg,magic_book_cooltime);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyBattleEnd, __rmiID);
		}

		/// <summary>
		/// Array form of call 20018, with the same eight fields in the same order.
		/// </summary>
		public bool NotifyBattleEnd(HostID[] remotes, RmiContext rmiContext, byte tile_index, byte capture_state, GwFieldTile field_tile, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info, GwMagicBookInfo blue_magic_book_info, GwMagicBookInfo red_magic_book_info, uint magic_book_cooltime)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20018;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,capture_state);
			gwmar.Write(__msg, field_tile);
			gwmar.Write(__msg, blue_info);
			gwmar.Write(__msg, red_info);
			gwmar.Write(__msg, blue_magic_book_info);
			gwmar.Write(__msg, red_magic_book_info);
			Nettention.Proud.Marshaler.Write(__msg,magic_book_cooltime);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyBattleEnd, __rmiID);
		}

		/// <summary>
		/// Sends call 20019: tile_index, team_color, then the member's GwBattleUserInfo.
		/// </summary>
		public bool NotifyAddBattleMember(HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, GwBattleUserInfo user_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20019;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			gwmar.Write(__msg, user_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyAddBattleMember, __rmiID);
		}

		/// <summary>
		/// Array form of call 20019.
		/// </summary>
		public bool NotifyAddBattleMember(HostID[] remotes, RmiContext rmiContext, byte tile_index, byte team_color, GwBattleUserInfo user_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20019;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			gwmar.Write(__msg, user_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyAddBattleMember, __rmiID);
		}

		/// <summary>
		/// Sends call 20020: tile_index, team_color, and the member's usn as a 64-bit unsigned
		/// value. Where 20019 carries a full GwBattleUserInfo, this call carries only the usn.
		/// </summary>
		public bool NotifyRemoveBattleMember(HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, ulong usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20020;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyRemoveBattleMember, __rmiID);
		}

		/// <summary>
		/// Array form of call 20020.
		/// </summary>
		public bool NotifyRemoveBattleMember(HostID[] remotes, RmiContext rmiContext, byte tile_index, byte team_color, ulong usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20020;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyRemoveBattleMember, __rmiID);
		}

		/// <summary>
		/// Sends call 20021 for one side only: a team_color byte, then that side's
		/// GwGuildResourceInfo.
		/// </summary>
		public bool NotifyGuildResourceInfo(HostID remote, RmiContext rmiContext, byte team_color, GwGuildResourceInfo resource_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20021;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			gwmar.Write(__msg, resource_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyGuildResourceInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20021.
		/// </summary>
		public bool NotifyGuildResourceInfo(HostID[] remotes, RmiContext rmiContext, byte team_color, GwGuildResourceInfo resource_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20021;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			gwmar.Write(__msg, resource_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyGuildResourceInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20022, which carries no color byte. The position in the message marks the
		/// side: blue_info is written first, then red_info.
		/// </summary>
		public bool NotifyBothGuildResourceInfo(HostID remote, RmiContext rmiContext, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20022;
			__msg.Write(__rmiID);
			gwmar.Write(__msg, blue_info);
			gwmar.Write(__msg, red_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyBothGuildResourceInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20022, with blue before red.
		/// </summary>
		public bool NotifyBothGuildResourceInfo(HostID[] remotes, RmiContext rmiContext, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20022;
			__msg.Write(__rmiID);
			gwmar.Write(__msg, blue_info);
			gwmar.Write(__msg, red_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyBothGuildResourceInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20023 with six fields in this order: team_color, tile_index, cooltime (uint),
		/// magic_book_info, notify_type, magic_id. Here magic_id is last, while 20024 and 20025
		/// write it first.
		/// </summary>
		public bool NotifyMagicBookInfo(HostID remote, RmiContext rmiContext, byte team_color, byte tile_index, uint cooltime, GwMagicBookInfo magic_book_info,byte notify_type,ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20023;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,cooltime);
			gwmar.Write(__msg, magic_book_info);
			Nettention.Proud.Marshaler.Write(__msg,notify_type);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyMagicBookInfo, __rmiID);
		}

		/// <summary>
		/// Array form of call 20023, with the same six-field order.
		/// </summary>
		public bool NotifyMagicBookInfo(HostID[] remotes, RmiContext rmiContext, byte team_color, byte tile_index, uint cooltime, GwMagicBookInfo magic_book_info, byte notify_type, ushort magic_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20023;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,cooltime);
			gwmar.Write(__msg, magic_book_info);
			Nettention.Proud.Marshaler.Write(__msg,notify_type);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMagicBookInfo, __rmiID);
		}

		/// <summary>
		/// Sends call 20024: magic_id (ushort) first, then team_color, tile_index, and the
		/// GwMagicBookInfo.
		/// </summary>
		public bool NotifyMagicBookStart(HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20024;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, magic_book_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyMagicBookStart, __rmiID);
		}

		/// <summary>
		/// Array form of call 20024.
		/// </summary>
		public bool NotifyMagicBookStart(HostID[] remotes, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20024;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, magic_book_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMagicBookStart, __rmiID);
		}

		/// <summary>
		/// Sends call 20025. Its layout is identical to 20024, so start and expiry differ on the
		/// wire only by ID.
		/// </summary>
		public bool NotifyMagicBookExpired(HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20025;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, magic_book_info);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyMagicBookExpired, __rmiID);
		}

		/// <summary>
		/// Array form of call 20025.
		/// </summary>
		public bool NotifyMagicBookExpired(HostID[] remotes, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20025;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,magic_id);
			Nettention.Proud.Marshaler.Write(__msg,team_color);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, magic_book_info);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMagicBookExpired, __rmiID);
		}

		/// <summary>
		/// Sends call 20026: tile_index, then a GwDefenseUnit, the same layout as 20016 and 20017.
		/// </summary>
		public bool NotifyDefenseUnit(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20026;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyDefenseUnit, __rmiID);
		}

		/// <summary>
		/// Array form of call 20026.
		/// </summary>
		public bool NotifyDefenseUnit(HostID[] remotes, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20026;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			gwmar.Write(__msg, defense_unit);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyDefenseUnit, __rmiID);
		}

		/// <summary>
		/// Sends call 20027 with no arguments: the message body is just the RmiID.
		/// </summary>
		public bool NotifyGameOver(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20027;
			__msg.Write(__rmiID);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyGameOver, __rmiID);
		}

		/// <summary>
		/// Array form of call 20027, again carrying only the ID.
		/// </summary>
		public bool NotifyGameOver(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20027;
			__msg.Write(__rmiID);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyGameOver, __rmiID);
		}

		/// <summary>
		/// Sends call 20028: tile_index as a byte, then remain_time as a 32-bit unsigned value.
		/// </summary>
		public bool ResponseRemindBattleTime(HostID remote, RmiContext rmiContext, byte tile_index, uint remain_time)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20028;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,remain_time);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseRemindBattleTime, __rmiID);
		}

		/// <summary>
		/// Array form of call 20028.
		/// </summary>
		public bool ResponseRemindBattleTime(HostID[] remotes, RmiContext rmiContext, byte tile_index, uint remain_time)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20028;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,remain_time);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseRemindBattleTime, __rmiID);
		}

		/// <summary>
		/// Sends call 20029: msgType as an int, then the string, both through the ProudNet
		/// marshaler. This call has no eGwERROR field.
		/// </summary>
		public bool ResponseMessage(HostID remote, RmiContext rmiContext,int msgType,string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20029;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,msgType);
			Nettention.Proud.Marshaler.Write(__msg,message);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseMessage, __rmiID);
		}

		/// <summary>
		/// Array form of call 20029, with msgType before message.
		/// </summary>
		public bool ResponseMessage(HostID[] remotes, RmiContext rmiContext, int msgType, string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20029;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,msgType);
			Nettention.Proud.Marshaler.Write(__msg,message);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMessage, __rmiID);
		}

		/// <summary>
		/// Sends call 20030: the eGwERROR value through gwmar, then a string through the ProudNet
		/// marshaler.
		/// </summary>
		public bool ServerMessage(HostID remote, RmiContext rmiContext, eGwERROR error, string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20030;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,message);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ServerMessage, __rmiID);
		}

		/// <summary>
		/// Array form of call 20030.
		/// </summary>
		public bool ServerMessage(HostID[] remotes, RmiContext rmiContext, eGwERROR error, string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20030;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,message);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ServerMessage, __rmiID);
		}

		/// <summary>
		/// Sends call 20031: error, then heartbeat as an int. It is built and sent exactly like the
		/// other calls, with no timing logic in this method.
		/// </summary>
		public bool Ping(HostID remote, RmiContext rmiContext, eGwERROR error, int heartbeat)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20031;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,heartbeat);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_Ping, __rmiID);
		}

		/// <summary>
		/// Array form of call 20031.
		/// </summary>
		public bool Ping(HostID[] remotes, RmiContext rmiContext, eGwERROR error, int heartbeat)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20031;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			Nettention.Proud.Marshaler.Write(__msg,heartbeat);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_Ping, __rmiID);
		}

		/// <summary>
		/// Sends call 20032, with only the eGwERROR value as payload.
		/// </summary>
		public bool ResponseCommand(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20032;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseCommand, __rmiID);
		}

		/// <summary>
		/// Array form of call 20032.
		/// </summary>
		public bool ResponseCommand(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20032;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseCommand, __rmiID);
		}

		/// <summary>
		/// Sends call 20033. Like 20032, it carries only the error value, so the ID separates the
		/// two.
		/// </summary>
		public bool ResponseCancelCommand(HostID remote, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20033;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseCancelCommand, __rmiID);
		}

		/// <summary>
		/// Array form of call 20033.
		/// </summary>
		public bool ResponseCancelCommand(HostID[] remotes, RmiContext rmiContext, eGwERROR error)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20033;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,error);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseCancelCommand, __rmiID);
		}

		/// <summary>
		/// Sends call 20034 with three bytes: tile_index, blue_command_type, red_command_type. Blue
		/// is written before red.
		/// </summary>
		public bool NotifyCommand(HostID remote, RmiContext rmiContext, byte tile_index, byte blue_command_type, byte red_command_type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20034;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,blue_command_type);
			Nettention.Proud.Marshaler.Write(__msg,red_command_type);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyCommand, __rmiID);
		}

		/// <summary>
		/// Array form of call 20034.
		/// </summary>
		public bool NotifyCommand(HostID[] remotes, RmiContext rmiContext, byte tile_index, byte blue_command_type, byte red_command_type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20034;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,blue_command_type);
			Nettention.Proud.Marshaler.Write(__msg,red_command_type);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyCommand, __rmiID);
		}

		/// <summary>
		/// Sends call 20035: tile_index (byte), contribution (uint), then draw_win_lose as a single
		/// byte.
		/// </summary>
		public bool NotifyMyContribution(HostID remote, RmiContext rmiContext, byte tile_index, uint contribution, byte draw_win_lose)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20035;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,contribution);
			Nettention.Proud.Marshaler.Write(__msg,draw_win_lose);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyMyContribution, __rmiID);
		}

		/// <summary>
		/// Array form of call 20035.
		/// </summary>
		public bool NotifyMyContribution(HostID[] remotes, RmiContext rmiContext, byte tile_index, uint contribution, byte draw_win_lose)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20035;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,contribution);
			Nettention.Proud.Marshaler.Write(__msg,draw_win_lose);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyMyContribution, __rmiID);
		}

		/// <summary>
		/// Sends call 20036 with two ushort counts, blue then red. Each count is limited to 0–65535
		/// by its type.
		/// </summary>
		public bool NotifyOnlineUserCount(HostID remote, RmiContext rmiContext, ushort blue_count, ushort red_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20036;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,blue_count);
			Nettention.Proud.Marshaler.Write(__msg,red_count);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyOnlineUserCount, __rmiID);
		}

		/// <summary>
		/// Array form of call 20036.
		/// </summary>
		public bool NotifyOnlineUserCount(HostID[] remotes, RmiContext rmiContext, ushort blue_count, ushort red_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20036;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,blue_count);
			Nettention.Proud.Marshaler.Write(__msg,red_count);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyOnlineUserCount, __rmiID);
		}

		/// <summary>
		/// Sends call 20037: usn as a 64-bit unsigned value, then voice_talk_id as an int.
		/// </summary>
		public bool NotifyVoiceTalkID(HostID remote, RmiContext rmiContext, ulong usn, int voice_talk_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20037;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			Nettention.Proud.Marshaler.Write(__msg,voice_talk_id);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyVoiceTalkID, __rmiID);
		}

		/// <summary>
		/// Array form of call 20037, with usn before voice_talk_id.
		/// </summary>
		public bool NotifyVoiceTalkID(HostID[] remotes, RmiContext rmiContext, ulong usn, int voice_talk_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20037;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			Nettention.Proud.Marshaler.Write(__msg,voice_talk_id);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyVoiceTalkID, __rmiID);
		}

		/// <summary>
		/// Sends call 20038, whose only payload is one GwMember written through gwmar.
		/// </summary>
		public bool NotifyAddOnlineMember(HostID remote, RmiContext rmiContext, GwMember member)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20038;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,member);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyAddOnlineMember, __rmiID);
		}

		/// <summary>
		/// Array form of call 20038.
		/// </summary>
		public bool NotifyAddOnlineMember(HostID[] remotes, RmiContext rmiContext, GwMember member)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20038;
			__msg.Write(__rmiID);
			gwmar.Write(__msg,member);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyAddOnlineMember, __rmiID);
		}

		/// <summary>
		/// Sends call 20039, carrying only a 64-bit usn, whereas 20038 carries a whole GwMember.
		/// </summary>
		public bool NotifyRemoveOnlineMember(HostID remote, RmiContext rmiContext, ulong usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20039;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_NotifyRemoveOnlineMember, __rmiID);
		}

		/// <summary>
		/// Array form of call 20039.
		/// </summary>
		public bool NotifyRemoveOnlineMember(HostID[] remotes, RmiContext rmiContext, ulong usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20039;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,usn);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_NotifyRemoveOnlineMember, __rmiID);
		}

		/// <summary>
		/// Sends call 20040, the highest ID in this class: tile_index as a byte, then
		/// now_battle_total_damage as a 64-bit unsigned value.
		/// </summary>
		public bool ResponseDamage(HostID remote, RmiContext rmiContext, byte tile_index, ulong now_battle_total_damage)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20040;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,now_battle_total_damage);
			HostID[] __remote = new HostID[1];
			__remote[0] = remote;
			return base.RmiSend(__remote,rmiContext,__msg,RmiName_ResponseDamage, __rmiID);
		}

		/// <summary>
		/// Array form of call 20040.
		/// </summary>
		public bool ResponseDamage(HostID[] remotes, RmiContext rmiContext, byte tile_index, ulong now_battle_total_damage)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)20040;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg,tile_index);
			Nettention.Proud.Marshaler.Write(__msg,now_battle_total_damage);
			return base.RmiSend(remotes,rmiContext,__msg,RmiName_ResponseDamage, __rmiID);
		}

		/// <summary>
		/// Returns Common.RmiIDList rather than a list built from the literal IDs 20001 to 20040
		/// used above. Adding or renumbering a call here therefore means keeping that shared list
		/// in step as well.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}


	}
}
