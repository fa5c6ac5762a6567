/*
 * Decodes server-to-client remote calls arriving through Nettention.Proud and hands each one to a
 * replaceable handler field. ProcessReceivedMessage reads an RmiID from the message and picks the
 * matching case. That case reads the call's arguments in a fixed order, lets the core check the
 * read, optionally reports the call and profiling summaries, then invokes the handler delegate.
 * The handler fields start as methods that return false, which makes the core show a
 * not-implemented warning. Assigning a handler that returns true is what silences that warning.
 * GetRmiIDList exposes the ID table from Common as this stub's list.
 */
using System.Collections.Generic;				// System 공용 Generic List 네임스페이스.
using System.Text;								// System 공용 Text 네임스페이스 - StringBuilder 등

using Nettention.Proud;

namespace PVPServerS2C
{
	/// <summary>
	/// Inherits core, enableNotifyCallFromStub, enableStubProfiling, NotifyCallFromStub and
	/// ShowUnknownHostIDWarning from RmiStub, since none of them is declared in this class; this
	/// class adds only the per-call decoding and the handler fields.
	/// </summary>
	internal class Stub : RmiStub
	{
		/// <summary>
		/// Each name constant is passed with its RmiID to NotifyCallFromStub, to both profiling
		/// summaries and to the not-implemented warning, so whatever text it holds is what those
		/// reports show for that call.
		/// </summary>
		private const string RmiName_LoginResult = "";
		private const string RmiName_Chat = "";
		private const string RmiName_JoinChannelResult = "";
		private const string RmiName_JoinGuildChannelResult = "";
		private const string RmiName_ResponseGuildMemberStatus = "";
		private const string RmiName_ResponseGuildOnlineMemberList = "";
		private const string RmiName_NotifyGuildMemberOnOff = "";
		private const string RmiName_ResponseNotifyGuildBuff = "";
		private const string RmiName_NotifyCaptureFriendshipAccept = "";
		private const string RmiName_NotifyCaptureRankBattleApply = "";
		private const string RmiName_NotifyDuplicatedSession = "";
		private const string RmiName_NotifyInspection = "";
		private const string RmiName_First = "";

		/// <summary>
		/// Every handler signature starts with the sender's HostID and a per-message RmiContext,
		/// followed by the call's arguments in the same order they are read from the message; the
		/// bool return only decides whether the not-implemented warning is shown.
		/// </summary>
		public delegate bool	LoginResultDelegate(HostID remote, RmiContext rmiContext, int Result, int recommend_channel_index, string message);
		public delegate bool	ChatDelegate(HostID remote, RmiContext rmiContext, string chat_msg);
		public delegate bool	JoinChannelResultDelegate(HostID remote, RmiContext rmiContext, int Result, int channel_idx);
		public delegate bool	JoinGuildChannelResultDelegate(HostID remote, RmiContext rmiContext, int Result);
		public delegate bool	ResponseGuildMemberStatusDelegate(HostID remote, RmiContext rmiContext, long usn, int grade, int flag);
		public delegate bool	ResponseGuildOnlineMemberListDelegate(HostID remote, RmiContext rmiContext, int Result, List<long> member_list);
		public delegate bool	NotifyGuildMemberOnOffDelegate(HostID remote, RmiContext rmiContext, int on_off, long usn);
		public delegate bool	ResponseNotifyGuildBuffDelegate(HostID remote, RmiContext rmiContext, int buff_type, long start_timestamp, long end_timestamp);
		/// <summary>
		/// The four signatures from here down take nothing beyond sender and context, so their
		/// cases read no bytes after the RmiID.
		/// </summary>
		public delegate bool	NotifyCaptureFriendshipAcceptDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool	NotifyCaptureRankBattleApplyDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool	NotifyDuplicatedSessionDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool	NotifyInspectionDelegate(HostID remote, RmiContext rmiContext);

