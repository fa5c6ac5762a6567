using System;
using Nettention.Proud;
using PVPServerC2S;

namespace PVPServerC2S
{
  // C2S stub class for PVPServerC2S
  internal class  Stub : RmiStub
  {
    /// <summary>
    /// Each name below labels its call in the read check, the not-implemented warning, the call log
    /// and both profiling summaries.
    /// </summary>
    private const string RmiName_LoginByHash = "";
    private const string RmiName_JoinChannel = "";
    private const string RmiName_JoinGuildChannel = "";
    private const string RmiName_SendChat = "";
    private const string RmiName_SendGuildChat = "";
    private const string RmiName_RequestGuildMemberStatus = "";
    private const string RmiName_RequestGuildOnlineMemberList = "";
    private const string RmiName_RequestNotifyGuildBuff = "";
    private const string RmiName_RequestNotifyCaptureFriendshipAccept = "";
    private const string RmiName_RequestNotifyCaptureRankBattleApply= "";
    private const string RmiName_First = "";

  /// <summary>
  /// Delegate for Rmi LoginByHash.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="hash"></param>
  /// <param name="gid"></param>
  /// <param name="usn"></param>
  /// <param name="nick"></param>
  /// <param name="time_stamp"></param>
  public delegate bool LoginByHashDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string hash, int gid, string usn, string nick, string time_stamp);
  /// <summary>
  /// Delegate for Rmi JoinChannel.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="channel_idx"></param>
  public delegate bool JoinChannelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel_idx);
  /// <summary>
  /// Delegate for Rmi JoinGuildChannel.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  public delegate bool JoinGuildChannelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
  /// <summary>
  /// Delegate for Rmi SendChat.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="msg_type"></param>
  /// <param name="chat_msg"></param>
  /// <param name="image_url"></param>
  /// <param name="thumbnail_id"></param>
  /// <param name="enchant_lv"></param>
  public delegate bool SendChatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg_type, string chat_msg, string image_url, int thumbnail_id, int enchant_lv);
  /// <summary>
  /// Delegate for Rmi SendGuildChat.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="msg_type"></param>
  /// <param name="chat_msg"></param>
  /// <param name="image_url"></param>
  /// <param name="thumbnail_id"></param>
  /// <param name="enchant_lv"></param>
  public delegate bool SendGuildChatDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg_type, string chat_msg, string image_url, int thumbnail_id, int enchant_lv);
  /// <summary>
  /// Delegate for Rmi RequestGuildMemberStatus.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="usn"></param>
  /// <param name="grade"></param>
  /// <param name="flag"></param>
  public delegate bool RequestGuildMemberStatusDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long usn, int grade, int flag);
  /// <summary>
  /// Delegate for Rmi RequestGuildOnlineMemberList.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  public delegate bool RequestGuildOnlineMemberListDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
  /// <summary>
  /// Delegate for Rmi RequestNotifyGuildBuff.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="buff_type"></param>
  /// <param name="start_timestamp"></param>
  /// <param name="end_timestamp"></param>
  public delegate bool RequestNotifyGuildBuffDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int buff_type, long start_timestamp, long end_timestamp);
  /// <summary>
  /// Delegate for Rmi RequestNotifyCaptureFriendshipAccept.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  /// <param name="gid_one"></param>
  /// <param name="gid_two"></param>
  public delegate bool RequestNotifyCaptureFriendshipAcceptDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int gid_one, int gid_two);
  /// <summary>
  /// Delegate for Rmi RequestNotifyCaptureRankBattleApply.For internal use only.
  /// </summary>
  /// <param name="remote"> The sender of the message.</param>
  /// <param name="rmiContext"> The context information about RMI</param>
  public delegate bool RequestNotifyCaptureRankBattleApplyDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
  
	/// <summary>
    /// A function that is called after invocation of a RMI that is called from stub to proxy.
    /// </summary>
	public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) {};
	/// <summary>
    /// A function that is called before invocation of a RMI that is called from stub to proxy.
    /// </summary>
	public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) {};

    /// <summary>
    /// delegate for received RMI LoginByHash. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public LoginByHashDelegate LoginByHash = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string hash, int gid, string usn, string nick, string time_stamp) { return false; };
    /// <summary>
    /// delegate for received RMI JoinChannel. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public JoinChannelDelegate JoinChannel = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int channel_idx) { return false; };
    /// <summary>
    /// delegate for received RMI JoinGuildChannel. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public JoinGuildChannelDelegate JoinGuildChannel = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; };
    /// <summary>
    /// delegate for received RMI SendChat. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public SendChatDelegate SendChat = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg_type, string chat_msg, string image_url, int thumbnail_id, int enchant_lv) { return false; };
    /// <summary>
    /// delegate for received RMI SendGuildChat. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public SendGuildChatDelegate SendGuildChat = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg_type, string chat_msg, string image_url, int thumbnail_id, int enchant_lv) { return false; };
    /// <summary>
    /// delegate for received RMI RequestGuildMemberStatus. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public RequestGuildMemberStatusDelegate RequestGuildMemberStatus = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long usn, int grade, int flag) { return false; };
    /// <summary>
    /// delegate for received RMI RequestGuildOnlineMemberList. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public RequestGuildOnlineMemberListDelegate RequestGuildOnlineMemberList = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; };
    /// <summary>
    /// delegate for received RMI RequestNotifyGuildBuff. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public RequestNotifyGuildBuffDelegate RequestNotifyGuildBuff = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int buff_type, long start_timestamp, long end_timestamp) { return false; };
    /// <summary>
    /// delegate for received RMI RequestNotifyCaptureFriendshipAccept. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public RequestNotifyCaptureFriendshipAcceptDelegate RequestNotifyCaptureFriendshipAccept = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int gid_one, int gid_two) { return false; };
    /// <summary>
    /// delegate for received RMI RequestNotifyCaptureRankBattleApply. used only in internal (This function is called from stub to proxy.).
    /// </summary>
	public RequestNotifyCaptureRankBattleApplyDelegate RequestNotifyCaptureRankBattleApply = delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; };


  //process receive message and then call user-defined function.
   public override bool ProcessReceivedMessage(ReceivedMessage pa , object hostTag)
   {
   	
		Nettention.Proud.HostID remote = pa.RemoteHostID;
		// A missing sender only raises a warning; the message is still decoded and dispatched with
		// remote set to HostID_None.
		if( remote == HostID.HostID_None )
        {
     		ShowUnknownHostIDWarning(remote);
        }
        // Every Read below advances this message's ReadOffset, which is why the starting offset is
        // saved before anything is read.
        Message message = pa.ReadOnlyMessage;
        // Both failure paths rewind to this offset, so a message this stub does not handle is left
        // with nothing read from it.
        int rmiMessageStartReadOffset = message.ReadOffset;
        RmiID rmiID = RmiID.RmiID_None;
        
        // If even the RMI ID cannot be read, the offset goes back to where it started and false
        // reports the message as not handled here.
        if(!message.Read(out rmiID))
        {
            message.ReadOffset = rmiMessageStartReadOffset;
            return false;
        }

        // Every case reads its fields, builds a context, logs, profiles, dispatches and returns
        // true. Only the default path returns false once the ID has been read.
        switch ( rmiID )
        {
		 
		// Login. Fields are read as hash, gid, usn, nick, time_stamp with these types. The order
		// and types must match what the sender wrote, or every later field is read from the wrong
		// bytes.
		case (RmiID)3001:
			{
				// A fresh context for each message hands the receive metadata (sender, relay flag,
				// host tag, encryption and compression modes) to the handler.
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				string hash;
				Marshaler.Read(message, out hash);
				int gid;
				Marshaler.Read(message, out gid);
				string usn;
				Marshaler.Read(message, out usn);
				string nick;
				Marshaler.Read(message, out nick);
				string time_stamp;
				Marshaler.Read(message, out time_stamp);
				// Called once all fields are read and before the log, the profiling hooks or the
				// handler see any value.
				core.PostCheckReadMessage(message, RmiName_LoginByHash);
				
				// The log text is each argument's text followed by a comma, so the last field also
				// ends in a comma.
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += hash.ToString()+",";
					RMILogText += gid.ToString()+",";
					RMILogText += usn.ToString()+",";
					RMILogText += nick.ToString()+",";
					RMILogText += time_stamp.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_LoginByHash,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_LoginByHash;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					// Both hooks start as empty delegates, so they are called without a null
					// check. Setting either to null would make profiling throw here.
					BeforeRmiInvocation(bSummary);
				}
				// Taken even when profiling is off. The elapsed time covers the handler and the
				// warning below, so a begin of 1000 ms and an end of 1012 ms give an elapsedTime
				// of 12.
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				// The handler fields default to delegates that return false, so with no handler
				// assigned the call still reaches the warning below.
				bool __retValue = LoginByHash(remote, rmiContext, hash, gid, usn, nick, time_stamp);
				
				// A false result only warns. The case still returns true, so the message counts as
				// consumed whether or not a handler dealt with it.
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_LoginByHash);
				// Only the after summary carries elapsedTime. The before summary holds just the
				// ID, name, host and tag.
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_LoginByHash;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Channel join with a single int field.
		case (RmiID)3002:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int channel_idx;
				Marshaler.Read(message, out channel_idx);
				core.PostCheckReadMessage(message, RmiName_JoinChannel);
				
				// With channel_idx 5 the log text is "5,".
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += channel_idx.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_JoinChannel,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_JoinChannel;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = JoinChannel(remote, rmiContext, channel_idx);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_JoinChannel);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_JoinChannel;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// No arguments. Only the read check runs, and the log text stays empty.
		case (RmiID)3003:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				core.PostCheckReadMessage(message, RmiName_JoinGuildChannel);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					NotifyCallFromStub(rmiID,RmiName_JoinGuildChannel,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_JoinGuildChannel;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = JoinGuildChannel(remote, rmiContext);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_JoinGuildChannel);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_JoinGuildChannel;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Chat with fields msg_type, chat_msg, image_url, thumbnail_id, enchant_lv, in that order.
		// 3005 reads the same layout.
		case (RmiID)3004:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				string msg_type;
				Marshaler.Read(message, out msg_type);
				string chat_msg;
				Marshaler.Read(message, out chat_msg);
				string image_url;
				Marshaler.Read(message, out image_url);
				int thumbnail_id;
				Marshaler.Read(message, out thumbnail_id);
				int enchant_lv;
				Marshaler.Read(message, out enchant_lv);
				core.PostCheckReadMessage(message, RmiName_SendChat);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += msg_type.ToString()+",";
					RMILogText += chat_msg.ToString()+",";
					RMILogText += image_url.ToString()+",";
					RMILogText += thumbnail_id.ToString()+",";
					RMILogText += enchant_lv.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_SendChat,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_SendChat;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = SendChat(remote, rmiContext, msg_type, chat_msg, image_url, thumbnail_id, enchant_lv);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_SendChat);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_SendChat;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Same five fields and order as 3004; only the handler and the name passed along differ. A
		// change to one layout has to be matched by the sender of that call, not by the other
		// case.
		case (RmiID)3005:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				string msg_type;
				Marshaler.Read(message, out msg_type);
				string chat_msg;
				Marshaler.Read(message, out chat_msg);
				string image_url;
				Marshaler.Read(message, out image_url);
				int thumbnail_id;
				Marshaler.Read(message, out thumbnail_id);
				int enchant_lv;
				Marshaler.Read(message, out enchant_lv);
				core.PostCheckReadMessage(message, RmiName_SendGuildChat);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += msg_type.ToString()+",";
					RMILogText += chat_msg.ToString()+",";
					RMILogText += image_url.ToString()+",";
					RMILogText += thumbnail_id.ToString()+",";
					RMILogText += enchant_lv.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_SendGuildChat,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_SendGuildChat;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = SendGuildChat(remote, rmiContext, msg_type, chat_msg, image_url, thumbnail_id, enchant_lv);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_SendGuildChat);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_SendGuildChat;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Here usn is read as a long, while 3001 reads a usn as a string. Each case must use the
		// type its sender wrote, not the type of a field with the same name elsewhere.
		case (RmiID)3006:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				long usn;
				Marshaler.Read(message, out usn);
				int grade;
				Marshaler.Read(message, out grade);
				int flag;
				Marshaler.Read(message, out flag);
				// With usn 42, grade 1 and flag 0, the log text would be "42,1,0,".
				core.PostCheckReadMessage(message, RmiName_RequestGuildMemberStatus);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += usn.ToString()+",";
					RMILogText += grade.ToString()+",";
					RMILogText += flag.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_RequestGuildMemberStatus,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_RequestGuildMemberStatus;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = RequestGuildMemberStatus(remote, rmiContext, usn, grade, flag);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_RequestGuildMemberStatus);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_RequestGuildMemberStatus;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// No arguments, like 3003 and 3010. The handler gets only the sender and the context.
		case (RmiID)3007:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				core.PostCheckReadMessage(message, RmiName_RequestGuildOnlineMemberList);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					NotifyCallFromStub(rmiID,RmiName_RequestGuildOnlineMemberList,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_RequestGuildOnlineMemberList;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = RequestGuildOnlineMemberList(remote, rmiContext);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_RequestGuildOnlineMemberList);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_RequestGuildOnlineMemberList;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Fields are read as int buff_type, then long start_timestamp, then long end_timestamp.
		// Swapping the int and a long would shift the following reads by four bytes.
		case (RmiID)3008:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int buff_type;
				Marshaler.Read(message, out buff_type);
				long start_timestamp;
				Marshaler.Read(message, out start_timestamp);
				long end_timestamp;
				Marshaler.Read(message, out end_timestamp);
				core.PostCheckReadMessage(message, RmiName_RequestNotifyGuildBuff);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += buff_type.ToString()+",";
					RMILogText += start_timestamp.ToString()+",";
					RMILogText += end_timestamp.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_RequestNotifyGuildBuff,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_RequestNotifyGuildBuff;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = RequestNotifyGuildBuff(remote, rmiContext, buff_type, start_timestamp, end_timestamp);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_RequestNotifyGuildBuff);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_RequestNotifyGuildBuff;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Two ints, gid_one then gid_two. They are passed to the handler in the order they were
		// read.
		case (RmiID)3009:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				int gid_one;
				Marshaler.Read(message, out gid_one);
				int gid_two;
				Marshaler.Read(message, out gid_two);
				core.PostCheckReadMessage(message, RmiName_RequestNotifyCaptureFriendshipAccept);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					RMILogText += gid_one.ToString()+",";
					RMILogText += gid_two.ToString()+",";
					NotifyCallFromStub(rmiID,RmiName_RequestNotifyCaptureFriendshipAccept,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_RequestNotifyCaptureFriendshipAccept;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = RequestNotifyCaptureFriendshipAccept(remote, rmiContext, gid_one, gid_two);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_RequestNotifyCaptureFriendshipAccept);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_RequestNotifyCaptureFriendshipAccept;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// No arguments. Only the read check runs before dispatch, and the log text stays empty.
		case (RmiID)3010:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				core.PostCheckReadMessage(message, RmiName_RequestNotifyCaptureRankBattleApply);
				
				if (enableNotifyCallFromStub)
				{
					string RMILogText = string.Empty;
					NotifyCallFromStub(rmiID,RmiName_RequestNotifyCaptureRankBattleApply,RMILogText);
				}

				if (enableStubProfiling)
				{
					BeforeRmiSummary bSummary = new BeforeRmiSummary();
					bSummary.rmiID = rmiID;
					bSummary.rmiName = RmiName_RequestNotifyCaptureRankBattleApply;
					bSummary.hostID = remote;
					bSummary.hostTag = hostTag;
					BeforeRmiInvocation(bSummary);
				}
				long __msBegin = PreciseCurrentTime.GetTimeMs();
				bool __retValue = RequestNotifyCaptureRankBattleApply(remote, rmiContext);
				
				if (!__retValue)
					core.ShowNotImplementedRmiWarning(RmiName_RequestNotifyCaptureRankBattleApply);
				if (enableStubProfiling)
				{
					AfterRmiSummary aSummary = new AfterRmiSummary();
					aSummary.rmiID = rmiID;
					aSummary.rmiName = RmiName_RequestNotifyCaptureRankBattleApply;
					aSummary.hostID = remote;
					aSummary.hostTag = hostTag;
					aSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __msBegin;
					AfterRmiInvocation(aSummary);
				}
				return true;
			}
            
		// Any ID other than 3001 to 3010 lands here, including IDs that belong to other stubs.
		default:            
            // The rewind leaves the message as it was before the ID was read, and false reports it
            // as not consumed by this stub.
            message.ReadOffset = rmiMessageStartReadOffset;
            return false;
        }   //end of switch

   }


   //Get list

   public override RmiID[] GetRmiIDList {get{ return Common.RmiIDList; }}


  }    //Stub
}
