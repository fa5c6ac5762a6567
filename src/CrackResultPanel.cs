/*
 * Shows the end-of-run result screen for crack, gold crack, LiPin and chance-land runs, and drives
 * what happens next. RequestPacket reports the run to the server with a request chosen by game
 * mode. OnSuccess, or the chance-land response callbacks, then fill m_rewardList and player values
 * before calling UpdateUI. UpdateUI shows the characters, clear time, reward boxes and show-off
 * button, then starts the UpdateBottomButton coroutine, which waits on popups and may start auto
 * replay. Replay goes through CheckStartGame and SendCrackStart, whose response either reloads the
 * base scene or restarts the level in place.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using LitJson;

public class CrackResultPanel : ResultPanel
{
	/// <summary>
	/// Team characters are loaded into slots 1 to MaxTeamCharacterSlot and the pet into slot 4, all
	/// by SetCharacterView.
	/// </summary>
	public LobbyCharacterView			m_characterView;
	/// <summary>
	/// Active only for a cleared run; m_objectFaild is its counterpart for a failed one.
	/// </summary>
	public GameObject					m_objectSuccess;
	
	/// <summary>
	/// Indexed in step with m_rewardItem and m_rewardList. Sprites come from SharedData.crackReward
	/// in UpdateRewardUI, and OpenBox reveals the boxes.
	/// </summary>
	public StageResultRewardBox[]		m_rewardBox;	// 0 ~ 2번
	/// <summary>
	/// Can be shorter than m_rewardBox, so the loops check Length before indexing it.
	/// </summary>
	public StageResultRewardItem[] 		m_rewardItem;

	public UILabel						m_labelClearTime;
	public GameObject					m_objectFaild;
	/// <summary>
	/// Auto-replay countdown; shown by OnAutoplayTimeStart and hidden on stop, on end and by
	/// Restart. m_labelAutoPlay holds its text.
	/// </summary>
	public GameObject					m_objectAutoPlay;	
	public UILabel						m_labelAutoPlay;
	/// <summary>
	/// Optional. OnSuccess passes it the add_ruby, daily_ruby and max_daily_ruby values, and
	/// UpdateUI refreshes it.
	/// </summary>
	public GuildGetRubyResultPanel		m_getRuby;
	public GuildBoardShowoffButton		m_buttonShowOff;

	/// <summary>
	/// Keeps SendCrackStart from sending a second start request until one of the start callbacks
	/// clears it.
	/// </summary>
	private bool										m_isSendPacket 					= false;
	/// <summary>
	/// Rewards from the latest result response, in server order. Every parse clears it first, so a
	/// new response replaces older entries.
	/// </summary>
	private List<DropItemInfo>							m_rewardList					= new List<DropItemInfo>();
	/// <summary>
	/// Clones of the chance-land battle deck, taken in RequestPacket so SetCharacterView shows that
	/// deck instead of FriendManager's. It has MaxTeamCharacterSlot entries, so the battle deck's
	/// csns array must not be longer.
	/// </summary>
	private CharacterData[]								chancelandCharacterCashing 		= new CharacterData[CommonConst.MaxTeamCharacterSlot];
	
	/// <summary>
	/// Stops the auto-replay coroutine by name, which only works because it is started by name.
	/// Shows the level UI again when m_isViewLevelUI is false and a LevelManager exists.
	/// </summary>
	void OnDisable()
	{
		base.StopCoroutine("CoroutineAutoReplay");
		
		if( false == m_isViewLevelUI && LevelManager.instance != null )
			LevelManager.instance.ShowLevelUI( true, true );
	}
	
	/// <summary>
	/// Reports the finished run to the server by one of three paths chosen by game mode. Gold crack
	/// and LiPin send a gameovernew or gameoverfailed query. Chance land sends each character's HP
	/// rate as JSON through a typed packet. Every other mode sends a crackend query. Successful
	/// responses end in UpdateUI.
	/// </summary>
	protected override void RequestPacket()
	{
		if( SharedData.GetGameMode() == GameMode.GoldCrack || SharedData.GetGameMode() == GameMode.LiPin )
		{
			// isCleared is forced before the checks below, so LiPin always takes the gameovernew
			// URL and the cleared branches in OnSuccess, UpdateUI and OpenBox.
			if( SharedData.GetGameMode() == GameMode.LiPin )
			{
				// 이벤트 결과 : 솔로는 무조건 클리어
				LevelScoreData.instance.isCleared = true;
			}

			// isFirstCleared_ is only lowered here, never raised, so a failed run can't count as a
			// first clear.
			if( false == LevelScoreData.instance.isCleared )
			{
				isFirstCleared_ = false;	
			}

			// 이벤트 골드 크랙은 보상이 안나가서...
			if( false == LevelScoreData.instance.isCleared )
			{
				// On a failed daily or event-defence stage, the coin total is zeroed before it
				// goes into the query.
				if( SharedData.IsDailyStage() || SharedData.IsEventDefence() )
					LevelScoreData.instance.coin				= 0;
			}

			// The query is built as URL-style key=value pairs appended after the sid.
			StringBuilder sb		= new StringBuilder( 1024 );
			if( LevelScoreData.instance.isCleared )
			{
				sb.Append( "gameovernew?sid=" ).Append( FriendManager.instance.myData.sid );
			}
			else
			{
				sb.Append( "gameoverfailed?sid=" ).Append( FriendManager.instance.myData.sid );
			}

			sb.Append( "&gamekey=" ).Append(SharedData.gameKey);
			sb.Append( "&coin=" ).Append(LevelScoreData.instance.coin);
			sb.Append( "&chestopencnt=" ).Append(LevelScoreData.instance.chestOpenCount);
			sb.Append( "&tagcnt=" ).Append(LevelScoreData.instance.tagCount);
			sb.Append( "&exp=" ).Append(SharedData.stageExp);
			sb.Append( "&autoplay=" ).Append(LevelScoreData.instance.autoPlayUsed ? "1" : "0");
			// cleartime is sent only for a clear and is rounded to whole seconds; for example,
			// 83.6 becomes 84.
			if( LevelScoreData.instance.isCleared )
				sb.Append( "&cleartime=" ).Append(Mathf.RoundToInt(LevelScoreData.instance.elapsedTime));
			sb.Append( "&continue_cash=" ).Append(SharedData.continue_cash);

			if( SharedData.IsEventStage() )
				sb.Append( "&eventmobkill=" ).Append( LevelScoreData.GetEventMonsterCountJsonData() );

			if(SharedData.GetGameMode() == GameMode.LiPin) {				// 리핀일때 몇 스텝에 깼는지 체크
				// step is the mob count, plus one when every key monster is dead, and never below
				// 1. A count of 2 with all key monsters dead gives 3, and a count of 0 with a key
				// monster alive gives 1.
				int	step = LevelRoundData.instance.GetMobCount();
				if (LevelRoundData.instance.IsAllKeyMonsterDead()) {
					step = step + 1;
				}
				step = Mathf.Max(1, step);
				sb.Append( "&step=" ).Append(step);
				CommonData.DieMobPos = Vector3.zero;
			}
			requestParamForCyraVan = sb.ToString();
			// The handlers are passed by name as strings, so OnSuccess and OnFail must keep these
			// names.
			WWWUtil.instance.Get( sb.ToString(), this, "OnSuccess", "OnFail", true, true, true );
		}
		else if(SharedData.GetGameMode() == GameMode.CHANCELAND) {
			// Clones each battle-deck character, storing null for empty slots, so the result view
			// keeps the deck as it was when the battle ended.
			for(int i = 0, max = ChanceLandDataManager.instance.GetBattleDeck().csns.Length; i < max; ++i) {
				CharacterData cd = ChanceLandDataManager.instance.GetBattleDeckCharacterData(i);
				chancelandCharacterCashing[i] = cd != null ? cd.Clone() as CharacterData : null;
			}
			
			List<AI> aiList 							= new List<AI>();
			List<WWWPacket.ChanceLandResult> results 	= new List<WWWPacket.ChanceLandResult>();
			
			// In a world dungeon, the player's own AI comes first, followed by the deck AIs.
			// Otherwise the level's player AI list is used as is.
			if( SharedData.IsWorldDungeonStage() ) {
				aiList.Add( LevelManager.instance.GetMyPlayerAI() );
				aiList.AddRange( LevelManager.instance.GetDeckPlayerAIList() );
			} else {
				aiList = LevelManager.instance.GetPlayerAIList();	
			}
			
			// Null AIs are skipped. Each entry pairs a character csn with its HP rate.
			for(int i = 0, max = aiList.Count; i < max; ++i) {
				AI ai = aiList[i];
				if(null != ai) {
					results.Add(new WWWPacket.ChanceLandResult(ai.csn, ai.GetChanceLaneHpRate()));
				}
			}
			
			// A clear sends the pass packet and a failure sends the fail packet. Both carry
			// gameKey and the same JSON result list, and each has its own success and failure
			// callback.
			if(LevelScoreData.instance.isCleared) {
				GenericPacket<NetChanceLandBattlePass>.SendPacket(new CallbackPacket(ResponseNetChanceLandBattlePass), new CallbackPacket(ResponseNetChanceLandBattlePassFail),
				                                                  SharedData.gameKey, JsonMapper.ToJson(results));
			}
			else {
				GenericPacket<NetChanceLandBattleFail>.SendPacket(new CallbackPacket(ResponseNetChanceLandBattleFail), new CallbackPacket(ResponseNetChanceLandBattleFailFail),
				                                                  SharedData.gameKey, JsonMapper.ToJson(results));
			}

			// Set when the request is sent, before any response arrives.
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.ChanceLand;
		}
		else
		{
			if( false == LevelScoreData.instance.isCleared )
			{
				isFirstCleared_ = false;	
			}

			StringBuilder sb		= new StringBuilder( 256 );
			sb.Append( "crackend?sid=" ).Append( FriendManager.instance.myData.sid );
			// Here clear is sent as 1 or 0, unlike the gold-crack path, which picks a different
			// URL.
			if( LevelScoreData.instance.isCleared )
			{
				sb.Append( "&clear=" ).Append("1");
				sb.Append( "&cleartime=" ).Append(Mathf.RoundToInt(LevelScoreData.instance.elapsedTime));
			}
			else
			{
				sb.Append( "&clear=" ).Append("0");
			}
			sb.Append( "&gamekey=" ).Append(SharedData.gameKey);
			sb.Append( "&tagcnt=" ).Append(LevelScoreData.instance.tagCount);
			sb.Append( "&autoplay=" ).Append(LevelScoreData.instance.autoPlayUsed ? "1" : "0");
			sb.Append( "&continue_cash=" ).Append(SharedData.continue_cash);

			WWWUtil.instance.Get( sb.ToString(), this, "OnSuccess", "OnFail", true, true, true );

		}
	}
	
	
	/// <summary>
	/// Handles the response to the query RequestPacket builds for every mode except chance land. A
	/// response flagged as failed goes to OnFail. Otherwise it walks every JSON token: player
	/// values are written straight into FriendManager's data, while the ruby figures and life timer
	/// values are held in locals and applied after the walk. Finally it updates play counters,
	/// lobby behavior and auto-replay state, then UpdateUI.
	/// </summary>
	protected override void OnSuccess( IJsonPacket packet, string text, bool isFailed )
	{
		if( isFailed )
		{
			Debug.LogError( "isFailed true" );
			this.OnFail( packet, text, isFailed );
			return;
		}
		
		long now			= 0;
		long lifeCharge		= 0;
		bool clear			= LevelScoreData.instance.isCleared;

		int addRuby			= 0;
		int dailyRuby		= 0;
		int maxDailyRuby	= 0;

		m_rewardList.Clear();
		JsonReader reader = new JsonReader( text );
		// Nested lists are handed to MissionManager or ParseRewardData with the same reader, and
		// this walk continues from wherever they stop reading.
		while( reader.Read() )
		{
			if( JsonUtil.IsPropertyName( reader, "now" ) )
			{
				now = JsonUtil.GetValueLong( reader );
			}
			if( JsonUtil.IsPropertyName( reader, "clear" ) )
			{
				clear = JsonUtil.GetValueBoolean( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "life" ) )
			{
				FriendManager.instance.myData.life = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "lifecharge" ) )
			{
				lifeCharge = JsonUtil.GetValueLong( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "coin" ) )
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "cash" ) )
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "mileage" ) )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "unread_msg_cnt" ) )
			{
				FriendManager.instance.SetUnreadMessage( JsonUtil.GetValueInt( reader ) );
			}
			else if( JsonUtil.IsPropertyName( reader, "mission_list" ) )
			{
				MissionManager.UpdateStageMissionList( reader, true, true );
			}
			else if( JsonUtil.IsPropertyName( reader, "dropitemlist" ) )
			{
				ParseRewardData( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "ruby" ) )
			{
				FriendManager.instance.myData.ruby = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "add_ruby" ) )
			{
				addRuby	= JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "daily_ruby" ) )
			{
				dailyRuby	= JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "max_daily_ruby" ) )
			{
				maxDailyRuby	= JsonUtil.GetValueInt( reader );
			}
		}
		reader.Close();

		if( null != m_getRuby )
			m_getRuby.SetData( addRuby, dailyRuby, maxDailyRuby );

		// A lifecharge of 0, or no lifecharge field at all, leaves the life timer unchanged.
		if( lifeCharge != 0 )
		{
			TimerManager.instance.SetupLifeChargeTimer( now, lifeCharge );
		}

		// 카운트 안되면 진행할 수 없기 때문에
		if( LevelScoreData.instance.isCleared && SharedData.GetGameMode() == GameMode.GoldCrack )
		{
			// Only a cleared gold crack raises the used-play count, while LiPin lowers its
			// remaining count whether cleared or not. OnClickReplay checks both counters before
			// allowing a replay.
			FriendManager.instance.myData.event_golden_crack_play_cnt++;
		}
		else if( SharedData.GetGameMode() == GameMode.LiPin )
		{
			FriendManager.instance.myData.event_lippin_play_cnt--;
		}

		// LiPin returns to the lobby with no behavior; every other mode here returns to the
		// dungeon.
		if( SharedData.GetGameMode() == GameMode.LiPin )
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		}
		else
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
		}

		// The auto-replay status receives the stage, the clear flag, the added ruby and the reward
		// list for this run.
		if( SharedData.autoReplayStatus != null )
			SharedData.autoReplayStatus.EndGame(SharedData.stageIndex, LevelScoreData.instance.isCleared, 0, addRuby, m_rewardList);

		// CyraVan CrackEnd
		CyraVan.GameEnd( 0, 0, GetDropListText(), 1, 0, 0, 0, 0 );

		// Runs last, so every value parsed above is already in place when the screen is built.
		UpdateUI();
	}

	/// <summary>
	/// Joins each reward as type-qty-value, separated by commas. Two rewards might give
	/// "1-100-5,3-1-20"; an empty list gives an empty string.
	/// </summary>
	private string GetDropListText() {
		StringBuilder	sb	= new StringBuilder();
		for( int i = 0 ; i < m_rewardList.Count ; ++i )
		{
			if( i > 0 ) sb.Append( "," );
			sb.AppendFormat( "{0}-{1}-{2}", m_rewardList[i].msg_type, m_rewardList[i].qty, m_rewardList[i].msg_value );
		}
		return sb.ToString();
	}

	/// <summary>
	/// Puts the panel back in its hidden state before reuse. It clears _isAutoRetry, hides each box
	/// with tweens cleared and alpha reset to 1, moves each item back to local Y 0 and hides it,
	/// and hides the auto-play indicator. Items are reset only at indices that also exist in
	/// m_rewardBox.
	/// </summary>
	public override void Restart()
	{
		base.Restart();

		_isAutoRetry	= false;
		for( int i = 0 ; i < m_rewardBox.Length ; ++i )
		{
			if( null != m_rewardBox[i] )
			{
				m_rewardBox[i].gameObject.SetActive( false );
				CommonUtil.ClearTweens( m_rewardBox[i].gameObject );
				CommonUtil.SetAlpha( m_rewardBox[i].gameObject, 1f );
			}
			if( m_rewardItem.Length > i && null != m_rewardItem[i] )
			{
				CommonUtil.SetLocalPositionY(m_rewardItem[i].gameObject, 0);
				m_rewardItem[i].gameObject.SetActive(false);
			}
		}

		if( null != m_objectAutoPlay )
			m_objectAutoPlay.gameObject.SetActive( false );
	}
	
	
	/// <summary>
	/// Reads the dropitemlist array from the shared reader. Each object start builds a DropItemInfo
	/// that parses itself from the reader, passes it through CommonUtil.SetRewardItem, then appends
	/// it. Reading stops at the array end token so OnSuccess resumes after the list.
	/// </summary>
	private void ParseRewardData( JsonReader reader )
	{
		// 중복은 받지 않는다..

		m_rewardList.Clear();

		DropItemInfo info = null;
		while( reader.Read() )
		{
			if( JsonUtil.IsArrayEndToken( reader ) ) break;
			
			if( JsonUtil.IsObjectStartToken(reader) )
			{
				info = new DropItemInfo();
				info.ParseDropItemInfo( reader );

				CommonUtil.SetRewardItem( info );	// 이상한거 거르기..

				m_rewardList.Add( info );
			}
		}
	} // ParseRewardData()

	/// <summary>
	/// Builds the visible result once the data is in: root, characters, success or failure marker,
	/// clear time, an improved best time if any, rewards and show-off button. It ends by starting
	/// UpdateBottomButton by name, so ListenerMissionClickGoto can stop it.
	/// </summary>
	private void UpdateUI()
	{
		// Always true, so the comparison below just shows m_objectSuccess when the run was
		// cleared.
		bool isSuccess = true;

		m_rootObject.SetActive( true );
		
		SetCharacterView();
		
		if( null != m_objectSuccess )
			m_objectSuccess.SetActive( isSuccess == LevelScoreData.instance.isCleared );
		
		if( null != m_objectFaild )
			m_objectFaild.SetActive( LevelScoreData.instance.isCleared == false );

		// 클리어 시간
		int elapsedTime	= Mathf.RoundToInt(LevelScoreData.instance.elapsedTime);
		if( null != m_labelClearTime )
		{
			m_labelClearTime.text = TimerManager.GetTimeString( elapsedTime );
		}		

		if( LevelScoreData.instance.isCleared )
		{
			// 랭킹
			int prevTime	= FriendManager.instance.GetDungeonClearTime( SharedData.stageIndex );
			// Stored only when strictly faster. A 95-second clear against a 120-second record is
			// saved; 120 against 120 is not.
			if( elapsedTime < prevTime )
			{
				FriendManager.instance.AddDungeontimeTable( SharedData.stageIndex, elapsedTime );
			}
		}

        if (null != m_getRuby)
        {
            m_getRuby.UpdateUI();
        }

        UpdateRewardUI();

        UpdateShowoff();

		StartCoroutine("UpdateBottomButton");
	}

	/// <summary>
	/// Stops the popup sequence in UpdateBottomButton before jumping to the mission, so no further
	/// popups or auto replay follow.
	/// </summary>
	private void	ListenerMissionClickGoto( int category, int mission_id ) {
		StopCoroutine("UpdateBottomButton");
		base.GotoMission( category, mission_id );
	}

	/// <summary>
	/// Waits one second after a clear. If auto replay is off, it then shows popups in turn and
	/// polls every 0.1 seconds until each closes: first the auto-replay status popup, then either
	/// the main-quest clear popup or the mission shortcut popup. Afterwards, if beAutoReplay is
	/// set, it starts CoroutineAutoReplay.
	/// </summary>
	private IEnumerator UpdateBottomButton()
	{
		if( LevelScoreData.instance.isCleared == true )
		{
			yield return new WaitForSeconds(1.0f);
		}

		if( false == beAutoReplay ) {
			WaitForSeconds delay	= new WaitForSeconds(0.1f);
			
			if( SharedData.autoReplayStatus != null )
			{
				// The status popup is opened only if it isn't already showing. Either way, the
				// AUTO_REPLAY item flag is then turned off.
				if (AbstractPopupUI<AutoReplayStatePopup>.IsShow() == false) {
					AbstractPopupUI<AutoReplayStatePopup>.instance.Show(null, string.Empty);
					while (AbstractPopupUI<AutoReplayStatePopup>.IsShow ()) {
						yield return delay;
					}
				}
				
				SharedData.SetItemInfo( ONESHOT_ITEM_TYPE.AUTO_REPLAY, false );
			}

			// 메인 퀘스트 미션 클리어하면
			if( 0 < SharedData.mainQuestMissionId && MainQuestMissionClearPopup.instance.Show(SharedData.mainQuestMissionId,ListenerMissionClickGoto ) )
			{
				// Once the main-quest popup is shown, the mission id and the shortcut list are
				// cleared, so neither popup appears again for this result.
				SharedData.mainQuestMissionId	= 0;
				SharedData.missionShortcut_.Clear();
				while( MainQuestMissionClearPopup.IsShow() )
				{
					yield return delay;
				}
			}
			else if( 0 < SharedData.missionShortcut_.Count )
			{
				// 단축 바로가기
				MissionControlShortcutPopupUI.instance.Show( ListenerMissionClickGoto );
				while( MissionControlShortcutPopupUI.IsShow() )
				{
					yield return delay;
				}
			}
		}
		// 자동진행
		if( beAutoReplay )
		{
			StartCoroutine("CoroutineAutoReplay");
		}
	}

	/// <summary>
	/// Shows the countdown indicator and clears _isAutoRetry as the countdown begins.
	/// </summary>
	protected override void OnAutoplayTimeStart()
	{
		_isAutoRetry		= false;
		if( null != m_objectAutoPlay )
			m_objectAutoPlay.SetActive( true );
	}
	
	/// <summary>
	/// Cancels the pending auto replay: stops the coroutine, hides the indicator and any open
	/// PopupUI, then raises _isAutoRetry.
	/// </summary>
	protected override void OnAutoplayTimeStop()
	{
		StopCoroutine("CoroutineAutoReplay");
		if( null != m_objectAutoPlay )
			m_objectAutoPlay.SetActive( false );
		if( PopupUI.IsShow() )
			PopupUI.instance.Hide();

		_isAutoRetry		= true;
	}
	
	/// <summary>
	/// When the countdown runs out, it hides the indicator and any PopupUI, runs the replay, and
	/// only then raises _isAutoRetry.
	/// </summary>
	protected override void OnAutoplayTimeEnd()
	{
		if( null != m_objectAutoPlay )
			m_objectAutoPlay.SetActive( false );

		if( PopupUI.IsShow() )
			PopupUI.instance.Hide();
		OnClickReplay();
		_isAutoRetry		= true;
	}

	/// <summary>
	/// Formats the localized countdown text with sec, adding played/limit when a limit is set. For
	/// example, 5 seconds after 2 of 10 plays adds " (2/10)".
	/// </summary>
	protected override void UpdateAutoPlayUI(int sec)
	{
		if( null != m_objectAutoPlay )
		{
			StringBuilder	sb	= new StringBuilder( 128 );
			sb.AppendFormat( Localization.Localize("RESULT_TEXT16"), sec );
			if( SharedData.autoReplayStatus != null && 0 < SharedData.autoReplayStatus.limitCount )
			{
				sb.AppendFormat( " ({0}/{1})", SharedData.autoReplayStatus.playCount.ToString(), SharedData.autoReplayStatus.limitCount.ToString() );
			}
			m_labelAutoPlay.text = sb.ToString();
		}
	}

	public override void PlayEndSound()
	{
		if( LevelScoreData.instance.isCleared )
		{
			AudioManager.PlaySFX("Stage_Clear_start");
		}
		else
		{
			AudioManager.PlaySFX("Stage_BGM_Failed");
		}
	}

	/// <summary>
	/// An auto replay still pending is stopped first. While an auto-replay status exists and its
	/// popup isn't showing, the call only opens that popup with ExitGame as the callback. A call
	/// made while the popup is showing goes on to the base exit.
	/// </summary>
	protected override void ExitGame()
	{
		if( false == _isAutoRetry && beAutoReplay )
			OnAutoplayTimeStop();
		
		if( SharedData.autoReplayStatus != null && !AbstractPopupUI<AutoReplayStatePopup>.IsShow() )
		{
			AbstractPopupUI<AutoReplayStatePopup>.instance.Show( this.gameObject, "ExitGame" );
			return;
		}

		base.ExitGame();
	}

	/// <summary>
	/// Does nothing while isAutoRetry is set. Otherwise it leaves for the dungeon view when
	/// CheckOpenContents is true, and for the plain lobby when it is false.
	/// </summary>
	protected override void ExitToLobby() {
		if( false == isAutoRetry ) {
			if( CheckOpenContents() ) {
				GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
			}
			else
			{
				GoLobbyWithBehavior(LobbyEnterBehavior.None);
			}
		}
	}

	/// <summary>
	/// Loads each team slot with characters from the cached chance-land clones or from
	/// FriendManager's slots 1 onward. Empty slots are skipped. The pet comes from the chance-land
	/// deck or the in-game pet and goes in slot 4; each loaded slot then plays its result
	/// animation.
	/// </summary>
	private void SetCharacterView()
	{
		if( null != m_characterView )
		{
			m_characterView.gameObject.SetActive( true );

			bool isCL = SharedData.GetGameMode() == GameMode.CHANCELAND ? true : false;
			for( int i = 0 ; i < CommonConst.MaxTeamCharacterSlot ; ++i )
			{
				// 찬스랜드 모드 수호정령 (FriendManager의 Deck정보를 사용하지않음)
				CharacterData cd = isCL ? chancelandCharacterCashing[i] 
				                        : FriendManager.instance.GetMyCharacterDataBySlotIndex( i + 1 );
				
				if( null != cd )
				{
					m_characterView.LoadCharacter( i + 1, cd, false );
					PlayAnimationWithIndex(i + 1);
				}
			}

			PetData pet = isCL ? ChanceLandDataManager.instance.GetBattleDeckPetData() : SharedData.GetInGamePet( SharedData.myPetCsn );
			if( null != pet )
			{
				m_characterView.LoadCharacter( 0 + 4, pet, true );
				PlayAnimationWithIndex(0 + 4);
			}
		}
	} // SetCharacterView()

	/// <summary>
	/// Plays "succ" or "fail" based on the clear flag, followed by "wait".
	/// </summary>
	private void PlayAnimationWithIndex(int index)
	{
		if( LevelScoreData.instance.isCleared )
			m_characterView.PlayAnimation( index, "succ", "wait" );
		else
			m_characterView.PlayAnimation( index, "fail", "wait" );
	}

	/// <summary>
	/// Runs only on a clear. For each box it hides the box and resets its tweens and alpha, then
	/// picks sprites: raidbox2 when crackReward at that index is positive, raidbox1 otherwise. It
	/// also initialises the matching item from m_rewardList but keeps it hidden; OpenBox reveals
	/// everything after 1 second.
	/// </summary>
	private void UpdateRewardUI()
	{
		if( LevelScoreData.instance.isCleared )
		{
			for( int i = 0 ; i < m_rewardBox.Length ; ++i )
			{
				// 보상 박스
				if( null != m_rewardBox[i] )
				{
					m_rewardBox[i].gameObject.SetActive( false );
					CommonUtil.ClearTweens( m_rewardBox[i].gameObject );
					CommonUtil.SetAlpha( m_rewardBox[i].gameObject, 1f );
					
					// The start response sets only entries 0 and 1 of crackReward, from is_drop1
					// and is_drop2; boxes past the array's length keep their current sprites.
					if( SharedData.crackReward.Length > i )
					{
						if( 0 < SharedData.crackReward[i] )
						{
							m_rewardBox[i].openSprite.spriteName	= "raidbox2_open";
							m_rewardBox[i].closeSprite.spriteName	= "raidbox2_normal";
						}
						else
						{
							m_rewardBox[i].openSprite.spriteName	= "raidbox1_open";
							m_rewardBox[i].closeSprite.spriteName	= "raidbox1_normal";
						}
					}
				
					// 보상 아이템 연출을 위해 활성화 타이밍이랑 효과 연출시 호출함수 변경
					if( m_rewardItem.Length > i && null != m_rewardItem[i])
					{
						CommonUtil.SetLocalPositionY(m_rewardItem[i].gameObject, 0);

						if( m_rewardList.Count > i )
						{
							m_rewardItem[i].Init( m_rewardList[i] );
						}

						m_rewardItem[i].gameObject.SetActive(false);
					}
				}
			}

			// 보상 아이템이 하나일떈 두번째에 출력
			if( m_rewardList.Count == 1 )
			{
				// The loop above already gave item 0 this same reward, but OpenBox starts at index
				// 2 when there is one reward, so only item 2 is opened.
				CommonUtil.SetLocalPositionY(m_rewardItem[2].gameObject, 0);
				m_rewardItem[2].Init( m_rewardList[0] );
				m_rewardItem[2].gameObject.SetActive(false);
			}

			StartCoroutine( OpenBox( 1.0f ) );
		}
	}
	
	/// <summary>
	/// The button starts hidden. It is shown on a clear only when SetBoardShowoffFromCrackResult
	/// accepts the reward list, which is passed by ref, and its click and close handlers are wired
	/// by name.
	/// </summary>
	private void UpdateShowoff()
	{
		if( null != m_buttonShowOff ) {
			m_buttonShowOff.gameObject.SetActive( false );
			if(LevelScoreData.instance.isCleared)
            {
                if (m_buttonShowOff.SetBoardShowoffFromCrackResult(ref m_rewardList))
                {
                    m_buttonShowOff.SetEventMethod(this.gameObject, "OnClickShowOff", "onCloseShowOff");
                    m_buttonShowOff.gameObject.SetActive(true);
                }
			}
		}
	}

	/// <summary>
	/// Reveals rewards in two steps. After a brief wait it activates and closes the boxes. Then,
	/// after delay seconds, it opens each box with the effect for its item's reward, fades the box
	/// out and plays the item's open action. Boxes whose item has no RewardData stay closed.
	/// </summary>
	public IEnumerator OpenBox( float delay )
	{
		// 박스는 롤 발표시 한번에 하나씩 출력되는 형태(보상 한번에 출력하지 않음)
		yield return new WaitForSeconds(0.01f);

		int index = 0;
		// By default the boxes from 0 to Length-2 are used, so 3 boxes gives indices 0 and 1. With
		// a single reward only index 2 is used, and both loops stop after the first box handled.
		int rootcnt = m_rewardBox.Length - 1;
		if( m_rewardList.Count == 1 )
		{
			// 보상 아이템이 하나일때는 두번째에 출력하기에 마지막 값을 Array.Length로 변경해준다.
			index = 2;
			rootcnt = m_rewardBox.Length;
		}

		for( int i = index ; i < rootcnt ; ++i )
		{
			if( null != m_rewardBox[i] )
			{
				m_rewardBox[i].gameObject.SetActive( true );				
				m_rewardBox[i].Close();

				if( m_rewardList.Count == 1 )
					break;
			}
		}


		yield return new WaitForSeconds(delay);


		StageResultRewardItem broadcastItem = null;
		index = 0;
		if( m_rewardList.Count == 1 )
		{
			// 보상 아이템이 하나일때는 두번째에 출력하기에 인덱스를 변경한다.
			index = 2;
		}

		for( int i = index ; i < rootcnt ; ++i )
		{
			if( null != m_rewardBox[i] && m_rewardItem.Length > i && null != m_rewardItem[i])
			{
				RewardData reward	= m_rewardItem[i].RewardData;
				if( null != reward )
				{
					string effectPath	= CommonUtil.GetGradeRewardEffectPath( reward.type, reward.id );
					// The light effect is shown only for coin rewards.
					bool isShowLight	= reward.type == REWARD_TYPE.COIN;

					m_rewardBox[i].OpenWithEffectPath( effectPath, isShowLight );
					CommonUtil.AddTweenAlpha( m_rewardBox[i].gameObject, 1f, 0f, 0.5f, 0.1f );

					m_rewardItem[i].OpenAction(m_rewardItem[i].transform.position, 40);
					
					// 서버방송 체크
					if( m_rewardItem[i].CheckBroadcastItem() )
					{
						// Among several broadcast items, the one with the larger id % 100 wins and
						// a tie goes to the later slot. So 4005 replaces 3005, but 2012 is kept
						// over 4005.
						if( null == broadcastItem )
						{
							broadcastItem = m_rewardItem[i];
						}
						else
						{
							// 룬 한정템은 중첩수가 높을수록 희귀템
							int selectedLimitLv = broadcastItem.RewardData.id%100;	// 중첩수
							int curLimitLv = reward.id%100;							// 중첩수
							
							if( selectedLimitLv <= curLimitLv )
							{
								broadcastItem = m_rewardItem[i];
							}
						}
					}

					if( m_rewardList.Count == 1 )
						break;
				}
			}
		}

		// At most one broadcast is made per result, for the item chosen above.
		if( null != broadcastItem )
		{
			// 서버방송
			broadcastItem.CheckBroadcastItem( "EQURWD" );
		}

		// These sounds play even when no box was opened.
		AudioManager.PlaySFX("chest_open");
		AudioManager.PlaySFX("reward", 0.5f, false);
	}

	#region Packet
	
	
	/// <summary>
	/// The behavior is set before ExitGame so the exit path sees the chosen lobby destination.
	/// </summary>
	private void GoLobbyWithBehavior( LobbyEnterBehavior behavior )
	{
		SharedData.lobbyEnterBehavior = behavior;
		ExitGame();
	}

	/// <summary>
	/// Sets the lobby behavior, then stops with an error popup if the deck holds duplicates. If
	/// maxCharacterList_ has entries it exits the game. Otherwise it asks UserDataUpdateUtil to
	/// refresh the friend list, naming SendCrackStart as the method to call back.
	/// </summary>
	private void CheckStartGame(LobbyEnterBehavior behavior) {
		SharedData.lobbyEnterBehavior = behavior;

		// 중복 덱 체크
		if( FriendManager.instance.ScanDuplicateMyDeck() ) {
			PopupUI.instance.ShowOk( Localization.Localize("ERROR64"), this.gameObject, "ExitGame" );
			return;
		}

		// 악마급 덱의 캐릭터 리스트 데이터가 없으면 성장,랭킹,등급 정보를 업데이트 한다.
		if( SharedData.maxCharacterList_.Count > 0 ) {
			ExitGame();
		}
		else {
			GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendUpdateFriendList( this.gameObject,
			                                                                                              "SendCrackStart",
			                                                                                              true );
		}
	}// -- CheckStartGame()
	
	/// <summary>
	/// Sends the start request once. It marks staticReplay, zeroes randomitemid, and sets
	/// m_isSendPacket until either start callback runs.
	/// </summary>
	private void SendCrackStart() {
		if( false == m_isSendPacket )
		{
			m_isSendPacket	= true;
			
			SharedData.staticReplay = true;
			FriendManager.instance.myData.randomitemid	= 0;

			string request = CommonUtil.GetStartPacket();
			WWWUtil.instance.Get( request, this.gameObject, "onCrackStartSuccess", "onCrackStartFail", true, false, true );
		}
	}
	
	/// <summary>
	/// A LiPin response is handed whole to CommonUtil.onSuccessGameStart. Otherwise it resets
	/// crackReward, then reads the game key, player, drop and guild fields. It registers any guild
	/// buff, sets the life timer and resets the per-run boosts. Finally it either loads the base
	/// scene from the lobby or restarts the level in place.
	/// </summary>
	private void onCrackStartSuccess( string text )
	{
		m_isSendPacket	= false;

		if( SharedData.GetGameMode() == GameMode.LiPin ) {
			CommonUtil.onSuccessGameStart( text );
			return;
		}
		
		long now		= 0;
		// -1 means no value was received. Unlike OnSuccess, a lifecharge of 0 here still sets the
		// timer.
		long lifeCharge	= -1;

		for( int i = 0 ; i < SharedData.crackReward.Length ; ++i )
			SharedData.crackReward[i]	= 0;
		int crackCount	= 0;
		// Read before parsing, so the bless buff below depends on the count from before
		// crack_bless_cnt is applied.
		bool crackBlessCond	= 0 < FriendManager.instance.myData.crackBlessCount ? true : false;
		int guildBuffId = 0;
		long guildStartTime = 0L;
		long guildEndTime = 0L;

		JsonReader reader = new JsonReader( text );
		while( reader.Read() )
		{
			if( JsonUtil.IsPropertyName( reader, "gamekey" ) )
			{
				SharedData.gameKey		= JsonUtil.GetValue( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "now" ) )
			{
				now = JsonUtil.GetValueLong( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "coin" ) )
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "life" ) )
			{
				FriendManager.instance.myData.life = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "cash" ) )
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "lifecharge" ) )
			{
				lifeCharge = JsonUtil.GetValueLong( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "mileage" ) )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "mission_list" ) )
			{
				MissionManager.UpdateMissionList( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "continue_cash" ) )
			{
				CommonData.continueCash		= JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "is_drop1" ) )
			{
				SharedData.crackReward[0]	= JsonUtil.GetValueBoolean( reader ) ? 1 : 0;
			}
			else if( JsonUtil.IsPropertyName( reader, "is_drop2" ) )
			{
				SharedData.crackReward[1]	= JsonUtil.GetValueBoolean( reader ) ? 1 : 0;
			}
			else if( JsonUtil.IsPropertyName( reader, "remain_crack" ) )
			{
				crackCount = JsonUtil.GetValueInt( reader ) ;
				FriendManager.instance.myData.SetMaterialList( 20000, crackCount );
			}
			else if( JsonUtil.IsPropertyName( reader, "gid" ) )
			{
				int gid = JsonUtil.GetValueInt( reader );
				// Guild data is reset only when the server's gid differs from the stored one.
				if( gid != FriendManager.instance.myData.guildData.gid ) {
					GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.ResetGuildData( gid );
				}
			}
			else if( JsonUtil.IsPropertyName( reader, "monster_grade" ) )
			{
				FriendManager.instance.myData.guildData.monster.grade = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "laboratory_level" ) )
			{
				FriendManager.instance.myData.guildData.laboratory_level = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "laboratory_skills" ) )
			{
				FriendManager.instance.ParseGuildLabSkillList( reader );
			}
			else if(JsonUtil.IsPropertyName(reader, "crack_bless_cnt"))
			{
				FriendManager.instance.myData.crackBlessCount = JsonUtil.GetValueInt(reader);
			}
			else if( JsonUtil.IsPropertyName( reader, "guild_buff_id" ) )
			{
				guildBuffId = JsonUtil.GetValueInt( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "guild_buff_start_time" ) )
			{
				guildStartTime = JsonUtil.GetValueLong( reader );
			}
			else if( JsonUtil.IsPropertyName( reader, "guild_buff_end_time" ) )
			{
				guildEndTime = JsonUtil.GetValueLong( reader );
			}
		}
		reader.Close();
		
		// A buff is added only for a positive id with known data, lasting from now until
		// guild_buff_end_time.
		if( guildBuffId > 0 ) {
			GuildBuffData guildBuff = GuildBuffDataManager.Instance.GetData( guildBuffId );
			if( guildBuff != null ) {
				GuildBuffManager.Instance.Add( guildBuffId, guildBuff.buff_group, guildBuff.buff_sub_group, 0.0f, now, guildEndTime,
				                               guildBuff.shop_sn );
			}
		}

		if( lifeCharge >= 0 )
		{
			TimerManager.instance.SetupLifeChargeTimer( now, lifeCharge );
		}

		// Per-run boosts are cleared for the new run. The mina buff follows its timer, and the
		// crack bless buff follows the count read before parsing.
		SharedData.exp_boosted             = false;
		SharedData.exp50_boosted           = false;
		SharedData.freepass                = false;
		SharedData.autoEnchant             = false;
		SharedData.minaBuff                = !TimerManager.instance.minaBuff.IsTimeEnd();
		SharedData.crackBlessBuff		   = crackBlessCond;

		if( CommonUtil.IsInLobby() )
		{
			Monster.SceneManager.ChangeScene("sceneBase", true);
		}
		else
		{
			// Restarting in place notifies auto replay, then resets SharedData before the level
			// restarts.
			if( SharedData.autoReplayStatus != null )
				SharedData.autoReplayStatus.StartGame( SharedData.stageIndex, -1 );
			
			SharedData.Reset();
			LevelManager.instance.Restart();
		}

		// CyraVan CrackStart
		CyraVan.GameStart();
	}
	
	/// <summary>
	/// Clears both send flags. Each known reason maps to a localized message, and any other reason
	/// is shown as it is. Every popup calls ExitGame when dismissed. Not enough money first routes
	/// the lobby to the coin screen, and an event timeout clears the event stage index.
	/// </summary>
	private void onCrackStartFail( string reason )
	{
		m_isSendPacket	= false;
		SharedData.staticReplay		= false;

		if( "crackstart-no-crack" == reason )
		{
			PopupUI.instance.ShowOk( Localization.Localize("ERROR201"), this.gameObject, "ExitGame" );
		}
		else if( "duplicate_character" == reason )
		{
			PopupUI.instance.ShowOk( Localization.Localize("ERROR64"), this.gameObject, "ExitGame" );
		}
		else if( "startcrack-not-enough-money" == reason )
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Require_Coin;
			PopupUI.instance.ShowOk( Localization.Localize("ERROR65"), this.gameObject, "ExitGame" );
		}
		else if( reason == "startgame-event-dungeon-timeover" ) 
		{
			if( CommonUtil.IsInGame() )
				SharedData.staticReplay	= false;

			FriendManager.instance.myData.event_stageIndex = 0;
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
			PopupUI.instance.ShowOk( Localization.Localize("ERROR180"), this.gameObject, "ExitGame" );
		}
		else
		{
			PopupUI.instance.ShowOk( reason, this.gameObject, "ExitGame" );
		}
	}
	#endregion
	
	#region Event Listener
	// 돌아가기
	[NGUIEventHandler]
	void OnClickExit()
	{
		// In chance land, stageIndex is reset to -1 before leaving.
		SharedData.stageIndex = SharedData.GetGameMode() == GameMode.CHANCELAND ? -1 : SharedData.stageIndex;
		ExitToLobby();
	}
	
	// 관리하기
	[NGUIEventHandler]
	void OnClickManage()
	{
		ClickManage();
	}
	
	// 월드맵
	[NGUIEventHandler]
	void OnClickWorldMap()
	{
		// When contents are open, the lobby shows chance land or the dungeon; otherwise the game
		// just exits.
		if( CheckOpenContents() )
		{
			GameMode mode = SharedData.GetGameMode();
			if( mode == GameMode.CHANCELAND ) {
				GoLobbyWithBehavior(LobbyEnterBehavior.ChanceLand);
			} else {
				GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
			}
		}
		else
		{
			ExitGame();
		}
	}
	
	// 다시하기 
	[NGUIEventHandler]
	void OnClickReplay()
	{
		// Ignored while isAutoRetry is set. After Restart, open contents or a forced lobby trip
		// take priority over replaying. For the gold-crack event, remaining = total - used; 5
		// total with 5 used gives 0, which blocks it. LiPin is blocked once its count reaches 0. A
		// replay starts only when clearRewardNoticeType is None.
		if( isAutoRetry )
			return;

		Restart();

		if( CheckOpenContents() )
		{
			GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
		}
		else if( CheckForceGoLobby() )
		{
			GoLobbyWithBehavior(LobbyEnterBehavior.None);
		}
		else
		{
			if( SharedData.GetGameMode() == GameMode.GoldCrack )
			{
				int crackCount	= FriendManager.instance.myData.event_golden_crack_total_play_cnt;
				int leftCount	= crackCount - FriendManager.instance.myData.event_golden_crack_play_cnt;
				if( SharedData.IsEventStage() && leftCount <= 0 )
				{
					PopupUI.instance.ShowOk( Localization.Localize("LOBBY69") ,this.gameObject, "ExitGame" );
					return;
				}
			}
			else if( SharedData.GetGameMode() == GameMode.LiPin && FriendManager.instance.myData.event_lippin_play_cnt <= 0)
			{
				PopupUI.instance.ShowOk( Localization.Localize("LOBBY69") ,this.gameObject, "ExitGame" );
				return;
			}

			if( beAutoReplay )
			{
				StopCoroutine("CoroutineAutoReplay");
			}
			if(SharedData.clearRewardNoticeType == CommonData.ClearReward.None) {
				CheckStartGame(LobbyEnterBehavior.Dungeon_Replay);
			}
		}
	}

	// 자랑하기
	void OnClickShowOff()
	{
		// Pauses the auto replay while showing off; onCloseShowOff starts it again.
		if( false == isAutoRetry && beAutoReplay )
		{
			StopCoroutine("CoroutineAutoReplay");
		}
	}

	void onCloseShowOff()
	{
		if( beAutoReplay )
		{
			StartCoroutine("CoroutineAutoReplay");
		}
	}

	#region chance land server connect
	/// <summary>
	/// Turns each reward from the pass response into a DropItemInfo: reward_type becomes msg_type,
	/// reward_qty becomes qty, and reward_id becomes msg_value. A null response or detail leaves
	/// the list empty. UpdateUI then shows the rewards, and the drop text is built from the same
	/// list.
	/// </summary>
	private void ResponseNetChanceLandBattlePass(params object[] p) {
		if(null == p) {
			Debug.LogError("Res Data is Null");
			return;
		}
		
		NetChanceLandBattlePass.ResChanceLandBattlePass response = Monster.Utility.SafeGet(p, 0) as NetChanceLandBattlePass.ResChanceLandBattlePass;
		m_rewardList.Clear();
		if(null != response && null != response.detail) {
			// Rewards are added to m_rewardList, which is cleared just above.
			for(int i = 0, max = response.detail.rewardInfoList.Count; i < max; ++i) {
				WWWPacket.RewardInfo reward = response.detail.rewardInfoList[i];
				DropItemInfo info = new DropItemInfo();
				info.msg_type = reward.reward_type;
				info.qty = reward.reward_qty;
				info.msg_value = reward.reward_id;
				
				m_rewardList.Add(info);
			}
		}
		UpdateUI();

		// CyraVan CrackEnd
		CyraVan.GameEnd( 0, 0, GetDropListText(), 1, 0, 0, 0, 0 );
	}
	
	/// <summary>
	/// Both chance-land failure callbacks leave through ExitGame without showing any result.
	/// </summary>
	private void ResponseNetChanceLandBattlePassFail(params object[] p) {
		ExitGame();
	}
	
	/// <summary>
	/// A failed battle shows the result with an empty reward list, so no boxes open and the drop
	/// text is empty.
	/// </summary>
	private void ResponseNetChanceLandBattleFail(params object[] p) {
		if(null == p) {
			Debug.LogError("Res Data is Null");
			return;
		}

		NetChanceLandBattleFail.ResChanceLandBattleFail response = Monster.Utility.SafeGet(p, 0) as NetChanceLandBattleFail.ResChanceLandBattleFail;
		m_rewardList.Clear();
		
		UpdateUI();

		// CyraVan CrackEnd
		CyraVan.GameEnd( 0, 0, GetDropListText(), 1, 0, 0, 0, 0 );
	}
	
	private void ResponseNetChanceLandBattleFailFail(params object[] p) {
		ExitGame();
	}
	#endregion
	#endregion
}
