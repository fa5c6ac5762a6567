/*
 * Turns incoming Nettention.Proud messages into calls on public delegate fields, one field per
 * remote call. ProcessReceivedMessage reads an RmiID from the front of the message and switches on
 * it. Each case then reads that call's parameters in a fixed order, using Marshaler.Read or
 * grmar.Read, and runs core.PostCheckReadMessage. If the enable flags are set, it also writes a
 * text log and sends before and after profiling summaries, and then it invokes the matching
 * delegate. Every delegate field starts as an anonymous method that returns false, and a false
 * result makes the stub call core.ShowNotImplementedRmiWarning. A recognised ID always makes the
 * method return true; an unreadable or unknown ID puts the read offset back and returns false.
 */
#pragma warning disable 162
#pragma warning disable 219
#pragma warning disable 414

using System;
using Nettention.Proud;

namespace GameRoomServerS2C
{
    /// <summary>
    /// Overrides the two members that drive dispatch: GetRmiIDList, which says which IDs this stub
    /// claims, and ProcessReceivedMessage, which decodes those IDs. Callers register handlers by
    /// assigning the public delegate fields below. enableNotifyCallFromStub, enableStubProfiling,
    /// NotifyCallFromStub and ShowUnknownHostIDWarning are not declared here and come from the base
    /// class, as the override keyword and the unqualified calls show.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Each RmiName_ constant pairs with one case of the switch. That case passes it as the
        /// call name to core.PostCheckReadMessage, NotifyCallFromStub, both profiling summaries and
        /// core.ShowNotImplementedRmiWarning. Changing one constant changes what all five of those
        /// receive for that call and for no other.
        /// </summary>
        const string RmiName_SendFail = "";
        const string RmiName_LoginResult = "";
        const string RmiName_SendPartyChatNotify = "";
        const string RmiName_SendNewPlayerInfoInRoom = "";
        const string RmiName_SendRoomInfo = "";
        const string RmiName_GetRoomInfoNotify = "";
        const string RmiName_LockRoomNotify = "";
        const string RmiName_UnlockRoomNotify = "";
        const string RmiName_CancelSearchForRoomNotify = "";
        const string RmiName_ExitRoomNotify = "";
        const string RmiName_KickRoomMemberNofity = "";
        const string RmiName_ReadyToPlayerNotify = "";
        const string RmiName_ChangeHostInRoomNotify = "";
        const string RmiName_ExpireHostAuthority = "";
        const string RmiName_SyncStageInfo = "";
        const string RmiName_LoadingCompleteNotify = "";
        const string RmiName_GamePlayNotify = "";
        const string RmiName_GameLeaveNotify = "";
        const string RmiName_DeadPlayerNotify = "";
        const string RmiName_FakeDieNotify = "";
        const string RmiName_DeadMonsterNotify = "";
        const string RmiName_GameOverNotify = "";
        const string RmiName_GameClearNotify = "";
        const string RmiName_RevivePlayerNotify = "";
        const string RmiName_CreateMonsterNotify = "";
        const string RmiName_AppointSuperPeer = "";
        const string RmiName_DismissSuperPeer = "";
        const string RmiName_CreateRoomResult = "";
        const string RmiName_QuickJoinRoomResult = "";
        const string RmiName_TransformNotify = "";
        const string RmiName_RestoreTransformNotify = "";
        const string RmiName_AddPassiveBuffNotify = "";
        const string RmiName_UseMonsterSkillNotify = "";
        const string RmiName_SyncAINotify = "";
        const string RmiName_SyncAITargetOnNotify = "";
        const string RmiName_GetRoomListResult = "";
        const string RmiName_First = "";

        /// <summary>
        /// Called after a handler returns, but only while enableStubProfiling is true. It receives
        /// the call ID, name, remote host, host tag and elapsed milliseconds. The default is an
        /// empty anonymous method, so the unconditional Invoke in each case works even when nothing
        /// is attached, unless the field is set to null.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate (AfterRmiSummary summary) {};

        /// <summary>
        /// Called just before a handler runs, only while enableStubProfiling is true, with the call
        /// ID, name, remote host and host tag but no timing. Like the after hook, it defaults to a
        /// no-op so the Invoke call needs no null check.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (BeforeRmiSummary summary) {};

