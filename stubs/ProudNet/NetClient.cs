// Stand-in for the NetClient of the Nettention ProudNet RMI library: connects over TCP to the
// address and port its caller gives, joins the server, sends the attached proxies' calls and,
// in FrameMove on the caller's thread, reports the join, the leave and every received RMI (handed
// to the attached stubs). It speaks the framing of Frame.cs, so it talks to this stand-in's
// NetServer only. Peer-to-peer groups are not made by that server, so the P2P handlers never fire.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public class NetConnectionParam
	{
		public string serverIP = string.Empty;
		public ushort serverPort;
		public Guid protocolVersion;
		public ThreadModel netWorkerThreadModel = ThreadModel.ThreadModel_MultiThreaded;
	}

	public class NetClient : RmiHost
	{
		public delegate void JoinServerCompleteDelegate(ErrorInfo info, ByteArray replyFromServer);
		public delegate void LeaveServerDelegate(ErrorInfo errorInfo);
		public delegate void ErrorInfoDelegate(ErrorInfo errorInfo);
		public delegate void ExceptionDelegate(HostID remoteID, Exception e);
		public delegate void NoRmiProcessedDelegate(RmiID rmiID);
		public delegate void P2PMemberJoinDelegate(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField);
		public delegate void P2PMemberLeaveDelegate(HostID memberHostID, HostID groupHostID, int memberCount);

		public JoinServerCompleteDelegate JoinServerCompleteHandler;
		public LeaveServerDelegate LeaveServerHandler;
		public ErrorInfoDelegate ErrorHandler;
		public ErrorInfoDelegate WarningHandler;
		public ExceptionDelegate ExceptionHandler;
		public NoRmiProcessedDelegate NoRmiProcessedHandler;
		public P2PMemberJoinDelegate P2PMemberJoinHandler;
		public P2PMemberLeaveDelegate P2PMemberLeaveHandler;

		/// <summary>One TCP connection; events of a connection that is no longer current are dropped.</summary>
		class Connection
		{
			public readonly TcpClient tcp = new TcpClient();
			public readonly object sendLock = new object();
			public NetworkStream stream;
			public bool joined;
		}

		readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		Connection current;
		HostID localHostID = HostID.HostID_None;
		long serverClockOffset;

		/// <summary>The HostID the server gave this client; HostID_None until the join completes.</summary>
		public HostID LocalHostID { get { return localHostID; } }

		/// <summary>Starts connecting and joining; the outcome comes to JoinServerCompleteHandler in a
		/// later FrameMove. False at once when the parameters are unusable or a connection is open.</summary>
		public bool Connect(NetConnectionParam param, ErrorInfo errorInfo)
		{
			if (current != null || param == null || string.IsNullOrEmpty(param.serverIP) || param.serverPort == 0)
			{
				if (errorInfo != null)
				{
					errorInfo.errorType = ErrorType.TCPConnectFailure;
				}
				return false;
			}
			Connection conn = new Connection();
			current = conn;
			string ip = param.serverIP;
			int port = param.serverPort;
			Thread thread = new Thread(() => Run(conn, ip, port));
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		/// <summary>Closes the connection. No leave event follows a disconnect asked for here.</summary>
		public void Disconnect()
		{
			Connection conn = current;
			current = null;
			localHostID = HostID.HostID_None;
			if (conn != null)
			{
				conn.tcp.Close();
			}
		}

		/// <summary>Delivers, on the calling thread, every event received since the last call.</summary>
		public void FrameMove()
		{
			Action next;
			while (events.TryDequeue(out next))
			{
				next();
			}
		}

		public long GetServerTimeMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + serverClockOffset;
		}

		internal override bool Send(HostID[] remotes, Message msg)
		{
			Connection conn = current;
			if (conn == null || !conn.joined)
			{
				return false;
			}
			bool ok = true;
			foreach (HostID remote in remotes)
			{
				// Only the server is reachable: the stand-in server forms no peer groups.
				if (remote != HostID.HostID_Server)
				{
					ok = false;
					continue;
				}
				try
				{
					Frame.Write(conn.stream, conn.sendLock, Frame.Rmi, msg.ToArray());
				}
				catch (Exception)
				{
					ok = false;
				}
			}
			return ok;
		}

		void Run(Connection conn, string ip, int port)
		{
			try
			{
				conn.tcp.NoDelay = true;
				conn.tcp.Connect(ip, port);
				conn.stream = conn.tcp.GetStream();
				Frame.Write(conn.stream, conn.sendLock, Frame.Join, new byte[0]);
			}
			catch (Exception e)
			{
				Post(conn, () => Ended(conn, false, ErrorType.TCPConnectFailure, e.Message));
				return;
			}

			bool joined = false;
			try
			{
				byte kind;
				byte[] body;
				while (Frame.Read(conn.stream, out kind, out body))
				{
					if (kind == Frame.JoinReply && !joined && body.Length >= 12)
					{
						joined = true;
						HostID id = (HostID)BinaryPrimitives.ReadInt32LittleEndian(body);
						long serverClock = BinaryPrimitives.ReadInt64LittleEndian(body.AsSpan(4));
						long offset = serverClock - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
						Post(conn, () => Joined(conn, id, offset));
					}
					else if (kind == Frame.Rmi && joined)
					{
						byte[] payload = body;
						Post(conn, () => Received(payload));
					}
				}
			}
			catch (Exception)
			{
			}
			bool wasJoined = joined;
			Post(conn, () => Ended(conn, wasJoined, ErrorType.DisconnectFromRemote, string.Empty));
		}

		void Post(Connection conn, Action action)
		{
			events.Enqueue(() =>
			{
				if (current == conn)
				{
					action();
				}
			});
		}

		void Joined(Connection conn, HostID id, long offset)
		{
			conn.joined = true;
			localHostID = id;
			serverClockOffset = offset;
			if (JoinServerCompleteHandler != null)
			{
				JoinServerCompleteHandler(new ErrorInfo(), new ByteArray());
			}
		}

		void Ended(Connection conn, bool wasJoined, ErrorType errorType, string comment)
		{
			current = null;
			localHostID = HostID.HostID_None;
			conn.tcp.Close();
			ErrorInfo info = new ErrorInfo();
			info.errorType = errorType;
			info.comment = comment;
			if (wasJoined)
			{
				if (LeaveServerHandler != null)
				{
					LeaveServerHandler(info);
				}
			}
			else if (JoinServerCompleteHandler != null)
			{
				JoinServerCompleteHandler(info, new ByteArray());
			}
		}

		void Received(byte[] payload)
		{
			try
			{
				if (!Dispatch(HostID.HostID_Server, payload, null) && NoRmiProcessedHandler != null)
				{
					Message msg = new Message(payload);
					RmiID rmiID;
					msg.Read(out rmiID);
					NoRmiProcessedHandler(rmiID);
				}
			}
			catch (Exception e)
			{
				if (ExceptionHandler == null)
				{
					throw;
				}
				ExceptionHandler(HostID.HostID_Server, e);
			}
		}
	}
}
