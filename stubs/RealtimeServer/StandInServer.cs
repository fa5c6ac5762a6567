// Stand-in for the game's real-time servers (chat and guild chat, boss raid match and in-game,
// guild war): one plain server on 127.0.0.1 that accepts every client's join and answers the
// requests each client's flow waits on with plain success replies. Clients reach it through the
// addresses that the web server stand-in hands out (server list, capture login) and, for the raid
// in-game server, through the match reply this server sends (its own address and port).
using System.Collections.Generic;
using System.Net;
using Nettention.Proud;

namespace RealtimeServer
{
	public static class StandInServer
	{
		public const string Address = "127.0.0.1";

		static NetServer server;

		/// <summary>The port the server listens on; 0 while it is stopped.</summary>
		public static int Port { get; private set; }

		internal static readonly Dictionary<HostID, Session> sessions = new Dictionary<HostID, Session>();

		/// <summary>Starts listening on 127.0.0.1 and port (0 picks a free one); returns the port.</summary>
		public static int Start(int port)
		{
			Stop();
			server = new NetServer();
			ChatService.Attach(server);
			MatchService.Attach(server);
			RaidService.Attach(server);
			GuildWarService.Attach(server);
			server.ClientLeaveHandler = OnClientLeave;
			Port = server.Start(IPAddress.Parse(Address), port);
			return Port;
		}

		public static void Stop()
		{
			if (server != null)
			{
				server.Stop();
				server = null;
			}
			Port = 0;
			sessions.Clear();
		}

		/// <summary>The state kept for one connected client, made on its first request.</summary>
		internal static Session Get(HostID hostID)
		{
			Session session;
			if (!sessions.TryGetValue(hostID, out session))
			{
				session = new Session(hostID);
				sessions[hostID] = session;
			}
			return session;
		}

		/// <summary>The clients whose session matches, as a send list.</summary>
		internal static HostID[] Where(System.Predicate<Session> match)
		{
			List<HostID> found = new List<HostID>();
			foreach (Session session in sessions.Values)
			{
				if (match(session))
				{
					found.Add(session.hostID);
				}
			}
			return found.ToArray();
		}

		static void OnClientLeave(HostID hostID)
		{
			Session session;
			if (!sessions.TryGetValue(hostID, out session))
			{
				return;
			}
			sessions.Remove(hostID);
			ChatService.OnLeave(session);
			RaidService.OnLeave(session);
			GuildWarService.OnLeave(session);
		}
	}

	internal class Session
	{
		public readonly HostID hostID;
		public long usn;
		public string nick = string.Empty;
		public int gid;

		// Chat and guild chat
		public int channel = -1;
		public bool inGuildChannel;

		// Boss raid in-game
		public int raidMatchID = -1;
		public SR_LOGIN_DATA raidLogin;
		public ulong raidDamage;
		public bool raidSuperPeer;

		// Guild war
		public GwMyInfo guildWarInfo;
		public List<GwDeckChar> guildWarDeck = new List<GwDeckChar>();
		public GwPet guildWarPet = new GwPet();
		/// <summary>Set by a battle's validation: the battle's first start takes its cost.</summary>
		public bool guildWarCostDue;
		public byte guildMemberGrade;
		public int voiceTalkID;

		public Session(HostID hostID)
		{
			this.hostID = hostID;
		}
	}
}