        /// <summary>
        /// Every handler field below starts as an anonymous method that returns false, and the
        /// dispatcher treats false as "not implemented" and calls
        /// core.ShowNotImplementedRmiWarning. To handle a call, assign a method that returns true.
        /// Assigning with = replaces the default. Using += keeps the default in the invocation
        /// list, and because a multicast delegate yields its last method's result, the added
        /// handler's value decides whether the warning is shown.
        /// </summary>
        public SendFailDelegate SendFail = delegate(HostID remote, RmiContext rmiContext,eErrorCode state ) { return false; };
        public LoginResultDelegate LoginResult = delegate(HostID remote, RmiContext rmiContext,eErrorCode result, ulong object_id ) { return false; };
        /// <summary>
        /// Gets six decoded values in the same order the SendPartyChatNotify case reads them from
        /// the message: a ulong, a ushort, two strings and two ints. The first parameter name is
        /// spelled sender_obejct_id here and in the case body, so a rename must touch both places
        /// to stay consistent.
        /// </summary>
        public SendPartyChatNotifyDelegate SendPartyChatNotify = delegate(HostID remote, RmiContext rmiContext,ulong sender_obejct_id, ushort player_sort_index, string message, string imgUrl, Int32 thumbnail_id, int enchant_lv ) { return false; };
        public SendNewPlayerInfoInRoomDelegate SendNewPlayerInfoInRoom = delegate(HostID remote, RmiContext rmiContext,PktRoomUserInfo new_player_info ) { return false; };
        /// <summary>
        /// SendRoomInfo and GetRoomInfoNotify, on the next line, share the same parameter list: one
        /// PktRoomInfo followed by a list of PktRoomUserInfo. They are still separate calls with
        /// separate IDs and separate fields, so a handler assigned to one does not receive the
        /// other.
        /// </summary>
        public SendRoomInfoDelegate SendRoomInfo = delegate(HostID remote, RmiContext rmiContext,PktRoomInfo room_info, System.Collections.Generic.List<PktRoomUserInfo> room_user_list ) { return false; };
        public GetRoomInfoNotifyDelegate GetRoomInfoNotify = delegate(HostID remote, RmiContext rmiContext,PktRoomInfo room_info, System.Collections.Generic.List<PktRoomUserInfo> room_user_list ) { return false; };
        /// <summary>
        /// The lock, unlock and cancel-search handlers, on this line and the next two, carry no
        /// payload beyond the remote host and the context. The case bodies for them read nothing
        /// after the RmiID.
        /// </summary>
        public LockRoomNotifyDelegate LockRoomNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public UnlockRoomNotifyDelegate UnlockRoomNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public CancelSearchForRoomNotifyDelegate CancelSearchForRoomNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public ExitRoomNotifyDelegate ExitRoomNotify = delegate(HostID remote, RmiContext rmiContext,ulong exit_object_id, ushort exit_player_sort_index, ulong changed_host_object_id ) { return false; };
        public KickRoomMemberNofityDelegate KickRoomMemberNofity = delegate(HostID remote, RmiContext rmiContext,ulong kick_object_id ) { return false; };
        public ReadyToPlayerNotifyDelegate ReadyToPlayerNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id, ushort player_sort_index, bool is_ready ) { return false; };
        public ChangeHostInRoomNotifyDelegate ChangeHostInRoomNotify = delegate(HostID remote, RmiContext rmiContext,ulong new_host_object_id ) { return false; };
        public ExpireHostAuthorityDelegate ExpireHostAuthority = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public SyncStageInfoDelegate SyncStageInfo = delegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<short> ai_random_table ) { return false; };
        public LoadingCompleteNotifyDelegate LoadingCompleteNotify = delegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<ulong> loading_complete_members ) { return false; };
        public GamePlayNotifyDelegate GamePlayNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public GameLeaveNotifyDelegate GameLeaveNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id, ulong changed_host_object_id ) { return false; };
        public DeadPlayerNotifyDelegate DeadPlayerNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id ) { return false; };
        public FakeDieNotifyDelegate FakeDieNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id ) { return false; };
        public DeadMonsterNotifyDelegate DeadMonsterNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id ) { return false; };
        public GameOverNotifyDelegate GameOverNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public GameClearNotifyDelegate GameClearNotify = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public RevivePlayerNotifyDelegate RevivePlayerNotify = delegate(HostID remote, RmiContext rmiContext,ulong revive_object_id ) { return false; };
        public CreateMonsterNotifyDelegate CreateMonsterNotify = delegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<ulong> monsters ) { return false; };
        public AppointSuperPeerDelegate AppointSuperPeer = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public DismissSuperPeerDelegate DismissSuperPeer = delegate(HostID remote, RmiContext rmiContext) { return false; };
        public CreateRoomResultDelegate CreateRoomResult = delegate(HostID remote, RmiContext rmiContext,eErrorCode error_code ) { return false; };
        public QuickJoinRoomResultDelegate QuickJoinRoomResult = delegate(HostID remote, RmiContext rmiContext,eErrorCode error_code ) { return false; };
        public TransformNotifyDelegate TransformNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id, Int32 hp ) { return false; };
        public RestoreTransformNotifyDelegate RestoreTransformNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id, Int32 hp ) { return false; };
        /// <summary>
        /// This handler has the longest parameter list of any call: thirteen payload values after
        /// remote and rmiContext. The AddPassiveBuffNotify case reads them in exactly this order,
        /// so adding, removing or reordering a parameter must change the delegate type, this
        /// default and the case body together.
        /// </summary>
        public AddPassiveBuffNotifyDelegate AddPassiveBuffNotify = delegate(HostID remote, RmiContext rmiContext,ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, Int32 reserve01, Int32 reserve02, Int32 reserve03, bool is_buff_sub, Int32 sub_buff_index ) { return false; };
        /// <summary>
        /// The position argument is the only Vector3 parameter among these calls. The case reads it
        /// with grmar.Read, while object_id and skill_index are read with Marshaler.Read.
        /// </summary>
        public UseMonsterSkillNotifyDelegate UseMonsterSkillNotify = delegate(HostID remote, RmiContext rmiContext,ulong object_id, short skill_index, Vector3 position ) { return false; };
        public SyncAINotifyDelegate SyncAINotify = delegate(HostID remote, RmiContext rmiContext,PktAIPhaseInfo ai_phase_info, Int32 sync_hp ) { return false; };
        public SyncAITargetOnNotifyDelegate SyncAITargetOnNotify = delegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<PktAITargetInfo> target_info_list ) { return false; };
        /// <summary>
        /// Receives the room list as a List of Int32, decoded by grmar.Read in the
        /// GetRoomListResult case. An empty list is passed through to the handler as it was read,
        /// with no special case in this stub.
        /// </summary>
        public GetRoomListResultDelegate GetRoomListResult = delegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<Int32> rooms ) { return false; };

        /// <summary>
        /// Each delegate type fixes the parameter list of one call. The first two parameters are
        /// always the sender's HostID and a fresh RmiContext, and the rest follow the order in
        /// which the case body reads the message. The bool result tells the dispatcher whether the
        /// handler treats the call as implemented; it never changes the dispatcher's own return
        /// value.
        /// </summary>
        public delegate bool SendFailDelegate(HostID remote, RmiContext rmiContext,eErrorCode state );
        public delegate bool LoginResultDelegate(HostID remote, RmiContext rmiContext,eErrorCode result, ulong object_id );
        public delegate bool SendPartyChatNotifyDelegate(HostID remote, RmiContext rmiContext,ulong sender_obejct_id, ushort player_sort_index, string message, string imgUrl, Int32 thumbnail_id, int enchant_lv );
        public delegate bool SendNewPlayerInfoInRoomDelegate(HostID remote, RmiContext rmiContext,PktRoomUserInfo new_player_info );
        public delegate bool SendRoomInfoDelegate(HostID remote, RmiContext rmiContext,PktRoomInfo room_info, System.Collections.Generic.List<PktRoomUserInfo> room_user_list );
        public delegate bool GetRoomInfoNotifyDelegate(HostID remote, RmiContext rmiContext,PktRoomInfo room_info, System.Collections.Generic.List<PktRoomUserInfo> room_user_list );
        /// <summary>
        /// A delegate type with only remote and rmiContext means the call carries nothing after its
        /// ID. Its case body goes straight from building the context to core.PostCheckReadMessage.
        /// </summary>
        public delegate bool LockRoomNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool UnlockRoomNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool CancelSearchForRoomNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool ExitRoomNotifyDelegate(HostID remote, RmiContext rmiContext,ulong exit_object_id, ushort exit_player_sort_index, ulong changed_host_object_id );
        public delegate bool KickRoomMemberNofityDelegate(HostID remote, RmiContext rmiContext,ulong kick_object_id );
        public delegate bool ReadyToPlayerNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id, ushort player_sort_index, bool is_ready );
        public delegate bool ChangeHostInRoomNotifyDelegate(HostID remote, RmiContext rmiContext,ulong new_host_object_id );
        public delegate bool ExpireHostAuthorityDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool SyncStageInfoDelegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<short> ai_random_table );
        public delegate bool LoadingCompleteNotifyDelegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<ulong> loading_complete_members );
        public delegate bool GamePlayNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool GameLeaveNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id, ulong changed_host_object_id );
        public delegate bool DeadPlayerNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id );
        public delegate bool FakeDieNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id );
        public delegate bool DeadMonsterNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id );
        public delegate bool GameOverNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool GameClearNotifyDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool RevivePlayerNotifyDelegate(HostID remote, RmiContext rmiContext,ulong revive_object_id );
        public delegate bool CreateMonsterNotifyDelegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<ulong> monsters );
        public delegate bool AppointSuperPeerDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool DismissSuperPeerDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool CreateRoomResultDelegate(HostID remote, RmiContext rmiContext,eErrorCode error_code );
        public delegate bool QuickJoinRoomResultDelegate(HostID remote, RmiContext rmiContext,eErrorCode error_code );
        public delegate bool TransformNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id, Int32 hp );
        public delegate bool RestoreTransformNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id, Int32 hp );
        /// <summary>
        /// The thirteen payload parameters after the context are, in order: ulong, bool, ulong,
        /// bool, long, short, bool, bool, three Int32 values, bool and Int32. The matching case
        /// body reads them with Marshaler.Read in exactly this sequence.
        /// </summary>
        public delegate bool AddPassiveBuffNotifyDelegate(HostID remote, RmiContext rmiContext,ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, Int32 reserve01, Int32 reserve02, Int32 reserve03, bool is_buff_sub, Int32 sub_buff_index );
        public delegate bool UseMonsterSkillNotifyDelegate(HostID remote, RmiContext rmiContext,ulong object_id, short skill_index, Vector3 position );
        public delegate bool SyncAINotifyDelegate(HostID remote, RmiContext rmiContext,PktAIPhaseInfo ai_phase_info, Int32 sync_hp );
        public delegate bool SyncAITargetOnNotifyDelegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<PktAITargetInfo> target_info_list );
        public delegate bool GetRoomListResultDelegate(HostID remote, RmiContext rmiContext,System.Collections.Generic.List<Int32> rooms );

        /// <summary>
        /// Returns the ID array held by Common, so the IDs this stub claims are defined there
        /// rather than by the case labels below. If Common.RmiIDList and the switch drift apart, an
        /// ID that is listed but not handled reaches the end of the switch and is rejected with
        /// false.
        /// </summary>
        public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }

        /// <summary>
        /// Decodes one received message and runs its handler. It returns false without calling any
        /// handler if no RmiID can be read or the ID matches no case, and in both situations it
        /// first restores the read offset it found on entry. For a matched ID it builds an
        /// RmiContext, reads the parameters, validates, logs, profiles and calls the delegate. It
        /// then returns true whether or not the handler reported success. An exception thrown by a
        /// handler leaves the method before the after-summary and the return.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa,object hostTag)
        {
            // The sender's host ID is copied once and reused as the remote argument and in the
            // profiling summaries, while each RmiContext reads pa.RemoteHostID again for sentFrom.
            HostID remote = pa.RemoteHostID;
            // A message with no sender ID only produces a warning. Processing goes on, so handlers
            // can receive HostID.HostID_None as remote and must be prepared for it.
            if( remote == HostID.HostID_None )
            {
                ShowUnknownHostIDWarning(remote);
            }
            // Every read in the switch below advances this same message's read offset, so
            // parameters must be read in the order the sender wrote them. Reading a field out of
            // order would shift every later value.
            Message __msg = pa.ReadOnlyMessage;
            // The offset on entry is kept so that both failure paths, an unreadable ID here and an
            // unknown ID after the switch, can hand the message back exactly as it arrived.
            int readOffsetOrg = __msg.ReadOffset;
            RmiID __rmiID;
            // The RmiID is the first item read. Read returns false when it cannot be decoded, for
            // example when too few bytes remain, and in that case no parameter is touched.
            if(!__msg.Read(out __rmiID))
            {
                // Puts the offset back so the failed ID read leaves no trace on the message, then
                // reports that the message was not handled.
                __msg.ReadOffset = readOffsetOrg;
                return false;
            }
            // Each case is self-contained and ends in return true, so there is no fall-through
            // between cases. Only an ID that matches none of them reaches the code after the
            // switch.
            switch(__rmiID)
            {
            // Payload is a single eErrorCode named state. This first case shows the pattern every
            // case follows: build the context, read the parameters, run core.PostCheckReadMessage,
            // optionally log, optionally report a before-summary, time and call the handler, warn
            // on false, optionally report an after-summary, and return true.
            case Common.SendFail:
                {
                    // A new RmiContext is made for every received call and filled only from pa and
                    // hostTag. Nothing in it depends on the payload, so it is complete before any
                    // parameter is read.
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    eErrorCode state;
                    // The enum value goes through grmar.Read, not Marshaler.Read. In this stub
                    // grmar.Read handles the eErrorCode values, the Pkt structures, the lists and
                    // the Vector3, while Marshaler.Read handles the built-in numeric, bool and
                    // string types.
                    grmar.Read(__msg,out state);
                    // Runs after all parameters are read and before any logging or handler call,
                    // with this call's name, so any check it makes on the message comes before the
                    // handler sees the values.
                    core.PostCheckReadMessage(__msg,RmiName_SendFail);
                    if(enableNotifyCallFromStub)
                    {
                        // The log text is built only when call notification is on, so the ToString
                        // calls cost nothing otherwise. Each value is followed by a comma,
                        // trailing comma included. With one value the text is the enum's ToString
                        // result and a comma.
                        string __rmiLogText=string.Empty;
                        __rmiLogText += state.ToString() + ",";
                        NotifyCallFromStub(Common.SendFail, RmiName_SendFail,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       // The before-summary carries no parameter values, only ID, name, host and
                       // tag, so profiling hooks cannot inspect the payload.
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SendFail;
                       __before_summary.rmiName = RmiName_SendFail;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    // The start time is taken whether or not profiling is enabled, and after the
                    // before hook has run. As a result the hook's own cost is never counted in
                    // elapsedTime.
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives the same remote value that was checked against
                    // HostID_None, the fresh context and the decoded state.
                    bool __ret = SendFail(remote,__rmiContext, state);
                    // A false result only triggers the not-implemented warning. The message is
                    // still treated as handled, and the after-summary and return true follow as
                    // usual.
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SendFail);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SendFail;
                        __after_summary.rmiName = RmiName_SendFail;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        // Elapsed time covers the handler and any not-implemented warning, in
                        // whole milliseconds. For example, a start of 1000 and an end reading of
                        // 1004 give an elapsedTime of 4.
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    // True tells the caller that this stub owned the ID, even when no real handler
                    // is assigned.
                    return true;
                }
                
            // Payload is an eErrorCode followed by a ulong object ID, read in that order.
            case Common.LoginResult:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    eErrorCode result;
                    // Two statements share this line: the enum read through grmar.Read, then the
                    // declaration of object_id, which the next line fills with Marshaler.Read.
                    // Keeping the enum first matches the parameter order of LoginResultDelegate.
                    grmar.Read(__msg,out result);ulong object_id;
                    Marshaler.Read(__msg,out object_id);
                    core.PostCheckReadMessage(__msg,RmiName_LoginResult);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += result.ToString() + ",";
                        // With object_id 42, the log text is the enum's ToString result, a comma,
                        // then "42,".
                        __rmiLogText += object_id.ToString() + ",";
                        NotifyCallFromStub(Common.LoginResult, RmiName_LoginResult,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.LoginResult;
                       __before_summary.rmiName = RmiName_LoginResult;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Both decoded values go to the handler in the order they were read, after the
                    // remote and the context.
                    bool __ret = LoginResult(remote,__rmiContext, result, object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_LoginResult);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.LoginResult;
                        __after_summary.rmiName = RmiName_LoginResult;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    // Reached on every path through this case, including when the default handler
                    // returned false.
                    return true;
                }
                
            // Payload has six values in order: a ulong sender ID, a ushort sort index, two
            // strings, an Int32 and an int. All of them are read with Marshaler.Read.
            case Common.SendPartyChatNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong sender_obejct_id;
                    // Each of the next lines ends by declaring the variable that the following
                    // line reads. The declarations and reads alternate, but the read order still
                    // matches the delegate's parameter order.
                    Marshaler.Read(__msg,out sender_obejct_id);ushort player_sort_index;
                    Marshaler.Read(__msg,out player_sort_index);string message;
                    Marshaler.Read(__msg,out message);string imgUrl;
                    Marshaler.Read(__msg,out imgUrl);Int32 thumbnail_id;
                    Marshaler.Read(__msg,out thumbnail_id);int enchant_lv;
                    Marshaler.Read(__msg,out enchant_lv);
                    core.PostCheckReadMessage(__msg,RmiName_SendPartyChatNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += sender_obejct_id.ToString() + ",";
                        __rmiLogText += player_sort_index.ToString() + ",";
                        // Calling ToString on a string returns that string. For sender 5, index 1,
                        // message "hi", imgUrl "x", thumbnail 3 and enchant level 0, the finished
                        // text is "5,1,hi,x,3,0,".
                        __rmiLogText += message.ToString() + ",";
                        __rmiLogText += imgUrl.ToString() + ",";
                        __rmiLogText += thumbnail_id.ToString() + ",";
                        __rmiLogText += enchant_lv.ToString() + ",";
                        NotifyCallFromStub(Common.SendPartyChatNotify, RmiName_SendPartyChatNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SendPartyChatNotify;
                       __before_summary.rmiName = RmiName_SendPartyChatNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives the six values as separate arguments. The strings reach
                    // it exactly as they were decoded, with no trimming or checks in this stub.
                    bool __ret = SendPartyChatNotify(remote,__rmiContext, sender_obejct_id, player_sort_index, message, imgUrl, thumbnail_id, enchant_lv);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SendPartyChatNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SendPartyChatNotify;
                        __after_summary.rmiName = RmiName_SendPartyChatNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    // Returns true once the handler, the optional warning and the optional
                    // after-summary have finished.
                    return true;
                }
                
            // Payload is a single PktRoomUserInfo structure decoded by grmar.Read. How its fields
            // are laid out on the wire is decided by grmar, not by this stub.
            case Common.SendNewPlayerInfoInRoom:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    PktRoomUserInfo new_player_info;
                    grmar.Read(__msg,out new_player_info);
                    core.PostCheckReadMessage(__msg,RmiName_SendNewPlayerInfoInRoom);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The log shows whatever PktRoomUserInfo.ToString returns, followed by a
                        // comma.
                        __rmiLogText += new_player_info.ToString() + ",";
                        NotifyCallFromStub(Common.SendNewPlayerInfoInRoom, RmiName_SendNewPlayerInfoInRoom,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SendNewPlayerInfoInRoom;
                       __before_summary.rmiName = RmiName_SendNewPlayerInfoInRoom;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The decoded structure is passed directly to the handler with no further
                    // processing in this stub.
                    bool __ret = SendNewPlayerInfoInRoom(remote,__rmiContext, new_player_info);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SendNewPlayerInfoInRoom);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SendNewPlayerInfoInRoom;
                        __after_summary.rmiName = RmiName_SendNewPlayerInfoInRoom;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a PktRoomInfo followed by a list of PktRoomUserInfo, both decoded by
            // grmar.Read. The room info must come first, because the list read starts where it
            // ends.
            case Common.SendRoomInfo:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    PktRoomInfo room_info;
                    // The first read fills room_info, and the same line declares room_user_list
                    // for the next read.
                    grmar.Read(__msg,out room_info);System.Collections.Generic.List<PktRoomUserInfo> room_user_list;
                    grmar.Read(__msg,out room_user_list);
                    core.PostCheckReadMessage(__msg,RmiName_SendRoomInfo);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += room_info.ToString() + ",";
                        // The list is turned into log text by List.ToString, followed by a comma,
                        // the same way as the other values.
                        __rmiLogText += room_user_list.ToString() + ",";
                        NotifyCallFromStub(Common.SendRoomInfo, RmiName_SendRoomInfo,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SendRoomInfo;
                       __before_summary.rmiName = RmiName_SendRoomInfo;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler gets the room info and the user list read from this one message.
                    bool __ret = SendRoomInfo(remote,__rmiContext, room_info, room_user_list);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SendRoomInfo);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SendRoomInfo;
                        __after_summary.rmiName = RmiName_SendRoomInfo;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Same wire layout as SendRoomInfo: a PktRoomInfo followed by a list of
            // PktRoomUserInfo. Only the ID and the handler field differ.
            case Common.GetRoomInfoNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    PktRoomInfo room_info;
                    // As in SendRoomInfo, room_info is read first and room_user_list is declared
                    // on the same line for the next read.
                    grmar.Read(__msg,out room_info);System.Collections.Generic.List<PktRoomUserInfo> room_user_list;
                    grmar.Read(__msg,out room_user_list);
                    core.PostCheckReadMessage(__msg,RmiName_GetRoomInfoNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += room_info.ToString() + ",";
                        __rmiLogText += room_user_list.ToString() + ",";
                        NotifyCallFromStub(Common.GetRoomInfoNotify, RmiName_GetRoomInfoNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GetRoomInfoNotify;
                       __before_summary.rmiName = RmiName_GetRoomInfoNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // This call goes to GetRoomInfoNotify, not SendRoomInfo, even though the
                    // arguments have the same types.
                    bool __ret = GetRoomInfoNotify(remote,__rmiContext, room_info, room_user_list);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GetRoomInfoNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GetRoomInfoNotify;
                        __after_summary.rmiName = RmiName_GetRoomInfoNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload follows the ID. The case builds the context and goes straight to
            // core.PostCheckReadMessage with nothing read.
            case Common.LockRoomNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_LockRoomNotify);
                    if(enableNotifyCallFromStub)
                    {
                        // No values are appended, so NotifyCallFromStub receives the log text
                        // exactly as initialised.
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.LockRoomNotify, RmiName_LockRoomNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.LockRoomNotify;
                       __before_summary.rmiName = RmiName_LockRoomNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives only the remote host and the context.
                    bool __ret = LockRoomNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_LockRoomNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.LockRoomNotify;
                        __after_summary.rmiName = RmiName_LockRoomNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID, exactly like LockRoomNotify, but with its own ID, name and
            // handler field.
            case Common.UnlockRoomNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_UnlockRoomNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.UnlockRoomNotify, RmiName_UnlockRoomNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.UnlockRoomNotify;
                       __before_summary.rmiName = RmiName_UnlockRoomNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs UnlockRoomNotify with just the remote and the context.
                    bool __ret = UnlockRoomNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_UnlockRoomNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.UnlockRoomNotify;
                        __after_summary.rmiName = RmiName_UnlockRoomNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID. The case runs the same steps as the other empty calls with
            // this call's name and ID.
            case Common.CancelSearchForRoomNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_CancelSearchForRoomNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.CancelSearchForRoomNotify, RmiName_CancelSearchForRoomNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.CancelSearchForRoomNotify;
                       __before_summary.rmiName = RmiName_CancelSearchForRoomNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs the cancel-search handler with just the remote and the context.
                    bool __ret = CancelSearchForRoomNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_CancelSearchForRoomNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.CancelSearchForRoomNotify;
                        __after_summary.rmiName = RmiName_CancelSearchForRoomNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is three values in order: a ulong exit object ID, a ushort sort index and a
            // ulong for the host that results from the change. All three are read with
            // Marshaler.Read.
            case Common.ExitRoomNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong exit_object_id;
                    // The reads and the declaration of the next variable share each line. The
                    // order exit ID, then sort index, then changed host ID must match
                    // ExitRoomNotifyDelegate.
                    Marshaler.Read(__msg,out exit_object_id);ushort exit_player_sort_index;
                    Marshaler.Read(__msg,out exit_player_sort_index);ulong changed_host_object_id;
                    Marshaler.Read(__msg,out changed_host_object_id);
                    core.PostCheckReadMessage(__msg,RmiName_ExitRoomNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += exit_object_id.ToString() + ",";
                        __rmiLogText += exit_player_sort_index.ToString() + ",";
                        // For exit ID 7, index 2 and changed host 9, the log text is "7,2,9,".
                        __rmiLogText += changed_host_object_id.ToString() + ",";
                        NotifyCallFromStub(Common.ExitRoomNotify, RmiName_ExitRoomNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.ExitRoomNotify;
                       __before_summary.rmiName = RmiName_ExitRoomNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The three values reach the handler in the order they were read.
                    bool __ret = ExitRoomNotify(remote,__rmiContext, exit_object_id, exit_player_sort_index, changed_host_object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_ExitRoomNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.ExitRoomNotify;
                        __after_summary.rmiName = RmiName_ExitRoomNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a single ulong kick object ID. The call name is spelled Nofity
            // throughout: constant, field, delegate type and Common label.
            case Common.KickRoomMemberNofity:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong kick_object_id;
                    Marshaler.Read(__msg,out kick_object_id);
                    core.PostCheckReadMessage(__msg,RmiName_KickRoomMemberNofity);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // For kick ID 15 the log text is "15,".
                        __rmiLogText += kick_object_id.ToString() + ",";
                        NotifyCallFromStub(Common.KickRoomMemberNofity, RmiName_KickRoomMemberNofity,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.KickRoomMemberNofity;
                       __before_summary.rmiName = RmiName_KickRoomMemberNofity;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Only the kicked object's ID is passed on, after the remote and the context.
                    bool __ret = KickRoomMemberNofity(remote,__rmiContext, kick_object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_KickRoomMemberNofity);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.KickRoomMemberNofity;
                        __after_summary.rmiName = RmiName_KickRoomMemberNofity;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a ulong object ID, a ushort sort index and a bool ready flag, read in
            // that order with Marshaler.Read.
            case Common.ReadyToPlayerNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    Marshaler.Read(__msg,out object_id);ushort player_sort_index;
                    // is_ready is declared here and read on the next line. It is the last value,
                    // so the case has consumed the whole payload before the post-read check.
                    Marshaler.Read(__msg,out player_sort_index);bool is_ready;
                    Marshaler.Read(__msg,out is_ready);
                    core.PostCheckReadMessage(__msg,RmiName_ReadyToPlayerNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += object_id.ToString() + ",";
                        __rmiLogText += player_sort_index.ToString() + ",";
                        // bool.ToString gives "True" or "False". With object 7, index 0 and a
                        // ready flag set, the text is "7,0,True,".
                        __rmiLogText += is_ready.ToString() + ",";
                        NotifyCallFromStub(Common.ReadyToPlayerNotify, RmiName_ReadyToPlayerNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.ReadyToPlayerNotify;
                       __before_summary.rmiName = RmiName_ReadyToPlayerNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The ready flag reaches the handler exactly as decoded; this stub does not
                    // compare it with any earlier state.
                    bool __ret = ReadyToPlayerNotify(remote,__rmiContext, object_id, player_sort_index, is_ready);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_ReadyToPlayerNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.ReadyToPlayerNotify;
                        __after_summary.rmiName = RmiName_ReadyToPlayerNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one ulong naming the new host's object ID.
            case Common.ChangeHostInRoomNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong new_host_object_id;
                    Marshaler.Read(__msg,out new_host_object_id);
                    core.PostCheckReadMessage(__msg,RmiName_ChangeHostInRoomNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // For new host ID 3 the log text is "3,".
                        __rmiLogText += new_host_object_id.ToString() + ",";
                        NotifyCallFromStub(Common.ChangeHostInRoomNotify, RmiName_ChangeHostInRoomNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.ChangeHostInRoomNotify;
                       __before_summary.rmiName = RmiName_ChangeHostInRoomNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Only the new host's object ID is passed after the remote and the context.
                    bool __ret = ChangeHostInRoomNotify(remote,__rmiContext, new_host_object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_ChangeHostInRoomNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.ChangeHostInRoomNotify;
                        __after_summary.rmiName = RmiName_ChangeHostInRoomNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload follows the ID, so the next step is the post-read check.
            case Common.ExpireHostAuthority:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_ExpireHostAuthority);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.ExpireHostAuthority, RmiName_ExpireHostAuthority,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.ExpireHostAuthority;
                       __before_summary.rmiName = RmiName_ExpireHostAuthority;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs ExpireHostAuthority with just the remote and the context.
                    bool __ret = ExpireHostAuthority(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_ExpireHostAuthority);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.ExpireHostAuthority;
                        __after_summary.rmiName = RmiName_ExpireHostAuthority;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one list of short values named ai_random_table, decoded by grmar.Read.
            case Common.SyncStageInfo:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    System.Collections.Generic.List<short> ai_random_table;
                    // The list arrives as one grmar read, so its length and elements come from how
                    // grmar encodes lists, not from any count read here.
                    grmar.Read(__msg,out ai_random_table);
                    core.PostCheckReadMessage(__msg,RmiName_SyncStageInfo);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += ai_random_table.ToString() + ",";
                        NotifyCallFromStub(Common.SyncStageInfo, RmiName_SyncStageInfo,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SyncStageInfo;
                       __before_summary.rmiName = RmiName_SyncStageInfo;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives the list object that grmar.Read produced.
                    bool __ret = SyncStageInfo(remote,__rmiContext, ai_random_table);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SyncStageInfo);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SyncStageInfo;
                        __after_summary.rmiName = RmiName_SyncStageInfo;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one List of ulong holding the members that completed loading, decoded by
            // grmar.Read.
            case Common.LoadingCompleteNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    System.Collections.Generic.List<ulong> loading_complete_members;
                    grmar.Read(__msg,out loading_complete_members);
                    core.PostCheckReadMessage(__msg,RmiName_LoadingCompleteNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += loading_complete_members.ToString() + ",";
                        NotifyCallFromStub(Common.LoadingCompleteNotify, RmiName_LoadingCompleteNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.LoadingCompleteNotify;
                       __before_summary.rmiName = RmiName_LoadingCompleteNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The list is passed to the handler as it was decoded; this stub does not
                    // check it for duplicates or empty input.
                    bool __ret = LoadingCompleteNotify(remote,__rmiContext, loading_complete_members);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_LoadingCompleteNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.LoadingCompleteNotify;
                        __after_summary.rmiName = RmiName_LoadingCompleteNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID, handled the same way as the other empty calls.
            case Common.GamePlayNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_GamePlayNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.GamePlayNotify, RmiName_GamePlayNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GamePlayNotify;
                       __before_summary.rmiName = RmiName_GamePlayNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs GamePlayNotify with just the remote and the context.
                    bool __ret = GamePlayNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GamePlayNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GamePlayNotify;
                        __after_summary.rmiName = RmiName_GamePlayNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is two ulongs: the leaving object's ID, then the changed host's object ID.
            case Common.GameLeaveNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    // object_id is read first and changed_host_object_id second, matching
                    // GameLeaveNotifyDelegate's order.
                    Marshaler.Read(__msg,out object_id);ulong changed_host_object_id;
                    Marshaler.Read(__msg,out changed_host_object_id);
                    core.PostCheckReadMessage(__msg,RmiName_GameLeaveNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += object_id.ToString() + ",";
                        // For object 11 and changed host 4, the log text is "11,4,".
                        __rmiLogText += changed_host_object_id.ToString() + ",";
                        NotifyCallFromStub(Common.GameLeaveNotify, RmiName_GameLeaveNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GameLeaveNotify;
                       __before_summary.rmiName = RmiName_GameLeaveNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Both IDs go to the handler in the order they were read.
                    bool __ret = GameLeaveNotify(remote,__rmiContext, object_id, changed_host_object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GameLeaveNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GameLeaveNotify;
                        __after_summary.rmiName = RmiName_GameLeaveNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a single ulong object ID. DeadPlayerNotify, FakeDieNotify and
            // DeadMonsterNotify all share this layout, so only the RmiID tells them apart.
            case Common.DeadPlayerNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    Marshaler.Read(__msg,out object_id);
                    core.PostCheckReadMessage(__msg,RmiName_DeadPlayerNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // For object 21 the log text is "21,".
                        __rmiLogText += object_id.ToString() + ",";
                        NotifyCallFromStub(Common.DeadPlayerNotify, RmiName_DeadPlayerNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.DeadPlayerNotify;
                       __before_summary.rmiName = RmiName_DeadPlayerNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The decoded ID goes to DeadPlayerNotify, after the remote and the context.
                    bool __ret = DeadPlayerNotify(remote,__rmiContext, object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_DeadPlayerNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.DeadPlayerNotify;
                        __after_summary.rmiName = RmiName_DeadPlayerNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a single ulong object ID, the same layout as DeadPlayerNotify under a
            // different ID.
            case Common.FakeDieNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    Marshaler.Read(__msg,out object_id);
                    core.PostCheckReadMessage(__msg,RmiName_FakeDieNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // For object 21 this gives "21,", the same as DeadPlayerNotify would; only
                        // the call name passed beside it differs.
                        __rmiLogText += object_id.ToString() + ",";
                        NotifyCallFromStub(Common.FakeDieNotify, RmiName_FakeDieNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.FakeDieNotify;
                       __before_summary.rmiName = RmiName_FakeDieNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs FakeDieNotify with the decoded ID.
                    bool __ret = FakeDieNotify(remote,__rmiContext, object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_FakeDieNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.FakeDieNotify;
                        __after_summary.rmiName = RmiName_FakeDieNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a single ulong object ID, the same layout as the two cases before it.
            case Common.DeadMonsterNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    Marshaler.Read(__msg,out object_id);
                    core.PostCheckReadMessage(__msg,RmiName_DeadMonsterNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The ID is logged followed by a comma.
                        __rmiLogText += object_id.ToString() + ",";
                        NotifyCallFromStub(Common.DeadMonsterNotify, RmiName_DeadMonsterNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.DeadMonsterNotify;
                       __before_summary.rmiName = RmiName_DeadMonsterNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs DeadMonsterNotify with the decoded ID.
                    bool __ret = DeadMonsterNotify(remote,__rmiContext, object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_DeadMonsterNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.DeadMonsterNotify;
                        __after_summary.rmiName = RmiName_DeadMonsterNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID.
            case Common.GameOverNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_GameOverNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.GameOverNotify, RmiName_GameOverNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GameOverNotify;
                       __before_summary.rmiName = RmiName_GameOverNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs GameOverNotify with just the remote and the context.
                    bool __ret = GameOverNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GameOverNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GameOverNotify;
                        __after_summary.rmiName = RmiName_GameOverNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID, the same steps as GameOverNotify under its own ID and name.
            case Common.GameClearNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_GameClearNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.GameClearNotify, RmiName_GameClearNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GameClearNotify;
                       __before_summary.rmiName = RmiName_GameClearNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs GameClearNotify with just the remote and the context.
                    bool __ret = GameClearNotify(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GameClearNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GameClearNotify;
                        __after_summary.rmiName = RmiName_GameClearNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one ulong naming the revived object.
            case Common.RevivePlayerNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong revive_object_id;
                    Marshaler.Read(__msg,out revive_object_id);
                    core.PostCheckReadMessage(__msg,RmiName_RevivePlayerNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // For revive ID 8 the log text is "8,".
                        __rmiLogText += revive_object_id.ToString() + ",";
                        NotifyCallFromStub(Common.RevivePlayerNotify, RmiName_RevivePlayerNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.RevivePlayerNotify;
                       __before_summary.rmiName = RmiName_RevivePlayerNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Only the revived object's ID is passed after the remote and the context.
                    bool __ret = RevivePlayerNotify(remote,__rmiContext, revive_object_id);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_RevivePlayerNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.RevivePlayerNotify;
                        __after_summary.rmiName = RmiName_RevivePlayerNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one List of ulong named monsters, decoded by grmar.Read.
            case Common.CreateMonsterNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    System.Collections.Generic.List<ulong> monsters;
                    grmar.Read(__msg,out monsters);
                    core.PostCheckReadMessage(__msg,RmiName_CreateMonsterNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The list goes into the log through List.ToString, followed by a comma.
                        __rmiLogText += monsters.ToString() + ",";
                        NotifyCallFromStub(Common.CreateMonsterNotify, RmiName_CreateMonsterNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.CreateMonsterNotify;
                       __before_summary.rmiName = RmiName_CreateMonsterNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives the decoded list object itself.
                    bool __ret = CreateMonsterNotify(remote,__rmiContext, monsters);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_CreateMonsterNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.CreateMonsterNotify;
                        __after_summary.rmiName = RmiName_CreateMonsterNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID.
            case Common.AppointSuperPeer:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_AppointSuperPeer);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.AppointSuperPeer, RmiName_AppointSuperPeer,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.AppointSuperPeer;
                       __before_summary.rmiName = RmiName_AppointSuperPeer;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs AppointSuperPeer with just the remote and the context.
                    bool __ret = AppointSuperPeer(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_AppointSuperPeer);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.AppointSuperPeer;
                        __after_summary.rmiName = RmiName_AppointSuperPeer;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // No payload after the ID, the same steps as AppointSuperPeer under its own ID.
            case Common.DismissSuperPeer:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    core.PostCheckReadMessage(__msg,RmiName_DismissSuperPeer);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        NotifyCallFromStub(Common.DismissSuperPeer, RmiName_DismissSuperPeer,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.DismissSuperPeer;
                       __before_summary.rmiName = RmiName_DismissSuperPeer;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs DismissSuperPeer with just the remote and the context.
                    bool __ret = DismissSuperPeer(remote,__rmiContext);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_DismissSuperPeer);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.DismissSuperPeer;
                        __after_summary.rmiName = RmiName_DismissSuperPeer;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one eErrorCode, read with grmar.Read as in SendFail and LoginResult.
            case Common.CreateRoomResult:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    eErrorCode error_code;
                    grmar.Read(__msg,out error_code);
                    core.PostCheckReadMessage(__msg,RmiName_CreateRoomResult);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The enum's ToString result followed by a comma forms the whole log text.
                        __rmiLogText += error_code.ToString() + ",";
                        NotifyCallFromStub(Common.CreateRoomResult, RmiName_CreateRoomResult,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.CreateRoomResult;
                       __before_summary.rmiName = RmiName_CreateRoomResult;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The error code is passed on as decoded; this stub does not branch on its
                    // value.
                    bool __ret = CreateRoomResult(remote,__rmiContext, error_code);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_CreateRoomResult);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.CreateRoomResult;
                        __after_summary.rmiName = RmiName_CreateRoomResult;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one eErrorCode, the same layout as CreateRoomResult under a different ID.
            case Common.QuickJoinRoomResult:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    eErrorCode error_code;
                    grmar.Read(__msg,out error_code);
                    core.PostCheckReadMessage(__msg,RmiName_QuickJoinRoomResult);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += error_code.ToString() + ",";
                        NotifyCallFromStub(Common.QuickJoinRoomResult, RmiName_QuickJoinRoomResult,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.QuickJoinRoomResult;
                       __before_summary.rmiName = RmiName_QuickJoinRoomResult;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs QuickJoinRoomResult with the decoded error code.
                    bool __ret = QuickJoinRoomResult(remote,__rmiContext, error_code);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_QuickJoinRoomResult);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.QuickJoinRoomResult;
                        __after_summary.rmiName = RmiName_QuickJoinRoomResult;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a ulong object ID followed by an Int32 hp, both read with Marshaler.Read.
            case Common.TransformNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    // object_id is read here and hp is declared on the same line, so hp is read
                    // second, as TransformNotifyDelegate expects.
                    Marshaler.Read(__msg,out object_id);Int32 hp;
                    Marshaler.Read(__msg,out hp);
                    core.PostCheckReadMessage(__msg,RmiName_TransformNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += object_id.ToString() + ",";
                        // For object 6 and hp 350, the log text is "6,350,".
                        __rmiLogText += hp.ToString() + ",";
                        NotifyCallFromStub(Common.TransformNotify, RmiName_TransformNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.TransformNotify;
                       __before_summary.rmiName = RmiName_TransformNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Both values go to the handler in the order they were read.
                    bool __ret = TransformNotify(remote,__rmiContext, object_id, hp);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_TransformNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.TransformNotify;
                        __after_summary.rmiName = RmiName_TransformNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Same layout as TransformNotify, a ulong object ID then an Int32 hp, under its own
            // ID.
            case Common.RestoreTransformNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    // object_id is read first and hp second, matching
                    // RestoreTransformNotifyDelegate.
                    Marshaler.Read(__msg,out object_id);Int32 hp;
                    Marshaler.Read(__msg,out hp);
                    core.PostCheckReadMessage(__msg,RmiName_RestoreTransformNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += object_id.ToString() + ",";
                        __rmiLogText += hp.ToString() + ",";
                        NotifyCallFromStub(Common.RestoreTransformNotify, RmiName_RestoreTransformNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.RestoreTransformNotify;
                       __before_summary.rmiName = RmiName_RestoreTransformNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs RestoreTransformNotify with the object ID and hp.
                    bool __ret = RestoreTransformNotify(remote,__rmiContext, object_id, hp);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_RestoreTransformNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.RestoreTransformNotify;
                        __after_summary.rmiName = RmiName_RestoreTransformNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is thirteen values, all read with Marshaler.Read. A mismatch in any one type
            // here, such as reading the long second_target_csn as an int, would misalign every
            // value after it.
            case Common.AddPassiveBuffNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong caster_object_id;
                    // Each of the next lines reads one value and declares the next variable. The
                    // sequence ulong, bool, ulong, bool, long, short, bool, bool, Int32, Int32,
                    // Int32, bool, Int32 must stay in step with the delegate.
                    Marshaler.Read(__msg,out caster_object_id);bool is_caster_transform;
                    Marshaler.Read(__msg,out is_caster_transform);ulong target_object_id;
                    Marshaler.Read(__msg,out target_object_id);bool is_target_transform;
                    Marshaler.Read(__msg,out is_target_transform);long second_target_csn;
                    Marshaler.Read(__msg,out second_target_csn);short passive_index;
                    Marshaler.Read(__msg,out passive_index);bool is_buff1st;
                    Marshaler.Read(__msg,out is_buff1st);bool is_buff2nd;
                    Marshaler.Read(__msg,out is_buff2nd);Int32 reserve01;
                    Marshaler.Read(__msg,out reserve01);Int32 reserve02;
                    Marshaler.Read(__msg,out reserve02);Int32 reserve03;
                    Marshaler.Read(__msg,out reserve03);bool is_buff_sub;
                    Marshaler.Read(__msg,out is_buff_sub);Int32 sub_buff_index;
                    // sub_buff_index is the thirteenth and last read, so the whole payload has
                    // been consumed before the post-read check on the next line.
                    Marshaler.Read(__msg,out sub_buff_index);
                    core.PostCheckReadMessage(__msg,RmiName_AddPassiveBuffNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The log text lists all thirteen values in read order, each followed by a
                        // comma. Bools appear as "True" or "False", so a caster 1, false, target
                        // 2, true, csn 0 message begins "1,False,2,True,0,".
                        __rmiLogText += caster_object_id.ToString() + ",";
                        __rmiLogText += is_caster_transform.ToString() + ",";
                        __rmiLogText += target_object_id.ToString() + ",";
                        __rmiLogText += is_target_transform.ToString() + ",";
                        __rmiLogText += second_target_csn.ToString() + ",";
                        __rmiLogText += passive_index.ToString() + ",";
                        __rmiLogText += is_buff1st.ToString() + ",";
                        __rmiLogText += is_buff2nd.ToString() + ",";
                        __rmiLogText += reserve01.ToString() + ",";
                        __rmiLogText += reserve02.ToString() + ",";
                        __rmiLogText += reserve03.ToString() + ",";
                        __rmiLogText += is_buff_sub.ToString() + ",";
                        __rmiLogText += sub_buff_index.ToString() + ",";
                        NotifyCallFromStub(Common.AddPassiveBuffNotify, RmiName_AddPassiveBuffNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.AddPassiveBuffNotify;
                       __before_summary.rmiName = RmiName_AddPassiveBuffNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The thirteen values are passed positionally in the same order they were
                    // read. Keeping read order, delegate order and argument order the same is what
                    // keeps each value in its right parameter.
                    bool __ret = AddPassiveBuffNotify(remote,__rmiContext, caster_object_id, is_caster_transform, target_object_id, is_target_transform, second_target_csn, passive_index, is_buff1st, is_buff2nd, reserve01, reserve02, reserve03, is_buff_sub, sub_buff_index);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_AddPassiveBuffNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.AddPassiveBuffNotify;
                        __after_summary.rmiName = RmiName_AddPassiveBuffNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    // Returns true after the after-summary, as for every other matched ID.
                    return true;
                }
                
            // Payload is a ulong object ID, a short skill index and a Vector3 position. The first
            // two are read with Marshaler.Read and the position with grmar.Read.
            case Common.UseMonsterSkillNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    ulong object_id;
                    Marshaler.Read(__msg,out object_id);short skill_index;
                    // skill_index is read here and position is declared on the same line. The
                    // Vector3 is the last value, so it goes to grmar.Read after both built-in
                    // reads have moved the offset past them.
                    Marshaler.Read(__msg,out skill_index);Vector3 position;
                    grmar.Read(__msg,out position);
                    core.PostCheckReadMessage(__msg,RmiName_UseMonsterSkillNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += object_id.ToString() + ",";
                        __rmiLogText += skill_index.ToString() + ",";
                        // The position enters the log through Vector3's own ToString, followed by
                        // a comma.
                        __rmiLogText += position.ToString() + ",";
                        NotifyCallFromStub(Common.UseMonsterSkillNotify, RmiName_UseMonsterSkillNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.UseMonsterSkillNotify;
                       __before_summary.rmiName = RmiName_UseMonsterSkillNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The object ID, skill index and position reach the handler in read order.
                    bool __ret = UseMonsterSkillNotify(remote,__rmiContext, object_id, skill_index, position);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_UseMonsterSkillNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.UseMonsterSkillNotify;
                        __after_summary.rmiName = RmiName_UseMonsterSkillNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is a PktAIPhaseInfo decoded by grmar.Read, followed by an Int32 sync_hp
            // decoded by Marshaler.Read.
            case Common.SyncAINotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    PktAIPhaseInfo ai_phase_info;
                    // The structure read comes first and sync_hp is declared on the same line.
                    // Reading the Int32 before the structure would take bytes from the wrong
                    // place.
                    grmar.Read(__msg,out ai_phase_info);Int32 sync_hp;
                    Marshaler.Read(__msg,out sync_hp);
                    core.PostCheckReadMessage(__msg,RmiName_SyncAINotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        __rmiLogText += ai_phase_info.ToString() + ",";
                        // For a sync_hp of 120, the text ends with "120,", after the structure's
                        // ToString result and its comma.
                        __rmiLogText += sync_hp.ToString() + ",";
                        NotifyCallFromStub(Common.SyncAINotify, RmiName_SyncAINotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SyncAINotify;
                       __before_summary.rmiName = RmiName_SyncAINotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // Runs SyncAINotify with the phase structure and the hp value.
                    bool __ret = SyncAINotify(remote,__rmiContext, ai_phase_info, sync_hp);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SyncAINotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SyncAINotify;
                        __after_summary.rmiName = RmiName_SyncAINotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one List of PktAITargetInfo, decoded in a single grmar.Read.
            case Common.SyncAITargetOnNotify:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    System.Collections.Generic.List<PktAITargetInfo> target_info_list;
                    grmar.Read(__msg,out target_info_list);
                    core.PostCheckReadMessage(__msg,RmiName_SyncAITargetOnNotify);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The list is logged through its ToString and a comma, like the other list
                        // parameters.
                        __rmiLogText += target_info_list.ToString() + ",";
                        NotifyCallFromStub(Common.SyncAITargetOnNotify, RmiName_SyncAITargetOnNotify,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.SyncAITargetOnNotify;
                       __before_summary.rmiName = RmiName_SyncAITargetOnNotify;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The handler receives the decoded list object itself.
                    bool __ret = SyncAITargetOnNotify(remote,__rmiContext, target_info_list);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_SyncAITargetOnNotify);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.SyncAITargetOnNotify;
                        __after_summary.rmiName = RmiName_SyncAITargetOnNotify;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            // Payload is one List of Int32 named rooms, decoded by grmar.Read. This is the last
            // call the switch recognises.
            case Common.GetRoomListResult:
                {
                    RmiContext __rmiContext = new RmiContext();
                    __rmiContext.sentFrom = pa.RemoteHostID;             // who sends the rmi call?
                    __rmiContext.relayed = pa.IsRelayed;                 // Did the sender perform ForwardReceive()?
                    __rmiContext.hostTag = hostTag;                      // HostTag of the sender or
                    __rmiContext.encryptMode = pa.EncryptMode;           // Was this message encrypted?
                    __rmiContext.compressMode = pa.CompressMode;         // Was this message compressed?
                    System.Collections.Generic.List<Int32> rooms;
                    grmar.Read(__msg,out rooms);
                    core.PostCheckReadMessage(__msg,RmiName_GetRoomListResult);
                    if(enableNotifyCallFromStub)
                    {
                        string __rmiLogText=string.Empty;
                        // The list goes into the log through List.ToString, followed by a comma.
                        __rmiLogText += rooms.ToString() + ",";
                        NotifyCallFromStub(Common.GetRoomListResult, RmiName_GetRoomListResult,__rmiLogText);
                    }
                    if(enableStubProfiling)
                    {
                       BeforeRmiSummary __before_summary = new BeforeRmiSummary();
                       __before_summary.rmiID = Common.GetRoomListResult;
                       __before_summary.rmiName = RmiName_GetRoomListResult;
                       __before_summary.hostID = remote;
                       __before_summary.hostTag = hostTag;
                       BeforeRmiInvocation.Invoke(__before_summary);
                    }
                    long __stopWatch_StartTimeMs = PreciseCurrentTime.GetTimeMs();

                    // The room list goes to the handler as decoded; an empty list is passed on as
                    // it is.
                    bool __ret = GetRoomListResult(remote,__rmiContext, rooms);
                    if( __ret == false ) // If user's function returned false
                    {
                        core.ShowNotImplementedRmiWarning(RmiName_GetRoomListResult);
                    }

                    if(enableStubProfiling)
                    {
                        AfterRmiSummary __after_summary = new AfterRmiSummary();
                        __after_summary.rmiID = Common.GetRoomListResult;
                        __after_summary.rmiName = RmiName_GetRoomListResult;
                        __after_summary.hostID = remote;
                        __after_summary.hostTag = hostTag;
                        __after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch_StartTimeMs;
                        AfterRmiInvocation.Invoke(__after_summary);
                    }
                    return true;
                }
                
            }
            // Only an RmiID that matched no case gets here. The offset is restored to its value on
            // entry, before the ID was read, so the message is returned to the caller unread.
            __msg.ReadOffset = readOffsetOrg;
            // False reports that this stub did not handle the message. Neither the profiling hooks
            // nor any handler ran for it.
            return false;
        }
    }
}
