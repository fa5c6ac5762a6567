using System;
using Nettention.Proud;

namespace MatchS2C
{
	/// <summary>
	/// Stub class.
	/// Note that there can be multiple stub instances, since a program can works as server and client simultaneously.
	/// </summary>
	internal class Stub : RmiStub
	{
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool LoginDelegate(HostID remote,RmiContext rmiContext, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool MatchingMemberCountDelegate(HostID remote,RmiContext rmiContext, int count);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool MatchingStartDelegate(HostID remote,RmiContext rmiContext, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool MatchingCancelDelegate(HostID remote,RmiContext rmiContext, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool MatchingCompleteDelegate(HostID remote,RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool MatchingFailDelegate(HostID remote,RmiContext rmiContext, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool CheatMatchDelegate(HostID remote,RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error);
		/// <summary>
		/// <para>Summary: Type definition of C++ remote function pointer Define your C++ RMI function pointer or delegate of inheritance same form.</para>
		/// C++ form reference: void F(Proud::HostID HostID,Proud::RmiContext &rmiContext,int qSlot,const Proud::ByteArray &msg) { ... } <para></para>
		/// </summary>
		public delegate bool PingDelegate(HostID remote,RmiContext rmiContext);

		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::Login</para>
		/// </summary>
		private const string RmiName_Login = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::MatchingMemberCount</para>
		/// </summary>
		private const string RmiName_MatchingMemberCount = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::MatchingStart</para>
		/// </summary>
		private const string RmiName_MatchingStart = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::MatchingCancel</para>
		/// </summary>
		private const string RmiName_MatchingCancel = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::MatchingComplete</para>
		/// </summary>
		private const string RmiName_MatchingComplete = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::MatchingFail</para>
		/// </summary>
		private const string RmiName_MatchingFail = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::CheatMatch</para>
		/// </summary>
		private const string RmiName_CheatMatch = "";
		/// <summary>
		/// <para>Summary: proxy rmi name of MatchS2C::Ping</para>
		/// </summary>
		private const string RmiName_Ping = "";
		/// <summary>
		/// <para>Summary: first RMI's proxy rmi name = proxy rmi name of MatchS2C::Login</para>
		/// </summary>
		private const string RmiName_First = "";

		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = 
		(AfterRmiSummary summary) => 
		{

		};

		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = 
		(BeforeRmiSummary summary) => 
		{

		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public LoginDelegate Login = 
		(HostID remote,RmiContext rmiContext, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public MatchingMemberCountDelegate MatchingMemberCount = 
		(HostID remote,RmiContext rmiContext, int count) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public MatchingStartDelegate MatchingStart = 
		(HostID remote,RmiContext rmiContext, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public MatchingCancelDelegate MatchingCancel = 
		(HostID remote,RmiContext rmiContext, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public MatchingCompleteDelegate MatchingComplete = 
		(HostID remote,RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public MatchingFailDelegate MatchingFail = 
		(HostID remote,RmiContext rmiContext, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public CheatMatchDelegate CheatMatch = 
		(HostID remote,RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error) =>
		{ return 
		false; // process not implemented
		};
		/// <summary>
		/// <para>Summary: a dalegate to use your own handler instead of virtual function override.</para>
		/// Only one delegate target of delegate can be registered.
		/// Do not use '+=' operator to add multiple handler. <para></para>
		/// </summary>
		public PingDelegate Ping = 
		(HostID remote,RmiContext rmiContext) =>
		{ return 
		false; // process not implemented
		};

		/// <summary>
		/// <para>Summary: handler function call dispatcher for incoming remote calls</para>
		/// </summary>
		/// <param name="pa">packet to be processed.</param>
		/// <param name="hostTag">
		/// A pointer to an user-defined object. It is determined by ProudDotNetAPI.StartClient() and ProudDotNetAPI.StartServer.
		/// </param>
		/// <returns>true if processing function exists and called=packet has been processed. false otherwise</returns>
		/// <remarks></remarks>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			// A message with no known sender is still decoded and dispatched. The warning below is
			// the only effect of a HostID_None sender.
			HostID remote = pa.RemoteHostID;
			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
			Message __msg = pa.ReadOnlyMessage;	
			// The read offset is saved before the RMI ID is read so it can be put back on every
			// path that returns false. The message then reaches the next handler or stub
			// positioned at its start, with nothing consumed.
			int __readOffset = __msg.ReadOffset;
			RmiID rmiID=RmiID.RmiID_None;
			// If even the RMI ID cannot be read, the switch is skipped and control drops to the
			// offset restore and false return at the end.
			if(__msg.Read(out rmiID)==false)
			{
			}
			else
			switch(rmiID)
			{
				// Each case number must equal the ID the server's proxy writes for the same call,
				// and arguments must be read in the order they were written. A mismatch makes a
				// handler read another call's bytes. Every case returns true once the handler has
				// run, whatever the handler returned.
				case (RmiID)10001: // MatchS2C::Login
				{
					// A fresh context is built for every message and filled from the received
					// packet, so a handler never sees state left by an earlier call.
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					// This check runs after the last argument is read, so it sees the final read
					// offset of the message.
					core.PostCheckReadMessage(__msg,string.Empty);

					// The argument text is built only when notification is on, so no ToString cost
					// is paid otherwise. Each value is followed by a comma: a count of 3 gives
					// "3,".
					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10001,string.Empty,___text);
					}

					// BeforeRmiInvocation and AfterRmiInvocation are called only while profiling
					// is enabled. The fields start as empty lambdas. Setting either to null makes
					// the call throw NullReferenceException once profiling is turned on.
					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10001;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					// The start time is taken just before the handler call. The elapsed time
					// computed after it therefore includes both the handler and any
					// not-implemented warning.
					long __ms7 = PreciseCurrentTime.GetTimeMs();
					// The default handler returns false, so the warning below fires for every
					// message of this kind until a handler that returns true is assigned.
					bool __fakeVar7 = Login(remote,ctx,error);
					// A false result only triggers a warning. The message is still treated as
					// processed and the case returns true.
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10001;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						// Elapsed time is the difference of two millisecond readings. Readings of
						// 1200 before and 1215 after give 15.
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				// Returning true tells the caller this stub consumed the message, so the read
				// offset is deliberately not restored.
				return true;
				case (RmiID)10002: // MatchS2C::MatchingMemberCount
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					// The count is passed on exactly as received. Zero or negative values are not
					// checked here.
					int count;
					Marshaler.Read(__msg,out count);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += count.ToString() + ",";
							NotifyCallFromStub((RmiID)10002,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10002;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					// The same rule applies here: a handler that returns false only produces a
					// warning, and the message is still consumed.
					bool __fakeVar7 = MatchingMemberCount(remote,ctx,count);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10002;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10003: // MatchS2C::MatchingStart
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10003,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10003;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					bool __fakeVar7 = MatchingStart(remote,ctx,error);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10003;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10004: // MatchS2C::MatchingCancel
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10004,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10004;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					bool __fakeVar7 = MatchingCancel(remote,ctx,error);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10004;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10005: // MatchS2C::MatchingComplete
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					// matchData is read before error, in the same order the sender wrote them.
					// Swapping these two reads decodes the wrong bytes into each variable.
					MsRaidserverData matchData;
					msmar.Read(__msg,out matchData);
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += matchData.ToString() + ",";
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10005,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10005;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					// The handler receives matchData and error in the order they were read from
					// the message.
					bool __fakeVar7 = MatchingComplete(remote,ctx,matchData,error);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10005;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10006: // MatchS2C::MatchingFail
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10006,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10006;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					bool __fakeVar7 = MatchingFail(remote,ctx,error);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10006;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10007: // MatchS2C::CheatMatch
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					MsRaidserverData matchData;
					msmar.Read(__msg,out matchData);
					eMatchServerERROR error;
					msmar.Read(__msg,out error);
					
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
						___text += matchData.ToString() + ",";
						___text += error.ToString() + ",";
							NotifyCallFromStub((RmiID)10007,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10007;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					// The parameters match MatchingComplete. This call has its own RMI ID and its
					// own replaceable handler.
					bool __fakeVar7 = CheatMatch(remote,ctx,matchData,error);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10007;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				case (RmiID)10008: // MatchS2C::Ping
				{
					RmiContext ctx = new RmiContext();
					ctx.sentFrom = pa.RemoteHostID;
					ctx.relayed = pa.IsRelayed;
					ctx.hostTag = hostTag;
					ctx.encryptMode = pa.EncryptMode;
					ctx.compressMode = pa.CompressMode;
	
					
					// Ping carries no arguments, yet the post-read check still runs on the offset
					// left by reading the RMI ID.
					core.PostCheckReadMessage(__msg,string.Empty);

					if (enableNotifyCallFromStub)
					{
						string ___text=string.Empty;
							NotifyCallFromStub((RmiID)10008,string.Empty,___text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __n1 = new BeforeRmiSummary();
						__n1.rmiID = (RmiID)10008;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						BeforeRmiInvocation(__n1);
					}

					long __ms7 = PreciseCurrentTime.GetTimeMs();
					bool __fakeVar7 = Ping(remote,ctx);
					if( __fakeVar7 == false )
					{
						core.ShowNotImplementedRmiWarning(string.Empty);
					}

					if (enableStubProfiling)
					{
						AfterRmiSummary __n1 = new AfterRmiSummary();
						__n1.rmiID = (RmiID)10008;
						__n1.rmiName = string.Empty;
						__n1.hostID = remote;
						__n1.hostTag = hostTag;
						__n1.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ms7;
						AfterRmiInvocation(__n1);
					}
				}
				return true;
				// An ID this stub does not know leaves the message for other stubs, with its read
				// offset restored.
				default:
				// well, this handler didn't process the packet.
				__msg.ReadOffset = __readOffset;
				return false;
			}
			// This point is reached only when the RMI ID itself could not be read.
			__msg.ReadOffset = __readOffset;
			return false;
		}

		/// <summary>
		/// <para>Summary: the list of remote function ids handled by this stub.</para>
		/// </summary>
		public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; }}					// index : RMI ID
	}
}
