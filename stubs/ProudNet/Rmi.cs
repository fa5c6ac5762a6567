// Stand-in for the RMI plumbing of the Nettention ProudNet library: RmiProxy (the base of the
// generated senders), RmiStub (the base of the generated receivers), ReceivedMessage, and RmiHost,
// the part that NetClient and NetServer share (attached proxies and stubs, sending, dispatching).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Nettention.Proud
{
	/// <summary>One received RMI message and where it came from.</summary>
	public class ReceivedMessage
	{
		public HostID RemoteHostID;
		public Message ReadOnlyMessage;
		public bool IsRelayed;
		public EncryptMode EncryptMode = EncryptMode.EM_None;
		public CompressMode CompressMode = CompressMode.CM_None;
	}

	public abstract class RmiProxy
	{
		/// <summary>The client or server this proxy is attached to; set by AttachProxy.</summary>
		public RmiHost core;

		public abstract RmiID[] GetRmiIDList();

		/// <summary>Sends a built message to each of remotes through the attached core.</summary>
		protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
		{
			if (core == null)
			{
				throw new InvalidOperationException("RmiProxy is not attached to a NetClient or NetServer.");
			}
			return core.Send(remotes, msg);
		}
	}

	public abstract class RmiStub
	{
		public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);
		public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);

		/// <summary>The client or server this stub is attached to; set by AttachStub.</summary>
		public RmiHost core;
		public bool enableNotifyCallFromStub;
		public bool enableStubProfiling;

		/// <summary>Decodes and handles pa when its RmiID is one of this stub's; false otherwise.</summary>
		public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

		public abstract RmiID[] GetRmiIDList { get; }

		public void ShowUnknownHostIDWarning(HostID remote)
		{
			Trace.WriteLine("RMI from an unknown host: " + remote);
		}

		public void NotifyCallFromStub(RmiID rmiID, string rmiName, string arguments)
		{
			Trace.WriteLine("RMI " + (ushort)rmiID + " " + rmiName + " " + arguments);
		}
	}

	/// <summary>What NetClient and NetServer have in common: proxies send through it, and it hands
	/// every received RMI to its stubs in the order they were attached.</summary>
	public abstract class RmiHost
	{
		readonly List<RmiStub> stubs = new List<RmiStub>();

		public void AttachProxy(RmiProxy proxy)
		{
			proxy.core = this;
		}

		public void AttachStub(RmiStub stub)
		{
			stub.core = this;
			if (!stubs.Contains(stub))
			{
				stubs.Add(stub);
			}
		}

		public bool IsSimplePacketMode()
		{
			return false;
		}

		public void PostCheckReadMessage(Message msg, string rmiName)
		{
			if (msg.ReadOffset != msg.Length)
			{
				Trace.WriteLine("RMI " + rmiName + " left " + (msg.Length - msg.ReadOffset) + " bytes unread.");
			}
		}

		public void ShowNotImplementedRmiWarning(string rmiName)
		{
			Trace.WriteLine("RMI " + rmiName + " has no handler.");
		}

		internal abstract bool Send(HostID[] remotes, Message msg);

		/// <summary>Offers the message to each stub until one takes it; false when none does.</summary>
		internal bool Dispatch(HostID remote, byte[] payload, object hostTag)
		{
			ReceivedMessage received = new ReceivedMessage();
			received.RemoteHostID = remote;
			received.ReadOnlyMessage = new Message(payload);
			foreach (RmiStub stub in stubs.ToArray())
			{
				received.ReadOnlyMessage.ReadOffset = 0;
				if (stub.ProcessReceivedMessage(received, hostTag))
				{
					return true;
				}
			}
			return false;
		}
	}
}
