/*
 * Builds and sends remote-call messages over the Nettention.Proud RMI layer through two Proxy
 * classes: one in PVPServerC2S uses RMI IDs 3001 to 3010, and one in PVPServerS2C uses IDs 4001 to
 * 4012. Every public send method follows the same path: create a Message, copy the packet mode
 * from base.core, write a fixed RMI ID, write each argument in parameter order, then pass the
 * message, a name constant and the ID to RmiSend and return its bool. Each call comes as a pair of
 * overloads. One takes a single HostID and wraps it in a one-element array; the other takes a
 * HostID array, so both reach RmiSend the same way. Neither class holds state beyond its
 * constants, and both report their IDs through Common.RmiIDList.
 */
using System.Collections.Generic;
using Nettention.Proud;

namespace PVPServerC2S
{
	/// <summary>
	/// Each method packs one call with an ID from 3001 to 3010. Whatever reads these messages must
	/// expect the same ID and the same field types in the same order, so a signature change here
	/// has to be matched on the reading side.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Each RmiName constant is passed to RmiSend together with the matching numeric ID. In the
		/// payload itself, the numeric ID written by the method comes first.
		/// </summary>
		private const string RmiName_LoginByHash = "";
		private const string RmiName_JoinChannel = "";
		private const string RmiName_JoinGuildChannel = "";
		private const string RmiName_SendChat = "";
		private const string RmiName_SendGuildChat = "";
		private const string RmiName_RequestGuildMemberStatus = "";
		private const string RmiName_RequestGuildOnlineMemberList = "";
		private const string RmiName_RequestNotifyGuildBuff = "";
		private const string RmiName_RequestNotifyCaptureFriendshipAccept = "";
		private const string RmiName_RequestNotifyCaptureRankBattleApply = "";
		
		private const string RmiName_First = "";

		/// <summary>
		/// Packs ID 3001, then hash, gid, usn, nick and time_stamp in that order. Here usn is a
		/// string, unlike the long usn of the guild-status calls, so the two usn fields have
		/// different wire forms.
		/// </summary>
		public bool LoginByHash(HostID remote, RmiContext rmiContext, string hash ,int gid ,string usn ,string nick ,string time_stamp)
		{
			// A new Message per call means no buffer is shared between calls or between the two
			// overloads.
			Message __msg = new Message();
			// Takes the packet mode from the core that will send the message, so the message
			// matches its sender's setting. It is set before the ID and the arguments are written.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3001;
			// The RMI ID is the first thing in the payload, ahead of every argument.
			__msg.Write(__rmiID);
			// Arguments follow in parameter order. Swapping two writes, or changing a type such as
			// int to long, shifts every later field for the reader.
			Marshaler.Write( __msg, hash);
			Marshaler.Write( __msg, gid);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, nick);
			Marshaler.Write( __msg, time_stamp);