		/// <summary>
		/// Both profiling hooks default to empty anonymous methods so ProcessReceivedMessage can
		/// invoke them without a null check; they run only while enableStubProfiling is true and
		/// must stay non-null then, because they are invoked directly.
		/// </summary>
		public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation =
			delegate(AfterRmiSummary summary)
			{ };
		public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation =
			delegate(BeforeRmiSummary summary)
			{ };
		/// <summary>
		/// Each handler field defaults to a method returning false, and on false the stub asks the
		/// core to warn that the call is not implemented. Replace the field with a handler that
		/// returns true once it has processed the call. The field is invoked with no null check, so
		/// it must never be set to null.
		/// </summary>
		public LoginResultDelegate LoginResult =
			delegate(HostID remote, RmiContext rmiContext, int Result, int recommend_channel_index, string message)
			{ return false; };
		public ChatDelegate Chat =
			delegate(HostID remote, RmiContext rmiContext, string chat_msg)
			{ return false; };
		public JoinChannelResultDelegate JoinChannelResult =
			delegate(HostID remote, RmiContext rmiContext, int Result, int channel_idx)
			{ return false; };
		public JoinGuildChannelResultDelegate JoinGuildChannelResult =
			delegate(HostID remote, RmiContext rmiContext, int Result)
			{ return false; };
		public ResponseGuildMemberStatusDelegate ResponseGuildMemberStatus =
			delegate(HostID remote, RmiContext rmiContext, long usn, int grade, int flag)
			{ return false; };
		/// <summary>
		/// The only handler that receives a collection; the List&lt;long&gt; it gets is the one
		/// produced by ppmar.Read in the matching case.
		/// </summary>
		public ResponseGuildOnlineMemberListDelegate ResponseGuildOnlineMemberList =
			delegate(HostID remote, RmiContext rmiContext, int Result, List<long> member_list)
			{ return false; };
		public NotifyGuildMemberOnOffDelegate NotifyGuildMemberOnOff =
			delegate(HostID remote, RmiContext rmiContext, int on_off, long usn)
			{ return false; };
		public ResponseNotifyGuildBuffDelegate ResponseNotifyGuildBuff =
			delegate(HostID remote, RmiContext rmiContext, int buff_type, long start_timestamp, long end_timestamp)
			{ return false; };
		public NotifyCaptureFriendshipAcceptDelegate NotifyCaptureFriendshipAccept =
			delegate(HostID remote, RmiContext rmiContext)
			{ return false; };
		public NotifyCaptureRankBattleApplyDelegate NotifyCaptureRankBattleApply =
			delegate(HostID remote, RmiContext rmiContext)
			{ return false; };
		public NotifyDuplicatedSessionDelegate NotifyDuplicatedSession =
			delegate(HostID remote, RmiContext rmiContext)
			{ return false; };
		public NotifyInspectionDelegate NotifyInspection =
			delegate(HostID remote, RmiContext rmiContext)
			{ return false; };

		/// <summary>
		/// Returns true whenever the RmiID matches one of the cases, whatever the handler returned.
		/// Returns false, with the read position restored, when no ID can be read or the ID is not
		/// one of this stub's calls. hostTag is passed unchanged into both the RmiContext and the
		/// profiling summaries.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;

			// A sender of HostID_None only raises a warning; decoding continues and the handler
			// still receives that value as remote.
			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);

			Message msg = pa.ReadOnlyMessage;
			// Saved so that a failed ID read or an unrecognised ID can put ReadOffset back,
			// leaving the message positioned as it arrived for any later reader.
			int __msgOrgOffset = msg.ReadOffset;
			RmiID rmiID;

			// If no RmiID can be read from the message, nothing is dispatched and no handler runs.
			if (!msg.Read(out rmiID))
			{
				msg.ReadOffset = __msgOrgOffset;
				return false;
			}

