/*
 * Holds, in static fields and properties, the client state that lobby and battle code share. This
 * covers copies of the characters, enemies and pets in the current battle, HP values, PvP and boss
 * raid deck slots, received and sent notes, blocked users, guild occupation and magic book values,
 * life sale events and many flags. Many numbers sit in TORRALOR wrappers that are reached only
 * through get and set, and the public properties hide that wrapping. GetGameMode turns a stage
 * index, by default the current one, into a GameMode, and most Is*, Check* and Get* predicates
 * build on it. Reset clears per-battle state. The Set* and Add* list methods append, so callers
 * clear a list with its AllClear* or Clear* call before refilling it.
 */
using UnityEngine;
using Monster;

public class SharedData
{
    private static string _gameKey;

	/// <summary>
	/// The constructor is private and every member is static, so all code reads and writes one
	/// shared copy of this state for the whole process.
	/// </summary>
	private SharedData()
	{
	}

	//===================================================================
	//// 유저 정보
	//===================================================================

	// 캐릭터 리스트
	private static System.Collections.Generic.List<CharacterData> character_list_ = new System.Collections.Generic.List<CharacterData>();

	// 상대 리스트
	private static System.Collections.Generic.List<CharacterData> enemy_list_ = new System.Collections.Generic.List<CharacterData>();

	// 펫 리스트
	private static System.Collections.Generic.List<PetData> pet_list_ = new System.Collections.Generic.List<PetData>();

	// 클라전용
	// 그림자를 사용 중인 캐릭터들의 CSN
	private static System.Collections.Generic.Dictionary<long, float> enabledShadowCsnList;

	// 트랜스폼이 가능한 캐릭터들의 CSN
	private static System.Collections.Generic.List<long> enabledTransformCsnList;

	public static UICustomCheckbox currentRankCheckbox;
	public static UICustomCheckbox _totalRankCheckbox;
	public static UICustomCheckbox _friendRankCheckbox;