			// A single target is wrapped in a one-element array so the same RmiSend call serves
			// both overloads.
			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			// Returns RmiSend's result unchanged; nothing here checks it or retries.
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_LoginByHash, __rmiID);
		}
		
		/// <summary>
		/// Array form of LoginByHash. It performs exactly the same writes as the single-target form
		/// and passes the caller's array straight to RmiSend, so one message is addressed to every
		/// listed host.
		/// </summary>
		public bool LoginByHash(HostID[] remotes, RmiContext rmiContext, string hash ,int gid ,string usn ,string nick ,string time_stamp)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3001;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, hash);
			Marshaler.Write( __msg, gid);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, nick);
			Marshaler.Write( __msg, time_stamp);


			return RmiSend(remotes, rmiContext, __msg, RmiName_LoginByHash, __rmiID);
		}

		/// <summary>
		/// JoinChannel carries only channel_idx after ID 3002. For example, channel_idx 5 yields
		/// the ID 3002 followed by the int 5.
		/// </summary>
		public bool JoinChannel(HostID remote, RmiContext rmiContext, int channel_idx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3002;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, channel_idx);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_JoinChannel, __rmiID);
		}
		
		/// <summary>
		/// Same two writes as the single-target JoinChannel; only the target list differs.
		/// </summary>
		public bool JoinChannel(HostID[] remotes, RmiContext rmiContext, int channel_idx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3002;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, channel_idx);


			return RmiSend(remotes, rmiContext, __msg, RmiName_JoinChannel, __rmiID);
		}

		/// <summary>
		/// JoinGuildChannel has no arguments, so the message consists of ID 3003 alone.
		/// </summary>
		public bool JoinGuildChannel(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3003;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_JoinGuildChannel, __rmiID);
		}
		
		/// <summary>
		/// With no arguments, the array form differs from the single form only in the HostID array
		/// it hands to RmiSend.
		/// </summary>
		public bool JoinGuildChannel(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3003;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_JoinGuildChannel, __rmiID);
		}

		/// <summary>
		/// SendChat writes three strings (msg_type, chat_msg, image_url) and then two ints
		/// (thumbnail_id, enchant_lv) after ID 3004. SendGuildChat uses the same five fields with
		/// ID 3005, so only the ID tells the two apart.
		/// </summary>
		public bool SendChat(HostID remote, RmiContext rmiContext, string msg_type ,string chat_msg ,string image_url ,int thumbnail_id, int enchant_lv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3004;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, msg_type);
			Marshaler.Write( __msg, chat_msg);
			Marshaler.Write( __msg, image_url);
			Marshaler.Write( __msg, thumbnail_id);
			Marshaler.Write( __msg, enchant_lv);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_SendChat, __rmiID);
		}
		
		/// <summary>
		/// Writes the same five fields in the same order as the single-target SendChat.
		/// </summary>
		public bool SendChat(HostID[] remotes, RmiContext rmiContext, string msg_type ,string chat_msg ,string image_url ,int thumbnail_id, int enchant_lv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3004;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, msg_type);
			Marshaler.Write( __msg, chat_msg);
			Marshaler.Write( __msg, image_url);
			Marshaler.Write( __msg, thumbnail_id);
			Marshaler.Write( __msg, enchant_lv);


			return RmiSend(remotes, rmiContext, __msg, RmiName_SendChat, __rmiID);
		}

		/// <summary>
		/// Differs from SendChat only in its ID, 3005. A field added to one of the two does not
		/// appear in the other unless it is added there too.
		/// </summary>
		public bool SendGuildChat(HostID remote, RmiContext rmiContext, string msg_type ,string chat_msg ,string image_url ,int thumbnail_id, int enchant_lv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3005;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, msg_type);
			Marshaler.Write( __msg, chat_msg);
			Marshaler.Write( __msg, image_url);
			Marshaler.Write( __msg, thumbnail_id);
			Marshaler.Write( __msg, enchant_lv);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_SendGuildChat, __rmiID);
		}
		
		/// <summary>
		/// Array form with the same five-field layout under ID 3005.
		/// </summary>
		public bool SendGuildChat(HostID[] remotes, RmiContext rmiContext, string msg_type ,string chat_msg ,string image_url ,int thumbnail_id, int enchant_lv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3005;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, msg_type);
			Marshaler.Write( __msg, chat_msg);
			Marshaler.Write( __msg, image_url);
			Marshaler.Write( __msg, thumbnail_id);
			Marshaler.Write( __msg, enchant_lv);


			return RmiSend(remotes, rmiContext, __msg, RmiName_SendGuildChat, __rmiID);
		}

		/// <summary>
		/// RequestGuildMemberStatus writes usn as a long, then grade and flag as ints.
		/// ResponseGuildMemberStatus in the other Proxy carries the same long, int, int layout
		/// under ID 4005.
		/// </summary>
		public bool RequestGuildMemberStatus(HostID remote, RmiContext rmiContext, long usn ,int grade ,int flag)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3006;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, grade);
			Marshaler.Write( __msg, flag);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestGuildMemberStatus, __rmiID);
		}
		
		/// <summary>
		/// Array form carrying the same long, int, int layout under ID 3006.
		/// </summary>
		public bool RequestGuildMemberStatus(HostID[] remotes, RmiContext rmiContext, long usn ,int grade ,int flag)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3006;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, grade);
			Marshaler.Write( __msg, flag);


			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestGuildMemberStatus, __rmiID);
		}

		/// <summary>
		/// The request is identified only by ID 3007. The other Proxy's
		/// ResponseGuildOnlineMemberList is the call that carries a Result and a List&lt;long&gt;.
		/// </summary>
		public bool RequestGuildOnlineMemberList(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3007;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestGuildOnlineMemberList, __rmiID);
		}
		
		/// <summary>
		/// Array form; again the payload is the ID alone.
		/// </summary>
		public bool RequestGuildOnlineMemberList(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3007;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestGuildOnlineMemberList, __rmiID);
		}

		/// <summary>
		/// RequestNotifyGuildBuff writes buff_type as an int and both timestamps as longs, start
		/// before end. ResponseNotifyGuildBuff in the other Proxy has the same three fields under
		/// ID 4008.
		/// </summary>
		public bool RequestNotifyGuildBuff(HostID remote, RmiContext rmiContext, int buff_type ,long start_timestamp ,long end_timestamp)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3008;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, buff_type);
			Marshaler.Write( __msg, start_timestamp);
			Marshaler.Write( __msg, end_timestamp);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestNotifyGuildBuff, __rmiID);
		}
		
		public bool RequestNotifyGuildBuff(HostID[] remotes, RmiContext rmiContext, int buff_type ,long start_timestamp ,long end_timestamp)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3008;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, buff_type);
			Marshaler.Write( __msg, start_timestamp);
			Marshaler.Write( __msg, end_timestamp);


			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestNotifyGuildBuff, __rmiID);
		}

		/// <summary>
		/// Carries two ints after ID 3009, gid_one then gid_two. A reader that takes them in the
		/// opposite order would swap the two values.
		/// </summary>
		public bool RequestNotifyCaptureFriendshipAccept(HostID remote, RmiContext rmiContext, int gid_one ,int gid_two)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3009;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, gid_one);
			Marshaler.Write( __msg, gid_two);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestNotifyCaptureFriendshipAccept, __rmiID);
		}
		
		public bool RequestNotifyCaptureFriendshipAccept(HostID[] remotes, RmiContext rmiContext, int gid_one ,int gid_two)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3009;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, gid_one);
			Marshaler.Write( __msg, gid_two);


			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestNotifyCaptureFriendshipAccept, __rmiID);
		}

		/// <summary>
		/// Request with no arguments, sent under ID 3010.
		/// </summary>
		public bool RequestNotifyCaptureRankBattleApply(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3010;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestNotifyCaptureRankBattleApply, __rmiID);
		}
		
		public bool RequestNotifyCaptureRankBattleApply(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)3010;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestNotifyCaptureRankBattleApply, __rmiID);
		}

		/// <summary>
		/// Both Proxy classes return the same Common.RmiIDList from this override rather than
		/// building a list of their own.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}



