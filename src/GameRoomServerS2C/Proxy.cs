/*
 * Builds and sends server-to-client remote calls over ProudNet. Each public method packs its
 * arguments into a new Message and hands it to the inherited RmiSend with a fixed RmiID from 4001
 * to 4036. Every call comes as two overloads that write identical bytes: one takes a single HostID
 * and wraps it in a one-element array, the other takes an array of HostIDs. A message starts with
 * the RmiID and then holds the arguments in parameter order, with grmar.Write for eErrorCode, the
 * Pkt types, Vector3 and lists, and Nettention.Proud.Marshaler.Write for built-in types. The only
 * state read is the inherited core, consulted on every call for its packet mode.
 */
using System.Collections.Generic;
using Nettention.Proud;
namespace GameRoomServerS2C {
	/// <summary>
	/// RmiSend and core both come from the RmiProxy base. Every method dereferences base.core, so
	/// the base must already hold a core before the first send.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
	/// <summary>
	/// Each RmiName_ constant goes to RmiSend as the name argument beside its RmiID. The name and
	/// the ID a method passes must belong to the same call, as RmiName_SendFail pairs with 4001.
	/// </summary>
	const string RmiName_SendFail="";
	const string RmiName_LoginResult="";
	const string RmiName_SendPartyChatNotify="";
	const string RmiName_SendNewPlayerInfoInRoom="";
	const string RmiName_SendRoomInfo="";
	const string RmiName_GetRoomInfoNotify="";
	const string RmiName_LockRoomNotify="";
	const string RmiName_UnlockRoomNotify="";
	const string RmiName_CancelSearchForRoomNotify="";
	const string RmiName_ExitRoomNotify="";
	const string RmiName_KickRoomMemberNofity="";
	const string RmiName_ReadyToPlayerNotify="";
	const string RmiName_ChangeHostInRoomNotify="";
	const string RmiName_ExpireHostAuthority="";
	const string RmiName_SyncStageInfo="";
	const string RmiName_LoadingCompleteNotify="";
	const string RmiName_GamePlayNotify="";
	const string RmiName_GameLeaveNotify="";
	const string RmiName_DeadPlayerNotify="";
	const string RmiName_FakeDieNotify="";
	const string RmiName_DeadMonsterNotify="";
	const string RmiName_GameOverNotify="";
	const string RmiName_GameClearNotify="";
	const string RmiName_RevivePlayerNotify="";
	const string RmiName_CreateMonsterNotify="";
	const string RmiName_AppointSuperPeer="";
	const string RmiName_DismissSuperPeer="";
	const string RmiName_CreateRoomResult="";
	const string RmiName_QuickJoinRoomResult="";
	const string RmiName_TransformNotify="";
	const string RmiName_RestoreTransformNotify="";
	const string RmiName_AddPassiveBuffNotify="";
	const string RmiName_UseMonsterSkillNotify="";
	const string RmiName_SyncAINotify="";
	const string RmiName_SyncAITargetOnNotify="";
	const string RmiName_GetRoomListResult="";
	const string RmiName_First="";
	/// <summary>
	/// The message is RmiID 4001 followed by one eErrorCode written by grmar. For example,
	/// SendFail(h, ctx, s) builds [4001][s] and sends it to the array {h}.
	/// </summary>
	public bool SendFail(HostID remote, RmiContext rmiContext ,eErrorCode state)
	{
		// A fresh Message is made per call, so no bytes from an earlier send can leak into this
		// one.
		Message __msg = new Message();
		// The packet mode is read from the core on each call instead of being cached, so a change
		// to the core's setting applies to the next message built.
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4001);
		// The ID is written before any argument because the bytes are a flat sequence. A reader
		// has to take the ID first to know which fields follow.
		__msg.Write(rmiID);
		// grmar writes the enum, so its encoded width and form are set by grmar, not by this
		// method.
		grmar.Write( __msg , state);
		// Wrapping the single remote in a one-element array lets both overloads reach RmiSend
		// through the same array-based call.
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		// The ID is passed here as well as being written into the message. The two must agree, and
		// both are 4001 for this call.
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendFail,(RmiID)4001);
	}
	/// <summary>
	/// This array overload sends the same body to every HostID in remotes. Any change to the fields
	/// must be made here and in the single-remote overload, or the two would put different layouts
	/// on the wire.
	/// </summary>
	public bool SendFail(HostID[] remotes, RmiContext rmiContext, eErrorCode state)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4001);
		__msg.Write(rmiID);
		grmar.Write( __msg , state);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendFail,(RmiID)4001);
	}
	/// <summary>
	/// Writes result with grmar, then object_id as a ulong, under ID 4002. A reader must take them
	/// in that order.
	/// </summary>
	public bool LoginResult(HostID remote, RmiContext rmiContext ,eErrorCode result, ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4002);
		__msg.Write(rmiID);
		grmar.Write( __msg , result);
		// A built-in ulong goes through Nettention.Proud.Marshaler rather than grmar. The same
		// split holds throughout the file.
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_LoginResult,(RmiID)4002);
	}
	/// <summary>
	/// Same two fields in the same order as the single-remote LoginResult, sent to every entry of
	/// remotes.
	/// </summary>
	public bool LoginResult(HostID[] remotes, RmiContext rmiContext, eErrorCode result, ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4002);
		__msg.Write(rmiID);
		grmar.Write( __msg , result);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_LoginResult,(RmiID)4002);
	}
	/// <summary>
	/// Writes six fields under 4003, in this order: ulong, ushort, string, string, int, int.
	/// Swapping any two writes would shift how every later field is read.
	/// </summary>
	public bool SendPartyChatNotify(HostID remote, RmiContext rmiContext ,ulong sender_obejct_id, ushort player_sort_index, string message, string imgUrl, int thumbnail_id, int enchant_lv)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4003);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , sender_obejct_id);
		Nettention.Proud.Marshaler.Write( __msg , player_sort_index);
		// message and imgUrl are both strings and are written back to back. Swapped arguments at a
		// call site would compile and send without complaint, with the two values exchanged.
		Nettention.Proud.Marshaler.Write( __msg , message);
		Nettention.Proud.Marshaler.Write( __msg , imgUrl);
		// thumbnail_id and enchant_lv are both int, so their order is the only thing that tells
		// them apart on the wire.
		Nettention.Proud.Marshaler.Write( __msg , thumbnail_id);
		Nettention.Proud.Marshaler.Write( __msg , enchant_lv);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendPartyChatNotify,(RmiID)4003);
	}
	/// <summary>
	/// Must keep exactly the six writes and order of the single-remote SendPartyChatNotify above.
	/// </summary>
	public bool SendPartyChatNotify(HostID[] remotes, RmiContext rmiContext, ulong sender_obejct_id, ushort player_sort_index, string message, string imgUrl, int thumbnail_id, int enchant_lv)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4003);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , sender_obejct_id);
		Nettention.Proud.Marshaler.Write( __msg , player_sort_index);
		Nettention.Proud.Marshaler.Write( __msg , message);
		Nettention.Proud.Marshaler.Write( __msg , imgUrl);
		Nettention.Proud.Marshaler.Write( __msg , thumbnail_id);
		Nettention.Proud.Marshaler.Write( __msg , enchant_lv);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendPartyChatNotify,(RmiID)4003);
	}
	/// <summary>
	/// Sends one PktRoomUserInfo under 4004. Its internal layout is decided by grmar, so this
	/// method only fixes its position right after the ID.
	/// </summary>
	public bool SendNewPlayerInfoInRoom(HostID remote, RmiContext rmiContext ,PktRoomUserInfo new_player_info)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4004);
		__msg.Write(rmiID);
		// Passing the struct through grmar means any change to how PktRoomUserInfo is encoded
		// changes this message without any edit here.
		grmar.Write( __msg , new_player_info);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendNewPlayerInfoInRoom,(RmiID)4004);
	}
	/// <summary>
	/// Identical payload to the single-remote SendNewPlayerInfoInRoom, addressed to each HostID in
	/// remotes.
	/// </summary>
	public bool SendNewPlayerInfoInRoom(HostID[] remotes, RmiContext rmiContext, PktRoomUserInfo new_player_info)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4004);
		__msg.Write(rmiID);
		grmar.Write( __msg , new_player_info);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendNewPlayerInfoInRoom,(RmiID)4004);
	}
	/// <summary>
	/// Writes a PktRoomInfo and then a List&lt;PktRoomUserInfo&gt;, both through grmar, under 4005.
	/// </summary>
	public bool SendRoomInfo(HostID remote, RmiContext rmiContext ,PktRoomInfo room_info , List<PktRoomUserInfo> room_user_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4005);
		__msg.Write(rmiID);
		grmar.Write( __msg , room_info);
		// How the list count and its elements are encoded is up to grmar. Only the list's
		// placement after room_info is fixed here.
		grmar.Write( __msg , room_user_list);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendRoomInfo,(RmiID)4005);
	}
	/// <summary>
	/// Keeps the room_info-then-list order of the single-remote SendRoomInfo.
	/// </summary>
	public bool SendRoomInfo(HostID[] remotes, RmiContext rmiContext, PktRoomInfo room_info, List<PktRoomUserInfo> room_user_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4005);
		__msg.Write(rmiID);
		grmar.Write( __msg , room_info);
		grmar.Write( __msg , room_user_list);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SendRoomInfo,(RmiID)4005);
	}
	/// <summary>
	/// Has the same field types and order as SendRoomInfo, but uses ID 4006. The ID is the only
	/// byte-level difference between the two messages.
	/// </summary>
	public bool GetRoomInfoNotify(HostID remote, RmiContext rmiContext ,PktRoomInfo room_info , List<PktRoomUserInfo> room_user_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4006);
		__msg.Write(rmiID);
		// Order matches SendRoomInfo, so a reader built for one layout can parse the other once
		// the ID has been read.
		grmar.Write( __msg , room_info);
		grmar.Write( __msg , room_user_list);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GetRoomInfoNotify,(RmiID)4006);
	}
	/// <summary>
	/// The array form of GetRoomInfoNotify writes the same two values under 4006.
	/// </summary>
	public bool GetRoomInfoNotify(HostID[] remotes, RmiContext rmiContext, PktRoomInfo room_info, List<PktRoomUserInfo> room_user_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4006);
		__msg.Write(rmiID);
		grmar.Write( __msg , room_info);
		grmar.Write( __msg , room_user_list);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GetRoomInfoNotify,(RmiID)4006);
	}
	/// <summary>
	/// Takes no arguments, so the message body is just RmiID 4007.
	/// </summary>
	public bool LockRoomNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4007);
		__msg.Write(rmiID);
		// Even with no payload, the single remote still goes through a one-element array so that
		// RmiSend receives the same shape.
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_LockRoomNotify,(RmiID)4007);
	}
	/// <summary>
	/// ID-only message 4007, sent to every entry in remotes.
	/// </summary>
	public bool LockRoomNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4007);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_LockRoomNotify,(RmiID)4007);
	}
	/// <summary>
	/// Also ID-only, with 4008. It differs from LockRoomNotify solely in the ID and name passed.
	/// </summary>
	public bool UnlockRoomNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4008);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_UnlockRoomNotify,(RmiID)4008);
	}
	/// <summary>
	/// Array form of the 4008 ID-only message.
	/// </summary>
	public bool UnlockRoomNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4008);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_UnlockRoomNotify,(RmiID)4008);
	}
	/// <summary>
	/// ID-only message 4009 with nothing written after the ID.
	/// </summary>
	public bool CancelSearchForRoomNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4009);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_CancelSearchForRoomNotify,(RmiID)4009);
	}
	/// <summary>
	/// Array form of the 4009 ID-only message.
	/// </summary>
	public bool CancelSearchForRoomNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4009);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_CancelSearchForRoomNotify,(RmiID)4009);
	}
	/// <summary>
	/// Writes ulong, ushort, ulong under 4010. exit_object_id and changed_host_object_id share a
	/// type, so only their positions first and third keep them apart.
	/// </summary>
	public bool ExitRoomNotify(HostID remote, RmiContext rmiContext ,ulong exit_object_id, ushort exit_player_sort_index, ulong changed_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4010);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , exit_object_id);
		// The ushort sits between the two ulongs. Moving it would change the offsets at which both
		// ulongs are read.
		Nettention.Proud.Marshaler.Write( __msg , exit_player_sort_index);
		Nettention.Proud.Marshaler.Write( __msg , changed_host_object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_ExitRoomNotify,(RmiID)4010);
	}
	/// <summary>
	/// Same three writes in the same order as the single-remote ExitRoomNotify.
	/// </summary>
	public bool ExitRoomNotify(HostID[] remotes, RmiContext rmiContext, ulong exit_object_id, ushort exit_player_sort_index, ulong changed_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4010);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , exit_object_id);
		Nettention.Proud.Marshaler.Write( __msg , exit_player_sort_index);
		Nettention.Proud.Marshaler.Write( __msg , changed_host_object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_ExitRoomNotify,(RmiID)4010);
	}
	/// <summary>
	/// Sends one ulong, kick_object_id, under 4011.
	/// </summary>
	public bool KickRoomMemberNofity(HostID remote, RmiContext rmiContext ,ulong kick_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4011);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , kick_object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_KickRoomMemberNofity,(RmiID)4011);
	}
	/// <summary>
	/// Array form of 4011 with the same single ulong.
	/// </summary>
	public bool KickRoomMemberNofity(HostID[] remotes, RmiContext rmiContext, ulong kick_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4011);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , kick_object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_KickRoomMemberNofity,(RmiID)4011);
	}
	/// <summary>
	/// Writes ulong, ushort, bool under 4012, with the bool last.
	/// </summary>
	public bool ReadyToPlayerNotify(HostID remote, RmiContext rmiContext ,ulong object_id, ushort player_sort_index, bool is_ready)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4012);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , player_sort_index);
		// Marshaler writes the bool after the ushort, so a reader takes the flag only after both
		// identifiers.
		Nettention.Proud.Marshaler.Write( __msg , is_ready);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_ReadyToPlayerNotify,(RmiID)4012);
	}
	/// <summary>
	/// Must keep the ulong, ushort, bool order of the single-remote ReadyToPlayerNotify.
	/// </summary>
	public bool ReadyToPlayerNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, ushort player_sort_index, bool is_ready)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4012);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , player_sort_index);
		Nettention.Proud.Marshaler.Write( __msg , is_ready);
		return RmiSend(remotes,rmiContext,__msg,RmiName_ReadyToPlayerNotify,(RmiID)4012);
	}
	/// <summary>
	/// One ulong, new_host_object_id, under 4013.
	/// </summary>
	public bool ChangeHostInRoomNotify(HostID remote, RmiContext rmiContext ,ulong new_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4013);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , new_host_object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_ChangeHostInRoomNotify,(RmiID)4013);
	}
	/// <summary>
	/// Array form of 4013 with the same single ulong.
	/// </summary>
	public bool ChangeHostInRoomNotify(HostID[] remotes, RmiContext rmiContext, ulong new_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4013);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , new_host_object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_ChangeHostInRoomNotify,(RmiID)4013);
	}
	/// <summary>
	/// ID-only message 4014.
	/// </summary>
	public bool ExpireHostAuthority(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4014);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_ExpireHostAuthority,(RmiID)4014);
	}
	/// <summary>
	/// Array form of the 4014 ID-only message.
	/// </summary>
	public bool ExpireHostAuthority(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4014);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_ExpireHostAuthority,(RmiID)4014);
	}
	/// <summary>
	/// Sends one List&lt;short&gt; through grmar under 4015. Element width and count encoding
	/// follow grmar.
	/// </summary>
	public bool SyncStageInfo(HostID remote, RmiContext rmiContext ,List< short > ai_random_table)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4015);
		__msg.Write(rmiID);
		grmar.Write( __msg , ai_random_table);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncStageInfo,(RmiID)4015);
	}
	/// <summary>
	/// Array form of 4015. The list is written whole by a single grmar call.
	/// </summary>
	public bool SyncStageInfo(HostID[] remotes, RmiContext rmiContext, List<short> ai_random_table)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4015);
		__msg.Write(rmiID);
		grmar.Write( __msg , ai_random_table);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncStageInfo,(RmiID)4015);
	}
	/// <summary>
	/// One List&lt;ulong&gt; through grmar under 4016.
	/// </summary>
	public bool LoadingCompleteNotify(HostID remote, RmiContext rmiContext ,List< ulong > loading_complete_members)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4016);
		__msg.Write(rmiID);
		grmar.Write( __msg , loading_complete_members);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_LoadingCompleteNotify,(RmiID)4016);
	}
	/// <summary>
	/// Array form of 4016 with the same list write.
	/// </summary>
	public bool LoadingCompleteNotify(HostID[] remotes, RmiContext rmiContext, List<ulong> loading_complete_members)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4016);
		__msg.Write(rmiID);
		grmar.Write( __msg , loading_complete_members);
		return RmiSend(remotes,rmiContext,__msg,RmiName_LoadingCompleteNotify,(RmiID)4016);
	}
	/// <summary>
	/// ID-only message 4017.
	/// </summary>
	public bool GamePlayNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4017);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GamePlayNotify,(RmiID)4017);
	}
	/// <summary>
	/// Array form of the 4017 ID-only message.
	/// </summary>
	public bool GamePlayNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4017);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GamePlayNotify,(RmiID)4017);
	}
	/// <summary>
	/// Two ulongs under 4018, object_id and then changed_host_object_id. Both have the same type,
	/// so swapping them would go undetected on the wire.
	/// </summary>
	public bool GameLeaveNotify(HostID remote, RmiContext rmiContext ,ulong object_id, ulong changed_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4018);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , changed_host_object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameLeaveNotify,(RmiID)4018);
	}
	/// <summary>
	/// Keeps the object_id-then-changed_host_object_id order of the single-remote GameLeaveNotify.
	/// </summary>
	public bool GameLeaveNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, ulong changed_host_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4018);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , changed_host_object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameLeaveNotify,(RmiID)4018);
	}
	/// <summary>
	/// IDs 4019, 4020 and 4021 all carry the same single ulong. The RmiID is the only thing
	/// separating these three messages.
	/// </summary>
	public bool DeadPlayerNotify(HostID remote, RmiContext rmiContext ,ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4019);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_DeadPlayerNotify,(RmiID)4019);
	}
	/// <summary>
	/// Array form of 4019 with one ulong.
	/// </summary>
	public bool DeadPlayerNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4019);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_DeadPlayerNotify,(RmiID)4019);
	}
	/// <summary>
	/// Same one-ulong layout as 4019, sent with ID 4020.
	/// </summary>
	public bool FakeDieNotify(HostID remote, RmiContext rmiContext ,ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4020);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_FakeDieNotify,(RmiID)4020);
	}
	/// <summary>
	/// Array form of 4020.
	/// </summary>
	public bool FakeDieNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4020);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_FakeDieNotify,(RmiID)4020);
	}
	/// <summary>
	/// Same one-ulong layout again, with ID 4021.
	/// </summary>
	public bool DeadMonsterNotify(HostID remote, RmiContext rmiContext ,ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4021);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_DeadMonsterNotify,(RmiID)4021);
	}
	/// <summary>
	/// Array form of 4021.
	/// </summary>
	public bool DeadMonsterNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4021);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_DeadMonsterNotify,(RmiID)4021);
	}
	/// <summary>
	/// ID-only message 4022.
	/// </summary>
	public bool GameOverNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4022);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameOverNotify,(RmiID)4022);
	}
	/// <summary>
	/// Array form of the 4022 ID-only message.
	/// </summary>
	public bool GameOverNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4022);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameOverNotify,(RmiID)4022);
	}
	/// <summary>
	/// ID-only message 4023. Like 4022, it has no fields after the ID.
	/// </summary>
	public bool GameClearNotify(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4023);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameClearNotify,(RmiID)4023);
	}
	/// <summary>
	/// Array form of the 4023 ID-only message.
	/// </summary>
	public bool GameClearNotify(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4023);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GameClearNotify,(RmiID)4023);
	}
	/// <summary>
	/// One ulong, revive_object_id, under 4024.
	/// </summary>
	public bool RevivePlayerNotify(HostID remote, RmiContext rmiContext ,ulong revive_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4024);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , revive_object_id);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_RevivePlayerNotify,(RmiID)4024);
	}
	/// <summary>
	/// Array form of 4024 with the same ulong.
	/// </summary>
	public bool RevivePlayerNotify(HostID[] remotes, RmiContext rmiContext, ulong revive_object_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4024);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , revive_object_id);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RevivePlayerNotify,(RmiID)4024);
	}
	/// <summary>
	/// One List&lt;ulong&gt; through grmar under 4025. This is the same layout as 4016, told apart
	/// only by the ID.
	/// </summary>
	public bool CreateMonsterNotify(HostID remote, RmiContext rmiContext ,List< ulong > monsters)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4025);
		__msg.Write(rmiID);
		grmar.Write( __msg , monsters);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_CreateMonsterNotify,(RmiID)4025);
	}
	/// <summary>
	/// Array form of 4025 with the same list write.
	/// </summary>
	public bool CreateMonsterNotify(HostID[] remotes, RmiContext rmiContext, List<ulong> monsters)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4025);
		__msg.Write(rmiID);
		grmar.Write( __msg , monsters);
		return RmiSend(remotes,rmiContext,__msg,RmiName_CreateMonsterNotify,(RmiID)4025);
	}
	/// <summary>
	/// IDs 4026 and 4027 are both ID-only messages that differ only in the ID and name passed.
	/// </summary>
	public bool AppointSuperPeer(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4026);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_AppointSuperPeer,(RmiID)4026);
	}
	/// <summary>
	/// Array form of the 4026 ID-only message.
	/// </summary>
	public bool AppointSuperPeer(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4026);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_AppointSuperPeer,(RmiID)4026);
	}
	/// <summary>
	/// ID-only message 4027.
	/// </summary>
	public bool DismissSuperPeer(HostID remote, RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4027);
		__msg.Write(rmiID);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_DismissSuperPeer,(RmiID)4027);
	}
	/// <summary>
	/// Array form of the 4027 ID-only message.
	/// </summary>
	public bool DismissSuperPeer(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4027);
		__msg.Write(rmiID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_DismissSuperPeer,(RmiID)4027);
	}
	/// <summary>
	/// One eErrorCode through grmar under 4028. This is the same layout as SendFail's 4001 and
	/// QuickJoinRoomResult's 4029.
	/// </summary>
	public bool CreateRoomResult(HostID remote, RmiContext rmiContext ,eErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4028);
		__msg.Write(rmiID);
		grmar.Write( __msg , error_code);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_CreateRoomResult,(RmiID)4028);
	}
	/// <summary>
	/// Array form of 4028 with the same enum write.
	/// </summary>
	public bool CreateRoomResult(HostID[] remotes, RmiContext rmiContext, eErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4028);
		__msg.Write(rmiID);
		grmar.Write( __msg , error_code);
		return RmiSend(remotes,rmiContext,__msg,RmiName_CreateRoomResult,(RmiID)4028);
	}
	/// <summary>
	/// One eErrorCode under 4029. A reader relies on the ID alone to separate it from 4001 and
	/// 4028.
	/// </summary>
	public bool QuickJoinRoomResult(HostID remote, RmiContext rmiContext ,eErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4029);
		__msg.Write(rmiID);
		grmar.Write( __msg , error_code);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_QuickJoinRoomResult,(RmiID)4029);
	}
	/// <summary>
	/// Array form of 4029.
	/// </summary>
	public bool QuickJoinRoomResult(HostID[] remotes, RmiContext rmiContext, eErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4029);
		__msg.Write(rmiID);
		grmar.Write( __msg , error_code);
		return RmiSend(remotes,rmiContext,__msg,RmiName_QuickJoinRoomResult,(RmiID)4029);
	}
	/// <summary>
	/// Writes ulong object_id and then int hp under 4030. RestoreTransformNotify uses the same
	/// layout under 4031.
	/// </summary>
	public bool TransformNotify(HostID remote, RmiContext rmiContext ,ulong object_id, int hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4030);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , hp);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_TransformNotify,(RmiID)4030);
	}
	/// <summary>
	/// Array form of 4030 with object_id written before hp.
	/// </summary>
	public bool TransformNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, int hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4030);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , hp);
		return RmiSend(remotes,rmiContext,__msg,RmiName_TransformNotify,(RmiID)4030);
	}
	/// <summary>
	/// Same ulong-then-int layout as TransformNotify, with ID 4031.
	/// </summary>
	public bool RestoreTransformNotify(HostID remote, RmiContext rmiContext ,ulong object_id, int hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4031);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , hp);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_RestoreTransformNotify,(RmiID)4031);
	}
	/// <summary>
	/// Array form of 4031.
	/// </summary>
	public bool RestoreTransformNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, int hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4031);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , hp);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RestoreTransformNotify,(RmiID)4031);
	}
	/// <summary>
	/// Writes thirteen fields under 4032, all through Marshaler, in this order: ulong, bool, ulong,
	/// bool, long, short, bool, bool, int, int, int, bool, int.
	/// </summary>
	public bool AddPassiveBuffNotify(HostID remote, RmiContext rmiContext ,ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4032);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , caster_object_id);
		Nettention.Proud.Marshaler.Write( __msg , is_caster_transform);
		Nettention.Proud.Marshaler.Write( __msg , target_object_id);
		Nettention.Proud.Marshaler.Write( __msg , is_target_transform);
		// second_target_csn is a long, not a ulong like the two object ids before it. Its width
		// and sign follow the declared type.
		Nettention.Proud.Marshaler.Write( __msg , second_target_csn);
		Nettention.Proud.Marshaler.Write( __msg , passive_index);
		// is_buff1st and is_buff2nd are adjacent bools, so their order alone distinguishes them.
		Nettention.Proud.Marshaler.Write( __msg , is_buff1st);
		Nettention.Proud.Marshaler.Write( __msg , is_buff2nd);
		// reserve01 to reserve03 are three ints written consecutively, so a reader has to count
		// positions to tell them apart.
		Nettention.Proud.Marshaler.Write( __msg , reserve01);
		Nettention.Proud.Marshaler.Write( __msg , reserve02);
		Nettention.Proud.Marshaler.Write( __msg , reserve03);
		// is_buff_sub is followed by sub_buff_index, and both are written on every call regardless
		// of the flag's value.
		Nettention.Proud.Marshaler.Write( __msg , is_buff_sub);
		Nettention.Proud.Marshaler.Write( __msg , sub_buff_index);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_AddPassiveBuffNotify,(RmiID)4032);
	}
	/// <summary>
	/// Must mirror all thirteen writes of the single-remote AddPassiveBuffNotify in the same order,
	/// since every field depends on the ones before it.
	/// </summary>
	public bool AddPassiveBuffNotify(HostID[] remotes, RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4032);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , caster_object_id);
		Nettention.Proud.Marshaler.Write( __msg , is_caster_transform);
		Nettention.Proud.Marshaler.Write( __msg , target_object_id);
		Nettention.Proud.Marshaler.Write( __msg , is_target_transform);
		Nettention.Proud.Marshaler.Write( __msg , second_target_csn);
		Nettention.Proud.Marshaler.Write( __msg , passive_index);
		Nettention.Proud.Marshaler.Write( __msg , is_buff1st);
		Nettention.Proud.Marshaler.Write( __msg , is_buff2nd);
		Nettention.Proud.Marshaler.Write( __msg , reserve01);
		Nettention.Proud.Marshaler.Write( __msg , reserve02);
		Nettention.Proud.Marshaler.Write( __msg , reserve03);
		Nettention.Proud.Marshaler.Write( __msg , is_buff_sub);
		Nettention.Proud.Marshaler.Write( __msg , sub_buff_index);
		return RmiSend(remotes,rmiContext,__msg,RmiName_AddPassiveBuffNotify,(RmiID)4032);
	}
	/// <summary>
	/// Writes ulong and short through Marshaler, then a Vector3 through grmar, under 4033.
	/// </summary>
	public bool UseMonsterSkillNotify(HostID remote, RmiContext rmiContext ,ulong object_id, short skill_index, Vector3 position)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4033);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , skill_index);
		// The two writers share one message, so the position goes strictly after skill_index
		// whichever writer handles it.
		grmar.Write( __msg , position);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_UseMonsterSkillNotify,(RmiID)4033);
	}
	/// <summary>
	/// Array form of 4033 with the same three fields.
	/// </summary>
	public bool UseMonsterSkillNotify(HostID[] remotes, RmiContext rmiContext, ulong object_id, short skill_index, Vector3 position)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4033);
		__msg.Write(rmiID);
		Nettention.Proud.Marshaler.Write( __msg , object_id);
		Nettention.Proud.Marshaler.Write( __msg , skill_index);
		grmar.Write( __msg , position);
		return RmiSend(remotes,rmiContext,__msg,RmiName_UseMonsterSkillNotify,(RmiID)4033);
	}
	/// <summary>
	/// Writes a PktAIPhaseInfo through grmar, then int sync_hp through Marshaler, under 4034.
	/// </summary>
	public bool SyncAINotify(HostID remote, RmiContext rmiContext ,PktAIPhaseInfo ai_phase_info, int sync_hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4034);
		__msg.Write(rmiID);
		grmar.Write( __msg , ai_phase_info);
		// sync_hp is read after however many bytes grmar spent on ai_phase_info, so a change to
		// that struct's encoding shifts this int.
		Nettention.Proud.Marshaler.Write( __msg , sync_hp);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncAINotify,(RmiID)4034);
	}
	/// <summary>
	/// Array form of 4034, keeping the struct before the int.
	/// </summary>
	public bool SyncAINotify(HostID[] remotes, RmiContext rmiContext, PktAIPhaseInfo ai_phase_info, int sync_hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4034);
		__msg.Write(rmiID);
		grmar.Write( __msg , ai_phase_info);
		Nettention.Proud.Marshaler.Write( __msg , sync_hp);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncAINotify,(RmiID)4034);
	}
	/// <summary>
	/// One List&lt;PktAITargetInfo&gt; through grmar under 4035.
	/// </summary>
	public bool SyncAITargetOnNotify(HostID remote, RmiContext rmiContext ,List< PktAITargetInfo > target_info_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4035);
		__msg.Write(rmiID);
		grmar.Write( __msg , target_info_list);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncAITargetOnNotify,(RmiID)4035);
	}
	/// <summary>
	/// Array form of 4035 with the same list write.
	/// </summary>
	public bool SyncAITargetOnNotify(HostID[] remotes, RmiContext rmiContext, List<PktAITargetInfo> target_info_list)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4035);
		__msg.Write(rmiID);
		grmar.Write( __msg , target_info_list);
		return RmiSend(remotes,rmiContext,__msg,RmiName_SyncAITargetOnNotify,(RmiID)4035);
	}
	/// <summary>
	/// One List&lt;int&gt; through grmar under 4036, the highest ID in this proxy.
	/// </summary>
	public bool GetRoomListResult(HostID remote, RmiContext rmiContext ,List< int > rooms)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4036);
		__msg.Write(rmiID);
		grmar.Write( __msg , rooms);
		HostID[] remotes = new HostID[1];
		remotes[0] = remote;
		return RmiSend(remotes,rmiContext,__msg,RmiName_GetRoomListResult,(RmiID)4036);
	}
	/// <summary>
	/// Array form of 4036 with the same list write.
	/// </summary>
	public bool GetRoomListResult(HostID[] remotes, RmiContext rmiContext, List<int> rooms)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID rmiID = (RmiID)(4036);
		__msg.Write(rmiID);
		grmar.Write( __msg , rooms);
		return RmiSend(remotes,rmiContext,__msg,RmiName_GetRoomListResult,(RmiID)4036);
	}
	/// <summary>
	/// Returns the shared Common.RmiIDList instead of building a list here. The IDs reported to the
	/// base are whatever that array holds, not something derived from the methods above.
	/// </summary>
	public override RmiID[] GetRmiIDList()
	{
		return Common.RmiIDList;
	}
}
}
