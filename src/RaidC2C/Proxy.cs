/*
 * Builds three remote calls, numbered 50001 to 50003, and sends them through the inherited
 * RmiSend. Each call creates a fresh Message, copies the packet mode from core, writes the RmiID
 * first and then the call's arguments. Every call has two overloads that share the same send path:
 * one wraps a single HostID in a one-element array, and the other passes a HostID array straight
 * through. The bool that RmiSend returns is passed back unchanged, and no state is kept between
 * calls. The receiving side must read the fields in the same order they are written here.
 */
using Nettention.Proud;
namespace RaidC2C
{
	internal class Proxy : Nettention.Proud.RmiProxy
	{
				const string RmiName_SyncHP = "";
				const string RmiName_SyncDamage = "";
				const string RmiName_SyncData = "";
				const string RmiName_First = "";
		/* Constructor */
		public Proxy()
		{
		}

	public bool SyncHP(HostID remote, RmiContext rmiContext, long hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		// The ID is written before hp so a receiver can dispatch on it first. The long hp goes
		// through Marshaler, while the list and SR_SYNC_DATA payloads below go through rsmar.
		RmiID __rmiID = (RmiID)50001; __msg.Write(__rmiID);Marshaler.Write(__msg, hp);
		HostID[] __arrayTemp06 = new HostID[1];
		__arrayTemp06[0] = remote;
		return RmiSend(__arrayTemp06, rmiContext, __msg, string.Empty, __rmiID);
	}

	public bool SyncHP(HostID[] remotes, RmiContext rmiContext, long hp)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)50001; __msg.Write(__rmiID);Marshaler.Write(__msg, hp);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}

	public bool SyncDamage(HostID remote, RmiContext rmiContext, System.Collections.Generic.List<SR_DAMAGE_SYNC_DATA> datas)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)50002; __msg.Write(__rmiID);rsmar.Write(__msg, datas);
		HostID[] __arrayTemp07 = new HostID[1];
		__arrayTemp07[0] = remote;
		return RmiSend(__arrayTemp07, rmiContext, __msg, string.Empty, __rmiID);
	}

	public bool SyncDamage(HostID[] remotes, RmiContext rmiContext, System.Collections.Generic.List<SR_DAMAGE_SYNC_DATA> datas)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)50002; __msg.Write(__rmiID);rsmar.Write(__msg, datas);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}

	public bool SyncData(HostID remote, RmiContext rmiContext, SR_SYNC_DATA sync_data)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)50003; __msg.Write(__rmiID);rsmar.Write(__msg, sync_data);
		HostID[] __arrayTemp08 = new HostID[1];
		__arrayTemp08[0] = remote;
		return RmiSend(__arrayTemp08, rmiContext, __msg, string.Empty, __rmiID);
	}

	public bool SyncData(HostID[] remotes, RmiContext rmiContext, SR_SYNC_DATA sync_data)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)50003; __msg.Write(__rmiID);rsmar.Write(__msg, sync_data);
		return RmiSend(remotes, rmiContext, __msg, string.Empty, __rmiID);
	}

		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
