// Stand-in for the boss raid in-game server (the RaidC2S and RaidS2C RMI groups): players of one
// match share a room; the first to log in is made its super peer, and every request is answered
// with plain success, to the room where the game shows it to all, through src's RaidC2S.Stub and
// RaidS2C.Proxy. Boss HP and the raid's end stay with the super peer, as in the game.
using Nettention.Proud;

namespace RealtimeServer
{
	internal static class RaidService
	{
		static readonly RaidS2C.Proxy proxy = new RaidS2C.Proxy();
		const eRaidERROR Ok = eRaidERROR.MS_ERROR_OK;

		public static void Attach(NetServer server)
		{
			RaidC2S.Stub stub = new RaidC2S.Stub();
			server.AttachProxy(proxy);
			server.AttachStub(stub);
			stub.Login = Login;
			stub.RaidStart = (remote, context) =>
			{
				proxy.RaidStart(Room(remote), RmiContext.ReliableSend, Ok);
				return true;
			};
			stub.RaidEnd = (remote, context, raidHP, phaseNo, stageID) =>
			{
				proxy.RaidEnd(Room(remote), RmiContext.ReliableSend, raidHP, Ok);
				return true;
			};
			stub.PlayerDie = (remote, context) =>
			{
				proxy.PlayerDie(Room(remote), RmiContext.ReliableSend, Usn(remote), Ok);
				return true;
			};
			stub.PlayerRevival = (remote, context) =>
			{
				proxy.PlayerRevival(Room(remote), RmiContext.ReliableSend, Usn(remote), Ok);
				return true;
			};
			stub.AddDamage = (remote, context, damage) =>
			{
				Session session = StandInServer.Get(remote);
				session.raidDamage += damage;
				proxy.AddDamage(Room(remote), RmiContext.ReliableSend, Usn(remote), damage, session.raidDamage, Ok);
				return true;
			};
			stub.Pause = (remote, context, isPause) =>
			{
				proxy.Pause(Room(remote), RmiContext.ReliableSend, Usn(remote), isPause, Ok);
				return true;
			};
			stub.KickUser = (remote, context, usn) =>
			{
				proxy.KickUser(Room(remote), RmiContext.ReliableSend, usn, Ok);
				return true;
			};
			stub.PhaseEnd = (remote, context, usn) =>
			{
				proxy.PhaseEnd(Room(remote), RmiContext.ReliableSend, usn, Ok);
				return true;
			};
			stub.Ping = (remote, context, maxResTime, avgResTime) =>
			{
				proxy.Ping(remote, RmiContext.ReliableSend);
				return true;
			};
		}

		/// <summary>Appoints the room's first player its super peer, answers with no wait, and tells
		/// the room about each other.</summary>
		static bool Login(HostID remote, RmiContext context, SR_LOGIN_DATA loginData)
		{
			Session session = StandInServer.Get(remote);
			session.usn = (long)loginData.usn;
			session.nick = loginData.nick ?? string.Empty;
			session.raidMatchID = loginData.matchID;
			session.raidLogin = loginData;
			session.raidDamage = 0;

			// The super peer is named first: the client starts the raid at the end of the login's
			// wait only if it is the super peer by then.
			HostID[] room = Room(remote);
			bool hasSuperPeer = false;
			foreach (HostID member in room)
			{
				hasSuperPeer |= StandInServer.Get(member).raidSuperPeer;
			}
			if (!hasSuperPeer)
			{
				session.raidSuperPeer = true;
				proxy.AppointSuperPeer(remote, RmiContext.ReliableSend);
			}
			proxy.Login(remote, RmiContext.ReliableSend, 0, Ok);

			proxy.PlayerInfo(room, RmiContext.ReliableSend, loginData, Ok);
			foreach (HostID member in room)
			{
				if (member != remote)
				{
					proxy.PlayerInfo(remote, RmiContext.ReliableSend, StandInServer.Get(member).raidLogin, Ok);
				}
			}
			return true;
		}

		/// <summary>The players in the sender's match, the sender among them.</summary>
		static HostID[] Room(HostID remote)
		{
			Session session = StandInServer.Get(remote);
			return StandInServer.Where(s => s == session || (s.raidLogin != null && s.raidMatchID == session.raidMatchID));
		}

		static ulong Usn(HostID remote)
		{
			return (ulong)StandInServer.Get(remote).usn;
		}

		/// <summary>Tells the rest of the room; the next player becomes super peer if the leaver was.</summary>
		public static void OnLeave(Session session)
		{
			if (session.raidLogin == null)
			{
				return;
			}
			HostID[] rest = StandInServer.Where(s => s.raidLogin != null && s.raidMatchID == session.raidMatchID);
			proxy.PlayerLeave(rest, RmiContext.ReliableSend, (ulong)session.usn, Ok);
			if (session.raidSuperPeer && rest.Length > 0)
			{
				StandInServer.Get(rest[0]).raidSuperPeer = true;
				proxy.AppointSuperPeer(rest[0], RmiContext.ReliableSend);
			}
		}
	}
}
