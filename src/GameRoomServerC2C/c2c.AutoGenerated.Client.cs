/*
 * Builds and sends ProudNet RMI messages for a game room. Each public method packs one
 * notification's arguments into a fresh Message and hands it to the inherited RmiSend. Every
 * notification has two overloads. One takes a single HostID and wraps it in a one-element array;
 * the other takes an array of HostIDs. Both overloads of a notification write the same fields in
 * the same order. Each message starts with a fixed RmiID from 5001 to 5013, followed by the
 * arguments in parameter order. Primitives and strings go through Marshaler; the packet types,
 * Vector3 values and lists go through grmar.
 */
using System.Collections.Generic;

using Nettention.Proud;

namespace GameRoomServerC2C
{
	/// <summary>
	/// Sending side of the c2c interface. It declares no mutable fields, so each call builds its
	/// message from its own arguments. It reads core and calls RmiSend, neither of which it
	/// declares.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each method passes its own name constant to RmiSend together with the matching RmiID
		/// literal, so each constant is tied to exactly one message ID.
		/// </summary>
		const string RmiName_GameLeaveNotify = "";

		const string RmiName_SyncMovePlayer = "";

		const string RmiName_SyncStopPlayer = "";

		const string RmiName_SyncMoveMonster = "";

		const string RmiName_SyncStopMonster = "";

		const string RmiName_UseSkillNotify = "";

		const string RmiName_SummonUseSkillNotify = "";

		const string RmiName_GetHitInfoNotify = "";

		const string RmiName_AddBuffNotify = "";

		const string RmiName_TargetOnObjectNotify = "";

		const string RmiName_SyncMonsterPosition = "";

		const string RmiName_CharacterDropObjectNotify = "";

		const string RmiName_CharacterDropObjectDeleteNotify = "";

		const string RmiName_First = "";

		/// <summary>
		/// No setup is done here; everything a send needs comes from the base class and the call's
		/// arguments.
		/// </summary>
		public Proxy()
		{
		}

		/// <summary>
		/// Single-target form. The remote is placed in a one-element array so the same RmiSend path
		/// as the array overload is used, and RmiSend's bool result is returned unchanged.
		/// </summary>
		public bool GameLeaveNotify(HostID remote, RmiContext rmiContext, ulong object_id)
		{
			Message __msg = new Message();
			// Takes the simple packet mode from core at the moment of the call, so a change to
			// that mode affects only messages built afterwards.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID is written before any argument so the receiver can choose a handler before
			// reading the payload. The same literal is passed again to RmiSend, and the two must
			// stay equal.
			RmiID __msgid = (RmiID)5001;
			__msg.Write(__msgid);
			// object_id is the only payload field of this message, written as an unsigned 64-bit
			// value.
			Marshaler.Write(__msg, object_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_GameLeaveNotify , (RmiID)5001 );
		}

