/*
 * Decodes incoming raid messages and passes each one to a handler that the hosting code can
 * replace. ProcessReceivedMessage reads an RmiID from the front of the message and picks the
 * matching case. That case builds an RmiContext from the received message's metadata, reads the
 * arguments in a fixed order and calls the public delegate field for that ID. Every handler field
 * starts as a lambda that returns false, which the dispatcher treats as not implemented and
 * reports through the core's warning, so the hosting code assigns its own delegates to these
 * fields. When the inherited flags are on, NotifyCallFromStub logging and before/after profiling
 * hooks wrap each call. A message whose header can't be read, or whose ID has no case, has its
 * read offset rewound and gets false back.
 */
namespace RaidC2S
{
	/// <summary>
	/// Registered as an RmiStub, its ProcessReceivedMessage override and GetRmiIDList property are
	/// the entry points.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// Each delegate type matches one incoming call. Its parameters are the sender's HostID,
		/// the per-call RmiContext built in ProcessReceivedMessage, and then the decoded arguments
		/// in the order they are read off the wire. Returning true marks the call as handled, and
		/// returning false makes the dispatcher log a not-implemented warning.
		/// </summary>
		public delegate bool AddDamageDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong damage);

		public delegate bool KickUserDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn);

		public delegate bool LoginDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, SR_LOGIN_DATA loginData);

		public delegate bool PauseDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool is_pause);

		public delegate bool PhaseEndDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn);

		public delegate bool PingDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float max_res_time, float avg_res_time);

		public delegate bool PlayerDieDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		public delegate bool PlayerRevivalDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		/// <summary>
		/// The three ints arrive in the order raidHP, phaseNo, stageID, and the RaidEnd case reads
		/// them in that same order.
		/// </summary>
		public delegate bool RaidEndDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int raidHP, int phaseNo, int stageID);

		public delegate bool RaidStartDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		/// <summary>
		/// Unlike the other arguments, the usn list is read through RaidC2S.rsmar rather than
		/// Nettention.Proud.Marshaler.
		/// </summary>
		public delegate bool ServerCheatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<ulong> usn, int roomIndex, bool sendAll);

		private const string RmiName_Login = "";

		private const string RmiName_RaidStart = "";

		private const string RmiName_RaidEnd = "";

		private const string RmiName_PlayerDie = "";

		private const string RmiName_PlayerRevival = "";

		private const string RmiName_AddDamage = "";

		private const string RmiName_Pause = "";

		private const string RmiName_KickUser = "";

		private const string RmiName_ServerCheat = "";

		private const string RmiName_Ping = "";

		private const string RmiName_PhaseEnd = "";

		private const string RmiName_First = "";

		/// <summary>
		/// Called only when enableStubProfiling is set, after the handler returns. Its summary
		/// carries the milliseconds the handler took. The default does nothing.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate((Nettention.Proud.AfterRmiSummary summary) =>
		{
		});

		/// <summary>
		/// Called only when enableStubProfiling is set, after the arguments are decoded and before
		/// the handler runs. The default does nothing.
		/// </summary>
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate((Nettention.Proud.BeforeRmiSummary summary) =>
		{
		});

		/// <summary>
		/// Handler for ID 40001. The dispatcher reads this field at the moment the message arrives,
		/// so reassigning it takes effect for the next message. The default returns false, which
		/// triggers the not-implemented warning.
		/// </summary>
		public Stub.LoginDelegate Login = new Stub.LoginDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, SR_LOGIN_DATA loginData) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40002, which carries no arguments. The default returns false, which
		/// triggers the warning.
		/// </summary>
		public Stub.RaidStartDelegate RaidStart = new Stub.RaidStartDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40003. The default returns false, which triggers the warning.
		/// </summary>
		public Stub.RaidEndDelegate RaidEnd = new Stub.RaidEndDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int raidHP, int phaseNo, int stageID) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40004, which carries no arguments. The default returns false.
		/// </summary>
		public Stub.PlayerDieDelegate PlayerDie = new Stub.PlayerDieDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40005, which carries no arguments. The default returns false.
		/// </summary>
		public Stub.PlayerRevivalDelegate PlayerRevival = new Stub.PlayerRevivalDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40006. The default returns false.
		/// </summary>
		public Stub.AddDamageDelegate AddDamage = new Stub.AddDamageDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong damage) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40007. The default returns false.
		/// </summary>
		public Stub.PauseDelegate Pause = new Stub.PauseDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool is_pause) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40008. The default returns false.
		/// </summary>
		public Stub.KickUserDelegate KickUser = new Stub.KickUserDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40009. The list is passed as it was decoded, so the handler receives the
		/// same instance the reader produced. The default returns false.
		/// </summary>
		public Stub.ServerCheatDelegate ServerCheat = new Stub.ServerCheatDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<ulong> usn, int roomIndex, bool sendAll) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40010. The default returns false.
		/// </summary>
		public Stub.PingDelegate Ping = new Stub.PingDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float max_res_time, float avg_res_time) =>
		{
			return false;
		});

		/// <summary>
		/// Handler for ID 40011. The default returns false.
		/// </summary>
		public Stub.PhaseEndDelegate PhaseEnd = new Stub.PhaseEndDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn) =>
		{
			return false;
		});

		/// <summary>
		/// Returns true whenever the ID has a case here, even if the handler returned false. In
		/// that situation the only effect is the core's warning. False means the message was not
		/// consumed: the read offset is put back where it was on entry.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// The sender's ID is copied once and passed to the handler as remote. The RmiContext
			// takes its own copy through sentFrom.
			Nettention.Proud.HostID remoteHostID = Nettention.Proud.HostID.HostID_None;
			remoteHostID = pa.RemoteHostID;
			// A missing sender ID only produces a warning. Processing carries on and the handler
			// still receives HostID_None.
			if (remoteHostID == Nettention.Proud.HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(remoteHostID);
			}
			Nettention.Proud.Message readOnlyMessage = pa.ReadOnlyMessage;
			// The offset is saved before anything is read, so both failure paths can restore the
			// message to the position it had on entry.
			int readOffset = readOnlyMessage.ReadOffset;
			Nettention.Proud.RmiID rmiID = default(Nettention.Proud.RmiID);
			// If even the RmiID header can't be read, the message is left untouched for whoever
			// processes it next.
			if (!readOnlyMessage.Read<Nettention.Proud.RmiID>(out rmiID))
			{
				readOnlyMessage.ReadOffset = readOffset;
				return false;
			}
			// Each case repeats the same sequence: build the context, read the arguments,
			// post-check, optionally log, optionally run the before hook, time the handler, warn
			// if it returned false, optionally run the after hook, and return true.
			switch (rmiID)
			{
			case (Nettention.Proud.RmiID)40001:
				{
					// The context copies relay, encryption and compression details from the
					// received message, so the handler can see how the call arrived. hostTag is
					// passed straight through from the caller.
					Nettention.Proud.RmiContext rmiContext6 = new Nettention.Proud.RmiContext();
					rmiContext6.sentFrom = pa.RemoteHostID;
					rmiContext6.relayed = pa.IsRelayed;
					rmiContext6.hostTag = hostTag;
					rmiContext6.encryptMode = pa.EncryptMode;
					rmiContext6.compressMode = pa.CompressMode;
					SR_LOGIN_DATA loginData0;
					// SR_LOGIN_DATA is read with the RaidC2S.rsmar overload, so that type needs a
					// matching Read there.
					RaidC2S.rsmar.Read(readOnlyMessage, out loginData0);
					// PostCheckReadMessage is called only after every argument has been read, so
					// it sees the final read position of the message.
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s0 = string.Empty;
						// The log text is each argument's ToString followed by a comma, so a
						// single argument yields "value,".
						s0 += loginData0.ToString();
						s0 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40001, string.Empty, s0);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary0 = new Nettention.Proud.BeforeRmiSummary();
						summary0.rmiID = (Nettention.Proud.RmiID)40001;
						summary0.rmiName = string.Empty;
						summary0.hostID = remoteHostID;
						summary0.hostTag = hostTag;
						BeforeRmiInvocation(summary0);
					}
					// The start time is taken even when profiling is off. It is used only to fill
					// elapsedTime in the after summary.
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler runs synchronously on the thread that called
					// ProcessReceivedMessage, and the measured time includes everything it does.
					bool __ret = Login(remoteHostID, rmiContext6, loginData0);
					// A false result only raises the core's not-implemented warning. It does not
					// change the true returned below.
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary1 = new Nettention.Proud.AfterRmiSummary();
						summary1.rmiID = (Nettention.Proud.RmiID)40001;
						summary1.rmiName = string.Empty;
						summary1.hostID = remoteHostID;
						summary1.hostTag = hostTag;
						// elapsedTime is the difference between two GetTimeMs readings. For
						// example, 1000 at the start and 1003 afterwards gives 3.
						summary1.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary1);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40002:
				{
					// ID 40002 has no arguments, so the message goes straight to the post-check
					// after the context is built.
					Nettention.Proud.RmiContext rmiContext0 = new Nettention.Proud.RmiContext();
					rmiContext0.sentFrom = pa.RemoteHostID;
					rmiContext0.relayed = pa.IsRelayed;
					rmiContext0.hostTag = hostTag;
					rmiContext0.encryptMode = pa.EncryptMode;
					rmiContext0.compressMode = pa.CompressMode;
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						// With no arguments, the text passed to NotifyCallFromStub stays empty.
						string s1 = string.Empty;
						NotifyCallFromStub((Nettention.Proud.RmiID)40002, string.Empty, s1);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary2 = new Nettention.Proud.BeforeRmiSummary();
						summary2.rmiID = (Nettention.Proud.RmiID)40002;
						summary2.rmiName = string.Empty;
						summary2.hostID = remoteHostID;
						summary2.hostTag = hostTag;
						BeforeRmiInvocation(summary2);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = RaidStart(remoteHostID, rmiContext0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary3 = new Nettention.Proud.AfterRmiSummary();
						summary3.rmiID = (Nettention.Proud.RmiID)40002;
						summary3.rmiName = string.Empty;
						summary3.hostID = remoteHostID;
						summary3.hostTag = hostTag;
						summary3.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary3);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40003:
				{
					Nettention.Proud.RmiContext rmiContext5 = new Nettention.Proud.RmiContext();
					rmiContext5.sentFrom = pa.RemoteHostID;
					rmiContext5.relayed = pa.IsRelayed;
					rmiContext5.hostTag = hostTag;
					rmiContext5.encryptMode = pa.EncryptMode;
					rmiContext5.compressMode = pa.CompressMode;
					int raidHP0;
					// The three ints must be read in the same order as they were written. Swapping
					// two reads would assign, for example, phaseNo's value to raidHP with no
					// error.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out raidHP0);
					int phaseNo0;
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out phaseNo0);
					int stageID0;
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out stageID0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s2 = string.Empty;
						// For raidHP 500, phaseNo 2 and stageID 7, the logged text becomes
						// "500,2,7,", including the trailing comma.
						s2 += raidHP0.ToString();
						s2 += ",";
						s2 += phaseNo0.ToString();
						s2 += ",";
						s2 += stageID0.ToString();
						s2 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40003, string.Empty, s2);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary4 = new Nettention.Proud.BeforeRmiSummary();
						summary4.rmiID = (Nettention.Proud.RmiID)40003;
						summary4.rmiName = string.Empty;
						summary4.hostID = remoteHostID;
						summary4.hostTag = hostTag;
						BeforeRmiInvocation(summary4);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = RaidEnd(remoteHostID, rmiContext5, raidHP0, phaseNo0, stageID0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary5 = new Nettention.Proud.AfterRmiSummary();
						summary5.rmiID = (Nettention.Proud.RmiID)40003;
						summary5.rmiName = string.Empty;
						summary5.hostID = remoteHostID;
						summary5.hostTag = hostTag;
						summary5.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary5);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40004:
				{
					// ID 40004 follows the same no-argument path as 40002, ending in the PlayerDie
					// field.
					Nettention.Proud.RmiContext rmiContext4 = new Nettention.Proud.RmiContext();
					rmiContext4.sentFrom = pa.RemoteHostID;
					rmiContext4.relayed = pa.IsRelayed;
					rmiContext4.hostTag = hostTag;
					rmiContext4.encryptMode = pa.EncryptMode;
					rmiContext4.compressMode = pa.CompressMode;
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s3 = string.Empty;
						NotifyCallFromStub((Nettention.Proud.RmiID)40004, string.Empty, s3);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary6 = new Nettention.Proud.BeforeRmiSummary();
						summary6.rmiID = (Nettention.Proud.RmiID)40004;
						summary6.rmiName = string.Empty;
						summary6.hostID = remoteHostID;
						summary6.hostTag = hostTag;
						BeforeRmiInvocation(summary6);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = PlayerDie(remoteHostID, rmiContext4);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary7 = new Nettention.Proud.AfterRmiSummary();
						summary7.rmiID = (Nettention.Proud.RmiID)40004;
						summary7.rmiName = string.Empty;
						summary7.hostID = remoteHostID;
						summary7.hostTag = hostTag;
						summary7.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary7);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40005:
				{
					// ID 40005 follows the same no-argument path, ending in the PlayerRevival
					// field.
					Nettention.Proud.RmiContext rmiContext3 = new Nettention.Proud.RmiContext();
					rmiContext3.sentFrom = pa.RemoteHostID;
					rmiContext3.relayed = pa.IsRelayed;
					rmiContext3.hostTag = hostTag;
					rmiContext3.encryptMode = pa.EncryptMode;
					rmiContext3.compressMode = pa.CompressMode;
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s4 = string.Empty;
						NotifyCallFromStub((Nettention.Proud.RmiID)40005, string.Empty, s4);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary8 = new Nettention.Proud.BeforeRmiSummary();
						summary8.rmiID = (Nettention.Proud.RmiID)40005;
						summary8.rmiName = string.Empty;
						summary8.hostID = remoteHostID;
						summary8.hostTag = hostTag;
						BeforeRmiInvocation(summary8);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = PlayerRevival(remoteHostID, rmiContext3);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary9 = new Nettention.Proud.AfterRmiSummary();
						summary9.rmiID = (Nettention.Proud.RmiID)40005;
						summary9.rmiName = string.Empty;
						summary9.hostID = remoteHostID;
						summary9.hostTag = hostTag;
						summary9.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary9);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40006:
				{
					Nettention.Proud.RmiContext rmiContext2 = new Nettention.Proud.RmiContext();
					rmiContext2.sentFrom = pa.RemoteHostID;
					rmiContext2.relayed = pa.IsRelayed;
					rmiContext2.hostTag = hostTag;
					rmiContext2.encryptMode = pa.EncryptMode;
					rmiContext2.compressMode = pa.CompressMode;
					ulong damage0;
					// The damage value is read as an unsigned 64-bit integer, so it can never be
					// negative.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out damage0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s5 = string.Empty;
						s5 += damage0.ToString();
						s5 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40006, string.Empty, s5);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary10 = new Nettention.Proud.BeforeRmiSummary();
						summary10.rmiID = (Nettention.Proud.RmiID)40006;
						summary10.rmiName = string.Empty;
						summary10.hostID = remoteHostID;
						summary10.hostTag = hostTag;
						BeforeRmiInvocation(summary10);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = AddDamage(remoteHostID, rmiContext2, damage0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary11 = new Nettention.Proud.AfterRmiSummary();
						summary11.rmiID = (Nettention.Proud.RmiID)40006;
						summary11.rmiName = string.Empty;
						summary11.hostID = remoteHostID;
						summary11.hostTag = hostTag;
						summary11.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary11);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40007:
				{
					Nettention.Proud.RmiContext rmiContext1 = new Nettention.Proud.RmiContext();
					rmiContext1.sentFrom = pa.RemoteHostID;
					rmiContext1.relayed = pa.IsRelayed;
					rmiContext1.hostTag = hostTag;
					rmiContext1.encryptMode = pa.EncryptMode;
					rmiContext1.compressMode = pa.CompressMode;
					bool is_pause0;
					// The single bool is the only argument. Its log text is its ToString, "True"
					// or "False", plus a comma.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_pause0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s6 = string.Empty;
						s6 += is_pause0.ToString();
						s6 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40007, string.Empty, s6);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary12 = new Nettention.Proud.BeforeRmiSummary();
						summary12.rmiID = (Nettention.Proud.RmiID)40007;
						summary12.rmiName = string.Empty;
						summary12.hostID = remoteHostID;
						summary12.hostTag = hostTag;
						BeforeRmiInvocation(summary12);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = Pause(remoteHostID, rmiContext1, is_pause0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary13 = new Nettention.Proud.AfterRmiSummary();
						summary13.rmiID = (Nettention.Proud.RmiID)40007;
						summary13.rmiName = string.Empty;
						summary13.hostID = remoteHostID;
						summary13.hostTag = hostTag;
						summary13.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary13);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40008:
				{
					Nettention.Proud.RmiContext rmiContext7 = new Nettention.Proud.RmiContext();
					rmiContext7.sentFrom = pa.RemoteHostID;
					rmiContext7.relayed = pa.IsRelayed;
					rmiContext7.hostTag = hostTag;
					rmiContext7.encryptMode = pa.EncryptMode;
					rmiContext7.compressMode = pa.CompressMode;
					ulong usn0;
					// The ulong usn is the only argument of ID 40008.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out usn0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s7 = string.Empty;
						s7 += usn0.ToString();
						s7 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40008, string.Empty, s7);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary14 = new Nettention.Proud.BeforeRmiSummary();
						summary14.rmiID = (Nettention.Proud.RmiID)40008;
						summary14.rmiName = string.Empty;
						summary14.hostID = remoteHostID;
						summary14.hostTag = hostTag;
						BeforeRmiInvocation(summary14);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = KickUser(remoteHostID, rmiContext7, usn0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary15 = new Nettention.Proud.AfterRmiSummary();
						summary15.rmiID = (Nettention.Proud.RmiID)40008;
						summary15.rmiName = string.Empty;
						summary15.hostID = remoteHostID;
						summary15.hostTag = hostTag;
						summary15.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary15);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40009:
				{
					Nettention.Proud.RmiContext rmiContext9 = new Nettention.Proud.RmiContext();
					rmiContext9.sentFrom = pa.RemoteHostID;
					rmiContext9.relayed = pa.IsRelayed;
					rmiContext9.hostTag = hostTag;
					rmiContext9.encryptMode = pa.EncryptMode;
					rmiContext9.compressMode = pa.CompressMode;
					System.Collections.Generic.List<ulong> usn1;
					// Reading order is list, then roomIndex, then sendAll. The list comes through
					// RaidC2S.rsmar and the two scalars through Nettention.Proud.Marshaler.
					RaidC2S.rsmar.Read(readOnlyMessage, out usn1);
					int roomIndex0;
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out roomIndex0);
					bool sendAll0;
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out sendAll0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s8 = string.Empty;
						// List<ulong>.ToString returns the type name, so the logged text shows
						// that name rather than the list's elements.
						s8 += usn1.ToString();
						s8 += ",";
						s8 += roomIndex0.ToString();
						s8 += ",";
						s8 += sendAll0.ToString();
						s8 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40009, string.Empty, s8);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary16 = new Nettention.Proud.BeforeRmiSummary();
						summary16.rmiID = (Nettention.Proud.RmiID)40009;
						summary16.rmiName = string.Empty;
						summary16.hostID = remoteHostID;
						summary16.hostTag = hostTag;
						BeforeRmiInvocation(summary16);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ServerCheat(remoteHostID, rmiContext9, usn1, roomIndex0, sendAll0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary17 = new Nettention.Proud.AfterRmiSummary();
						summary17.rmiID = (Nettention.Proud.RmiID)40009;
						summary17.rmiName = string.Empty;
						summary17.hostID = remoteHostID;
						summary17.hostTag = hostTag;
						summary17.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary17);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40010:
				{
					Nettention.Proud.RmiContext rmiContext8 = new Nettention.Proud.RmiContext();
					rmiContext8.sentFrom = pa.RemoteHostID;
					rmiContext8.relayed = pa.IsRelayed;
					rmiContext8.hostTag = hostTag;
					rmiContext8.encryptMode = pa.EncryptMode;
					rmiContext8.compressMode = pa.CompressMode;
					float max_res_time0;
					// Both floats are read maximum first, then average.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out max_res_time0);
					float avg_res_time0;
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out avg_res_time0);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s9 = string.Empty;
						// Float ToString follows the current culture. With max 0.25 and avg 0.1
						// under a culture that uses a period, the text is "0.25,0.1,". Where the
						// culture's decimal separator is a comma, the values and the separators
						// become hard to tell apart.
						s9 += max_res_time0.ToString();
						s9 += ",";
						s9 += avg_res_time0.ToString();
						s9 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40010, string.Empty, s9);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary18 = new Nettention.Proud.BeforeRmiSummary();
						summary18.rmiID = (Nettention.Proud.RmiID)40010;
						summary18.rmiName = string.Empty;
						summary18.hostID = remoteHostID;
						summary18.hostTag = hostTag;
						BeforeRmiInvocation(summary18);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = Ping(remoteHostID, rmiContext8, max_res_time0, avg_res_time0);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary19 = new Nettention.Proud.AfterRmiSummary();
						summary19.rmiID = (Nettention.Proud.RmiID)40010;
						summary19.rmiName = string.Empty;
						summary19.hostID = remoteHostID;
						summary19.hostTag = hostTag;
						summary19.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary19);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)40011:
				{
					Nettention.Proud.RmiContext rmiContext11 = new Nettention.Proud.RmiContext();
					rmiContext11.sentFrom = pa.RemoteHostID;
					rmiContext11.relayed = pa.IsRelayed;
					rmiContext11.hostTag = hostTag;
					rmiContext11.encryptMode = pa.EncryptMode;
					rmiContext11.compressMode = pa.CompressMode;
					ulong usn2;
					// ID 40011 carries a single ulong, read the same way as in the 40008 case.
					Nettention.Proud.Marshaler.Read(readOnlyMessage, out usn2);
					base.core.PostCheckReadMessage(readOnlyMessage, string.Empty);
					if (enableNotifyCallFromStub)
					{
						string s10 = string.Empty;
						s10 += usn2.ToString();
						s10 += ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)40011, string.Empty, s10);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary20 = new Nettention.Proud.BeforeRmiSummary();
						summary20.rmiID = (Nettention.Proud.RmiID)40011;
						summary20.rmiName = string.Empty;
						summary20.hostID = remoteHostID;
						summary20.hostTag = hostTag;
						BeforeRmiInvocation(summary20);
					}
					long __elapsed = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = PhaseEnd(remoteHostID, rmiContext11, usn2);
					if (!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(string.Empty);
					}
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary21 = new Nettention.Proud.AfterRmiSummary();
						summary21.rmiID = (Nettention.Proud.RmiID)40011;
						summary21.rmiName = string.Empty;
						summary21.hostID = remoteHostID;
						summary21.hostTag = hostTag;
						summary21.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsed;
						AfterRmiInvocation(summary21);
					}
					return true;
				}
			}
			// This line is reached only for an ID with no case. The offset is rewound so the
			// message is returned unchanged along with false.
			readOnlyMessage.ReadOffset = readOffset;
			return false;
		}

		/// <summary>
		/// The dispatch switch above handles IDs 40001 through 40011. The list returned here comes
		/// from RaidC2S.Common rather than from this class.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get
			{
				return RaidC2S.Common.RmiIDList;
			}
		}
	}
}