	/// <summary>
	/// Starts at -1, and Reset leaves it alone. swapMyCsn trades it with an entry of slot, which
	/// Reset zeroes together with myPetCsn.
	/// </summary>
	private static TORRALOR.TorraLorLong myCsn_ = new TORRALOR.TorraLorLong(-1);
	/// <summary>
	/// Two slot values that swapMyCsn can exchange with myCsn.
	/// </summary>
	public static TORRALOR.TorraLorLong[] slot = new TORRALOR.TorraLorLong[] { new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0) };

    // 대공전 펫
    private static TORRALOR.TorraLorLong myPetCsn_ = new TORRALOR.TorraLorLong(0);

    public static long myCsn
	{
		get { return myCsn_.get(); }
		set { myCsn_.set(value); }
	}

	public static long myPetCsn
	{
		get { return myPetCsn_.get(); }
		set { myPetCsn_.set(value); }
	}

	//===================================================================
	//// 투기장 PvP 슬롯
	//===================================================================
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_myPvPInfoStorage = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(9);
	/// <summary>
	/// The numbers passed to these list constructors set only the initial capacity. Every list
	/// starts empty and grows through Set* methods that append, so this class enforces no count of
	/// 9 or 3.
	/// </summary>
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_myPvPPetInfoStorage = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(3);
	private static System.Collections.Generic.List<int> m_myPvPStrategyStorage = new System.Collections.Generic.List<int>(9);
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_myPvPSlotList = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(9);
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_enemyPvPSlotList = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(9);
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_myPetPvpSlotList = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(3);
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_enemyPetPvpSlotList = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(3);
	private static System.Collections.Generic.List<PVPAILogData> m_pvpAILogData = new System.Collections.Generic.List<PVPAILogData>();
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> m_myPvESlotList = new System.Collections.Generic.List<TORRALOR.TorraLorLong>();

	// 할인 정보
	private static System.Collections.Generic.List<DiscountData> _discountList = new System.Collections.Generic.List<DiscountData>();

	public static System.Collections.Generic.List<TORRALOR.TorraLorInt> ordealData = new System.Collections.Generic.List<TORRALOR.TorraLorInt>();
	public static int ordeal_NowRound = -1;

	/// <summary>
	/// Loading progress for each side of a PvP battle, exposed through MyLoadingPoint and its
	/// siblings and zeroed by Reset.
	/// </summary>
	private static int m_myLoadingStartPoint = 0;
	private static int m_myLoadingPoint = 0;
	private static int m_enemyLoadingStartPoint = 0;
	private static int m_enemyLoadingPoint = 0;

	//===================================================================
	//// 전투 정보
	//===================================================================

	// 현재 참전 캐릭터들의 Level 및 Exp는 CharacterData에 자동 반영된다
	private static TORRALOR.TorraLorLong enableTransformHP_ = new TORRALOR.TorraLorLong(0);

	// 현재 플레이어 HP
	private static TORRALOR.TorraLorLong playerHp_ = new TORRALOR.TorraLorLong(0);

	//--------------------------------
	// 캐릭터들의 공유HP 확인 및 백업. 여기로!
	//--------------------------------
	private static System.Collections.Generic.Dictionary<long, TORRALOR.TorraLorLong> shadowHpList = new System.Collections.Generic.Dictionary<long, TORRALOR.TorraLorLong>();

    /// <summary>
    /// Two party HP values addressed as index 0 and 1 by GetPartyHP and UpdatePartyHP. Any other
    /// index reads 0, and a write to it is ignored.
    /// </summary>
    private static TORRALOR.TorraLorLong partyHp1_ = new TORRALOR.TorraLorLong(0);
    private static TORRALOR.TorraLorLong partyHp2_ = new TORRALOR.TorraLorLong(0);
    private static TORRALOR.TorraLorLong transformHp_ = new TORRALOR.TorraLorLong(0);
	/// <summary>
	/// playerHp and transformHp are private. Callers go through GetPlayerHP/UpdatePlayerHP and
	/// GetTrsnformHp/UpdateTrsnformHp, and Reset zeroes both.
	/// </summary>
	private static long playerHp
	{
		get { return playerHp_.get(); }
		set { playerHp_.set(value); }
	}

	private static long transformHp
	{
		get { return transformHp_.get(); }
		set { transformHp_.set(value); }
	}

	// 스테이지 경험치
	private static TORRALOR.TorraLorInt stageExp_ = new TORRALOR.TorraLorInt(0);
	public static int stageExp
	{
		get { return stageExp_.get(); }
		set { stageExp_.set(value); }
	}

	// 레이드 보스 난이도
	private static TORRALOR.TorraLorInt raid_level_ = new TORRALOR.TorraLorInt();
	public static int raid_level
	{
		get { return raid_level_.get(); }
		set { raid_level_.set(value); }
	}

	// 스테이지 인덱스
	private static int borderlineStageIndex_ = Monster.CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
	public static int borderlineStageIndex
	{
		get { return borderlineStageIndex_; }
		set { borderlineStageIndex_ = value; }
	}

	public static bool friendAutoSelect = true;
	
	//===================================================================
	//// 버프
	//===================================================================

	public static System.Collections.Generic.List<BuffData> myPlayerBuffList = new System.Collections.Generic.List<BuffData>();

	public static System.Collections.Generic.List<BuffData> friendBuffList = new System.Collections.Generic.List<BuffData>();

	public static MultiMap<BuffTrigger> buffTriggerList = new MultiMap<BuffTrigger>();
	
	//===================================================================
	//// 진행 현황
	//===================================================================

	// 스테이지 인덱스
	private static TORRALOR.TorraLorInt stageIndex_ = new TORRALOR.TorraLorInt(-1);

	// 던전 공략 현재 진행 중인 스테이지
	private static TORRALOR.TorraLorInt curDungeonStageIndex_ = new TORRALOR.TorraLorInt(-1);

	// 이벤트 던젼 파라미터 값 골드
	private static TORRALOR.TorraLorInt eventDungeonGoldRate_ = new TORRALOR.TorraLorInt(0);

	// 이벤트 던젼 파라미터 값 경험치
	private static TORRALOR.TorraLorInt eventDungeonExpValue_ = new TORRALOR.TorraLorInt(0);

	// 이벤트 던전이 경험치 플래그
	public static bool bEventDungeonExp = false;

	// 이벤트 던젼 모드 기억
	public static GameMode eEventDungeonMode = GameMode.None;

	// 이벤트 던젼 재도전 이벤트 발생 
	public static bool bEventDungeonRetry = false;

	// 핫타임 플래그
	private static bool m_burningTime = false;

	public static bool BurningTime
	{
		get { return m_burningTime; }
		set { m_burningTime = value; }
	}

	// 현재 서버 시간 세팅
	private static long m_serverNow = 0;

	// 현재 서버 시간 카운팅
	private static long m_serverNowTimeStemp = 0;


	/// <summary>
	/// Setting the server time also records realtimeSinceStartup, truncated to whole seconds, as
	/// the point LocalNowToServerNow counts elapsed time from.
	/// </summary>
	public static long ServerNow
	{
		get { return m_serverNow; }
		set
		{
			m_serverNow = value;
			m_serverNowTimeStemp = (long)UnityEngine.Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Overwrites only that counting point and leaves m_serverNow unchanged, which shifts the
	/// estimate LocalNowToServerNow returns.
	/// </summary>
	public static long ServerNowTimeStemp
	{
		set { m_serverNowTimeStemp = value; }
	}

	// 로컬 예상 서버 시간
	public static long LocalNowToServerNow()
	{
		// Adds the whole seconds elapsed since ServerNow was set. Example: ServerNow set to
		// 1000000 at realtime 50.7 stores 50, and at realtime 80.2 this returns 1000000 + (80 -
		// 50) = 1000030. The sum only lines up if ServerNow is counted in seconds.
		return SharedData.m_serverNow + ((long)UnityEngine.Time.realtimeSinceStartup - SharedData.m_serverNowTimeStemp);
	}

	// 캐릭터 조련소 바로 열기
	public static bool bDirectOpenToCostumePopup = false;

    // 도감 바로 열기
    public static int snDirectOpenToCataloguePopup = -1;

    // 히스토리에서 캐릭터 정보창 바로 열기
    public static int historyDirectOpenCharacterID = 0;

	//===================================================================
	//// 보상 및 기타
	//===================================================================

	// 획득 경험치 파라미터
	private static TORRALOR.TorraLorInt event_coin_ = new TORRALOR.TorraLorInt(0);
	private static TORRALOR.TorraLorInt event_exp_ = new TORRALOR.TorraLorInt(0);

	// 마족보너스
	private static TORRALOR.TorraLorInt exp_per_mon_ = new TORRALOR.TorraLorInt(0);
	private static TORRALOR.TorraLorInt gold_per_mon_ = new TORRALOR.TorraLorInt(0);

	// 원샷아이템 사용 여부에 대한 비트마스크
	private static TORRALOR.TorraLorInt itemInfo_ = new TORRALOR.TorraLorInt(0);

	public static bool autoPlay = false;							// 자동진행 상태. 로비와 전투 간 공유.
	public static bool autoReplay = false;						// 자동반복 상태. 로비와 전투 간 공유.
	public static AutoReplaySetting autoReplaySetting = new AutoReplaySetting();
    public static AutoReplayStatus autoReplayStatus = null;

    // 자동반복 횟수
    private static TORRALOR.TorraLorInt _max_auto_replay_count = new TORRALOR.TorraLorInt(100);

	/// <summary>
	/// Reads 100 until something sets it.
	/// </summary>
	public static int max_auto_replay_count
	{
		get { return _max_auto_replay_count.get(); }
		set { _max_auto_replay_count.set(value); }
	}
	// 원샷아이템 사용 여부에 대한 비트마스크
	public static int itemInfo
	{
		get { return itemInfo_.get(); }
		set 
		{ 
			// Storing 0 also clears autoReplaySetting. Reset on a normal battle does this, and so
			// does SetItemInfo when it removes the last set bit, so both drop the auto-replay
			// setting.
			itemInfo_.set(value); 
			if ( value == 0 )
			{
				if ( autoReplaySetting != null)
					autoReplaySetting.Clear();
			}
		}
	}

	// 지난판 원샷아이템 사용 여부에 대한 비트마스크
	// 현재 itemInfo가 서버로 보낼 것이라서 상태 저장용
	private static TORRALOR.TorraLorInt prevItemInfo_ = new TORRALOR.TorraLorInt(0);

	public static int prevItemInfo
	{
		get { return prevItemInfo_.get(); }
		set { prevItemInfo_.set(value); }
	}

    // 경험치 포션 사용
    public static bool exp_boosted = false;

    // 경험치 50% 포션 사용
    public static bool exp50_boosted = false;

    // 던전용 자유이용권
    public static bool freepass = false;

    // 마나보조제 버프 상태
    public static bool minaBuff = false;

    // 자동강화제 버프 상태
    public static bool autoEnchant = false;

    // 금도금 버프 상태
    public static bool goldBuff = false;

    // 크랙블레스 버프 상태
    public static bool crackBlessBuff = false;
    public static bool isMonthlyFinishRemindTooltip = true;

    // ELO 랭킹
    private static TORRALOR.TorraLorInt myRating_ = new TORRALOR.TorraLorInt(1000);

	// PVP ELO
	private static TORRALOR.TorraLorInt myELO_ = new TORRALOR.TorraLorInt(-1);
	private static TORRALOR.TorraLorInt enemyELO_ = new TORRALOR.TorraLorInt(-1);

	// 전투 후 진행 시 접속 상태 확인 플래그
	public static bool isConnected = false;

	// UI 변경 점검
	public static bool isEnteredFromTitle = false;

	// 자동 강화 지원
	public static bool isAbleAutoEnchantCharHistory = false;

	//줌인된 스테이지 테마
	public static StageTheme unlockedStageTheme = StageTheme.None;

	public static ClearRewardNoticeType clearRewardNoticeType = ClearRewardNoticeType.None;
	public static System.Collections.Generic.Queue<UNLOCK_CONTENTS> unlockPopupList = new System.Collections.Generic.Queue<UNLOCK_CONTENTS>();

	// 씬별 팝업 캐시
	public static System.Collections.Generic.Dictionary<LobbyScene, IControlScenePopup> cacheAbstractPopupDic = new System.Collections.Generic.Dictionary<LobbyScene, IControlScenePopup>(new LobbySceneComparer());
	public static System.Collections.Generic.List<IControlScenePopup> nowShowBattleFiledMainPopupList = new System.Collections.Generic.List<IControlScenePopup>();

	private static float _kakaoUserUpdateTimeStamp = 0f;
	private static float _FriendListUpdateTimeStamp = 0f;
	private static float _LimitedCostumeUpdateTimeStamp = 0f;

	public static int myRating
	{
		get { return myRating_.get(); }
		set { myRating_.set(value); }
	}

	public static int myELO
	{
		get { return myELO_.get(); }
		set { myELO_.set(value); }
	}

	public static int enemyELO
	{
		get { return enemyELO_.get(); }
		set { enemyELO_.set(value); }
	}

	// 현재 플레이어의 pvp구간정보
	private static TORRALOR.TorraLorInt myPvpRank_ = new TORRALOR.TorraLorInt(0);
	public static int myPvpRank
	{
		get { return myPvpRank_.get(); }
		set { myPvpRank_.set(value); }
	}

	// 현재 플레이어의 survivor구간정보
	private static TORRALOR.TorraLorInt mySurvivorRank_ = new TORRALOR.TorraLorInt(0);
	public static int mySurvivorRank
	{
		get { return mySurvivorRank_.get(); }
		set { mySurvivorRank_.set(value); }
	}

	public static int event_coin
	{
		get { return event_coin_.get(); }
		set { event_coin_.set(value); }
	}

	public static int event_exp
	{
		get { return event_exp_.get(); }
		set { event_exp_.set(value); }
	}

	public static int exp_per_mon
	{
		get { return exp_per_mon_.get(); }
		set { exp_per_mon_.set(value); }
	}

	public static int gold_per_mon
	{
		get { return gold_per_mon_.get(); }
		set { gold_per_mon_.set(value); }
	}

    public static LobbyEnterBehavior lobbyEnterBehavior = LobbyEnterBehavior.None;
    public static SHOP_TAB prevShopTab = SHOP_TAB.NONE;

    // 바로가기
    public static QUICK_LINK_TYPE quickLinkType = QUICK_LINK_TYPE.NONE;
    public static int quickLinkOption = 0;

    public static ShopMasterData m_DragTargetData = null;
    public static bool m_OpenBuyPopup = false;
    public static bool restarting = false;
    public static bool[] isManageClear = new bool[] { true, true, true, true, true, true, true };

    // 캐시 모드 사용 횟수
    private static TORRALOR.TorraLorInt continue_cash_ = new TORRALOR.TorraLorInt(0);

	public static int continue_cash
	{
		get { return continue_cash_.get(); }
		set { continue_cash_.set(value); }
	}

	//===================================================================
	//// PvP
	//===================================================================

	public static PVP_Mode pvpMode = PVP_Mode.Normal;

    /// 경기 녹화 설정
    public static RecordMode recordMode
    {
        // Kept as an int in recordMode_ and cast to and from RecordMode, so any int stored there
        // reads back as that enum type even if it names no member.
        get { return (RecordMode)recordMode_.get(); }
        set { recordMode_.set((int)value); }
    }
    private static TORRALOR.TorraLorInt recordMode_ = new TORRALOR.TorraLorInt(0);

    /// 지난 리플레이 경기 BattleID (1회용)
    public static long prevReplayBattleID = 0;
	/// 리플레이 전투 데이터를 가지고 들어오기 위함
	public static string replayData = string.Empty;

    /// 로고 출력 여부
    public static bool showLogo = true;
    
	// 콤팩트 리플레이, 정적 리플레이 구분을 위해
	public static bool staticReplay = false;

    /// 친구 목록 레벨순 정렬
    public static bool isFriendListSortByLevel = true;

    // 우호도 획득 가능 보너스 포인트
    public static TORRALOR.TorraLorInt ordealBonusPoint_ = new TORRALOR.TorraLorInt(0);

	public static int ordealBonusPoint
	{
		get { return ordealBonusPoint_.get(); }
		set { ordealBonusPoint_.set(value); }
	}

    // 로비 진입 시 하위 씬으로 이동하기
    public static LobbyScene enterSubScene = LobbyScene.None;

    // MaxLevel이 변경되었으면 팝업 띄우기
    public static System.Collections.Generic.List<int> maxCharacterList_ = new System.Collections.Generic.List<int>();

	//===================================================================
	//// 투기장 PvP
	//===================================================================

	public static TORRALOR.TorraLorLong[] myArenaSlot = new TORRALOR.TorraLorLong[]
	{
		new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0),
		new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0),
		new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0)
	};
    public static TORRALOR.TorraLorLong[] myArenaPetSlot = new TORRALOR.TorraLorLong[] { new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0), new TORRALOR.TorraLorLong(0) };

    //===================================================================
    //// 즉시 전투
    //===================================================================

    private static TORRALOR.TorraLorInt arenaRound_ = new TORRALOR.TorraLorInt(0);
    public static int arenaRound
    {
        get
        {
            // The wrapped value is checked against the plain copy made by the setter. On a
            // mismatch a breadcrumb and a handled exception go to the crash report calls, but the
            // wrapped value is still returned.
            if (arenaRound_.get() != arenaRound_backup)
            {
                Plugins.thirdparty.CrashReportLeaveBreadcrumb("[Breadcrumb] arenaRound(" + arenaRound_.get().ToString() + ") != arenaRound_backup(" + arenaRound_backup.ToString() + ")");
                Plugins.thirdparty.CrashReportHandledException(new System.SystemException("[HandledException] arenaRound is wrong."));
            }
            return arenaRound_.get();
        }
        // Both copies must be written together here, or the getter's comparison reports a
        // mismatch.
        set { arenaRound_.set(value); arenaRound_backup = value; }         // 보호 변수
    }
    private static int arenaRound_backup = 0;                         // 값 검증용 백업

    //===================================================================
    //// PvP 정리
    //===================================================================
    public static bool leagueShopOpen = true;
    public static bool showReviewPopup = false;


    //===================================================================
    //// 임시
    //===================================================================
    public static ManageMain.MANAGE_TAB manageTabForce = ManageMain.MANAGE_TAB.CHARACTER;
    public static MissionSpecialMain.TAB missionTabForce = MissionSpecialMain.TAB.NONE;
    
	private static long m_tutorialTargetCsn = -1;

	public static long tutorialTargetCns
	{
		get { return m_tutorialTargetCsn; }
		set { m_tutorialTargetCsn = value; }
	}

    public static string eventMissionBtnIconName = string.Empty;

	//===================================================================
	//// 자동전투
	//===================================================================
	// 자동전투 기존 상태를 백업하기 위한 목적
	private static bool _pvpAutoPlay = false;
	public static bool pvpAutoPlay
	{
		get { return _pvpAutoPlay; }
		set { _pvpAutoPlay = value; }
	}

	//===================================================================
	//// 보상 수령 상태
	//===================================================================
	private static bool _isReceiveRewardPvP = false;
	public static bool isReceiveRewardPvP
	{
		get { return _isReceiveRewardPvP; }
		set { _isReceiveRewardPvP = value; }
	}
	private static bool _isReceiveRewardBoss = false;
	public static bool isReceiveRewardBoss
	{
		get { return _isReceiveRewardBoss; }
		set { _isReceiveRewardBoss = value; }
	}
    private static bool _isReceiveRewardSur = false;
    public static bool isReceiveRewardSur
    {
        get { return _isReceiveRewardSur; }
        set { _isReceiveRewardSur = value; }
    }

    private static bool _isReceiveRewardSilverStar = false;
    public static bool isReceiveRewardSilverStar
    {
        get { return _isReceiveRewardSilverStar; }
        set { _isReceiveRewardSilverStar = value; }
    }


    //===================================================================
    //// 팀 PVP 용 전광판 정보
    //===================================================================
    public static int cachedPvpPlayLife = 0;
	/// <summary>
	/// One win counter per BanCharacterPvPPosition value below MAX; InitTeamPVPValue zeroes them.
	/// </summary>
	public static int[] pvpWin = new int[(int)BanCharacterPvPPosition.MAX];
	public static int totalPvPCount = 0;
	public static int pvp_total_rating = 0;
    
    private static int _totalUsedCashCount = 0;
	public static int totalUsedCashCount
	{
		get { return _totalUsedCashCount; }
		set { _totalUsedCashCount = value; }
	}
	
	public static bool _usingAutoReplayCash = false;
	
	private static TORRALOR.TorraLorInt _pvpAutoPlayCashCount = new TORRALOR.TorraLorInt(0);
	public static int pvpAutoPlayCashCount
	{
		get { return _pvpAutoPlayCashCount.get(); }
		set { _pvpAutoPlayCashCount.set(value); }
	}

    public static int pvp_add_ruby = 0;
    public static int daily_ruby = 0;
    public static int max_daily_ruby = 0;

    /// <summary>
    /// Zeroes the team PvP scoreboard and the ruby counters. pvpAutoPlayCashCount and
    /// _usingAutoReplayCash are left as they are.
    /// </summary>
    public static void InitTeamPVPValue()
	{
		for ( int i = 0; i < pvpWin.Length; ++i )
		{
			pvpWin[i] = 0;
		}
		
		cachedPvpPlayLife = 0;
		totalPvPCount = 0;
		pvp_total_rating = 0;
		totalUsedCashCount = 0;
        pvp_add_ruby = 0;
        daily_ruby = 0;
        max_daily_ruby = 0;
    }

	//===================================================================
	//// 캐릭터의 종류 및 생사 여부
	//===================================================================

	private static int _nextCharacterID = -1;
	public static int nextAttackCharID
	{
		get { return _nextCharacterID; }
		set { _nextCharacterID = value; }
	}

	// PvP 리그 시뮬레이션 최고 승급 리그
	private static int _topleagueGrade = -1;
	public static int topLeagueGrade
	{
		get { return _topleagueGrade; }
		set { _topleagueGrade = value; }
	}

	//===================================================================
	//// 1. 장비 가능 요소
	//===================================================================

	private static int _equipmentMaxCount = 0;
	public static int equipmentMaxCount
	{
		get { return _equipmentMaxCount; }
		set { _equipmentMaxCount = value; }
	}

	//===================================================================
	//// 8. 쪽지
	//===================================================================

	private static int _NotReadNoteCount = 0;
	private static System.Collections.Generic.List<stChatBlockList> _chatBlockList = new System.Collections.Generic.List<stChatBlockList>();
	private static System.Collections.Generic.List<stNoteList> _chatReceiveNoteList = new System.Collections.Generic.List<stNoteList>();
	private static System.Collections.Generic.List<stNoteList> _chatSendNoteList = new System.Collections.Generic.List<stNoteList>();
	private static System.Collections.Generic.List<long> _chatNoteDeleteList = new System.Collections.Generic.List<long>();
	private static int _newNoteCount = 0;
	public static int newNotecount
	{
		get { return _newNoteCount; }
		set { _newNoteCount = value; }
	}

	public static int NotReadNoteCount
	{
		get { return _NotReadNoteCount; }
		set { _NotReadNoteCount = value; }
	}
	
	/// <summary>
	/// Find returns the matching value, or 0 when nothing matches, so a positive a_nsn that is
	/// already queued is not added again.
	/// </summary>
	public static void AddNoteDeleteNSN(long a_nsn)
	{
		if (0 < _chatNoteDeleteList.Find(x => x == (long)a_nsn))
		{
			return;
		}
		_chatNoteDeleteList.Add(a_nsn);
	}
	
	public static long[] GetChatNoteDeleteList()
	{
		return _chatNoteDeleteList.ToArray();
	}
	
	/// <summary>
	/// Removes only the first occurrence and stops; a value that is not in the list is ignored.
	/// </summary>
	public static void RemoveNoteDeleteList(long a_nsn)
	{
		for (int i = 0; i < _chatNoteDeleteList.Count; i++)
		{
			if (_chatNoteDeleteList[i] == (long)a_nsn)
			{
				_chatNoteDeleteList.RemoveAt(i);
				return;
			}
		}
	}
	
	/// <summary>
	/// An index greater than Count returns 0 instead of reading the list.
	/// </summary>
	public static long GetChatNoteDeleteByIndex(int a_index)
	{
		if ((_chatNoteDeleteList.Count) < a_index)
		{
			return 0;
		}
		return _chatNoteDeleteList[a_index];
	}

	public static void ClearNoteDeleteList()
	{
		_chatNoteDeleteList.Clear();
	}

	public static int NoteDeleteCount()
	{
		return _chatNoteDeleteList.Count;
	}

	/// <summary>
	/// An index greater than Count returns a new stNoteList prepared by Init rather than an element
	/// of the list.
	/// </summary>
	public static stNoteList GetNoteDataByIndex(int a_index)
	{
		if (a_index > _chatReceiveNoteList.Count)
		{
			stNoteList data = new stNoteList();
			data.Init();
			return data;
		}
		return _chatReceiveNoteList[a_index];
	}

	/// <summary>
	/// The new note is appended, then the whole list is re-sorted by the chat UI's current sort
	/// type if a ChatUI instance exists. Without one, the list stays in arrival order.
	/// </summary>
	public static void AddReceiveNoteData(stNoteList a_newdata)
	{
		_chatReceiveNoteList.Add(a_newdata);

		if (null != ChatUI.instance)
		{
			SortReceiveNote(ChatUI.instance.sortType);
		}
	}
	
	public static void RemoveNewMarkReceiveNoteList()
	{
		for (int i = 0; i < _chatReceiveNoteList.Count; i++)
		{
			stNoteList data = _chatReceiveNoteList[i];
			data._isNew = false;
		}
	}

	public static int GetReceiveNoteListCount()
	{
		return _chatReceiveNoteList.Count;
	}

	public static void DeleteReceiveNoteByNSN(long a_nsn)
	{

		stNoteList findData = _chatReceiveNoteList.Find(x => x._nsn == a_nsn);

		_chatReceiveNoteList.Remove(findData);
	}

	public static void AllDeleteReceiveNote()
	{
		_chatReceiveNoteList.Clear();
	}

	public static void SortReceiveNote(E_CHAT_SORT_TYPE a_sortType)
	{
		if (a_sortType == E_CHAT_SORT_TYPE.DATE)
		{
			// Date order puts a note whose _usn is 1 before any note with a different _usn, and
			// everything else falls to descending _nsn. Example: (usn 5, nsn 10), (usn 1, nsn 3),
			// (usn 7, nsn 12) sort to (1, 3), (7, 12), (5, 10).
			_chatReceiveNoteList.Sort((noteA, noteB) =>
				{
					if (noteA._usn != noteB._usn)
					{
						if (1 == noteA._usn)
						{
							return -1;
						}
						else if (1 == noteB._usn)
						{
							return 1;
						}
					}

					// 최근 순
					return noteB._nsn.CompareTo(noteA._nsn);
				});
		}
		else
		{
			// Any other sort type keeps the same _usn 1 pinning, then orders by ascending
			// _nickname, then by descending _nsn for equal names.
			_chatReceiveNoteList.Sort((noteA, noteB) =>
			{
				if (noteA._usn != noteB._usn)
				{
					if (1 == noteA._usn)
					{
						return -1;
					}
					else if (1 == noteB._usn)
					{
						return 1;
					}
				}

				// Names are compared only when both are non-empty. If either is null or empty, the
				// pair is ordered by _nsn alone.
				if ( !string.IsNullOrEmpty(noteA._nickname) && !string.IsNullOrEmpty(noteB._nickname))
				{
					int strComp = noteA._nickname.CompareTo(noteB._nickname);
					if (0 != strComp)
					{
						return strComp;
					}
				}
				
				return noteB._nsn.CompareTo(noteA._nsn);
			});
		}
	}

	// 보낸 쪽지
	public static int GetSendNoteListCount()
	{
		return _chatSendNoteList.Count;
	}

	public static void AddSendNoteData(stNoteList a_newData)
	{
		_chatSendNoteList.Add(a_newData);
	}

	/// <summary>
	/// Returns without change when a_index is greater than Count.
	/// </summary>
	public static void SendNoteDataRemoveAt(int a_index)
	{
		if (_chatSendNoteList.Count < a_index)
		{
			return;
		}
		_chatSendNoteList.RemoveAt(a_index);
	}

	public static stNoteList GetSendNoteDataByIndex(int a_index)
	{
		if (a_index > _chatSendNoteList.Count)
		{
			stNoteList data = new stNoteList();
			data.Init();
			return data;
            
		}
		return _chatSendNoteList[a_index];
	}

	public static void DeleteSendNoteByNSN(long a_nsn)
	{

		stNoteList findData = _chatSendNoteList.Find(x => x._nsn == a_nsn);
		_chatSendNoteList.Remove(findData);
	}

	public static void AllDeleteSendNote()
	{
		_chatSendNoteList.Clear();
	}

	public static void SortSendNote(E_CHAT_SORT_TYPE a_sortType)
	{
		if (a_sortType == E_CHAT_SORT_TYPE.DATE)
		{
			// Sent notes get no _usn pinning, so date order is simply descending _nsn.
			_chatSendNoteList.Sort((noteA, noteB) =>
			{
				// 최근 순
				return noteB._nsn.CompareTo(noteA._nsn);
			});
		}
		else
		{
			// Name order compares _nickname directly and breaks ties by descending _nsn. Unlike
			// the received list, there is no empty-name test first.
			_chatSendNoteList.Sort((noteA, noteB) =>
			{
				int strComp = noteA._nickname.CompareTo(noteB._nickname);
				if (0 == strComp)
				{
					strComp = noteB._nsn.CompareTo(noteA._nsn);
				}
				return strComp;
			});
		}
	}

	//==============================================================================

	public static void UnBlockUser(long a_usn)
	{// 차단 해제

		// Removes the first entry whose _usn matches.
		_chatBlockList.Remove(_chatBlockList.Find(x => x._usn == a_usn));
	}

	public static bool IsBlockUser(long a_usn)
	{// 차단 한 사람(무시)
		// When no entry matches, Find returns the default stChatBlockList, so only a stored _usn
		// above 0 counts as blocked. Users are identified by _usn alone.
		var FindUser = _chatBlockList.Find(x => x._usn == a_usn);

		if (FindUser._usn > 0)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// Adds only when IsBlockUser reports the _usn as unknown, which keeps one entry per positive
	/// _usn.
	/// </summary>
	public static void AddBlockUser(stChatBlockList a_blockData)
	{
		if (IsBlockUser(a_blockData._usn) == false)
		{
			_chatBlockList.Add(a_blockData);
		}
	}

	public static int BlockUserCount()
	{
		return _chatBlockList.Count;
	}

	/// <summary>
	/// An IndexOutOfRangeException is logged and answered with a new stChatBlockList.
	/// </summary>
	public static stChatBlockList GetBlockUserDataByIndex(int a_index)
	{
		try
		{
			return _chatBlockList[a_index];
		}
		catch (System.IndexOutOfRangeException e)
		{
			Debug.Log(e);
			return new stChatBlockList();
		}
	}

	//===================================================================
	//// 10. 길드 점령전
	//===================================================================
	private static bool _saveBFZoom = false;
	private static GUILD_BF_UI_STATUS _saveBFUIStatus = GUILD_BF_UI_STATUS.NONE;

	public static bool saveBFZoom
	{
		get { return _saveBFZoom; }
		set { _saveBFZoom = value; }
	}
	public static GUILD_BF_UI_STATUS saveBFUIStatus
	{
		get { return _saveBFUIStatus; }
		set { _saveBFUIStatus = value; }
	}

	private static bool _reserveLeaveServer = false;
	public static bool reserveLeaveServer
	{
		get { return _reserveLeaveServer; }
		set { _reserveLeaveServer = value; }
	}

	private static bool _guildoccupyLoading = false;
	public static bool guildoccupyLoading
	{
		get { return _guildoccupyLoading; }
		set { _guildoccupyLoading = value; }
	}

	public static int[] _behavior = new int[2];
	public static uint _contribution = 0;

	private static bool _sendMagicBookLog = false;
	public static bool sendMagicBookLog
	{
		get { return _sendMagicBookLog; }
		set { _sendMagicBookLog = value; }
	}

	private static bool _isMarbleMagicBookLog = false;
	public static bool isMarbleMagicBookLog
	{
		get { return _isMarbleMagicBookLog; }
		set { _isMarbleMagicBookLog = value; }
	}

	private static int _enemyOrbLevel = 0;
	public static int enemyOrbLevel
	{
		get { return _enemyOrbLevel; }
		set { _enemyOrbLevel = value; }
	}

	private static bool _battleStart = false;
	public static bool battleStart
	{
		get {	return _battleStart;	}
		set {	_battleStart = value;	}
		
	}

	private static bool _reserveGameOver = false;
	public static bool reserveGameOver
	{
		get {	return _reserveGameOver;	}
		set {	_reserveGameOver = value;	}
	}

	/// <summary>
	/// Created by the first SetAIMember call; isAIMember and ClearAIMemeber treat null as an empty
	/// list.
	/// </summary>
	private static System.Collections.Generic.List<long> _aiMemberList = null;
	public static bool isAIMember(long a_csn)
	{
		if (null == _aiMemberList)
			return false;

		// Find returns the matching csn or 0, so only positive csn values can report true.
		return (_aiMemberList.Find(x => x == a_csn) > 0) ? true : false;
	}

	/// <summary>
	/// Appends without checking for duplicates.
	/// </summary>
	public static void SetAIMember(long a_csn)
	{
		if (null == _aiMemberList)
		{
			_aiMemberList = new System.Collections.Generic.List<long>();
		}

		_aiMemberList.Add(a_csn);
	}

	public static void ClearAIMemeber()
	{
		if (null != _aiMemberList)
			_aiMemberList.Clear();
	}
	
	private static int _originMonster_grade_enemy = 0;
	public static int originMonster_grade_enemy
	{
		get { return _originMonster_grade_enemy;	}
		set { _originMonster_grade_enemy = value;	}
	}

	private static int _originLaboratory_level_enemy = 0;
	public static int originLaboratory_level_enemy
	{
		get { return _originLaboratory_level_enemy;	}
		set { _originLaboratory_level_enemy = value;	}
	}

	// 길드 점령전 덱
	public static System.Collections.Generic.Dictionary<int, CharacterData> m_BattleFieldTeamDeck = new System.Collections.Generic.Dictionary<int, CharacterData>();
	public static PetData m_BattleFieldMyPet = null;

	/// <summary>
	/// The three tile indexes start at InvalidTileIndex. initCurrAttackTileIndex, which Reset
	/// calls, restores only the attack tile, so currDefenderIndex and selectedTileIndex keep their
	/// last values.
	/// </summary>
	private static TORRALOR.TorraLorInt _currAttackTileIndex = new TORRALOR.TorraLorInt(Monster.CommonConst.InvalidTileIndex);
	public static int currAttackTileIndex
	{
		get { return _currAttackTileIndex.get();	}
		set {	_currAttackTileIndex.set( value );	}
	}
	public static void initCurrAttackTileIndex()
	{
		currAttackTileIndex = Monster.CommonConst.InvalidTileIndex;
	}

	private static TORRALOR.TorraLorInt _currDefenderIndex = new TORRALOR.TorraLorInt(Monster.CommonConst.InvalidTileIndex);
	public static int currDefenderIndex
	{
		get { return _currDefenderIndex.get();	}
		set {	_currDefenderIndex.set( value );	}
	}

	private static TORRALOR.TorraLorInt selectedTileIndex_ = new TORRALOR.TorraLorInt(Monster.CommonConst.InvalidTileIndex);
	public static int selectedTileIndex
	{
		get { return selectedTileIndex_.get(); }
		set { selectedTileIndex_.set(value); }
	}

	private static int _packetStackCount = 10;
	public static int packetStackCount
	{
		get { return _packetStackCount; }
		set { _packetStackCount = value; }
	}

	private static float _packetStackTime = 0.3f;
	public static float packetStackTime
	{
		get { return _packetStackTime; }
		set { _packetStackTime = value; }
	}

	private static bool _packetSendLog = true;
	public static bool packetSendLog
	{
		get { return _packetSendLog; }
		set { _packetSendLog = value; }
	}

	/// <summary>
	/// Created lazily like _aiMemberList; GetEnemyGuildInfoCount reads 0 while it is null.
	/// </summary>
	private static System.Collections.Generic.List<uGuildMemberInfo> _enemyGuildInfo = null;
	public static void AddEnemyGuildInfo(uGuildMemberInfo a_info)
	{
		if (null == _enemyGuildInfo)
		{
			_enemyGuildInfo = new System.Collections.Generic.List<uGuildMemberInfo>();
		}
		_enemyGuildInfo.Add(a_info);
	}

	public static void ClearEnemyGuildInfo()
	{
		if (null != _enemyGuildInfo)
			_enemyGuildInfo.Clear();
	}

	public static int GetEnemyGuildInfoCount()
	{
		if (null == _enemyGuildInfo)
			return 0;

		return _enemyGuildInfo.Count;
	}

    /// <summary>내 길드 점령전 투입 인원 반환</summary>
    public static CharacterData GetMyGuildOccupyMember(long a_csn)
    {
        // Scans the deck values and returns the first one whose csn matches, or null.
        foreach (var data in m_BattleFieldTeamDeck)
        {
            if (data.Value.csn == a_csn)
            {
                return data.Value;
            }
        }
        return null;
    }

	/// <summary>
	/// Returns null for an index above Count. An index equal to Count throws
	/// ArgumentOutOfRangeException; this is caught, an OK popup shows the index and the count, and
	/// null is returned.
	/// </summary>
	public static uGuildMemberInfo GetEnemyGuildInfo(int a_index)
	{
		try
		{
			if (_enemyGuildInfo.Count < a_index)
			{
				return null;
			}

			return _enemyGuildInfo[a_index];
		}
		catch (System.ArgumentOutOfRangeException)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
			sb.Append("arg : ").Append(a_index).Append("\n");
			sb.Append("arg2 : ").Append(_enemyGuildInfo.Count);
			PopupUI.instance.ShowOk(sb.ToString());

			return null;
		}		
	}

	/// <summary>
	/// Base summon time, 15 by default. GetGuildOccSummonTime adds the requested side's
	/// eMBA_ATK_SUMMON_TIME magic book parameter to it.
	/// </summary>
	private static TORRALOR.TorraLorFloat _guildOccSummonTime = new TORRALOR.TorraLorFloat(15.0f);

	/// <summary>The player's own side.</summary>
	public static float GetGuildOccSummonTime()
	{
		return GetGuildOccSummonTime(false);
	}

	public static float GetGuildOccSummonTime(bool a_isEnemy)
	{
		float magicBookAbilityParam = GetGuildOccAbilityParam(E_MB_ABILITY_TYPE.eMBA_ATK_SUMMON_TIME, a_isEnemy);

        // Example: a base of 15 with a matching book whose param is 2.5 gives 17.5. With no book
        // list or no matching book, the parameter is 0 and the result is 15.
        return (_guildOccSummonTime.get() + magicBookAbilityParam);
	}
	public static void SetGuildOccSummonTime(float a_time)
	{
		_guildOccSummonTime.set(a_time);
	}

	private static TORRALOR.TorraLorFloat _guildOccupyTime = new TORRALOR.TorraLorFloat(60f);
	public static float guildOccupyTime
	{
		get { return _guildOccupyTime.get(); }
		set { _guildOccupyTime.set(value); }
	}

	private static System.Collections.Generic.List<MagicBookData> _magicBookData_Our = null;
	public static System.Collections.Generic.List<MagicBookData> magicBookData_Our
	{
		get {	return _magicBookData_Our;	}
		set {	_magicBookData_Our = value;	}
	}

	private static System.Collections.Generic.List<MagicBookData> _magicBookData_enemy = null;
	public static System.Collections.Generic.List<MagicBookData> magicBookData_Enemy
	{
		get { return _magicBookData_enemy; }
		set { _magicBookData_enemy = value; }
	}

	private static System.Collections.Generic.List<StatisticsData> _statisticsDataList = new System.Collections.Generic.List<StatisticsData>();

	public static void AddStatisticsData(StatisticsData a_newdata)
	{
		_statisticsDataList.Add(a_newdata);

	}

	public static int StatisticsDataCount()
	{
		return _statisticsDataList.Count;
	}

	public static StatisticsData GetStatisticsDataByIndex(int a_index)
	{
		if (_statisticsDataList.Count <= a_index)
		{
			return null;
		}

		return _statisticsDataList[a_index];
	}

	/// <summary>
	/// Sorts only in AWRaid, by giveTotalDamage descending; other modes keep insertion order.
	/// Example: damages 300, 900, 500 become 900, 500, 300.
	/// </summary>
	public static void SetStatisticsSort()
	{
		GameMode mode = GetGameMode();

		if (mode != GameMode.AWRaid) return;

		_statisticsDataList.Sort((l, r) => 
		{
			if (l.giveTotalDamage < r.giveTotalDamage)
			{
				return 1;
			}
			else if (l.giveTotalDamage > r.giveTotalDamage)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		});

	}

	private static int _selectedSummonSlotIndex = -1;
	public static int selectedSummonSlotIndex
	{
		get { return _selectedSummonSlotIndex;	}
		set { _selectedSummonSlotIndex = value;	}
	}

	public static uGuildReserveData _guildReserveData = null;

	public static void ResetGuildReserveData()
	{
		_guildReserveData = null;
	}

	// 프로토타입 팝업 표시씬 설정 (타이틀, 게임)
	private static int _prototypeMode = 0;
	public static int prototypeMode
	{
		get { return _prototypeMode; }
		set { _prototypeMode = value; }
	}

	private static TORRALOR.TorraLorLong _enemyOccMaxHP = new TORRALOR.TorraLorLong(0);
	public static long enemyOccMaxHP
	{
		get { return _enemyOccMaxHP.get(); }
		set { _enemyOccMaxHP.set(value); }
	}

	private static TORRALOR.TorraLorLong _enemyOccCurrHP = new TORRALOR.TorraLorLong(0);
	public static long enemyOccCurrHP
	{
		get { return _enemyOccCurrHP.get(); }
		set { _enemyOccCurrHP.set(value); }
	}

	private static int _tagSubIndex = -1;

	public static int tagSubIndex
	{
		get { return _tagSubIndex; }
		set { _tagSubIndex = value; }
	}

	private static TORRALOR.TorraLorInt _tileHP = new TORRALOR.TorraLorInt(0);
	public static int TileHP
	{
		get { return _tileHP.get(); }
		set { _tileHP.set(value); }
	}

	private static string _attackArea = string.Empty;
	public static string attackArea
	{
		get { return _attackArea; }
		set { _attackArea = value; }
	}


	private static GUILD_BF_TEAM _attackTeam = GUILD_BF_TEAM.NONE;
	public static GUILD_BF_TEAM attackTeam
	{
		get { return _attackTeam; }
		set { _attackTeam = value; }
	}

	// 점령전인지
	public static bool isGuildOccupy
	{
		get { return ( (GetGameMode() == GameMode.PvP) && (SharedData.pvpMode == PVP_Mode.Guild_Occupation) ) ? true : false;	}
	}

	public static ulong guildOccupyAttackTileTotalDamage = 0;

	/// <summary>
	/// 길드 레이드 시간인지 확인
	/// </summary>
	public static bool isRaidTime(int a_currentSecond)
	{
		// Without raid open times, no second counts as raid time.
		if ( SharedData.m_raidOpenTime == null )
		{
			return false;
		}
		
		for ( int index = 0 ; index < SharedData.m_raidOpenTime.Count ; ++index )
		{
			RaidOpentime time = SharedData.m_raidOpenTime[index];
			if ( time != null )
			{
				// Open and close times are seconds since midnight, built from hour and minute
				// only. Example: 13:30 to 14:00 gives 48600 and 50400, so 49000 is inside and
				// 50400 is not. A window whose close time is not later than its open time matches
				// no second.
				int openTime	= (time.OpenDateTime.Hour * 3600) + (time.OpenDateTime.Minute * 60);
				int closeTime	= (time.CloseDateTime.Hour * 3600) + (time.CloseDateTime.Minute * 60);

				if ( a_currentSecond >= openTime && a_currentSecond < closeTime)
				{
					return true;
				}
			}
		}
		
		return false;		
	}


	//===================================================================
	//// 실버 스타 리그
	//===================================================================
	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> silverStarPvPInfoStorage { get { return _silverStarPvPInfoStorage; } }
	private static System.Collections.Generic.List<TORRALOR.TorraLorLong> _silverStarPvPInfoStorage = new System.Collections.Generic.List<TORRALOR.TorraLorLong>(3);

	public static System.Collections.Generic.List<int> silverStarPvPStrategyStorage { get { return _silverStarPvPStrategyStorage; } }
	private static System.Collections.Generic.List<int> _silverStarPvPStrategyStorage = new System.Collections.Generic.List<int>(3);
	
	public static DeckInfo _tempPVPDeckInfo = null;
	public static DeckInfo _tempSilverStarDeckInfo = null;

	//===================================================================
	//// 옵션
	//===================================================================
	public struct sLeageInfoData
	{
		public int promote;        
		public int stay;    
	}

	public static bool story_ani_scene_enabled = false;

	public static System.Collections.Generic.List<RaidOpentime> m_raidOpenTime = null;	// 레이드 개방 시간

	/// <summary>
	/// Promote and stay values for each E_SUMMON_TYPE, with three columns per type.
	/// </summary>
	public static sLeageInfoData[,] leagueInfo = new sLeageInfoData[(int)E_SUMMON_TYPE.MAX, 3];

	public static bool bProcessTransform = false;
	public static bool bProcessRestoreTransform = false;

	public static int mainQuestMissionId = 0;
	public static int mainQuestShowChapterId = 0;

	public static System.Collections.Generic.List<int> missionShortcut_ = new System.Collections.Generic.List<int>();

    // 이벤트 리스트
    public static System.Collections.Generic.List<GuildEventData> guild_event_list = new System.Collections.Generic.List<GuildEventData>();

    /// <summary>
    /// 라이프 할인 이벤트 데이터
    /// </summary>
    public class life_sale_event_data : JsonParser<life_sale_event_data>
    {
        public int dungeon_id;
        public int need_life;
        public long start_dt;
        public long end_dt;
        public TimerData startTimer = null;
        public TimerData endTimer = null;
        public life_sale_event_data()
        {
        }

        /// <summary>
        /// True only between start and end, that is, once the start timer has ended and while the
        /// end timer has not. Both timers start null and must be assigned before this is called.
        /// </summary>
        public bool IsVaild()
        {
            if (startTimer.IsTimeEnd() && !endTimer.IsTimeEnd())
                return true;            
            return false;
        }
    }

    /// <summary>
    /// Null until assigned. Its keys are 0, stage theme values, stage indexes rounded down to
    /// hundreds, or exact stage indexes, as tried by GetLifeSaleEventStageData.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, life_sale_event_data> life_sale_event_lists = null;

    /// <summary>
    /// Returns the entry only while IsVaild holds. The dictionary must be non-null here; only
    /// GetLifeSaleEventStageValue and RemoveLifeSaleEventStage check it for null.
    /// </summary>
    public static life_sale_event_data GetLifeSaleEventStageDataByKey(int key_)
    {
        if (life_sale_event_lists.ContainsKey(key_))
        {
            if (life_sale_event_lists[key_].IsVaild())
            {
                return life_sale_event_lists[key_];
            }
        }
        return null;
    }

    public static life_sale_event_data GetLifeSaleEventStageData(int stageIndex_)
    {
        // Tries keys from most general to most specific and stops at the first valid event. The
        // order is 0 for normal world modes, then the stage theme, then the hundreds key, then the
        // exact index.
        life_sale_event_data data = null;
        var gameMode = GetGameMode(stageIndex_);
        bool isCheckChapterId = true;

        // Event and daily stages skip the key-0 event even when their mode appears in the list
        // below.
        if (IsEventStage(stageIndex_) || IsDailyStage(stageIndex_))
            isCheckChapterId = false;

        if (isCheckChapterId == true && (gameMode == GameMode.Stage || gameMode == GameMode.Hell
            || gameMode == GameMode.Frontier || gameMode == GameMode.DespairWorld || gameMode == GameMode.Heaven
            || gameMode == GameMode.Orient || gameMode == GameMode.Borderline || gameMode == GameMode.Chaos))
        {
            data = GetLifeSaleEventStageDataByKey(0);
        }
        
		if (null == data)
		{
			var SaleTheme = CommonUtil.GetStageTheme( stageIndex_ );
			if (SaleTheme != StageTheme.None)
			{
				data = GetLifeSaleEventStageDataByKey((int)SaleTheme);
			}
		}

		// Example: stage 12345 tries key 12300 here. Stages 0 to 99 skip this step because
		// stageIndex_ / 100 is 0.
		if ( data == null && 0 < stageIndex_ / 100 )
        {
            data = GetLifeSaleEventStageDataByKey((stageIndex_ / 100) * 100);
        }

        // The exact stage index is tried last, so a valid general event shadows a stage-specific
        // one.
        if (data == null)
        {
            data = GetLifeSaleEventStageDataByKey(stageIndex_);
        }
        return data;
    }

    /// <summary>
    /// Collects every valid event whose need_life is 0. The dictionary must be non-null.
    /// </summary>
    public static System.Collections.Generic.List<life_sale_event_data> GetLifeFreePassEventStageDatas()
    {
		System.Collections.Generic.List<life_sale_event_data> datas = new System.Collections.Generic.List<life_sale_event_data>();

        var enumer = life_sale_event_lists.GetEnumerator();
        while (enumer.MoveNext())
        {            
            if (enumer.Current.Value != null)
            {
                if (enumer.Current.Value.need_life == 0)
                {
                    if (enumer.Current.Value.IsVaild())
                    {
                        datas.Add(enumer.Current.Value);
                    }
                }
            }
        }

        return datas;
    }

    /// <summary>
    /// Counts with the same filter as GetLifeFreePassEventStageDatas, without building a list.
    /// </summary>
    public static int GetLifeFreePassEventStageDatasCnt()
    {
        int passCnt = 0;

        var enumer = life_sale_event_lists.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (enumer.Current.Value != null)
            {
                if (enumer.Current.Value.need_life == 0)
                {
                    if (enumer.Current.Value.IsVaild())
                    {
                        passCnt++;
                    }
                }
            }
        }
        
        return passCnt;
    }

    /// <summary>
    /// Returns -1 when there is no event data or no valid event for the stage. Otherwise it returns
    /// need_life, which is 0 for a free pass.
    /// </summary>
    public static int GetLifeSaleEventStageValue(int stageIndex_)
    {
        if (life_sale_event_lists == null)
            return -1;
        var data = GetLifeSaleEventStageData(stageIndex_);
        if (data != null)
        {
            return data.need_life;
        }
        return -1;
    }

    /// <summary>
    /// Removes the exact stage key if present, otherwise the theme key. The key-0 and hundreds keys
    /// that the lookup also uses are not removed here.
    /// </summary>
    public static void RemoveLifeSaleEventStage(int stageIndex_)
    {
        if (life_sale_event_lists == null)
            return;

        if (life_sale_event_lists.ContainsKey(stageIndex_))
        {
            life_sale_event_lists.Remove(stageIndex_);
            return;
        }

        var key = (int)CommonUtil.GetStageTheme(stageIndex_);        
        if (life_sale_event_lists.ContainsKey(key))
        {
            life_sale_event_lists.Remove(key);
            return;
        }
    }

    /// <summary>
    /// Maps the stage's mode to a life type and a cost per auto-replay run. Example: a Crack stage
    /// in region CRACK_SECOND gives (CRACKSTONE, 10), other Crack stages give (CRACKSTONE, 3), and
    /// a daily stage, which is in Stage mode, gives (DAILY, 1).
    /// </summary>
    public static System.Collections.Generic.KeyValuePair<AUTO_REPLAY_LIFE_TYPE, int> GetAutoReplayLife(int stageIndex = -1)
    {
        // -1 means the current stageIndex.
        if (stageIndex == -1)
            stageIndex = SharedData.stageIndex;

        AUTO_REPLAY_LIFE_TYPE type = AUTO_REPLAY_LIFE_TYPE.NONE;
        int life = 0;
        var gameMode = GetGameMode(stageIndex);
        if (gameMode == GameMode.Stage || gameMode == GameMode.Hell
            || gameMode == GameMode.Frontier || gameMode == GameMode.DespairWorld || gameMode == GameMode.Heaven)
        {
            if (IsDailyStage(stageIndex))
            {
                type = AUTO_REPLAY_LIFE_TYPE.DAILY;
                life = 1;
            }
            else
            {
                type = AUTO_REPLAY_LIFE_TYPE.KEY;
                life = 1;
            }
        }
        else if (gameMode == GameMode.Orient || gameMode == GameMode.EventDungeon || gameMode == GameMode.Borderline || gameMode == GameMode.Chaos)
        {
            type = AUTO_REPLAY_LIFE_TYPE.KEY;
            life = 2;
        }
        else if (gameMode == GameMode.Crack)
        {
            type = AUTO_REPLAY_LIFE_TYPE.CRACKSTONE;
            if (CommonUtil.GetRegion(stageIndex) == StageRegion.CRACK_SECOND)
            {
                life = 10;
            }
            else
            {
                life = 3;
            }
        }
        else if (gameMode == GameMode.BossRaid)
        {
            type = AUTO_REPLAY_LIFE_TYPE.BOSSRAID;
            life = 1;
        }
        else if (gameMode == GameMode.AWRaid)
        {
            type = AUTO_REPLAY_LIFE_TYPE.AWRAID;
            life = 1;
        }
        else if (gameMode == GameMode.UnderTemple)
        {
            type = AUTO_REPLAY_LIFE_TYPE.UNDERTEMPLE;
            life = 1;
        }
        else if (gameMode == GameMode.EventDescent)
        {
            type = AUTO_REPLAY_LIFE_TYPE.KEY;
            life = 1;
        }

        // Only modes not listed above leave the type at NONE. For them, an active sale event's
        // need_life replaces the life of 0; without one, (NONE, 0) is returned.
        if (type == AUTO_REPLAY_LIFE_TYPE.NONE)
        {
            int event_life = GetLifeSaleEventStageValue(stageIndex);
            if (event_life != -1)
            {
                life = event_life;
            }
        }

        return new System.Collections.Generic.KeyValuePair<AUTO_REPLAY_LIFE_TYPE, int>(type, life);
    }

    private static int _advBoostCnt = 0;
    public static int AdvBoostCnt
    {
        get { return _advBoostCnt; }
        set
        {
            // Each assignment records the old count first, so CheckActiveAdvBoostBefore can judge
            // the state before the latest change.
            BeforeAdvBoostCnt = _advBoostCnt;
            _advBoostCnt = value;
        }
    }

    private static int _beforeAdvBoostCnt = 0;
    public static int BeforeAdvBoostCnt
    {
        get { return _beforeAdvBoostCnt; }
        set { _beforeAdvBoostCnt = value; }
    }

    private static int _advBoostMaxCnt = 0;
    public static int AdvBoostMaxCnt
    {
        get { return _advBoostMaxCnt; }
        set { _advBoostMaxCnt = value; }
    }

    /// <summary>
    /// 크랙블레스 레벨별 획득 보상
    /// </summary>
    public static int[] crackReward = new int[2];
    /// <summary>
    /// Moves a level from ADD to PASS. Other states, and indexes beyond the array, are left alone.
    /// </summary>
    public static void AddCrackReward(int curLevelIdx)
    {
        if (crackReward.Length > curLevelIdx && crackReward[curLevelIdx] == (int)CRACK_REWARD_STATUS.ADD)
            crackReward[curLevelIdx] = (int)CRACK_REWARD_STATUS.PASS;
    }
    public static int GetCrackRewardCount(int curLevelIdx)
    {
        int retCnt = 0;
        for (int i = 0; i <= curLevelIdx; i++)
        {
            if (crackReward.Length > i)
            {
                // Levels below the current one count when their status is numerically above NONE;
                // the current level counts only at PASS. Example: with curLevelIdx 1, level 0
                // above NONE and level 1 at ADD, the result is 1; after AddCrackReward(1) it is 2.
                if ((curLevelIdx == i && crackReward[i] == (int)CRACK_REWARD_STATUS.PASS) ||
                    (curLevelIdx > i && crackReward[i] > (int)CRACK_REWARD_STATUS.NONE))
                {
                    retCnt++;
                }
            }
        }
        return retCnt;
    }

    public static int open_event_likability_panel = -1;
    public static bool isNewAwake = false; //신규 각성 개방 여부
    public static int immortal_limit_break_max_level = 50;

    /// <summary>
    /// 어떤 탭을 보여줄지 알려준다.
    /// </summary>
    public static GuildShopMain.TAB _moveGuildShopTab = GuildShopMain.TAB.NONE;

    /// <summary>
    /// PVP 밴 투표에 참여했는지 여부
    /// </summary>
    public static bool pvp_bancharacter_is_vote = false;
    public static bool crackstone_event_enabled = false;
    public static bool character_equipment_event_enabled = false;
    public static bool pet_event_enabled = false;
    public static System.Collections.Generic.List<ExclusiveEquipGroupItem> summonExclusiveCache = new System.Collections.Generic.List<ExclusiveEquipGroupItem>();

    private static TORRALOR.TorraLorInt UniquePetGoldPercent_ = new TORRALOR.TorraLorInt(0);
    /// <summary>
    /// 전설의 수집가 추가 골드 퍼센트 (수령하기에서만 사용)
    /// </summary>
    public static int UniquePetGoldPercent
    {
        get { return UniquePetGoldPercent_.get(); }
        set { UniquePetGoldPercent_.set(value); }
    }

    /// <summary>
    /// 천도제 이벤트 시작 시점 하드코딩 된 스테이지 저장하는 변수
    /// </summary>
    public static int EventDescentType = 1;
    /// <summary>
    /// Stores a mission category and id for reading through the read-only properties below.
    /// ResetSaveMissionData sets both back to 0.
    /// </summary>
    public static void SaveMissionData(int type, int id)
    {
        saveMissionCategory_ = type;
        saveMissionId_ = id;
    }

    private static int saveMissionCategory_ = 0;
    public static int saveMissionCategory
    {
        get
        {
            return saveMissionCategory_;
        }
    }

    private static int saveMissionId_ = 0;
    public static int saveMissionId
    {
        get
        {
            return saveMissionId_;
        }
    }

    public static void ResetSaveMissionData()
    {
        saveMissionCategory_ = 0;
        saveMissionId_ = 0;
    }

    /// <summary>
    /// Active while boosts remain and the current mode is one that CheckApplyAdbBoostArea accepts.
    /// Example: max 5 and count 4 gives true. After AdvBoostCnt becomes 5 this gives false, while
    /// CheckActiveAdvBoostBefore, using the previous 4, still gives true.
    /// </summary>
    public static bool CheckActiveAdvBoost()
    {
        return (AdvBoostMaxCnt - AdvBoostCnt > 0) && CheckApplyAdbBoostArea();
    }

	public static bool CheckActiveAdvBoostBefore()
	{
		return (AdvBoostMaxCnt - BeforeAdvBoostCnt > 0) && CheckApplyAdbBoostArea();
	}

	public static bool isRemaindAdvBoost()
	{
		return (AdvBoostMaxCnt - AdvBoostCnt > 0 ) ? true : false;
	}	

    //===================================================================
    //// 길드점령전 플레이 시 팝업 확인을 위함
    //===================================================================

    public static bool _isGamemodeGuildBattleBehavior = false;

    private static int _capture_min_member = 20;
	public static int Capture_min_member
	{
		set { _capture_min_member = value; }
	}
	private static int _capture_friendly_min_member = 1;
	public static int Capture_friendly_min_member
	{
		set { _capture_friendly_min_member = value; }
	}

	/// <summary>
	/// Friendly mode uses the value set through Capture_friendly_min_member (1 by default), and
	/// ranking mode uses the one set through Capture_min_member (20 by default). Any other mode
	/// gets a fixed 20, whatever was set.
	/// </summary>
	public static int GetCaptureMinMember(BATTLEFIELD_MODE a_mode)
	{
		if (a_mode == BATTLEFIELD_MODE.MODE_FRIENDLY)
		{
			return _capture_friendly_min_member;
		}
		else if (a_mode == BATTLEFIELD_MODE.MODE_RANKING)
		{
			return _capture_min_member;
		}

		return 20;
	}

	private static bool isShowSelectedTilePopup_ = false;
	public static bool isShowSelectedTilePopup
	{
		get { return isShowSelectedTilePopup_; }
		set { isShowSelectedTilePopup_ = value; }
	}

    public static bool isInGameKakaoLogined = false;
    public static bool isInGameAppleLogined = false;

    /// <summary>
    /// 마법서 어빌리티 파라미터 반환
    /// </summary>
    public static float GetGuildOccAbilityParam(E_MB_ABILITY_TYPE a_type, bool a_isEnemy)
    {
        // Returns the param of the first book with this abilityType in the chosen side's list, or
        // 0 when that list is null or nothing matches.
        float resultValue = 0;
        MagicBookData data = null;

        if (a_isEnemy)
        {
            if (null != _magicBookData_enemy)
                data = _magicBookData_enemy.Find(x => x.abilityType == (short)a_type);
        }
        else if (null != _magicBookData_Our)
        {
            data = _magicBookData_Our.Find(x => x.abilityType == (short)a_type);
        }

        if (null != data)
        {
            resultValue = data.param;
        }
        return resultValue;
    }

    /// <summary>
    /// AI에 마법서 수치 반영
    /// </summary>
    public static void ApplyMagicBookStatus(ref sStatusData a_status, bool a_isEnemy)
    {
        // Own-side stats always get the books. Enemy stats get them only while attackTeam is set
        // to something other than NONE.
        if (a_isEnemy == false)
        {
            ApplyMagicBookStatus(ref a_status, a_isEnemy, ref _magicBookData_Our);
        }
        else if (a_isEnemy == true && attackTeam != GUILD_BF_TEAM.NONE)
        {
            // 공격 팀이 있을 때만 수치 적용
            ApplyMagicBookStatus(ref a_status, a_isEnemy, ref _magicBookData_enemy);
        }
    }

    /// <summary>
    /// The storage is passed by ref but never reassigned. Each book, in list order, may raise atk
    /// and def by its param as a fraction, with rounding. eMBA_ATK_ATKDEF applies only to the own
    /// side and eMBA_DEF_ATTDEF only to the enemy; other types are skipped.
    /// </summary>
    private static void ApplyMagicBookStatus(ref sStatusData a_status, bool a_isEnemy, ref System.Collections.Generic.List<MagicBookData> a_storage)
    {
        if (null == a_storage)
            return;

        for (int i = 0; i < a_storage.Count; ++i)
        {
            MagicBookData data = a_storage[i];
            if (null != data)
            {
                switch ((E_MB_ABILITY_TYPE)data.abilityType)
                {
                    case E_MB_ABILITY_TYPE.eMBA_ATK_ATKDEF:
                        if (false == a_isEnemy)
                        {
                            // Example: atk 1000 and def 400 with param 0.1 become 1100 and 440. A
                            // second matching book of 0.1 then works on the raised values, giving
                            // 1210 and 484.
                            float atkValue = (float)a_status.atk * data.param;
                            float defValue = (float)a_status.def * data.param;
                            a_status.atk = CommonUtil.RoundToInt((float)a_status.atk + atkValue);
                            a_status.def = CommonUtil.RoundToInt((float)a_status.def + defValue);
                        }
                        break;
                    case E_MB_ABILITY_TYPE.eMBA_DEF_ATTDEF:
                        if (true == a_isEnemy)
                        {
                            float atkValue = (float)a_status.atk * data.param;
                            float defValue = (float)a_status.def * data.param;
                            a_status.atk = CommonUtil.RoundToInt((float)a_status.atk + atkValue);
                            a_status.def = CommonUtil.RoundToInt((float)a_status.def + defValue);
                        }
                        break;
                }
            }
        }
    }

	//===================================================================
	//// 인게임 캐릭터 데이터
	//===================================================================

	public static void AddCharacter(CharacterData data)
	{
		// The list keeps the result of Clone cast to CharacterData rather than the passed
		// reference. AddEnemy and AddPet do the same, and null input is ignored.
		if (data != null)
		{
			character_list_.Add(data.Clone() as CharacterData);
		}
	}

	public static void AddEnemy(CharacterData data)
	{
		if (data != null)
		{
			enemy_list_.Add(data.Clone() as CharacterData);
		}
	}

	public static void AddPet(PetData data)
	{
		if (data != null)
		{
			pet_list_.Add(data.Clone() as PetData);
		}
	}

	/// <summary>
	/// Returns the first entry with this csn, or null. AddExp updates these entries in place, so
	/// the result reflects experience gained during the battle.
	/// </summary>
	public static CharacterData GetInGameCharacter(long csn)
	{
		CharacterData data = character_list_.Find(x => x.csn == csn);
		return data;
	}

	public static CharacterData GetInGameEnemy(long csn)
	{
		CharacterData data = enemy_list_.Find(x => x.csn == csn);
		return data;
	}

	public static PetData GetInGamePet(long csn)
	{
		return pet_list_.Find(x => x.csn == csn);
	}

	public static long GetPlayerHP()
	{
		return playerHp;
	}

	public static void UpdatePlayerHP(long hp)
	{
		playerHp = hp;
	}

	/// <summary>
	/// A csn that was never stored reads 0.
	/// </summary>
	public static long GetShadowHP(long csn)
	{
		if (shadowHpList.ContainsKey(csn))
		{
			return shadowHpList[csn].get();
		}
		return 0;
	}

	/// <summary>
	/// Updates the existing wrapper, or adds a new one for an unseen csn.
	/// </summary>
	public static void UpdateShadowHP(long csn, long hp)
	{
		if (shadowHpList.ContainsKey(csn))
		{
			shadowHpList[csn].set(hp);
		}
		else
		{
			shadowHpList.Add(csn, new TORRALOR.TorraLorLong(hp));
		}
	}

	public static long GetPartyHP(int index)
	{
		if (index == 0)
		{
			return partyHp1_.get();
		}
		if (index == 1)
		{
			return partyHp2_.get();
		}
		return 0;
	}

	public static long GetEnableTransformHP()
	{
		return enableTransformHP_.get();
	}

	public static void UpdatePartyHP(int index, long hp)
	{
		if (index == 0)
		{
			partyHp1_.set(hp);
		}
		else if (index == 1)
		{
			partyHp2_.set(hp);
		}
	}

	public static void UpdateEnableTransformHP(long hp)
	{
		enableTransformHP_.set(hp);
	}

	public static long GetTrsnformHp()
	{
		return transformHp;
	}

	public static void UpdateTrsnformHp(long hp)
	{
		transformHp = hp;
	}

	// 전투 정보 초기화
	public static void Reset()
	{
		// The order below matters because itemInfo is read before it is cleared.
		playerHp = 0;
		transformHp = 0;
		// prevItemInfo keeps the one-shot item bits of the finished battle before itemInfo is
		// touched.
		prevItemInfo = itemInfo;

		// A static replay keeps those bits by writing them back and consumes the flag. Otherwise
		// itemInfo goes to 0, which through its setter also clears autoReplaySetting.
		if (staticReplay)
		{
			itemInfo = prevItemInfo;
			staticReplay = false;
		}
		else
		{
			itemInfo = 0;
			// The picked friend is kept only in GrandArena.
			if (pvpMode != PVP_Mode.GrandArena)
			{
				FriendManager.pickupFriendUSN = -1;
			}
			event_coin = 0;
			event_exp = 0;
		}

		stageExp = 0;

		// Reset does not touch myCsn, stageIndex, the PvP and pet info storages, the strategy
		// storage, the Silver Star storages or the PvE slot list, so those choices carry into the
		// next battle.
		for (int i = 0; i < slot.Length; ++i)
		{
			slot[i].set(0);
		}
		myPetCsn = 0;

		// Clears my slot and pet slot lists, both enemy slot lists, both statistics lists and the
		// AI log.
		AllClearMyPvPSlot();
		AllClearEnemyPvPSlot();
		ClearMyStatisticsList();
		ClearEnemyStatisticsList();
		m_pvpAILogData.Clear();

		MyLoadingPoint = 0;
		MyLoadingStartPoint = 0;
		EnemyLoadingPoint = 0;
		EnemyLoadingStartPoint = 0;
		PvPRound = 0;

		partyHp1_.set(0);
		partyHp2_.set(0);
		enableTransformHP_.set(0);

		character_list_.Clear();
		enemy_list_.Clear();
		pet_list_.Clear();

		restarting = false;
		buffTriggerList.Clear();

		// These two lists start null and are created on first use, hence the null checks.
		if (null != enabledShadowCsnList)
		{
			enabledShadowCsnList.Clear();
		}
		if (null != enabledTransformCsnList)
		{
			enabledTransformCsnList.Clear();
		}
		if (null != shadowHpList)
		{
			shadowHpList.Clear();
		}

		ResetGuildReserveData();
		initCurrAttackTileIndex();
		magicBookData_Our = null;
		magicBookData_Enemy = null;
		_statisticsDataList.Clear();
		selectedSummonSlotIndex = -1;

		if (null != _enemyGuildInfo)
		{
			_enemyGuildInfo.Clear();
		}

		battleStart = false;
		reserveGameOver = false;

		if (null != _aiMemberList)
		{
			_aiMemberList.Clear();
		}

		guildoccupyLoading = false;
		reserveLeaveServer = false;
	}

    /// <summary>
    /// Example: myCsn 7 and slot[1] 9 become myCsn 9 and slot[1] 7. The index must be 0 or 1.
    /// </summary>
    public static void swapMyCsn(int index)
	{
		long temp = slot[index].get();
		slot[index].set(myCsn);
		myCsn = temp;
	}

	public static void AddExp(int exp)
	{
		// The bonus percent starts at event_exp and adds eventDungeonExpValue in event stages that
		// have the exp flag. The mina buff raises it to at least 100 outside daily stages.
		int mina_time_rate = event_exp;
		if (IsEventStage(-1) && bEventDungeonExp)
		{
			mina_time_rate += eventDungeonExpValue;
		}

		if (minaBuff && !IsDailyStage(-1))
		{
			mina_time_rate = mina_time_rate > 100 ? mina_time_rate : 100;
		}

        // Integer math truncates. Example: exp 150 at rate 15 adds 150 + 2250 / 100 = 172 to
        // stageExp; with the buff, the rate is 100 and it adds 300.
        stageExp += exp + exp * mina_time_rate / 100;

		int iLv = 0;
		foreach (CharacterData data in character_list_)
		{
			iLv = data.level;
			
			// Characters below maxLevel get the raw exp without the bonus. Level-up is checked
			// using the level read before the add, and then handed to LevelManager.
			if ( iLv < data.maxLevel )
			{
				data.exp += exp;
				
				if (CharacterDataManager.IsLevelUp(iLv, data.exp) == true)
				{
					LevelManager.LevelUpPlayer(data.csn, data.character, data.level);
				}
			}
		}
	}

    public static GameMode GetGameMode(int stage_index = -1)
    {
        // -1 selects the current stage index.
        if (stage_index == -1)
        {
			stage_index = stageIndex_.get();			
        }

		// Order matters, because exact values and narrow ranges are tested before the wide ranges
		// that contain them. Example: 515 gives GUILD_RAID, not PvP, and 90137 gives GoldCrack,
		// not Stage.
		if ( 511 <= stage_index && stage_index < 520 )
		{
			return GameMode.GUILD_RAID;
		}
		else if ( stage_index == 90137 )
		{
			return GameMode.GoldCrack;
		}
        else if (stage_index == 90146)
        {
            return GameMode.LiPin;
        }
		else if ( 90130 <= stage_index && stage_index <= 90136 )
		{
			// 90130 to 90136 are Defence and 90141 to 90145 are EventDungeon. Other values in the
			// 90000s, such as 90138, fall into Stage below.
			return GameMode.Defence;
		}
		else if ( 90141 <= stage_index && stage_index <= 90145 )
		{
			return GameMode.EventDungeon;
		}
		else if ( stage_index == 0 || ( 80000 <= stage_index && stage_index < 100000) || (10000 <= stage_index && stage_index < 60000))
		{			
			// 0, 10000 to 59999, and 80000 to 99999 are Stage.
			return GameMode.Stage;
		}
		else if ( 300000 <= stage_index && stage_index < 400000 )
		{
			return GameMode.Tower;
		}
		else if ( 510100 <= stage_index && stage_index <= 599999 )
		{
			// 510100 and above is tested first, so 510150 gives AWRaid and 510050 gives BossRaid.
			return GameMode.AWRaid;
		}
		else if ( 510000 <= stage_index && stage_index <= 599999 )
		{
			return GameMode.BossRaid;
		}
		else if (610011 <= stage_index && stage_index <= 610033)
		{
			return GameMode.EventDescent;
		}
        else if (1500000 <= stage_index)
        {
            // From here down each test is only a lower bound, so order decides the result.
            // Example: 1450000 is Chaos, 650000 is UnderTemple and 400000 is Crack.
            return GameMode.CHANCELAND;
        }
		else if (1400000 <= stage_index)
		{
			return GameMode.Chaos;
		}
		else if (1300000 <= stage_index)
		{
			return GameMode.Ordeal;
		}
		else if ( 1200000 <= stage_index )
		{
			return GameMode.Borderline;
		}
		else if ( 1100000 <= stage_index )
		{
			return GameMode.Orient;
		}
		else if ( 1000000 <= stage_index )
		{
			return GameMode.Heaven;
		}
		else if ( 900000 <= stage_index )
		{
			return GameMode.DespairWorld;
		}
		else if ( 700000 <= stage_index )
		{
			return GameMode.Frontier;
		}
        else if ( 600000 <= stage_index )
        {
            return GameMode.UnderTemple;
        }
        else if (200000 <= stage_index)
		{
			return GameMode.Crack;
		}
		else if ( 60000 <= stage_index )
		{
			// Both 60000 to 79999 and 100000 to 199999 end here as Hell.
			return GameMode.Hell;
		}
		else if ( 1000 <= stage_index )
		{
			// 1000 to 9999 is Preview. 100 to 999, apart from 511 to 519, is PvP.
			return GameMode.Preview;
		}
		else if ( 100 <= stage_index )
		{
			return GameMode.PvP;
		}

		// 1 to 99, and negative values other than -1, give None.
		return GameMode.None;
    }

    public static int stageIndex
    {
        get { return stageIndex_.get(); }
        set 
		{
            // In builds where PATCH_TARGET_DIST is false, each assignment is traced with its mode
            // before being stored.
            if (!PatchSystem.PatchInfo.PATCH_TARGET_DIST)
            {
                StageIndexTrace(value);
            }
            stageIndex_.set(value);
		}
    }

    public static System.Collections.Generic.List<string> stageIndexTrace = null;
    /// <summary>
    /// Keeps a rolling log. The oldest entry is dropped once more than 100 exist, so the list holds
    /// at most 101 lines.
    /// </summary>
    static void StageIndexTrace(int index)
    {
        if (stageIndexTrace == null)
        {
            stageIndexTrace = new System.Collections.Generic.List<string>();
        }

        if (stageIndexTrace.Count > 100)
        {
            stageIndexTrace.RemoveAt(0);
        }
        stageIndexTrace.Add("Set Stage Number : " + index.ToString() + ", \t Set Stage Game Mode : " + SharedData.GetGameMode(index) + "\t\n");
    }

    /// <summary>
    /// Writes the trace to the warning log and sends the lobby back to Main. It needs
    /// LobbySceneBase.instance.
    /// </summary>
    public static void StageIndexInvalid()
    {
        Debug.LogWarning("Now Stage Index : -1");
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; SharedData.stageIndexTrace != null && i < SharedData.stageIndexTrace.Count; i++)
        {
            sb.Append(SharedData.stageIndexTrace[i]);
        }
        Debug.LogWarning(sb.ToString());

        LobbySceneBase.instance.SwitchScene(LobbyScene.Main);
    }

	public static int curDungeonStageIndex
	{
		get { return curDungeonStageIndex_.get(); }
		set 
		{
			// Frontier, DespairWorld, Heaven, Orient and Chaos stages are stored as given, and any
			// Borderline stage stores the Borderline base index. Other values leave the previous
			// index in place.
			GameMode modeID = SharedData.GetGameMode(value);
			if ((modeID == GameMode.Frontier) || (modeID == GameMode.DespairWorld) || (modeID == GameMode.Heaven) || (modeID == GameMode.Orient) || (modeID == GameMode.Chaos))
			{
				curDungeonStageIndex_.set(value);
			}
			else if (modeID == GameMode.Borderline)
			{
				curDungeonStageIndex_.set(Monster.CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX);
			}			
		}
	}

	public static int stageBaseIndex
	{
		// Returns the same value as stageIndex.
		get { return stageIndex_.get(); }		
	}

	public static int eventDungeonGoldRate
	{
		get { return eventDungeonGoldRate_.get(); }
		set 
		{
			eventDungeonGoldRate_.set(value);
		}
	}

	public static int eventDungeonExpValue
	{
		get { return eventDungeonExpValue_.get(); }
		set 
		{
			eventDungeonExpValue_.set(value);
		}
	}

	public static string gameKey
	{
		get { return _gameKey; }
		set { _gameKey = value; }
	}

	public static bool CheckApplyAdbBoostArea()
	{
		bool retValue = false;

		GameMode gameModeId = GetGameMode();
		if ((gameModeId == GameMode.Frontier) 
			|| (gameModeId == GameMode.DespairWorld) 
			|| (gameModeId == GameMode.Heaven) 
			|| (gameModeId == GameMode.Orient)
			|| (gameModeId == GameMode.Borderline)
			|| (gameModeId == GameMode.Chaos) )
		{
			retValue = true;
		}

		return retValue;
	}
	
	public static bool IsWorldDungeonStage(GameMode mode = GameMode.None)
	{
		// With no mode given, the current stage's mode is used.
		if (mode == GameMode.None)
		{
			mode = GetGameMode(SharedData.stageIndex_.get());
		}
			
		// The last term checks the current stage's chance land kind regardless of the mode passed
		// in, so it can make the result true for any mode argument.
		if (mode == GameMode.Stage
			|| mode == GameMode.Hell
			|| mode == GameMode.Frontier
			|| mode == GameMode.DespairWorld
			|| mode == GameMode.Heaven
            || mode == GameMode.Crack
			|| mode == GameMode.Orient
			|| mode == GameMode.EventDungeon
			|| mode == GameMode.GoldCrack
			|| mode == GameMode.Borderline
			|| mode == GameMode.Chaos
			|| mode == GameMode.GUILD_RAID
			|| IsChanceLand_NotUnderTemple())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 프리미엄 서비스 혜택이 보이는 스테이지 인지 여부
	/// </summary>
	public static bool IsFreePassStage()
	{
		GameMode mode = GetGameMode(SharedData.stageIndex_.get());
			
        if (mode == GameMode.Frontier
            || mode == GameMode.DespairWorld
            || mode == GameMode.Heaven
            || mode == GameMode.Orient
            || mode == GameMode.Borderline
            || mode == GameMode.Chaos)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	// EXP 사용 여부
	public static bool IsExp()
	{
		// In event stages only bEventDungeonExp decides. Elsewhere, the listed modes or a positive
		// exp_per_mon enable experience.
		if (IsEventStage())
		{
			return bEventDungeonExp;
		}

		GameMode mode = GetGameMode();
		if (mode == GameMode.Stage
			|| mode == GameMode.Frontier
			|| mode == GameMode.DespairWorld
			|| mode == GameMode.Heaven
			|| mode == GameMode.Orient
			|| mode == GameMode.Borderline
			|| mode == GameMode.Chaos
			|| exp_per_mon > 0)
		{
			return true;
		}
		return false;
	}
	
	/// PVP 모드
	public static bool IsPvPMode()
	{
		return GameMode.PvP == GetGameMode();
	}

	/// PVE 모드
	public static bool IsPvEMode()
	{
        GameMode mode = GetGameMode();
        bool isUnderTempleChanceLand = false;

        // Because of short-circuiting, WorldRegionDataManager is consulted only for CHANCELAND
        // stages. A chance land of the UnderTemple kind counts as PvE.
        if ((mode == GameMode.CHANCELAND) && (WorldRegionDataManager.instance.GetChanceLandBattleKind(stageIndex) == CHANCELAND_KIND_OF_BATTLE.UNDERTEMPLE))
        {
            isUnderTempleChanceLand = true;
        }

		return isUnderTempleChanceLand 
            || (GameMode.UnderTemple == mode)
			|| (GameMode.BossRaid == mode) 
			|| (GameMode.AWRaid == mode)
			|| (GameMode.EventDescent == mode)
			|| (GameMode.LiPin == mode);
	}

	/// <summary>파트너 우호도 오픈 대상 스테이지인지</summary>
	public static bool IsPartyPlayMode()
	{
		// True for PvP, for any PvE mode above, or for Chaos.
		return IsPvPMode() || IsPvEMode() || GetGameMode() == GameMode.Chaos;
	}

	/// 던전 모드
	public static bool IsDungeonMode()
	{
		GameMode mode = GetGameMode();
		return (GameMode.Frontier == mode) 
			|| (GameMode.Heaven == mode) 
			|| (GameMode.DespairWorld == mode) 
            || (GameMode.Crack == mode) 
			|| (GameMode.EventDungeon == mode)
			|| (GameMode.Orient == mode)
			|| (GameMode.Borderline == mode)
			|| (GameMode.Chaos == mode)
			|| IsChanceLand_NotUnderTemple();
	}

    /// <summary>
    /// 승전 훈련소는 제외
    /// </summary>
    /// <returns></returns>
    public static bool IsChanceLand_NotUnderTemple()
    {
        GameMode mode = GetGameMode();
        bool isADAChanceLand = false;

        // The same kind test as in IsPvEMode, inverted, so each CHANCELAND stage falls into
        // exactly one of the two.
        if ((mode == GameMode.CHANCELAND) && (WorldRegionDataManager.instance.GetChanceLandBattleKind(stageIndex) != CHANCELAND_KIND_OF_BATTLE.UNDERTEMPLE))
        {
            isADAChanceLand = true;
        }

        return isADAChanceLand;
    }

    public static bool IsAutoEnchantStage()
	{
		GameMode mode = GetGameMode();
		return (GameMode.Frontier == mode) 
			|| (GameMode.Heaven == mode) 
			|| (GameMode.DespairWorld == mode) 
			|| (GameMode.Orient == mode)
			|| (GameMode.Borderline == mode)
			|| (GameMode.Chaos == mode)
			|| IsDailyStage();
	}

	public static bool IsTutorial()
	{
		// Stage 0 is the tutorial, and GetGameMode also maps it to Stage.
		return (0 == stageIndex);
	}

	public static bool IsEventStage(int stageIndex_ = -1)
	{
		// Event stages are 90000 to 99999 except 90141 to 90146. Example: 90137, which is
		// GoldCrack, is an event stage, while 90143 is not.
		if (stageIndex_ == -1)
		{
			stageIndex_ = stageIndex;
		}
		// 이벤트 던전의 경우 구간이 정해진 PVE 으로 처리함.
		return ( (90000 <= stageIndex_) && (stageIndex_ < 100000) && (false == ((90141 <= stageIndex_) && (stageIndex_ <= 90146))));
	}

	public static int GetEventGoldRate()
	{
		if (IsEventStage(-1))
		{
			// Outside event stages, or when no rate has been set, the rate is 30. GetEventExpValue
			// follows the same rule.
			if (eventDungeonGoldRate == 0)
			{
				return 30;
			}
			else
			{
				return eventDungeonGoldRate;
			}			
		}

		return 30;
	}

	public static int GetEventExpValue()
	{
		if(IsEventStage(-1))
		{
			if(eventDungeonExpValue == 0)
			{
				return 30;
			}
			else
			{
				return eventDungeonExpValue;
			}
		}

		return 30;
	}

	public static void SetEventDungeonMode(GameMode froceModeSet = GameMode.None)
	{
		// A given mode overrides; otherwise the current stage's mode is remembered for
		// IsEventDefence.
		if (froceModeSet != GameMode.None)
		{
			eEventDungeonMode = froceModeSet;
			return;
		}

		eEventDungeonMode = SharedData.GetGameMode();			
	}

    // 카오스 가디언
    public static bool IsChaosGuard(int stageindex_ = -1)
    {
        int stage_index = stageIndex_.get();
        if (stageindex_ != -1)
            stage_index = stageindex_;

        // Each Chaos variant is a fixed list of stage indexes, and the stage must also map to
        // Chaos.
        return SharedData.GetGameMode(stage_index) == GameMode.Chaos && (stage_index == 1410201 || 1410302 == stage_index);
    }

    // 카오스 어드밴스
    public static bool IsChaosAdvance(int stageindex_ = -1)
    {
        int stage_index = stageIndex_.get();
        if (stageindex_ != -1)
            stage_index = stageindex_;

        return SharedData.GetGameMode(stage_index) == GameMode.Chaos && (stage_index == 1410102 || stage_index == 1410202 || 1410301 == stage_index);
    }

    // 카오스 프로텍트
    public static bool IsChaosProtect(int stageindex_ = -1)
    {
        int stage_index = stageIndex_.get();
        if (stageindex_ != -1)
            stage_index = stageindex_;

        return SharedData.GetGameMode(stage_index) == GameMode.Chaos && (stage_index == 1410101 || stage_index == 1410103 || stage_index == 1410203 || 1410303 == stage_index);
    }

    public static bool IsEventDefence()
	{
		// Relies on eEventDungeonMode having been set by SetEventDungeonMode. The current stage is
		// used only for the event range check.
		if (IsEventStage(-1))
		{
			if (eEventDungeonMode == GameMode.Defence)
			{
				return true;	
			}
		}

		return false;
	}

	public static bool IsDailyStage(int stageIndex_ = -1)
	{
		if(stageIndex_ == -1)
		{
			stageIndex_ = SharedData.stageIndex;
		}

		// Daily stages, 80000 to 89999, also map to Stage in GetGameMode.
		return (80000 <= stageIndex_) && (stageIndex_ < 90000);
	}

	public static bool IsTwoyearEventStage()
	{
		// 90121 to 90145 inclusive.
		return (90121 <= stageIndex) && (stageIndex <= 90145);
	}

	public static bool IsHangulEventStage()
	{
		return (90129 == SharedData.stageIndex);
	}

	public static bool IsCostumePreview()
	{
		return (1000 == SharedData.stageIndex);
	}

	public static bool IsHalloweenDefence()
	{
		return (90133 == SharedData.stageIndex);
	}

	public static int GetStageDifficulty(int stage_index = -1)
	{
		if (stage_index == -1) stage_index = stageIndex;
		// Difficulty is the hundreds digit. Example: 1210345 % 1000 is 345, giving 3, while 12045
		// gives 0.
		return (stage_index % 1000) / 100;
	}

	public static void SetItemInfo(ONESHOT_ITEM_TYPE itemType, bool bSet)
	{
		if (bSet == true)
		{
			// The type is masked to 0 to 31 so the shift stays inside an int. Example: type 3 sets
			// bit value 8, and clearing it ANDs with ~8. Both paths go through the itemInfo
			// setter, so clearing the last bit also clears autoReplaySetting.
			itemInfo |= (1 << ((int)itemType & 0x1f));
		}
		else
		{
			itemInfo &= ~(1 << ((int)itemType & 0x1f));
		}
	}

	public static bool CheckItemInfo(ONESHOT_ITEM_TYPE itemType)
	{
		// C# uses only the low five bits of an int shift count, so this tests the same bit that
		// SetItemInfo writes.
		return ((itemInfo & (1 << (int)itemType)) != 0);
	}

	public static int GetOneshotItemPrice()
	{
		int total = 0;
		// Sums CommonConst.OneshotItemPrices for every set bit from SUPER_DROP up to MAX.
		// AUTO_REPLAY_PVP_USE_CASH is the exception and adds 0.
		for (int i = (int)ONESHOT_ITEM_TYPE.SUPER_DROP; i < (int)ONESHOT_ITEM_TYPE.MAX; ++i)
		{
			if (CheckItemInfo((ONESHOT_ITEM_TYPE)i) == true)
			{
				// PVP 오토리플레이 소모방식 변경
				total += ( (i == (int)ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH) 
						? 0 : CommonConst.OneshotItemPrices[i]);
			}
		}
		return total;
	}

	public static bool CheckKakaoUserUpdateTimeStamp()
	{
		float now = UnityEngine.Time.realtimeSinceStartup;
		// The stamp starts at 0, so this returns false until 600 seconds of real time have passed
		// since startup. After that it returns true at most once per 600 seconds, moving the stamp
		// on each true. CheckFriendListUpdateTimeStamp works the same way.
		if (now - _kakaoUserUpdateTimeStamp >= 600f)
		{
			_kakaoUserUpdateTimeStamp = now;
			return true;
		}
		return false;
	}
	
	public static bool CheckFriendListUpdateTimeStamp()
	{
		float now = UnityEngine.Time.realtimeSinceStartup;
		if (now - _FriendListUpdateTimeStamp >= 600f)
		{
			_FriendListUpdateTimeStamp = now;
			return true;
		}
		return false;
	}

	public static bool CheckLimitedCostumeListUpdateTimeStamp()
	{
		float now = UnityEngine.Time.realtimeSinceStartup;
		// The == 0 test lets the first call pass at once; later calls pass once per 1800 seconds.
		if ( (now - _LimitedCostumeUpdateTimeStamp >= 1800f) || (_LimitedCostumeUpdateTimeStamp == 0) )
		{
			_LimitedCostumeUpdateTimeStamp = now;
			return true;
		}
		return false;
	}
	
	// 전투 진입 전 선택한 랜덤 아이템의 id를 가져온다
	public static int GetSelectedRandomItemId()
	{
		// Event stages use the normal random item before any mode is checked.
		if (IsEventStage(-1))
		{
			return FriendManager.instance.myData.randomitemid;
		}

		GameMode mode = GetGameMode();
		switch ( mode )
		{
		case GameMode.PvP:
			{
				if ( pvpMode == PVP_Mode.Normal )
				{
					return FriendManager.instance.myData.pvprandomitemid;
				}
				else if ( pvpMode == PVP_Mode.Friend || pvpMode == PVP_Mode.Guild_Friend )
				{
					return FriendManager.instance.myData.pvpfriendrandomitemid;
				}
				else if ( pvpMode == PVP_Mode.Guild )
				{
                    return 0;
				}
                else if ( pvpMode == PVP_Mode.GrandArena )
                {
                    // 상품 변경됨
                    return 0;
                }
                else if ( pvpMode == PVP_Mode.SliverStar )
                {
                    return FriendManager.instance.myData.pvpsilverstarrandomitemid;
                }
            }
			// PvP sub-modes not listed above, such as Guild_3vs1 or Guild_Occupation, leave the
			// switch and get the normal random item.
			break;
          
		// 던전인 경우 던전용 아이템이 나오므로 0을 리턴한다
		case GameMode.BossRaid:
		case GameMode.EventDescent:
        case GameMode.Ordeal:
        case GameMode.LiPin:
		case GameMode.AWRaid:
        case GameMode.CHANCELAND:
        case GameMode.GUILD_RAID:
        case GameMode.UnderTemple:
			return 0;

		default:
			break;
		}

		return FriendManager.instance.myData.randomitemid;
	}

	public static void RemoveEnableOwnShadow(long csn)
	{
		if (null != enabledShadowCsnList)
		{
			enabledShadowCsnList.Remove(csn);
		}
	}

	/// <summary>
	/// Created on first use. Dictionary.Add throws ArgumentException if the csn is already present,
	/// so an entry must be removed with RemoveEnableOwnShadow before the same csn is added again.
	/// </summary>
	public static void AddEnabledShadowCsn(long csn, float time)
	{
		if (null == enabledShadowCsnList)
		{
			enabledShadowCsnList = new System.Collections.Generic.Dictionary<long, float>();
		}
		
		if (null != enabledShadowCsnList)
		{
			enabledShadowCsnList.Add(csn, time);
		}
	}

	public static bool isContainsEnabledShadowCsn(long csn)
	{
		if (null != enabledShadowCsnList)
		{
			return enabledShadowCsnList.ContainsKey(csn);
		}
		
		return false;
	}

	/// <summary>
	/// -1 means the csn has no stored time.
	/// </summary>
	public static float GetShadowRemainTime(long csn)
	{
		if (isContainsEnabledShadowCsn(csn))
		{
			return enabledShadowCsnList[csn];
		}

		return -1f;
	}

	public static void AddEnabledTransformCsn(long csn)
	{
		if (null == enabledTransformCsnList)
		{
			enabledTransformCsnList = new System.Collections.Generic.List<long>();
		}
		
		// Transform entries are kept unique, whereas a duplicate shadow entry throws.
		if (null != enabledTransformCsnList && (false == enabledTransformCsnList.Contains(csn)))
		{
			enabledTransformCsnList.Add(csn);
			Debug.Log("AddEnabledTransformCsn : " + csn);
		}
	}

	public static void RemoveEnableTransformCsn(long csn)
	{
		if (null != enabledTransformCsnList && enabledTransformCsnList.Contains(csn))
		{
			enabledTransformCsnList.Remove(csn);
		}
	}

	public static bool isContainsEnabledTransformCsn(long csn)
	{
		if (null != enabledTransformCsnList)
		{
			return enabledTransformCsnList.Contains(csn);
		}
		
		return false;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetMyPvPSlotList()	
	{
		return m_myPvPSlotList;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetMyPetPvPSlotList()
	{
		return m_myPetPvpSlotList;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetMyPvESlotList()  
	{
		return m_myPvESlotList;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetMyPvPInfoStorage() 
	{
		return m_myPvPInfoStorage;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetMyPvPPetInfoStorage()
	{
		return m_myPvPPetInfoStorage;
	}

	/// <summary>
	/// Silver Star requires a valid storage whose first MaxTeamCharacterSlot entries are all
	/// non-zero. Other modes require the first league-grade count of m_myPvPInfoStorage entries to
	/// be non-zero. Either storage must already hold that many entries.
	/// </summary>
	public static bool CheckPvPStart()
	{
		if (SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			if (false == Monster.Utility.IsValid(silverStarPvPInfoStorage))
			{
				return false;
			}

			for (int i = 0; i < CommonConst.MaxTeamCharacterSlot; ++i)
			{
				if (0 == silverStarPvPInfoStorage[i].get())
				{
					return false;
				}
			}
			return true;
		}
		int usedCharNum = CommonUtil.ConvertLeagueGradeToUsedCharNum(false);

		for (int i = 0; i < usedCharNum; ++i)
		{
			if (0 == m_myPvPInfoStorage[i].get())
			{
				return false;
			}
		}

		return true;
	}

	// 고정 밴에 캐릭터가 들어가는지 여부 확인
	public static bool CheckBanPvPStart()
	{
		// True as soon as one used character is a banned PvP character. Each csn is looked up in
		// myData.character_list and must be found there.
		int usedCharNum = CommonUtil.ConvertLeagueGradeToUsedCharNum(false);
		for (int i = 0; i < usedCharNum; ++i)
		{
			var csn = m_myPvPInfoStorage[i].get();
			var data = FriendManager.instance.myData.character_list.Find(x => x.csn == csn);
            // 블랙 혹은 초보자 금지
            if (CommonUtil.IsBanCharacterPvPCharacter(data.character, -1))
            {
                return true;
            }
		}
		return false;
	}

	public static long GetMyPvPInfoStorage_ByIndex(int a_index)
	{
		// -1 marks an empty list or an index past the end, and the getters below use the same
		// convention.
		if ( m_myPvPInfoStorage.Count == 0 || m_myPvPInfoStorage.Count <= a_index )
		{
			return -1;
		}
		return m_myPvPInfoStorage[a_index].get();
	}

    public static long GetMyPvPPetInfoStorage_ByIndex(int a_index)
    {
        if (m_myPvPPetInfoStorage.Count == 0 || m_myPvPPetInfoStorage.Count <= a_index)
        {
            return -1;
        }

        long pet_csn = m_myPvPPetInfoStorage[a_index].get();

        return pet_csn;
    }

    public static long GetMyPetPvpSlotData_ByIndex(int a_index)
    {
        if (m_myPetPvpSlotList.Count == 0 || m_myPetPvpSlotList.Count <= a_index)
        {
            return -1;
        }

        long pet_csn = m_myPetPvpSlotList[a_index].get();

        return pet_csn;
    }

    public static long GetEnemyPetPvpSlotData_ByIndex(int a_index)
    {
        if (m_enemyPetPvpSlotList.Count == 0 || m_enemyPetPvpSlotList.Count <= a_index)
        {
            return -1;
        }

        long pet_csn = m_enemyPetPvpSlotList[a_index].get();

        return pet_csn;
    }

	/// <summary>
	/// FindIndex gives -1 when the csn is not stored.
	/// </summary>
	public static int GetMyPvPStorageIndex(long a_csn)
	{
		return m_myPvPInfoStorage.FindIndex(x => x.get() == a_csn);
	}

    public static int GetMyPetPvPStorageIndex(long a_csn)
    {
        return m_myPvPPetInfoStorage.FindIndex(x => x.get() == a_csn);
    }

	public static long GetMyPvPSlot(int a_index)
	{
		try
		{
			if (m_myPvPSlotList.Count == 0 || m_myPvPSlotList.Count <= a_index)
			{
				return -1;
			}
			return m_myPvPSlotList[a_index].get();
		}
		catch (System.IndexOutOfRangeException e)
		{
			Debug.LogError(e.ToString());
			return -1;
		}
	}

	public static long GetMyPvESlot(int a_index)
	{
		try
		{
			if (m_myPvESlotList.Count == 0 || m_myPvESlotList.Count <= a_index)
			{
				return -1;
			}
			return m_myPvESlotList[a_index].get();
		}
		catch (System.IndexOutOfRangeException e)
		{
			Debug.LogError(e.ToString());
			return -1;
		}
	}

	/// <summary>
	/// These setters append, so calling them again without the matching AllClear* grows the list
	/// instead of replacing entries.
	/// </summary>
	public static void SetMyPvPInfoStorage(long a_csn)
	{
		m_myPvPInfoStorage.Add(new TORRALOR.TorraLorLong(a_csn));
	}

    public static void SetMyPetPvPInfoStorage(long a_csn)
    {
        m_myPvPPetInfoStorage.Add(new TORRALOR.TorraLorLong(a_csn));
    }

	public static void SetMyPvPSlot(long a_csn)
	{
		m_myPvPSlotList.Add(new TORRALOR.TorraLorLong(a_csn));
	}

	public static void SetMyPetPvpSlot(long _csn)
	{
		m_myPetPvpSlotList.Add(new TORRALOR.TorraLorLong(_csn));
    }

    public static void SetMyPvESlot(long a_csn)
	{
		// Zero and negative csn values are not stored.
		if ( a_csn > 0 )
		{
			m_myPvESlotList.Add(new TORRALOR.TorraLorLong(a_csn));
		}
	}

	public static void RemoveMyPveSlot(long a_csn)
	{
		// Removes the first match only.
		for ( int i = 0; i < m_myPvESlotList.Count; ++i )
		{
			if ( m_myPvESlotList[i].get() == a_csn )
			{
				m_myPvESlotList.RemoveAt(i);
				break;
			}
		}		
	}

	public static void SetMyPvPSlotByIndex(int a_index, long a_csn)
	{
		// An index within range overwrites that slot, while any index past the end appends at the
		// end instead. Example: with 2 entries, index 5 adds a third entry at index 2.
		var max = m_myPvPSlotList.Count - 1;
		if (m_myPvPSlotList.Count == 0 || max < a_index)
		{
			SetMyPvPSlot(a_csn);
		}
		else
		{
			m_myPvPSlotList[a_index].set((a_csn));
		}
	}

	public static void AllClearPvPInfoStorage()
	{
		m_myPvPInfoStorage.Clear();
	}

    public static void AllClearPVPPetInfoStorage()
    {
        m_myPvPPetInfoStorage.Clear();
    }

	public static void AllClearMyPvPSlot()
	{
		m_myPvPSlotList.Clear();
		m_myPetPvpSlotList.Clear();
	}

	public static void AllClearMyPvESlot()
	{
		m_myPvESlotList.Clear();
	}

	public static void SetMyPvPStrategyStorage(int a_strategy)
	{
		// Values above StrategyType.Max are stored as 0. Max itself and negative values are kept
		// as given.
		if (a_strategy > (int)StrategyType.Max)
		{
			a_strategy = 0;
		}

		m_myPvPStrategyStorage.Add(a_strategy);
	}

	public static System.Collections.Generic.List<int> GetMyPvPStrategyStorageList()
	{
		return m_myPvPStrategyStorage;
	}

	public static void AllClearMyPvPStrategyStorage()
	{
		m_myPvPStrategyStorage.Clear();
	}

	public static int GetMyPvPStrategyStorage(int a_index)
	{
		if (m_myPvPStrategyStorage.Count == 0 || m_myPvPStrategyStorage.Count <= a_index)
		{
			return -1;
		}
		return m_myPvPStrategyStorage[a_index];
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetEnemyPvPSlotList()
	{
		return m_enemyPvPSlotList;
	}

	public static System.Collections.Generic.List<TORRALOR.TorraLorLong> GetEnemyPetPvPSlotList()
	{
		return m_enemyPetPvpSlotList;
	}

	public static long GetEnemyPvPSlot(int a_index)
	{
		try
		{
			// There is no range test here, unlike GetMyPvPSlot. Both out-of-range exceptions are
			// caught and -1 is returned.
			return m_enemyPvPSlotList[a_index].get();
		}
		catch (System.IndexOutOfRangeException e)
		{
			Debug.LogError(e.ToString());
			return -1;
		}
		catch (System.ArgumentOutOfRangeException e)
		{
			Debug.LogError(e.ToString());
			return -1;
		}
	}

	public static void SetEnemyPvPSlot(long a_csn)
	{
		m_enemyPvPSlotList.Add(new TORRALOR.TorraLorLong(a_csn));
		
	}

	public static void SetEnemyPetPvPSlot(long a_csn)
	{
		m_enemyPetPvpSlotList.Add(new TORRALOR.TorraLorLong(a_csn));
	}

	public static void AllClearEnemyPvPSlot()
	{
		m_enemyPvPSlotList.Clear();
		m_enemyPetPvpSlotList.Clear();
	}

	// 보스 레이드 덱
	private static BossRaidDeck m_myBossRaidDeck = new BossRaidDeck();

	/// <summary>
	/// Forwards to the single shared BossRaidDeck. The getters below substitute the current
	/// stageIndex when key is -1.
	/// </summary>
	public static void SetBossRaidDeck(int key, long csn1, long csn2, long csn3, long pet_csn, long csn4_ = 0, long csn5_ = 0, long csn6_ = 0)
	{
		MyBossRaidDeck.SetDeck(key, csn1, csn2, csn3, pet_csn, csn4_, csn5_, csn6_);
	}

	public static void SetBossRaidDeckCSN(int key, int index, long csn)
	{
		MyBossRaidDeck.SetDeckCharacterCSN(key, index, csn);
	}

	public static long GetBossRaidDeckCSN(int index, int key = -1)
	{
		key = (-1 == key) ? SharedData.stageIndex : key;
		return MyBossRaidDeck.GetDeckCharacterCSN(key, index);
	}

	public static bool IsDeckEmpty(int key = -1)
	{
		key = (-1 == key) ? SharedData.stageIndex : key;
		return MyBossRaidDeck.IsDeckEmpty(key);
	}

	public static bool IsBossRaidDeckReady(int key = -1)
	{
		key = (-1 == key) ? SharedData.stageIndex : key;
		return MyBossRaidDeck.IsDeckReady(key);
	}

	public static System.Collections.Generic.List<int> GetContainsBossRaidDeckKey(long csn)
	{
		return MyBossRaidDeck.GetContainsDeckKeyByCSN(csn);
	}

	public static bool IsContainsBossRaidDeckCSN(long csn, int key = -1)
	{
		// Here, and in IsContainsBossRaidDeckPetCSN and AllClearBossRaidDeckCSN, the key is passed
		// on unchanged, so -1 reaches BossRaidDeck as -1.
		return MyBossRaidDeck.IsContainsDeckCSN(key, csn);
	}

	/// 사용예시 SharedData.MyBossRaidDeck.SetDeckPetCSN(stageIndex, paty.pet.csn);
	public static void SetBossRaidDeckPetCSN(int key, long csn)
	{
		MyBossRaidDeck.SetDeckPetCSN(key, csn);
	}

	public static long GetBossRaidDeckPetCSN(int key = -1)
	{
		key = (-1 == key) ? SharedData.stageIndex : key;
		return MyBossRaidDeck.GetDeckPetCSN(key);
	}

	public static bool IsContainsBossRaidDeckPetCSN(long pet_csn, int key = -1)
	{
		return MyBossRaidDeck.IsContainsDeckPetCSN(key, pet_csn);
	}

	public static System.Collections.Generic.List<int> GetContainsBossRaidDeckKeyByPetCSN(long pet_csn)
	{
		return MyBossRaidDeck.GetContainsDeckKeyByPetCSN(pet_csn);
	}

	public static void AllClearBossRaidDeckCSN(int key = -1)
	{
		MyBossRaidDeck.AllClearBossRaidDeckCSN(key);
	}

	public static BossRaidDeck MyBossRaidDeck
	{
		get { return m_myBossRaidDeck; }
	}

	public static int MyLoadingPoint
	{
		get { return m_myLoadingPoint; }
		set { m_myLoadingPoint = value; }
	}
	public static int MyLoadingStartPoint
	{
		get { return m_myLoadingStartPoint; }
		set { m_myLoadingStartPoint = value; }
	}
	public static int EnemyLoadingPoint
	{
		get { return m_enemyLoadingPoint; }
		set { m_enemyLoadingPoint = value; }
	}
	public static int EnemyLoadingStartPoint
	{
		get { return m_enemyLoadingStartPoint; }
		set { m_enemyLoadingStartPoint = value; }
	}

	//===================================================================
	//// PvP 정리
	//===================================================================
	public static bool isGoingBingo = false;

	// 선택 중인 캐릭터가 속한 계열
	public static CHARACTER_GROUP nowSelectCharGroup = CHARACTER_GROUP.PARTRON_SAINT;

	// 현재 캐릭터 검색 팝업을 열었는지 여부
	public static bool isCharacterSearchPopup = false;

	//===================================================================
	//// 투기장 PvP
	//===================================================================
	
	private static bool isPvPLoading = false;
	public static bool IsMyPvPLoading
	{
		get { return isPvPLoading; }
		set { isPvPLoading = value; }
	}

	private static bool _isEnemyPvPLoading = false;
	public static bool isEnemyPvPLoading
	{
		get {	return _isEnemyPvPLoading;	}
		set { _isEnemyPvPLoading = value;	}
	}

	// 현재 PvP 라운드
	private static TORRALOR.TorraLorInt m_pvpRound = new TORRALOR.TorraLorInt(0);
	public static int PvPRound
	{
		get { return m_pvpRound.get(); }
		set { m_pvpRound.set(value); }
	}

	/// <summary>
	/// Stores the values in new wrappers and appends the record; Reset clears the log.
	/// </summary>
	public static void SetAILogData(long a_csn, long a_maxHP, int a_atk, int a_def)
	{
		PVPAILogData data = new PVPAILogData();
		data._csn.set(a_csn);
		data._maxHP.set(a_maxHP);
		data._atk.set(a_atk);
		data._def.set(a_def);

		m_pvpAILogData.Add(data);
	}

	public static System.Collections.Generic.List<PVPAILogData> GetAILogDataList()
	{
		return m_pvpAILogData;
	}

	/// <summary>
	/// Checks the team PvP storage first, then the Silver Star storage, then PVPTeamManager if it
	/// has been created.
	/// </summary>
	public static bool IsInTeamPvP(long a_csn)
	{
		for (int ii = 0; ii < m_myPvPInfoStorage.Count; ++ii)
		{
			long csn = m_myPvPInfoStorage[ii].get();
			if (csn == a_csn)
			{
				return true;
			}
		}

		for (int ii = 0; ii < silverStarPvPInfoStorage.Count; ++ii)
		{
			long csn = silverStarPvPInfoStorage[ii].get();
			if (csn == a_csn)
			{
				return true;
			}
		}

		if (PVPTeamManager.IsCreated())
		{
			return PVPTeamManager.isInTeamPvP(a_csn);
		}
		return false;
	}

	/// <summary>길드 요새에 투입된 캐릭터인지 체크</summary>
	public static bool IsInArenaDeck(long a_csn)
	{
		// A linear scan of FriendManager's arena list here, and of its capture list below. Both
		// need FriendManager.instance.
		for (int iLoop = 0, loopMax = FriendManager.instance.myData.arenaCsnList.Count; iLoop < loopMax; ++iLoop)
		{
			if (FriendManager.instance.myData.arenaCsnList[iLoop] == a_csn)
			{
				return true;
			}
		}

		return false;
	}

    /// <summary>길드 점령전에 투입된 캐릭터인지 체크</summary>
    public static bool IsInBattleFieldDeck(long a_csn)
    {
        for (int iLoop = 0, loopMax = FriendManager.instance.myData.captureCsnList.Count; iLoop < loopMax; ++iLoop)
        {
            if (FriendManager.instance.myData.captureCsnList[iLoop] == a_csn)
            {
                return true;
            }
        }
        return false;
    }

	//==============================================
	//// 투기장 PvP 랭킹 통계 리스트 정보
	//==============================================

	private static System.Collections.Generic.List<StatisticsData> myStatisticsList = new System.Collections.Generic.List<StatisticsData>(9);
	private static System.Collections.Generic.List<StatisticsData> enemyStatisticsList = new System.Collections.Generic.List<StatisticsData>(9);

	public static System.Collections.Generic.List<StatisticsData> GetMyStatisticsList()
	{
		return myStatisticsList;
	}
	public static System.Collections.Generic.List<StatisticsData> GetEnemyStatisticsList()
	{
		return enemyStatisticsList;
	}
	public static void ClearMyStatisticsList()
	{
		myStatisticsList.Clear();
	}
	public static void ClearEnemyStatisticsList()
	{
		enemyStatisticsList.Clear();
	}

	/// <summary>
	/// Appends one record per non-null entry, without clearing statisticsList first.
	/// </summary>
	public static void SetStatisticsList(System.Collections.Generic.List<AI> aiList, System.Collections.Generic.List<StatisticsData> statisticsList)
	{
		AI targetAI = null;
		for (int i = 0; i < aiList.Count; ++i)
		{
			targetAI = aiList[i];

			if ( targetAI == null ) continue;
			
			StatisticsData newData = new StatisticsData();
			newData.csn = targetAI.csn;

			// For a transformed entry that has a previousAI, the character and the damage come
			// from previousAI.
			if ( targetAI.IsTransform && targetAI.previousAI != null )
			{
				newData.character	= targetAI.previousAI.characterId;
				newData.giveTotalDamage = targetAI.previousAI.giveTotalDamage;
			}
			else
			{
				newData.character	= targetAI.characterId;
				newData.giveTotalDamage = targetAI.giveTotalDamage;
			}

			statisticsList.Add(newData);
		}
	}

	/// PvP에서 통계 정보가 없으면 넣어주는 함수.
	public static void NonExistAllAddStatisticsList()
	{
		// Normal PvP walks the league-grade count of slots, and other modes walk the whole slot
		// list. Existing records only get skinIndex refreshed; missing ones are created when the
		// in-game character is found.
		int iLoop = 0;
		if ((GetGameMode() == GameMode.PvP) && SharedData.pvpMode == PVP_Mode.Normal)
		{
			iLoop = CommonUtil.ConvertLeagueGradeToUsedCharNum(false);
		}
		else
		{
			iLoop = m_myPvPSlotList.Count;
		}

		// In Normal PvP, m_myPvPSlotList must hold at least the league-grade count of entries.
		for (int ii = 0; ii < iLoop; ++ii)
		{
			long myCSN = m_myPvPSlotList[ii].get();
			bool isChangeNSetData = true;
			var StatData = GetInGameCharacter(myCSN);
			for (int jj = 0; jj < myStatisticsList.Count; ++jj)
			{
				if (myStatisticsList[jj].csn == myCSN)
				{
					if (StatData != null)
						myStatisticsList[jj].skinIndex = StatData.skinIdx;

					isChangeNSetData = false;
					break;
				}
			}

			if (isChangeNSetData)
			{
				if (StatData != null)
				{
					StatisticsData newData = new StatisticsData();
					newData.csn = myCSN;
					newData.character = StatData.character;
					newData.skinIndex = StatData.skinIdx;
					newData.enchant_lv = StatData.enchant_lv;
					myStatisticsList.Add(newData);
				}
			}
		}

		// The enemy side repeats the same pass with ConvertLeagueGradeToUsedCharNum(true) and the
		// enemy lists.
		if ((GetGameMode() == GameMode.PvP) && SharedData.pvpMode == PVP_Mode.Normal)
		{
			iLoop = CommonUtil.ConvertLeagueGradeToUsedCharNum(true);
		}
		else
		{
			iLoop = m_enemyPvPSlotList.Count;
		}

		for (int ii = 0; ii < iLoop; ++ii)
		{
			long enemyCSN = m_enemyPvPSlotList[ii].get();
			bool isChangeNSetData = true;
			var StatData = GetInGameEnemy(enemyCSN);
			for (int jj = 0; jj < enemyStatisticsList.Count; ++jj)
			{
				if (enemyStatisticsList[jj].csn == enemyCSN)
				{
					if (StatData != null)
						enemyStatisticsList[jj].skinIndex = StatData.skinIdx;

					isChangeNSetData = false;
					break;
				}
			}

			if (isChangeNSetData)
			{
				if (StatData != null)
				{
					StatisticsData newData = new StatisticsData();
					newData.csn = enemyCSN;
					newData.character = StatData.character;
					newData.skinIndex = StatData.skinIdx;
					newData.enchant_lv = StatData.enchant_lv;
					enemyStatisticsList.Add(newData);
				}
			}

		}
	}

	//===================================================================
	//// 할인 정보
	//===================================================================

	public static DiscountData GetDiscountData(int a_key, int grade)
	{
		// Only the first entry with the key is considered. If its grades lack the grade, the
		// result is null even when a later entry with the same key lists it.
		for (int i = 0; i < _discountList.Count; ++i)
		{
			if (_discountList[i].Key == a_key)
			{
				int findIndex = _discountList[i].grades.FindIndex(arg => arg == grade);
				if (findIndex != CommonConst.InvalidFindIndex)
				{
					return _discountList[i];
				}
				return null;
			}
		}
		return null;
	}

	/// <summary>The first discount stored under the key, whatever its grades.</summary>
	public static DiscountData GetDiscountData(int a_key)
	{
		return _discountList.Find(d => d.Key == a_key);
	}

	public static void SetDiscountData(string a_key, int a_percent, System.Collections.Generic.List<int> grades)
	{
		DiscountData data = new DiscountData();
		// The key is the string's GetHashCode, so lookups by int must hash the same string. String
		// hash codes are not guaranteed stable across processes, so these keys suit only in-memory
		// lookups.
		data.Key = a_key.GetHashCode();
		data.percent = a_percent;
		data.grades = grades;
		_discountList.Add(data);
	}

	public static void ClearDiscountData()
	{
		_discountList.Clear();
	}

	//===================================================================
	//// 팝업 캐시
	//===================================================================

	public static void CachingAbstractPopup(LobbyScene scene, IControlScenePopup popup)
	{
		if (!cacheAbstractPopupDic.ContainsKey(scene))
		{
			cacheAbstractPopupDic.Add(scene, popup);
		}
		else
		{
			// Replacing a cached popup destroys the previous one first.
			IControlScenePopup prevPopup = cacheAbstractPopupDic[scene];
			prevPopup.DestroyPopup();
			cacheAbstractPopupDic[scene] = popup;
		}
	}

	public static void ClearAbstractPopup()
	{
		// Destroys every cached popup, logs any null entries, then empties the cache.
		var enumer = cacheAbstractPopupDic.GetEnumerator();
		while (enumer.MoveNext())
		{
			IControlScenePopup popup = enumer.Current.Value;
			if (popup != null)
			{
				popup.DestroyPopup();
			}
			else
			{
				Debug.LogError("popup has null.");
			}
		}
		cacheAbstractPopupDic.Clear();
	}

	public static IControlScenePopup GetCachedAbstractPopup(LobbyScene scene)
	{
		// Taking a popup removes it from the cache, so the caller now holds it and a second call
		// for the same scene returns null.
		if (cacheAbstractPopupDic.ContainsKey(scene))
		{
			IControlScenePopup popup = cacheAbstractPopupDic[scene];
			cacheAbstractPopupDic.Remove(scene);
			return popup;
		}
		return null;
	}

	//===================================================================
	//// 길드 이벤트
	//===================================================================

	public static bool IsActiveGuildEvnet(string key)
	{
		GuildEventData data = guild_event_list.Find(arg => arg.name == key);
		if (data != null)
		{
			// An event is active while its timer's UpdateTimer result is above 0. Unknown names
			// are inactive.
			return 0 < data.timer.UpdateTimer();
		}
		return false;
	}

	public static int GetGuildEventBonusValue(string key, int origin)
	{
		if (!IsActiveGuildEvnet(key))
		{
			return 0;
		}

		GuildEventData data = guild_event_list.Find(arg => arg.name == key);
		float bonus = 0f;
		if (data != null)
		{
			// Type 0 treats value as a percent, so origin 500 and value 20 give 100. Other types
			// treat it as a multiplier, so value 2 gives 500 * 2 - 500 = 500. The result is
			// truncated to int, and is 0 when the event is inactive.
			if (data.type == 0)
			{
				bonus = origin * (data.value * 0.01f);
			}
			else
			{
				bonus = origin * data.value - origin;
			}
		}
		return (int)bonus;
	}

	public static bool GetAbliltyMode(E_ABLILTY_MODE _mode)
	{
		// Each mode has its own test against the current stage and pvpMode. ALL is always true,
		// and any other value falls through to false.
		switch (_mode)
		{
		case E_ABLILTY_MODE.STAGE:
			if (IsFreePassStage())
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.TEAM:
			if (IsPvPMode() && pvpMode == PVP_Mode.Normal)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.GUILE_OCCUPATION:
			if (IsPvPMode() && pvpMode == PVP_Mode.Guild_Occupation)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.ORDEAL:
			if (GetGameMode(stageIndex_.get()) == GameMode.Ordeal)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.RAID:
			if (GetGameMode(stageIndex_.get()) == GameMode.BossRaid || GetGameMode(stageIndex_.get()) == GameMode.AWRaid)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.PVP:
			if (IsPvPMode())
			{
				if (pvpMode == PVP_Mode.Normal || pvpMode == PVP_Mode.GrandArena || pvpMode == PVP_Mode.Friend
					|| pvpMode == PVP_Mode.Guild_Friend || pvpMode == PVP_Mode.Guild || pvpMode == PVP_Mode.Guild_3vs1)
				{
					return true;
				}
			}
			break;
		case E_ABLILTY_MODE.GUILD_3VS1:
			if (IsPvPMode() && pvpMode == PVP_Mode.Guild_3vs1)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.GUILD_RAID:
			if (GetGameMode(stageIndex_.get()) == GameMode.GUILD_RAID)
			{
				return true;
			}
			break;
		case E_ABLILTY_MODE.ALL:
			return true;
		}
		return false;
	}

	public static bool IsNoScroeExp()
	{
		// Differs from IsPvEMode: Crack, Ordeal and CHANCELAND of any kind are included here.
		GameMode mode = GetGameMode();
		if (mode == GameMode.AWRaid
			|| mode == GameMode.UnderTemple
			|| mode == GameMode.Crack
			|| mode == GameMode.BossRaid
			|| mode == GameMode.EventDescent
			|| mode == GameMode.Ordeal
			|| mode == GameMode.LiPin
			|| mode == GameMode.CHANCELAND)
		{
			return true;
		}
		return false;
	}
}
