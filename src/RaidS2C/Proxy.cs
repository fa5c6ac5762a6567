/*
 * Serializes and sends the server-to-client raid messages. Each message has two overloads, one for
 * a single host and one for an array of hosts. Each overload builds a fresh Message, copies the
 * core's packet mode onto it, writes the numeric RMI ID and then its arguments in parameter order,
 * and passes the result to the inherited RmiSend along with the same ID. Built-in values are
 * written through the library Marshaler and the project's own types through rsmar, so the
 * receiving side must read the same types in the same order. No state is kept between calls beyond
 * what the base proxy holds.
 */
using Nettention.Proud;
using System.Collections.Generic;


namespace RaidS2C
{
	#region Proxy
	/// <summary>
	/// Derives from RmiProxy, whose core field and RmiSend method every send below uses; each
	/// method reads base.core before writing anything, so the proxy must have a core set before any
	/// send is called.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		private const string RmiName_Login = "";
		private const string RmiName_AppointSuperPeer = "";
		private const string RmiName_DismissSuperPeer = "";
		private const string RmiName_RaidStart = "";
		private const string RmiName_RaidEnd = "";
		private const string RmiName_PlayerInfo = "";
		private const string RmiName_PlayerDie = "";
		private const string RmiName_PlayerRevival = "";
		private const string RmiName_PlayerLeave = "";
		private const string RmiName_AddDamage = "";
		private const string RmiName_Pause = "";
		private const string RmiName_KickUser = "";
		private const string RmiName_ServerCheat = "";
		private const string RmiName_Ping = "";
		private const string RmiName_PhaseEnd = "";
		private const string RmiName_First = "";

