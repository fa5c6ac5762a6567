/*
 * Builds the client-to-server messages of the match protocol and sends them through the inherited
 * RmiSend. Common holds one numeric RmiID per call, and Proxy has two overloads for each call: one
 * for a single remote host and one for an array of hosts. Each method creates a fresh Message,
 * copies the packet mode from core, writes the call's RmiID, writes the arguments in parameter
 * order, and returns whatever RmiSend returns. The layout is positional, so the receiving side
 * must read the fields back in exactly this order.
 */
namespace MatchC2S
{
	/// <summary>
	/// Message IDs for this call set, numbered 20001 to 20005. Each outgoing message starts with
	/// one of these, so changing a value changes what the receiver dispatches.
	/// </summary>
	internal class Common
	{
		public const Nettention.Proud.RmiID Login = (Nettention.Proud.RmiID)20001;
		public const Nettention.Proud.RmiID MatchingStart = (Nettention.Proud.RmiID)20002;
		public const Nettention.Proud.RmiID MatchingCancel = (Nettention.Proud.RmiID)20003;
		public const Nettention.Proud.RmiID CheatMatch = (Nettention.Proud.RmiID)20004;
		public const Nettention.Proud.RmiID Ping = (Nettention.Proud.RmiID)20005;

		/// <summary>
		/// The proxy reports this array through GetRmiIDList. A new constant added above must also
		/// be added here, or the proxy will not list it.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = {
			Login, MatchingStart, MatchingCancel, CheatMatch, Ping, 
		};
	}

	//!! RMI stub (no-marshal RMI) for sending messages to remote host(s)
	internal class Proxy : Nettention.Proud.RmiProxy	// wrapper of Core to call RMI remotely instead of registered callee method.
	{
		
	#region ------ RMI namespace name ------
		private const string RmiName_Login = "";
		private const string RmiName_MatchingStart = "";
		private const string RmiName_MatchingCancel = "";
		private const string RmiName_CheatMatch = "";
		private const string RmiName_Ping = "";
		private const string RmiName_First = "";
	#endregion


		//!! send RMI to [remote] host with invocation context [rmiContext]
		public bool Login( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, int play_count, int raid_type)
		{
			// A new Message per call, so nothing carries over between sends. The mode is copied
			// from core before anything is written, so the whole message follows the mode core
			// reports.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Login;
			// The RmiID goes first so the receiver can tell which call the payload belongs to.
			__msg.Write(__rmiID);
			// Worked example: Login(remote, ctx, 5, 3, 1) writes ID 20001, then the ulong 5, then
			// the int 3, then the int 1. Reordering these writes would shift every field the
			// receiver reads.
			Nettention.Proud.Marshaler.Write(__msg, usn);
			Nettention.Proud.Marshaler.Write(__msg, play_count);
			Nettention.Proud.Marshaler.Write(__msg, raid_type);
			// The single host is wrapped in a one-element array so both overloads share the same
			// RmiSend call. The ID is passed to RmiSend again alongside the already-written
			// message.
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Login );
		}

		/// <summary>
		/// Writes the same bytes as the single-host overload but passes the caller's array through
		/// unchanged, so one message goes to every listed host.
		/// </summary>
		public bool Login( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong usn, int play_count, int raid_type)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Login;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, usn);
			Nettention.Proud.Marshaler.Write(__msg, play_count);
			Nettention.Proud.Marshaler.Write(__msg, raid_type);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Login );
		}

		/// <summary>
		/// The payload is only the RmiID. The call's meaning comes entirely from ID 20002.
		/// </summary>
		public bool MatchingStart( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingStart;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingStart );
		}

		public bool MatchingStart( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingStart;
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingStart );
		}

		/// <summary>
		/// Same shape as MatchingStart. Only ID 20003 distinguishes it on the wire.
		/// </summary>
		public bool MatchingCancel( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingCancel;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingCancel );
		}

		public bool MatchingCancel( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingCancel;
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingCancel );
		}

		public bool CheatMatch( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn1, ulong usn2, ulong usn3, ulong usn4)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.CheatMatch;
			__msg.Write(__rmiID);
			// Four ulongs written in parameter order, usn1 first. The receiver tells the four
			// values apart by position only.
			Nettention.Proud.Marshaler.Write(__msg, usn1);
			Nettention.Proud.Marshaler.Write(__msg, usn2);
			Nettention.Proud.Marshaler.Write(__msg, usn3);
			Nettention.Proud.Marshaler.Write(__msg, usn4);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.CheatMatch );
		}

		public bool CheatMatch( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong usn1, ulong usn2, ulong usn3, ulong usn4)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.CheatMatch;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, usn1);
			Nettention.Proud.Marshaler.Write(__msg, usn2);
			Nettention.Proud.Marshaler.Write(__msg, usn3);
			Nettention.Proud.Marshaler.Write(__msg, usn4);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.CheatMatch );
		}

		public bool Ping( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float max_res_time, float avg_res_time)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Ping;
			__msg.Write(__rmiID);
			// Two floats in the order max first, then average. Swapping them would swap their
			// meaning at the receiver without any error.
			Nettention.Proud.Marshaler.Write(__msg, max_res_time);
			Nettention.Proud.Marshaler.Write(__msg, avg_res_time);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Ping );
		}

		public bool Ping( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, float max_res_time, float avg_res_time)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Ping;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, max_res_time);
			Nettention.Proud.Marshaler.Write(__msg, avg_res_time);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Ping );
		}

		/// <summary>
		/// Returns the shared static array itself, not a copy.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList(){ return Common.RmiIDList; }

	}
}
