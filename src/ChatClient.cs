/*
 * Keeps a Unity component connected to a chat server through a ProudNet client, logs in, joins a
 * channel, and turns incoming JSON chat messages into localized lines in chatList and chatPreview.
 * Start wires the client callbacks and the stub handlers, then TryConnect picks a server; a
 * successful join leads to OnJoinServer, SendLogin, ProcessLoginResult, SendJoinChannel and
 * finally ProcessJoinChannel. Every path shares m_state, and DisConnect is the one place that sets
 * NotConnected and stamps m_last_disconnected_time. Update uses that state and timestamp to
 * reconnect on its own, after 2 seconds when a channel on another server is pending and after 10
 * seconds otherwise.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.GZip;
using LitJson;

[AddComponentMenu("Script/Network/ChatClient")]
public class ChatClient : MonoBehaviour
{
    public enum State
    {
        NotConnected,
        TryConnect,
        Connected,
        TryJoinChannel,
        JoinChannel,
        TryDisConnect,
        DontConnect,
    }

    /// <summary>Connection states as the chat screen asks for them.</summary>
    public static class ConnectionStatus
    {
        /// <summary>The last connection attempt failed or was lost.</summary>
        public const State Failure = State.NotConnected;
    }

    public enum Filter
    {
        All,
        Guild,
    }

    /// <summary>
    /// Set by OnJoinServer on failure and by OnError, and reset to Ok by TryConnect once its
    /// Connect call returns.
    /// </summary>
    Nettention.Proud.ErrorType m_last_error = Nettention.Proud.ErrorType.Ok;
    /// <summary>
    /// Replaced by CreateNetClient before each automatic retry, so anything holding this reference
    /// keeps the old client.
    /// </summary>
    Nettention.Proud.NetClient m_client = new Nettention.Proud.NetClient();
    /// <summary>
    /// The same proxy and stub instances are attached to every NetClient that processCallBack
    /// wires, so the stub delegates set in Start survive client replacement.
    /// </summary>
    PVPServerC2S.Proxy m_proxy = new PVPServerC2S.Proxy();
    PVPServerS2C.Stub m_stub = new PVPServerS2C.Stub();
    /// <summary>
    /// Starts at DontConnect, which IsSendable treats as sendable because only NotConnected and
    /// TryConnect block sends.
    /// </summary>
    State m_state = State.DontConnect;
    /// <summary>
    /// Gates Update's automatic reconnect; login-hash failure, duplicate-session and inspection
    /// notices clear it, and nothing in this class sets it back to true.
    /// </summary>
    public bool m_retry_connect = true;
    public ChatList chatList;
    public ChatPreview chatPreview;
    public UILabel channelLabel;

    /// <summary>
    /// min_ch and max_ch hold the channel range of the server chosen by the last TryConnect; before
    /// any connect both are -1, so SendJoinChannel(3) fails the range check and forces a reconnect.
    /// </summary>
    int min_ch = -1;
    int max_ch = -1;
    /// <summary>
    /// -1 until the first default TryConnect seeds it from the user's usn; each later default
    /// TryConnect moves it to the next index.
    /// </summary>
    int server_idx_ = -1;
    /// <summary>
    /// A channel asked for outside the current server's range, or -1 for none; Update reconnects to
    /// its server and ProcessLoginResult joins it, clearing it on success.
    /// </summary>
    int try_channel_ = -1;
    /// <summary>
    /// Base time for Update's retry delays; OnWarning and OnException also refresh it, which pushes
    /// a pending retry further out.
    /// </summary>
    DateTime m_last_disconnected_time;

    /// <summary>
    /// The channel the user picked explicitly (recommended joins leave it alone); 0 means no pick,
    /// and ProcessJoinChannel compares it with the channel actually joined.
    /// </summary>
    int channel_idx_ = 0;
    /// <summary>
    /// The channel the server confirmed in the last successful join result.
    /// </summary>
    int cur_channel_idx_ = 0;
    public int CurChannelIndex { get { return cur_channel_idx_; } }
    public bool _showDebugLog_ = true;

    void Start()
    {
        // Client callbacks and the proxy/stub attachment must be in place before TryConnect, since
        // the connect result arrives through OnJoinServer.
        processCallBack();
        m_stub.LoginResult = new PVPServerS2C.Stub.LoginResultDelegate(ProcessLoginResult);
        m_stub.JoinChannelResult = new PVPServerS2C.Stub.JoinChannelResultDelegate(ProcessJoinChannel);
        m_stub.Chat = new PVPServerS2C.Stub.ChatDelegate(ProcessChatMessage);
        m_stub.NotifyDuplicatedSession = new PVPServerS2C.Stub.NotifyDuplicatedSessionDelegate(NotifyDuplicatedSession);
        m_stub.NotifyInspection = new PVPServerS2C.Stub.NotifyInspectionDelegate(NotifyInspection);

        // Gives Update a valid base time even if the first connect attempt never passes through
        // DisConnect.
        m_last_disconnected_time = DateTime.Now;
        TryConnect();
    }

    // Proud net 초기화
    void processCallBack()
    {
        m_client.JoinServerCompleteHandler = new Nettention.Proud.NetClient.JoinServerCompleteDelegate(OnJoinServer);
        m_client.LeaveServerHandler = new Nettention.Proud.NetClient.LeaveServerDelegate(OnLeaveServer);
        m_client.ErrorHandler = new Nettention.Proud.NetClient.ErrorInfoDelegate(OnError);
        m_client.ExceptionHandler = new Nettention.Proud.NetClient.ExceptionDelegate(OnException);
        m_client.NoRmiProcessedHandler = new Nettention.Proud.NetClient.NoRmiProcessedDelegate(OnNoRMI);
        m_client.P2PMemberJoinHandler = new Nettention.Proud.NetClient.P2PMemberJoinDelegate(OnP2PMemberJoin);
        m_client.P2PMemberLeaveHandler = new Nettention.Proud.NetClient.P2PMemberLeaveDelegate(OnP2PMemberLeave);
        m_client.WarningHandler = new Nettention.Proud.NetClient.ErrorInfoDelegate(OnWarning);
        m_client.AttachProxy(m_proxy);
        m_client.AttachStub(m_stub);
    }
    /// <summary>
    /// Drops the old client and builds a fresh one with the same handlers, so each retry starts
    /// from a clean connection object.
    /// </summary>
    void CreateNetClient()
    {
        m_client.Disconnect();
        m_client = null;
        m_client = new Nettention.Proud.NetClient();
        processCallBack();
    }

    public void SetPreviewHide(bool hide)
    {
        chatPreview.SetHide(hide);
    }

    /// <summary>
    /// Without a session id the method returns silently and m_state stays Connected with no login
    /// sent. A valid cached hash logs in directly; otherwise a fresh hash is fetched over HTTP and
    /// this method runs again from OnLoginHash.
    /// </summary>
    public void SendLogin()
    {
        if (string.IsNullOrEmpty(FriendManager.instance.myData.sid))
        {
            return;
        }

        if (Debug.isDebugBuild && _showDebugLog_) { Debug.Log(">>>>> Check hash_login."); }

        if (ServerInfo.IsLoginHashValid())
        {
            if (Debug.isDebugBuild && _showDebugLog_)
            {
                Debug.Log(">>>>> Valid hash_login. login by hash.");
            }
            // Sends hash, guild id, usn as text, URI-escaped nickname and the hash timestamp over
            // a secure reliable send; ProcessChatMessage unescapes the nick on the way back.
            m_proxy.LoginByHash(Nettention.Proud.HostID.HostID_Server, Nettention.Proud.RmiContext.SecureReliableSend, ServerInfo.hash, FriendManager.instance.myData.guildData.gid, FriendManager.instance.myData.usn.ToString(), CommonUtil.EscapeUriString(FriendManager.instance.myData.nick), ServerInfo.hash_timestamp);
        }
        else
        {
            if (Debug.isDebugBuild && _showDebugLog_)
            {
                Debug.Log(">>>>> Request new hash_login.");
            }
            // The cached hash is invalidated before the request goes out, so a failed request
            // leaves no stale hash behind.
            ServerInfo.InvalidateLoginHash();

            string url = "getchatloginhash?sid=" + FriendManager.instance.myData.sid;
            // The success and failure callbacks are passed by method name, so renaming OnLoginHash
            // or OnFailLoginHash breaks this request.
            WWWUtil.instance.GetWithoutLock(url, gameObject, "OnLoginHash", "OnFailLoginHash");
        }
    }

    /// <summary>
    /// Stores the new hash and retries login; if ServerInfo still reports it invalid, SendLogin
    /// requests another one.
    /// </summary>
    void OnLoginHash(string text)
    {
        ServerInfo.OnLoginHash(text);
        SendLogin();
    }

    /// <summary>
    /// Turns off automatic retries before disconnecting, so Update leaves the chat offline after a
    /// hash failure.
    /// </summary>
    void OnFailLoginHash(string error)
    {
        m_retry_connect = false;
        DisConnect(true);
    }

    /// <summary>
    /// Returns true when a join request was sent. Example: with a server range of 1..10, a request
    /// for 12 stores try_channel_ = 12, disconnects and returns false, and Update then reconnects
    /// to the server owning 12 after 2 seconds.
    /// </summary>
    public bool SendJoinChannel(int channel_idx, bool recommanded)
    {
        // Recommended joins come from the server, so they must not overwrite the user's own pick.
        if (!recommanded) channel_idx_ = channel_idx;

        if (channel_idx < min_ch || channel_idx > max_ch)
        {
            try_channel_ = channel_idx;
            DisConnect(true);
            return false;
        }

        m_proxy.JoinChannel(Nettention.Proud.HostID.HostID_Server, Nettention.Proud.RmiContext.ReliableSend, channel_idx);
        return true;
    }
    /// <summary>
    /// Plain chat is sent as type "CO" with no image, thumbnail 0 and enchant level 0; nothing is
    /// sent while IsSendable is false.
    /// </summary>
    public void SendChat(string msg)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> SendChat:" + msg);
        }

        if (!IsSendable())
            return;

        m_proxy.SendChat(Nettention.Proud.HostID.HostID_Server, Nettention.Proud.RmiContext.ReliableSend, "CO", CommonUtil.EscapeUriString(msg), String.Empty, 0, 0);
    }

    /// <summary>
    /// Typed overload that lets callers send system-style types such as the item or character
    /// notices handled in ProcessChatMessage.
    /// </summary>
    public void SendChat(string msg_type, string msg, string a_imgURL, int a_thumbnail, int enchant_lv)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> SendChat:" + msg + " type:" + msg_type);
        }

        if (!IsSendable())
            return;

        m_proxy.SendChat(Nettention.Proud.HostID.HostID_Server, Nettention.Proud.RmiContext.ReliableSend, msg_type, CommonUtil.EscapeUriString(msg), a_imgURL, a_thumbnail, enchant_lv);
    }

    /// <summary>
    /// Only NotConnected and TryConnect block; Connected before a channel join, JoinChannel and
    /// DontConnect all let messages through.
    /// </summary>
    private bool IsSendable()
    {
        if (m_state == ChatClient.State.NotConnected || m_state == ChatClient.State.TryConnect)
            return false;
        return true;
    }

    public Nettention.Proud.ErrorType GetLastError()
    {
        return m_last_error;
    }

    /// <summary>
    /// A channel of -1 means pick a server by index, otherwise the server that hosts that channel.
    /// Example: for usn 1234 the first default call uses index 1234 and the next retry 1235.
    /// </summary>
    public void TryConnect(int channel = -1) 
    {
        // When the flag is set, an existing connection is dropped before the new attempt replaces
        // it.
        if (m_state == ChatClient.State.Connected && CommonData.Is_check_connected_status)
        {
            m_client.Disconnect();
        }

        m_state     = ChatClient.State.TryConnect;

        sChatServerInfo serverInfo;
        
        if(channel == -1) {
            if(server_idx_ == -1) {
                server_idx_ = (int)FriendManager.instance.myData.usn;
            }else {
                server_idx_++;
            }
            serverInfo = ServerInfo.GetChatServerByIndex(server_idx_);
        }else {
            serverInfo = ServerInfo.GetChatServerByChannel(channel);
        }

        // The range is stored before connecting, so ProcessLoginResult and SendJoinChannel check
        // channels against the server just chosen.
        min_ch = serverInfo.min_channel;
        max_ch = serverInfo.max_channel;

        try 
        {
            Nettention.Proud.NetConnectionParam param = new Nettention.Proud.NetConnectionParam();
            param.serverIP = serverInfo.server_ip;
            param.serverPort = (ushort)serverInfo.server_port;
            param.netWorkerThreadModel = Nettention.Proud.ThreadModel.CreateNew;            
            param.protocolVersion = NetClientProtocolVersion.version;

            if (Debug.isDebugBuild && _showDebugLog_)
            {
                Debug.Log(">>>>> TryConnect to [" + param.serverIP + ":" + param.serverPort + "]");
            }
            Nettention.Proud.ErrorInfo errorInfo = new Nettention.Proud.ErrorInfo();
            // An immediate Connect failure goes through DisConnect(false), which marks
            // NotConnected and starts Update's retry timer without calling Disconnect on the
            // client.
            if (!m_client.Connect(param, errorInfo))
            {
                Debug.Log(">>>>> network connect error");
                DisConnect(false);
            }
            // This reset runs whether or not Connect succeeded; later failures reported through
            // OnJoinServer or OnError overwrite it.
            m_last_error    = Nettention.Proud.ErrorType.Ok;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        
    }

    /// <summary>
    /// Pass false when the connection is already gone, as from library callbacks; the client's
    /// Disconnect is also skipped when the state is already NotConnected. The timestamp written
    /// here is what Update measures its retry delays from.
    /// </summary>
    public void DisConnect(bool doDisconnect)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> DisConnected!!");
        }
        if (doDisconnect && m_state != ChatClient.State.NotConnected)
        {
            m_client.Disconnect();
        }

        m_state = ChatClient.State.NotConnected;
        m_last_disconnected_time = DateTime.Now;
    }

    public State GetConnectionStatus()
    {
        return m_state;
    }

    //proud net
    bool ProcessLoginResult(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext context, int result, int recommand_channel_idx, string message)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log("<<<<< ProcessLoginResult result:" + result.ToString() + " msg:" + message);
        }

        // The outcome is judged by the message text, not by the result code.
        if ("hash-check-fail" == message)
        {
            if (ServerInfo.IsLoginHashRenewable())
            {
                ServerInfo.InvalidateLoginHash();
                SendLogin();
                return true;
            }
            else
            {
                OnFailLoginHash(String.Empty);
            }
        }
        else
        {
            bool success = false;
            // Example: try_channel_ = 12 and the new server covers 11..20, so 12 is joined as the
            // user's own pick; outside that range the server's recommended channel is used
            // instead.
            if (try_channel_ != -1 && try_channel_ >= min_ch && try_channel_ <= max_ch)
            {
                success = SendJoinChannel(try_channel_, false);
            }
            else
            {
                success = SendJoinChannel(recommand_channel_idx, true);
            }

            // A false return means SendJoinChannel has already stored a new pending channel and
            // disconnected, so the pending value must stay.
            if (success)
                try_channel_ = -1;
        }


        return true;
    }

    /// <summary>
    /// Result 1 is a successful join, -1 only posts the CHAT20 notice and keeps the connection, and
    /// any other value disconnects so Update retries.
    /// </summary>
    bool ProcessJoinChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext context, int result, int channel_idx)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log("<<<<< ProcessJoinChannel result:" + result.ToString());
        }

        if (result == 1)
        {
            // Example: the user picked 5 but the server placed them in 7, so CHAT18 is shown with
            // 5 and channel_idx_ becomes 7.
            if (channel_idx_ != 0 && channel_idx_ != channel_idx)
            {
                string channelSwitchingStr = string.Format(Localization.Localize("CHAT18"), channel_idx_);
                chatList.AppendSystem(0, channelSwitchingStr, string.Empty, 0, true);
                channel_idx_ = channel_idx;
            }
            // Reached after a successful join; SendChat needs only a state other than NotConnected
            // and TryConnect.
            m_state = ChatClient.State.JoinChannel;

            string str = string.Format(Localization.Localize("CHAT1"), channel_idx);
            chatList.AppendSystem(0, str, string.Empty, 0, true);

            channelLabel.text = String.Format(Localization.Localize("CHAT7"), channel_idx);
            cur_channel_idx_ = channel_idx;
        }
        else if (result == -1)
        {
            chatList.AppendSystem(0, Localization.Localize("CHAT20"), String.Empty, 0, true);
        }
        else
        {
            DisConnect(true);
        }
        return true;
    }

    /// <summary>
    /// The payload is read as a flat token stream; unknown keys are skipped, and missing keys keep
    /// the empty or zero defaults declared below.
    /// </summary>
    bool ProcessChatMessage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext context, string message)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log("<<<<< ProcessChatMessage host:" + remote + " msg:" + message);
        }

        JsonReader reader       = new JsonReader(message);
        string nickname         = String.Empty;
        string body             = String.Empty;
        string msgType          = String.Empty;
        long usn                = 0;
        string imgURL           = String.Empty;
        int  thumbnail          = 0;
        int enchant_lv          = 0;

        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "nick"))
            {
                // nick and msg come URI-escaped, matching the escaping SendChat and SendLogin
                // apply before sending.
                nickname = CommonUtil.UnEscapeUriString(JsonUtil.GetValue(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "msg"))
            {
                body = CommonUtil.UnEscapeUriString(JsonUtil.GetValue(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "msg_type"))
            {
                msgType = JsonUtil.GetValue(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "usn"))
            {
                usn = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "img_url"))
            {
                imgURL = JsonUtil.GetValue(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "thumbnail_id"))
            {
                thumbnail = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
            {
                enchant_lv = JsonUtil.GetValueInt(reader);
            }
        }
        reader.Close();

        // 일반 챗은 쌩까버린다
        if (Monster.TManager<GameConfig>.Instance.normalChatting > 0 && String.Compare(msgType, "ANNO") != 0) return true;

        string message2 = String.Empty;
        // Each type expects its own body layout, and GetChatString supplies the format string
        // whose placeholders these arguments fill.
        switch (msgType)
        {
            case "CO":
                chatList.AppendNormalChat(usn, nickname, body, imgURL, thumbnail, DateTime.Now, enchant_lv, true);
                message2 = String.Format("[#id:{0}] {1}", nickname, body);
                chatPreview.SetMessage(usn, message2, false);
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
                // These formats take {0} the nickname and {1} the raw body.
                message2 = String.Format(GetChatString(msgType), nickname, body);
                chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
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
                //[grade]__[name]
                string[] grade = body.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                if (grade.Length > 1)
                {
                    int grade_num = 0;
                    // A non-numeric grade leaves grade_num at 0 instead of throwing.
                    int.TryParse(grade[0], out grade_num);
                    message2 = String.Format(GetChatString(msgType), nickname, CommonUtil.GetCharacterGradeName(grade_num), grade[1]);
                    chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                    chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                }
                else
                {
                    // Without a grade part the raw body fills {2} and 0 fills {1}.
                    message2 = String.Format(GetChatString(msgType), nickname, 0, body);
                    chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                    chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                }
                break;
            case "ANNO":
                message2 = String.Format(GetChatString(msgType), body);
                chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                break;
            case "CHARRWD":
                // The body must be a numeric character id, since int.Parse throws on anything
                // else; an unknown id shows nothing.
                sCharacterData character_data = CharacterDataManager.GetCharacterData(int.Parse(body));
                if (character_data != null)
                {
                    message2 = String.Format(GetChatString(msgType), nickname, CommonUtil.GetCharacterGradeName(character_data.grade), character_data.name);
                    chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                    chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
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
                // The body is a numeric equipment id; an id EquipDataManager doesn't know drops
                // the message.
                EquipData equipData = EquipDataManager.GetEquipData(int.Parse(body));
                if (equipData != null)
                {
                    message2 = String.Format(GetChatString(msgType), nickname, equipData.GetGrade(), equipData.name);
                    chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                    chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                }
                break;
            case "SSNTKT":
            case "SSNRWD":
                SoulStoneData SSdata = SoulStoneDataManager.GetData(int.Parse(body));
                if (SSdata != null)
                {
                    message2 = String.Format(GetChatString(msgType), nickname, SSdata.grade, SSdata.name);
                    chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                    chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                }
                break;
            case "EQUENS_NC":
            case "EQUENS_B":
                {
                    // The body is "value,equipId"; example: "7,1001" looks up item 1001 and places
                    // 7 in {2}. At least two comma parts are needed.
                    string[] splits = body.Split(',');
                    EquipData endata = EquipDataManager.GetEquipData(int.Parse(splits[1]));
                    if (endata != null)
                    {
                        message2 = String.Format(GetChatString(msgType), nickname, endata.name, splits[0]);
                        chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                        chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                    }
                }
                break;
            case "EQUENS_C":
                {
                    string[] splits = body.Split(',');
                    EquipData endata = EquipDataManager.GetEquipData(int.Parse(splits[1]));
                    if (endata != null)
                    {
                        // Same body layout as above, but the grade is inserted too, so the value
                        // moves to {3}.
                        message2 = String.Format(GetChatString(msgType), nickname, endata.GetGrade(), endata.name, splits[0]);
                        chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                        chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                    }
                }
                break;
            case "EQUBYD":
            case "RAIDRWBEYOND":
            case "EQBEYONDIMM":
                {
                    EquipData endata = EquipDataManager.GetEquipData(int.Parse(body));
                    if (endata != null)
                    {
                        message2 = String.Format(GetChatString(msgType), nickname, endata.name);
                        chatList.AppendSystem(usn, message2, imgURL, thumbnail, true);
                        chatPreview.SetSystemMessage(usn, message2, imgURL, thumbnail);
                    }
                }
                break;
            
            // Unlisted types, including any GetChatString knows but this switch doesn't, are
            // ignored.
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Adds a local system line with usn 0; nothing is sent to the server.
    /// </summary>
    public void AppenChatMsg(string msg)
    {
        chatList.AppendSystem(0, msg, string.Empty, 0, true);
    }

    /// <summary>
    /// Maps a message type to its localized format; several types share a key (CHARRWD, EQURWD and
    /// SSNRWD use CHAT17, EQUTKT and SSNTKT use CHAT16). An unmapped type returns an empty string,
    /// so String.Format then produces an empty line.
    /// </summary>
    string GetChatString(string msg_type)
    {
        switch (msg_type)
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
            case "FUSION":
                return Localization.Localize("CHAT25");
            case "SUMMONCHAR":
                return Localization.Localize("CHAT26");
            case "SUMMONITEM":
                return Localization.Localize("CHAT27");
            case "LEQUSEL":
                return Localization.Localize("CHAT30");
            case "RAIDRWD":
                return Localization.Localize("CHAT31");
            case "RAIDPNT":
                return Localization.Localize("CHAT32");
            case "GACHAATACK7":
                return Localization.Localize("CHAT33");
            case "GACHACOMPLEX7":
                return Localization.Localize("CHAT34");
            case "GACHASUPPORT7":
                return Localization.Localize("CHAT35");
            case "GACHADEFENCE7":
                return Localization.Localize("CHAT36");
            case "GACHAFUSION7":
                return Localization.Localize("CHAT37");
            case "SELECTFUSIONMON":
                return Localization.Localize("CHAT38");
            case "EQUENS_NC":
                return Localization.Localize("CHAT39");
            case "EQUBYD":
                return Localization.Localize("CHAT42");
            case "BEYOND":
                return Localization.Localize("CHAT43");
            case "BEYONDIMM":
                return Localization.Localize("CHAT63");
            case "RAIDRWBEYOND":
                return Localization.Localize("CHAT46");
            case "MISSIONMON":
                return Localization.Localize("CHAT48");
            case "MISSIONEQU":
                return Localization.Localize("CHAT49");
            case "GACHATOPLIST":
                return Localization.Localize("CHAT50");
            case "CHARACTEREVOLVE":
                return Localization.Localize("CHAT51");
            case "SELECTIMMORTAL":
                return Localization.Localize("CHAT52");
            case "RECOMMENDBEYONDMONSTER":
                return Localization.Localize("CHAT54");
            case "EQUENS_B":
                return Localization.Localize("CHAT55");
            case "EQUENS_C":
                return Localization.Localize("CHAT56");
            case "PET_EVOLVE":
                return Localization.Localize("CHAT57");
            case "PET_SHOP":
                return Localization.Localize("CHAT58");
            case "GACHATKT_PET":
                return Localization.Localize("CHAT59");
            case "SELECTPET":
                return Localization.Localize("CHAT60");
            case "EXCHANGE":
                return Localization.Localize("CHAT61");
            case "EQUGRW":
                return Localization.Localize("CHAT62");
            case "EQBEYONDIMM":
                return Localization.Localize("CHAT64");
            default:
                break;
        }

        return String.Empty;
    }

    /// <summary>
    /// Stops automatic retries, disconnects, and shows a popup whose OK button calls LoadTitle on
    /// this object by name. In BossRaid or AWRaid modes it also freezes time and drops the in-game
    /// server connection if it is connected.
    /// </summary>
    bool NotifyDuplicatedSession(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
    {
        //로그아웃 끊기!!
        Debug.Log(">>>>> Chat NotifyDuplicatedSession!!");

        m_retry_connect = false;
        DisConnect(true);

        
        //강제 종료 메시지를 보내자.
        PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), gameObject, "LoadTitle");
        
        if (SharedData.GetGameMode(-1) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid)
        {
            // ingame Server강제종료 요청.
            if (BossRaidClient.IsConnectInGameServer())
            {
                // A time scale of 0 halts time-scaled gameplay while the popup is up.
                Time.timeScale = 0;
                Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
            }
        }


        return true;
    }

    /// <summary>
    /// Stops retries and disconnects like a duplicate session, but shows no message.
    /// </summary>
    bool NotifyInspection(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
    {
        Debug.Log(">>>>> Chat NotifyInspection!!");

        m_retry_connect = false;
        DisConnect(true);

        return true;
    }

    /// <summary>
    /// Reconnects only while NotConnected, retries are allowed and the player is not in game.
    /// Example: disconnected at time t with no pending channel, the next server index is tried at
    /// t+10s; with a pending channel, its server is tried at t+2s.
    /// </summary>
    void Update() 
    {
        if (m_state == ChatClient.State.NotConnected && m_retry_connect && CommonUtil.IsInGame() == false)
        {
            TimeSpan timeDelta = DateTime.Now - m_last_disconnected_time;
            
            if(try_channel_ != -1 && timeDelta.TotalSeconds > 2)
            {
                // Each retry starts from a fresh client so no state from the failed connection
                // carries over.
                CreateNetClient();
                TryConnect(try_channel_);
            }
            else if (timeDelta.TotalSeconds > 10)       //연결 10초 실패시 재시도
            {
                CreateNetClient();
                TryConnect();
            }
        }

        // Runs every frame in every state, NotConnected included.
        m_client.FrameMove();
    }

    /// <summary>
    /// Success marks Connected and starts login; failure records the error and marks NotConnected
    /// without calling Disconnect, starting Update's retry timer.
    /// </summary>
    void OnJoinServer(Nettention.Proud.ErrorInfo info, Nettention.Proud.ByteArray replyFromServer)
    {
        if (info.errorType == Nettention.Proud.ErrorType.Ok)
        {
            m_state = ChatClient.State.Connected;
            //proud net - login
            SendLogin();
        }
        else
        {
            if (Debug.isDebugBuild && _showDebugLog_)
            {
                Debug.Log(">>>>> Fail : " + info.errorType.ToString());
            }
            m_last_error = info.errorType;

            //접속 실패
            DisConnect(false);
        }
    }

    /// <summary>
    /// Marks NotConnected so Update can reconnect, and posts the CHAT3 notice to the chat list.
    /// </summary>
    void OnLeaveServer(Nettention.Proud.ErrorInfo info)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> OnLeaveServer!!");
        }
        
        //강제적으로 끊기는걸 바람직하게 처리하기 힘드므로 다시 한번 강제 끊자.
        DisConnect(false);

        //message box 처리
        chatList.AppendSystem(0, Localization.Localize("CHAT3"), String.Empty, 0, true);
    }

    /// <summary>
    /// Any reported error is treated as a lost connection, which lets Update retry.
    /// </summary>
    void OnError(Nettention.Proud.ErrorInfo info)
    {
        m_last_error = info.errorType;
        DisConnect(false);

        Debug.Log(">>>>> OnError " + info.errorType.ToString());
    }

    /// <summary>
    /// Only logs, but refreshing the timestamp delays any pending automatic retry.
    /// </summary>
    void OnWarning(Nettention.Proud.ErrorInfo info)
    {
        if (Debug.isDebugBuild)
            Debug.Log(info.ToString());

        m_last_disconnected_time = DateTime.Now;
    }

    void OnNoRMI(Nettention.Proud.RmiID rmiid)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> [E] No RMI" + rmiid.ToString());
        }
    }

    void OnException(Nettention.Proud.HostID host_id, Exception e)
    {
        if (Debug.isDebugBuild && _showDebugLog_)
        {
            Debug.Log(">>>>> [E] Exception hostid " + host_id.ToString() + " exception " + e.ToString());
        }

        // Like OnWarning, this only pushes back the next automatic retry.
        m_last_disconnected_time = DateTime.Now;
    }

    /// <summary>
    /// P2P membership events are accepted and ignored.
    /// </summary>
    void OnP2PMemberJoin(Nettention.Proud.HostID memberHostID, Nettention.Proud.HostID groupHostID, int memberCount, Nettention.Proud.ByteArray customField)
    {
    }

    void OnP2PMemberLeave(Nettention.Proud.HostID memberHostID, Nettention.Proud.HostID groupHostID, int memberCount)
    {
    }

    /// <summary>
    /// Pausing disconnects but leaves m_retry_connect set, so Update reconnects after resume, at
    /// the next server index unless a channel is pending.
    /// </summary>
    void OnApplicationPause(bool pause) 
    {
        if(pause)
        {
            DisConnect(true);
        }
    }

    /// <summary>
    /// Drops the chat connection on quit through the same path as any other disconnect.
    /// </summary>
    void OnApplicationQuit()
    {
        DisConnect(true);
    }
}