        #region Invoke stub
        /// <summary>
        /// The wire layout is the ID 30001, then time as a long through Marshaler, then error
        /// through rsmar. For example, Login(host, ctx, 5000, e) writes those three fields in that
        /// order, and the single host is wrapped in a one-element array so it takes the same
        /// RmiSend path as the array overload.
        /// </summary>
        public bool Login(HostID remote,RmiContext rmiContext,long time,eRaidERROR error)
        {
			// A new Message is made on each call, so nothing written by an earlier send ends up in
			// this payload.
			Message __msg = new Message();
			// This is set before any Write call so that the ID and every argument are encoded
			// under the core's current mode.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// The literal equals Common.Login but is not tied to it; changing one without the
			// other makes the sent ID and the reported ID list disagree.
			RmiID __msgRmiID = (RmiID)30001;
			// The ID is written first so the receiver can pick the handler before reading the
			// arguments.
			__msg.Write(__msgRmiID);
			// Argument order is the contract: time comes before error.
			Marshaler.Write(__msg,time);
			rsmar.Write(__msg,error);

			// Wrapping the one host in an array lets this overload share the multicast send path.
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			// The ID is passed again beside the already-written message, and the method returns
			// whatever RmiSend reports.
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30001);
        }

        /// <summary>
        /// Multicast form that builds the same bytes as the single-host overload and addresses
        /// every host in remotes with one RmiSend call.
        /// </summary>
        public bool Login(HostID[] remotes,RmiContext rmiContext,long time,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30001;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,time);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30001);
        }

        /// <summary>
        /// This message has no arguments and carries only the ID 30002.
        /// </summary>
        public bool AppointSuperPeer(HostID remote,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30002;
			__msg.Write(__msgRmiID);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30002);
        }

        /// <summary>
        /// Sends the same ID-only message to every host in remotes in one call.
        /// </summary>
        public bool AppointSuperPeer(HostID[] remotes,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30002;
			__msg.Write(__msgRmiID);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30002);
        }

        /// <summary>
        /// The payload is only the ID 30003, like AppointSuperPeer.
        /// </summary>
        public bool DismissSuperPeer(HostID remote,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30003;
			__msg.Write(__msgRmiID);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30003);
        }

        public bool DismissSuperPeer(HostID[] remotes,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30003;
			__msg.Write(__msgRmiID);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30003);
        }

        /// <summary>
        /// Carries just the ID 30004 followed by the error value.
        /// </summary>
        public bool RaidStart(HostID remote,RmiContext rmiContext,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30004;
			__msg.Write(__msgRmiID);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30004);
        }

        /// <summary>
        /// Array form of RaidStart; the message is built once and sent to every listed host in the
        /// same call.
        /// </summary>
        public bool RaidStart(HostID[] remotes,RmiContext rmiContext,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30004;
			__msg.Write(__msgRmiID);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30004);
        }

        /// <summary>
        /// raidHP is an int written before error, giving the layout ID 30005, int, error.
        /// </summary>
        public bool RaidEnd(HostID remote,RmiContext rmiContext,int raidHP,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30005;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,raidHP);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30005);
        }

        /// <summary>
        /// Array form; raidHP keeps its int encoding, so the value sent is limited to int range.
        /// </summary>
        public bool RaidEnd(HostID[] remotes,RmiContext rmiContext,int raidHP,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30005;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,raidHP);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30005);
        }

        /// <summary>
        /// Both data and error go through rsmar, data first; how SR_LOGIN_DATA is laid out is
        /// decided by rsmar's writer for that type.
        /// </summary>
        public bool PlayerInfo(HostID remote,RmiContext rmiContext,SR_LOGIN_DATA data,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30006;
			__msg.Write(__msgRmiID);
			// In this proxy, rsmar writes the project types and Marshaler writes the built-in
			// values.
			rsmar.Write(__msg,data);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30006);
        }

        public bool PlayerInfo(HostID[] remotes,RmiContext rmiContext,SR_LOGIN_DATA data,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30006;
			__msg.Write(__msgRmiID);
			rsmar.Write(__msg,data);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30006);
        }

        /// <summary>
        /// The layout is ID 30007, usn as a ulong, then error. PlayerRevival, PlayerLeave, KickUser
        /// and PhaseEnd repeat this shape under their own IDs.
        /// </summary>
        public bool PlayerDie(HostID remote,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30007;
			__msg.Write(__msgRmiID);
			// usn goes out as a ulong, so the receiver must read a ulong at this position.
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30007);
        }

        public bool PlayerDie(HostID[] remotes,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30007;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30007);
        }

        /// <summary>
        /// Uses exactly the same layout as PlayerDie; only the ID, 30008, tells the receiver which
        /// event this is.
        /// </summary>
        public bool PlayerRevival(HostID remote,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30008;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30008);
        }

        public bool PlayerRevival(HostID[] remotes,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30008;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30008);
        }

        /// <summary>
        /// Writes ID 30009 followed by usn and error.
        /// </summary>
        public bool PlayerLeave(HostID remote,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30009;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30009);
        }

        public bool PlayerLeave(HostID[] remotes,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30009;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30009);
        }

        /// <summary>
        /// After the ID 30010 come usn, damage and accumlateDamage as three ulongs, then error. A
        /// call with usn 7, damage 120 and accumlateDamage 900 writes 7, 120, 900 in that order.
        /// Because the two damage values share a type, a call site that swaps them still compiles
        /// and sends them swapped.
        /// </summary>
        public bool AddDamage(HostID remote,RmiContext rmiContext,ulong usn,ulong damage,ulong accumlateDamage,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30010;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			// damage is written before accumlateDamage, and both are unsigned.
			Marshaler.Write(__msg,damage);
			Marshaler.Write(__msg,accumlateDamage);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30010);
        }

        public bool AddDamage(HostID[] remotes,RmiContext rmiContext,ulong usn,ulong damage,ulong accumlateDamage,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30010;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			Marshaler.Write(__msg,damage);
			Marshaler.Write(__msg,accumlateDamage);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30010);
        }

        /// <summary>
        /// is_pause is a bool written between usn and error, giving ID 30011, ulong, bool, error.
        /// </summary>
        public bool Pause(HostID remote,RmiContext rmiContext,ulong usn,bool is_pause,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30011;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			Marshaler.Write(__msg,is_pause);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30011);
        }

        public bool Pause(HostID[] remotes,RmiContext rmiContext,ulong usn,bool is_pause,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30011;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			Marshaler.Write(__msg,is_pause);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30011);
        }

        /// <summary>
        /// Writes ID 30012, then usn and error, in the same shape as PlayerDie.
        /// </summary>
        public bool KickUser(HostID remote,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30012;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30012);
        }

        public bool KickUser(HostID[] remotes,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30012;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30012);
        }

        /// <summary>
        /// ServerCheat is the only message without an error argument: it writes ID 30013, matchID,
        /// roomIndex, then the whole usn list through rsmar.
        /// </summary>
        public bool ServerCheat(HostID remote,RmiContext rmiContext,int matchID,int roomIndex,System.Collections.Generic.List<ulong>  usn)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30013;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,matchID);
			Marshaler.Write(__msg,roomIndex);
			rsmar.Write(__msg,usn);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30013);
        }

        /// <summary>
        /// Array form of ServerCheat; the list is written once into the single message that all
        /// recipients receive.
        /// </summary>
        public bool ServerCheat(HostID[] remotes,RmiContext rmiContext,int matchID,int roomIndex,System.Collections.Generic.List<ulong>  usn)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30013;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,matchID);
			Marshaler.Write(__msg,roomIndex);
			rsmar.Write(__msg,usn);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30013);
        }

        /// <summary>
        /// Carries no payload beyond the ID 30014.
        /// </summary>
        public bool Ping(HostID remote,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30014;
			__msg.Write(__msgRmiID);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30014);
        }

        /// <summary>
        /// Multicast ping with the same ID-only body.
        /// </summary>
        public bool Ping(HostID[] remotes,RmiContext rmiContext)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30014;
			__msg.Write(__msgRmiID);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30014);
        }

        /// <summary>
        /// Same shape as PlayerDie, under ID 30015.
        /// </summary>
        public bool PhaseEnd(HostID remote,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30015;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, string.Empty, (RmiID)30015);
        }

        public bool PhaseEnd(HostID[] remotes,RmiContext rmiContext,ulong usn,eRaidERROR error)
        {
			Message __msg = new Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID __msgRmiID = (RmiID)30015;
			__msg.Write(__msgRmiID);
			Marshaler.Write(__msg,usn);
			rsmar.Write(__msg,error);

			return RmiSend(remotes, rmiContext, __msg, string.Empty, (RmiID)30015);
        }
        #endregion


        /// <summary>
        /// Returns Common's shared static array itself rather than a copy, and its fifteen IDs are
        /// exactly the literals these methods send.
        /// </summary>
        public override RmiID[] GetRmiIDList()
		{ return Common.RmiIDList; }
	}
	#endregion
}
