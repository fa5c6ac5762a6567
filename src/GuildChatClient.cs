/*
 * Keeps one guild chat connection alive over a ProudNet NetClient and turns what the server sends
 * into chat lines and guild state. Start binds the client and stub handlers and arms a reconnect
 * loop. Update makes the first connect once a login hash is valid, retries after drops, and calls
 * FrameMove every frame, which is where ProudNet runs the handlers. After a connect, the handshake
 * goes OnJoinServer, SendLogin (fetching a hash over HTTP if needed), ProcessLoginResult,
 * SendJoinChannel, ProcessJoinChannel, then RequestGuildOnlineMemberList. m_state, retry_count,
 * m_try_start and m_last_disconnected_time are shared by the handshake handlers, the retry loop
 * and DisConnect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Nettention.Proud;
using LitJson;

[AddComponentMenu("Script/Network/GuildChatClient")]
public class GuildChatClient : MonoBehaviour {
	/// <summary>
	/// Full chat history; every system or normal line shown by this class is appended here.
	/// </summary>
	public ChatList chatList;
	/// <summary>
	/// One-line preview; mirrors each appended message except the channel-join line and the
	/// server-leave line, which go to chatList only.
	/// </summary>
	public ChatPreview chatPreview;
	public UILabel channelLabel;

	/// <summary>
	/// While false, Update never reconnects. NotifyDuplicatedSession and NotifyInspection set it
	/// false, and nothing in this class sets it back to true.
	/// </summary>
	public bool m_retry_connect = true;

	/// <summary>
	/// Gates most Debug.Log calls, and only in debug builds. The duplicate-session, inspection,
	/// warning, connect-error and missing-server logs print regardless.
	/// </summary>
	public bool _showDebugMsg = false;

	/// <summary>
	/// The handshake moves NotConnected to TryConnect to Connected to TryJoinChannel. Every
	/// disconnect path returns to NotConnected, and DontConnect is only the value held before Start
	/// runs.
	/// </summary>
	public enum State
	{
		NotConnected=0,
		TryConnect=1,
		Connected=2,
		TryJoinChannel=3,
		JoinChannel=4,
		TryDisConnect=5,
		DontConnect=6
	};

	/// <summary>Connection states as the chat screen asks for them.</summary>
	public static class ConnectionStatus
	{
		/// <summary>The last connection attempt failed or was lost.</summary>
		public const State Failure = State.NotConnected;
	}

	private State m_state = State.DontConnect;
	/// <summary>
	/// Set by a failed join or by OnError and read through GetLastError; TryConnect sets it back to
	/// 0 at its end.
	/// </summary>
	private ErrorType m_last_error;
	/// <summary>
	/// Base for the 10-second retry delay in Update. DisConnect, OnWarning and OnException all
	/// refresh it, so any of them pushes the next timed retry back.
	/// </summary>
	private DateTime m_last_disconnected_time;
	/// <summary>
	/// Replaced by CreateNetClient before every retry, so anything that must survive a reconnect
	/// has to be reattached in processCallBack.
	/// </summary>
	private NetClient m_client = new NetClient();
	private PVPServerC2S.Proxy m_proxy = new PVPServerC2S.Proxy();
	/// <summary>
	/// Start assigns the stub's delegates once; the same stub object is reattached to each new
	/// NetClient, so those bindings carry over.
	/// </summary>
	private PVPServerS2C.Stub m_stub = new PVPServerS2C.Stub();

	/// <summary>
	/// One-shot flag: the first frame that sees a valid login hash starts a connect, then this is
	/// cleared for good.
	/// </summary>
	private bool update_ = true;
	/// <summary>
	/// Arms the reconnect loop in Update. The Reset methods set it; ProcessConnectError and a
	/// failed hash fetch clear it.
	/// </summary>
	private bool m_try_start = false;
	/// <summary>
	/// Attempts made by the reconnect loop. DisConnect resets it to 0 unless doResetRetry is false,
	/// which only OnJoinServer's failure path passes.
	/// </summary>
	private int retry_count;

	/// <summary>
	/// The handlers and proxy/stub are bound to the field-initialised client first, then each
	/// server call is routed to its handler. ResetTryConnect only arms the loop; the actual first
	/// connect comes from Update.
	/// </summary>
	private void Start () 
	{
		processCallBack();

		m_stub.LoginResult = new PVPServerS2C.Stub.LoginResultDelegate(ProcessLoginResult);
		m_stub.JoinGuildChannelResult = new PVPServerS2C.Stub.JoinGuildChannelResultDelegate (ProcessJoinChannel);
		m_stub.Chat = new PVPServerS2C.Stub.ChatDelegate (ProcessChatMessage);
		m_stub.ResponseGuildOnlineMemberList = new PVPServerS2C.Stub.ResponseGuildOnlineMemberListDelegate(ResponseGuildOnlineMemberList);
		m_stub.NotifyGuildMemberOnOff = new PVPServerS2C.Stub.NotifyGuildMemberOnOffDelegate(NotifyGuildMemberOnOff);
		m_stub.ResponseNotifyGuildBuff = new PVPServerS2C.Stub.ResponseNotifyGuildBuffDelegate(ResponseNotifyGuildBuff);
		m_stub.ResponseGuildMemberStatus = new PVPServerS2C.Stub.ResponseGuildMemberStatusDelegate(ResponseGuildMemberStatus);
		m_stub.NotifyCaptureRankBattleApply = new PVPServerS2C.Stub.NotifyCaptureRankBattleApplyDelegate(NotifyCaptureRankBattleApplyDelegate);
		m_stub.NotifyCaptureFriendshipAccept = new PVPServerS2C.Stub.NotifyCaptureFriendshipAcceptDelegate(NotifyCaptureFriendshipAcceptDelegate);
		m_stub.NotifyDuplicatedSession = new PVPServerS2C.Stub.NotifyDuplicatedSessionDelegate(NotifyDuplicatedSession);
		m_stub.NotifyInspection = new PVPServerS2C.Stub.NotifyInspectionDelegate(NotifyInspection);

		// Stamped before arming, but with retry_count at 0 the first attempt does not wait on it.
		m_last_disconnected_time = DateTime.Now;
		m_state = State.NotConnected;

		// State is already NotConnected here, so the DisConnect inside skips m_client.Disconnect
		// and only resets the count and sets m_try_start.
		ResetTryConnect();
	}

	/// <summary>
	/// Each NetClient instance needs its own handler bindings and proxy/stub attachment, so this
	/// runs from both Start and CreateNetClient.
	/// </summary>
	void processCallBack()
	{
		m_client.JoinServerCompleteHandler = new NetClient.JoinServerCompleteDelegate(OnJoinServer);
		m_client.LeaveServerHandler = new NetClient.LeaveServerDelegate(OnLeaveServer);
		m_client.ErrorHandler = new NetClient.ErrorInfoDelegate(OnError);
		m_client.ExceptionHandler = new NetClient.ExceptionDelegate(OnException);
		m_client.NoRmiProcessedHandler = new NetClient.NoRmiProcessedDelegate(OnNoRMI);
		m_client.P2PMemberJoinHandler = new NetClient.P2PMemberJoinDelegate(OnP2PMemberJoin);
		m_client.P2PMemberLeaveHandler = new NetClient.P2PMemberLeaveDelegate(OnP2PMemberLeave);
		m_client.WarningHandler = new NetClient.ErrorInfoDelegate(OnWarning);
		
		m_client.AttachProxy(m_proxy);
		m_client.AttachStub(m_stub);
	}

	/// <summary>
	/// Every retry starts from a brand-new NetClient: the old one is disconnected and dropped, and
	/// the same proxy and stub are attached to the new one.
	/// </summary>
	void CreateNetClient ()
	{
		m_client.Disconnect();
		m_client = null;
		m_client = new NetClient();
		processCallBack();
	}

	public void SetPreviewHide(bool hide)
	{
		chatPreview.SetHide (hide);
	}

	/// <summary>
	/// With no sid it returns silently and leaves the state unchanged. With a valid cached hash it
	/// logs in by hash, sending gid, usn as text, a URI-escaped nick and the hash timestamp.
	/// Otherwise it drops the hash and fetches a new one over HTTP; OnLoginHash2 stores it and
	/// calls back in here.
	/// </summary>
	public void SendLogin()
	{
		if (string.IsNullOrEmpty(FriendManager.instance.myData.sid))
		{
			return;
		}
		if (ServerInfo.IsLoginHashValid())
        {
			m_proxy.LoginByHash (HostID.HostID_Server, RmiContext.SecureReliableSend, ServerInfo.hash, FriendManager.instance.myData.guildData.gid, FriendManager.instance.myData.usn.ToString(), CommonUtil.EscapeUriString(FriendManager.instance.myData.nick), ServerInfo.hash_timestamp);
		}
        else
        {
			ServerInfo.InvalidateLoginHash();
            string url = "getchatloginhash?sid=" + FriendManager.instance.myData.sid;
			// The callbacks are passed by method name on this gameObject, so OnLoginHash2 and
			// OnFailLoginHash2 must keep those names.
			WWWUtil.instance.GetWithoutLock(url, gameObject, "OnLoginHash2", "OnFailLoginHash2");
        }
    }

    /// <summary>
    /// After the hash is stored, SendLogin runs again and takes the LoginByHash branch if
    /// ServerInfo now reports it valid.
    /// </summary>
    void OnLoginHash2(string text)
    {
		ServerInfo.OnLoginHash(text);
        SendLogin();
    }

    /// <summary>
    /// Also reached from ProcessLoginResult when the hash cannot be renewed. Clearing m_try_start
    /// stops Update from reconnecting until ResetTryConnect or ResetHashAndLogin is called.
    /// </summary>
    void OnFailLoginHash2(string error)
    {
		m_try_start = false;
		retry_count = 0;
		DisConnect (true);
    }

	/// <summary>
	/// Not guarded by IsSendable; it is only called from ProcessLoginResult, where the link is
	/// already up.
	/// </summary>
	public void SendJoinChannel()
	{
		m_proxy.JoinGuildChannel (HostID.HostID_Server, RmiContext.ReliableSend);
	}

	/// <summary>
	/// Only NotConnected and TryConnect block sending. Requests can go out from Connected onward,
	/// including before the channel join is confirmed.
	/// </summary>
	bool IsSendable()
	{
		if (m_state == State.NotConnected || m_state == State.TryConnect)
        {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Dropped without notice when not sendable. msg is URI-escaped here to match the unescape of
	/// "msg" in ProcessChatMessage.
	/// </summary>
	public void SendChat (string msg_type, string msg, string a_imgURL, int a_thumbnail, int enchant_lv)
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log (">>>>> GUILD SendChat:" + msg + " type:" + msg_type);
		}

		if (IsSendable () == false)
		{
			return;
		}
		m_proxy.SendGuildChat (HostID.HostID_Server, RmiContext.ReliableSend, msg_type, CommonUtil.EscapeUriString (msg), a_imgURL, a_thumbnail, enchant_lv);
	}

	public void RequestGuildOnlineMemberList()
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log (">>>>> GUILD RequestGuildOnlineMemberList");
		}

		if (IsSendable () == false)
		{
			return;
		}
		m_proxy.RequestGuildOnlineMemberList (HostID.HostID_Server, RmiContext.ReliableSend );
	}

	public void RequestNotifyGuildBuff(int buffId, long now, long end_dt)
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log (">>>>> GUILD RequestNotifyGuildBuff : buffId " + buffId);
		}

		if (IsSendable () == false)
		{
			return;
		}
		m_proxy.RequestNotifyGuildBuff (HostID.HostID_Server, RmiContext.ReliableSend, buffId, now, end_dt );
	}

	/// <summary>
	/// isMandate true becomes flag 0 and false becomes 1. ResponseGuildMemberStatus logs 0 as
	/// Mandate, so the same encoding is used both ways.
	/// </summary>
	public void RequestGuildMemberStatus(long usn, int member_grade, bool isMandate)
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log (">>>>> GUILD RequestGuildMemberStatus : member_grade " + member_grade);
		}

		if (IsSendable () == false)
		{
			return;
		}
		int flag = isMandate ? 0 : 1;
		m_proxy.RequestGuildMemberStatus (HostID.HostID_Server, RmiContext.ReliableSend, usn, member_grade, flag );
	}

	/// <summary>
	/// Only message picks the branch. "hash-check-fail" retries with a fresh hash while ServerInfo
	/// allows renewal and gives up otherwise. Any other message is taken as a login success and
	/// moves on to the channel join.
	/// </summary>
	bool ProcessLoginResult(HostID remote, RmiContext context, int result, int recommand_channel_idx, string message)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log ("<<<<< GUILD ProcessLoginResult result:" + result + " msg:" + message );
		}

        if( "hash-check-fail" == message )
        {
            if( ServerInfo.IsLoginHashRenewable() )
            {
                ServerInfo.InvalidateLoginHash();
				SendLogin();
            }
            else
            {
                OnFailLoginHash2(string.Empty);
            }
        }
        else
        {
			SendJoinChannel();
			m_state = State.TryJoinChannel;
        }
		return true;
	}

	/// <summary>
	/// Result 1 posts the localized join line to chatList and asks for the online list. Any other
	/// result calls DisConnect(true), which resets retry_count but leaves m_try_start set, so
	/// Update reconnects at once if retries are allowed.
	/// </summary>
	bool ProcessJoinChannel(HostID remote, RmiContext context, int result )
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log ("<<<<< GUILD ProcessJoinResult result:" + result );
		}
		
		if (result == 1)
		{
			chatList.AppendSystem (0, Localization.Localize("GUILDCHAT01"), string.Empty, 0, true );
			RequestGuildOnlineMemberList();
		}
		else
		{
			DisConnect (true);
		}

		return true;
	}

	/// <summary>
	/// Formats the stored guild notice into the ANNO_GUILD template and posts it under the local
	/// user's usn, cast to int.
	/// </summary>
	public void ProcessChatMessageNotice()
	{
		string msg_type = "ANNO_GUILD";
		int usn = (int)FriendManager.instance.myData.usn;
		string className = string.Empty;
		className = string.Format(GetChatString(msg_type), FriendManager.instance.myData.guildData.notice);
		chatList.AppendSystem (usn, className, string.Empty, 0, true);
		chatPreview.SetSystemMessage (usn, className, string.Empty, 0 );
	}

	/// <summary>
	/// Reads every JSON token and keeps the last value seen for each known property; missing ones
	/// keep their defaults (empty string or 0). Only nick and msg are URI-unescaped. msg_type then
	/// selects how the localized line is built, and unknown types add nothing.
	/// </summary>
	bool ProcessChatMessage(HostID remote, RmiContext context, string message)
	{
		if( Debug.isDebugBuild && _showDebugMsg )
		{
			Debug.Log ("<<<<< GUILD ProcessChatMessage host:" + remote + " msg:" + message);
		}
		
		JsonReader reader = new JsonReader(message);
		string nick = string.Empty;
		string msg = string.Empty;
		string msg_type = string.Empty;
		long usn = 0;
		string img_url = string.Empty;
		int thumbnailId = 0;
		int enchant_lv = 0;

		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "nick"))
			{
				nick = CommonUtil.UnEscapeUriString(JsonUtil.GetValue(reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "msg"))
			{
				msg = CommonUtil.UnEscapeUriString(JsonUtil.GetValue(reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "msg_type"))
			{
				msg_type = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "usn"))
            {
				usn = JsonUtil.GetValueLong(reader);
			}
            else if( JsonUtil.IsPropertyName(reader, "img_url"))
            {
				img_url = JsonUtil.GetValue(reader);
			}
            else if (JsonUtil.IsPropertyName(reader, "thumbnail_id"))
            {
                thumbnailId = JsonUtil.GetValueInt(reader);
            }
			else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
            {
				enchant_lv = JsonUtil.GetValueInt(reader);
			}
		}

		reader.Close();

		string className = string.Empty;

		switch (msg_type)
		{
		// Player chat. The preview text "[#gid:nick] msg" is built here directly rather than from
		// a localized template.
		case "CO":
			chatList.AppendNormalChat (usn, nick, msg, img_url, thumbnailId, DateTime.Now, enchant_lv, true);
			className = string.Format("[#gid:{0}] {1}", nick, msg);
			chatPreview.SetMessage (usn, className, true );
			break;
		case "FUSION":
		case "SUMMONCHAR":
		case "GACHAFUSION7":
		case "GACHATOPLIST":
		case "SELECTFUSIONMON":
		case "LEVELUP":
		case "RAIDPNT":
        case "BEYOND":
        case "BEYONDIMM":
        case "MISSIONMON":
        case "SELECTIMMORTAL":
        case "RECOMMENDBEYONDMONSTER":
            {
                // These templates take nick as {0} and the raw msg as {1}.
                className = string.Format(GetChatString(msg_type), nick, msg);
                chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
                chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
            }
            break;
		case "GACHA":
		case "GACHATKT":
		case "COM":
		case "SELECTMON":
		case "EXCTKT":
		case "GACHAATACK7":
		case "GACHACOMPLEX7":
		case "GACHASUPPORT7":
		case "GACHADEFENCE7":
		case "CHARACTEREVOLVE":
		case "PET_EVOLVE":
		case "PET_SHOP":
		case "GACHATKT_PET":
		case "SELECTPET":
		case "EXCHANGE":
			{
				// msg is expected as "grade__text". For example, "5__Foo" gives the grade name for
				// 5 and "Foo", with empty pieces dropped. With fewer than two pieces, the grade
				// slot gets 0 and the whole msg is used, and a non-numeric grade parses to 0.
				string[] text = msg.Split(new string[] {"__"}, System.StringSplitOptions.RemoveEmptyEntries);
				if( text.Length > 1 )
                {
					int grate = 0;
					int.TryParse(text[0], out grate);
					className = string.Format(GetChatString(msg_type), nick, CommonUtil.GetCharacterGradeName(grate),text[1]);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
				else
				{
					className = string.Format(GetChatString(msg_type), nick, 0, msg );
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "ANNO":
			{
				className = string.Format(GetChatString(msg_type), msg);
				chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
				chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
			}
			break;
		case "CHARRWD":
			{
				// msg must be a decimal character id, since int.Parse throws otherwise; an id with
				// no character data adds no line.
				sCharacterData cdata = CharacterDataManager.GetCharacterData( int.Parse (msg) );
				if (cdata != null)
                {
					className = string.Format(GetChatString(msg_type), nick, CommonUtil.GetCharacterGradeName(cdata.grade), cdata.name);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "EQU":
		case "EQUTKT":
		case "EQURWD":
		case "EQUGACHA":
		case "SUMMONITEM":
		case "LEQUSEL":
		case "MISSIONEQU":
		case "EQUGRW":
		case "RAIDRWD":
			{
				// msg is an equipment id; the template gets nick, the item's grade and its name,
				// and unknown ids add no line.
				EquipData data = EquipDataManager.GetEquipData( int.Parse (msg) );
				if (data != null)
                {
					className = string.Format(GetChatString(msg_type), nick, data.GetGrade(), data.name);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "SSNTKT":
		case "SSNRWD":
			{
				// Same as equipment, but the grade comes straight from the soul-stone data.
				SoulStoneData data = SoulStoneDataManager.GetData( int.Parse (msg) );
				if (data != null)
                {
					className = string.Format(GetChatString(msg_type), nick, data.grade, data.name);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "GNLVUP":
		case "GNSLVUP":
		case "GMONUP":
		case "GLABUP":
		case "GSHOPUP":
		{
			// Guild upgrade messages use only msg; nick is not placed in the line.
			className = string.Format(GetChatString(msg_type), msg);
			chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
			chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
		}
		break;
		case "GNBGO" :
		case "GNBTO" :
			{
				className = string.Format(GetChatString(msg_type), nick);
				chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
				chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );

				// A msg other than "0" adds a second line using the GNBSC template with msg, the
				// same text a separate GNBSC message would produce.
				if (msg != "0")
				{
					className = string.Format(GetChatString("GNBSC"), nick, msg);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
				}
			}
			break;
		case "GNBSC" :
			{
				className = string.Format(GetChatString(msg_type), nick, msg);
				chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
				chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
			}
			break;
		case "GBOARD" :
			{
				className = string.Format(GetChatString(msg_type), msg);
				chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
				chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
				// The push alarm is shown only when a PushAlarmUI instance exists; the chat lines
				// are added either way.
				if (PushAlarmUI.instance != null)
				{
					PushAlarmUI.instance.Show(Localization.Localize("GUILD_MANAGE_BOARD_PUSH_ALARM_T"), string.Format(Localization.Localize("GUILD_MANAGE_BOARD_PUSH_ALARM_C"), nick));
				}
			}
			break;
		case "GBUFF":
			{
				GuildBuffData gbdata = GuildBuffDataManager.Instance.GetData(int.Parse(msg));
				ShopMasterData shopData = null;
				// A line needs both the buff table entry and its shop entry; the duration comes
				// from the shop entry's boost_sec.
				if (gbdata != null && ShopManager.Find(gbdata.shop_sn, out shopData) == true)
				{
					className = string.Format(GetChatString(msg_type), gbdata.buff_name, TimerManager.GetShortKoreanTimeString(shopData.boost_sec));
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
				}
			}
			break;
		case "GMGRADE" :
			{
				// msg is "usn,grade". For example, "1234,2" looks up member 1234 and the key
				// "GUILD_MEMBER_GRADE_2". The nick comes from the local member list, so members
				// missing from it, or an unparsed grade left at -1, add no line.
				string[] text = msg.Split(new string[] {","}, System.StringSplitOptions.RemoveEmptyEntries);
				long member_usn = 0;
				int member_grade = -1;
				if (text.Length > 0)
				{
					long.TryParse(text[0], out member_usn);
				}
				if (text.Length > 1)
				{
					int.TryParse(text[1], out member_grade);
				}

				GuildMemberData gmdata = FriendManager.instance.myData.guildData.member_list.Find(delegate(GuildMemberData d) {return d.usn.Equals(member_usn);});
				if (gmdata != null && member_grade != -1)
				{
					string grade_text = Localization.Localize("GUILD_MEMBER_GRADE_" + member_grade);
					className = string.Format(GetChatString(msg_type), gmdata.nick, grade_text);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true );
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId );
				}
			}
			break;
		case "EQUENS_NC":
		case "EQUENS_B":
			{
				// msg is "value,equipId": the part after the comma is parsed as the equipment id
				// and the part before it is passed unchanged as the last template argument, so msg
				// must contain a comma.
				string[] text = msg.Split(new char[] {','});
				EquipData data = EquipDataManager.GetEquipData( int.Parse (text[1]) );
				if (data != null)
				{
					className = string.Format(GetChatString(msg_type), nick, data.name, text[0]);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "EQUENS_C":
			{
				string[] text = msg.Split(new char[] {','});
				// Same "value,equipId" layout as above, with the item's grade added as {1}.
				EquipData data = EquipDataManager.GetEquipData( int.Parse (text[1]) );
				if (data != null)
				{
					className = string.Format(GetChatString(msg_type), nick, data.GetGrade(), data.name, text[0]);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		case "EQUBYD" :
        case "RAIDRWBEYOND":
        case "EQBEYONDIMM":
            {
				// msg is an equipment id; the template gets only nick and the item name.
				EquipData data = EquipDataManager.GetEquipData( int.Parse (msg) );
				if (data != null)
                {
					className = string.Format(GetChatString(msg_type), nick, data.name);
					chatList.AppendSystem(usn, className, img_url, thumbnailId, true);
					chatPreview.SetSystemMessage(usn, className, img_url, thumbnailId);
				}
			}
			break;
		}
		
		// Returns true for every message, including types with no branch.
		return true;
	}
	
	/// <summary>
	/// Maps a msg_type to its localized template. Several types share a key; for example, CHARRWD,
	/// EQURWD and SSNRWD all use CHAT17. Every type formatted in ProcessChatMessage has a case
	/// here, and unknown types get an empty template, which string.Format turns into an empty line.
	/// </summary>
	private string GetChatString(string msg_type)
	{
		switch( msg_type )
		{
		case "GACHA":
			return Localization.Localize("CHAT11");
		case "GACHATKT":
			return Localization.Localize("CHAT15");
		case "COM":
			return Localization.Localize("CHAT12");
		case "LEVELUP":
			return Localization.Localize("CHAT13");
		case "CHARRWD":
			return Localization.Localize("CHAT17");
		case "EQU":
			return Localization.Localize("CHAT14");
		case "EQUTKT":
			return Localization.Localize("CHAT16");
		case "EQURWD":
			return Localization.Localize("CHAT17");
		case "EQUGACHA":
			return Localization.Localize("CHAT53");
		case "SSNRWD":
			return Localization.Localize("CHAT17");
		case "SSNTKT":
			return Localization.Localize("CHAT16");
		case "SELECTMON":
			return Localization.Localize("CHAT22");
		case "EXCTKT":
			return Localization.Localize("CHAT23");
		case "ANNO":
			return Localization.Localize("CHAT24");
		case "ANNO_GUILD":
			return Localization.Localize("CHAT47");
		case "FUSION":
			return Localization.Localize("CHAT25");
		case "SUMMONCHAR":
			return Localization.Localize("CHAT26");
		case "SUMMONITEM":
			return Localization.Localize("CHAT27");
		case "GNLVUP" :
			return Localization.Localize("GUILDCHAT10");
		case "GNSLVUP" :
			return Localization.Localize("GUILDCHAT11");
		case "GMONUP" :
			return Localization.Localize("GUILDCHAT12");
		case "GLABUP" :
			return Localization.Localize("GUILDCHAT13");
		case "GSHOPUP" :
			return Localization.Localize("GUILDCHAT14");
		case "GBITEM" :
			return Localization.Localize("GUILDCHAT20");
		case "GBCHAR" :
			return Localization.Localize("GUILDCHAT21");
		case "GNBGO" :
			return Localization.Localize("GUILDCHAT26");
		case "GNBSC" :
			return Localization.Localize("GUILDCHAT27");
		case "GNBTO" :
			return Localization.Localize("GUILDCHAT28");
		case "GBOARD" :
			return Localization.Localize("GUILDCHAT29");
		case "GBUFF" :
			return Localization.Localize("GUILDCHAT30");
		case "GMGRADE" :
			return Localization.Localize("GUILDCHAT31");
		case "LEQUSEL" :
			return Localization.Localize("CHAT30");
		case "RAIDRWD" :
			return Localization.Localize("CHAT31");
		case "RAIDPNT" :
			return Localization.Localize("CHAT32");
		case "GACHAATACK7" :
			return Localization.Localize("CHAT33");
		case "GACHACOMPLEX7" :
			return Localization.Localize("CHAT34");
		case "GACHASUPPORT7" :
			return Localization.Localize("CHAT35");
		case "GACHADEFENCE7" :
			return Localization.Localize("CHAT36");
		case "GACHAFUSION7" :
			return Localization.Localize("CHAT37");
		case "SELECTFUSIONMON" :
			return Localization.Localize("CHAT38");
		case "EQUENS_NC" :
			return Localization.Localize("CHAT39");
		case "EQUBYD" :
			return Localization.Localize("CHAT42");
		case "BEYOND" :
			return Localization.Localize("CHAT43");
        case "BEYONDIMM":
            return Localization.Localize("CHAT63");
        case "RAIDRWBEYOND" :
			return Localization.Localize("CHAT46");
		case "MISSIONMON" :
			return Localization.Localize("CHAT48");
		case "MISSIONEQU" :
			return Localization.Localize("CHAT49");
		case "GACHATOPLIST" :
			return Localization.Localize("CHAT50");
		case "CHARACTEREVOLVE" :
			return Localization.Localize("CHAT51");
		case "SELECTIMMORTAL" :
			return Localization.Localize("CHAT52");
		case "RECOMMENDBEYONDMONSTER" :
			return Localization.Localize("CHAT54");
		case "EQUENS_B" :
			return Localization.Localize("CHAT55");
		case "EQUENS_C" :
			return Localization.Localize("CHAT56");
		case "PET_EVOLVE" :
			return Localization.Localize("CHAT57");
		case "PET_SHOP" :
			return Localization.Localize("CHAT58");
		case "GACHATKT_PET" :
			return Localization.Localize("CHAT59");
		case "SELECTPET" :
			return Localization.Localize("CHAT60");
		case "EXCHANGE" :
			return Localization.Localize("CHAT61");
		case "EQUGRW" :
			return Localization.Localize("CHAT62");
		case "EQBEYONDIMM" :
			return Localization.Localize("CHAT64");
        default:
            return string.Empty;
        }
	}

	bool ResponseGuildOnlineMemberList(HostID remote, RmiContext context, int Result, List<long> member_list)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			string debugString = "<<<<< GUILD ProcessJoinResult result:" + Result;
			debugString += " member_list: " + member_list.ToString();
			Debug.Log(debugString);
		}
		
		// Result 1 replaces the whole online list with the server's; any other result leaves the
		// cached list as it was.
		if (Result == 1)
        {
			FriendManager.instance.myData.guildData.online_member_list.Clear();
			FriendManager.instance.myData.guildData.online_member_list.AddRange(member_list.ToArray());
		}
		return true;
	}

	bool NotifyGuildMemberOnOff(HostID remote, RmiContext context, int on_off, long usn)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log("<<<<< GUILD NotifyGuildMemberOnOff on_off:" + on_off + " usn:" + usn );
		}

		// 서버점검(중) 이 온라인을 중복으로 오는경우가 있어서 체크
		if (on_off == 0)
		{
			FriendManager.instance.myData.guildData.online_member_list.Remove(usn);
		}
		else
		{
			if (FriendManager.instance.myData.guildData.online_member_list.Contains(usn) == false)
			{
				FriendManager.instance.myData.guildData.online_member_list.Add(usn);
			}
		}
		return true;
	}
	
	bool ResponseNotifyGuildBuff(HostID remote, RmiContext rmiContext, int buff_type, long start_timestamp, long end_timestamp)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
        {
			Debug.Log ("<<<<< GUILD ResponseNotifyGuildBuff id:" + buff_type + " start_timestamp:" + start_timestamp + " end_timestamp:" + end_timestamp );
		}
		// Buff types missing from the table are ignored; otherwise the group data and shop_sn come
		// from the table, not the message.
		GuildBuffData data = GuildBuffDataManager.Instance.GetData(buff_type);
		if (data != null) {
			GuildBuffManager.Instance.Add(buff_type, data.buff_group, data.buff_sub_group, 0.0f, start_timestamp, end_timestamp, data.shop_sn);
		}
		return true;
	}
	
	bool ResponseGuildMemberStatus(HostID remote, RmiContext context, long usn, int grade, int flag)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log ("<<<<< GUILD ResponseGuildMemberStatus usn:" + usn + " grade:" + grade + " flag:" + (flag == 0 ? "Mandate" : "Dismiss"));
		}

		// flag is only logged. Members missing from member_list are ignored, and when the member
		// is the local user, my_grade follows the new grade.
		GuildMemberData gmdata = FriendManager.instance.myData.guildData.member_list.Find( delegate(GuildMemberData d) {return d.usn.Equals(usn);});
		if(gmdata != null)
		{
			gmdata.member_grade = grade;
			if( gmdata.usn == FriendManager.instance.myData.usn && FriendManager.instance.myData.guildData != null ) {
				FriendManager.instance.myData.guildData.my_grade = gmdata.member_grade; // 내 등급도 업데이트 한다
			}
		}
		return true;
	}
	
	bool NotifyDuplicatedSession(HostID remote, RmiContext rmiContext)
	{
		Debug.Log (">>>>> Chat NotifyDuplicatedSession!!");
		
		// Turning retries off keeps Update from reconnecting after this disconnect. The popup
		// names LoadTitle as the OK callback on this gameObject.
		m_retry_connect = false;
		DisConnect(true);
		PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), gameObject, "LoadTitle");
		return true;
	}

    bool NotifyInspection(HostID remote, RmiContext rmiContext)
    {
        Debug.Log(">>>>> Chat NotifyInspection!!");

        // Same shutdown as a duplicate session, without a popup.
        m_retry_connect = false;
        DisConnect(true);
        return true;
    }

	/// <summary>
	/// Runs when the loop has used up its attempts; clearing m_try_start stops further reconnects
	/// until a Reset method is called.
	/// </summary>
	void ProcessConnectError ()
	{
		m_try_start = false;
		retry_count = 0;
		DisConnect(true);
	}

	private void Update () 
	{
		// The first connect waits for a valid login hash, so SendLogin can use it right away.
		if( update_ )
		{
			if (ServerInfo.IsLoginHashValid ()) {
				update_ = false;
				TryConnect( -1 );
			}
		}

		if (m_try_start && m_state == State.NotConnected && m_retry_connect == true)
        {
			// Reconnects pause while in game; the count and timestamp are untouched, so the loop
			// resumes afterwards.
			if (CommonUtil.IsInGame () )
				return;

			// Trace: attempt 1 runs at once with the count at 0. If the join fails, OnJoinServer
			// keeps the count at 1, and attempt 2 waits until more than 10 seconds have passed
			// since that disconnect. Once the count reaches 3 and the state is again NotConnected,
			// ProcessConnectError stops the loop.
			TimeSpan t = DateTime.Now - m_last_disconnected_time;
			if (retry_count < 3)
			{	// 3회에 한해서만 재시도한다. 
				if (retry_count == 0 || t.TotalSeconds > 10)
				{
					retry_count ++;
					CreateNetClient ();
					TryConnect( -1 );
				}
			}
			else
            {
                ProcessConnectError();
            }
		}


		// Must run every frame: ProudNet delivers the connection events and server calls to the
		// handlers in this class from inside FrameMove.
		m_client.FrameMove();
	}

	/// <summary>
	/// Success moves to Connected and starts the login. Failure records the error and calls
	/// DisConnect(false, false), which skips the client call and keeps retry_count, so the failure
	/// counts toward the retry limit.
	/// </summary>
	void OnJoinServer(ErrorInfo info, ByteArray replyFromServer)
	{
		if (info.errorType == ErrorType.ErrorType_Ok)
		{
			m_state = State.Connected;
			SendLogin();
		}
		else
		{
			if (Debug.isDebugBuild && _showDebugMsg)
			{
				Debug.Log( ">>>>> GUILD Fail : " + info.errorType.ToString() );
			}
			m_last_error = info.errorType;
			
			DisConnect(false, false);
		}
	}

	/// <summary>
	/// The client has already left, so only local state is reset. The cleared retry_count lets
	/// Update reconnect at once if the loop is armed; the CHAT3 line goes to chatList only.
	/// </summary>
	void OnLeaveServer(ErrorInfo info)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log( ">>>>> GUILD OnLeaveServer!!");
		}
		DisConnect(false);
		chatList.AppendSystem (0, Localization.Localize("CHAT3"), string.Empty, 0, true );
	}

	/// <summary>
	/// Marks the link down without calling Disconnect on the client; the retry loop then handles it
	/// like any other drop.
	/// </summary>
	void OnError(ErrorInfo info)
	{
		m_last_error = info.errorType;
		DisConnect(false);
	}

	/// <summary>
	/// Only refreshes the timestamp, which postpones the next timed retry by 10 seconds from now.
	/// </summary>
	void OnWarning(ErrorInfo info)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(info.ToString());
		}
		
		m_last_disconnected_time = DateTime.Now;
	}

	void OnNoRMI(RmiID rmiid)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log( ">>>>> GUILD [E] No RMI" +rmiid.ToString() );
		}
	}
	
	/// <summary>
	/// Apart from logging, the only effect is refreshing the timestamp, which delays timed retries.
	/// </summary>
	void OnException(HostID host_id, System.Exception e)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log( ">>>>> GUILD [E] Exception hostid " + host_id.ToString() + " exception " + e.ToString());
		}

		m_last_disconnected_time = DateTime.Now;
	}

	/// <summary>
	/// Bound in processCallBack; guild chat takes no action on P2P membership.
	/// </summary>
	void OnP2PMemberJoin(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField)
	{
	}

	void OnP2PMemberLeave(HostID memberHostID, HostID groupHostID, int memberCount)
	{
	}

	public ErrorType GetLastError()
	{
		return m_last_error;
	}

	/// <summary>
	/// Returns without doing anything for players not in a guild, and channel is not read. With the
	/// CommonData flag set, an existing connection is dropped first. Connect only starts the
	/// attempt; the outcome arrives later in OnJoinServer through FrameMove.
	/// </summary>
	public void TryConnect(int channel = -1)
	{
		GuildData data = FriendManager.instance.myData.guildData;
		if( ! data.hasJoined() )
			return;

		if (m_state == State.Connected && CommonData.Is_check_connected_status == true )
		{
			m_client.Disconnect ();
		}
		
		m_state = State.TryConnect;

		NetConnectionParam param = new NetConnectionParam();
		sChatServerInfo info = ServerInfo.GetGuildChatServer (data.gid);

		// A server entry with an empty IP and port 0 means no chat server is configured for this
		// gid.
		if (info.server_ip == string.Empty && info.server_port == 0)
		{
			Debug.LogWarning(">>>>> Not exist server info. gid:" + data.gid);
			return;
		}

		param.serverIP = info.server_ip;
		// The port is cast to ushort, so values above 65535 wrap.
		param.serverPort = (ushort)info.server_port;
		param.netWorkerThreadModel = ThreadModel.AllowMultipleThread;
		// 프로토콜 버전 지정
		param.protocolVersion = NetClientProtocolVersion.version;

		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log( ">>>>> GUILD try("+ retry_count + ") connect gid:" + data.gid +" "+ info.server_ip + ":" + info.server_port );
		}

		ErrorInfo info_error = new ErrorInfo();

		try
		{
			// A false return marks the state NotConnected through DisConnect(false), which also
			// resets retry_count. Exceptions are only logged.
			if ( ! m_client.Connect (param, info_error))
			{
				Debug.Log ( ">>>>> network connect error" );
				DisConnect(false);
			}
		}
		catch (System.Exception e)
		{
			Debug.Log (e.Message);
		}

		// Clears the error after each attempt starts, so GetLastError reports only errors recorded
		// after this point.
		m_last_error = 0;
	}

	/// <summary>
	/// Like ResetTryConnect, but the cached hash is dropped first, so the next login after a
	/// reconnect fetches a fresh one over HTTP.
	/// </summary>
	public void ResetHashAndLogin()
	{
		ServerInfo.InvalidateLoginHash();
		DisConnect (true);
		retry_count = 0;
		m_try_start = true;
	}

	/// <summary>
	/// Closes any connection and arms the loop. The next Update outside a game makes a new client
	/// and connects with no delay because the count is 0. m_retry_connect is not restored here.
	/// </summary>
	public void ResetTryConnect()
	{
		DisConnect (true);
		retry_count = 0;
		m_try_start = true;
	}

	/// <summary>
	/// doDisconnect decides whether the client itself is told to disconnect, which is skipped when
	/// already NotConnected. doResetRetry decides whether the attempt count is kept. The state
	/// always ends NotConnected with a fresh timestamp.
	/// </summary>
	public void DisConnect(bool doDisconnect, bool doResetRetry = true)
	{
		if (Debug.isDebugBuild && _showDebugMsg)
		{
			Debug.Log( ">>>>> GUILD DisConnected!!");
		}

		if (doResetRetry)
		{
			retry_count = 0;
		}
		if (doDisconnect == true && m_state != State.NotConnected)
        {
			m_client.Disconnect ();
		}

		m_state = State.NotConnected;
		m_last_disconnected_time = DateTime.Now;
	}

	public State GetConnectionStatus()
	{
		return m_state;
	}

	public void CleanChatMessages()
	{
		chatList.Clean ();
	}

	/// <summary>
	/// Resume needs no code here: m_try_start stays set and retry_count was reset, so Update
	/// reconnects on the first frame after resuming.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			DisConnect(true);
		}
	}

	void OnApplicationQuit()
	{
		DisConnect(true);
	}

    /// <summary>
    /// Sent without an IsSendable check. Incoming NotifyCaptureFriendshipAccept calls from the
    /// server arrive at NotifyCaptureFriendshipAcceptDelegate instead.
    /// </summary>
    public void NotifyCaptureFriendshipAccept(int gid_one, int gid_two )
	{
		m_proxy.RequestNotifyCaptureFriendshipAccept (HostID.HostID_Server, RmiContext.ReliableSend, gid_one, gid_two);
    }

	/// <summary>
	/// The notification carries no data; it only triggers the lobby refresh.
	/// </summary>
	bool NotifyCaptureFriendshipAcceptDelegate( HostID remote, RmiContext rmiContext)
	{
		DispatchCaptureNotifyEvent ();
		return true;
	}

	public void NotifyCaptureRankBattleApply()
	{
		m_proxy.RequestNotifyCaptureRankBattleApply (HostID.HostID_Server, RmiContext.ReliableSend);
	}

	/// <summary>
	/// Like the friendship notice, it carries no data and only triggers the lobby refresh.
	/// </summary>
	bool NotifyCaptureRankBattleApplyDelegate( HostID remote, RmiContext rmiContext)
	{
		DispatchCaptureNotifyEvent ();
		return true;
	}
	
	/// <summary>
	/// The refresh event goes out only while the guild battlefield lobby is the current scene and
	/// the EventManager exists; otherwise the notice is dropped.
	/// </summary>
	void DispatchCaptureNotifyEvent()
	{
		if (LobbySceneBase.IsCurrentScene (LobbyScene.GuildBattleFieldLobby) && GlobalReferencingMonoBehaviour<EventManager>.IsCreated ()) {
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent ( new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH) );
		}
	}
}
