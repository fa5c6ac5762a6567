/*
 * Packs eleven remote calls, numbered 40001 to 40011, for the inherited RmiProxy send path. Each
 * call builds a fresh Message, takes the packet mode from core, writes the RmiID first and then
 * the arguments in parameter order, and returns the result of RmiSend unchanged. Every call comes
 * as a pair of overloads: one wraps a single HostID in a one-element array, and the other takes an
 * array, so both reach one send path. No state is kept between calls, because each Message is
 * built and handed off within one method.
 */
using Nettention.Proud;
namespace RaidC2S
{
	internal class Proxy : Nettention.Proud.RmiProxy
	{
				const string RmiName_Login = "";
				const string RmiName_RaidStart = "";
				const string RmiName_RaidEnd = "";
				const string RmiName_PlayerDie = "";
				const string RmiName_PlayerRevival = "";
				const string RmiName_AddDamage = "";
				const string RmiName_Pause = "";
				const string RmiName_KickUser = "";
				const string RmiName_ServerCheat = "";
				const string RmiName_Ping = "";
				const string RmiName_PhaseEnd = "";
				const string RmiName_First = "";
		/* Constructor */
		public Proxy()
		{
		}

	public bool Login(HostID remote, RmiContext rmiContext,SR_LOGIN_DATA loginData)
	{
		// The mode is set before any Write, so it is in place for every field written to this
		// message.
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// loginData goes through rsmar, as do the other SR_ types and lists in this class, while
		// primitive values go through Marshaler.
		RmiID __rmiID = (RmiID)40001; __msg.Write(__rmiID);rsmar.Write(__msg, loginData);
		// The single-target overload only wraps remote in a one-element array, so sending and the
		// returned bool match the array overload called with one entry.
		HostID[] __arrayTemp01 = new HostID[1];
		__arrayTemp01[0] = remote;
		return RmiSend(__arrayTemp01, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	/// <summary>
	/// The same Message instance is handed to RmiSend for all of remotes, built once rather than
	/// once per host.
	/// </summary>
	public bool Login(HostID[] remotes, RmiContext rmiContext,SR_LOGIN_DATA loginData)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40001; __msg.Write(__rmiID);rsmar.Write(__msg, loginData);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool RaidStart(HostID remote, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// RaidStart carries no arguments: the message holds only the RmiID 40002, so the ID alone
		// is the whole call.
		RmiID __rmiID = (RmiID)40002; __msg.Write(__rmiID);
		HostID[] __arrayTemp02 = new HostID[1];
		__arrayTemp02[0] = remote;
		return RmiSend(__arrayTemp02, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool RaidStart(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40002; __msg.Write(__rmiID);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool RaidEnd(HostID remote, RmiContext rmiContext,int raidHP,int phaseNo,int stageID)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// Fields are written in the order raidHP, phaseNo, stageID. All three are int, so a reader
		// that swaps any two would still parse without error but get wrong values, and it must
		// read them in exactly this order.
		RmiID __rmiID = (RmiID)40003; __msg.Write(__rmiID);Marshaler.Write(__msg, raidHP);Marshaler.Write(__msg, phaseNo);Marshaler.Write(__msg, stageID);
		HostID[] __arrayTemp03 = new HostID[1];
		__arrayTemp03[0] = remote;
		return RmiSend(__arrayTemp03, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool RaidEnd(HostID[] remotes, RmiContext rmiContext,int raidHP,int phaseNo,int stageID)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40003; __msg.Write(__rmiID);Marshaler.Write(__msg, raidHP);Marshaler.Write(__msg, phaseNo);Marshaler.Write(__msg, stageID);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool PlayerDie(HostID remote, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// PlayerDie (40004) and PlayerRevival (40005) both send just their ID with no payload.
		RmiID __rmiID = (RmiID)40004; __msg.Write(__rmiID);
		HostID[] __arrayTemp04 = new HostID[1];
		__arrayTemp04[0] = remote;
		return RmiSend(__arrayTemp04, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool PlayerDie(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40004; __msg.Write(__rmiID);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool PlayerRevival(HostID remote, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40005; __msg.Write(__rmiID);
		HostID[] __arrayTemp05 = new HostID[1];
		__arrayTemp05[0] = remote;
		return RmiSend(__arrayTemp05, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool PlayerRevival(HostID[] remotes, RmiContext rmiContext)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40005; __msg.Write(__rmiID);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool AddDamage(HostID remote, RmiContext rmiContext,ulong damage)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// damage is a ulong, so a negative value cannot be expressed here, and the receiver must
		// read it back as ulong.
		RmiID __rmiID = (RmiID)40006; __msg.Write(__rmiID);Marshaler.Write(__msg, damage);
		HostID[] __arrayTemp06 = new HostID[1];
		__arrayTemp06[0] = remote;
		return RmiSend(__arrayTemp06, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool AddDamage(HostID[] remotes, RmiContext rmiContext,ulong damage)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40006; __msg.Write(__rmiID);Marshaler.Write(__msg, damage);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool Pause(HostID remote, RmiContext rmiContext,bool is_pause)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// A single bool carries both states of Pause under one ID, 40007.
		RmiID __rmiID = (RmiID)40007; __msg.Write(__rmiID);Marshaler.Write(__msg, is_pause);
		HostID[] __arrayTemp07 = new HostID[1];
		__arrayTemp07[0] = remote;
		return RmiSend(__arrayTemp07, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool Pause(HostID[] remotes, RmiContext rmiContext,bool is_pause)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40007; __msg.Write(__rmiID);Marshaler.Write(__msg, is_pause);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool KickUser(HostID remote, RmiContext rmiContext,ulong usn)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// KickUser (40008) and PhaseEnd (40011) have the same payload shape, one ulong usn, so
		// only the ID tells them apart on the wire.
		RmiID __rmiID = (RmiID)40008; __msg.Write(__rmiID);Marshaler.Write(__msg, usn);
		HostID[] __arrayTemp08 = new HostID[1];
		__arrayTemp08[0] = remote;
		return RmiSend(__arrayTemp08, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool KickUser(HostID[] remotes, RmiContext rmiContext,ulong usn)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40008; __msg.Write(__rmiID);Marshaler.Write(__msg, usn);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool ServerCheat(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<ulong> usn,int roomIndex,bool sendAll)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// The usn list is written first through rsmar, then roomIndex and sendAll through
		// Marshaler. The list's encoding decides where roomIndex begins, so a reader must decode
		// the whole list before the two scalars.
		RmiID __rmiID = (RmiID)40009; __msg.Write(__rmiID);rsmar.Write(__msg, usn);Marshaler.Write(__msg, roomIndex);Marshaler.Write(__msg, sendAll);
		HostID[] __arrayTemp09 = new HostID[1];
		__arrayTemp09[0] = remote;
		return RmiSend(__arrayTemp09, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool ServerCheat(HostID[] remotes, RmiContext rmiContext,System.Collections.Generic.List<ulong> usn,int roomIndex,bool sendAll)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40009; __msg.Write(__rmiID);rsmar.Write(__msg, usn);Marshaler.Write(__msg, roomIndex);Marshaler.Write(__msg, sendAll);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool Ping(HostID remote, RmiContext rmiContext,float max_res_time,float avg_res_time)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// max_res_time is written before avg_res_time. Both are float, so a reader that takes them
		// in the other order would silently swap them.
		RmiID __rmiID = (RmiID)40010; __msg.Write(__rmiID);Marshaler.Write(__msg, max_res_time);Marshaler.Write(__msg, avg_res_time);
		HostID[] __arrayTemp10 = new HostID[1];
		__arrayTemp10[0] = remote;
		return RmiSend(__arrayTemp10, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool Ping(HostID[] remotes, RmiContext rmiContext,float max_res_time,float avg_res_time)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40010; __msg.Write(__rmiID);Marshaler.Write(__msg, max_res_time);Marshaler.Write(__msg, avg_res_time);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


	public bool PhaseEnd(HostID remote, RmiContext rmiContext,ulong usn)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40011; __msg.Write(__rmiID);Marshaler.Write(__msg, usn);
		HostID[] __arrayTemp11 = new HostID[1];
		__arrayTemp11[0] = remote;
		return RmiSend(__arrayTemp11, rmiContext, __msg, string.Empty, __rmiID);
	}
	
	public bool PhaseEnd(HostID[] remotes, RmiContext rmiContext,ulong usn)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)40011; __msg.Write(__rmiID);Marshaler.Write(__msg, usn);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}


		/// <summary>
		/// Returns Common.RmiIDList from this namespace rather than a list built here. The IDs
		/// 40001 to 40011 used above are not checked against it in this class.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
