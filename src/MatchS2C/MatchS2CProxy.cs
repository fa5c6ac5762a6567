/*
 * Builds the server-to-client messages of the match protocol, using the same pattern as the
 * client-to-server proxy but with its own ID set. Common holds the IDs 10001 to 10008, and Proxy
 * gives each call a single-host overload and a host-array overload. Each overload creates a
 * Message, copies core's packet mode, writes the RmiID, and then writes its arguments in parameter
 * order before handing off to RmiSend. Plain numbers go through Nettention.Proud.Marshaler. The
 * eMatchServerERROR and MsRaidserverData values go through msmar.Write, so both types must be
 * writable by msmar for these methods to compile.
 */
namespace MatchS2C
{
	/// <summary>
	/// IDs for this call set run from 10001 to 10008 and do not overlap the 20001 to 20005 range of
	/// the client-to-server set, so a given ID value belongs to only one of the two sets.
	/// </summary>
	internal class Common
	{
		public const Nettention.Proud.RmiID Login = (Nettention.Proud.RmiID)10001;
		public const Nettention.Proud.RmiID MatchingMemberCount = (Nettention.Proud.RmiID)10002;
		public const Nettention.Proud.RmiID MatchingStart = (Nettention.Proud.RmiID)10003;
		public const Nettention.Proud.RmiID MatchingCancel = (Nettention.Proud.RmiID)10004;
		public const Nettention.Proud.RmiID MatchingComplete = (Nettention.Proud.RmiID)10005;
		public const Nettention.Proud.RmiID MatchingFail = (Nettention.Proud.RmiID)10006;
		public const Nettention.Proud.RmiID CheatMatch = (Nettention.Proud.RmiID)10007;
		public const Nettention.Proud.RmiID Ping = (Nettention.Proud.RmiID)10008;

		/// <summary>
		/// Must list every constant above for GetRmiIDList to report it. The order here follows the
		/// numeric order of the IDs.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = {
			Login, MatchingMemberCount, MatchingStart, MatchingCancel, MatchingComplete, MatchingFail, CheatMatch, Ping, 
		};
	}

	//!! RMI stub (no-marshal RMI) for sending messages to remote host(s)
	internal class Proxy : Nettention.Proud.RmiProxy	// wrapper of Core to call RMI remotely instead of registered callee method.
	{
		
	#region ------ RMI namespace name ------
		private const string RmiName_Login = "";
		private const string RmiName_MatchingMemberCount = "";
		private const string RmiName_MatchingStart = "";
		private const string RmiName_MatchingCancel = "";
		private const string RmiName_MatchingComplete = "";
		private const string RmiName_MatchingFail = "";
		private const string RmiName_CheatMatch = "";
		private const string RmiName_Ping = "";
		private const string RmiName_First = "";
	#endregion


		//!! send RMI to [remote] host with invocation context [rmiContext]
		public bool Login( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			// Fresh message per send. The mode comes from core before any write, so the whole
			// message is built under the mode core reports.
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Login;
			// The ID leads the payload, and the receiver uses it to pick the call before reading
			// the rest.
			__msg.Write(__rmiID);
			// The error code is the whole payload of Login. It is written with msmar rather than
			// Marshaler because its type is eMatchServerERROR.
			msmar.Write(__msg, error);
			// The single host becomes a one-element array so this overload ends in the same
			// RmiSend call as the array overload.
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Login );
		}

		/// <summary>
		/// Same message layout as the single-host Login. The caller's array is passed as-is, so
		/// every listed host receives the same bytes.
		/// </summary>
		public bool Login( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Login;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Login );
		}

		/// <summary>
		/// Carries one int after the ID. For example, count 3 produces ID 10002 followed by the int
		/// 3.
		/// </summary>
		public bool MatchingMemberCount( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int count)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingMemberCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, count);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingMemberCount );
		}

		public bool MatchingMemberCount( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int count)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingMemberCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, count);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingMemberCount );
		}

		/// <summary>
		/// Payload is just the error code, the same layout as Login and MatchingCancel. Only ID
		/// 10003 tells these calls apart.
		/// </summary>
		public bool MatchingStart( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingStart;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingStart );
		}

		public bool MatchingStart( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingStart;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingStart );
		}

		/// <summary>
		/// Identical layout to MatchingStart. Only ID 10004 differs.
		/// </summary>
		public bool MatchingCancel( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingCancel;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingCancel );
		}

		public bool MatchingCancel( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingCancel;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingCancel );
		}

		/// <summary>
		/// Writes matchData before error. The receiver must read them in that order, because both
		/// are positional and written by msmar.
		/// </summary>
		public bool MatchingComplete( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingComplete;
			__msg.Write(__rmiID);
			// The whole matchData value is serialized here, so what ends up on the wire depends on
			// how msmar writes MsRaidserverData.
			msmar.Write(__msg, matchData);
			msmar.Write(__msg, error);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingComplete );
		}

		public bool MatchingComplete( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingComplete;
			__msg.Write(__rmiID);
			msmar.Write(__msg, matchData);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingComplete );
		}

		/// <summary>
		/// Payload is only the error code under ID 10006.
		/// </summary>
		public bool MatchingFail( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingFail;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingFail );
		}

		public bool MatchingFail( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.MatchingFail;
			__msg.Write(__rmiID);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.MatchingFail );
		}

		/// <summary>
		/// Same payload layout as MatchingComplete, matchData then error. Only ID 10007
		/// distinguishes this call, so a wrong ID here would be handled as the other call.
		/// </summary>
		public bool CheatMatch( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.CheatMatch;
			__msg.Write(__rmiID);
			msmar.Write(__msg, matchData);
			msmar.Write(__msg, error);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.CheatMatch );
		}

		public bool CheatMatch( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.CheatMatch;
			__msg.Write(__rmiID);
			msmar.Write(__msg, matchData);
			msmar.Write(__msg, error);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.CheatMatch );
		}

		/// <summary>
		/// Unlike the client-to-server Ping, which carries two floats, this Ping carries no payload
		/// beyond ID 10008.
		/// </summary>
		public bool Ping( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Ping;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1]{remote};
			return RmiSend(__remoteArray, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Ping );
		}

		/// <summary>
		/// The array overload also sends only the ID to every listed host.
		/// </summary>
		public bool Ping( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.Ping;
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, string.Empty, (Nettention.Proud.RmiID)Common.Ping );
		}

		/// <summary>
		/// Returns the static array from Common directly, so the list reported here is the one kept
		/// in Common.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList(){ return Common.RmiIDList; }

	}
}