		/// <summary>
		/// Array form. One message is built and sent to every host in remotes. The array goes
		/// straight to RmiSend without being copied or checked here.
		/// </summary>
		public bool GameLeaveNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5001;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			return RmiSend( remotes, rmiContext, __msg, RmiName_GameLeaveNotify , (RmiID)5001 ); 
		}

		/// <summary>
		/// The wire order is object_id, then movement_info, then is_joystick. A receiver must read
		/// in exactly this order. Adding or reordering parameters changes the layout, and both
		/// overloads must be changed together to stay consistent.
		/// </summary>
		public bool SyncMovePlayer(HostID remote, RmiContext rmiContext, ulong object_id, PktMovementInfo movement_info, bool is_joystick)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5002;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			// movement_info is a packet type, so it is written by grmar rather than Marshaler.
			grmar.Write(__msg, movement_info);
			Marshaler.Write(__msg, is_joystick);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SyncMovePlayer , (RmiID)5002 );
		}

		public bool SyncMovePlayer(HostID[] remotes, RmiContext rmiContext, ulong object_id, PktMovementInfo movement_info, bool is_joystick)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5002;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, movement_info);
			Marshaler.Write(__msg, is_joystick);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SyncMovePlayer , (RmiID)5002 ); 
		}

		/// <summary>
		/// Carries only the id and a single Vector3 position. It has no movement info, unlike
		/// SyncMovePlayer.
		/// </summary>
		public bool SyncStopPlayer(HostID remote, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5003;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, position);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SyncStopPlayer , (RmiID)5003 );
		}

		public bool SyncStopPlayer(HostID[] remotes, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5003;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, position);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SyncStopPlayer , (RmiID)5003 ); 
		}

		/// <summary>
		/// Same layout as SyncMovePlayer without the trailing is_joystick flag, sent under ID 5004.
		/// </summary>
		public bool SyncMoveMonster(HostID remote, RmiContext rmiContext, ulong object_id, PktMovementInfo movement_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5004;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, movement_info);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SyncMoveMonster , (RmiID)5004 );
		}

		public bool SyncMoveMonster(HostID[] remotes, RmiContext rmiContext, ulong object_id, PktMovementInfo movement_info)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5004;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, movement_info);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SyncMoveMonster , (RmiID)5004 ); 
		}

		/// <summary>
		/// The payload layout matches SyncStopPlayer, an id followed by a Vector3. The two messages
		/// are told apart only by their IDs, 5003 and 5005.
		/// </summary>
		public bool SyncStopMonster(HostID remote, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 stop_position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5005;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, stop_position);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SyncStopMonster , (RmiID)5005 );
		}

		public bool SyncStopMonster(HostID[] remotes, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 stop_position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5005;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, stop_position);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SyncStopMonster , (RmiID)5005 ); 
		}

		/// <summary>
		/// The field order is object_id, then skill_index as a 16-bit short, then position.
		/// </summary>
		public bool UseSkillNotify(HostID remote, RmiContext rmiContext, ulong object_id, short skill_index, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5006;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, skill_index);
			grmar.Write(__msg, position);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_UseSkillNotify , (RmiID)5006 );
		}

		public bool UseSkillNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, short skill_index, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5006;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, skill_index);
			grmar.Write(__msg, position);
			return RmiSend( remotes, rmiContext, __msg, RmiName_UseSkillNotify , (RmiID)5006 ); 
		}

		/// <summary>
		/// Like UseSkillNotify, but with summon_csn, a signed 64-bit value, inserted between
		/// object_id and skill_index. A receiver must expect it in that slot.
		/// </summary>
		public bool SummonUseSkillNotify(HostID remote, RmiContext rmiContext, ulong object_id, long summon_csn, short skill_index, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5007;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, summon_csn);
			Marshaler.Write(__msg, skill_index);
			grmar.Write(__msg, position);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SummonUseSkillNotify , (RmiID)5007 );
		}

		public bool SummonUseSkillNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, long summon_csn, short skill_index, Nettention.Proud.Vector3 position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5007;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, summon_csn);
			Marshaler.Write(__msg, skill_index);
			grmar.Write(__msg, position);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SummonUseSkillNotify , (RmiID)5007 ); 
		}

		/// <summary>
		/// The whole hit_info_list is written by a single grmar call after the hitter id. How an
		/// empty list is encoded is left to grmar.
		/// </summary>
		public bool GetHitInfoNotify(HostID remote, RmiContext rmiContext, ulong hitter_object_id, List<PktHitInfo> hit_info_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5008;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, hitter_object_id);
			grmar.Write(__msg, hit_info_list);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_GetHitInfoNotify , (RmiID)5008 );
		}

		public bool GetHitInfoNotify(HostID[] remotes, RmiContext rmiContext, ulong hitter_object_id, List<PktHitInfo> hit_info_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5008;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, hitter_object_id);
			grmar.Write(__msg, hit_info_list);
			return RmiSend( remotes, rmiContext, __msg, RmiName_GetHitInfoNotify , (RmiID)5008 ); 
		}

		/// <summary>
		/// Twelve fields are written through Marshaler in parameter order: the caster id and its
		/// transform flag, the target id and its transform flag, second_target_csn, skill_index,
		/// the two buff flags, reserve01, reserve02, is_buff_sub and sub_buff_index.
		/// </summary>
		public bool AddBuffNotify(HostID remote, RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short skill_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, bool is_buff_sub, int sub_buff_index)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5009;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, caster_object_id);
			Marshaler.Write(__msg, is_caster_transform);
			Marshaler.Write(__msg, target_object_id);
			Marshaler.Write(__msg, is_target_transform);
			Marshaler.Write(__msg, second_target_csn);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, is_buff1st);
			Marshaler.Write(__msg, is_buff2nd);
			// reserve01 and reserve02 are written on every call, whatever their values, so
			// is_buff_sub and sub_buff_index always follow them.
			Marshaler.Write(__msg, reserve01);
			Marshaler.Write(__msg, reserve02);
			Marshaler.Write(__msg, is_buff_sub);
			Marshaler.Write(__msg, sub_buff_index);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_AddBuffNotify , (RmiID)5009 );
		}

		public bool AddBuffNotify(HostID[] remotes, RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short skill_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, bool is_buff_sub, int sub_buff_index)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5009;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, caster_object_id);
			Marshaler.Write(__msg, is_caster_transform);
			Marshaler.Write(__msg, target_object_id);
			Marshaler.Write(__msg, is_target_transform);
			Marshaler.Write(__msg, second_target_csn);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, is_buff1st);
			Marshaler.Write(__msg, is_buff2nd);
			Marshaler.Write(__msg, reserve01);
			Marshaler.Write(__msg, reserve02);
			Marshaler.Write(__msg, is_buff_sub);
			Marshaler.Write(__msg, sub_buff_index);
			return RmiSend( remotes, rmiContext, __msg, RmiName_AddBuffNotify , (RmiID)5009 ); 
		}

		/// <summary>
		/// Four primitives are written in order: object_id, target_object_id, skill_index as a
		/// short, and sub_ai_index as an int.
		/// </summary>
		public bool TargetOnObjectNotify(HostID remote, RmiContext rmiContext, ulong object_id, ulong target_object_id, short skill_index, int sub_ai_index)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5010;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, target_object_id);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, sub_ai_index);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_TargetOnObjectNotify , (RmiID)5010 );
		}

		public bool TargetOnObjectNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, ulong target_object_id, short skill_index, int sub_ai_index)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5010;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			Marshaler.Write(__msg, target_object_id);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, sub_ai_index);
			return RmiSend( remotes, rmiContext, __msg, RmiName_TargetOnObjectNotify , (RmiID)5010 ); 
		}

		/// <summary>
		/// This is the only message with no leading object id; its payload is just the list,
		/// written by grmar.
		/// </summary>
		public bool SyncMonsterPosition(HostID remote, RmiContext rmiContext, List<PktMonsterPositionInfo> monster_position_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5011;
			__msg.Write(__msgid);
			grmar.Write(__msg, monster_position_list);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_SyncMonsterPosition , (RmiID)5011 );
		}

		public bool SyncMonsterPosition(HostID[] remotes, RmiContext rmiContext, List<PktMonsterPositionInfo> monster_position_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5011;
			__msg.Write(__msgid);
			grmar.Write(__msg, monster_position_list);
			return RmiSend( remotes, rmiContext, __msg, RmiName_SyncMonsterPosition , (RmiID)5011 ); 
		}

		/// <summary>
		/// Uses both writers. The two Vector3 fields go through grmar, while skill_index and
		/// drop_object_name go through Marshaler between them. The receiver must read position,
		/// skill_index, name and origin_position in that order.
		/// </summary>
		public bool CharacterDropObjectNotify(HostID remote, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 position, short skill_index, string drop_object_name, Nettention.Proud.Vector3 origin_position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5012;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, position);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, drop_object_name);
			grmar.Write(__msg, origin_position);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_CharacterDropObjectNotify , (RmiID)5012 );
		}

		public bool CharacterDropObjectNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, Nettention.Proud.Vector3 position, short skill_index, string drop_object_name, Nettention.Proud.Vector3 origin_position)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5012;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, object_id);
			grmar.Write(__msg, position);
			Marshaler.Write(__msg, skill_index);
			Marshaler.Write(__msg, drop_object_name);
			grmar.Write(__msg, origin_position);
			return RmiSend( remotes, rmiContext, __msg, RmiName_CharacterDropObjectNotify , (RmiID)5012 ); 
		}

		/// <summary>
		/// drop_object_id is a signed long, unlike the unsigned object ids in the other messages,
		/// so a receiver must read it with the signed type.
		/// </summary>
		public bool CharacterDropObjectDeleteNotify(HostID remote, RmiContext rmiContext, long drop_object_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5013;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, drop_object_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes, rmiContext, __msg, RmiName_CharacterDropObjectDeleteNotify , (RmiID)5013 );
		}

		public bool CharacterDropObjectDeleteNotify(HostID[] remotes, RmiContext rmiContext, long drop_object_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)5013;
			__msg.Write(__msgid);
			Marshaler.Write(__msg, drop_object_id);
			return RmiSend( remotes, rmiContext, __msg, RmiName_CharacterDropObjectDeleteNotify , (RmiID)5013 ); 
		}

		/// <summary>
		/// Returns the shared list from Common instead of building one here. The literal IDs used
		/// by the methods above are not compared against that list in this class.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}

	}
}