			// Every case follows the same sequence: build the context, read the arguments,
			// PostCheckReadMessage, optional NotifyCallFromStub, optional BeforeRmiInvocation,
			// timed handler call, warning on false, then optional AfterRmiInvocation. Keep a new
			// case in that order so its reports and timings line up with the others.
			switch(rmiID)
			{
				case Common.LoginResult:
				{
					// A fresh context per message carries this packet's sender, relay flag,
					// encryption and compression modes plus hostTag to the handler, so handlers
					// can see how the call arrived.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// Arguments must be read in exactly this order and with these types. The
					// sending side has to write Result, recommend_channel_index and message in the
					// same sequence, or every later value is taken from the wrong bytes.
					int Result;
					Marshaler.Read(msg, out Result);
					int recommend_channel_index;
					Marshaler.Read(msg, out recommend_channel_index);
					string message;
					Marshaler.Read(msg, out message);

					// Runs after the last argument is read and before anything uses the values,
					// letting the core inspect where reading stopped in msg.
					core.PostCheckReadMessage(msg, string.Empty);
					
					// Builds a comma-terminated list of the argument values; for example, Result
					// 1, recommend_channel_index 3 and message "ok" give "1,3,ok,".
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += Result.ToString() + ",";
						text += recommend_channel_index.ToString() + ",";
						text += message.ToString() + ",";
						NotifyCallFromStub(Common.LoginResult, RmiName_LoginResult, text);
					}

					// The before-hook fires after the notify report and before the clock is read,
					// so its own cost is not counted in elapsedTime.
					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.LoginResult;
						__summary.rmiName = RmiName_LoginResult;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					// Read whether or not profiling is on; the later elapsedTime covers the
					// handler call and any not-implemented warning. A start of 1000 ms and an end
					// of 1004 ms gives 4.
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = LoginResult(remote, rmiContext, Result, recommend_channel_index, message);

					// A false return does not change this method's result; it only raises the
					// core's not-implemented warning under this call's name.
					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_LoginResult);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.LoginResult;
						summary.rmiName = RmiName_LoginResult;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// Milliseconds from PreciseCurrentTime.GetTimeMs, measured from just
						// before the handler call up to this point.
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// Chat carries a single string, so the report text is that string plus a trailing
				// comma; "hello" becomes "hello,".
				case Common.Chat:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					string chat_msg;
					Marshaler.Read(msg, out chat_msg);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += chat_msg.ToString() + ",";
						NotifyCallFromStub(Common.Chat, RmiName_Chat, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.Chat;
						__summary.rmiName = RmiName_Chat;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = Chat(remote, rmiContext, chat_msg);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_Chat);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.Chat;
						summary.rmiName = RmiName_Chat;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// Result is read before channel_idx; with Result 0 and channel_idx 2 the report
				// text is "0,2,".
				case Common.JoinChannelResult:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int Result;
					Marshaler.Read(msg, out Result);
					int channel_idx;
					Marshaler.Read(msg, out channel_idx);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += Result.ToString() + ",";
						text += channel_idx.ToString() + ",";
						NotifyCallFromStub(Common.JoinChannelResult, RmiName_JoinChannelResult, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.JoinChannelResult;
						__summary.rmiName = RmiName_JoinChannelResult;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = JoinChannelResult(remote, rmiContext, Result, channel_idx);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_JoinChannelResult);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.JoinChannelResult;
						summary.rmiName = RmiName_JoinChannelResult;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// Only one int follows the RmiID for this call, so the post-read check comes right
				// after it.
				case Common.JoinGuildChannelResult:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int Result;
					Marshaler.Read(msg, out Result);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += Result.ToString() + ",";
						NotifyCallFromStub(Common.JoinGuildChannelResult, RmiName_JoinGuildChannelResult, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.JoinGuildChannelResult;
						__summary.rmiName = RmiName_JoinGuildChannelResult;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = JoinGuildChannelResult(remote, rmiContext, Result);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_JoinGuildChannelResult);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.JoinGuildChannelResult;
						summary.rmiName = RmiName_JoinGuildChannelResult;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// usn is a long while grade and flag are ints, so the read types must match the
				// widths the sender wrote; reading usn as an int would shift grade and flag onto
				// the wrong bytes.
				case Common.ResponseGuildMemberStatus:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					long usn;
					Marshaler.Read(msg, out usn);
					int grade;
					Marshaler.Read(msg, out grade);
					int flag;
					Marshaler.Read(msg, out flag);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += usn.ToString() + ",";
						text += grade.ToString() + ",";
						text += flag.ToString() + ",";
						NotifyCallFromStub(Common.ResponseGuildMemberStatus, RmiName_ResponseGuildMemberStatus, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.ResponseGuildMemberStatus;
						__summary.rmiName = RmiName_ResponseGuildMemberStatus;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = ResponseGuildMemberStatus(remote, rmiContext, usn, grade, flag);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_ResponseGuildMemberStatus);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.ResponseGuildMemberStatus;
						summary.rmiName = RmiName_ResponseGuildMemberStatus;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				case Common.ResponseGuildOnlineMemberList:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int Result;
					Marshaler.Read(msg, out Result);
					List<long> member_list;
					// The list is decoded by ppmar.Read rather than Marshaler.Read; in this case
					// only Result goes through the common marshaler.
					ppmar.Read(msg, out member_list);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += Result.ToString() + ",";
						// List<long>.ToString() returns the type name, so the report shows the
						// list's type rather than its members; Result 0 gives
						// "0,System.Collections.Generic.List`1[System.Int64],".
						text += member_list.ToString() + ",";
						NotifyCallFromStub(Common.ResponseGuildOnlineMemberList, RmiName_ResponseGuildOnlineMemberList, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.ResponseGuildOnlineMemberList;
						__summary.rmiName = RmiName_ResponseGuildOnlineMemberList;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = ResponseGuildOnlineMemberList(remote, rmiContext, Result, member_list);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_ResponseGuildOnlineMemberList);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.ResponseGuildOnlineMemberList;
						summary.rmiName = RmiName_ResponseGuildOnlineMemberList;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// on_off is read before usn here, the reverse of the usn-first layout in
				// ResponseGuildMemberStatus, so the two cases cannot share a read routine.
				case Common.NotifyGuildMemberOnOff:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int on_off;
					Marshaler.Read(msg, out on_off);
					long usn;
					Marshaler.Read(msg, out usn);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += on_off.ToString() + ",";
						text += usn.ToString() + ",";
						NotifyCallFromStub(Common.NotifyGuildMemberOnOff, RmiName_NotifyGuildMemberOnOff, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.NotifyGuildMemberOnOff;
						__summary.rmiName = RmiName_NotifyGuildMemberOnOff;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = NotifyGuildMemberOnOff(remote, rmiContext, on_off, usn);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_NotifyGuildMemberOnOff);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.NotifyGuildMemberOnOff;
						summary.rmiName = RmiName_NotifyGuildMemberOnOff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// One int and two longs follow the ID; with buff_type 2, start_timestamp 100 and
				// end_timestamp 200 the report text is "2,100,200,".
				case Common.ResponseNotifyGuildBuff:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int buff_type;
					Marshaler.Read(msg, out buff_type);
					long start_timestamp;
					Marshaler.Read(msg, out start_timestamp);
					long end_timestamp;
					Marshaler.Read(msg, out end_timestamp);

					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						text += buff_type.ToString() + ",";
						text += start_timestamp.ToString() + ",";
						text += end_timestamp.ToString() + ",";
						NotifyCallFromStub(Common.ResponseNotifyGuildBuff, RmiName_ResponseNotifyGuildBuff, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.ResponseNotifyGuildBuff;
						__summary.rmiName = RmiName_ResponseNotifyGuildBuff;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = ResponseNotifyGuildBuff(remote, rmiContext, buff_type, start_timestamp, end_timestamp);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_ResponseNotifyGuildBuff);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.ResponseNotifyGuildBuff;
						summary.rmiName = RmiName_ResponseNotifyGuildBuff;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				case Common.NotifyCaptureFriendshipAccept:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;


