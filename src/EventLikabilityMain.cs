/*
 * Runs the likability event screen as one MonoBehaviour, reachable through the static instance,
 * that owns the event status, picks which scene panel is visible and sends the event's HTTP
 * requests. Enabling the object sends a state request, and that response clears and refills the
 * status, starts the timers and opens either a panel queued in SharedData or the lobby. Each
 * request kind is tracked by name in m_requests, so a request that is still pending is not sent a
 * second time; every success or failure callback removes that name first. After the answer,
 * refresh, reward and gift responses, the level missions' progress is recomputed from the
 * likability value and the visible panel is redrawn. Level thresholds come from the mission table
 * and are loaded lazily through levelData.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
/// <summary>
/// イベント：幼馴染好感度 メインクラス
/// </summary>
//-----------------------------------------------------------------------------
public class EventLikabilityMain : MonoBehaviour
{
	//-------------------------------------------------------------------------
	public enum SCENE_PANEL : int
	{
		/// <summary>
		/// The values double as indexes into m_panels: SelectScenePanel shows the panel whose array
		/// index equals the enum value, so the inspector order of m_panels must match this order.
		/// </summary>
		LOBBY = 0,
		SPEECH,
		MISSION,
		GIFT,
	};

	//-------------------------------------------------------------------------
	public EventLikabilityPanel[]	m_panels = null;

	public EventLikabilityBaseUI	m_baseUI = null;

	public EventLikabilityCharacter	m_characterCut = null;

	//-------------------------------------------------------------------------
	// 状態
	//-------------------------------------------------------------------------
	private EventLikabilityStatus	m_status = new EventLikabilityStatus();

	//-------------------------------------------------------------------------
	private List<string>			m_requests = new List<string>();

	//-------------------------------------------------------------------------
	private SCENE_PANEL				m_currentPanel = SCENE_PANEL.LOBBY;

	//-------------------------------------------------------------------------
	private List<KeyValuePair<int,int>>	m_levelData = null;

	//-------------------------------------------------------------------------
	public static EventLikabilityMain instance = null;

	//-------------------------------------------------------------------------
	public EventLikabilityStatus status{ get{ return m_status; } }

	//-------------------------------------------------------------------------
	public List<KeyValuePair<int,int>> levelData
	{
		// Loads lazily on first access; when the table has no likability missions m_levelData
		// stays null and every later access tries the load again.
		get
		{
			if( m_levelData == null )
			{
				LoadLikabilityLevelData();
			}

			return m_levelData;
		}
	}

	//-------------------------------------------------------------------------
	void Awake()
	{
		// Registers with the lobby and then deactivates itself, so OnEnable, and with it the state
		// request, only runs when the lobby shows this UI.
		instance = this;

		if( null != LobbySceneBase.instance )
		{
			LobbySceneBase.instance.AddUI( LobbyScene.EventLikability, gameObject );
		}

		gameObject.SetActive( false );
	}

	//-------------------------------------------------------------------------
	void OnDestroy()
	{
		instance = null;
	}

	//-------------------------------------------------------------------------
	void OnEnable()
	{
		// The chat preview stays hidden while this screen is open; OnDisable restores it.
		ChatUI.SetPreviewHide( true );
		RequestState();
	}

	//-------------------------------------------------------------------------
	void OnDisable()
	{
		ChatUI.SetPreviewHide( false );
		// Clearing the status and the pending-request names on disable makes a reopen start from
		// an empty status, and lets RequestState be sent again even if an earlier reply never
		// arrived.
		status.Clear();
		m_requests.Clear();
	}

	//-------------------------------------------------------------------------
	public void SelectScenePanel( SCENE_PANEL panel )
	{
		// While the event is not enabled, any requested panel falls back to the lobby.
		if( status.IsEnable() == false )
		{
			panel = SCENE_PANEL.LOBBY;
		}

		if( m_panels != null )
		{
			for( int ii = 0; ii < m_panels.Length; ++ii )
			{
				if( null != m_panels[ii] )
				{
					// Each non-null panel is shown only when its index equals the selected value;
					// every other panel is hidden.
					m_panels[ii].Show( (int)panel == ii );
				}
			}
		}

		// The character reaction is reset only on a real panel change, so reselecting the same
		// panel keeps the current speech.
		if( m_currentPanel != panel )
		{
			SetCharacterCutReaction( string.Empty, 0 );

			m_currentPanel = panel;
		}

		if( null != m_baseUI )
		{
			m_baseUI.SetMenu(panel);
		}

		UpdateUI();
	}

	//-------------------------------------------------------------------------
	public void UpdateUI()
	{
		if( null != m_baseUI )
		{
			m_baseUI.UpdateUI();
		}

		// Guards the index before calling the panel; m_panels must be assigned here, since only
		// the length is checked.
		if( 0 <= ((int)m_currentPanel) && m_panels.Length > ((int)m_currentPanel) )
		{
			m_panels[(int)m_currentPanel].UpdateUI();
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// イベント期間中のミッションデータから好感度レベル情報を抽出する
	/// level / 必要な好感度
	/// </summary>
	//-------------------------------------------------------------------------
	public void LoadLikabilityLevelData()
	{
		// テーブルから好感度イベントのミッション情報を読み込む
		if( m_levelData == null )
		{
			// Reads the missions of the likability event category; each one's required amount
			// marks the start of a level.
			List<MissionData> missionDataList = MissionManager.GetMissionDataList( (int)MISSION_CATEGORY.LIKABILITY_EVENT, true, false );
			if( 0 < missionDataList.Count )
			{
				// 必要な好感度数の昇順でソート
				m_levelData = new List<KeyValuePair<int,int>>( missionDataList.Count );
				missionDataList.Sort(( MissionData a, MissionData b )=> 
				{
					// The requirement is cond2 when it is positive, otherwise cond1. For example,
					// cond1=50 and cond2=0 give 50, while cond1=3 and cond2=100 give 100.
					int needA = 0 < a.cond2 ? a.cond2 : a.cond1;
					int needB = 0 < b.cond2 ? b.cond2 : b.cond1;
					if( needA != needB )
					{
						if( needA < needB )
						{
							return -1;
						}
						return 1;
					}
					return 0;
				} );

				for( int ii = 0; ii < missionDataList.Count; ++ii )
				{
					if( missionDataList[ii] != null )
					{
						// Stores (mission id, requirement) pairs in ascending requirement order,
						// skipping null entries; the level lookups below depend on this order.
						m_levelData.Add( new KeyValuePair<int,int>( missionDataList[ii].id, 0 < missionDataList[ii].cond2 ? missionDataList[ii].cond2 : missionDataList[ii].cond1 ) );
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	public MissionData GetCurrentLikabilityMissionData()
	{
		if( levelData != null && 0 < levelData.Count )
		{
			// Returns the mission of the first level whose requirement is still above the current
			// value, which is the next level to reach. With thresholds 100, 300 and 600 and a
			// value of 150, this is the 300 entry.
			for( int ii = 0; ii < levelData.Count; ++ii )
			{
				if( levelData[ii].Value > status.likability_value )
				{
					return MissionManager.GetMissionData( levelData[ii].Key );
				}
			}

			// ここに到達するのはMAX値に達した時のみ
			return MissionManager.GetMissionData( levelData[levelData.Count-1].Key );
		}

		return null;
	}

	//-------------------------------------------------------------------------
	public int GetCurrentLikabilityLevel()
	{
		if( levelData != null )
		{
			for( int ii = 0; ii < levelData.Count; ++ii )
			{
				// Uses the same scan as the mission lookup. With thresholds 100, 300 and 600: a
				// value of 50 gives 1, 150 gives 2, and 600 or more falls through to Count, which
				// is 3.
				if( levelData[ii].Value > status.likability_value )
				{
					// 1オリジンで返す
					return ii + 1;
				}
			}

			// MAX値の時は存在する最大レベルの数を返す
			return levelData.Count;
		}

		// Without level data the level is reported as 1.
		return 1;
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// イベント期間中のミッションの達成情報を更新
	/// </summary>
	//-------------------------------------------------------------------------
	public void UpdateLikabilityLevelMissionData()
	{
		if( levelData != null )
		{
			for( int ii = 0; ii < levelData.Count; ++ii )
			{
				MissionData missionData = MissionManager.GetMissionData( levelData[ii].Key );
				// Missions already marked accomplished are left untouched, so this step never
				// clears an accomplishment.
				if( missionData != null && !missionData.accomplish_yn )
				{
					int needValue = 0 < missionData.cond2 ? missionData.cond2 : missionData.cond1;
					// Progress is capped at the requirement. With a requirement of 300, a value of
					// 150 stores 150 and leaves the mission open, while a value of 320 stores 300
					// and marks it accomplished.
					missionData.acc_cnt = Mathf.Min( status.likability_value, needValue );
					if( missionData.acc_cnt >= needValue )
					{
						missionData.accomplish_yn = true;
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	public void SetCharacterCutReaction( string text, int facial, bool isMouth = false, bool effect = false )
	{
		if( null != m_characterCut )
		{
			m_characterCut.SetReaction( text, facial, isMouth, effect );
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 好感度アップメッセージを表示
	/// </summary>
	//-------------------------------------------------------------------------
	public void SetLikabilityUpMessage( int likability )
	{
		if( null != m_baseUI )
		{
			StringBuilder SB = new StringBuilder( 128 );
			// The message text is "(localized label +N)" and disappears after 3 seconds.
			SB.AppendFormat( "({0} +{1})", Localization.Localize("EVENT_LIKABILITY"), likability );

			m_baseUI.SetMessage( SB.ToString(), 3.0f );
		}
	}

	//-------------------------------------------------------------------------
	public bool AddRequest( string request )
	{
		// Returns true only when no request of this name is pending; every Request method sends
		// only in that case.
		if( !m_requests.Contains( request ) )
		{
			m_requests.Add( request );
			return true;
		}

		return false;
	}

	//-------------------------------------------------------------------------
	public bool RemoveRequest( string request )
	{
		if( m_requests.Contains( request ) )
		{
			m_requests.Remove( request );
		}

		return false;
	}

	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------
	// ↓APIリクエスト
	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------

	//-------------------------------------------------------------------------
	/// <summary>
	/// イベント状態を取得
	/// </summary>
	//-------------------------------------------------------------------------
	public void RequestState()
	{
		if( AddRequest( "RequestState" ) )
		{
			StringBuilder SB = new StringBuilder( 256 );
			// The player's sid is the only parameter; this same endpoint also serves the mission
			// refresh.
			SB.Append("getlikabilityeventstatus?sid=").Append(FriendManager.instance.myData.sid);

			// The callbacks are passed by method name, so renaming onSuccessState or onFailState
			// breaks the reply handling without a compile error.
			WWWUtil.instance.Get( SB.ToString(), gameObject, "onSuccessState", "onFailState", true, false );
		}
	}
	//-------------------------------------------------------------------------
	private void onSuccessState( string text )
	{
		// Clearing the name first lets a new state request be made even if the parsing below
		// throws.
		RemoveRequest("RequestState");

		long now = 0;
		
		// リセット
		status.Clear();

		// リクエスト結果のレスポンスを解析
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			// The top-level "now" is the server time that all the timers below are measured from.
			if(JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "detail"))
			{
				// get inside of Detail
				while(reader.Read())
				{
					// A null detail or the end of the detail object stops the inner read.
					if(JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if(JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}

					if(JsonUtil.IsPropertyName(reader, "random_mission"))
					{
						// UpdateRandomMission reads the whole random_mission object and leaves the
						// reader after its closing token.
						UpdateRandomMission( reader );
					}
					else if(JsonUtil.IsPropertyName(reader, "lv_mission_list"))
					{
						// 好感度イベントのミッション項目を登録
						MissionManager.UpdateMissionList( reader, true, true );
					}
					else
					{
						// Every other detail property goes to status.Parse; status was cleared
						// above, so fields missing from the reply stay at their cleared values.
						status.Parse(status, reader);
					}
				}
			}
		}
		reader.Close();

		// ここに到達した時点で通信正常終了
		FriendManager.instance.myData.likability_event_random_mission_id = status.random_mission_id;

		// Timers are set only when the reply carried a positive server time.
		if( 0 < now )
		{
			// Before the event end, the event timer counts down to event_end_dt. After it but
			// before the rank end, event_end_dt is zeroed and the timer counts to
			// event_end_rank_dt: for example, now=1000, end=900 and rank end=1200 give a countdown
			// to 1200. Past both, no event timer is set.
			if( now < status.event_end_dt )
			{
				// 通常期間
				status.event_timer.Setup( now, status.event_end_dt );
			}
			else
			if( now < status.event_end_rank_dt )
			{
				// Rank集計期間
				status.event_end_dt = 0;
				status.event_timer.Setup( now, status.event_end_rank_dt );
			}

			if( 0 < status.random_mission_limit_dt )
			{
				status.mission_timer.Setup( now, status.random_mission_limit_dt );
			}
		}

		// A panel queued in SharedData, for example by the gift panel's quick links, is opened
		// once and the queue is reset to -1.
		if( SharedData.open_event_likability_panel != -1 )
		{
			SelectScenePanel((SCENE_PANEL)SharedData.open_event_likability_panel);
			SharedData.open_event_likability_panel = -1;
		}
		else
		{
			SelectScenePanel(SCENE_PANEL.LOBBY);
		}
	}

	//-------------------------------------------------------------------------
	private void onFail( string reason )
	{
		// "not-open-event" refreshes the event menu list and shows a message whose close callback
		// is MoveToLobby; any other reason is shown as received, with LoadTitle as the callback.
		if( reason.Equals("not-open-event") )
		{
			// イベント非開催
			EventMenu.EventMenuDataList.instance.RefreshData( null, true );
			PopupUI.instance.ShowOk( Localization.Localize("ERROR181"), gameObject, "MoveToLobby" ); // 指定のイベントが見つかりませんでした
		}
		else
		{
			PopupUI.instance.ShowOk( reason, gameObject, "LoadTitle" );
		}
	}

	//-------------------------------------------------------------------------
	private void onFailState( string reason )
	{
		// Every failure callback removes its own request name before the shared onFail handling.
		RemoveRequest("RequestState");
		onFail( reason );
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// ランダムで選ばれたミッションの状態を更新
	/// </summary>
	//-------------------------------------------------------------------------
	public void UpdateRandomMission( LitJson.JsonReader reader )
	{
		// A value of -1 or 0 means the field was not in the reply, so only the fields actually
		// sent overwrite the mission; for example, {"mission_id":7,"acc_cnt":2} sets only
		// acc_cnt=2 on mission 7.
		int		missionId = 0;
		int		accomplish = -1;
		int		reward_yn = -1;
		int		acc_cnt = -1;
		long	start_dt = 0;
		long	end_dt = 0;

		while(reader.Read())
		{
			if(JsonUtil.IsValueNull(reader))
			{
				// A null random_mission value ends the read with no change.
				break;
			}
			else if(JsonUtil.IsObjectStartToken(reader))
			{
				// An object start resets the optional fields but keeps missionId.
				accomplish = -1;
				reward_yn = -1;
				acc_cnt = -1;
				start_dt = 0;
				end_dt = 0;
				continue;
			}
			else if(JsonUtil.IsObjectEndToken(reader))
			{
				// The object end applies the collected values to the mission with that id and
				// stops reading; an unknown id changes nothing.
				MissionData missionData = MissionManager.GetMissionData( missionId );
				if( missionData != null )
				{
					if( accomplish != -1 )
					{
						missionData.accomplish_yn = accomplish == 1;
					}
					if( reward_yn != -1 )
					{
						missionData.reward_yn = reward_yn == 1;
					}
					if( acc_cnt != -1 )
					{
						missionData.acc_cnt = acc_cnt;
					}
					if( start_dt != 0 )
					{
						missionData.start_dt = start_dt;
					}
					if( end_dt != 0 )
					{
						missionData.end_dt = end_dt;
					}
				}
				break;
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "accomplish_yn"))
				{
					accomplish = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				}
				else
				if(JsonUtil.IsPropertyName(reader, "reward_yn"))
				{
					reward_yn = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				}
				else
				if(JsonUtil.IsPropertyName(reader, "acc_cnt"))
				{
					acc_cnt = JsonUtil.GetValueInt(reader);
				}
				else
				if(JsonUtil.IsPropertyName(reader, "mission_id"))
				{
					missionId = JsonUtil.GetValueInt(reader);
				}
				else
				if(JsonUtil.IsPropertyName(reader, "start_dt"))
				{
					start_dt = JsonUtil.GetValueLong(reader);
				}
				else
				if(JsonUtil.IsPropertyName(reader, "end_dt"))
				{
					end_dt = JsonUtil.GetValueLong(reader);
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 回答する
	/// </summary>
	//-------------------------------------------------------------------------
	public void RequestAnswer( int likability )
	{
		if( AddRequest( "RequestAnswer" ) )
		{
			StringBuilder SB = new StringBuilder( 256 );
			SB.Append("getlikabilityeventspeech?sid=").Append(FriendManager.instance.myData.sid);
			// Sends the speech_id held in the status together with the likability amount chosen by
			// the caller.
			SB.Append("&speech_id=").Append(status.speech_id);
			SB.Append("&reward_likability_value=").Append(likability);

			WWWUtil.instance.Get( SB.ToString(), gameObject, "onSuccessAnswer", "onFailAnswer", true, false );
		}
	}
	//-------------------------------------------------------------------------
	private void onSuccessAnswer( string text )
	{
		RemoveRequest("RequestAnswer");

		// The value before parsing is kept so the gain can be logged; for example, 120 before and
		// 150 after logs a gain of 30.
		int preValue = status.likability_value;
		long now = 0;
		
		// リクエスト結果のレスポンスを解析
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "now"))
				{
					now = JsonUtil.GetValueLong(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "detail"))
				{
					// get inside of Detail
					while(reader.Read())
					{
						if(JsonUtil.IsValueNull(reader))
						{
							break;
						}
						else if(JsonUtil.IsObjectEndToken(reader))
						{
							break;
						}
						
						// Unlike the state reply, the status is not cleared here, so Parse
						// overwrites only the fields present in the reply.
						if(JsonUtil.IsPropertyName(reader, "mission_list"))
						{
							MissionManager.UpdateMissionList( reader, true, true );
						}
						else
						{
							status.Parse(status, reader);
						}
					}
				}
			}
		}
		reader.Close();

		// VALENTINE
		if( status.likability_value > preValue )
		{
			// 好感度アップログ
			CyraVan.Eventvalentine( (int)EVENT_CYRAVAN_TYPE.LIKABILITY, status.likability_value - preValue, preValue, status.likability_value, REWARD_TYPE.NONE, 0, 0 );
		}

		// Mission progress is recomputed after parsing, so it uses the new likability value.
		UpdateLikabilityLevelMissionData();
		UpdateUI();
	}

	//-------------------------------------------------------------------------
	private void onFailAnswer( string reason )
	{
		RemoveRequest("RequestAnswer");
		onFail( reason );
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// ミッションのリフレッシュを要求
	/// </summary>
	//-------------------------------------------------------------------------
	public void RequestRefreshMission()
	{
		if( AddRequest( "RequestRefreshMission" ) )
		{
			StringBuilder SB = new StringBuilder( 256 );
			SB.Append("getlikabilityeventstatus?sid=").Append(FriendManager.instance.myData.sid);
			// Uses the state endpoint with refresh_mission=1, tracked under its own name, so it
			// does not block RequestState.
			SB.Append("&refresh_mission=").Append(1);

			WWWUtil.instance.Get( SB.ToString(), gameObject, "onSuccessRefreshMission", "onFailRefreshMission", true, false );
		}
	}
	//-------------------------------------------------------------------------
	private void onSuccessRefreshMission( string text )
	{
		RemoveRequest("RequestRefreshMission");

		long now = 0;
		
		// リクエスト結果のレスポンスを解析
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "now"))
				{
					now = JsonUtil.GetValueLong(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "detail"))
				{
					// get inside of Detail
					while(reader.Read())
					{
						if(JsonUtil.IsValueNull(reader))
						{
							break;
						}
						else if(JsonUtil.IsObjectEndToken(reader))
						{
							break;
						}
						
						if(JsonUtil.IsPropertyName(reader, "random_mission"))
						{
							UpdateRandomMission( reader );
						}
						else
						{
							status.Parse(status, reader);
						}
					}
				}
			}
		}
		reader.Close();

		// ここに到達した時点で通信正常終了
		FriendManager.instance.myData.likability_event_random_mission_id = status.random_mission_id;

		// Only the random mission timer is reset here; the event timer is left as it was.
		if( 0 < now )
		{
			if( 0 < status.random_mission_limit_dt )
			{
				status.mission_timer.Setup( now, status.random_mission_limit_dt );
			}
		}

		UpdateLikabilityLevelMissionData();
		UpdateUI();
	}

	//-------------------------------------------------------------------------
	private void onFailRefreshMission( string reason )
	{
		RemoveRequest("RequestRefreshMission");
		onFail( reason );
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// ミッションの報酬を要求
	/// </summary>
	//-------------------------------------------------------------------------
	public void RequestMissionReward( int missionId )
	{
		if( AddRequest( "RequestMissionReward" ) )
		{
			StringBuilder SB = new StringBuilder( 256 );
			SB.Append("getlikabilityeventmissionreward?sid=").Append(FriendManager.instance.myData.sid);
			SB.Append("&mission_id=").Append(missionId);

			WWWUtil.instance.Get( SB.ToString(), gameObject, "onSuccessMissionReward", "onFailMissionReward", true, false );
		}
	}
	//-------------------------------------------------------------------------
	private void onSuccessMissionReward( string text )
	{
		RemoveRequest("RequestMissionReward");

		int preValue = status.likability_value;
		
		// for popup
		int		rewardType = 0;
		int		rewardCounter = 0;
		int		rewardTypeValue = 0;
		bool	rewardBox = false;
		MissionData missionData = null;
		
		// リクエスト結果のレスポンスを解析
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if( JsonUtil.IsPropertyName( reader, "detail" ) )
			{
				// get inside of Detail
				while(reader.Read())
				{
					if(JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if(JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}

					if(JsonUtil.IsPropertyName(reader, "coin"))
					{
						// コイン
						FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
					}
					else
					if(JsonUtil.IsPropertyName(reader, "cash"))
					{
						// キャッシュ
						FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
					}
					else
					if(JsonUtil.IsPropertyName(reader, "reward_list"))
					{
						while(reader.Read())
						{
							// Tokens are compared by their enum names; the array end finishes
							// reward_list.
							if("ArrayEnd" == reader.Token.ToString())
							{
								break;
							}
							if("ObjectEnd" == reader.Token.ToString())
							{
								// At the end of each reward object, the new icon is updated for
								// the type read so far.
								CommonUtil.UpdateNewIconByReward((REWARD_TYPE)rewardType);
							}
							else if("PropertyName" == reader.Token.ToString())
							{
								if(JsonUtil.IsPropertyName(reader, "id"))
								{
									// The "id" of a reward entry marks that mission's reward as
									// received, and the mission is kept for the logging check
									// below.
									missionData = MissionManager.GetMissionData( JsonUtil.GetValueInt(reader) );
									if( missionData != null )
									{
										missionData.reward_yn = true;
									}
								}
								else
								if(JsonUtil.IsPropertyName(reader, "msg_type"))
								{
									rewardType = JsonUtil.GetValueInt(reader);
								}
								else
								if(JsonUtil.IsPropertyName(reader, "qty"))
								{
									rewardCounter = JsonUtil.GetValueInt(reader);
								}
								else
								if(JsonUtil.IsPropertyName(reader, "value"))
								{
									rewardTypeValue = JsonUtil.GetValueInt(reader);
								}
								else
								if(JsonUtil.IsPropertyName(reader, "message_box"))
								{
									rewardBox = JsonUtil.GetValueBoolean(reader);
								}
							}
						}
					}
					else if(JsonUtil.IsPropertyName(reader, "mission_list"))
					{
						MissionManager.UpdateMissionList( reader, true, true );
					}
					else
					{
						status.Parse( status, reader );
					}
				}
			}
		}
		reader.Close();

		// リストに反映させるべくイベント発信
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		// Broadcasts UI update events so other lists and mission displays refresh.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));
		

		// ここに到達した時点で通信正常終了

		// 報酬ポップアップ
		FullPopupUI.instance.ShowRewardPopup( (REWARD_TYPE)rewardType, rewardCounter, rewardTypeValue, gameObject, "onCloseMissionRewardPopup", rewardBox, string.Empty );

		// VALENTINE
		if( missionData != null &&
			status.likability_value > preValue )
		{
			// 好感度アップログ
			CyraVan.Eventvalentine( (int)EVENT_CYRAVAN_TYPE.MISSION, status.likability_value - preValue, preValue, status.likability_value, (REWARD_TYPE)rewardType, rewardTypeValue, rewardCounter );
		}

		// The reward sound plays together with the popup.
		AudioManager.PlaySFX("mission_reward", 0f, false);
	}
	//-------------------------------------------------------------------------
	private void onCloseMissionRewardPopup()
	{
		// UI更新
		UpdateLikabilityLevelMissionData();
		UpdateUI();

		// Plays the effect reaction with no speech text; the up message shows the fixed
		// CommonData.EventLikabilityMissionReward amount rather than the gain computed from the
		// reply.
		SetCharacterCutReaction( string.Empty, 0, false, true );
		SetLikabilityUpMessage( CommonData.EventLikabilityMissionReward );
		// Once the value reaches the maximum, a notice follows the refreshed UI.
		if( CommonData.EventLikabilityRewardMax <= status.likability_value )
		{
			PopupUI.instance.ShowOk( Localization.Localize("EVENT_LIKABILITY_MAX" ), gameObject, string.Empty );
		}
	}
	//-------------------------------------------------------------------------
	private void onFailMissionReward( string reason )
	{
		RemoveRequest("RequestMissionReward");
		onFail( reason );
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// プレゼントを渡す
	/// </summary>
	//-------------------------------------------------------------------------
	public void RequestGift( int idx )
	{
		// At or above the maximum, nothing is sent. Instead a notice is shown locally: idx 1 gets
		// the normal text, idx 2 the special text, and any other idx shows nothing.
		if( CommonData.EventLikabilityRewardMax > status.likability_value )
		{
			if( AddRequest( "RequestGift" ) )
			{
				StringBuilder SB = new StringBuilder( 256 );
				SB.Append("getlikabilityeventgift?sid=").Append(FriendManager.instance.myData.sid);
				// idx is sent as chocolate_type; the reply's chocolate_type chooses the speech and
				// the reward amount.
				SB.Append("&chocolate_type=").Append(idx);

				WWWUtil.instance.Get( SB.ToString(), gameObject, "onSuccessGift", "onFailGift", true, false );
			}
		}
		else
		{
			if( idx == 1 )
			{
				PopupUI.instance.ShowOk( Localization.Localize("EVENT_LIKABILITY_MAX" ), gameObject, string.Empty );
			}
			else
			if( idx == 2 )
			{
				PopupUI.instance.ShowOk( Localization.Localize("EVENT_LIKABILITY_MAX_SPECIAL" ), gameObject, string.Empty );
			}
		}

	}
	//-------------------------------------------------------------------------
	private void onSuccessGift( string text )
	{
		RemoveRequest("RequestGift");

		int preValue = status.likability_value;
		long now = 0;
		int giftType = 0;
		
		// リクエスト結果のレスポンスを解析
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "now"))
				{
					now = JsonUtil.GetValueLong(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "detail"))
				{
					// get inside of Detail
					while(reader.Read())
					{
						if(JsonUtil.IsValueNull(reader))
						{
							break;
						}
						else if(JsonUtil.IsObjectEndToken(reader))
						{
							break;
						}
						
						if(JsonUtil.IsPropertyName(reader, "chocolate_type"))
						{
							giftType = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "mission_list"))
						{
							MissionManager.UpdateMissionList( reader, true, true );
						}
						else
						{
							status.Parse(status, reader);
						}
					}
				}
			}
		}
		reader.Close();

		// ここに到達した時点で通信正常終了

		UpdateLikabilityLevelMissionData();
		UpdateUI();

		// The level is read after parsing, so the speech matches the new value. A chocolate_type
		// of 1 selects GIFT1 speech and any other value selects GIFT2.
		EventLikabilitySpeechData speechData = EventLikabilityDataManager.instance.GetRandomSpeechData( giftType == 1 ? EventLikabilityDataManager.SPEECH_TYPE.GIFT1 : EventLikabilityDataManager.SPEECH_TYPE.GIFT2, GetCurrentLikabilityLevel() );
		if( speechData != null )
		{
			SetCharacterCutReaction( speechData.text, speechData.face, false, true );
		}

		// The message shows a fixed amount per gift type, not the difference from preValue.
		SetLikabilityUpMessage( giftType == 1 ? CommonData.EventLikabilityGiftNormalReward : CommonData.EventLikabilityGiftSpceialReward );

		if( status.likability_value > preValue )
		{
			// 好感度アップログ
			CyraVan.Eventvalentine( giftType == 1 ? (int)EVENT_CYRAVAN_TYPE.GIFT1 : (int)EVENT_CYRAVAN_TYPE.GIFT2, status.likability_value - preValue, preValue, status.likability_value, REWARD_TYPE.NONE, 0, 0 );
		}
	}
	//-------------------------------------------------------------------------
	private void onFailGift( string reason )
	{
		RemoveRequest("RequestGift");
		// The server's limit reason gets the same maximum notice as the local check in
		// RequestGift; other reasons go to onFail.
		if( reason.Equals("likability_value_limit_over") )
		{
			// 好感度最大値に達しています
			PopupUI.instance.ShowOk( Localization.Localize("EVENT_LIKABILITY_MAX" ), gameObject, string.Empty );
		}
		else
		{
			onFail( reason );
		}
	}
}