namespace PVPServerS2C
{
	/// <summary>
	/// Counterpart proxy whose methods use IDs 4001 to 4012 and the same build-and-send path as the
	/// first Proxy. The two classes share a name and differ only by namespace, so code that uses
	/// both needs a qualified name or an alias.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Each constant goes to RmiSend as a call's name alongside its ID, so a method's constant
		/// and its ID stay paired.
		/// </summary>
		private const string RmiName_LoginResult = "";
		private const string RmiName_Chat = "";
		private const string RmiName_JoinChannelResult = "";
		private const string RmiName_JoinGuildChannelResult = "";
		private const string RmiName_ResponseGuildMemberStatus = "";
		private const string RmiName_ResponseGuildOnlineMemberList = "";
		private const string RmiName_NotifyGuildMemberOnOff = "";
		private const string RmiName_ResponseNotifyGuildBuff = "";
		private const string RmiName_NotifyCaptureFriendshipAccept = "";
		private const string RmiName_NotifyCaptureRankBattleApply = "";
		private const string RmiName_NotifyDuplicatedSession = "";
		private const string RmiName_NotifyInspection = "";
		
		private const string RmiName_First = "";

		/// <summary>
		/// LoginResult writes Result and recommend_channel_index as ints, then message as a string,
		/// after ID 4001. For example, Result 0, index 2 and message "ok" go out as 4001, 0, 2,
		/// "ok".
		/// </summary>
		public bool LoginResult(HostID remote, RmiContext rmiContext, int Result, int recommend_channel_index, string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4001;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			Marshaler.Write( __msg, recommend_channel_index);
			Marshaler.Write( __msg, message);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_LoginResult, __rmiID);
		}
		
		public bool LoginResult(HostID[] remotes, RmiContext rmiContext, int Result, int recommend_channel_index, string message)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4001;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			Marshaler.Write( __msg, recommend_channel_index);
			Marshaler.Write( __msg, message);


			return RmiSend(remotes, rmiContext, __msg, RmiName_LoginResult, __rmiID);
		}

		/// <summary>
		/// Chat carries a single string, chat_msg. None of the other four SendChat fields are part
		/// of this message.
		/// </summary>
		public bool Chat(HostID remote, RmiContext rmiContext, string chat_msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4002;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, chat_msg);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_Chat, __rmiID);
		}
		
		public bool Chat(HostID[] remotes, RmiContext rmiContext, string chat_msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4002;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, chat_msg);


			return RmiSend(remotes, rmiContext, __msg, RmiName_Chat, __rmiID);
		}

		/// <summary>
		/// Writes Result, then channel_idx, after ID 4003, so the reply carries the channel index
		/// alongside the outcome.
		/// </summary>
		public bool JoinChannelResult(HostID remote, RmiContext rmiContext, int Result, int channel_idx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4003;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			Marshaler.Write( __msg, channel_idx);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_JoinChannelResult, __rmiID);
		}
		
		public bool JoinChannelResult(HostID[] remotes, RmiContext rmiContext, int Result, int channel_idx)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4003;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			Marshaler.Write( __msg, channel_idx);


			return RmiSend(remotes, rmiContext, __msg, RmiName_JoinChannelResult, __rmiID);
		}

		/// <summary>
		/// Only a Result int follows ID 4004.
		/// </summary>
		public bool JoinGuildChannelResult(HostID remote, RmiContext rmiContext, int Result)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4004;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_JoinGuildChannelResult, __rmiID);
		}
		
		public bool JoinGuildChannelResult(HostID[] remotes, RmiContext rmiContext, int Result)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4004;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);


			return RmiSend(remotes, rmiContext, __msg, RmiName_JoinGuildChannelResult, __rmiID);
		}

		/// <summary>
		/// Same long usn, int grade, int flag layout as RequestGuildMemberStatus, under ID 4005.
		/// </summary>
		public bool ResponseGuildMemberStatus(HostID remote, RmiContext rmiContext, long usn ,int grade ,int flag)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4005;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, grade);
			Marshaler.Write( __msg, flag);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_ResponseGuildMemberStatus, __rmiID);
		}
		
		public bool ResponseGuildMemberStatus(HostID[] remotes, RmiContext rmiContext, long usn ,int grade ,int flag)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4005;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, usn);
			Marshaler.Write( __msg, grade);
			Marshaler.Write( __msg, flag);


			return RmiSend(remotes, rmiContext, __msg, RmiName_ResponseGuildMemberStatus, __rmiID);
		}

		/// <summary>
		/// Writes Result through Marshaler but member_list through ppmar, so the list's encoding is
		/// whatever ppmar.Write produces rather than a Marshaler overload.
		/// </summary>
		public bool ResponseGuildOnlineMemberList(HostID remote, RmiContext rmiContext, int Result, System.Collections.Generic.List<long> member_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4006;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			// The list is the last field, so its encoding cannot shift any field written after it.
			ppmar.Write( __msg, member_list);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_ResponseGuildOnlineMemberList, __rmiID);
		}
		
		/// <summary>
		/// Array form; it uses the same Marshaler-then-ppmar write order as the single-target form.
		/// </summary>
		public bool ResponseGuildOnlineMemberList(HostID[] remotes, RmiContext rmiContext, int Result, System.Collections.Generic.List<long> member_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4006;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, Result);
			ppmar.Write( __msg, member_list);


			return RmiSend(remotes, rmiContext, __msg, RmiName_ResponseGuildOnlineMemberList, __rmiID);
		}

		/// <summary>
		/// Writes on_off as an int before usn as a long, after ID 4007.
		/// </summary>
		public bool NotifyGuildMemberOnOff(HostID remote, RmiContext rmiContext, int on_off ,long usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4007;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, on_off);
			Marshaler.Write( __msg, usn);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_NotifyGuildMemberOnOff, __rmiID);
		}
		
		public bool NotifyGuildMemberOnOff(HostID[] remotes, RmiContext rmiContext, int on_off ,long usn)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4007;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, on_off);
			Marshaler.Write( __msg, usn);


			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyGuildMemberOnOff, __rmiID);
		}

		/// <summary>
		/// Same fields as RequestNotifyGuildBuff under ID 4008: int buff_type, then long
		/// start_timestamp, then long end_timestamp.
		/// </summary>
		public bool ResponseNotifyGuildBuff(HostID remote, RmiContext rmiContext, int buff_type ,long start_timestamp ,long end_timestamp)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4008;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, buff_type);
			Marshaler.Write( __msg, start_timestamp);
			Marshaler.Write( __msg, end_timestamp);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_ResponseNotifyGuildBuff, __rmiID);
		}
		
		public bool ResponseNotifyGuildBuff(HostID[] remotes, RmiContext rmiContext, int buff_type ,long start_timestamp ,long end_timestamp)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4008;
			__msg.Write(__rmiID);
			Marshaler.Write( __msg, buff_type);
			Marshaler.Write( __msg, start_timestamp);
			Marshaler.Write( __msg, end_timestamp);


			return RmiSend(remotes, rmiContext, __msg, RmiName_ResponseNotifyGuildBuff, __rmiID);
		}

		/// <summary>
		/// Carries no fields, unlike RequestNotifyCaptureFriendshipAccept, which sends two ints; ID
		/// 4009 alone is the message.
		/// </summary>
		public bool NotifyCaptureFriendshipAccept(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4009;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_NotifyCaptureFriendshipAccept, __rmiID);
		}
		
		public bool NotifyCaptureFriendshipAccept(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4009;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyCaptureFriendshipAccept, __rmiID);
		}

		/// <summary>
		/// ID 4010 with no payload.
		/// </summary>
		public bool NotifyCaptureRankBattleApply(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4010;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_NotifyCaptureRankBattleApply, __rmiID);
		}
		
		public bool NotifyCaptureRankBattleApply(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4010;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyCaptureRankBattleApply, __rmiID);
		}

		/// <summary>
		/// ID 4011 with no payload. The array overload can send this notice to several hosts in one
		/// call.
		/// </summary>
		public bool NotifyDuplicatedSession(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4011;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_NotifyDuplicatedSession, __rmiID);
		}
		
		public bool NotifyDuplicatedSession(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4011;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyDuplicatedSession, __rmiID);
		}

		/// <summary>
		/// ID 4012 with no payload.
		/// </summary>
		public bool NotifyInspection(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4012;
			__msg.Write(__rmiID);


			HostID[] __sendTo = new HostID[1];
			__sendTo[0] = remote;

			return RmiSend(__sendTo, rmiContext, __msg, RmiName_NotifyInspection, __rmiID);
		}
		
		public bool NotifyInspection(HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __rmiID = (RmiID)4012;
			__msg.Write(__rmiID);


			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyInspection, __rmiID);
		}

		/// <summary>
		/// Returns Common.RmiIDList, the same array reference the other Proxy returns.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
