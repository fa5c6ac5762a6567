// Part of the stand-in for the Nettention ProudNet RMI library: a small NetServer, only as much as
// the stand-in real-time server needs. It listens on TCP, answers each client's join with a new
// HostID, sends the attached proxies' calls to the clients named, and hands every received RMI to
// the attached stubs, one at a time, on the connection's own thread.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public class NetServer : RmiHost
	{
		public delegate void ClientLeaveDelegate(HostID clientHostID);

		/// <summary>Called, like the stubs, one at a time, when a joined client's connection ends.</summary>
		public ClientLeaveDelegate ClientLeaveHandler;

		class Peer
		{
			public HostID hostID;
			public TcpClient tcp;
			public NetworkStream stream;
			public readonly object sendLock = new object();
		}

		readonly object dispatchLock = new object();
		readonly Dictionary<HostID, Peer> peers = new Dictionary<HostID, Peer>();
		TcpListener listener;
		int lastHostID = (int)HostID.HostID_Server;

		/// <summary>Listens on address and port (0 picks a free one) and returns the port in use.</summary>
		public int Start(IPAddress address, int port)
		{
			listener = new TcpListener(address, port);
			listener.Start();
			TcpListener own = listener;
			Thread thread = new Thread(() => Accept(own));
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}
			lock (peers)
			{
				foreach (Peer peer in peers.Values)
				{
					peer.tcp.Close();
				}
				peers.Clear();
			}
		}

		internal override bool Send(HostID[] remotes, Message msg)
		{
			bool ok = true;
			byte[] body = msg.ToArray();
			foreach (HostID remote in remotes)
			{
				Peer peer;
				lock (peers)
				{
					peers.TryGetValue(remote, out peer);
				}
				try
				{
					if (peer == null)
					{
						ok = false;
						continue;
					}
					Frame.Write(peer.stream, peer.sendLock, Frame.Rmi, body);
				}
				catch (Exception)
				{
					ok = false;
				}
			}
			return ok;
		}

		void Accept(TcpListener own)
		{
			while (true)
			{
				TcpClient tcp;
				try
				{
					tcp = own.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				Peer peer = new Peer();
				peer.tcp = tcp;
				peer.hostID = (HostID)Interlocked.Increment(ref lastHostID);
				Thread thread = new Thread(() => Serve(peer));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(Peer peer)
		{
			try
			{
				peer.tcp.NoDelay = true;
				peer.stream = peer.tcp.GetStream();
				bool joined = false;
				byte kind;
				byte[] body;
				while (Frame.Read(peer.stream, out kind, out body))
				{
					if (kind == Frame.Join && !joined)
					{
						joined = true;
						lock (peers)
						{
							peers[peer.hostID] = peer;
						}
						byte[] reply = new byte[12];
						BinaryPrimitives.WriteInt32LittleEndian(reply, (int)peer.hostID);
						BinaryPrimitives.WriteInt64LittleEndian(reply.AsSpan(4), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
						Frame.Write(peer.stream, peer.sendLock, Frame.JoinReply, reply);
					}
					else if (kind == Frame.Rmi && joined)
					{
						lock (dispatchLock)
						{
							try
							{
								Dispatch(peer.hostID, body, null);
							}
							catch (Exception e)
							{
								Trace.WriteLine("RMI handler failed: " + e);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			bool wasJoined;
			lock (peers)
			{
				wasJoined = peers.Remove(peer.hostID);
			}
			peer.tcp.Close();
			if (wasJoined && ClientLeaveHandler != null)
			{
				lock (dispatchLock)
				{
					ClientLeaveHandler(peer.hostID);
				}
			}
		}
	}
}
