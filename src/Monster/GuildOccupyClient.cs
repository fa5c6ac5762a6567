/*
 * Runs the client side of a guild territory war over a ProudNet NetClient. An HTTP call fetches
 * login details and a server address, and the client connects. It then logs in, joins the war and
 * loads the room, with each server response sending the next request. Player actions (units,
 * commands, magic books, battle start, death) go to the server, and notifications are routed into
 * the battlefield, level, magic book and UI managers. Damage and heals are batched in a packet
 * queue and flushed from Update, while SharedData's current attack tile decides whether a notice
 * concerns the player's own battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;
using GuildWarC2S;
using GuildWarS2C;
using TORRALOR;
using Monster;
using VoiceTalk.GuildOccupy;

namespace Monster
{
    /// <summary>
    /// One shared instance through TManager; the NetClient with its proxy and stub, and loginInfo_,
    /// live as long as this object, and OnDestroy disconnects.
    /// </summary>
    [GlobalManager]
    class GuildOccupyClient : TManager<GuildOccupyClient>
    {
        /// <summary>
        /// Filled from the HTTP login-by-hash reply before connecting. RequestLogin, ResponseLogin,
        /// ResponseJoinRoom and RequestMissionList all read it, so they must not run before
        /// WWWResponse_LoginByHash succeeds, or they see this empty default.
        /// </summary>
        GuildOccupyPacket.LoginByHash.Detail loginInfo_ = new GuildOccupyPacket.LoginByHash.Detail();
        const int INIT_ROOM_NUMBER = 0;

        /// <summary>
        /// Batches outgoing damage. stackTime counts down in Update, stackCount counts down per
        /// StackPacket, and totalDamage is the net sum with heals negative; a stackTime of zero or
        /// less turns batching off.
        /// </summary>
        uPacketQueue _packetQueue;
        TorraLorInt[] m_server_ip;

        public List<sServerInfo> m_server_list;

        public enum LobbyState
        {
            eCreateRoom = 0,
            eQuickJoin,
            eMax
        }

        /// <summary>
        /// Goes to TryConnect in TryConnect(ip, port), to Connected in OnJoinServer on success, to
        /// TryDisConnect in DisConnect, and back to NotConnected on leave, error or failed join;
        /// only Connected counts for IsConnect.
        /// </summary>
        public enum State
        {
            NotConnected = 0,
            TryConnect,
            Connected,
            TryDisConnect
        }

        public class sServerInfo
        {
            public string server_ip = string.Empty;
            public int min;
            public int max;
            public int port;
        }

        State m_state;
        NetClient m_client;
        ErrorType m_last_error;
        RmiContext m_context;

        /// <summary>
        /// Peers in the P2P group other than this client; OnP2PMemberJoin leaves out m_remoteID,
        /// which OnJoinServer sets to the local host ID.
        /// </summary>
        List<HostID> m_memberHostID;
        HostID m_groupHostID;
        HostID m_remoteID;

        bool m_invalidSession = false;

        /// <summary>
        /// The proxy sends C-&gt;S calls and the stub dispatches S-&gt;C ones; both are attached to
        /// m_client in InitializeNetClient, and the stub's delegates decide which method here
        /// handles each message.
        /// </summary>
        GuildWarC2S.Proxy m_proxyC2S;
        GuildWarS2C.Stub m_stubS2C;

        /// <summary>
        /// Creates the collections and RMI objects but no NetClient; OnAwake builds that, so
        /// anything using m_client before OnAwake would meet null.
        /// </summary>
        public GuildOccupyClient()
        {
            _packetQueue = new uPacketQueue();
            m_server_ip = new TorraLorInt[4];
            m_server_list = new List<sServerInfo>();
            m_context = new RmiContext();
            m_memberHostID = new List<HostID>();

            m_proxyC2S = new GuildWarC2S.Proxy();
            m_stubS2C = new GuildWarS2C.Stub();
        }

        public bool IsConnect()
        {
            return (m_state == State.Connected) ? true : false;
        }

        /// <summary>
        /// Resets m_invalidSession so OnLeaveServer takes its normal teardown path unless the flag
        /// is set again after enabling.
        /// </summary>
        public override void OnEnable()
        {
            m_invalidSession = false;
            base.OnEnable();
        }

        /// <summary>
        /// Peer and group IDs are cleared first so nothing refers to the old P2P group; DisConnect
        /// then closes the connection and leaves the voice room.
        /// </summary>
        void OnDestroy()
        {
            m_memberHostID?.Clear();
            m_groupHostID = HostID.HostID_None;
            m_remoteID = HostID.HostID_None;
            DisConnect();
        }

        /// <summary>
        /// Marks TryDisConnect before asking NetClient to disconnect; OnLeaveServer later sets
        /// NotConnected. m_client must already exist, which OnAwake ensures.
        /// </summary>
        public void DisConnect()
        {
            Debug.Log("GuildDisConnected!!");
            m_state = State.TryDisConnect;
            m_client.Disconnect();
            VoiceTalk.GuildOccupy.GuildOccupyVoiceTalkController.instance.LeaveRoom();

        }

        /// <summary>
        /// On return from background during a battle, asks the server for the remaining battle time
        /// and pumps FrameMove at once, so network events are handled now rather than at the next
        /// FixedUpdate.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (CommonUtil.IsInGame() && pause == false)
            {
                SendRemaindBattleTime();
                ManualFrameMove();
            }
        }

        /// <summary>
        /// Fills the four m_server_ip entries, then creates and wires the NetClient;
        /// InitializeNetClient must run here before any TryConnect, which uses m_client.
        /// </summary>
        protected override void OnAwake()
        {
            m_server_ip[0] = new TorraLorInt(203);
            m_server_ip[1] = new TorraLorInt(0);
            m_server_ip[2] = new TorraLorInt(113);
            m_server_ip[3] = new TorraLorInt(100);
            InitializeNetClient();
            ReadSendDamagePacketCnt();
        }

        /// <summary>
        /// Returns the server clock in milliseconds as tracked by NetClient, or 0 if the client was
        /// never created.
        /// </summary>
        public Int64 GetServerTime()
        {
            return (m_client != null) ? m_client.GetServerTimeMs() : 0;
        }

        /// <summary>
        /// Sets the shared reliable RMI context with a relay ratio of 0, creates the NetClient and
        /// binds connection, error and P2P handlers, then attaches proxy and stub. Stub delegates
        /// map each S-&gt;C message to a handler here and must be in place before Connect, since
        /// messages can arrive right after joining.
        /// </summary>
        void InitializeNetClient()
        {
            m_context = RmiContext.ReliableSend;
            m_context.forceRelayThresholdRatio = 0;
            m_client = new NetClient();
            m_client.JoinServerCompleteHandler = OnJoinServer;
            m_client.LeaveServerHandler = OnLeaveServer;
            m_client.ErrorHandler = OnError;
            m_client.ExceptionHandler = OnException;
            m_client.NoRmiProcessedHandler = OnNoRMI;
            m_client.P2PMemberJoinHandler = OnP2PMemberJoin;
            m_client.P2PMemberLeaveHandler = OnP2PMemberLeave;
            m_client.WarningHandler = OnWarning;

            m_client.AttachProxy(m_proxyC2S);
            m_client.AttachStub(m_stubS2C);

            // S->C
            m_stubS2C.ResponseLogin = ResponseLogin;
            m_stubS2C.ResponseJoinGuildWar = ResponseJoinGuildWar;
            // The room-info message is handled by ResponseJoinRoom; the OnResponseRoomInfo
            // property can replace this binding from outside.
            m_stubS2C.ResponseRoomInfo = ResponseJoinRoom;
            m_stubS2C.ResponsePlaceUnitOnTile = ResponsePlaceUnitOnTile;
            m_stubS2C.ResponseWithdrawUnitOnTile = ResponseWithdrawUnitOnTile;
            m_stubS2C.NotifyTileInfo = NotifyTileInfo;
            m_stubS2C.ResponseMyInfo = ResponseMyInfo;
            m_stubS2C.NotifyMyInfo = NotifyMyInfo;
            m_stubS2C.NotifyAddBattleMember = NotifyAddBattleMember;
            m_stubS2C.NotifyRemoveBattleMember = NotifyRemoveBattleMember;
            m_stubS2C.NotifyGameOver = NotifyGameOver;
            m_stubS2C.NotifyDefenseUnit = NotifyDefenseUnit;
            m_stubS2C.ResponseCommand = ResponseCommand;
            m_stubS2C.NotifyCommand = NotifyCommand;
            m_stubS2C.ResponseBattleStart = ReceiveBattleStart;
            m_stubS2C.NotifyDamage = ReceiveNotifyDamage;
            m_stubS2C.ResponseDamage = ResponseDamage;
            m_stubS2C.NotifyChangeUnit = ReceiveNotifyChangeUnit;
            m_stubS2C.NotifyBattleTimeOut = ReceiveNotifyBattleTimeOut;
            m_stubS2C.NotifyBattleEnd = ReceiveNotifyBattleEnd;
            m_stubS2C.ResponseValidateBattle = ResponseValidateBattle;
            m_stubS2C.ResponseUseMagicBook = ResponseUseMagicBook;
            m_stubS2C.ResponseSelectMagicBook = ResponseSelectMagicBook;
            m_stubS2C.NotifyGuildResourceInfo = NotifyGuildResourceInfo;
            m_stubS2C.NotifyBothGuildResourceInfo = NotifyBothGuildResourceInfo;
            m_stubS2C.NotifyMagicBookStart = NotifyMagicBookStart;
            m_stubS2C.NotifyMagicBookExpired = NotifyMagicBookExpired;
            m_stubS2C.NotifyMagicBookInfo = NotifyMagicBookInfo;
            m_stubS2C.ResponseTileMagicBookReward = ResponseTileMagicBookReward;
            m_stubS2C.ResponseRemindBattleTime = ResponseRemindBattleTime;
            m_stubS2C.NotifyMyContribution = NotifyMyContribution;
            m_stubS2C.NotifyOnlineUserCount = NotifyOnlineUserCount;
        }

        /// <summary>
        /// Forwards an expired host authority notice as a global raid event and returns true so the
        /// message counts as handled.
        /// </summary>
        public bool ProcessExpiredHostAuthority(HostID remote, RmiContext rmiContext)
        {
            EventManager.SendEvent(GlobalEvents.Event_Raid_ProcessExpiredHostAuthority, true);
            return true;
        }

        /// <summary>
        /// FrameMove is where NetClient delivers received RMIs and events to the handlers above, on
        /// the calling thread; this lets callers pump it outside FixedUpdate.
        /// </summary>
        public void ManualFrameMove()
        {
            if (m_client != null)
                m_client.FrameMove();
        }

        /// <summary>
        /// Pumps the NetClient each physics step, so all S-&gt;C handlers in this class run on
        /// Unity's main thread at the fixed rate.
        /// </summary>
        public void FixedUpdate()
        {
            if (m_client != null)
                m_client.FrameMove();
        }

        /// <summary>
        /// Flushes the damage batch when its timer runs out or enough packets are stacked. With
        /// packetStackTime 0.5 and packetStackCount 10, after 0.5 s or 10 StackPacket calls,
        /// whichever comes first, the counters reset and RequestDamage sends the sum. A stackTime
        /// of zero or less means no batching is active and nothing happens.
        /// </summary>
        public void Update()
        {
            if (_packetQueue.stackTime <= 0)
                return;

            _packetQueue.stackTime -= Time.deltaTime;
            if (_packetQueue.stackTime <= 0 || _packetQueue.stackCount <= 0)
            {
                // Both counters are reset before sending so the next batch starts fresh even when
                // RequestDamage returns early on a zero total.
                _packetQueue.stackTime = SharedData.packetStackTime;
                _packetQueue.stackCount = SharedData.packetStackCount;
                RequestDamage();
            }
        }

        /// <summary>
        /// Completion of the connect started in TryConnect(ip, port). On success it records the
        /// local host ID and sends RequestLogin, starting the login chain; on failure it shows a
        /// popup, a localized text for a TCP connect failure and the raw error name otherwise.
        /// </summary>
        void OnJoinServer(Nettention.Proud.ErrorInfo info, ByteArray replyFromServer)
        {
            Debug.Log("OnJoinServer");
            if (info.errorType == ErrorType.Ok)
            {
                m_state = State.Connected;
                // Stored so the P2P join and leave handlers can tell this client apart from other
                // members.
                m_remoteID = m_client.LocalHostID;

                RequestLogin();
            }
            else
            {
                ProgressUI.instance.Hide();
                Debug.Log(("Fail : " + info.errorType));
                m_state = State.NotConnected;
                m_last_error = info.errorType;

                switch (m_last_error)
                {
                    case ErrorType.TCPConnectFailure:
                        PopupUI.instance.ShowOk(Localization.instance.GetStatic("RAID54"), gameObject, "DestroyAllObject");
                        break;
                    default:
                        PopupUI.instance.ShowOk(m_last_error.ToString(), gameObject, "DestroyAllObject");
                        break;
                }
            }
        }

        void DestroyAllObject()
        {
        }

        /// <summary>
        /// Runs on any leave of the server. It leaves voice chat and drops peers, then either
        /// schedules TryConnect one second later (invalid-session case) or tears down battlefield
        /// and magic book state. In a battle it pauses the level and offers an exit, or only
        /// reserves the leave while loading; in the lobby it offers going back a scene or reserves
        /// the leave.
        /// </summary>
        void OnLeaveServer(ErrorInfo info)
        {
            VoiceTalk.GuildOccupy.GuildOccupyVoiceTalkController.instance.LeaveRoom();
            Debug.Log("OnLeaveServer!!");

            m_state = State.NotConnected;

            m_memberHostID.Clear();

            if (m_invalidSession)
            {
                // The flag is cleared after scheduling so one leave causes one retry; the return
                // skips the teardown below.
                Invoke("TryConnect", 1f);
                m_invalidSession = false;
                return;
            }

            if (GuildBattleFieldManager.IsCreate())
            {
                GuildBattleFieldManager.Instance.Clear();
                Destroy(GuildBattleFieldManager.Instance.gameObject);
            }

            if (MagicBookManager.IsCreate())
            {
                MagicBookManager.Instance.ClearAll();

            }
            // Resets the current attack tile so later notifications no longer match a battle of
            // this client.
            SharedData.initCurrAttackTileIndex();
            var scene_param = LobbySceneBase.GetCurrentScene();
            if(PopupUI.IsShow())
            {
                PopupUI.instance.Hide();
            }
            {
                if (CommonUtil.IsInGame())
                {
                    // While the guild occupy level is loading, SharedData.reserveLeaveServer
                    // records the leave instead of showing the popup now.
                    if (SharedData.guildoccupyLoading)
                    {
                        SharedData.reserveLeaveServer = true;
                    }
                    else
                    {

                        LevelManager.instance.SetUpdateEnabled(false);
                        LevelManager.instance.SetControlEnabled(false);
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_48"), this.gameObject, "ExitToGuildLobby");
                    }
                }
                else
                {
                    // Traced: the outer expression is false when the current scene is
                    // GuildBattleField or when both LevelBase.instance and LevelBase_pvp.instance
                    // exist, and only then is the popup shown; otherwise the leave is only
                    // reserved.
                    if (((scene_param != LobbyScene.GuildBattleField) && 
                        (LevelBase.instance == null || LevelBase_pvp.instance == null)) == false)
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_48"), this.gameObject, "SwitchToPrevScene");                        
                    }
                    else
                    {
                        SharedData.reserveLeaveServer = true;
                    }
                }
            }
        }

        /// <summary>
        /// Popup callback: closes the magic book select and tile popups if open before leaving the
        /// scene.
        /// </summary>
        void SwitchToPrevScene()
        {
            if (GuildMagicBookSelect.IsShow())
                GuildMagicBookSelect.instance.Close();
            if (GuildBattleFieldTilePopup.IsShow())
                GuildBattleFieldTilePopup.instance.OnClickClose();

            LobbySceneBase.instance.SwitchToPrevScene();
        }

        /// <summary>
        /// Any reported error marks the client not connected and keeps the code for GetLastError;
        /// it neither disconnects nor shows UI.
        /// </summary>
        void OnError(ErrorInfo info)
        {
            m_state = State.NotConnected;
            m_last_error = info.errorType;
        }

        void OnWarning(ErrorInfo info)
        {
            Debug.Log(info.ToString());
        }

        void OnNoRMI(RmiID rmiid)
        {
            Debug.Log("[E] No RMI" + rmiid);
        }

        void OnException(HostID host_id, System.Exception e)
        {
            Debug.Log("[E] Exception hostid " + host_id + " exception " + e);
        }

        /// <summary>
        /// Adds every member but this client, so the list holds remote peers only; the group ID is
        /// taken from the latest join.
        /// </summary>
        void OnP2PMemberJoin(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField)
        {
            if (m_remoteID != memberHostID)
            {
                m_memberHostID.Add(memberHostID);
            }

            m_groupHostID = groupHostID;
            Debug.Log("JoinP2P : memberHostID(" + memberHostID + ")");
        }

        /// <summary>
        /// When this client itself leaves, the whole peer list is dropped; otherwise only that
        /// member is removed, and removing an ID not in the list does nothing.
        /// </summary>
        void OnP2PMemberLeave(HostID memberHostID, HostID groupHostID, int memberCount)
        {
            if (memberHostID == m_remoteID)
            {
                m_memberHostID.Clear();
                groupHostID = HostID.HostID_None;
            }
            else
            {
                m_memberHostID.Remove(memberHostID);
                groupHostID = (m_memberHostID.Count == 0) ? HostID.HostID_None : groupHostID;
            }
        }

        public ErrorType GetLastError()
        {
            return m_last_error;
        }

        public void TryConnect()
        {
            ProgressUI.instance.Show();
        }

        /// <summary>
        /// Starts an asynchronous connect: a true result from Connect only means the attempt
        /// started, and the outcome arrives in OnJoinServer. An existing connection is dropped
        /// first, and the client uses the multithreaded worker model with the protocol version from
        /// NetClientProtocolVersion.
        /// </summary>
        void TryConnect(string ip, ushort port)
        {
            if (m_state == State.Connected)
            {
                m_client.Disconnect();
            }

            m_state = State.TryConnect;

            var connectionInfo = new NetConnectionParam();
            connectionInfo.serverIP = ip;
            connectionInfo.serverPort = port;
            connectionInfo.netWorkerThreadModel = ThreadModel.ThreadModel_MultiThreaded;
            connectionInfo.protocolVersion = NetClientProtocolVersion.version;

            try
            {
                ErrorInfo errorInfo = new ErrorInfo();

                // When the attempt cannot start, the overlay is hidden and the method returns with
                // the state left at TryConnect.
                if (false == m_client.Connect(connectionInfo, errorInfo))
                {
                    ProgressUI.instance.Hide();
                    Debug.Log(">>>>> network connect error");
                    return;
                }
            }
            catch (System.Exception e)
            {
                // An exception is logged and execution falls through to the end, so m_last_error
                // is still reset to Ok.
                ProgressUI.instance.Hide();
                Debug.Log(e.Message);
            }


            Debug.Log("Start TryConnect.....8");

            m_last_error = ErrorType.Ok;
            Debug.Log("RaidClient::TryConnect");
        }

        public void JoinChannel(int channel_idx)
        {
        }

        public State GetConnectionStatus()
        {
            return m_state;
        }

        /// <summary>
        /// Reads or replaces the stub delegate for room info; setting it takes the place of
        /// ResponseJoinRoom for this message.
        /// </summary>
        public GuildWarS2C.Stub.ResponseRoomInfoDelegate OnResponseRoomInfo
        {
            set { m_stubS2C.ResponseRoomInfo = value; }
            get { return m_stubS2C.ResponseRoomInfo; }
        }
        /// <summary>
        /// Voice talk ID and online member notices have no handler set in this class; other code
        /// wires them through these properties before they arrive.
        /// </summary>
        public GuildWarS2C.Stub.NotifyVoiceTalkIDDelegate OnNotifyVoiceTalkID
        {
            set { m_stubS2C.NotifyVoiceTalkID = value; }
            get { return m_stubS2C.NotifyVoiceTalkID; }
        }

        public GuildWarS2C.Stub.NotifyAddOnlineMemberDelegate OnNotifyAddOnlineMember
        {
            set { m_stubS2C.NotifyAddOnlineMember = value; }
            get { return m_stubS2C.NotifyAddOnlineMember; }
        }
        public GuildWarS2C.Stub.NotifyRemoveOnlineMemberDelegate OnNotifyRemoveOnlineMember
        {
            set { m_stubS2C.NotifyRemoveOnlineMember = value; }
            get { return m_stubS2C.NotifyRemoveOnlineMember; }
        }

        /// <summary>
        /// Sends the member's voice talk ID over the shared reliable context; the long usn is cast
        /// to ulong, so a negative value becomes a large unsigned number.
        /// </summary>
        public bool RequestUpdateVoicetalkID(long usn, int voicetalkID)
        {
            return m_proxyC2S.RequestSetVoiceTalkID(HostID.HostID_Server, m_context, (ulong)usn , voicetalkID);
        }



        /// <summary>
        /// Converts one deck entry from the HTTP login data into the RMI struct. Casts are
        /// unchecked, so byte fields keep only the low 8 bits: a level of 300 would be sent as 44.
        /// </summary>
        GwDeckChar MakeDeckChar(GuildOccupyPacket.LoginByHash.DeckInfo info)
        {
            GwDeckChar gwinfo = new GwDeckChar();
            gwinfo.char_index = (uint)info.ctype;
            gwinfo.costume_id = (uint)info.costume_id;
            gwinfo.lv = (byte)info.lv;
            gwinfo.enchant_lv = (byte)info.enchant;
            gwinfo.aggro_type = (byte)info.strategy;

            return gwinfo;
        }

        /// <summary>
        /// Converts the login pet data into the RMI pet struct, with the enchant level narrowed to
        /// a byte.
        /// </summary>
        GwPet MakePet(GuildOccupyPacket.LoginByHash.PetInfo info)
        {
            GwPet gwinfo = new GwPet();
            gwinfo.pet_no = (UInt64)info.pet_no;
            gwinfo.pet_id = (uint)info.pet_id;
            gwinfo.enchant_lv = (byte)info.enchant_lv;

            return gwinfo;
        }

        /// <summary>
        /// First request after a successful join. Observers (IsJoin false) send an empty deck,
        /// while participants need all three deck slots; if any is missing the method returns
        /// without sending or showing the overlay. The pet is always built, the nickname is
        /// URI-escaped and the grade cast to byte.
        /// </summary>
        public void RequestLogin()
        {
            Debug.Log("C->S RequestLogin");

            List<GwDeckChar> deck = new List<GwDeckChar>();
            GwPet pet = null;
            MyData myinfo = FriendManager.instance.myData;
            if (GuildBattleFieldDataManager.instance.IsJoin)
            {
                if (loginInfo_.deck_list.deck_1 == null ||
                    loginInfo_.deck_list.deck_2 == null ||
                    loginInfo_.deck_list.deck_3 == null)
                    return;

                deck.Add(MakeDeckChar(loginInfo_.deck_list.deck_1));
                deck.Add(MakeDeckChar(loginInfo_.deck_list.deck_2));
                deck.Add(MakeDeckChar(loginInfo_.deck_list.deck_3));
            }
            pet = MakePet(loginInfo_.deck_list.petinfo);
            ProgressUI.instance.Show();

            m_proxyC2S.RequestLogin(
                HostID.HostID_Server,
                m_context,
                loginInfo_.key,
                myinfo.guildData.gid,
                (ulong)loginInfo_.usn,
                CommonUtil.EscapeUriString(loginInfo_.origin_nick),
                loginInfo_.timestamp,
                deck,
                pet,
                (byte)FriendManager.instance.myData.guildData.my_grade
                );
        }



        public void RequestPlaceUnitOnTile(byte tile_index, ulong placementHp)
        {
            Debug.Log("C->S RequestPlaceUnitOnTile : INDEX " + tile_index + ", hp : " + placementHp);
            ProgressUI.instance.Show();
            m_proxyC2S.RequestPlaceUnitOnTile(HostID.HostID_Server, RmiContext.ReliableSend, tile_index, placementHp);
        }

        public void RequestWithdrawUnitOnTile(byte tile_index)
        {
            Debug.Log("C->S RequestWithdrawUnitOnTile : INDEX " + tile_index);
            ProgressUI.instance.Show();
            m_proxyC2S.RequestWithdrawUnitOnTile(HostID.HostID_Server, RmiContext.ReliableSend, tile_index);
        }

        public void RequestMyInfo()
        {
            m_proxyC2S.RequestMyInfo(HostID.HostID_Server, RmiContext.ReliableSend);
        }

        public void RequestCommand(byte tile_index)
        {
            m_proxyC2S.RequestCommand(HostID.HostID_Server, RmiContext.ReliableSend, tile_index);
        }

        public void RequestCancelCommand(byte tile_index)
        {
            m_proxyC2S.RequestCancelCommand(HostID.HostID_Server, RmiContext.ReliableSend, tile_index);
        }

        // S->C

        public bool ResponseLogin(HostID remote, RmiContext rmiContext,
		  eGwERROR error
		 )
        {
            // Second step of the chain: on success it registers the voice listener and asks to
            // join the war with the selected mode and loginInfo_'s match number. Errors go first
            // to ErrorHandler, which shows a localized popup for known codes; unknown codes show
            // the enum name.
            Debug.Log("S->C ResponseLogin error : " + error.ToString());
            ProgressUI.instance.Hide();
            if (error == eGwERROR.eGwERROR_NONE)
            {
                VoiceTalk.GuildOccupy.GuildOccupyVoiceTalkController.instance.RegistVoiceTalkListener();
                m_proxyC2S.RequestJoinGuildWar(HostID.HostID_Server, m_context, (int)GuildBattleFieldDataManager.SelectMode, (ulong)loginInfo_.match_no);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// Third step: the player is an observer exactly when not joining; room info is then
        /// requested, and the reply reaches ResponseJoinRoom.
        /// </summary>
        public bool ResponseJoinGuildWar(HostID remote, RmiContext rmiContext,
		  eGwERROR error
		 )
        {
            Debug.Log("S->C ResponseJoinGuildWar error : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldManager.Instance.IsObserver = !GuildBattleFieldDataManager.instance.IsJoin;
                m_proxyC2S.RequestRoomInfo(HostID.HostID_Server, m_context);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// Last step: enemy name, grade and guild ID come from loginInfo_, ours from FriendManager;
        /// they are set before the room and both teams' magic book info are applied.
        /// </summary>
        public bool ResponseJoinRoom(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		 GwRoomInfo room_info)
        {
            Debug.Log("S->C ResponseJoinRoom error : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldManager.Instance.EnemyTeamInfo.name = loginInfo_.opponent_guild_name;
                GuildBattleFieldManager.Instance.EnemyTeamInfo.grade = loginInfo_.opponent_guild_level;
                GuildBattleFieldManager.Instance.EnemyTeamInfo.gid = loginInfo_.opponent_gid;

                GuildBattleFieldManager.Instance.MyTeamInfo.name = FriendManager.instance.myData.guildData.name;
                GuildBattleFieldManager.Instance.MyTeamInfo.grade = FriendManager.instance.myData.guildData.level;
                GuildBattleFieldManager.Instance.MyTeamInfo.gid = FriendManager.instance.myData.guildData.gid;

                GuildBattleFieldManager.Instance.SetRoomInfo(ref room_info);

                MagicBookManager.Instance.UpdateMagicBookInfo(room_info.blue_magic_book_info, room_info.red_magic_book_info);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// Hides the overlay shown by RequestPlaceUnitOnTile; on success it updates the tile and
        /// own info, then refreshes occupy missions over HTTP.
        /// </summary>
        public bool ResponsePlaceUnitOnTile(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		  GwFieldTile field_tile,
		  GwMyInfo my_info
		 )
        {
            ProgressUI.instance.Hide();
            Debug.Log("S->C ResponsePlaceUnitOnTile error : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldManager.Instance.UpdateStorageTileData(field_tile);
                GuildBattleFieldManager.Instance.UpdateMyInfo(ref my_info);
                RequestMissionList((int)eMissionTypeGuild.eMT_GUILD_OCCUPY);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// Same shape as placement, with own info applied before the tile and no mission refresh.
        /// </summary>
        public bool ResponseWithdrawUnitOnTile(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		  GwFieldTile field_tile,
		  GwMyInfo my_info
		 )
        {
            ProgressUI.instance.Hide();
            Debug.Log("S->C ResponseWithdrawUnitOnTile error : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldManager.Instance.UpdateMyInfo(ref my_info);
                GuildBattleFieldManager.Instance.UpdateStorageTileData(field_tile);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// tile_index is only used for the log; UpdateStorageTileData gets just field_tile.
        /// </summary>
        public bool NotifyTileInfo(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  GwFieldTile field_tile
		 )
        {
            Debug.Log("S->C NotifyTileInfo : index " + tile_index);
            GuildBattleFieldManager.Instance.UpdateStorageTileData(field_tile);
            return true;
        }

        public bool ResponseMyInfo(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		  GwMyInfo my_info
		 )
        {
            Debug.Log("S->C ResponseMyInfo error : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldManager.Instance.UpdateMyInfo(ref my_info);
            }
            else
            {
                if (ErrorHandler(error))
                    return true;

                PopupUI.instance.ShowOk(error.ToString());
            }

            return true;
        }

        /// <summary>
        /// notify_type is passed through so the manager can update by kind; the logged error is
        /// always NONE.
        /// </summary>
        public bool NotifyMyInfo(HostID remote, RmiContext rmiContext,
		  GwMyInfo my_info, byte notify_type)
        {
            Debug.Log("S->C NotifyMyInfo error : " + eGwERROR.eGwERROR_NONE.ToString());
            GuildBattleFieldManager.Instance.UpdateMyInfoByType(ref my_info, notify_type);
            return true;
        }

        /// <summary>
        /// Besides updating the tile, refreshes the attack info panel's member count, but only when
        /// in game on that same tile and the panel exists.
        /// </summary>
        public bool NotifyAddBattleMember(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  byte team_color,
		  GwBattleUserInfo user_info)
        {
            Debug.Log("S->C NotifyAddBattleMember index : " + tile_index + ", team : " + team_color);
            GuildBattleFieldManager.Instance.AddBattleMember(tile_index, team_color, user_info);

            bool isAttackTile = CommonUtil.IsInGame() && SharedData.currAttackTileIndex == tile_index;
            if(isAttackTile && null != GuildOccupyAttackInfo.instance)
            {
                GuildOccupyAttackInfo.instance.RefreshAttackInfo_MemberCount(tile_index);
            }

            return true;
        }

        public bool NotifyRemoveBattleMember(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  byte team_color,
		  ulong usn)
        {
            Debug.Log("S->C NotifyRemoveBattleMember index : " + tile_index + ", team : " + team_color + ", usn : " + usn);
            GuildBattleFieldManager.Instance.RemoveBattleMember(tile_index, team_color, usn);

            return true;
        }

        /// <summary>
        /// Adds an end entry to the field log, then branches. In game with the level loading or in
        /// no state, the game over is parked in the reserve record. In any other state except
        /// GAME_START the level stops and a popup leads back; in GAME_START only reserveGameOver is
        /// set. Outside a game, the result popup opens unless a battle is starting, when it is
        /// reserved.
        /// </summary>
        public bool NotifyGameOver(HostID remote, RmiContext rmiContext)
        {
            Debug.Log("S->C NotifyGameOver");
            GuildBattleFieldManager.Instance.AddLog(new GuildBFSystemLog("GUILD_FIELD_LOG_2"));
            if (CommonUtil.IsInGame())
            {
                var currState = LevelManager.instance.GetPvPState();

                if (null == LevelManager.instance || E_PVP_STATE.ePS_GAME_LOADING == currState || E_PVP_STATE.ePS_NONE == currState)
                {
                    if (SharedData._guildReserveData == null)
                        SharedData._guildReserveData = new uGuildReserveData();
                    SharedData._guildReserveData._reserveType = E_RESERVE_TYPE.eRT_GAME_OVER;
                    return true;
                }

                if (null != LevelManager.instance && E_PVP_STATE.ePS_GAME_START != currState)
                {
                    LevelManager.instance.StopGame();
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_45"), gameObject, "GotoBattleFieldLobby");
                }
                else if (null != LevelManager.instance && E_PVP_STATE.ePS_GAME_START == currState)
                {
                    SharedData.reserveGameOver = true;
                }
            }
            else
            {
                if (false == SharedData.battleStart)
                {
                    Debug.Log("GuildOccupyClent.cs - NotifyGameOver");
                    BattleFieldResultPopup.ShowPopup(true, null, string.Empty);
                }
                else
                {
                    if (SharedData._guildReserveData == null)
                        SharedData._guildReserveData = new uGuildReserveData();
                    SharedData._guildReserveData._reserveType = E_RESERVE_TYPE.eRT_GAME_OVER;
                }
            }

            return true;
        }

        public bool NotifyDefenseUnit(HostID remote, RmiContext rmiContext,
	      byte tile_index,
	      GwDefenseUnit defense_unit)
        {
            Debug.Log("S->C NotifyDefenseUnit");
            GuildBattleFieldManager.Instance.UpdateDefenceHP(tile_index, defense_unit.unit_index, defense_unit.current_hp, defense_unit.max_hp);
            return true;
        }

        /// <summary>
        /// Only a not-enough-command error raises a UI event; success and other errors are only
        /// logged.
        /// </summary>
        public bool ResponseCommand(HostID remote, RmiContext rmiContext,
		  eGwERROR error)
        {
            Debug.Log("S->C ResponseCommand : " + error.ToString());
            if (error == eGwERROR.eGwERROR_NOT_ENOUGH_COMMAND)
            {
                EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_COMMAND_ERROR);
            }

            return true;
        }

        /// <summary>
        /// Blue and red command types for the tile go straight to the battlefield manager.
        /// </summary>
        public bool NotifyCommand(HostID remote, RmiContext rmiContext,
		  byte tile_index, byte blue_command_type, byte red_command_type)
        {
            Debug.Log("S->C NotifyCommand : " + tile_index + ", blue : " + blue_command_type + ", red : " + red_command_type);

            GuildBattleFieldManager.Instance.UpdateTileCommand(tile_index, blue_command_type, red_command_type);

            return true;
        }

        /// <summary>
        /// Adds one value to the batch: the net total grows (heals arrive negative), the remaining
        /// count drops by one and the value is kept for the log. With stackCount 3, calls with 100
        /// then -40 give total 60 and count 1.
        /// </summary>
        void StackPacket(long a_damage)
        {
            _packetQueue.totalDamage += a_damage;
            _packetQueue.stackCount--;
            _packetQueue.AddDamageListLog(a_damage);
        }

        /// <summary>
        /// Sends the batched net value for the current attack tile and defender. If the net is 0,
        /// for example 50 damage and 50 heal, nothing is sent and the queue is kept. With
        /// packetSendLog on, the values are joined by commas, so 100 and -40 give "100,-40";
        /// otherwise an empty log string goes out. The queue is cleared after sending.
        /// </summary>
        public void RequestDamage()
        {
            if (_packetQueue.totalDamage == 0)
                return;

            System.Text.StringBuilder _damageListLog = new System.Text.StringBuilder(200);

            if (SharedData.packetSendLog == true)
            {
                List<long> _damageList = _packetQueue.GetPacketDataList();

                for (int i = 0; i < _damageList.Count; ++i)
                {
                    long value = _damageList[i];
                    _damageListLog.Append(value);
                    if(i < _damageList.Count - 1)
                        _damageListLog.Append(",");
                }
            }

            m_proxyC2S.RequestDamage(HostID.HostID_Server, m_context, (byte)SharedData.currAttackTileIndex, (byte)(SharedData.currDefenderIndex), _packetQueue.totalDamage, _damageListLog.ToString());
            Debug.Log("C->S RequestDamage : " + _packetQueue.totalDamage + " damageList : " + _damageListLog.ToString());

            InitPacketQueue();
        }

        /// <summary>
        /// Asks to start a battle on the current attack tile against the current defender; the
        /// reply comes to ReceiveBattleStart.
        /// </summary>
        public void SendBattleStart()
        {
            m_proxyC2S.RequestBattleStart(HostID.HostID_Server, m_context, (byte)SharedData.currAttackTileIndex, (byte)(SharedData.currDefenderIndex));
            Debug.Log("C->S RequestBattleStart : " + SharedData.currAttackTileIndex + ", " + (SharedData.currDefenderIndex));
        }

        /// <summary>
        /// Heals go into the same batch as negative damage: a heal of 30 is stacked as -30.
        /// </summary>
        public void SendHeal(long a_heal)
        {
            StackPacket(a_heal * -1);
        }

        /// <summary>
        /// Sums the list and stacks it as one negative entry, so [10, 20] counts as a single -30
        /// toward stackCount.
        /// </summary>
        public void SendHealList(List<long> a_healList)
        {
            long healCumul = 0;
            for (int i = 0; i < a_healList.Count; ++i)
            {
                healCumul += a_healList[i];
            }

            StackPacket(healCumul * -1);
        }

        /// <summary>
        /// Sums the list and stacks one entry; an empty list adds 0 but still uses one stack slot.
        /// </summary>
        public void SendDamageList(List<long> a_damageList)
        {
            long damageCumul = 0;
            for (int i = 0; i < a_damageList.Count; ++i)
            {
                damageCumul += a_damageList[i];
            }

            StackPacket(damageCumul);
        }

        public void SendDamage(long a_damage)
        {
            StackPacket(a_damage);
        }

        /// <summary>
        /// When not connected, the battle end is produced locally by calling ReceiveNotifyBattleEnd
        /// with capture state 0 and no tile or magic book data. When connected, the level is set to
        /// GAME_OVER first, so later change-unit or battle-end notices take their skip branch, and
        /// then the death is reported.
        /// </summary>
        public void SendDead()
        {
            if (!IsConnect())
            {
                ReceiveNotifyBattleEnd(HostID.HostID_Server, m_context, (byte)(SharedData.currAttackTileIndex), 0, null, null, null, null, null, 0);
            }
            else
            {
                if (null != LevelManager.instance)
                    LevelManager.instance.SetPVPState(E_PVP_STATE.ePS_GAME_OVER);

                m_proxyC2S.RequestDead(HostID.HostID_Server, m_context, (byte)(SharedData.currAttackTileIndex));
            }

            Debug.Log("C->S RequestDead");
        }

        /// <summary>
        /// Shows the overlay until ResponseValidateBattle hides it.
        /// </summary>
        public void SendBattleValidate()
        {
            ProgressUI.instance.Show();
            m_proxyC2S.RequestValidateBattle(HostID.HostID_Server, m_context, (byte)(SharedData.currAttackTileIndex), (byte)(SharedData.currDefenderIndex));
            Debug.Log("C->S RequestValidateBattle");
        }

        /// <summary>
        /// Asks for the remaining time only in GAME_START; LevelManager.instance must exist here.
        /// </summary>
        public void SendRemaindBattleTime()
        {
            var currState = LevelManager.instance.GetPvPState();
            if (currState == E_PVP_STATE.ePS_GAME_START)
                m_proxyC2S.RequestRemindBattleTime(HostID.HostID_Server, m_context, (byte)(SharedData.currAttackTileIndex));
        }

        /// <summary>
        /// Sets the level timer from the server's remaining time; tile_index is not compared with
        /// the attack tile.
        /// </summary>
        public bool ResponseRemindBattleTime(HostID remote, RmiContext rmiContext,
		  byte tile_index, uint remain_time)
        {
            LevelManager.instance.SetBattleTimer(remain_time);
            return true;
        }

        /// <summary>
        /// On success the tile popup continues its battle check. On failure ErrorHandler tries
        /// first; unhandled end-of-field states open the result popup and other codes show their
        /// name. Every failure clears battleStart and the attack tile, so later notices are not
        /// treated as this client's battle.
        /// </summary>
        public bool ResponseValidateBattle(HostID remote, RmiContext rmiContext,
		  eGwERROR error)
        {
            ProgressUI.instance.Hide();
            if (error == eGwERROR.eGwERROR_NONE)
            {
                GuildBattleFieldTilePopup.instance.OnCheckBattleValidate();
            }
            else
            {
                if (ErrorHandler(error) == false)
                {
                    if (error == eGwERROR.eGwERROR_TILE_STATE_GAME_OVER
                    || error == eGwERROR.eGwERROR_BATTLE_FIELD_STATE_EVALUATING
                    || error == eGwERROR.eGwERROR_BATTLE_FIELD_STATE_END
                    || error == eGwERROR.eGwERROR_BATTLE_FIELD_CLOSE)
                    {
                        Debug.Log("GuildOccupyClent.cs - ResponseValidateBattle - 1");
                        BattleFieldResultPopup.ShowPopup(true, null, string.Empty);
                    }
                    else
                    {
                        PopupUI.instance.ShowOk(error.ToString());
                    }
                }

                Debug.Log("GuildOccupyClent.cs - ResponseValidateBattle - 2");
                SharedData.battleStart = false;
                SharedData.currAttackTileIndex = CommonConst.InvalidTileIndex;
            }

            Debug.Log("S->C ResponseValidateBattle : " + error.ToString());

            return true;
        }

        /// <summary>
        /// Arms the batch timer and count, moves the level to GAME_START, queues a team change and
        /// refreshes challenge missions; SharedData._behavior keeps the previous behavior in slot 0
        /// and the current one in slot 1.
        /// </summary>
        public bool ReceiveBattleStart(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		  GwDefenseUnit defense_unit,
		  byte behavior,
		  byte behaviorBefore
		 )
        {
            _packetQueue.stackTime = SharedData.packetStackTime;
            _packetQueue.stackCount = SharedData.packetStackCount;

            LevelManager.instance.SetPVPState(E_PVP_STATE.ePS_GAME_START);
            LevelManager.instance.ReserveChangeTeam();

            RequestMissionList((int)eMissionTypeGuild.eMT_GUILD_CHALLENGE);

            Debug.Log("S->C ReceiveBattleStart error : " + eGwERROR.eGwERROR_NONE.ToString());

            SharedData._behavior[0] = behaviorBefore;
            SharedData._behavior[1] = behavior;
            CyraVan.GameStart();


            return true;
        }

        /// <summary>
        /// Damage notices arrive for every tile. The gauge and attack panel update only when in
        /// game on the same tile as currAttackTileIndex, while accumulated damage and defender HP
        /// in the battlefield manager update for all tiles. HP is cast from UInt64 to Int64 for the
        /// gauge.
        /// </summary>
        public bool ReceiveNotifyDamage(HostID remote, RmiContext rmiContext,
	  byte tile_index,
	  GwDefenseUnit defense_unit,
	  UInt64 blue_damage,
	  UInt64 red_damage,
	  GwBattleUserInfo hitter,
	  byte hitter_team_color)
        {
            bool isAttackTile = SharedData.currAttackTileIndex == tile_index;
            bool isInGame = CommonUtil.IsInGame() && SharedData.currAttackTileIndex == tile_index;
            if (isInGame)
            {
                IntegratedGauge.instance.SetEnemyDamage((Int64)defense_unit.current_hp, (Int64)defense_unit.max_hp);

                //총 데미지 표시
                if (null != GuildOccupyAttackInfo.instance)
                {
                    GuildOccupyAttackInfo.instance.RefreshAttackInfo_totalDamage(blue_damage, red_damage);
                }
            }

            GuildBattleFieldManager.Instance.UpdateAccDamage(tile_index, blue_damage, red_damage, hitter, (GUILD_BF_TEAM)hitter_team_color);
            GuildBattleFieldManager.Instance.UpdateDefenceHP(tile_index, defense_unit.unit_index, defense_unit.current_hp, defense_unit.max_hp);

            System.Text.StringBuilder _damageListLog = new System.Text.StringBuilder(100);
            if (isAttackTile)
            {
                _damageListLog.Append("******** My Tile : ");
            }
            _damageListLog.Append("S->C ReceiveNotifyDamage (HP :").Append(defense_unit.current_hp).Append(")").Append("(MaxHP :").Append(defense_unit.max_hp).Append(")");
            _damageListLog.Append(" ").Append("currAttackTileIndex : ").Append(SharedData.currAttackTileIndex).Append(" ").Append("(s)tile_index : ").Append(tile_index);
            Debug.Log(_damageListLog.ToString());

            return true;
        }

        /// <summary>
        /// Parks a defender change in the reserve record: slot 0 unit index, 1 current HP, 2 max
        /// HP, with HP cast to int so values above int.MaxValue wrap.
        /// </summary>
        void _processchangeteame(GwDefenseUnit defense_unit)
        {
            if (SharedData._guildReserveData == null)
                SharedData._guildReserveData = new uGuildReserveData();
            SharedData._guildReserveData._reserveType = E_RESERVE_TYPE.eRT_CHANGETEAM;
            SharedData._guildReserveData._param[0] = defense_unit.unit_index;
            SharedData._guildReserveData._param[1] = (int)defense_unit.current_hp;
            SharedData._guildReserveData._param[2] = (int)defense_unit.max_hp;
        }

        /// <summary>
        /// On the player's tile the change is skipped in GAME_OVER, reserved when there is no level
        /// or it is still loading, and otherwise applied now: defender index, loading point and HP
        /// update and the level switches teams. The batch's value list is cleared for the new
        /// defender. For every tile the previous unit's HP is zeroed and the new one set.
        /// </summary>
        public bool ReceiveNotifyChangeUnit(HostID remote, RmiContext rmiContext,
	  byte tile_index,
	  GwDefenseUnit defense_unit)
        {
            bool actionExec = (SharedData.currAttackTileIndex == tile_index);

            //Defender Change
            if (actionExec)
            {
                if (null == LevelManager.instance)
                {
                    _processchangeteame(defense_unit);
                }
                else
                {
                    if (null != LevelManager.instance)
                    {
                        var currState = LevelManager.instance.GetPvPState();
                        switch (currState)
                        {
                            case E_PVP_STATE.ePS_GAME_OVER:
                                //skip
                                break;
                            case E_PVP_STATE.ePS_GAME_LOADING:
                            case E_PVP_STATE.ePS_NONE:
                                _processchangeteame(defense_unit);
                                break;
                            default:
                                {
                                    // Three loading points per unit index, so unit 2 gives 6.
                                    SharedData.EnemyLoadingPoint = defense_unit.unit_index * 3;
                                    SharedData.currDefenderIndex = defense_unit.unit_index;
                                    Debug.Log("currDefenderIndex : " + defense_unit.unit_index);

                                    LevelManager.instance.ChangeTeam();
                                    SharedData.enemyOccCurrHP = (long)defense_unit.current_hp;
                                    SharedData.enemyOccMaxHP = (long)defense_unit.max_hp;
                                    IntegratedGauge.instance.SetEnemyDamage(
                                        (int)defense_unit.current_hp, (int)defense_unit.max_hp);
                                }
                                break;
                        }

                    }
                }
                _packetQueue.ClearPacketDataList();
            }

            // unit_index - 1 is taken as the defender just replaced and shown with 0 HP before the
            // new unit's values.
            GuildBattleFieldManager.Instance.UpdateDefenceHP(tile_index, defense_unit.unit_index - 1, 0, 0);
            GuildBattleFieldManager.Instance.UpdateDefenceHP(tile_index, defense_unit.unit_index, defense_unit.current_hp, defense_unit.max_hp);
            GuildBattleFieldManager.Instance.ChangeBattleDeck(tile_index);
            Debug.Log("S->C ReceiveNotifyChangeUnit");
            return true;
        }

        /// <summary>
        /// A timeout on the player's tile ends the battle as a draw through the same
        /// reserve-or-apply rules as a normal end.
        /// </summary>
        public bool ReceiveNotifyBattleTimeOut(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  GwDefenseUnit defense_unit)
        {
            bool actionExec = SharedData.currAttackTileIndex == tile_index;

            if (actionExec)
            {
                ReserveBattleEnd(ResultPvP.Draw);
            }

            GuildBattleFieldManager.Instance.UpdateDefenceHP(tile_index, defense_unit.unit_index, defense_unit.current_hp, defense_unit.max_hp);

            Debug.Log("S->C ReceiveNotifyBattleTimeOut");
            return true;
        }

        /// <summary>
        /// On the player's tile the result comes from capture_state: a win when it equals the
        /// player's team value plus one, so for team value n, n+1 wins and anything else loses; a
        /// team neither blue nor red leaves None. The gauge is emptied and batching stopped. Tile,
        /// resources and magic book cooldown update for every tile.
        /// </summary>
        public bool ReceiveNotifyBattleEnd(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  byte capture_state,
		  GwFieldTile field_tile,
		  GwGuildResourceInfo blue_info,
		  GwGuildResourceInfo red_info,
		  GwMagicBookInfo blue_magic_book_info,
		  GwMagicBookInfo red_magic_book_info,
		  uint magic_book_cooltime
		 )
        {
            bool actionExec = SharedData.currAttackTileIndex == tile_index;

            if (actionExec)
            {
                ResultPvP result = ResultPvP.None;
                if (GuildBattleFieldManager.Instance.MyTeam == GUILD_BF_TEAM.BLUE)
                {
                    result = (capture_state == (byte)(GUILD_BF_TEAM.BLUE + 1)) ? ResultPvP.CaptureWin : ResultPvP.CaptureLose;
                }
                else if (GuildBattleFieldManager.Instance.MyTeam == GUILD_BF_TEAM.RED)
                {
                    result = (capture_state == (byte)(GUILD_BF_TEAM.RED + 1)) ? ResultPvP.CaptureWin : ResultPvP.CaptureLose;
                }
                ReserveBattleEnd(result);
                IntegratedGauge.instance.SetEnemyDamage(0, SharedData.enemyOccMaxHP);

                // stackTime 0 makes Update return at once until the next ReceiveBattleStart arms
                // it again.
                _packetQueue.stackTime = 0;
                _packetQueue.stackCount = SharedData.packetStackCount;
                _packetQueue.ClearPacketDataList();
            }

            GuildBattleFieldManager.Instance.UpdateStorageTileData(field_tile);
            GuildBattleFieldManager.Instance.UpdateGuildResource(blue_info, red_info);

            MagicBookManager.Instance.UpdateMagicBookInfo(blue_magic_book_info, red_magic_book_info);
            MagicBookManager.Instance.SetMBSelectCoolTime(tile_index, (Int32)magic_book_cooltime, (Int32)magic_book_cooltime);

            Debug.Log("S->C ReceiveNotifyBattleEnd");
            return true;
        }

        /// <summary>
        /// Stores the contribution, then reports the game end through CyraVan with draw_win_los and
        /// zeros for the other values.
        /// </summary>
        public bool NotifyMyContribution(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  uint contribution,
		  byte draw_win_los
		 )
        {
            SharedData._contribution = contribution;
            CyraVan.GameEnd(0, 0, string.Empty, draw_win_los, 0, 0, 0, 0);
            return true;
        }

        /// <summary>
        /// Passes both teams' online counts to the UI as one event.
        /// </summary>
        public bool NotifyOnlineUserCount(HostID remote, RmiContext rmiContext,
		  UInt16 blue_count,
		  UInt16 red_count
		 )
        {
            EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_REFESH_ONLINEUSER, true, blue_count, red_count);
            Debug.Log("S->C NotifyOnlineUserCount");
            return true;
        }

        /// <summary>
        /// Keeps the server's running total for the current battle only when in game on that tile;
        /// other tiles are only logged.
        /// </summary>
        public bool ResponseDamage(HostID remote, RmiContext rmiContext,
		  byte tile_index,
		  ulong now_battle_total_damage)
        {
            bool isAttackTile = CommonUtil.IsInGame() && SharedData.currAttackTileIndex == tile_index;


            if (isAttackTile)
            {
                SharedData.guildOccupyAttackTileTotalDamage = now_battle_total_damage;
            }

            System.Text.StringBuilder _builder = new System.Text.StringBuilder(100);
            if (isAttackTile)
            {
                _builder.Append("******** My Tile : \n");
            }
            _builder.Append("S->C ReceiveRequestDamage__Total Damage : ").Append(now_battle_total_damage);
            Debug.Log(_builder.ToString());

            return true;
        }

        /// <summary>
        /// Resets the net total and the value list; stackTime and stackCount are left to Update and
        /// the battle handlers.
        /// </summary>
        void InitPacketQueue()
        {
            _packetQueue.totalDamage = 0;
            _packetQueue.ClearPacketDataList();
        }

        public void InitOffLineServer(Int64 a_hp, int a_maxRound)
        {
        }

        void WriteSendDamagePacketCnt()
        {
        }

        void ReadSendDamagePacketCnt()
        {
        }

        /// <summary>
        /// Creates the reserve record if needed and stores a battle end with the result as int in
        /// slot 0; there is one record, so a later reserve of another kind overwrites it.
        /// </summary>
        void processreservedata(ResultPvP a_result)
        {
            if (SharedData._guildReserveData == null)
                SharedData._guildReserveData = new uGuildReserveData();
            SharedData._guildReserveData._reserveType = E_RESERVE_TYPE.eRT_BATTLE_END;
            SharedData._guildReserveData._param[0] = (int)a_result;
        }

        /// <summary>
        /// With no level, or a level loading or in no state, the result is parked; in GAME_OVER it
        /// is dropped so a result applies once; otherwise the level gets the result now and moves
        /// to GAME_OVER.
        /// </summary>
        void ReserveBattleEnd(ResultPvP a_result)
        {
            if (null == LevelManager.instance)
            {
                processreservedata(a_result);
            }
            else
            {
                if(null != LevelManager.instance)
                {
                    var currState = LevelManager.instance.GetPvPState();
                    switch (currState)
                    {
                        case E_PVP_STATE.ePS_GAME_OVER:
                            //skip
                            break;
                        case E_PVP_STATE.ePS_GAME_LOADING:
                        case E_PVP_STATE.ePS_NONE:
                            processreservedata(a_result);                            
                            break;
                        default:
                            LevelManager.instance.GuildOccupyPvPResult(a_result);
                            LevelManager.instance.SetPVPState(E_PVP_STATE.ePS_GAME_OVER);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when it has shown a message for the code and false so the caller shows its
        /// own. ALREADY_CAPTURED_TILE picks a text by whether the current attack tile is ours,
        /// shows nothing if that tile is not found, and still returns true. The last two codes put
        /// the error number into the text and refresh the tile popup on OK.
        /// </summary>
        bool ErrorHandler(eGwERROR error)
        {
            switch (error)
            {
                case eGwERROR.eGwERROR_NOT_EXISTS_BATTLE_FIELD:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_10"));
                        return true;
                    }
                case eGwERROR.eGwERROR_TILE_STATE_INVINCIBLE:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_08"));
                    }
                    break;
                case eGwERROR.eGwERROR_FAIL_PLACE_UNIT_ON_TILE:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_04"));
                    }
                    break;
                case eGwERROR.eGwERROR_ALREADY_DEFENSE_UNIT:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_05"));
                    }
                    break;
                case eGwERROR.eGwERROR_FAIL_WITHDRAW_UNIT_ON_TILE:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_06"));
                    }
                    break;
                case eGwERROR.eGwERROR_DRAW_RANK_BATTLE_FIELD_BY_SEVER_DOWN:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_09"));
                    }
                    break;
                case eGwERROR.eGwERROR_ENEMY_TILE:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_11"));
                    }
                    break;
                case eGwERROR.eGwERROR_UNIT_PLACEMENT_COOLTIME:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_12"));
                    }
                    break;
                case eGwERROR.eGwERROR_TILE_STATE_BATTLE:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_13"));
                    }
                    break;
                case eGwERROR.eGwERROR_TILE_STATE_RECOVERY:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_15"));
                    }
                    break;
                case eGwERROR.eGwERROR_NOT_EXISTS_DEFENSE_UNIT:
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_16"));
                    }
                    break;
                case eGwERROR.eGwERROR_ALREADY_CAPTURED_TILE:
                    {
                        var tileData = GuildBattleFieldManager.Instance.GetTileByIndex(SharedData.currAttackTileIndex);
                        if (null != tileData)
                        {
                            if (tileData.IsMyTeamTile)
                            {
                                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_17"));
                            }
                            else
                            {
                                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_18"));
                            }
                        }
                    }
                    break;
                case eGwERROR.eGwERROR_UNIT_IS_CHANGED:
                    {
                        PopupUI.instance.ShowOk(string.Format(Localization.Localize("GUILD_FIELD48"), (int)error), gameObject, "RefreshTilePopup");
                    }
                    break;
                case eGwERROR.eGwERROR_NOT_EXISTS_ADJACENCY_CAPTURE_TILE:
                    {
                        PopupUI.instance.ShowOk(string.Format(Localization.Localize("GUILD_OCCUPY_ERROR_14"), (int)error), gameObject, "RefreshTilePopup");
                    }
                    break;
                default:
                    return false;

            }


            return true;
        }

        /// <summary>
        /// OK callback named in ErrorHandler for the unit-changed and adjacency errors.
        /// </summary>
        void RefreshTilePopup()
        {
            GuildBattleFieldManager.Instance.RefreshTilePopup();
        }

        /// <summary>
        /// In these magic book requests the magic ID is cast to ushort and group and tile to byte,
        /// so larger values keep only their low bits.
        /// </summary>
        public void RequestSelectMagicBook(int a_magicGroup, int a_magicID)
        {
            m_proxyC2S.RequestSelectMagicBook(HostID.HostID_Server, m_context, (byte)a_magicGroup, (ushort)a_magicID);
            Debug.Log("C->S RequestSelectMagicBook");
        }

        public void RequestUseMagicBook(int a_magicID, int a_tileIndex)
        {
            m_proxyC2S.RequestUseMagicBook(HostID.HostID_Server, m_context, (ushort)a_magicID, (byte)a_tileIndex);
            Debug.Log("C->S RequestUseMagicBook");
        }

        public void RequestTileMagicBookReward(int a_tileIndex, int a_magicID)
        {
            m_proxyC2S.RequestTileMagicBookReward(HostID.HostID_Server, m_context, (byte)a_tileIndex, (ushort)a_magicID);
            Debug.Log("C->S RequestTileMagicBookReward");
        }

        /// <summary>
        /// On success shows the acquired book and flags the next NotifyMagicBookInfo for our team
        /// to be logged; isMarbleMagicBookLog false makes that log type 1.
        /// </summary>
        public bool ResponseTileMagicBookReward(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		 ushort magic_id)
        {
            if (error != eGwERROR.eGwERROR_NONE)
            {
                if (error == eGwERROR.eGwERROR_NOT_ENOUGH_TILE_MAGIC_BOOK_COOLTIME)
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_07"));
                }
                else if (error == eGwERROR.eGwERROR_NOT_CAPTURE_TILE)
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_19"));
                }
                else
                {
                    PopupUI.instance.ShowOk(error.ToString());                    
                }

                return true;
            }
            
            GuildMagicBookPopup.instance.Show(E_MB_POPUP_TYPE.eMPT_GET, 0, magic_id);
            SharedData.sendMagicBookLog = true;
            SharedData.isMarbleMagicBookLog = false;
            Debug.Log("S->C ResponseTileMagicBookReward");

            return true;
        }

        /// <summary>
        /// Same as the tile reward but sets the marble flag, so the log type in NotifyMagicBookInfo
        /// is 2; both cooldown errors show the same text.
        /// </summary>
        public bool ResponseSelectMagicBook(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		 ushort magic_id)
        {
            if (error != eGwERROR.eGwERROR_NONE)
            {
                if (error == eGwERROR.eGwERROR_NOT_ENOUGH_TILE_MAGIC_BOOK_COOLTIME)
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_07"));
                }
                else if (error == eGwERROR.eGwERROR_NOT_ENOUGH_MARBLE_MAGIC_BOOK_SELECT)
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_07"));
                }
                else
                {
                    PopupUI.instance.ShowOk(error.ToString());                    
                }

                return true;
            }

            GuildMagicBookPopup.instance.Show(E_MB_POPUP_TYPE.eMPT_GET, 0, magic_id);
            SharedData.sendMagicBookLog = true;
            SharedData.isMarbleMagicBookLog = true;
            Debug.Log("S->C ResponseSelectMagicBook");

            return true;
        }

        /// <summary>
        /// Success flags a log for the coming NotifyMagicBookStart and refreshes occupy missions.
        /// Failures show a text by code, two codes sharing one, and refresh the select UI if it is
        /// open.
        /// </summary>
        public bool ResponseUseMagicBook(HostID remote, RmiContext rmiContext,
		  eGwERROR error,
		  ushort magic_id)
        {
            if (error == eGwERROR.eGwERROR_NONE)
            {
                SharedData.sendMagicBookLog = true;
                RequestMissionList((int)eMissionTypeGuild.eMT_GUILD_OCCUPY);
                return true;
            }

            if (error == eGwERROR.eGwERROR_NOT_ENOUGH_MAGIC_BOOK)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_02"));
            }
            else if (error == eGwERROR.eGwERROR_ALREADY_CAPTURED_TILE)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_03"));
            }
            else if (error == eGwERROR.eGwERROR_ALREADY_USING_MAGIC_BOOK)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_02"));
            }
            else if (error == eGwERROR.eGwERROR_TILE_STATE_INVINCIBLE)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_08"));
            }
            else
            {
                PopupUI.instance.ShowOk(error.ToString());
            }

            if (GuildMagicBookSelect.IsShow())
            {
                EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_REFERSHUI);
            }

            Debug.Log("S->C ResponseUseMagicBook");

            return true;
        }

        /// <summary>
        /// Resource notices are accepted and ignored here; resources change through
        /// ReceiveNotifyBattleEnd.
        /// </summary>
        public bool NotifyGuildResourceInfo(HostID remote, RmiContext rmiContext,
		  byte team_color,
		  GwGuildResourceInfo resource_info
		 )
        {
            return true;
        }

        public bool NotifyBothGuildResourceInfo(HostID remote, RmiContext rmiContext,
		  GwGuildResourceInfo blue_info,
		  GwGuildResourceInfo red_info
		 )
        {
            return true;
        }

        /// <summary>
        /// Alarms the UI, then snapshots the book list before updating so the log gets both old and
        /// new lists. Tile damage and invincibility books play a tile effect and sound and return
        /// early. Other books also set a team ability, may clear the new mark when our list is
        /// empty, close the book popup and refresh the select UI.
        /// </summary>
        public bool NotifyMagicBookStart(HostID remote, RmiContext rmiContext,
		  ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info
		 )
        {
            Debug.Log("S->C NotifyMagicBookStart");

            EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_ALARM, true, magic_id, team_color);

            // Taken only when a log is pending, and must come before UpdateMagicBookInfo to hold
            // the old list.
            string magicMBBeforeMNLog = SharedData.sendMagicBookLog ?
                MagicBookManager.Instance.GetMagicBookList_MNLog() : string.Empty;

            if(CommonConst.MAGICBOOK_TILE_DAMAGE == magic_id ||  CommonConst.MAGICBOOK_INVINCIBLE == magic_id)
            {                
                var currTile = GuildBattleFieldManager.Instance.GetTileByIndex(tile_index);
                if(null != currTile)
                {
                    currTile.PlayTileEffect(tile_index, magic_id);
                }

                MagicBookManager.Instance.UpdateMagicBookInfo((GUILD_BF_TEAM)team_color, magic_book_info);

                EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MAGICBOOK_COUNT);

                NoticeMagicBook(magic_id, team_color, tile_index);

                // The flag is cleared before logging so one use produces one log entry.
                if (SharedData.sendMagicBookLog)
                {
                    SharedData.sendMagicBookLog = false;
                    CyraVan.MagicBook(magic_id, 0,
                        MagicBookManager.Instance.GetMagicBookList_MNLog(), magicMBBeforeMNLog, 0,
                        currTile.GetTileName());
                }

                if(CommonConst.MAGICBOOK_TILE_DAMAGE == magic_id)
                {
                    AudioManager.PlaySFX("magic_thunder");
                }
                else if(CommonConst.MAGICBOOK_INVINCIBLE == magic_id)
                {
                    AudioManager.PlaySFX("magic_shield");
                }
                return true;
            }

            MagicBookManager.Instance.UpdateMagicBookInfo((GUILD_BF_TEAM)team_color, magic_book_info);
            MagicBookManager.Instance.SetMagicBookAbility((GUILD_BF_TEAM)team_color, magic_id);

            EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MAGICBOOK_COUNT);
            var myMBInfo = MagicBookManager.Instance.GetMagicBookInfo_Our();
            if(null != myMBInfo && myMBInfo.magic_book_list.Count <= 0)
            {
                EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_NEW_MARK, true, false);
            }

            if (GuildMagicBookPopup.IsShow())
            {
                GuildMagicBookPopup.instance.Close();
            }

            if (GuildMagicBookSelect.IsShow())
            {
                EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_REFERSHUI);
            }

            NoticeMagicBook(magic_id, team_color, tile_index);

            if (SharedData.sendMagicBookLog)
            {
                SharedData.sendMagicBookLog = false;
                CyraVan.MagicBook(magic_id, 0,
                        MagicBookManager.Instance.GetMagicBookList_MNLog(), magicMBBeforeMNLog, 0, string.Empty);
            }

            EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_ACCEL);
            
               

            return true;
        }

        /// <summary>
        /// Outside a battle, adds a field log entry. In a battle on the same tile, shows a notice
        /// only when it affects the player: tile damage when our team cast it, invincibility when
        /// the enemy did. The text key is built from the magic ID, so ID 5 gives
        /// GUILD_OCCUPY_NOTICE_5; Name is always empty.
        /// </summary>
        void NoticeMagicBook(ushort a_magicbook, byte a_teamColor, byte a_tileIndex)
        {
            System.Text.StringBuilder noticeChat = new System.Text.StringBuilder(100);
            string Name = string.Empty;
            if (false == CommonUtil.IsInGame())
            {
                GuildBattleFieldManager.Instance.AddLog(new GuildBFUseMagicBookLog((int)GuildBattleFieldManager.Instance.MyTeam == a_teamColor, a_magicbook, a_tileIndex));
            }
            else if (SharedData.currAttackTileIndex == a_tileIndex)
            {
                string magicList_Notice = "GUILD_OCCUPY_NOTICE_" + a_magicbook.ToString();
                if (CommonConst.MAGICBOOK_TILE_DAMAGE == a_magicbook)
                {
                    string teamName = string.Empty;
                    if ((int)GuildBattleFieldManager.Instance.MyTeam == a_teamColor)
                    {
                        teamName = Localization.Localize("GUILD_OCCUPY_31");
                        noticeChat.Append(string.Format(Localization.Localize(magicList_Notice), Name, teamName, SharedData.attackArea));
                        LevelUIManager.instance.SetGuildNotice(noticeChat.ToString());
                    }
                }
                else if (CommonConst.MAGICBOOK_INVINCIBLE == a_magicbook)
                {
                    string teamName = string.Empty;
                    if ((int)GuildBattleFieldManager.Instance.MyTeam != a_teamColor)
                    {
                        teamName = Localization.Localize("GUILD_OCCUPY_31");
                        noticeChat.Append(string.Format(Localization.Localize(magicList_Notice), Name, teamName, SharedData.attackArea));
                        LevelUIManager.instance.SetGuildNotice(noticeChat.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Updates the team's books and removes the ability, refreshes the select UI if open and
        /// sends the accel event.
        /// </summary>
        public bool NotifyMagicBookExpired(HostID remote, RmiContext rmiContext,
		  ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info
		 )
        {
            MagicBookManager.Instance.UpdateMagicBookInfo((GUILD_BF_TEAM)team_color, magic_book_info);
            MagicBookManager.Instance.RemoveMagicBookAbility((GUILD_BF_TEAM)team_color, magic_id);

            if (GuildMagicBookSelect.IsShow())
            {
                EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_REFERSHUI);
            }
            EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_ACCEL);

            Debug.Log("S->C NotifyMagicBookExpired");

            return true;
        }

        /// <summary>
        /// Snapshots the list, then applies the team's books and the tile cooldown, the same value
        /// for both arguments. Outside a battle it refreshes the UI and marks new items for our
        /// team. A pending log for our team is written with type 2 for a marble select and 1
        /// otherwise, then cleared.
        /// </summary>
        public bool NotifyMagicBookInfo(HostID remote, RmiContext rmiContext,
		  byte team_color, byte tile_index,
		  uint cooltime, GwMagicBookInfo magic_book_info, byte notify_type
          , ushort magic_id
		 )
        {
            string magicMBBeforeMNLog = SharedData.sendMagicBookLog ? 
                MagicBookManager.Instance.GetMagicBookList_MNLog() : string.Empty;

            MagicBookManager.Instance.UpdateMagicBookInfo((GUILD_BF_TEAM)team_color, magic_book_info);
            MagicBookManager.Instance.SetMBSelectCoolTime(tile_index, (Int32)cooltime, (Int32)cooltime);

            if(false == CommonUtil.IsInGame())
            {
                EventManager.SendEvent(GlobalEvents.UI_GUILD_MAGICBOOK_REFRESH);
                EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MAGICBOOK_COUNT);
                EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_MARBLE_MAGICBOOK);

                if (team_color == (int)GuildBattleFieldManager.Instance.MyTeam)
                {
                    EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_NEW_MARK, true, true);
                }

                if(notify_type == 0)//Case of acquiring
                {
                    GuildBattleFieldManager.Instance.AddLog(new GuildBFGetMagicBookLog(
                        team_color == (int)GuildBattleFieldManager.Instance.MyTeam, magic_id));
                }


            }
            
            if(SharedData.sendMagicBookLog && (int)GuildBattleFieldManager.Instance.MyTeam == team_color)                
            {
                CyraVan.MagicBook(0, magic_id, MagicBookManager.Instance.GetMagicBookList_MNLog(), magicMBBeforeMNLog,
                    (SharedData.isMarbleMagicBookLog ? 2 : 1), string.Empty);
                SharedData.sendMagicBookLog = false;
            }

            Debug.Log("S->C NotifyMagicBookInfo");

            return true;
        }

        /// <summary>
        /// Entry point of the connect flow: fetches login details for this session id over HTTP,
        /// and the reply goes by name to WWWResponse_LoginByHash.
        /// </summary>
        public void WWWRequest_LoginByHash()
        {
            var packet_type = typeof(GuildOccupyPacket.LoginByHash);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(64);
            builder.Append("getcaptureloginhash?sid=").Append(FriendManager.instance.myData.sid);
            WWWUtil.instance.Get(builder.ToString(), this, packet_type, "WWWResponse_LoginByHash", true, false, true);

            Debug.Log("GuildOccupyClient::WWWRequest_LoginByHash");
        }

        /// <summary>
        /// On failure shows the server text. On success stores the detail in loginInfo_, copies
        /// enemy and grade values into shared data, starts the connect, then applies guild buffs.
        /// loginInfo_ must be set before TryConnect, since the join callback sends RequestLogin,
        /// which reads it.
        /// </summary>
        void WWWResponse_LoginByHash(IJsonPacket packet, string text, bool failed)
        {
            var packet_01 = packet as GuildOccupyPacket.LoginByHash;
            Debug.Log("WWWResponse_LoginByHash failed: " + failed);

            if (failed)
            {
                PopupUI.instance.ShowOk(text);
            }
            else
            {
                ProgressUI.instance.Show();
                loginInfo_ = packet_01.detail;
                SharedData.originMonster_grade_enemy = loginInfo_.opponent_monster_grade;
                SharedData.originLaboratory_level_enemy = loginInfo_.opponent_laboratory_level;
                SharedData.enemyOrbLevel = loginInfo_.marble_level_enemy;
                FriendManager.instance.myData.guildData.my_grade = loginInfo_.member_grade;
                TryConnect(loginInfo_.serverinfo.ip, (ushort)loginInfo_.serverinfo.port);

                // A guild buff id of 0 or less means none; an id with no data entry is skipped.
                if (loginInfo_.guild_buff_id > 0)
                {
                    var buff_data = GuildBuffDataManager.Instance.GetData(loginInfo_.guild_buff_id);
                    if (buff_data != null)
                    {
                        GuildBuffManager.Instance.Add(loginInfo_.guild_buff_id, buff_data.buff_group, buff_data.buff_sub_group, 0f, FriendManager.instance.myData.now, loginInfo_.guild_buff_end_time, buff_data.shop_sn);
                    }
                }

                if (loginInfo_.guild_member_buff != null && loginInfo_.guild_member_buff.buffID > 0)
                {
                    var buff_data = GuildBuffDataManager.Instance.GetData(loginInfo_.guild_member_buff.buffID);
                    if (buff_data != null)
                    {
                        var value = 0f;
                        // Parsed with the invariant culture so a dot is the decimal point; if
                        // parsing fails, value is 0.
                        float.TryParse(loginInfo_.guild_member_buff.buffOption, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                        GuildBuffManager.Instance.Add(loginInfo_.guild_member_buff.buffID, buff_data.buff_group, buff_data.buff_sub_group, value, FriendManager.instance.myData.now, (long)loginInfo_.guild_member_buff.endTime, buff_data.shop_sn);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the web server to update missions of the given type for the current match. The
        /// validation is an MD5 of sid, guild id and mission type joined by colons: sid 10, gid 7
        /// and type 3 give the source 10:7:3. loginInfo_ must already hold the login reply.
        /// </summary>
        public void RequestMissionList(int a_missionType)
        {
            var packetType = typeof(WWWPacket.GuildOccupyMission);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(100);

            string key_src = FriendManager.instance.myData.sid.ToString() + ":" + loginInfo_.gid.ToString() + ":" + a_missionType.ToString();
            builder.Append("updatecapturemission?sid=").Append(FriendManager.instance.myData.sid)
                .Append("&match_mode=").Append(loginInfo_.match_mode)
                .Append("&match_no=").Append(loginInfo_.match_no)
                .Append("&mission_type=").Append(a_missionType)
                .Append("&validation=").Append(CommonUtil.MD5Sum(key_src));

            WWWUtil.instance.Get(builder.ToString(), this, packetType, "ResponseMissionList", true, false, true);
        }

        /// <summary>
        /// A failed request shows the text; missions update only if the packet has the expected
        /// type.
        /// </summary>
        void ResponseMissionList(IJsonPacket a_packet, string a_text, bool a_failed)
        {
            if (a_failed)
            {
                PopupUI.instance.ShowOk(a_text);
                return;
            }
            var dat_01 = a_packet as WWWPacket.GuildOccupyMission;
            if(null != dat_01)
            {
                MissionManager.UpdateMissionList(dat_01.detail.mission_list, true, true);
            }
        }

        /// <summary>
        /// Shows the text on failure and does nothing otherwise.
        /// </summary>
        void FailedMissionList(IJsonPacket a_packet, string a_text, bool a_failed)
        {
            if (a_failed)
            {
                PopupUI.instance.ShowOk(a_text);
                return;
            }
        }
    }
}