					// No arguments are read, so the post-read check runs directly after the RmiID.
					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						// With no arguments, the report text passed on stays string.Empty.
						string text = string.Empty;

						NotifyCallFromStub(Common.NotifyCaptureFriendshipAccept, RmiName_NotifyCaptureFriendshipAccept, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.NotifyCaptureFriendshipAccept;
						__summary.rmiName = RmiName_NotifyCaptureFriendshipAccept;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					// The handler gets only the sender and context; the RmiID alone carries the
					// call's meaning.
					bool __retValue = NotifyCaptureFriendshipAccept(remote, rmiContext);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_NotifyCaptureFriendshipAccept);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.NotifyCaptureFriendshipAccept;
						summary.rmiName = RmiName_NotifyCaptureFriendshipAccept;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				case Common.NotifyCaptureRankBattleApply:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;


					// Like the other argument-less calls, the check follows the RmiID with nothing
					// read in between.
					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						NotifyCallFromStub(Common.NotifyCaptureRankBattleApply, RmiName_NotifyCaptureRankBattleApply, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.NotifyCaptureRankBattleApply;
						__summary.rmiName = RmiName_NotifyCaptureRankBattleApply;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = NotifyCaptureRankBattleApply(remote, rmiContext);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_NotifyCaptureRankBattleApply);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.NotifyCaptureRankBattleApply;
						summary.rmiName = RmiName_NotifyCaptureRankBattleApply;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				case Common.NotifyDuplicatedSession:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;


