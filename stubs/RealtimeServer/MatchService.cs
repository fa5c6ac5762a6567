// Stand-in for the boss raid match server (the MatchC2S and MatchS2C RMI groups): logs the player
// in, matches it at once on MatchingStart, and sends it on to the raid in-game server, which is
// this same server (127.0.0.1 and its port). src has no stub for MatchC2S, so the calls are read
// here in the order that src's MatchC2S.Proxy writes them; replies go through MatchS2C.Proxy.
using Nettention.Proud;

namespace RealtimeServer
{
	internal class MatchService : RmiStub
	{
		static readonly MatchS2C.Proxy proxy = new MatchS2C.Proxy();
		static int lastMatchID;

		public static void Attach(NetServer server)
		{
			server.AttachProxy(proxy);
			server.AttachStub(new MatchService());
		}

		public override RmiID[] GetRmiIDList { get { return MatchC2S.Common.RmiIDList; } }

		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			Message msg = pa.ReadOnlyMessage;
			HostID remote = pa.RemoteHostID;
			int start = msg.ReadOffset;
			RmiID rmiID;
			if (!msg.Read(out rmiID))
			{
				msg.ReadOffset = start;
				return false;
			}
			switch (rmiID)
			{
				case MatchC2S.Common.Login:
					{
						ulong usn;
						int playCount;
						int raidType;
						if (Marshaler.Read(msg, out usn) && Marshaler.Read(msg, out playCount) && Marshaler.Read(msg, out raidType))
						{
							StandInServer.Get(remote).usn = (long)usn;
							proxy.Login(remote, RmiContext.ReliableSend, eMatchServerERROR.MS_ERROR_OK);
						}
						return true;
					}
				case MatchC2S.Common.MatchingStart:
					proxy.MatchingStart(remote, RmiContext.ReliableSend, eMatchServerERROR.MS_ERROR_OK);
					proxy.MatchingComplete(remote, RmiContext.ReliableSend, NewMatch(), eMatchServerERROR.MS_ERROR_OK);
					return true;
				case MatchC2S.Common.MatchingCancel:
					proxy.MatchingCancel(remote, RmiContext.ReliableSend, eMatchServerERROR.MS_ERROR_OK);
					return true;
				case MatchC2S.Common.CheatMatch:
					proxy.CheatMatch(remote, RmiContext.ReliableSend, NewMatch(), eMatchServerERROR.MS_ERROR_OK);
					return true;
				case MatchC2S.Common.Ping:
					proxy.Ping(remote, RmiContext.ReliableSend);
					return true;
			}
			msg.ReadOffset = start;
			return false;
		}

		/// <summary>A new match whose in-game server is this server.</summary>
		static MsRaidserverData NewMatch()
		{
			MsRaidserverData match = new MsRaidserverData();
			match.matchID = ++lastMatchID;
			match.serverInfo.ip = StandInServer.Address;
			match.serverInfo.port = (ushort)StandInServer.Port;
			return match;
		}
	}
}
