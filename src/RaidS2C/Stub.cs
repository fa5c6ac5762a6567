/*
 * Turns each incoming raid message into a call on a replaceable delegate field.
 * ProcessReceivedMessage reads an RmiID from the front of the message and compares it with the
 * fixed IDs 30001 through 30015 in turn. For the matching ID it reads that call's arguments in
 * wire order and passes them, with a freshly filled RmiContext, to the matching delegate. Around
 * that call it can send a text notice and, when profiling is on, calls BeforeRmiInvocation and
 * AfterRmiInvocation with timing. Every delegate starts as a lambda returning false, which the
 * dispatcher answers with a not-implemented warning, so real handlers have to be assigned to these
 * fields.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;

namespace RaidS2C
{
	/// <summary>
	/// Overrides RmiStub's ProcessReceivedMessage and GetRmiIDList. For each RMI it declares a
	/// private name constant, a delegate type and a public delegate field that callers overwrite
	/// with their own handler.
	/// </summary>
	class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// Profiling hook that runs after a handler returns, and only while enableStubProfiling is
		/// set. Its summary carries the RMI ID, name, sender, host tag and the handler's elapsed
		/// milliseconds. The default body does nothing, so leaving it unassigned has no effect.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = (Nettention.Proud.AfterRmiSummary summary) =>
		{
		};

		/// <summary>
		/// Profiling hook that runs just before a handler, and only while enableStubProfiling is
		/// set. Its summary has the ID, name, sender and host tag but no timing.
		/// </summary>
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = (Nettention.Proud.BeforeRmiSummary summary) =>
		{
		};

		/// <summary> 접속한 Client가 Host에게 로그인 정보 전달 .
		/// \param error 오류 정보</summary>
		private const string RmiName_Login = "";
		/// <summary>
		/// Parameters after rmiContext follow the order read in the 30001 branch: time first, then
		/// error. Adding or reordering parameters here also means changing that branch's reads.
		/// </summary>
		public delegate bool LoginDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long time, eRaidERROR error);
		/// <summary>
		/// Assign a handler that returns true once it has dealt with the call. Returning false
		/// makes the dispatcher log a not-implemented warning, though the message still counts as
		/// handled.
		/// </summary>
		public LoginDelegate Login = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long time, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> Super Peer를 지정하게 해준다 </summary>
		private const string RmiName_AppointSuperPeer = "";
		/// <summary>
		/// Carries no arguments beyond the sender and context; the 30002 branch reads nothing after
		/// the ID.
		/// </summary>
		public delegate bool AppointSuperPeerDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Follows the same contract as Login, where false means unimplemented. The handler learns
		/// only who sent the call and how it arrived.
		/// </summary>
		public AppointSuperPeerDelegate AppointSuperPeer = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> Super 권한을 빼앗게 해준다 </summary>
		private const string RmiName_DismissSuperPeer = "";
		/// <summary>
		/// Also takes no arguments and is dispatched by the 30003 branch.
		/// </summary>
		public delegate bool DismissSuperPeerDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
		public DismissSuperPeerDelegate DismissSuperPeer = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 리드 시작에 대한 Reply이다. </summary>
		private const string RmiName_RaidStart = "";
		/// <summary>
		/// error is the only payload and is read in the 30004 branch.
		/// </summary>
		public delegate bool RaidStartDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eRaidERROR error);
		public RaidStartDelegate RaidStart = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 리드 종료에 대한 Reply이다.
		/// \param raidHP : 보스 남은 체력.</summary>
		private const string RmiName_RaidEnd = "";
		/// <summary>
		/// raidHP is a signed 32-bit value read before error, so a negative value arrives exactly
		/// as sent; nothing here clamps it.
		/// </summary>
		public delegate bool RaidEndDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int raidHP, eRaidERROR error);
		public RaidEndDelegate RaidEnd = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int raidHP, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 방장이 보낸 플레이어 정보를 클라이언트에게 전송한다. </summary>
		private const string RmiName_PlayerInfo = "";
		/// <summary>
		/// data is read through rsmar before error in the 30006 branch, and its layout is whatever
		/// that reader defines for SR_LOGIN_DATA.
		/// </summary>
		public delegate bool PlayerInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, SR_LOGIN_DATA data, eRaidERROR error);
		public PlayerInfoDelegate PlayerInfo = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, SR_LOGIN_DATA data, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 유저 사망을 알려준다. </summary>
		private const string RmiName_PlayerDie = "";
		/// <summary>
		/// usn is an unsigned 64-bit value read before error in the 30007 branch.
		/// </summary>
		public delegate bool PlayerDieDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error);
		public PlayerDieDelegate PlayerDie = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 유저 부활을 알려준다. </summary>
		private const string RmiName_PlayerRevival = "";
		/// <summary>
		/// Same wire shape as PlayerDie, usn then error, but dispatched under ID 30008.
		/// </summary>
		public delegate bool PlayerRevivalDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error);
		public PlayerRevivalDelegate PlayerRevival = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 유저 이탈을 알려준다. </summary>
		private const string RmiName_PlayerLeave = "";
		/// <summary>
		/// The usn-then-error shape again, dispatched under ID 30009.
		/// </summary>
		public delegate bool PlayerLeaveDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error);
		public PlayerLeaveDelegate PlayerLeave = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 보스가 무적일대 만빵 데미지는 0으로 반환된다 </summary>
		private const string RmiName_AddDamage = "";
		/// <summary>
		/// Four values arrive in this exact order: usn, damage and accumlateDamage as unsigned
		/// 64-bit values, then error. The handler receives them unchanged, so any limit on
		/// accumulated damage has to be applied by the handler.
		/// </summary>
		public delegate bool AddDamageDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, ulong damage, ulong accumlateDamage, eRaidERROR error);
		public AddDamageDelegate AddDamage = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, ulong damage, ulong accumlateDamage, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 보스가 정지 되었다 다시 시작을 알려준다 </summary>
		private const string RmiName_Pause = "";
		/// <summary>
		/// is_pause is read between usn and error. The stub only passes the flag along, so the
		/// handler decides what true and false mean.
		/// </summary>
		public delegate bool PauseDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, bool is_pause, eRaidERROR error);
		public PauseDelegate Pause = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, bool is_pause, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 서버에서 킥시킨다 </summary>
		private const string RmiName_KickUser = "";
		/// <summary>
		/// usn then error, dispatched under ID 30012.
		/// </summary>
		public delegate bool KickUserDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error);
		public KickUserDelegate KickUser = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 정보를 서버에서 보내준다 </summary>
		private const string RmiName_ServerCheat = "";
		/// <summary>
		/// Unlike most calls here it carries no error. matchID and roomIndex are signed 32-bit
		/// values, and the usn list is read through rsmar and passed on without any check on its
		/// length.
		/// </summary>
		public delegate bool ServerCheatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int matchID, int roomIndex, List<ulong> usn);
		public ServerCheatDelegate ServerCheat = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int matchID, int roomIndex, List<ulong> usn) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 마치 테스트 주기적인 루틴이나 테스트 핑 확인할때 사용 </summary>
		private const string RmiName_Ping = "";
		/// <summary>
		/// Takes no arguments. A handler that returns true is enough to stop the not-implemented
		/// warning on every ping.
		/// </summary>
		public delegate bool PingDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
		public PingDelegate Ping = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		/// <summary> 페이즈가 종료되었음을 알려준다. </summary>
		private const string RmiName_PhaseEnd = "";
		/// <summary>
		/// usn then error, dispatched under ID 30015.
		/// </summary>
		public delegate bool PhaseEndDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error);
		public PhaseEndDelegate PhaseEnd = (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, eRaidERROR error) =>
		{
			return false; // 이 noop 델리게이트가 불려졌다는 것은 래핑 프로그램(프로시져 프록시) 작성자가 로직을 대입하지 않았음을 의미합니다
		};

		private const string RmiName_First = "";
		/// <summary>
		/// Returns true whenever the ID matches one of the fifteen branches, even if the handler
		/// returned false. It returns false only when the ID cannot be read or matches none; in
		/// both cases the read offset is put back first.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, Object hostTag)
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A missing sender only triggers a warning. Dispatch still goes on, and HostID_None is
			// the remote that the handler receives.
			if (remote == HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}

			Nettention.Proud.Message message = pa.ReadOnlyMessage;
			// Saved before the ID is read, so both failure paths below can rewind to this point.
			int invokeNumberReadPos = message.ReadOffset;

			Nettention.Proud.RmiID rmiID = new Nettention.Proud.RmiID();
			// A message too short to hold an RmiID is rejected without calling any handler.
			if (!message.Read(out rmiID))
			{
				// Rewinding puts the message's read position back where it was on entry, so
				// nothing counts as consumed when false is returned.
				message.ReadOffset = invokeNumberReadPos;
				return false;
			}

			// Each branch builds a new RmiContext from the received message. Handlers can then see
			// the sender, whether the message was relayed, its encryption and compression modes,
			// and the hostTag passed to this method.
			if (rmiID == (Nettention.Proud.RmiID)30001) //Login
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.Int64 time;
				// Arguments must be read in the order the sender wrote them. Reading error before
				// time would shift every byte after the ID and hand both fields wrong values.
				Nettention.Proud.Marshaler.Read(message, out time);

				eRaidERROR error;  // 오류 정보
				// error comes from rsmar while primitive values come from
				// Nettention.Proud.Marshaler. Both read from the same message in sequence.
				rsmar.Read(message, out error);


				// Runs after the last argument is read and before any handler, with the message
				// and this call's name.
				core.PostCheckReadMessage(message, RmiName_Login);
				// Each argument is appended as text followed by a comma. A time of 1500, for
				// example, adds "1500," and is followed by the error's ToString text and another
				// comma.
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_Login;
					noticeMsg += time.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30001, RmiName_Login, noticeMsg);
				}

				if (enableStubProfiling)
				{
					// Summary objects are created only while profiling is enabled, so turning it
					// off skips both allocations on every call.
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30001;
					beforeSummary.rmiName = RmiName_Login;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				// Taken whether or not profiling is on, and the difference later becomes
				// elapsedTime. For example, a start of 120 and an end of 125 records 5
				// milliseconds.
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// Arguments are passed in wire order, and the handler's return value is its only
				// signal back to this stub.
				bool ret = Login(remote, rmiContext, time, error);
				// A false result only logs a warning; the branch still reports the message as
				// handled.
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_Login);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30001;
					afterSummary.rmiName = RmiName_Login;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					// Measured from beforeTime, which is taken after BeforeRmiInvocation has run.
					// The before hook's own time is therefore left out of elapsedTime.
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				// True marks the message as handled by this stub, whatever the handler returned.
				return true;
			}

			// Takes no arguments. PostCheckReadMessage follows the context setup directly, and the
			// notice carries only the call name.
			if (rmiID == (Nettention.Proud.RmiID)30002) //AppointSuperPeer
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;


				core.PostCheckReadMessage(message, RmiName_AppointSuperPeer);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_AppointSuperPeer;
					NotifyCallFromStub((Nettention.Proud.RmiID)30002, RmiName_AppointSuperPeer, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30002;
					beforeSummary.rmiName = RmiName_AppointSuperPeer;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// The handler is called even when the remote was HostID_None, since the check
				// above only warns.
				bool ret = AppointSuperPeer(remote, rmiContext);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_AppointSuperPeer);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30002;
					afterSummary.rmiName = RmiName_AppointSuperPeer;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Same shape as 30002, with nothing read after the ID.
			if (rmiID == (Nettention.Proud.RmiID)30003) //DismissSuperPeer
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;


				core.PostCheckReadMessage(message, RmiName_DismissSuperPeer);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_DismissSuperPeer;
					NotifyCallFromStub((Nettention.Proud.RmiID)30003, RmiName_DismissSuperPeer, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30003;
					beforeSummary.rmiName = RmiName_DismissSuperPeer;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = DismissSuperPeer(remote, rmiContext);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_DismissSuperPeer);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30003;
					afterSummary.rmiName = RmiName_DismissSuperPeer;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Only error follows the ID. It is read through rsmar rather than Marshaler, like
			// every eRaidERROR value in this method.
			if (rmiID == (Nettention.Proud.RmiID)30004) //RaidStart
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_RaidStart);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_RaidStart;
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30004, RmiName_RaidStart, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30004;
					beforeSummary.rmiName = RmiName_RaidStart;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// error is passed straight to the handler; the stub does not act on its value.
				bool ret = RaidStart(remote, rmiContext, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_RaidStart);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30004;
					afterSummary.rmiName = RmiName_RaidStart;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// raidHP is read with Marshaler as Int32 and must come before error.
			if (rmiID == (Nettention.Proud.RmiID)30005) //RaidEnd
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.Int32 raidHP;  // 보스 남은 체력.
				Nettention.Proud.Marshaler.Read(message, out raidHP);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_RaidEnd);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_RaidEnd;
					noticeMsg += raidHP.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30005, RmiName_RaidEnd, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30005;
					beforeSummary.rmiName = RmiName_RaidEnd;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// The notice for this call lists raidHP, then error. A raidHP of 3000, for
				// example, adds "3000,".
				bool ret = RaidEnd(remote, rmiContext, raidHP, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_RaidEnd);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30005;
					afterSummary.rmiName = RmiName_RaidEnd;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// data is read through rsmar first, then error. The notice uses data.ToString(), so
			// its text depends on how SR_LOGIN_DATA defines that method.
			if (rmiID == (Nettention.Proud.RmiID)30006) //PlayerInfo
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				SR_LOGIN_DATA data;  // 다른 클리언트 정보
				rsmar.Read(message, out data);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_PlayerInfo);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_PlayerInfo;
					noticeMsg += data.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30006, RmiName_PlayerInfo, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30006;
					beforeSummary.rmiName = RmiName_PlayerInfo;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = PlayerInfo(remote, rmiContext, data, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PlayerInfo);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30006;
					afterSummary.rmiName = RmiName_PlayerInfo;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// usn is read with Marshaler as UInt64 before error. PlayerDie, PlayerRevival,
			// PlayerLeave, KickUser and PhaseEnd all share this layout and differ only in ID and
			// handler.
			if (rmiID == (Nettention.Proud.RmiID)30007) //PlayerDie
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_PlayerDie);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_PlayerDie;
					noticeMsg += usn.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30007, RmiName_PlayerDie, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30007;
					beforeSummary.rmiName = RmiName_PlayerDie;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// usn and error reach the handler as read. No lookup or validation of the user
				// number happens here.
				bool ret = PlayerDie(remote, rmiContext, usn, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PlayerDie);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30007;
					afterSummary.rmiName = RmiName_PlayerDie;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Same usn-then-error layout as 30007.
			if (rmiID == (Nettention.Proud.RmiID)30008) //PlayerRevival
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_PlayerRevival);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_PlayerRevival;
					noticeMsg += usn.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30008, RmiName_PlayerRevival, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30008;
					beforeSummary.rmiName = RmiName_PlayerRevival;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = PlayerRevival(remote, rmiContext, usn, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PlayerRevival);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30008;
					afterSummary.rmiName = RmiName_PlayerRevival;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Same usn-then-error layout again.
			if (rmiID == (Nettention.Proud.RmiID)30009) //PlayerLeave
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_PlayerLeave);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_PlayerLeave;
					noticeMsg += usn.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30009, RmiName_PlayerLeave, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30009;
					beforeSummary.rmiName = RmiName_PlayerLeave;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// As with the other usn calls, a false return only triggers the warning.
				bool ret = PlayerLeave(remote, rmiContext, usn, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PlayerLeave);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30009;
					afterSummary.rmiName = RmiName_PlayerLeave;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Three UInt64 values are read in a fixed order. Swapping the damage and
			// accumlateDamage reads would quietly pass each value under the other's name, because
			// both have the same type.
			if (rmiID == (Nettention.Proud.RmiID)30010) //AddDamage
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				System.UInt64 damage;
				Nettention.Proud.Marshaler.Read(message, out damage);

				System.UInt64 accumlateDamage;
				Nettention.Proud.Marshaler.Read(message, out accumlateDamage);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_AddDamage);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_AddDamage;
					noticeMsg += usn.ToString()+",";
					noticeMsg += damage.ToString()+",";
					noticeMsg += accumlateDamage.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30010, RmiName_AddDamage, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30010;
					beforeSummary.rmiName = RmiName_AddDamage;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// All three UInt64 values reach the handler as read; no sum or comparison happens
				// in the stub.
				bool ret = AddDamage(remote, rmiContext, usn, damage, accumlateDamage, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_AddDamage);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30010;
					afterSummary.rmiName = RmiName_AddDamage;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// is_pause is a Boolean read between usn and error. Its notice text is True or False,
			// from Boolean.ToString.
			if (rmiID == (Nettention.Proud.RmiID)30011) //Pause
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				System.Boolean is_pause;
				Nettention.Proud.Marshaler.Read(message, out is_pause);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_Pause);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_Pause;
					noticeMsg += usn.ToString()+",";
					noticeMsg += is_pause.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30011, RmiName_Pause, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30011;
					beforeSummary.rmiName = RmiName_Pause;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// The flag is passed through unchanged, so pausing and resuming are told apart
				// only inside the handler.
				bool ret = Pause(remote, rmiContext, usn, is_pause, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_Pause);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30011;
					afterSummary.rmiName = RmiName_Pause;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Same usn-then-error layout, dispatched to KickUser.
			if (rmiID == (Nettention.Proud.RmiID)30012) //KickUser
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_KickUser);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_KickUser;
					noticeMsg += usn.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30012, RmiName_KickUser, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30012;
					beforeSummary.rmiName = RmiName_KickUser;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = KickUser(remote, rmiContext, usn, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_KickUser);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30012;
					afterSummary.rmiName = RmiName_KickUser;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// No error field follows. After the two Int32 values, the usn list is read through
			// rsmar as the last argument.
			if (rmiID == (Nettention.Proud.RmiID)30013) //ServerCheat
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.Int32 matchID;
				Nettention.Proud.Marshaler.Read(message, out matchID);

				System.Int32 roomIndex;
				Nettention.Proud.Marshaler.Read(message, out roomIndex);

				List<ulong> usn;
				rsmar.Read(message, out usn);


				core.PostCheckReadMessage(message, RmiName_ServerCheat);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_ServerCheat;
					noticeMsg += matchID.ToString()+",";
					noticeMsg += roomIndex.ToString()+",";
					// List<ulong>.ToString yields the type name rather than the elements, so the
					// notice shows no user numbers.
					noticeMsg += usn.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30013, RmiName_ServerCheat, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30013;
					beforeSummary.rmiName = RmiName_ServerCheat;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				// The list read by rsmar is handed over directly, so the handler receives the same
				// instance the notice text was built from.
				bool ret = ServerCheat(remote, rmiContext, matchID, roomIndex, usn);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_ServerCheat);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30013;
					afterSummary.rmiName = RmiName_ServerCheat;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// Takes no arguments, like 30002 and 30003.
			if (rmiID == (Nettention.Proud.RmiID)30014) //Ping
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;


				core.PostCheckReadMessage(message, RmiName_Ping);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_Ping;
					NotifyCallFromStub((Nettention.Proud.RmiID)30014, RmiName_Ping, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30014;
					beforeSummary.rmiName = RmiName_Ping;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = Ping(remote, rmiContext);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_Ping);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30014;
					afterSummary.rmiName = RmiName_Ping;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// The last ID tested, with the same usn-then-error layout.
			if (rmiID == (Nettention.Proud.RmiID)30015) //PhaseEnd
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				System.UInt64 usn;
				Nettention.Proud.Marshaler.Read(message, out usn);

				eRaidERROR error;
				rsmar.Read(message, out error);


				core.PostCheckReadMessage(message, RmiName_PhaseEnd);
				if (enableNotifyCallFromStub)
				{
					System.String noticeMsg = RmiName_PhaseEnd;
					noticeMsg += usn.ToString()+",";
					noticeMsg += error.ToString()+",";
					NotifyCallFromStub((Nettention.Proud.RmiID)30015, RmiName_PhaseEnd, noticeMsg);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)30015;
					beforeSummary.rmiName = RmiName_PhaseEnd;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				System.Int64 beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
				bool ret = PhaseEnd(remote, rmiContext, usn, error);
				if (!ret)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PhaseEnd);
				}

				if (enableStubProfiling)
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)30015;
					afterSummary.rmiName = RmiName_PhaseEnd;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beforeTime;
					AfterRmiInvocation(afterSummary);
				}

				return true;
			}

			// No branch matched, so the offset goes back to before the ID and the message is
			// returned with nothing read.
			message.ReadOffset = invokeNumberReadPos;
			return false;
		}

		/// <summary>
		/// Returns the array from Common.RmiIDList rather than building one. The branches above
		/// match IDs 30001 through 30015.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }

	}
}