					// No payload follows the ID for this call either, so the check runs right
					// away.
					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						NotifyCallFromStub(Common.NotifyDuplicatedSession, RmiName_NotifyDuplicatedSession, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.NotifyDuplicatedSession;
						__summary.rmiName = RmiName_NotifyDuplicatedSession;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = NotifyDuplicatedSession(remote, rmiContext);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_NotifyDuplicatedSession);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.NotifyDuplicatedSession;
						summary.rmiName = RmiName_NotifyDuplicatedSession;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				case Common.NotifyInspection:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;


					// This call also has no payload, so the check runs straight after the RmiID.
					core.PostCheckReadMessage(msg, string.Empty);
					
					if(enableNotifyCallFromStub)
					{
						string text = string.Empty;

						NotifyCallFromStub(Common.NotifyInspection, RmiName_NotifyInspection, text);
					}

					if (enableStubProfiling)
					{
						BeforeRmiSummary __summary = new BeforeRmiSummary();
						__summary.rmiID = Common.NotifyInspection;
						__summary.rmiName = RmiName_NotifyInspection;
						__summary.hostID = remote;
						__summary.hostTag = hostTag;
						BeforeRmiInvocation(__summary);
					}
					long __stubProfileTime = PreciseCurrentTime.GetTimeMs();
					bool __retValue = NotifyInspection(remote, rmiContext);

					if (__retValue == false)
						core.ShowNotImplementedRmiWarning(RmiName_NotifyInspection);

					if (enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = Common.NotifyInspection;
						summary.rmiName = RmiName_NotifyInspection;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileTime;
						AfterRmiInvocation(summary);
					}
				}
				break;
				// An RmiID outside this stub's cases is left unconsumed: the offset goes back to
				// where the ID began and false is returned, so the message is not treated as
				// handled here.
				default:
					msg.ReadOffset = __msgOrgOffset;
					return false;
			}

			// Reached after any matching case, including when the handler returned false.
			return true;
		}

		/// <summary>
		/// Exposes Common.RmiIDList as this stub's ID list. Only IDs with a switch case are
		/// decoded, so keep this list and the cases in step when adding a call.
		/// </summary>
		public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
	}
}
