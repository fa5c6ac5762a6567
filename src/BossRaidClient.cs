/*
 * Runs the client side of a multiplayer raid. A single ProudNet NetClient is connected to either a
 * matchmaking server or an in-game raid server at a time, and WWWUtil HTTP calls cover the start
 * condition check, status, game start and results. The match path runs TryConnectMatchServer,
 * OnJoinServer, match login, matching start and matching complete; matching complete reconnects
 * the client to the in-game server named in the match data. In game, the server appoints one super
 * peer that starts and ends the raid, kicks users and relays boss HP and damage to the other peers
 * over P2P, while each client batches its own damage through a packet queue. Update and
 * FixedUpdate drive the ping countdown, the damage flushes and the library's message pump, and
 * DisConnect resets all per-connection state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Nettention.Proud;
using LitJson;

using Monster;

/// <summary>
/// BossRaidClient
/// </summary>
[GlobalManager]
public class BossRaidClient : TManager<BossRaidClient>
{
	#region variable

	/// <summary>
	/// Moves from NotConnected to TryConnect in TryConnect, to Connected in a successful
	/// OnJoinServer, and to DisConnected in DisConnect. Every IsConnect check requires Connected,
	/// so requests sent while a connection attempt is still pending are dropped.
	/// </summary>
	protected CONNECT_STATE m_state = CONNECT_STATE.NotConnected;                       // 연결 상태
	/// <summary>
	/// Picks which stubs CreateNetClient attaches again and which follow-up OnJoinServer performs
	/// (match login or game start). DisConnect resets it to None, so it must be set again after any
	/// disconnect.
	/// </summary>
	protected SERVER_TYPE m_type = SERVER_TYPE.None;                                    // 상태 타입 ( Login 서버 or Match 서버 )
	/// <summary>
	/// TryConnect replaces this with a fresh NetClient on every attempt, so the handlers, proxies
	/// and stubs are bound again each time through CreateNetClient rather than only once.
	/// </summary>
	protected NetClient	m_client = null;		                                        // 네트워크 클라이언트
	/// <summary>
	/// Written by a failed join and by OnError. TryConnect resets it to Ok at its end, even when
	/// the connect call has just failed.
	/// </summary>
	protected ErrorType m_last_error = ErrorType.ErrorType_Ok;                          // 마지막 에러 타입
	protected DateTime m_last_disconnected_time = DateTime.Now;                         // 마지막 Disconnect 시간
		
	/// <summary>
	/// The constructor creates this, but OnAwake replaces it with RmiContext.ReliableSend with
	/// forceRelayThresholdRatio set to 0. Only the peer-to-peer sync sends use it; the server calls
	/// pass RmiContext.ReliableSend directly.
	/// </summary>
	RmiContext m_context = null;
	/// <summary>
	/// Set by OnP2PMemberJoin to the P2P group this client was put into, and reset to none by
	/// DisConnect.
	/// </summary>
	HostID m_groupHostID = HostID.HostID_None;
	/// <summary>
	/// Holds this client's own LocalHostID once the join succeeds, not the server's ID.
	/// OnP2PMemberJoin uses it to keep the local host out of m_memberHostID, and OnP2PMemberLeave
	/// uses it to spot its own removal from the group.
	/// </summary>
	HostID m_remoteID = HostID.HostID_None;
	/// <summary>
	/// Holds the host IDs of the other peers only. Its array form is the recipient list for every
	/// C2C send (SyncHP, SyncDamage, SyncData), so an empty list means those sends reach nobody.
	/// </summary>
	List<HostID> m_memberHostID = null; // groupHostID = 0 일때는 m_memberHostID 값은 항상 클리어되어있다

	// 데미지 로그 기록
	public bool writeAddDamageLog = false; 

	#endregion


	#region MonoBehaviour

	/// <summary>
	/// Creates every proxy, stub, queue and ping record before OnAwake runs, because OnAwake
	/// attaches them to m_client. The ProudNet stubs only dispatch to delegates assigned later in
	/// the Initialize methods.
	/// </summary>
	public BossRaidClient()
	{
		m_proxyMatchC2S = new MatchC2S.Proxy();
		m_stubMatchS2C = new MatchS2C.Stub();

		m_matchId = -1;

		m_proxyRaidC2S = new RaidC2S.Proxy();
		m_stubRaidS2C = new RaidS2C.Stub();

		m_proxyRaidC2C = new RaidC2C.Proxy();
		m_stubRaidC2C = new RaidC2C.Stub();

		m_damageQueue = new uPacketQueue();

		m_client = new NetClient();
		m_context = new RmiContext();
		m_memberHostID = new List<HostID>();
		m_pingData = new PingData();
	}

	public CONNECT_STATE state
	{
		get { return m_state; }
	}

	public SERVER_TYPE type
	{
		get { return m_type; }
	}

	/// <summary>
	/// IsConnectServer
	/// </summary>
	/// <returns></returns>
	public static bool IsConnectServer()
	{
		// True only when the singleton exists, a server type is set and the connection has
		// completed. It does not tell the match server apart from the in-game server; the two
		// typed checks below do that.
		return (IsCreate() && TManager<BossRaidClient>.Instance.type != SERVER_TYPE.None && TManager<BossRaidClient>.Instance.state == CONNECT_STATE.Connected);
	}

	/// <summary>
	/// Resets the connection state, configures the P2P send context, and then binds the library
	/// callbacks and both match and in-game proxies and stubs onto the client made in the
	/// constructor. A later reconnect binds only the set matching m_type.
	/// </summary>
	protected override void OnAwake()
	{
		m_state = CONNECT_STATE.NotConnected;

		m_last_disconnected_time = DateTime.Now;

		m_type = SERVER_TYPE.None;
		m_context = RmiContext.ReliableSend;
		m_context.forceRelayThresholdRatio = 0;

		InitializeNetClient();
		InitializeMatchServer();
		InitializeInGameServer();
	}

	void OnDestroy()
	{
		// Passes true so that a live connection is actually closed through the library, not only
		// marked as closed locally.
		DisConnect(true);
	}

	/// <summary>
	/// Pings run on a countdown. PingData.delay starts at 5 seconds and drops by deltaTime each
	/// frame while connected. When it reaches 0 it is pinned at 0 and one ping goes to whichever
	/// server is connected. Because the countdown only runs while delay is above 0, no further ping
	/// is sent until the reply's Responce sets delay back to 5.
	/// </summary>
	void Update()
	{
		UpdateInGameServer();
		if (IsConnectServer() == true && m_pingData.delay > 0.0f)
		{
			m_pingData.delay -= Time.deltaTime;
			if (m_pingData.delay <= 0.0f)
			{
				m_pingData.delay = 0;
				// The match server is checked first. Only one type can be connected at a time, so
				// at most one of these branches sends.
				if (IsConnectMatchServer() == true)
				{
					RequestMatchingPing();
				}
				else if (IsConnectInGameServer() == true)
				{
					RequestInGamePing();
				}
			}
		}
	}

	public void FixedUpdate()
	{
		// FrameMove is the ProudNet pump that delivers received RMIs and connection events. Every
		// stub handler and On* callback in this class therefore runs on the main thread from
		// FixedUpdate, or from the explicit calls in OnApplicationPause.
		if (m_client != null)
		{
			m_client.FrameMove();
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Pause handling applies only in the two raid game modes. Other modes leave the raid
		// connection untouched when the application is paused or resumed.
		if ((SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid))
		{
			// 로비 일 때는 PAUSE 상태를 동현할 필요가 없다
			if (CommonUtil.IsInLobby() == true)
			{
				if (pause == true)
				{
					DisConnect(true);
				}
			}
			else
			{
				// A pause or resume is reported to the server only during Play and only when the
				// status response enabled raid pausing. A pause is also held back once the limit
				// is reached. For example, with LimitBossRaidPauseCount 3 and pauseCount already
				// 3, the pause is not sent and the client disconnects instead. A limit of 0 means
				// no cap, and resuming is always reported.
				bool isPauseRequest = false;

				if (m_stateInGame == INGAME_STATE.Play && FriendManager.instance.myData.bossraid_pause_enabled == true)
				{
					// Pause 상태 일 때 PauseCount 를 체크해서 제한이 있는 경우 Pause 상태를 서버에 모두 통지하지 않는다
					if (pause == true && 0 < CommonData.LimitBossRaidPauseCount && CommonData.LimitBossRaidPauseCount <= BossRaidManager.Instance.pauseCount)
					{
						isPauseRequest = false;
					}
					else
					{
						isPauseRequest = true;
					}
				}

				if (isPauseRequest == true && IsConnectInGameServer() == true)
				{
					// Pumps the client right before and after sending the pause, so pending events
					// are processed inside this callback rather than waiting for the next
					// FixedUpdate, which may not run while the application is paused.
					m_client.FrameMove();
					RequestInGamePause(pause);
					m_client.FrameMove();
				}
				else if (m_stateInGame != INGAME_STATE.End)
				{
					// Reached when the pause is not reported and the raid has not ended. Pausing
					// drops the connection outright, and resuming shows the in-game error popup
					// whose button calls ExitInGameBossRaid.
					if (pause == true)
					{
						DisConnect(true);
					}
					else
					{
						PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_ERROR_INGAME_3"), this.gameObject, "ExitInGameBossRaid");
					}
				}
			}
		}
	}

	private void OnApplicationQuit()
	{
		DisConnect(true);
	}
		
	#endregion


	/// <summary>
	/// CreateNetClient
	/// </summary>
	private void CreateNetClient()
	{
		// Builds a new client and binds the base callbacks. It then binds only the stub set for
		// the current m_type, so TryConnect must assign m_type before calling this. The previous
		// client is dropped without a Disconnect call here.
		m_client = null;
		m_client = new NetClient();
		InitializeNetClient();
		if (m_type == SERVER_TYPE.Match)
		{
			InitializeMatchServer();
		}
		else if (m_type == SERVER_TYPE.InGame)
		{
			InitializeInGameServer();
		}
	}

	/// <summary>
	/// InitializeNetClient
	/// </summary>
	private void InitializeNetClient()
	{
		// Routes every ProudNet connection, error and P2P membership event to this instance. Each
		// of these callbacks fires during FrameMove.
		m_client.JoinServerCompleteHandler = new NetClient.JoinServerCompleteDelegate(OnJoinServer);
		m_client.LeaveServerHandler = new NetClient.LeaveServerDelegate(OnLeaveServer);
		m_client.ErrorHandler = new NetClient.ErrorInfoDelegate(OnError);
		m_client.ExceptionHandler = new NetClient.ExceptionDelegate(OnException);
		m_client.WarningHandler = new NetClient.ErrorInfoDelegate(OnWarning);
		m_client.NoRmiProcessedHandler = new NetClient.NoRmiProcessedDelegate(OnNoRMI);
		m_client.P2PMemberJoinHandler = new NetClient.P2PMemberJoinDelegate(OnP2PMemberJoin);
		m_client.P2PMemberLeaveHandler = new NetClient.P2PMemberLeaveDelegate(OnP2PMemberLeave);
	}

	/// <summary>
	/// OnJoinServer
	/// </summary>
	/// <param name="info"></param>
	/// <param name="replyFromServer"></param>
	private void OnJoinServer(ErrorInfo info, ByteArray replyFromServer)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnJoinServer : " + m_type.ToString() + " : " + info.errorType.ToString());

		// On success it records the local host ID and continues the flow by server type. On the
		// match server it sends the match login. On the in-game server it completes the lobby
		// match popup when one exists, and otherwise starts the game through the HTTP start
		// request.
		if (info.errorType == ErrorType.ErrorType_Ok)
		{
			m_state = CONNECT_STATE.Connected;
			m_remoteID = m_client.LocalHostID;

			if (m_type == SERVER_TYPE.Match)
			{
				RequestMatchLogin();
			}
			else if (m_type == SERVER_TYPE.InGame)
			{
				if (null != BossRaidLobbyMain.instance && null != BossRaidLobbyMain.instance.matchPopup)
				{
					ProgressUI.instance.Hide();
					BossRaidLobbyMain.instance.matchPopup.CompleteMatching();
				}
				else
				{
					WWWRequestGameStart();
				}
			}
		}
		else
		{
			ProgressUI.instance.Hide();
			m_last_error = info.errorType;
			// Passes false because the join never completed, so only local state is reset. The
			// error is saved before this call because DisConnect does not touch m_last_error.
			DisConnect(false);

			// 실패시 PopupUI 메시지 처리
			switch (m_last_error)
			{
				// A TCP connect failure gets a localized popup that leads to ExitInGameBossRaid.
				// Any other join error shows the raw enum name with no follow-up action.
				case ErrorType.ErrorType_TCPConnectFailure:
					PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_ERROR_INGAME_1"), this.gameObject, "ExitInGameBossRaid");
					break;
				default:
					PopupUI.instance.ShowOk(m_last_error.ToString(), null, string.Empty);
					break;
			}

			if (CommonUtil.IsInLobby() == true)
			{
				if (null != BossRaidLobbyMain.instance)
				{
					if (null != BossRaidLobbyMain.instance.matchPopup)
					{
						BossRaidLobbyMain.instance.matchPopup.Close();
					}
				}
			}
		}
	}

	/// <summary>
	/// OnLeaveServer
	/// </summary>
	/// <param name="info"></param>
	private void OnLeaveServer(ErrorInfo info)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnLeaveServer : " + info.errorType.ToString());

		// The library has already dropped the connection, so only local state is reset. The popup
		// and timeScale 0 are shown only in game, and in the lobby the drop is silent.
		DisConnect(false);

		if (CommonUtil.IsInGame() == true)
		{
			PopupUI.instance.ShowOk(Localization.LocalizeStatic("BOSSRAID_ERROR_INGAME_3"), this.gameObject, "ExitInGameBossRaid");
			// Sets Time.timeScale to 0, which freezes time-scaled gameplay behind the popup.
			// PingData uses realtimeSinceStartup, so its timing is unaffected.
			Time.timeScale = 0.0f;
		}
	}

	/// <summary>
	/// OnError
	/// </summary>
	/// <param name="info"></param>
	void OnError(ErrorInfo info)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnError : " + info.errorType.ToString());

		// The error is stored before the local reset so it survives it. Unlike OnLeaveServer, no
		// popup is shown here.
		m_last_error = info.errorType;
		DisConnect(false);
	}

	/// <summary>
	/// OnWarning
	/// </summary>
	/// <param name="info"></param>
	void OnWarning(ErrorInfo info)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnWarning : " + info.errorType.ToString());
		// Warnings and exceptions only log and stamp the time. The connection state stays as it
		// is.
		m_last_disconnected_time = DateTime.Now;
	}

	void OnNoRMI(RmiID rmiid)
	{
	}

	/// <summary>
	/// OnException
	/// </summary>
	/// <param name="host_id"></param>
	/// <param name="e"></param>
	void OnException(HostID host_id, Exception e)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnException : " + e.Message);
		m_last_disconnected_time = DateTime.Now;
	}

	private void OnP2PMemberJoin(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnP2PMemberJoin : " + memberHostID.ToString() + " groupHostID : " + groupHostID.ToString() + " memberCount : " + memberCount.ToString());

		// The local host's own join event is skipped, so the list holds only the other peers that
		// SyncHP, SyncDamage and SyncData go to.
		if (m_remoteID != memberHostID)
		{
			m_memberHostID.Add(memberHostID);
		}
		m_groupHostID = groupHostID;
	}

	private void OnP2PMemberLeave(HostID memberHostID, HostID groupHostID, int memberCount)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] OnP2PMemberLeave : memberHostID : " + memberHostID.ToString() + " groupHostID : " + groupHostID.ToString() + " memberCount : " + memberCount.ToString());

		// When the local host itself leaves the group, all known peers are forgotten. Otherwise
		// only the departing member is removed.
		if (memberHostID == m_remoteID)
		{
			m_memberHostID.Clear();
			groupHostID = HostID.HostID_None;
		}
		else
		{
			m_memberHostID.Remove(memberHostID);
			groupHostID = (m_memberHostID.Count == 0) ? HostID.HostID_None : groupHostID;  // 멤버가 없으면 HostID를 비워준다
		}
	}

	/// <summary>
	/// GetConnectionStatus
	/// </summary>
	/// <returns></returns>
	public CONNECT_STATE GetConnectionStatus()
	{
		return m_state;
	}

	/// <summary>
	/// TryConnect 서버 연결 시도
	/// </summary>
	/// <param name="server_type"></param>
	/// <param name="server_ip"></param>
	/// <param name="server_port"></param>
	private void TryConnect(SERVER_TYPE server_type, string server_ip, ushort server_port)
	{
		// Returns quietly on an empty IP or port 0. The state, the type and any progress indicator
		// shown by the caller are left unchanged.
		if (string.IsNullOrEmpty(server_ip) || server_port == 0)
		{
			return;
		}

		Debug.Log("BossRaidClient [" + server_type.ToString() + "] TryConnect : " + server_ip + " : " + server_port.ToString());

		// A live connection is closed first. This is the match-to-raid handoff:
		// ResponseMatchingComplete reaches this point while still connected to the match server.
		// DisConnect resets m_type to None, which is why the type is set right after.
		if (m_state == CONNECT_STATE.Connected)
		{
			DisConnect(true);
		}

		m_type = server_type;
		m_state = CONNECT_STATE.TryConnect;

		// Uses the multithreaded worker model, and the protocol version from
		// NetClientProtocolVersion, which the server side has to match for the join to succeed.
		NetConnectionParam param = new NetConnectionParam();
		param.serverIP = server_ip;
		param.serverPort = server_port; 
		param.netWorkerThreadModel = ThreadModel.ThreadModel_MultiThreaded;
		param.protocolVersion = NetClientProtocolVersion.version;
		ErrorInfo err_info = new ErrorInfo();

		try
		{
			CreateNetClient();
			// A false return means the attempt failed at once. A true return only means the
			// attempt started, and its real outcome arrives later in OnJoinServer.
			if (!m_client.Connect(param, err_info))
			{
				ProgressUI.instance.Hide();
				Debug.LogWarning("BossRaidClient Connect Error");
				DisConnect(false);
			}
			else
			{
				Debug.Log("BossRaidClient " + server_ip + " : " + server_port.ToString() + " Request");
			}
		}
		catch (System.Exception e)
		{
			// An exception only hides the progress indicator and logs. m_state keeps the
			// TryConnect value assigned above.
			ProgressUI.instance.Hide();
			Debug.LogWarning(e.Message);
		}

		m_last_error = ErrorType.ErrorType_Ok;
	}

	/// <summary>
	/// Disconnected
	/// </summary>
	public void DisConnect(bool doDisconnect)
	{
		// The library Disconnect is called only when asked to and only when connected. Callbacks
		// pass false because the library has already dropped the link. Every other reset below
		// runs in both cases.
		if (doDisconnect == true && m_state == CONNECT_STATE.Connected)
		{
			Debug.Log("BossRaidClient [" + m_type.ToString() + "] TryDisConnect");
			if (CommonData.ActiveBattleLog == true)
			{
				// The ping summary is logged before m_pingData.Clear below wipes it, so the log
				// carries the statistics of the session that is ending.
				CyraVan.DebugLog(m_pingData.ToString());
			}
			m_client.Disconnect();
		}

		m_pingData.Clear();
		
		m_last_disconnected_time = DateTime.Now;

		m_state = CONNECT_STATE.DisConnected;
		m_type = SERVER_TYPE.None;

		m_groupHostID = HostID.HostID_None;
		m_remoteID = HostID.HostID_None;
		// Clearing the peer list here keeps the invariant that no group means an empty member
		// list.
		m_memberHostID.Clear();

		// Super-peer status always ends with the connection. The in-game server has to appoint a
		// peer again after any reconnect.
		m_isSuperPeer = false;

		// Re-arms the damage batch with the configured time and count and discards any damage
		// still queued. Unsent damage from the closed session is never sent.
		m_damageQueue.stackTime = SharedData.packetStackTime;
		m_damageQueue.stackCount = SharedData.packetStackCount;
		m_damageQueue.totalDamage = 0;
		m_damageQueue.ClearPacketDataList();

		Debug.Log("BossRaidClient DisConnected");
	}

	#region MatchServer


	/// <summary>
	/// Set by the server's AppointSuperPeer and DismissSuperPeer and cleared locally on pause and
	/// disconnect. It gates raid start and end, kicks, boss-damage application and the HP and
	/// damage broadcasts.
	/// </summary>
	public bool isSuperPeer
	{
		get { return m_isSuperPeer; }
		set { m_isSuperPeer = value; }
	}

	MatchC2S.Proxy m_proxyMatchC2S = null;
	MatchS2C.Stub m_stubMatchS2C = null;

	// 매치매이킹 서버 전용
	bool m_isSuperPeer = false;
	/// <summary>
	/// The last match data the server sent, stored by ResponseMatchingComplete even when that
	/// response carries an error.
	/// </summary>
	MsRaidserverData m_serverData = null;
	/// <summary>
	/// A value of -1 means no match is known. TryConnectMatchServer clears it,
	/// TryConnectInGameServer sets it from the match data, and RequestInGameLogin refuses to send
	/// while it is -1.
	/// </summary>
	int m_matchId = -1;

	/// <summary>
	/// Keeps round-trip statistics for one server type. Request stamps the send time and Responce
	/// adds the elapsed time. For example, a request at 10.00 s answered at 10.12 s records 0.12,
	/// and after samples of 0.12 and 0.08 the average is 0.20 / 2 = 0.10 with a maximum of 0.12.
	/// </summary>
	class PingData
	{
		public SERVER_TYPE serverType = SERVER_TYPE.None;
		/// <summary>
		/// Seconds left before Update sends the next ping. Holding at 0 means a ping is
		/// outstanding.
		/// </summary>
		public float delay = 5.0f;
		public float checkTime = 0.0f;
		public float maxPingTime = 0.0f;
		public DateTime maxPingTime_dt = DateTime.MinValue;
		public float totalPingTime = 0.0f;
		public int pingCount = 0;
		public PingData()
		{
		}
		public float avgPingTime
		{
			// Returns 0 before any sample, which avoids a division by zero when the first ping
			// request reports its statistics.
			get { return pingCount > 0 ? totalPingTime / pingCount : 0.0f; }
		}

		public void Request(SERVER_TYPE type)
		{
			// Switching server type wipes the old statistics, so match server and raid server
			// timings never mix in one average.
			if (serverType != type)
			{
				Clear();
				serverType = type;
			}
			// realtimeSinceStartup ignores Time.timeScale, so the ping is still timed correctly
			// while OnLeaveServer has gameplay frozen at timeScale 0.
			checkTime = Time.realtimeSinceStartup;
		}

		public void Responce()
		{
			float currTime = Time.realtimeSinceStartup;
			float pingTime = currTime - checkTime;
			if (pingTime > maxPingTime)
			{
				maxPingTime_dt = DateTime.Now;
				maxPingTime = pingTime;
			}
			totalPingTime += pingTime;
			pingCount++;
			// Re-arms the 5 second countdown, which lets Update send the next ping.
			delay = 5.0f;
			checkTime = 0.0f;
		}

		public void Clear()
		{
			serverType = SERVER_TYPE.None;
			delay = 5.0f;
			checkTime = 0.0f;
			maxPingTime_dt = DateTime.MinValue;
			maxPingTime = 0.0f;
			totalPingTime = 0.0f;
			pingCount = 0;
		}

		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(256);
			// Formats the maximum ping with the time it was seen and the average with its total
			// and count. When no sample was taken, the date prints from DateTime.MinValue as
			// 0001-01-01 00:00:00.
			builder.AppendFormat("BossRaidClient [{0}] Ping : Max : {1}({2:0000}-{3:00}-{4:00} {5:00}:{6:00}:{7:00}), Avg : {8}({9}/{10})", serverType.ToString(), maxPingTime, maxPingTime_dt.Year, maxPingTime_dt.Month, maxPingTime_dt.Day, maxPingTime_dt.Hour, maxPingTime_dt.Minute, maxPingTime_dt.Second, avgPingTime, totalPingTime, pingCount);
			return builder.ToString();
		}
	}

	PingData m_pingData = null;
	/// <summary>
	/// InitializeMatchServer
	/// </summary>
	void InitializeMatchServer()
	{
		// Proxy 를 Client에 등록하여 서버에 호출 할 수 있게 세팅
		m_client.AttachProxy(m_proxyMatchC2S);

		// Stub 을 Client에 등록하여 서버에서 호출 되는 것을 받을 수 있게 세팅
		m_client.AttachStub(m_stubMatchS2C);

		// 치팅 매치매이킹 성공
		m_stubMatchS2C.CheatMatch = ResponceMatchCheat;

		// 로그인 결과
		m_stubMatchS2C.Login = ResponseMatchLogin;

		// 매치매이킹 시작
		m_stubMatchS2C.MatchingStart = ResponseMatchingStart;

		// 매치매이킹 취소
		m_stubMatchS2C.MatchingCancel = ResponseMatchingCancel;

		// 매치매이킹 성공
		m_stubMatchS2C.MatchingComplete = ResponseMatchingComplete;

		// 매치매이킹 실패
		m_stubMatchS2C.MatchingFail = ResponseMatchingFail;

		// Ping Check
		m_stubMatchS2C.Ping = ResponceMatchingPing;
	}

	/// <summary>
	/// IsConnectMatchServer
	/// </summary>
	/// <returns></returns>
	public static bool IsConnectMatchServer()
	{
		return (IsCreate() && TManager<BossRaidClient>.Instance.type == SERVER_TYPE.Match && TManager<BossRaidClient>.Instance.state == CONNECT_STATE.Connected);		
	}

	/// <summary>
	/// TryConnectMatchServer
	/// </summary>
	/// <param name="server_ip"></param>
	/// <param name="server_port"></param>
	public void TryConnectMatchServer(string server_ip, ushort server_port)
	{
		// Clears the match id before a fresh match connection, so an id from an earlier match
		// cannot reach the in-game login.
		m_matchId = -1;
		ProgressUI.instance.Show();
		TryConnect(SERVER_TYPE.Match, server_ip, server_port);
	}

	/// <summary>
	/// Sends four usn values to the match server's cheat-match call. An OK reply is then handled
	/// exactly like a normal matching completion.
	/// </summary>
	public void RequestMatchCheat(ulong usn1, ulong usn2, ulong usn3, ulong usn4)
	{
		if (IsConnectMatchServer() == false)
		{
			return;
		}

		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestCheat : " + usn1.ToString() + ", " + usn2.ToString() + ", " + usn3.ToString() + ", " + usn4.ToString());
		m_proxyMatchC2S.CheatMatch(HostID.HostID_Server, RmiContext.ReliableSend, usn1, usn2, usn3, usn4);
	}

	public bool ResponceMatchCheat(HostID remote, RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceMatchCheat : " + error.ToString());

		if (error == eMatchServerERROR.MS_ERROR_OK)
		{
			// On success it reuses the normal completion handler, so the cheat path also stores
			// the match data and connects to the in-game server.
			ResponseMatchingComplete(remote, rmiContext, matchData, error);
		}
		else
		{
			MatchServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// RequestMatchLogin
	/// </summary>
	public void RequestMatchLogin()
	{
		// OnJoinServer calls this automatically after a match server join. The play count and raid
		// type come from the local raid info for the current game mode, and raidType is 1 only
		// when the base stage equals CommonConst.BOSSRAID_STAGEINDEX[2]. When no raid info exists,
		// the error is logged and 0 and 0 are sent.
		if (IsConnectMatchServer() == false)
		{
			return;
		}

		ulong usn = (ulong)FriendManager.instance.myData.usn;
		int playCount = 0;
		int raidType = 0;

		var order = FriendManager.instance.myData.GetRaidPlayInfo(SharedData.GetGameMode());

		if (order != null)
		{
			playCount = order.raid_tot_play_count;

			if (order.raid_base_stage == CommonConst.BOSSRAID_STAGEINDEX[2])
			{
				raidType = 1;
			}
		}
		else
		{
			Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
		}

		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestMatchLogin : " + usn.ToString() + " play_count : " + playCount.ToString() + " raid_type : " + raidType.ToString());
		ProgressUI.instance.Show();
		m_proxyMatchC2S.Login(HostID.HostID_Server, RmiContext.ReliableSend, usn, playCount, raidType);
	}

	/// <summary>
	/// MatchS2C.Stub.Login
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	private bool ResponseMatchLogin(HostID remote, RmiContext rmiContext, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponseMatchLogin : " + error.ToString());
		ProgressUI.instance.Hide();

		// A successful login moves straight on to requesting matchmaking, so the lobby needs no
		// separate step between connecting and matching.
		if (error == eMatchServerERROR.MS_ERROR_OK)
		{
			// 로그인 성공시 매칭매이킹 요청, 이후 절차는 순차적으로 처리됨
			RequestMatchingStart();
		}
		else
		{
			MatchServerErrorHandler(error);
		}
		return true;
	}

	/// <summary>
	/// RequestMatchingStart
	/// </summary>
	public void RequestMatchingStart()
	{
		// When connected it asks for matchmaking. Otherwise it starts the whole chain of connect,
		// join, login and this call again, using the raid server from ServerInfo. So the lobby can
		// call it whether or not a connection exists.
		if (IsConnectMatchServer() == true)
		{
			// 매치매이킹 요청
			Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestMatchingStart");
			ProgressUI.instance.Show();
			m_proxyMatchC2S.MatchingStart(HostID.HostID_Server, RmiContext.ReliableSend);
		}
		else if (state != CONNECT_STATE.TryConnect)
		{
			TryConnectMatchServer(ServerInfo.raid_server_ip, (ushort)ServerInfo.raid_server_port);
		}
	}

	/// <summary>
	/// ResponseMatchingStart
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	private bool ResponseMatchingStart(HostID remote, RmiContext rmiContext, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponseMatchingStart : " + error.ToString());
		ProgressUI.instance.Hide();

		// An OK reply only hides the progress indicator. The result then comes later as
		// MatchingComplete or MatchingFail.
		if (error == eMatchServerERROR.MS_ERROR_OK)
		{
		}
		else
		{
			MatchServerErrorHandler(error);
		}
		return true;
	}

	/// <summary>
	/// RequestMatchingCancel
	/// </summary>
	public void RequestMatchingCancel()
	{
		if (IsConnectMatchServer() == false)
		{
			return;
		}

		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestMatchingCancel");
		ProgressUI.instance.Show();
		m_proxyMatchC2S.MatchingCancel(HostID.HostID_Server, RmiContext.ReliableSend );
	}

	/// <summary>
	/// ResponseMatchingCancel
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	private bool ResponseMatchingCancel(HostID remote, RmiContext rmiContext, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] RequestMatchingCancel : " + error.ToString());
		ProgressUI.instance.Hide();

		// A confirmed cancel closes the match popup and switches auto replay off. The dispatched
		// event lets the item panel uncheck the auto-replay item.
		if(error == eMatchServerERROR.MS_ERROR_OK)
		{
			if(null != BossRaidLobbyMain.instance && null != BossRaidLobbyMain.instance.matchPopup)
			{
				BossRaidLobbyMain.instance.matchPopup.Close();
			}
			
			if (SharedData.autoReplayStatus != null)
			{
				SharedData.autoReplayStatus = null;

				SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);

				CustomEventObj customEvent = new CustomEventObj(CustomEventObj.MYITEMPANEL_ITEM_STATE_CHANGE);
				customEvent.arguments.Add("type", ONESHOT_ITEM_TYPE.AUTO_REPLAY);
				customEvent.arguments.Add("check", false);
				EventManager.Instance.dispatchEvent(customEvent);
			}
		}
		else
		{
			MatchServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// ResponseMatchingComplete
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="matchData"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponseMatchingComplete(HostID remote, RmiContext rmiContext, MsRaidserverData matchData, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] ResponseMatchingComplete");

		// The data is stored before the error check. Only an OK result moves the connection to the
		// in-game server listed in it.
		m_serverData = matchData;
		
		if(error == eMatchServerERROR.MS_ERROR_OK)
		{
			// This drops the match connection inside TryConnect and joins the raid server.
			// OnJoinServer then completes the match popup or starts the game.
			TryConnectInGameServer(matchData);
		}
		else
		{
			MatchServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// ResponseMatchingFail
	/// </summary>
	bool ResponseMatchingFail(HostID remote, RmiContext rmiContext, eMatchServerERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponseMatchingFail : " + error.ToString());

		if (null != BossRaidLobbyMain.instance && null != BossRaidLobbyMain.instance.matchPopup)
		{
			BossRaidLobbyMain.instance.matchPopup.Close();
		}

		// 자동 이어하기가 켜져 있는 경우에는 그냥 맵핑 재시도
		if (error == eMatchServerERROR.MATCHING_FAIL && SharedData.autoReplayStatus != null && SharedData.autoReplayStatus.isFailStop == false)
		{
			if (null != BossRaidLobbyMain.instance)
			{
				BossRaidLobbyMain.instance.RequestMatchStart();
			}
		}
		else if (error != eMatchServerERROR.MS_ERROR_OK)
		{
			MatchServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// RequestMatchingPing
	/// </summary>
	public void RequestMatchingPing()
	{
		// Reports the current maximum and average ping to the server along with the new request.
		// No connection check is made here; Update only calls this while the match server is
		// connected.
		m_pingData.Request(SERVER_TYPE.Match);
		m_proxyMatchC2S.Ping(HostID.HostID_Server, RmiContext.ReliableSend, m_pingData.maxPingTime, m_pingData.avgPingTime);
	}

	bool ResponceMatchingPing(HostID remote, RmiContext rmiContext)
	{
		m_pingData.Responce();
		return true;
	}

	/// <summary>
	/// MatchServerErrorHandler
	/// </summary>
	/// <param name="error"></param>
	void MatchServerErrorHandler(eMatchServerERROR error)
	{
		// 열려 있는 UI를 모두 끈다
		if (null != BossRaidLobbyMain.instance && null != BossRaidLobbyMain.instance.matchPopup)
		{
			// Closes the match popup and switches auto replay off before the message, so any match
			// server error ends the auto-replay loop.
			BossRaidLobbyMain.instance.matchPopup.Close();
		}

		if (SharedData.autoReplayStatus != null)
		{
			SharedData.autoReplayStatus = null;

			SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);
			
			CustomEventObj customEvent = new CustomEventObj(CustomEventObj.MYITEMPANEL_ITEM_STATE_CHANGE);
			customEvent.arguments.Add("type", ONESHOT_ITEM_TYPE.AUTO_REPLAY);
			customEvent.arguments.Add("check", false);
			EventManager.Instance.dispatchEvent(customEvent);
		}

		// Known codes map to localized messages. Any other code shows the raid-server-missing text
		// followed by its number, for example "<text>\n(12)" for code 12.
		switch (error)
		{
			case eMatchServerERROR.NOT_RAID_PLAY_TIME:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_1"), null, string.Empty);
				break;

			case eMatchServerERROR.MATCHING_START_FAIL:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_4"), null, string.Empty);
				break;

			case eMatchServerERROR.MATCHING_START_FAIL_ALREADY_MATCHED:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_5"), null, string.Empty);
				break;

			case eMatchServerERROR.MATCHING_CANCEL_FAIL:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_6"), null, string.Empty);
				break;

			case eMatchServerERROR.MATCH_FAIL_NOT_EXIST_RAID_SERVER:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_7"), null, string.Empty);
				break;

			case eMatchServerERROR.MATCHING_FAIL:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_8"), null, string.Empty);
				break;
				
			case eMatchServerERROR.CHEAT_USER:
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_9"), null, string.Empty);
				break;

			default:
				System.Text.StringBuilder builder = new System.Text.StringBuilder(64);
				builder.AppendFormat("{0}\n({1})", Localization.Localize("BOSSRAID_MATCH_ERROR_7"), (int)error);
				PopupUI.instance.ShowOk(builder.ToString(), null, string.Empty);
				break;
		}
	}

	#endregion


	#region InGameServer

	/// <summary>
	/// The C2S proxy and S2C stub talk to the raid server. The C2C pair carries peer-to-peer sync
	/// inside the P2P group the server forms.
	/// </summary>
	RaidC2S.Proxy m_proxyRaidC2S = null;
	RaidS2C.Stub m_stubRaidS2C = null;

	RaidC2C.Proxy m_proxyRaidC2C = null;
	RaidC2C.Stub m_stubRaidC2C = null;

	/// <summary>
	/// Wait after the in-game login, Play after RaidStart, and End after RaidEnd or a NO_MATCH_DATA
	/// pause reply. DisConnect does not reset it.
	/// </summary>
	INGAME_STATE m_stateInGame = INGAME_STATE.Wait;

	/// <summary>
	/// Batches local hits into one AddDamage call. stackCount counts down from
	/// SharedData.packetStackCount with each hit, and stackTime is the flush deadline in seconds.
	/// </summary>
	uPacketQueue m_damageQueue = null;

	// 보내고 요청이 안 올수도 있으니 false 처리를 해줘야 함..
	bool m_requestRaidEnd = false;
	/// <summary>
	/// Countdown in seconds. When it crosses 0 during Play, UpdateInGameServer sends a single
	/// SyncData and the value stays at 0.
	/// </summary>
	float m_requestInGameSyncDataDelay = 0.0f;

	/// <summary>
	/// InitializeInGameServer
	/// </summary>
	void InitializeInGameServer()
	{
		// Proxy 를 Client에 등록하여 서버에 호출 할 수 있게 세팅
		m_client.AttachProxy(m_proxyRaidC2S);

		// Stub 을 Client에 등록하여 서버에서 호출 되는 것을 받을 수 있게 세팅
		m_client.AttachStub(m_stubRaidS2C);
		// Every raid server reply arrives through these handlers. Each one returns true to tell
		// ProudNet the RMI was handled.
		m_stubRaidS2C.Login = ResponceInGameLogin;
		m_stubRaidS2C.AppointSuperPeer = ResponceInGameAppointSuperPeer;
		m_stubRaidS2C.DismissSuperPeer = ResponceInGameDismissSuperPeer;
		m_stubRaidS2C.PlayerInfo = ResponceInGamePlayerInfo;
		m_stubRaidS2C.RaidStart = ResponceInGameRaidStart;
		m_stubRaidS2C.RaidEnd = ResponceInGameRaidEnd;
		m_stubRaidS2C.PlayerDie = ResponceInGamePlayerDie;
		m_stubRaidS2C.PlayerRevival = ResponceInGamePlayerRevival;
		m_stubRaidS2C.PlayerLeave = ResponceInGamePlayerLeave;
		m_stubRaidS2C.AddDamage = ResponceInGameAddDamage;
		m_stubRaidS2C.Pause = ResponceInGamePause;
		m_stubRaidS2C.KickUser = ResponceInGameKickUser;
		m_stubRaidS2C.Ping = ResponceInGamePing;
		m_stubRaidS2C.PhaseEnd = ResponceInGamePhaseEnd;

		// The C2C proxy and stub share the same client, so peer messages flow only while the
		// in-game connection is up and the member list is filled.
		m_client.AttachProxy(m_proxyRaidC2C);
		m_client.AttachStub(m_stubRaidC2C);
		m_stubRaidC2C.SyncHP = ResponceInGameSyncHP;
		m_stubRaidC2C.SyncDamage = ResponceInGameSyncDamage;
		m_stubRaidC2C.SyncData = ResponceInGameSyncData;
	}

	/// <summary>
	/// IsConnectInGameServer
	/// </summary>
	/// <returns></returns>
	public static bool IsConnectInGameServer()
	{
		return (IsCreate() && TManager<BossRaidClient>.Instance.type == SERVER_TYPE.InGame && TManager<BossRaidClient>.Instance.state == CONNECT_STATE.Connected);
	}

	/// <summary>
	/// CheckConnectInGameServer
	/// </summary>
	/// <returns></returns>
	public bool CheckConnectInGameServer()
	{
		// Unlike IsConnectInGameServer, this shows the in-game error popup on failure. Every
		// request that uses it therefore surfaces a lost connection to the player.
		if (IsConnectInGameServer() == false)
		{
			// 미접 상황에 대한 예외
			PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_ERROR_INGAME_1"), this.gameObject, "ExitInGameBossRaid");
			return false;
		}
		return true;
	}

	/// <summary>
	/// TryConnectInGameServer
	/// </summary>
	/// <param name="matchData"></param>
	public void TryConnectInGameServer(MsRaidserverData matchData)
	{
		// Null match data or a missing server info does nothing, leaving the current connection
		// and the match id as they were.
		if (matchData != null && matchData.serverInfo != null)
		{
			m_matchId = matchData.matchID;
			ProgressUI.instance.Show();
			TryConnect(SERVER_TYPE.InGame, matchData.serverInfo.ip, matchData.serverInfo.port);
		}
	}
	
	void UpdateInGameServer()
	{
		// Damage is flushed only while connected and in Play, so hits stacked outside Play stay
		// queued until the next flush or disconnect.
		if (IsConnectInGameServer() == false)
		{
			return;
		}

		if (m_stateInGame == INGAME_STATE.Play)
		{
			if (m_damageQueue != null)
			{
				// The deadline runs only once at least one hit is queued, because the count
				// differs from its configured start. An idle player never sends empty packets. For
				// example, with count 10 and time 1.0, three hits leave the count at 7 and flush
				// after about 1 second, while ten hits bring the count to 0 and flush on the next
				// frame.
				if (SharedData.packetStackCount != m_damageQueue.stackCount)
				{
					m_damageQueue.stackTime -= Time.deltaTime;
					if (m_damageQueue.stackTime <= 0.0f || m_damageQueue.stackCount <= 0)
					{
						RequestInGameAddDamageQueue();
					}
				}
			}

			if (m_requestInGameSyncDataDelay > 0.0f)
			{
				m_requestInGameSyncDataDelay -= Time.deltaTime;
				if (m_requestInGameSyncDataDelay <= 0.0f)
				{
					m_requestInGameSyncDataDelay = 0;
					RequestInGameSyncData();		
				}
			}
		}
	}
	
	/// <summary>
	/// RequestInGameLogin
	/// </summary>
	public void RequestInGameLogin()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// Needs the match id from TryConnectInGameServer and the local player's data. Without
		// either, nothing is sent and no message is shown.
		if (m_matchId == -1)
		{
			return;
		}

		BossRaidPlayerData user = BossRaidManager.Instance.GetMyPlayerData();
		if (user == null)
		{
			return;
		}

		SR_LOGIN_DATA data = new SR_LOGIN_DATA();
		data.matchID = m_matchId;
		data.usn = (ulong)user.usn;
		data.nick = user.nick;
		data.ctype = user.ctype;
		data.costumeId = user.costumeId;
		data.charLv = user.charLv;
		data.enchantLv = user.enchantLv;

		ProgressUI.instance.Show();
		m_proxyRaidC2S.Login(HostID.HostID_Server, RmiContext.ReliableSend, data);

		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGameLogin");
	}

	/// <summary>
	/// ResponceInGameLogin
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="time"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGameLogin(HostID remote, RmiContext rmiContext, long time, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameLogin : " + error.ToString() + " time : " + time.ToString());
		ProgressUI.instance.Hide();

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			if (null != LevelUIManager.instance)
			{
				if (null != LevelUIManager.instance.bossRaidStartPanel)
				{
					// On success, the start panel shows a waiting screen built from the server's
					// time value cast to int, and the state returns to Wait until RaidStart
					// arrives.
					LevelUIManager.instance.bossRaidStartPanel.ShowWait((int)time);
				}
			}
			m_stateInGame = INGAME_STATE.Wait;
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// ResponceInGameAppointSuperPeer
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <returns></returns>
	bool ResponceInGameAppointSuperPeer(HostID remote, RmiContext rmiContext)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameAppointSuperPeer");
		// Becoming super peer makes this client the authority for the boss. If local data already
		// shows every player dead or the boss dead, the raid end is requested at once, so an
		// outcome reached under the previous super peer is still reported.
		isSuperPeer = true;

		// 클라이언트 데이터 정보에 의한 레이드 종료 동기화 처리
		if (BossRaidManager.Instance.IsPlayerAllDead() == true || BossRaidManager.Instance.IsBossDead() == true)
		{
			BossRaidManager.Instance.SendRequestRaidEnd();
		}
		return true;
	}

	/// <summary>
	/// ResponceInGameDismissSuperPeer
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <returns></returns>
	bool ResponceInGameDismissSuperPeer(HostID remote, RmiContext rmiContext)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameDismissSuperPeer");
		// After dismissal this client stops applying boss damage and broadcasting, and starts
		// accepting SyncHP and SyncDamage from the new super peer.
		isSuperPeer = false;
		return true;
	}

	/// <summary>
	/// ResponceInGamePlayerInfo
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="data"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGamePlayerInfo(HostID remote, RmiContext rmiContext, SR_LOGIN_DATA data, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePlayerInfo : " + error.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// The server sends one PlayerInfo per participant, and each becomes a player entry in
			// BossRaidManager.
			BossRaidManager.Instance.AddPlayerData(new BossRaidPlayerData(data));
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// RequestInGameRaidStart
	/// </summary>
	public void RequestInGameRaidStart()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// Only the super peer sends RaidStart. On any other client the call does nothing and shows
		// no progress.
		if(isSuperPeer == true)
		{
			// 슈퍼피어에게만 보내게.. 디버깅으로 인한 체크 포함되어 있음
			ProgressUI.instance.Show();
			m_proxyRaidC2S.RaidStart(HostID.HostID_Server, RmiContext.ReliableSend);
			Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGameRaidStart");
		}
	}

	/// <summary>
	/// ResponceInGameRaidStart
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGameRaidStart(HostID remote, RmiContext rmiContext, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameRaidStart : " + error.ToString());

		// Each raid start clears the raid-end guard, so the super peer may report an end again.
		m_requestRaidEnd = false;
		ProgressUI.instance.Hide();
		if (error == eRaidERROR.MS_ERROR_OK)
		{
			if (null != LevelUIManager.instance)
			{
				if (null != LevelUIManager.instance.bossRaidStartPanel)
				{
					LevelUIManager.instance.bossRaidStartPanel.ShowStart();
				}
			}
			m_stateInGame = INGAME_STATE.Play;
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	public void RequestInGameRaidEnd(int raidHP, int phaseNo, int stageIndex)
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// The guard allows one RaidEnd per raid from the super peer. It is cleared only by a
		// RaidEnd reply or the next RaidStart, so repeated calls while waiting are ignored.
		if (isSuperPeer == true && m_requestRaidEnd == false)
		{
			m_requestRaidEnd = true;
			ProgressUI.instance.Show();
			m_proxyRaidC2S.RaidEnd(HostID.HostID_Server, RmiContext.ReliableSend, raidHP, phaseNo, stageIndex);
			Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGameRaidEnd : " + raidHP.ToString() + " " + phaseNo.ToString() + " " + stageIndex.ToString());
		}
	}

	bool ResponceInGameRaidEnd(HostID remote, RmiContext rmiContext, int raidHP, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameRaidEnd : " + error.ToString());

		m_requestRaidEnd = false;
		ProgressUI.instance.Hide();

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// A successful end forces the level to clear and marks the raid End. That in turn
			// stops damage flushing and changes how a later application pause is handled.
			LevelManager.instance.OnForceClear();
			m_stateInGame = INGAME_STATE.End;
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	public void RequestPlayerDie()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// Every player reports its own death; no super-peer check applies. The server's PlayerDie
		// reply names the player by usn.
		m_proxyRaidC2S.PlayerDie(HostID.HostID_Server, RmiContext.ReliableSend);
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestPlayerDie");
	}

	bool ResponceInGamePlayerDie(HostID remote, RmiContext rmiContext, ulong usn, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePlayerDie : " + error.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// The same handler serves any player's death, so the usn decides whose state changes.
			// Revival below uses the same setter with false.
			BossRaidManager.Instance.SetPlayerDie((long)usn, true);
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// RequestPlayerRevival
	/// </summary>
	public void RequestPlayerRevival()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}
		m_proxyRaidC2S.PlayerRevival(HostID.HostID_Server, RmiContext.ReliableSend);
	}

	/// <summary>
	/// ResponceInGamePlayerRevival
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="usn"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGamePlayerRevival(HostID remote, RmiContext rmiContext, ulong usn, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePlayerRevival : " + error.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			BossRaidManager.Instance.SetPlayerDie((long)usn, false);
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	/// <summary>
	/// ResponceInGamePlayerLeave
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="usn"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGamePlayerLeave(HostID remote, RmiContext rmiContext, ulong usn, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePlayerLeave : " + error.ToString() + " usn : " + usn.ToString());

		if(error == eRaidERROR.MS_ERROR_OK)
		{
			// The departing player is marked through BossRaidManager by usn; the P2P member list
			// is updated separately by OnP2PMemberLeave.
			BossRaidManager.Instance.SetPlayerLeave((long)usn);
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	public void StackInGameAddDamage(long a_damage)
	{
		if (m_damageQueue != null)
		{
			// Each hit adds to the pending total and lowers the remaining count. The count can
			// fall below 0 when hits arrive outside Play, and any value at or below 0 triggers a
			// flush on the next Play frame.
			m_damageQueue.totalDamage += a_damage;
			m_damageQueue.stackCount--;
			m_damageQueue.AddDamageListLog(a_damage);
		}
	}

	public void RequestInGameAddDamageQueue()
	{
		// The pending total is sent even when it is 0. The queue is then re-armed and cleared
		// whether or not the send went through.
		RequestInGameAddDamage(m_damageQueue.totalDamage);

		m_damageQueue.stackTime = SharedData.packetStackTime;
		m_damageQueue.stackCount = SharedData.packetStackCount;
		m_damageQueue.totalDamage = 0;
		m_damageQueue.ClearPacketDataList();
	}

	/// <summary>
	/// RequestInGameAddDamage
	/// </summary>
	/// <param name="damage"></param>
	public void RequestInGameAddDamage(long damage)
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// The long total is cast to ulong for the RMI signature.
		m_proxyRaidC2S.AddDamage(HostID.HostID_Server, RmiContext.ReliableSend, (ulong)damage);
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGameAddDamage : " + damage.ToString());
	}

	/// <summary>
	/// ResponceInGameAddDamage
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="usn"></param>
	/// <param name="damage"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGameAddDamage(HostID remote, RmiContext rmiContext, ulong usn, ulong damage, ulong accumlateDamage, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameAddDamage : " + error.ToString() + " usn : " + usn.ToString() + " damage : " + damage.ToString() + " accumlateDamage : " + accumlateDamage.ToString() + "SuperPeer : " + isSuperPeer.ToString());
		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// Every client records the accumulated damage for that player. Only the super peer
			// applies the per-hit damage to the boss; the other clients get boss HP through SyncHP
			// instead.
			BossRaidManager.Instance.SetPlayerDamage((long)usn, (long)accumlateDamage, false);
			if (isSuperPeer)
			{
				BossRaidManager.Instance.AddDamageByBoss((int)damage);
			}
		}

		return true;
	}

	/// <summary>
	/// RequestInGamePause
	/// </summary>
	/// <param name="pause"></param>
	public void RequestInGamePause(bool pause)
	{
		// Uses the check without a popup, since OnApplicationPause calls this while the
		// application is going to the background.
		if (IsConnectInGameServer() == false)
		{
			return;
		}

		// Before pausing, queued damage is flushed and super-peer status is dropped locally, so a
		// paused client neither holds back damage nor acts as the authority.
		if (pause == true)
		{
			// 강제종료 예외 처리
			RequestInGameAddDamageQueue();
			isSuperPeer = false;
		}

		// The local player's pause flag is set at once instead of waiting for the server echo,
		// which the reply handler ignores for the local usn.
		BossRaidManager.Instance.SetPlayerPause(FriendManager.instance.myData.usn, pause);
		m_proxyRaidC2S.Pause(HostID.HostID_Server, RmiContext.ReliableSend, pause);
		
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGamePause : " + pause.ToString());
	}

	bool ResponceInGamePause(HostID remote, RmiContext rmiContext, ulong usn, bool is_pause, eRaidERROR error)
	{
		if (IsConnectInGameServer() == false)
		{
			return true;
		}

		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePause : usn : " + usn.ToString() + " pause : " + is_pause.ToString() + " error : " + error.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// Pause된 유저의 데이터를 변경만 시키고 다른 동작은 없게 처리
			if (m_stateInGame == INGAME_STATE.Play && FriendManager.instance.myData.usn != (long)usn)
			{
				// 다른 유저의 Pause 시 데이터 변경 및 대체
				BossRaidManager.Instance.SetPlayerPause((long)usn, is_pause);
				if (isSuperPeer == true)
				{
					long hp = BossRaidManager.Instance.GetBossHP();
					if (hp != -1)
					{
						RequestInGameSyncHP(hp);
					}
					RequestInGameSyncDamage();
				}
			}
		}
		else if(error == eRaidERROR.NO_MATCH_DATA)
		{
			// 레이드 게임 종료 조건
			if(m_stateInGame == INGAME_STATE.Play)
			{
				m_stateInGame = INGAME_STATE.End;
				LevelManager.instance.OnForceClear();
				DisConnect(true);
			}
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	public void RequestInGameKickUser(ulong usn)
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// A kick can be requested only during Play and only by the super peer. Otherwise the call
		// returns silently.
		if (m_stateInGame != INGAME_STATE.Play)
		{
			// 인게임 중에만 킥 요청
			return;
		}

		if (isSuperPeer == true)
		{
			Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->S] RequestInGameKickUser : " + usn.ToString());
			m_proxyRaidC2S.KickUser(HostID.HostID_Server, RmiContext.ReliableSend, usn);
		}
	}

	bool ResponceInGameKickUser(HostID remote, RmiContext rmiContext, ulong usn, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGameKickUser : usn : " + usn.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			// A usn of 0 in an OK reply marks nobody as gone.
			if (usn > 0)
			{
				BossRaidManager.Instance.SetPlayerLeave((long)usn);
			}
		}
		else
		{
			switch (error)
			{
				// These two refusals are expected outcomes of a kick attempt and are dropped
				// without a popup. Any other error goes to the common handler.
				case eRaidERROR.FAIL_NOT_KICK_TIME:
				case eRaidERROR.FAIL_NOT_PAUSE_USER:
					break;

				default:
					InGameServerErrorHandler(error);
					break;
			}
		}

		return true;
	}

	/// <summary>
	/// RequestInGamePing
	/// </summary>
	public void RequestInGamePing()
	{
		// Mirrors the match server ping. It is tagged as InGame, so statistics from the match
		// phase are wiped on the first in-game ping.
		m_pingData.Request(SERVER_TYPE.InGame);
		m_proxyRaidC2S.Ping(HostID.HostID_Server, RmiContext.ReliableSend, m_pingData.maxPingTime, m_pingData.avgPingTime);
	}

	bool ResponceInGamePing(HostID remote, RmiContext rmiContext)
	{
		m_pingData.Responce();
		return true;
	}

	/// <summary>
	/// RequestInGamePhaseEnd
	/// </summary>
	public void RequestInGamePhaseEnd()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		// The phase end carries the local player's usn. The reply triggers OnPhaseEnd only when
		// its usn is above 0.
		ulong usn = (ulong)FriendManager.instance.myData.usn;
		m_proxyRaidC2S.PhaseEnd(HostID.HostID_Server, RmiContext.ReliableSend, usn);
	}

	/// <summary>
	/// ResponceInGamePhaseEnd
	/// </summary>
	/// <param name="remote"></param>
	/// <param name="rmiContext"></param>
	/// <param name="usn"></param>
	/// <param name="error"></param>
	/// <returns></returns>
	bool ResponceInGamePhaseEnd(HostID remote, RmiContext rmiContext, ulong usn, eRaidERROR error)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [S->C] ResponceInGamePhaseEnd : usn : " + usn.ToString());

		if (error == eRaidERROR.MS_ERROR_OK)
		{
			if (usn > 0)
			{
				LevelManager.instance.OnPhaseEnd();
				Debug.Log("[S->C] ResponceInGamePhaseEnd : LevelManager.instance.OnPhaseEnd");
			}
		}
		else
		{
			InGameServerErrorHandler(error);
		}

		return true;
	}

	public void RequestInGameSyncHP(long hp)
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		if (isSuperPeer == true)
		{
			// Only the super peer broadcasts boss HP, using m_context to reach every peer in
			// m_memberHostID.
			m_proxyRaidC2C.SyncHP(m_memberHostID.ToArray(), m_context, hp);
		}
	}
		
	bool ResponceInGameSyncHP(HostID remote, RmiContext rmiContext, long hp)
	{
		// The super peer ignores incoming HP because it holds the authoritative boss HP itself.
		if (isSuperPeer == false)
		{
			BossRaidManager.Instance.SetBossHP(hp);
		}        

		return true;
	}

	/// <summary>
	/// RequestSyncDamage
	/// </summary>
	public void RequestInGameSyncDamage()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		if (isSuperPeer == true)
		{
			// Builds one entry per non-null player from BossRaidManager. A null player list sends
			// an empty list.
			List<SR_DAMAGE_SYNC_DATA> list = new List<SR_DAMAGE_SYNC_DATA>();
			List<BossRaidPlayerData> players = BossRaidManager.Instance.players;
			if (players != null)
			{
				for (int i = 0; i < players.Count; ++i)
				{
					if (players[i] != null)
					{
						SR_DAMAGE_SYNC_DATA id = new SR_DAMAGE_SYNC_DATA();
						id.usn = (ulong)players[i].usn;
						id.damage = (ulong)players[i].damage;
						list.Add(id);
					}
				}
			}
			m_proxyRaidC2C.SyncDamage(m_memberHostID.ToArray(), m_context, list);
		}
	}

	bool ResponceInGameSyncDamage(HostID remote, RmiContext rmiContext, List<SR_DAMAGE_SYNC_DATA> datas)
	{
		// Non-super peers overwrite each listed player's damage with the super peer's values.
		if (isSuperPeer == false)
		{
			for (int i = 0; i < datas.Count; ++i)
			{
				BossRaidManager.Instance.SetPlayerDamage((long)datas[i].usn, (long)datas[i].damage, false);
			}
		}

		return true;
	}

	/// <summary>
	/// RequestInGameSyncDataDelay
	/// </summary>
	public void RequestInGameSyncDataDelay(float time = 0.3f)
	{
	}

	/// <summary>
	/// Any player, not just the super peer, broadcasts its own HP rate. The value is written
	/// locally first so that this client's view matches what the peers receive.
	/// </summary>
	public void RequestInGameSyncData()
	{
		if (CheckConnectInGameServer() == false)
		{
			return;
		}

		SR_SYNC_DATA data = new SR_SYNC_DATA();
		data.usn = (ulong)FriendManager.instance.myData.usn;
		data.hp = BossRaidManager.Instance.GetMyPlayerHPRate();

		// 데이터 미리 계산해두고 보낸다
		BossRaidManager.Instance.SetPlayerHPRate((long)data.usn, data.hp);

		m_proxyRaidC2C.SyncData(m_memberHostID.ToArray(), m_context, data);
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->C] RequestInGameSyncData : usn : " + data.usn.ToString() + ", hp: " + data.hp);
	}

	public bool ResponceInGameSyncData(HostID remote, RmiContext rmiContext, SR_SYNC_DATA sync_data)
	{
		Debug.Log("BossRaidClient [" + m_type.ToString() + "] [C->C] ResponceInGameSyncData : usn : " + sync_data.usn.ToString() + ", hp: " + sync_data.hp);
		BossRaidManager.Instance.SetPlayerHPRate((long)sync_data.usn, sync_data.hp);
		return true;
	}

	/// <summary>
	/// InGameServerErrorHandler
	/// </summary>
	/// <param name="error"></param>
	void InGameServerErrorHandler(eRaidERROR error)
	{
		// Any non-OK in-game error shows the localized in-game error with its number, for example
		// "<text>\n(7)" for code 7, and the OK button calls ExitInGameBossRaid.
		if (error != eRaidERROR.MS_ERROR_OK)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(64);
			builder.AppendFormat("{0}\n({1})", Localization.Localize("BOSSRAID_ERROR_INGAME_1"), (int)error);
			PopupUI.instance.ShowOk(builder.ToString(), this.gameObject, "ExitInGameBossRaid");
		}
	}

	#endregion

	#region WWW

	/// <summary>
	/// All WWW requests share a single callback slot, and each request overwrites it. When requests
	/// overlap, every response goes to the callback stored by the latest request.
	/// </summary>
	public delegate void www_response_callback(IJsonPacket packet, string text, bool failed);
	private www_response_callback m_wwwResponseCallback = null;

	public void WWWRequestMatchingChecking(www_response_callback callback = null)
	{
		m_wwwResponseCallback = callback;

		StringBuilder uri = new StringBuilder(100);
		// Asks the HTTP server whether a raid may start for the current stage, sending the sid and
		// SharedData.stageIndex. The reply comes to WWWResponseMatchingChecking.
		uri.Append("checkstartraidcondition?sid=").Append(FriendManager.instance.myData.sid);
		uri.Append("&stage_id=").Append(SharedData.stageIndex);
		WWWUtil.instance.Get(uri.ToString(), this, typeof(WWWBossRaidPacket.CheckStartCondition), "WWWResponseMatchingChecking");
	}

	public void WWWResponseMatchingChecking(IJsonPacket packet, string text, bool failed)
	{
		if (failed == true)
		{
			// Server reason strings map to localized popups. Only the vip match ignores case; the
			// other matches are exact and case-sensitive. Unknown reasons are shown as raw text.
			if (text.Equals("raid_stage_limit"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_2"), null, string.Empty);
			}
			else if (text.Equals("not-available-raid"))
			{
				PopupUI.instance.ShowOk(Localization.Localize((SharedData.GetGameMode() == GameMode.BossRaid) ? "BOSSRAID_MATCH_ERROR_1" : "AWAKENRAID_MATCH_ERROR_1"), null, string.Empty);
			}
			else if (text.Equals("not-enough-raid"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_3"), null, string.Empty);
			}
			else if (text.Equals("invalid-character-condition"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR3"), null, string.Empty);
			}
			else if (text.Equals("vip_not-enough-raid", StringComparison.OrdinalIgnoreCase))
			{
				// The OK button on this popup calls WWWRequestNewPresidentData to reload president
				// data.
				PopupUI.instance.ShowOk(Localization.Localize("ERROR263"), this.gameObject, "WWWRequestNewPresidentData");
			}
			else if (text.Equals("wrong-stage-id"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_10"), this.gameObject, "MoveToLobby");
			}
			else
			{
				PopupUI.instance.ShowOk(text, null, string.Empty);
			}
		}
		else
		{
			// 치팅 체크
			WWWBossRaidPacket.CheckStartCondition jsonPacket = packet as WWWBossRaidPacket.CheckStartCondition;

			// 프레지던트 데이터 업데이트
			if (jsonPacket.detail.president != null)
			{
				FriendManager.instance.ParsePresidentData(jsonPacket.detail.president, true);
			}

			// 레이드 보스 수치 정보 치팅 체크
			if (CharacterDataManager.CheckRaidRateStatus(SharedData.stageIndex, 
				jsonPacket.detail.raid_balance_atk, jsonPacket.detail.raid_balance_def, jsonPacket.detail.raid_balance_hp) == false)
			{
				// 수치가 변조된 상태
				failed = true;
				CyraVan.DebugLog("BossRaid Cheat User");
				PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR4"), this.gameObject, "LoadTitle");
				return;
			}
		}

		if (m_wwwResponseCallback != null)
		{
			// The callback gets a null packet here, so callers may rely only on the text and the
			// failed flag.
			m_wwwResponseCallback(null, text, failed);
		}
	}

	public void WWWResponseMatchingCheckingSuccess(string text)
	{
		// A string-only success entry point that just forwards to the stored callback with failed
		// set to false.
		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(null, text, false);
		}
	}

	public void WWWResponseMatchingCheckingFailed(string reason)
	{
		// Maps the same reasons as the packet handler except the character-condition and vip
		// cases, then reports failure to the stored callback.
		if (reason.Equals("raid_stage_limit"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_2"), null, string.Empty);
		}
		else if (reason.Equals("not-available-raid"))
		{
			PopupUI.instance.ShowOk(Localization.Localize((SharedData.GetGameMode() == GameMode.BossRaid) ? "BOSSRAID_MATCH_ERROR_1" : "AWAKENRAID_MATCH_ERROR_1"), null, string.Empty);
		}
		else if (reason.Equals("not-enough-raid"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_3"), null, string.Empty);
		}
		else if (reason.Equals("wrong-stage-id"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_10"), this.gameObject, "MoveToLobby");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}

		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(null, reason, true);
		}
	}

	/// <summary>
	/// WWWRequestNewPresidentData
	/// </summary>
	void WWWRequestNewPresidentData()
	{
		string uri = "getnewpresidentdata?sid=" + FriendManager.instance.myData.sid;
		// Uses the WWWUtil overload that takes the game object and two handler method names:
		// WWWResponceNewPresidentData and LoadTitle.
		WWWUtil.instance.Get(uri, this.gameObject, "WWWResponceNewPresidentData", "LoadTitle");
	}

	/// <summary>
	/// WWWResponceNewPresidentData
	/// </summary>
	/// <param name="text"></param>
	void WWWResponceNewPresidentData(string text)
	{
		// Scans LitJson tokens until a "president" property and passes the reader on, so
		// ParsePresidentData reads the value from that position.
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader) == true && JsonUtil.IsPropertyName(reader, "president") == true)
			{
				FriendManager.instance.ParsePresidentData(reader, true);
			}
		}
		reader.Close();
	}

	public void WWWRequestStatus(www_response_callback callback = null)
	{
		m_wwwResponseCallback = callback;

		StringBuilder uri = new StringBuilder(100);
		// Requests the player's raid status. WWWResponceStatus updates play counts, timers and the
		// pause permission before calling the callback.
		uri.Append("getraidstatus?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(uri.ToString(), this, typeof(WWWBossRaidPacket.Status), "WWWResponceStatus");
	}

	void WWWResponceStatus(IJsonPacket packet, string text, bool failed)
	{
		if (failed == false)
		{
			WWWBossRaidPacket.Status jsonPacket = packet as WWWBossRaidPacket.Status;

			if (jsonPacket != null)
			{
				// 빈도 수가 낮기 때문에 이곳을 거쳐가는 공통 적인 곳에서 처리 시각을 수정해준다
				FriendManager.instance.myData.now = jsonPacket.now;

				// 중요 데이터 ( 횟수 )
				if (jsonPacket.detail.raidPlayInfo != null && jsonPacket.detail.raidPlayInfo.raidInfoList != null)
				{
					// Each raid type in the response updates the local entry with the same key.
					// raid_type 0 restarts BossRaidTimer and 1 restarts AWRaidTimer from the
					// server's now, and an unknown type is only logged.
					for (int i = 0; i < jsonPacket.detail.raidPlayInfo.raidInfoList.Count; ++i)
					{
						var item = jsonPacket.detail.raidPlayInfo.raidInfoList[i];
						MyData.RaidPlayInfo data = null;
						if (FriendManager.instance.myData.raidPlayInfo.TryGetValue(item.raid_type, out data))
						{
							// 데이터 업데이트
							data.raid_play_count = item.raid_play_count;
							data.raid_tot_play_count = item.raid_tot_play_count;
							data.raid_play_count_reset_dt = item.raid_play_count_reset_dt;
							data.raid_next_stage_dt = item.raid_next_stage_dt;
							data.raid_base_stage = item.raid_base_stage;

							// 타이머 초기화
							if (item.raid_type == 0)
							{
								TimerManager.instance.BossRaidTimer.Setup(FriendManager.instance.myData.now, data.raid_next_stage_dt);							
							}
							else if (item.raid_type == 1)
							{
								TimerManager.instance.AWRaidTimer.Setup(FriendManager.instance.myData.now, data.raid_next_stage_dt);
							}
						}
						else
						{
							Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
						}
					}
				}

				if (jsonPacket.detail.raidPlayInfo != null)
				{
					// This flag is what OnApplicationPause checks before reporting a pause to the
					// raid server.
					FriendManager.instance.myData.bossraid_pause_enabled = jsonPacket.detail.raidPlayInfo.pause_enabled;
				}
			 }
		}

		// Called on failure as well, with the packet and text, so callers tell outcomes apart by
		// the failed flag.
		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(packet, text, failed);
		}
	}

	public void WWWRequestGameStart(www_response_callback callback = null)
	{
		// Requests the start of a raid on the current stage. OnJoinServer calls it when no lobby
		// match popup exists; the success path changes the scene.
		m_wwwResponseCallback = callback;

		// SceneManager.ChangeScene ( "sceneBase_raid" ) 에서 처리되는 데이터
		StringBuilder uri = new StringBuilder(50);
		uri.Append("startraid?sid=").Append(FriendManager.instance.myData.sid);
		uri.Append("&stage=").Append(SharedData.stageIndex);
		WWWUtil.instance.Get(uri.ToString(), this, typeof(WWWBossRaidPacket.Start), "WWWResponseGameStart");
	}

	void WWWResponseGameStart(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			if (text.Equals("not-available-raid"))
			{
				PopupUI.instance.ShowOk(Localization.Localize((SharedData.GetGameMode() == GameMode.BossRaid) ? "BOSSRAID_MATCH_ERROR_1" : "AWAKENRAID_MATCH_ERROR_1"), null, string.Empty);
			}
			else if (text.Equals("not-enough-raid"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_3"), null, string.Empty);
			}
			else
			{
				PopupUI.instance.ShowOk(text, null, string.Empty);
			}
		}
		else
		{
			// On success the gamekey is stored, and the later raidover and raidoverfailed requests
			// send it. Play info is looked up by SharedData.stageIndex and refreshed from the
			// response.
			WWWBossRaidPacket.Start jsonPacket = packet as WWWBossRaidPacket.Start;

			// 게임키 업데이트
			SharedData.gameKey = jsonPacket.detail.gamekey;
			FriendManager.instance.myData.now = jsonPacket.now;

			// 플레이 정보 업데이트
			MyData.RaidPlayInfo data = FriendManager.instance.myData.GetRaidPlayInfo(SharedData.stageIndex);
			if (data != null)
			{
				data.raid_play_count = jsonPacket.detail.play_count;
				data.raid_tot_play_count = jsonPacket.detail.tot_play_count;
				data.raid_play_count_reset_dt = jsonPacket.detail.play_count_reset_dt;
			}
			else
			{
				Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
			}

			MissionManager.UpdateMissionList(jsonPacket.detail.mission_list, true, true);

			// 프레지던트 데이터 업데이트
			if (jsonPacket.detail.president != null)
			{
				FriendManager.instance.ParsePresidentData(jsonPacket.detail.president, true);
			}

			// A guild buff id above 0 adds that buff from its data table, starting at the
			// response's now and ending at guild_buff_end_time.
			if(jsonPacket.detail.guild_buff_id > 0)
			{
				GuildBuffData guildBuffData = GuildBuffDataManager.Instance.GetData(jsonPacket.detail.guild_buff_id);
				if (guildBuffData != null)
				{
					GuildBuffManager.Instance.Add(jsonPacket.detail.guild_buff_id,
					guildBuffData.buff_group, guildBuffData.buff_sub_group,
					0f, jsonPacket.now, jsonPacket.detail.guild_buff_end_time, guildBuffData.shop_sn);
				}
			}

			if(jsonPacket.detail.guild_member_buff != null && jsonPacket.detail.guild_member_buff.buffID > 0)
			{
				GuildBuffData guildBuffData = GuildBuffDataManager.Instance.GetData(jsonPacket.detail.guild_member_buff.buffID);
				if (guildBuffData != null)
				{
					float f = 0f;
					// The member buff option is parsed with the invariant culture, so "1.5" reads
					// as 1.5 on any device locale. An unparsable option leaves the value at 0.
					float.TryParse(jsonPacket.detail.guild_member_buff.buffOption, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
					GuildBuffManager.Instance.Add(jsonPacket.detail.guild_member_buff.buffID,
					guildBuffData.buff_group, guildBuffData.buff_sub_group, f, FriendManager.instance.myData.now, 
					jsonPacket.detail.guild_member_buff.endTime, guildBuffData.shop_sn);
				}
			}

			// The continue cash is reset and all event listeners are cleared before the raid scene
			// loads. autoPlay is then turned on and any active auto replay is told the game has
			// started.
			CommonData.continueCash = 0;
			Monster.EventManager.Instance.AllClear();
			SceneManager.ChangeScene("sceneBase_raid");

			SharedData.autoPlay = true;

			if (SharedData.autoReplayStatus != null)
			{
				SharedData.autoReplayStatus.StartGame(SharedData.stageIndex, -1);
			}

			CyraVan.GameStart();
		}

		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(packet, text, failed);
		}
	}

	public void WWWRequestGameOver(www_response_callback callback = null)
	{
		m_wwwResponseCallback = callback;

		StringBuilder uri = new StringBuilder(50);
		uri.Append("raidover?sid=").Append(FriendManager.instance.myData.sid);
		uri.Append("&gamekey=").Append(SharedData.gameKey);
		// Sends the gamekey stored by the game start response, and WWWResponceGameOver applies the
		// rewards.
		WWWUtil.instance.Get(uri.ToString(), this, typeof(WWWBossRaidPacket.GameOver), "WWWResponceGameOver");
	}

	void WWWResponceGameOver(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			// Any failure offers only the exit popup and skips every reward update.
			PopupUI.instance.ShowOk(text, this.gameObject, "ExitInGameBossRaid");
		}
		else
		{
			WWWBossRaidPacket.GameOver jsonPacket = packet as WWWBossRaidPacket.GameOver;
			FriendManager.instance.myData.now = jsonPacket.now;
			FriendManager.instance.myData.cash = jsonPacket.detail.cash;
			FriendManager.instance.myData.mileage_pnt = jsonPacket.detail.mileage;

			// 플레이 정보 업데이트
			MyData.RaidPlayInfo data = FriendManager.instance.myData.GetRaidPlayInfo(SharedData.stageIndex);
			if (data != null)
			{
				data.raid_play_count = jsonPacket.detail.play_count;
				data.raid_play_count_reset_dt = jsonPacket.detail.play_count_reset_dt;
			}
			else
			{
				Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
			}

			MissionManager.UpdateMissionList(jsonPacket.detail.mission_list, true, true);

			// A ruby value of -1 or below leaves the local ruby count unchanged.
			if (jsonPacket.detail.ruby > -1)
			{
				FriendManager.instance.myData.ruby = jsonPacket.detail.ruby;
			}

			// Only a response with drop_item runs the rewards, the disconnect, the rank and the
			// end logs. Without it, the play info and missions are still updated but the raid
			// connection stays open.
			if (jsonPacket.detail.drop_item != null)
			{
				StringBuilder dropText = new StringBuilder();

				bool broadcast = false;

				// Applies one reward and returns false when it is null or its msg_type is 0 or
				// below. Drop texts are joined with commas. The captured broadcast flag lets only
				// the first raid-grade equipment send the chat message and vibrate; a second such
				// item in a later reward stays silent.
				System.Func<WWWBossRaidPacket.GameOver.MyReward, bool> func = (WWWBossRaidPacket.GameOver.MyReward reward) =>
				{
					if (reward != null && reward.msg_type > 0)
					{
						DropItemInfo drop_item = new DropItemInfo();
						drop_item.msg_type = reward.msg_type;
						drop_item.msg_value = reward.msg_value;
						drop_item.qty = reward.qty;
						drop_item.message_box = reward.message_box > 0;
						if (drop_item.msg_type == (int)REWARD_TYPE.CHARACTER || drop_item.msg_type == (int)REWARD_TYPE.EQUIPMENT || drop_item.msg_type == 29)
						{
							// 장비 or 캐릭터 or 엠블럼 정보
							drop_item.SetSnArray(reward.sn_array);
							drop_item.ParseSubDataArray(reward.sub_data_array);
						}
						else if (drop_item.msg_type == 45 && reward.cur_qty >= 0)
						{
							// 몬스터 소울 보유 개수 처리
							drop_item.cur_qty = reward.cur_qty;
						}

						CommonUtil.SetRewardItem(drop_item);

						// 드롭정보 워드랩에 사용
						if (!string.IsNullOrEmpty(dropText.ToString()))
						{
							dropText.Append(",");
						}
						dropText.Append(drop_item.GetDropListText());

						// 채팅 브로드캐스팅 처리
						if (broadcast == false && drop_item.msg_type == (int)REWARD_TYPE.EQUIPMENT)
						{
							EquipData equipData = EquipDataManager.GetEquipData(drop_item.msg_value);
							if (equipData != null && equipData.grade == EquipGrade.E_EG_RAID_EQUIPMENT)
							{
								broadcast = true;
								ChatUI.SendChat("RAIDRWD", drop_item.msg_value.ToString());
								VibrationManager.Vibrate();
							}
						}

						return true;
					}
					return false;
				};

				// Called in a fixed order of rank, bonus HP and HP rewards, which sets the order
				// of the comma-joined drop text.
				func(jsonPacket.detail.drop_item.rank_reward);
				func(jsonPacket.detail.drop_item.bonus_hp_reward);
				func(jsonPacket.detail.drop_item.hp_reward);

				// 정상적인 레이드 처리를 위해 DisConnect 처리
				DisConnect(true);

				// G store 로그
				CyraVan.GameEnd(0, 0, dropText.ToString(), 0, 0, 0, 0, 1);

				// Rank/Log
				int myRank = 0;
				int myDamage = 0;
				// Ranks are refreshed before the local player's rank is read. The damage is logged
				// in thousands, rounded down, so 12,345 damage logs as 12.
				BossRaidManager.Instance.RefreshPlayerRank();

				BossRaidPlayerData player = BossRaidManager.Instance.GetMyPlayerData();
				if (player != null)
				{
					myRank = player.rank;
					myDamage = Mathf.FloorToInt(player.damage / 1000.0f);
				}

				CyraVan.RaidEnd(myRank, myDamage, dropText.ToString());

				// Auto replay is told the stage ended with a success flag, so it can queue its
				// next run.
				if (SharedData.autoReplayStatus != null)
				{
					SharedData.autoReplayStatus.EndGame(SharedData.stageIndex, true, 0, 0, null);
				}
			}
		}

		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(packet, text, failed);
		}
	}

	public void WWWRequestGameFailed(www_response_callback callback = null)
	{
		m_wwwResponseCallback = callback;

		StringBuilder uri = new StringBuilder(50);
		uri.Append("raidoverfailed?sid=").Append(FriendManager.instance.myData.sid);
		uri.Append("&gamekey=").Append(SharedData.gameKey);
		// Reports a failed raid with the stored gamekey. WWWResponceGameFailed updates the play
		// counts and closes the raid connection.
		WWWUtil.instance.Get(uri.ToString(), this, typeof(WWWBossRaidPacket.GameFailed), "WWWResponceGameFailed");
	}

	void WWWResponceGameFailed(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			PopupUI.instance.ShowOk(text, this.gameObject, "ExitInGameBossRaid");
		}
		else
		{
			WWWBossRaidPacket.GameFailed jsonPacket = packet as WWWBossRaidPacket.GameFailed;
			FriendManager.instance.myData.now = jsonPacket.now;

			// 플레이 정보 업데이트
			MyData.RaidPlayInfo data = FriendManager.instance.myData.GetRaidPlayInfo(SharedData.stageIndex);
			if (data != null)
			{
				data.raid_play_count = jsonPacket.detail.play_count;
				data.raid_play_count_reset_dt = jsonPacket.detail.play_count_reset_dt;
			}
			else
			{
				Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
			}

			// 정상적인 레이드 처리를 위해 DisConnect 처리
			DisConnect(true);

			// G store 로그
			CyraVan.GameEnd(0, 0, "", 0, 0, 0, 0, 0);
		}

		// The stored callback also runs after a failure popup, so callers see both outcomes.
		if (m_wwwResponseCallback != null)
		{
			m_wwwResponseCallback(packet, text, failed);
		}
	}


	#endregion

	/// <summary>
	/// TryDisConnect exists in the enum, but DisConnect moves straight to DisConnected.
	/// </summary>
	public enum CONNECT_STATE
	{
		NotConnected = 0,
		TryConnect = 1,
		Connected = 2,
		TryDisConnect = 3,
		DisConnected = 4,
	}

	/// <summary>
	/// Play is the only state in which damage is flushed, kicks are allowed and other players'
	/// pauses are applied.
	/// </summary>
	public enum INGAME_STATE
	{
		Wait = 0,
		Play = 1,
		End = 2,
	}

	/// <summary>
	/// A single client serves both servers, so only one of Match or InGame is active at a time, and
	/// None means no connection.
	/// </summary>
	public enum SERVER_TYPE
	{
		None = 0,
		Match = 1,
		InGame = 2,
	}
}
