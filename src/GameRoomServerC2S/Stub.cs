/*
 * Receives remote method calls, decodes their arguments and hands each one to a handler that can
 * be replaced. ProcessReceivedMessage reads an RmiID from the front of the message and switches on
 * it. It then reads that call's parameters in a fixed order with Marshaler.Read or grmar.Read, and
 * invokes the matching public delegate field with the sender's HostID, a fresh RmiContext and the
 * decoded values. Around that call it can post a text trace through NotifyCallFromStub and, when
 * stub profiling is on, run the BeforeRmiInvocation and AfterRmiInvocation hooks with a
 * millisecond timing. A default handler returns false, which logs a not-implemented warning, while
 * an unrecognised id rewinds the read offset and returns false.
 */
using System; // Guid, etc.
using Nettention.Proud;
using System.Collections.Generic; // List<> is used in rmi declarations below. don't delete this.
using System.Text; // encoding

namespace GameRoomServerC2S
{
	/// <summary>
	/// Extends RmiStub by overriding ProcessReceivedMessage and GetRmiIDList. The members core,
	/// enableNotifyCallFromStub, enableStubProfiling, NotifyCallFromStub and
	/// ShowUnknownHostIDWarning are used but not declared here, so they are inherited from the base
	/// class. Handlers are plain public delegate fields, and ProcessReceivedMessage reads each
	/// field at the moment it dispatches. A lambda assigned before messages arrive is therefore the
	/// one that runs, and reassigning a field later changes the handling of every later message.
	/// </summary>
	internal class Stub : RmiStub
	{
		/// <summary>
		/// Each RmiName_ constant is the label its call passes to PostCheckReadMessage,
		/// NotifyCallFromStub, ShowNotImplementedRmiWarning and both profiling summaries. Each case
		/// of the switch below uses only its own constant, so changing one affects the diagnostics
		/// of that single call.
		/// </summary>
		const string RmiName_CloseMe = "";
		const string RmiName_LoginByHash = "";
		const string RmiName_SendPartyChat = "";
		const string RmiName_CreateRoom = "";
		const string RmiName_QuickJoinRoom = "";
		const string RmiName_CancelSearchForRoom = "";
		const string RmiName_JoinRoom = "";
		const string RmiName_GetRoomInfo = "";
		const string RmiName_ExitRoom = "";
		const string RmiName_KickRoomMember = "";
		const string RmiName_LockRoom = "";
		const string RmiName_UnlockRoom = "";
		const string RmiName_ReadyToPlay = "";
		const string RmiName_ChangeHostInRoom = "";
		const string RmiName_GameStart = "";
		const string RmiName_GamePlay = "";
		const string RmiName_GameLeave = "";
		const string RmiName_DeadPlayer = "";
		const string RmiName_FakeDie = "";
		const string RmiName_DeadMonster = "";
		const string RmiName_GameClear = "";
		const string RmiName_LoadingComplete = "";
		const string RmiName_RevivePlayer = "";
		const string RmiName_CreateMonster = "";
		const string RmiName_AddHitInfo = "";
		const string RmiName_SendPause = "";
		const string RmiName_KeepAlive = "";
		const string RmiName_Transform = "";
		const string RmiName_RestoreTransform = "";
		const string RmiName_AddPassiveBuff2 = "";
		const string RmiName_UseMonsterSkill = "";
		const string RmiName_SyncAI = "";
		const string RmiName_SyncAITargetOn = "";
		const string RmiName_GetRoomList = "";
		const string RmiName_First = "";
        /// <summary>
        /// Runs after a handler returns, and only while enableStubProfiling is true. It receives
        /// the call's id, name, sender, hostTag and elapsed milliseconds. The default lambda does
        /// nothing, so assigning a new one is how timing data is collected. Invoking a null
        /// delegate throws, so the field needs to hold a callable value whenever profiling is
        /// enabled.
        /// </summary>
        public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) =>
        {
        };
        /// <summary>
        /// Runs just before the handler, also only under enableStubProfiling. Its summary has no
        /// elapsed time because the call has not run yet. The default lambda does nothing. Before
        /// and after hooks come in pairs only if enableStubProfiling stays the same between the two
        /// checks in a case.
        /// </summary>
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) =>
        {
        };

        /// <summary>
        /// Returns true once the leading RmiID matches a case, whether or not the handler reports
        /// success. Returns false when the id cannot be read or matches no case. The hostTag
        /// argument is never inspected here: it is copied into RmiContext and into both profiling
        /// summaries unchanged.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, Object hostTag) 
        {
            // The sender id is read once here and reused as the remote argument of the handler and
            // of both summaries.
            HostID remote = pa.RemoteHostID;
            // A message from HostID_None only raises a warning and is still dispatched, so
            // handlers can be called with remote equal to HostID_None.
            if(remote == HostID.HostID_None)
            {
                ShowUnknownHostIDWarning(remote);
            }
			
            // The offset is captured before the RmiID is consumed, so the default branch can
            // rewind the message to exactly where it started.
            Message __msg = pa.ReadOnlyMessage;
            int __msgOldOffset = __msg.ReadOffset;
            
			RmiID __rmiID;
			// If no RmiID can be read, the method returns false at once and calls no handler,
			// notification or profiling hook.
			if (!__msg.Read(out __rmiID))
			{
				return false;
			}
			
			// Every case runs the same steps in the same order. It builds the context, reads the
			// parameters, post-checks the message and builds the optional notify text. It then
			// runs the optional before-hook, the timed handler call, the warning on false and the
			// optional after-hook, and returns true. Parameters must be fully read before the
			// post-check, and before they are formatted or passed to the handler.
			switch(__rmiID)
			{
			// CloseMe carries no parameters, so nothing is read between the RmiID and the
			// post-check, and the notify text stays empty.
			case Common.CloseMe:
				{
					// A new RmiContext is built for every message. It copies this
					// ReceivedMessage's sender, relayed flag and encryption and compression modes,
					// plus hostTag, so a handler can see how the call arrived without touching the
					// raw message.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// Called only after the body has been read, which here means straight after
					// the RmiID. It receives the message at its current read offset together with
					// the call's name label.
					core.PostCheckReadMessage(__msg, RmiName_CloseMe);
					// When call notification is on, a comma-joined text of the arguments is passed
					// to NotifyCallFromStub. For a parameterless call like this one the text stays
					// empty.
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.CloseMe, RmiName_CloseMe, blockComment);
					}				

                        // The before-hook fires before the timestamp is taken, so time spent
                        // inside BeforeRmiInvocation is not counted in elapsedTime.
                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.CloseMe;
                            s.rmiName = RmiName_CloseMe;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        // The start time is taken on every call, but only the after-hook uses it.
                        // For example, a start of 5000 and a finish of 5012 give an elapsedTime of
                        // 12.
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler's result does not change what ProcessReceivedMessage
						// returns. A false result only triggers the not-implemented warning below.
						bool __ret = CloseMe(remote, rmiContext);
						// The default CloseMe lambda returns false, so until a real handler is
						// assigned, each CloseMe message logs this warning.
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_CloseMe);
						}
                        // elapsedTime is computed inside this block, so the clock is read a second
                        // time only when profiling is on.
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.CloseMe;
                            s.rmiName = RmiName_CloseMe;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					// Returning true tells the caller that this stub handled the message, even if
					// the handler returned false.
					return true;
				}
			// LoginByHash reads five values: three strings, a bool and then a string. The order of
			// these reads is the body layout, so changing one read shifts every later field.
			case Common.LoginByHash:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 string hash;Marshaler.Read(__msg, out hash);
 // Each Read fills its out local from the current read position and moves on. The next read
 // therefore starts where the previous one ended, and a type mismatch here would misread usn and
 // everything after it.
 string usn;Marshaler.Read(__msg, out usn);
 string nick;Marshaler.Read(__msg, out nick);
 bool is_open_hard_mode;Marshaler.Read(__msg, out is_open_hard_mode);
 string time_stamp;Marshaler.Read(__msg, out time_stamp);
					// The post-check comes only after time_stamp, the last of the five reads, so
					// it sees the offset at the end of the arguments.
					core.PostCheckReadMessage(__msg, RmiName_LoginByHash);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Values are appended in read order, each followed by a comma, so the text
						// always ends with a trailing comma. For example, a bool of true is
						// written as "True,", and the last entry is time_stamp followed by a
						// comma.
						blockComment += hash.ToString() + ",";
						blockComment += usn.ToString() + ",";
						blockComment += nick.ToString() + ",";
						blockComment += is_open_hard_mode.ToString() + ",";
						blockComment += time_stamp.ToString() + ",";
						NotifyCallFromStub(Common.LoginByHash, RmiName_LoginByHash, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.LoginByHash;
                            s.rmiName = RmiName_LoginByHash;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// After remote and rmiContext, the arguments are passed to the handler in
						// the same order they were read.
						bool __ret = LoginByHash(remote, rmiContext, hash,usn,nick,is_open_hard_mode,time_stamp);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_LoginByHash);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.LoginByHash;
                            s.rmiName = RmiName_LoginByHash;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// SendPartyChat reads two strings followed by two ints, in this order.
			case Common.SendPartyChat:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 string message;Marshaler.Read(__msg, out message);
 string imgUrl;Marshaler.Read(__msg, out imgUrl);
 int thumbnail_id;Marshaler.Read(__msg, out thumbnail_id);
 int enchant_lv;Marshaler.Read(__msg, out enchant_lv);
					// The post-check follows enchant_lv, the last of the four reads.
					core.PostCheckReadMessage(__msg, RmiName_SendPartyChat);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						blockComment += message.ToString() + ",";
						blockComment += imgUrl.ToString() + ",";
						// Ints are formatted with ToString. For example, thumbnail_id 7 and
						// enchant_lv 3 add "7,3," after the two string entries.
						blockComment += thumbnail_id.ToString() + ",";
						blockComment += enchant_lv.ToString() + ",";
						NotifyCallFromStub(Common.SendPartyChat, RmiName_SendPartyChat, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.SendPartyChat;
                            s.rmiName = RmiName_SendPartyChat;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives all four decoded values, and its bool result only
						// decides whether the warning is logged.
						bool __ret = SendPartyChat(remote, rmiContext, message,imgUrl,thumbnail_id,enchant_lv);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_SendPartyChat);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.SendPartyChat;
                            s.rmiName = RmiName_SendPartyChat;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// Both CreateRoom parameters are composite types read with grmar.Read instead of
			// Marshaler.Read. How many bytes each one consumes is set by those Read overloads.
			case Common.CreateRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 PktConfigureForCreateRoom configure;grmar.Read(__msg, out configure);
 // character_info is read right after configure, so its read starts wherever the configure read
 // stopped.
 PktCharacterInfo character_info;grmar.Read(__msg, out character_info);
					core.PostCheckReadMessage(__msg, RmiName_CreateRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// ToString on these types gives whatever they override it to return.
						// Without an override, it is the type name.
						blockComment += configure.ToString() + ",";
						blockComment += character_info.ToString() + ",";
						NotifyCallFromStub(Common.CreateRoom, RmiName_CreateRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.CreateRoom;
                            s.rmiName = RmiName_CreateRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler gets the two decoded objects in read order.
						bool __ret = CreateRoom(remote, rmiContext, configure,character_info);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_CreateRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.CreateRoom;
                            s.rmiName = RmiName_CreateRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// QuickJoinRoom mixes readers: a uint from Marshaler.Read, then a character info from
			// grmar.Read. Both read from the same message in sequence.
			case Common.QuickJoinRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 uint stage_id;Marshaler.Read(__msg, out stage_id);
 PktCharacterInfo character_info;grmar.Read(__msg, out character_info);
					core.PostCheckReadMessage(__msg, RmiName_QuickJoinRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, stage_id 12 appends "12," before the character info text.
						blockComment += stage_id.ToString() + ",";
						blockComment += character_info.ToString() + ",";
						NotifyCallFromStub(Common.QuickJoinRoom, RmiName_QuickJoinRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.QuickJoinRoom;
                            s.rmiName = RmiName_QuickJoinRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The remote id and context come first, then stage_id and character_info
						// in read order.
						bool __ret = QuickJoinRoom(remote, rmiContext, stage_id,character_info);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_QuickJoinRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.QuickJoinRoom;
                            s.rmiName = RmiName_QuickJoinRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// CancelSearchForRoom has no parameters, so it reaches the handler right after the
			// post-check.
			case Common.CancelSearchForRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// There are no argument reads before this post-check, so the message offset
					// sits just past the RmiID.
					core.PostCheckReadMessage(__msg, RmiName_CancelSearchForRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.CancelSearchForRoom, RmiName_CancelSearchForRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.CancelSearchForRoom;
                            s.rmiName = RmiName_CancelSearchForRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default handler returns false, so an unassigned CancelSearchForRoom
						// logs the not-implemented warning on every call.
						bool __ret = CancelSearchForRoom(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_CancelSearchForRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.CancelSearchForRoom;
                            s.rmiName = RmiName_CancelSearchForRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// JoinRoom has the same body shape as QuickJoinRoom: a uint read with Marshaler.Read,
			// then a PktCharacterInfo read with grmar.Read.
			case Common.JoinRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 uint room_number;Marshaler.Read(__msg, out room_number);
 PktCharacterInfo character_info;grmar.Read(__msg, out character_info);
					core.PostCheckReadMessage(__msg, RmiName_JoinRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, room_number 4 gives a notify text that starts with "4,",
						// followed by the character info text.
						blockComment += room_number.ToString() + ",";
						blockComment += character_info.ToString() + ",";
						NotifyCallFromStub(Common.JoinRoom, RmiName_JoinRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.JoinRoom;
                            s.rmiName = RmiName_JoinRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// room_number and character_info reach the handler in the same order they
						// were read.
						bool __ret = JoinRoom(remote, rmiContext, room_number,character_info);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_JoinRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.JoinRoom;
                            s.rmiName = RmiName_JoinRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GetRoomInfo has no parameters. Everything the handler gets comes from remote and the
			// RmiContext built above.
			case Common.GetRoomInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// With no arguments, the post-check runs immediately after the RmiID is read.
					core.PostCheckReadMessage(__msg, RmiName_GetRoomInfo);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.GetRoomInfo, RmiName_GetRoomInfo, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GetRoomInfo;
                            s.rmiName = RmiName_GetRoomInfo;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Whatever the handler returns, this case returns true.
						bool __ret = GetRoomInfo(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GetRoomInfo);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GetRoomInfo;
                            s.rmiName = RmiName_GetRoomInfo;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// ExitRoom has no parameters. Any state the handler needs must come from the sender id
			// or from the context it receives.
			case Common.ExitRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_ExitRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The empty notify text is still sent, so tracing records the call even
						// though it has no arguments.
						NotifyCallFromStub(Common.ExitRoom, RmiName_ExitRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.ExitRoom;
                            s.rmiName = RmiName_ExitRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler runs between the two profiling checks, so its own run time
						// is what elapsedTime measures when profiling is on.
						bool __ret = ExitRoom(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_ExitRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.ExitRoom;
                            s.rmiName = RmiName_ExitRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// KickRoomMember reads a single ulong.
			case Common.KickRoomMember:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong kick_object_id;Marshaler.Read(__msg, out kick_object_id);
					core.PostCheckReadMessage(__msg, RmiName_KickRoomMember);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, kick_object_id 9 gives the notify text "9,".
						blockComment += kick_object_id.ToString() + ",";
						NotifyCallFromStub(Common.KickRoomMember, RmiName_KickRoomMember, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.KickRoomMember;
                            s.rmiName = RmiName_KickRoomMember;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives the decoded ulong after the remote id and the
						// context.
						bool __ret = KickRoomMember(remote, rmiContext, kick_object_id);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_KickRoomMember);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.KickRoomMember;
                            s.rmiName = RmiName_KickRoomMember;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// LockRoom has no parameters. The RmiContext copies, such as the relayed flag, are the
			// only extra detail the handler gets.
			case Common.LockRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_LockRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Parameterless calls still go through NotifyCallFromStub when
						// notification is on, with an empty argument text.
						NotifyCallFromStub(Common.LockRoom, RmiName_LockRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.LockRoom;
                            s.rmiName = RmiName_LockRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default LockRoom lambda returns false, so the not-implemented
						// warning below fires until it is replaced.
						bool __ret = LockRoom(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_LockRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.LockRoom;
                            s.rmiName = RmiName_LockRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// UnlockRoom has no parameters, so its case differs from LockRoom's only in its id,
			// name label and handler field.
			case Common.UnlockRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_UnlockRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.UnlockRoom, RmiName_UnlockRoom, blockComment);
					}				

                        // The profiling flag is checked separately before and after the call. The
                        // handler runs either way.
                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.UnlockRoom;
                            s.rmiName = RmiName_UnlockRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler's return value is used only for the warning check that
						// follows.
						bool __ret = UnlockRoom(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_UnlockRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.UnlockRoom;
                            s.rmiName = RmiName_UnlockRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// ReadyToPlay reads a single bool.
			case Common.ReadyToPlay:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 bool is_ready;Marshaler.Read(__msg, out is_ready);
					core.PostCheckReadMessage(__msg, RmiName_ReadyToPlay);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// A bool formats as "True" or "False", so the notify text here is either
						// "True," or "False,".
						blockComment += is_ready.ToString() + ",";
						NotifyCallFromStub(Common.ReadyToPlay, RmiName_ReadyToPlay, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.ReadyToPlay;
                            s.rmiName = RmiName_ReadyToPlay;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// is_ready is passed to the handler exactly as it was read.
						bool __ret = ReadyToPlay(remote, rmiContext, is_ready);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_ReadyToPlay);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.ReadyToPlay;
                            s.rmiName = RmiName_ReadyToPlay;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// ChangeHostInRoom reads a single ulong.
			case Common.ChangeHostInRoom:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong new_host_object_id;Marshaler.Read(__msg, out new_host_object_id);
					core.PostCheckReadMessage(__msg, RmiName_ChangeHostInRoom);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, new_host_object_id 42 gives the notify text "42,".
						blockComment += new_host_object_id.ToString() + ",";
						NotifyCallFromStub(Common.ChangeHostInRoom, RmiName_ChangeHostInRoom, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.ChangeHostInRoom;
                            s.rmiName = RmiName_ChangeHostInRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// This case does no checking of new_host_object_id; the handler receives
						// the raw decoded value.
						bool __ret = ChangeHostInRoom(remote, rmiContext, new_host_object_id);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_ChangeHostInRoom);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.ChangeHostInRoom;
                            s.rmiName = RmiName_ChangeHostInRoom;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GameStart has no parameters.
			case Common.GameStart:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_GameStart);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.GameStart, RmiName_GameStart, blockComment);
					}				

                        // The before-hook runs before the handler, even if the handler later
                        // reports itself unimplemented.
                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GameStart;
                            s.rmiName = RmiName_GameStart;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default GameStart lambda returns false, so every GameStart logs a
						// not-implemented warning until a handler is assigned.
						bool __ret = GameStart(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GameStart);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GameStart;
                            s.rmiName = RmiName_GameStart;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GamePlay has no parameters and follows the common sequence unchanged.
			case Common.GamePlay:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// There is nothing to read, so the post-check runs straight after the RmiID.
					core.PostCheckReadMessage(__msg, RmiName_GamePlay);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						NotifyCallFromStub(Common.GamePlay, RmiName_GamePlay, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GamePlay;
                            s.rmiName = RmiName_GamePlay;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The timing window covers only this handler call, from beginningTime to
						// the clock read inside the after-hook block.
						bool __ret = GamePlay(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GamePlay);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GamePlay;
                            s.rmiName = RmiName_GamePlay;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GameLeave has no parameters.
			case Common.GameLeave:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_GameLeave);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The notify text is empty for this call.
						NotifyCallFromStub(Common.GameLeave, RmiName_GameLeave, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GameLeave;
                            s.rmiName = RmiName_GameLeave;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// A handler that returns true suppresses the warning; false logs it. The
						// case returns true either way.
						bool __ret = GameLeave(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GameLeave);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GameLeave;
                            s.rmiName = RmiName_GameLeave;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// DeadPlayer has no parameters. The sender is identified only by remote and
			// rmiContext.sentFrom, which hold the same HostID.
			case Common.DeadPlayer:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_DeadPlayer);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Tracing gets the id and name label but no argument text.
						NotifyCallFromStub(Common.DeadPlayer, RmiName_DeadPlayer, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.DeadPlayer;
                            s.rmiName = RmiName_DeadPlayer;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default DeadPlayer lambda returns false.
						bool __ret = DeadPlayer(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_DeadPlayer);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.DeadPlayer;
                            s.rmiName = RmiName_DeadPlayer;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// FakeDie has no parameters.
			case Common.FakeDie:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_FakeDie);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The notify call passes an empty argument text.
						NotifyCallFromStub(Common.FakeDie, RmiName_FakeDie, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.FakeDie;
                            s.rmiName = RmiName_FakeDie;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler is called with only the sender id and the context.
						bool __ret = FakeDie(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_FakeDie);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.FakeDie;
                            s.rmiName = RmiName_FakeDie;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// DeadMonster reads a single ulong.
			case Common.DeadMonster:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong object_id;Marshaler.Read(__msg, out object_id);
					core.PostCheckReadMessage(__msg, RmiName_DeadMonster);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, object_id 1001 gives the notify text "1001,".
						blockComment += object_id.ToString() + ",";
						NotifyCallFromStub(Common.DeadMonster, RmiName_DeadMonster, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.DeadMonster;
                            s.rmiName = RmiName_DeadMonster;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// object_id reaches the handler as read, after the remote id and context.
						bool __ret = DeadMonster(remote, rmiContext, object_id);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_DeadMonster);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.DeadMonster;
                            s.rmiName = RmiName_DeadMonster;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GameClear has no parameters.
			case Common.GameClear:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_GameClear);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// An empty argument text is sent when notification is enabled.
						NotifyCallFromStub(Common.GameClear, RmiName_GameClear, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GameClear;
                            s.rmiName = RmiName_GameClear;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default GameClear lambda returns false, which triggers the warning
						// below.
						bool __ret = GameClear(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GameClear);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GameClear;
                            s.rmiName = RmiName_GameClear;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// LoadingComplete has no parameters.
			case Common.LoadingComplete:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_LoadingComplete);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Even with no arguments, the notify call records the id and name label of
						// the call.
						NotifyCallFromStub(Common.LoadingComplete, RmiName_LoadingComplete, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.LoadingComplete;
                            s.rmiName = RmiName_LoadingComplete;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Only the handler's bool result is used, and only to decide on the
						// warning.
						bool __ret = LoadingComplete(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_LoadingComplete);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.LoadingComplete;
                            s.rmiName = RmiName_LoadingComplete;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// RevivePlayer reads a single bool.
			case Common.RevivePlayer:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 bool is_cancel;Marshaler.Read(__msg, out is_cancel);
					core.PostCheckReadMessage(__msg, RmiName_RevivePlayer);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, is_cancel false gives the notify text "False,".
						blockComment += is_cancel.ToString() + ",";
						NotifyCallFromStub(Common.RevivePlayer, RmiName_RevivePlayer, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.RevivePlayer;
                            s.rmiName = RmiName_RevivePlayer;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// is_cancel is passed through unchanged.
						bool __ret = RevivePlayer(remote, rmiContext, is_cancel);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_RevivePlayer);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.RevivePlayer;
                            s.rmiName = RmiName_RevivePlayer;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// CreateMonster reads one List<ulong> with grmar.Read. How many elements it holds is
			// decided by that Read overload.
			case Common.CreateMonster:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 List<ulong> monsters;grmar.Read(__msg, out monsters);
					core.PostCheckReadMessage(__msg, RmiName_CreateMonster);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// List<T> does not override ToString, so this appends the list's type
						// name, not its elements.
						blockComment += monsters.ToString() + ",";
						NotifyCallFromStub(Common.CreateMonster, RmiName_CreateMonster, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.CreateMonster;
                            s.rmiName = RmiName_CreateMonster;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives the list object that was read, and may change it
						// freely since this case does not use it afterwards.
						bool __ret = CreateMonster(remote, rmiContext, monsters);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_CreateMonster);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.CreateMonster;
                            s.rmiName = RmiName_CreateMonster;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// AddHitInfo reads a ulong with Marshaler.Read, then a List<PktHitInfo> with
			// grmar.Read, in that order.
			case Common.AddHitInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong hitter_object_id;Marshaler.Read(__msg, out hitter_object_id);
 // The list read starts right after the eight-byte ulong value has been consumed.
 List<PktHitInfo> hit_info_list;grmar.Read(__msg, out hit_info_list);
					core.PostCheckReadMessage(__msg, RmiName_AddHitInfo);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The first entry is the number; the list entry is its type name, since
						// List<T> does not override ToString.
						blockComment += hitter_object_id.ToString() + ",";
						blockComment += hit_info_list.ToString() + ",";
						NotifyCallFromStub(Common.AddHitInfo, RmiName_AddHitInfo, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.AddHitInfo;
                            s.rmiName = RmiName_AddHitInfo;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// hitter_object_id and hit_info_list are passed to the handler in read
						// order.
						bool __ret = AddHitInfo(remote, rmiContext, hitter_object_id,hit_info_list);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_AddHitInfo);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.AddHitInfo;
                            s.rmiName = RmiName_AddHitInfo;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// SendPause reads a single bool into is_puase.
			case Common.SendPause:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 bool is_puase;Marshaler.Read(__msg, out is_puase);
					core.PostCheckReadMessage(__msg, RmiName_SendPause);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The notify text is "True," or "False,", depending on is_puase.
						blockComment += is_puase.ToString() + ",";
						NotifyCallFromStub(Common.SendPause, RmiName_SendPause, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.SendPause;
                            s.rmiName = RmiName_SendPause;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler gets is_puase as decoded.
						bool __ret = SendPause(remote, rmiContext, is_puase);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_SendPause);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.SendPause;
                            s.rmiName = RmiName_SendPause;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// KeepAlive has no parameters.
			case Common.KeepAlive:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_KeepAlive);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Even though KeepAlive carries no data, it is traced like any other call
						// when notification is on.
						NotifyCallFromStub(Common.KeepAlive, RmiName_KeepAlive, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.KeepAlive;
                            s.rmiName = RmiName_KeepAlive;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// With the default lambda, every KeepAlive logs a not-implemented warning,
						// so a handler returning true stops that.
						bool __ret = KeepAlive(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_KeepAlive);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.KeepAlive;
                            s.rmiName = RmiName_KeepAlive;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// Transform reads a ulong followed by an int.
			case Common.Transform:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong object_id;Marshaler.Read(__msg, out object_id);
 // hp is read right after object_id, so the two reads must stay in this order.
 int hp;Marshaler.Read(__msg, out hp);
					core.PostCheckReadMessage(__msg, RmiName_Transform);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, object_id 5 and hp 300 give the notify text "5,300,".
						blockComment += object_id.ToString() + ",";
						blockComment += hp.ToString() + ",";
						NotifyCallFromStub(Common.Transform, RmiName_Transform, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.Transform;
                            s.rmiName = RmiName_Transform;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives object_id and hp in read order.
						bool __ret = Transform(remote, rmiContext, object_id,hp);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_Transform);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.Transform;
                            s.rmiName = RmiName_Transform;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// RestoreTransform has the same body layout as Transform: a ulong, then an int.
			case Common.RestoreTransform:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong object_id;Marshaler.Read(__msg, out object_id);
 // As in Transform, the int read depends on the ulong before it having been read first.
 int hp;Marshaler.Read(__msg, out hp);
					core.PostCheckReadMessage(__msg, RmiName_RestoreTransform);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, object_id 5 and hp 120 give "5,120,".
						blockComment += object_id.ToString() + ",";
						blockComment += hp.ToString() + ",";
						NotifyCallFromStub(Common.RestoreTransform, RmiName_RestoreTransform, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.RestoreTransform;
                            s.rmiName = RmiName_RestoreTransform;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Only the handler differs from the Transform case; decoding and tracing
						// are the same.
						bool __ret = RestoreTransform(remote, rmiContext, object_id,hp);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_RestoreTransform);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.RestoreTransform;
                            s.rmiName = RmiName_RestoreTransform;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// AddPassiveBuff2 has the longest body here: thirteen values in a fixed order of
			// ulong, bool, ulong, bool, long, short, bool, bool, int, int, int, bool and int.
			case Common.AddPassiveBuff2:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong caster_object_id;Marshaler.Read(__msg, out caster_object_id);
 // Each read follows the previous one, so inserting or dropping a field anywhere in this run
 // misaligns all the fields after it.
 bool is_caster_transform;Marshaler.Read(__msg, out is_caster_transform);
 ulong target_object_id;Marshaler.Read(__msg, out target_object_id);
 bool is_target_transform;Marshaler.Read(__msg, out is_target_transform);
 long second_target_csn;Marshaler.Read(__msg, out second_target_csn);
 short passive_index;Marshaler.Read(__msg, out passive_index);
 bool is_buff1st;Marshaler.Read(__msg, out is_buff1st);
 bool is_buff2nd;Marshaler.Read(__msg, out is_buff2nd);
 int reserve01;Marshaler.Read(__msg, out reserve01);
 int reserve02;Marshaler.Read(__msg, out reserve02);
 int reserve03;Marshaler.Read(__msg, out reserve03);
 bool is_buff_sub;Marshaler.Read(__msg, out is_buff_sub);
 int sub_buff_index;Marshaler.Read(__msg, out sub_buff_index);
					// The post-check runs after sub_buff_index, the thirteenth value.
					core.PostCheckReadMessage(__msg, RmiName_AddPassiveBuff2);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// All thirteen values are appended in read order, each with a trailing
						// comma. For example, passive_index 2 followed by two true flags appears
						// as "2,True,True,".
						blockComment += caster_object_id.ToString() + ",";
						blockComment += is_caster_transform.ToString() + ",";
						blockComment += target_object_id.ToString() + ",";
						blockComment += is_target_transform.ToString() + ",";
						blockComment += second_target_csn.ToString() + ",";
						blockComment += passive_index.ToString() + ",";
						blockComment += is_buff1st.ToString() + ",";
						blockComment += is_buff2nd.ToString() + ",";
						blockComment += reserve01.ToString() + ",";
						blockComment += reserve02.ToString() + ",";
						blockComment += reserve03.ToString() + ",";
						blockComment += is_buff_sub.ToString() + ",";
						blockComment += sub_buff_index.ToString() + ",";
						NotifyCallFromStub(Common.AddPassiveBuff2, RmiName_AddPassiveBuff2, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.AddPassiveBuff2;
                            s.rmiName = RmiName_AddPassiveBuff2;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives all thirteen values, after the remote id and the
						// context, in the exact order they were read.
						bool __ret = AddPassiveBuff2(remote, rmiContext, caster_object_id,is_caster_transform,target_object_id,is_target_transform,second_target_csn,passive_index,is_buff1st,is_buff2nd,reserve01,reserve02,reserve03,is_buff_sub,sub_buff_index);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_AddPassiveBuff2);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.AddPassiveBuff2;
                            s.rmiName = RmiName_AddPassiveBuff2;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// UseMonsterSkill reads a ulong and a short with Marshaler.Read, then a Vector3 with
			// grmar.Read.
			case Common.UseMonsterSkill:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 ulong object_id;Marshaler.Read(__msg, out object_id);
 short skill_index;Marshaler.Read(__msg, out skill_index);
 // position is read last, so its read starts right after the two-byte short skill_index.
 Vector3 position;grmar.Read(__msg, out position);
					core.PostCheckReadMessage(__msg, RmiName_UseMonsterSkill);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, object_id 8 and skill_index 1 start the notify text with
						// "8,1,", followed by the Vector3's own ToString text.
						blockComment += object_id.ToString() + ",";
						blockComment += skill_index.ToString() + ",";
						blockComment += position.ToString() + ",";
						NotifyCallFromStub(Common.UseMonsterSkill, RmiName_UseMonsterSkill, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.UseMonsterSkill;
                            s.rmiName = RmiName_UseMonsterSkill;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler gets object_id, skill_index and position in read order.
						bool __ret = UseMonsterSkill(remote, rmiContext, object_id,skill_index,position);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_UseMonsterSkill);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.UseMonsterSkill;
                            s.rmiName = RmiName_UseMonsterSkill;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// SyncAI reads a PktAIPhaseInfo with grmar.Read, then an int with Marshaler.Read.
			case Common.SyncAI:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 PktAIPhaseInfo ai_phase_info;grmar.Read(__msg, out ai_phase_info);
 // sync_hp is read after the composite value, so its position depends on how much the grmar read
 // consumed.
 int sync_hp;Marshaler.Read(__msg, out sync_hp);
					core.PostCheckReadMessage(__msg, RmiName_SyncAI);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// For example, sync_hp 250 is written as "250," after the phase info text.
						blockComment += ai_phase_info.ToString() + ",";
						blockComment += sync_hp.ToString() + ",";
						NotifyCallFromStub(Common.SyncAI, RmiName_SyncAI, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.SyncAI;
                            s.rmiName = RmiName_SyncAI;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler receives ai_phase_info and sync_hp in read order.
						bool __ret = SyncAI(remote, rmiContext, ai_phase_info,sync_hp);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_SyncAI);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.SyncAI;
                            s.rmiName = RmiName_SyncAI;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// SyncAITargetOn reads a single List<PktAITargetInfo> with grmar.Read.
			case Common.SyncAITargetOn:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					// apply received data to variables
					 List<PktAITargetInfo> target_info_list;grmar.Read(__msg, out target_info_list);
					core.PostCheckReadMessage(__msg, RmiName_SyncAITargetOn);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// Since List<T> does not override ToString, the notify text is the list's
						// type name plus a comma.
						blockComment += target_info_list.ToString() + ",";
						NotifyCallFromStub(Common.SyncAITargetOn, RmiName_SyncAITargetOn, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.SyncAITargetOn;
                            s.rmiName = RmiName_SyncAITargetOn;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The decoded list is passed straight to the handler.
						bool __ret = SyncAITargetOn(remote, rmiContext, target_info_list);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_SyncAITargetOn);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.SyncAITargetOn;
                            s.rmiName = RmiName_SyncAITargetOn;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// GetRoomList has no parameters.
			case Common.GetRoomList:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					core.PostCheckReadMessage(__msg, RmiName_GetRoomList);
					if(enableNotifyCallFromStub)
					{
						string blockComment = "";
                        
						// The notify text is empty for this call.
						NotifyCallFromStub(Common.GetRoomList, RmiName_GetRoomList, blockComment);
					}				

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary s = new BeforeRmiSummary();
                            s.rmiID = Common.GetRoomList;
                            s.rmiName = RmiName_GetRoomList;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            BeforeRmiInvocation(s);
                        }
                        long beginningTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The default GetRoomList lambda returns false, so the warning fires until
						// a handler is assigned.
						bool __ret = GetRoomList(remote, rmiContext);
						if (__ret != true)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GetRoomList);
						}
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary s = new AfterRmiSummary();
                            s.rmiID = Common.GetRoomList;
                            s.rmiName = RmiName_GetRoomList;
                            s.hostID = remote;
                            s.hostTag = hostTag;
                            s.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - beginningTime;
                            AfterRmiInvocation(s);
                        }

					return true;
				}
			// Ids that match no case end up here after the RmiID has already been read.
			default:
				break;
			}

			// The RmiID read is undone, so whatever looks at this message next sees it from its
			// original position with the id still in place.
			__msg.ReadOffset = __msgOldOffset;
			// False signals that this stub did not handle the message.
			return false;
        }

        /// <summary>
        /// Returns Common.RmiIDList as the id list for this stub. An id that is in that list but
        /// has no case in the switch goes to the default branch and returns false.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }

		/// <summary>
		/// Parameterless handler shape: the sender id and the context, returning true when handled.
		/// </summary>
		public delegate bool CloseMeDelegate(HostID remote, RmiContext rmiContext);
		/// <summary>
		/// Until it is replaced, this lambda makes every CloseMe log the not-implemented warning.
		/// </summary>
		public CloseMeDelegate CloseMe = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// The string and bool parameters follow the order in which the LoginByHash case reads
		/// them.
		/// </summary>
		public delegate bool LoginByHashDelegate(HostID remote, RmiContext rmiContext, string hash, string usn, string nick, bool is_open_hard_mode, string time_stamp);
		/// <summary>
		/// Assigning a lambda here is how LoginByHash gets handled. This default returns false.
		/// </summary>
		public LoginByHashDelegate LoginByHash = (HostID remote, RmiContext rmiContext, string hash, string usn, string nick, bool is_open_hard_mode, string time_stamp) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameter order matches the reads: message, imgUrl, thumbnail_id, enchant_lv.
		/// </summary>
		public delegate bool SendPartyChatDelegate(HostID remote, RmiContext rmiContext, string message, string imgUrl, int thumbnail_id, int enchant_lv);
		public SendPartyChatDelegate SendPartyChat = (HostID remote, RmiContext rmiContext, string message, string imgUrl, int thumbnail_id, int enchant_lv) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Both composite parameters come from grmar.Read in the CreateRoom case.
		/// </summary>
		public delegate bool CreateRoomDelegate(HostID remote, RmiContext rmiContext, PktConfigureForCreateRoom configure, PktCharacterInfo character_info);
		public CreateRoomDelegate CreateRoom = (HostID remote, RmiContext rmiContext, PktConfigureForCreateRoom configure, PktCharacterInfo character_info) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// stage_id comes first, then character_info, matching the read order.
		/// </summary>
		public delegate bool QuickJoinRoomDelegate(HostID remote, RmiContext rmiContext, uint stage_id, PktCharacterInfo character_info);
		public QuickJoinRoomDelegate QuickJoinRoom = (HostID remote, RmiContext rmiContext, uint stage_id, PktCharacterInfo character_info) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// The sender id and context are all this handler receives.
		/// </summary>
		public delegate bool CancelSearchForRoomDelegate(HostID remote, RmiContext rmiContext);
		public CancelSearchForRoomDelegate CancelSearchForRoom = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Same parameter shape as QuickJoinRoomDelegate, with room_number in place of stage_id.
		/// </summary>
		public delegate bool JoinRoomDelegate(HostID remote, RmiContext rmiContext, uint room_number, PktCharacterInfo character_info);
		public JoinRoomDelegate JoinRoom = (HostID remote, RmiContext rmiContext, uint room_number, PktCharacterInfo character_info) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler; its return value only controls the warning.
		/// </summary>
		public delegate bool GetRoomInfoDelegate(HostID remote, RmiContext rmiContext);
		public GetRoomInfoDelegate GetRoomInfo = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for ExitRoom.
		/// </summary>
		public delegate bool ExitRoomDelegate(HostID remote, RmiContext rmiContext);
		public ExitRoomDelegate ExitRoom = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the single ulong read in the KickRoomMember case.
		/// </summary>
		public delegate bool KickRoomMemberDelegate(HostID remote, RmiContext rmiContext, ulong kick_object_id);
		public KickRoomMemberDelegate KickRoomMember = (HostID remote, RmiContext rmiContext, ulong kick_object_id) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for LockRoom.
		/// </summary>
		public delegate bool LockRoomDelegate(HostID remote, RmiContext rmiContext);
		public LockRoomDelegate LockRoom = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for UnlockRoom.
		/// </summary>
		public delegate bool UnlockRoomDelegate(HostID remote, RmiContext rmiContext);
		public UnlockRoomDelegate UnlockRoom = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the bool decoded in the ReadyToPlay case.
		/// </summary>
		public delegate bool ReadyToPlayDelegate(HostID remote, RmiContext rmiContext, bool is_ready);
		public ReadyToPlayDelegate ReadyToPlay = (HostID remote, RmiContext rmiContext, bool is_ready) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the ulong decoded in the ChangeHostInRoom case.
		/// </summary>
		public delegate bool ChangeHostInRoomDelegate(HostID remote, RmiContext rmiContext, ulong new_host_object_id);
		public ChangeHostInRoomDelegate ChangeHostInRoom = (HostID remote, RmiContext rmiContext, ulong new_host_object_id) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for GameStart.
		/// </summary>
		public delegate bool GameStartDelegate(HostID remote, RmiContext rmiContext);
		public GameStartDelegate GameStart = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for GamePlay.
		/// </summary>
		public delegate bool GamePlayDelegate(HostID remote, RmiContext rmiContext);
		public GamePlayDelegate GamePlay = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for GameLeave.
		/// </summary>
		public delegate bool GameLeaveDelegate(HostID remote, RmiContext rmiContext);
		public GameLeaveDelegate GameLeave = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for DeadPlayer.
		/// </summary>
		public delegate bool DeadPlayerDelegate(HostID remote, RmiContext rmiContext);
		public DeadPlayerDelegate DeadPlayer = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for FakeDie.
		/// </summary>
		public delegate bool FakeDieDelegate(HostID remote, RmiContext rmiContext);
		public FakeDieDelegate FakeDie = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the ulong decoded in the DeadMonster case.
		/// </summary>
		public delegate bool DeadMonsterDelegate(HostID remote, RmiContext rmiContext, ulong object_id);
		public DeadMonsterDelegate DeadMonster = (HostID remote, RmiContext rmiContext, ulong object_id) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for GameClear.
		/// </summary>
		public delegate bool GameClearDelegate(HostID remote, RmiContext rmiContext);
		public GameClearDelegate GameClear = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for LoadingComplete.
		/// </summary>
		public delegate bool LoadingCompleteDelegate(HostID remote, RmiContext rmiContext);
		public LoadingCompleteDelegate LoadingComplete = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the bool decoded in the RevivePlayer case.
		/// </summary>
		public delegate bool RevivePlayerDelegate(HostID remote, RmiContext rmiContext, bool is_cancel);
		public RevivePlayerDelegate RevivePlayer = (HostID remote, RmiContext rmiContext, bool is_cancel) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Receives the List&lt;ulong&gt; built by grmar.Read in the CreateMonster case.
		/// </summary>
		public delegate bool CreateMonsterDelegate(HostID remote, RmiContext rmiContext, List<ulong> monsters);
		public CreateMonsterDelegate CreateMonster = (HostID remote, RmiContext rmiContext, List<ulong> monsters) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Receives the ulong, then the list, in read order.
		/// </summary>
		public delegate bool AddHitInfoDelegate(HostID remote, RmiContext rmiContext, ulong hitter_object_id, List<PktHitInfo> hit_info_list);
		public AddHitInfoDelegate AddHitInfo = (HostID remote, RmiContext rmiContext, ulong hitter_object_id, List<PktHitInfo> hit_info_list) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Takes the bool decoded in the SendPause case; the parameter keeps the name is_puase.
		/// </summary>
		public delegate bool SendPauseDelegate(HostID remote, RmiContext rmiContext, bool is_puase);
		public SendPauseDelegate SendPause = (HostID remote, RmiContext rmiContext, bool is_puase) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for KeepAlive.
		/// </summary>
		public delegate bool KeepAliveDelegate(HostID remote, RmiContext rmiContext);
		public KeepAliveDelegate KeepAlive = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// The ulong and int follow the Transform case's read order.
		/// </summary>
		public delegate bool TransformDelegate(HostID remote, RmiContext rmiContext, ulong object_id, int hp);
		public TransformDelegate Transform = (HostID remote, RmiContext rmiContext, ulong object_id, int hp) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Same shape as TransformDelegate, used for RestoreTransform.
		/// </summary>
		public delegate bool RestoreTransformDelegate(HostID remote, RmiContext rmiContext, ulong object_id, int hp);
		public RestoreTransformDelegate RestoreTransform = (HostID remote, RmiContext rmiContext, ulong object_id, int hp) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// The thirteen parameters after rmiContext appear in the exact order the AddPassiveBuff2
		/// case reads them.
		/// </summary>
		public delegate bool AddPassiveBuff2Delegate(HostID remote, RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index);
		/// <summary>
		/// Returns false by default, so each AddPassiveBuff2 call logs the warning until a handler
		/// is assigned.
		/// </summary>
		public AddPassiveBuff2Delegate AddPassiveBuff2 = (HostID remote, RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// object_id, skill_index and position, in the order the UseMonsterSkill case reads them.
		/// </summary>
		public delegate bool UseMonsterSkillDelegate(HostID remote, RmiContext rmiContext, ulong object_id, short skill_index, Vector3 position);
		public UseMonsterSkillDelegate UseMonsterSkill = (HostID remote, RmiContext rmiContext, ulong object_id, short skill_index, Vector3 position) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// The composite phase info comes first, then the int, matching the read order.
		/// </summary>
		public delegate bool SyncAIDelegate(HostID remote, RmiContext rmiContext, PktAIPhaseInfo ai_phase_info, int sync_hp);
		public SyncAIDelegate SyncAI = (HostID remote, RmiContext rmiContext, PktAIPhaseInfo ai_phase_info, int sync_hp) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Receives the list decoded by grmar.Read in the SyncAITargetOn case.
		/// </summary>
		public delegate bool SyncAITargetOnDelegate(HostID remote, RmiContext rmiContext, List<PktAITargetInfo> target_info_list);
		public SyncAITargetOnDelegate SyncAITargetOn = (HostID remote, RmiContext rmiContext, List<PktAITargetInfo> target_info_list) =>
		{
			return false; // not implemented
		};

		/// <summary>
		/// Parameterless handler for GetRoomList.
		/// </summary>
		public delegate bool GetRoomListDelegate(HostID remote, RmiContext rmiContext);
		/// <summary>
		/// The last default handler; like all the others, it returns false.
		/// </summary>
		public GetRoomListDelegate GetRoomList = (HostID remote, RmiContext rmiContext) =>
		{
			return false; // not implemented
		};

	};
}
