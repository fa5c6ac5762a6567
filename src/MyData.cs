/*
 * Holds the signed-in player's client-side state in one object: flags that open game modes and
 * events, currencies and counters, stage progress, raid and guild-raid limits, and collections
 * such as characters, enchant materials and tutorial steps. Most numbers are kept in TorraLorInt
 * or TorraLorLong wrappers and reached only through properties that call get() and set(), so other
 * code sees plain int and long. A few members add logic on top of storage: coin subtracts a
 * pending item price on read, the main-quest mission setter resolves and caches its chapter,
 * guild-raid remaining plays are derived from charge counts, and the raid play-info table is
 * rebuilt whole from a status packet. IsViewSpecialPackage and GetMaxLifeWithAbility read the
 * instance at FriendManager.instance.myData rather than this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Monster;
using TORRALOR;
using UnityEngine;
using UnityEngine.Assertions;
using WWWPacket;

/// <summary>
/// config.xmlのデータ、friends_get_mydata.phpのデータを記録している。
/// </summary>
public class MyData
{

    /** 몬스터 토벌 UI 이펙트 초기화 파라메터 */
    public bool raid_easy_entrance_enabled;
    public bool raid_hard_entrance_enabled;

    /// <summary>
    /// Weekday dungeon entrance flags, one per difficulty. Like most entrance flags here they are
    /// plain bools that start false, so a mode stays closed until something assigns true.
    /// </summary>
    public bool weekday_easy_entrance_enabled;
    public bool weekday_normal_entrance_enabled;
    public bool weekday_hard_entrance_enabled;
    public bool weekday_veryhard_entrance_enabled;

    /// <summary>
    /// Adventure, despair, heaven, orient, borderline, chaos and crack entrance flags follow the
    /// same pattern: plain public bools defaulting to false, read directly by callers with no
    /// wrapper or derived logic in this class.
    /// </summary>
    public bool adventure_normal_entrance_enabled;
    public bool adventure_hard_entrance_enabled;

    public bool despair_easy_entrance_enabled;
    public bool despair_normal_entrance_enabled;
    public bool despair_hard_entrance_enabled;

    public bool heaven_easy_entrance_enabled;
    public bool orient_easy_entrance_enabled;
    public bool borderline_entrance_enabled;
    public bool chaos_entrance_enabled;

    public bool crack_normal_entrance_enabled;

    public bool capture_enabled; /**< MonsterCaptureScene 진입 가하 */

    /// <summary>
    /// Backing field for the user-data property further down. It stays null until assigned or first
    /// read, and the getter creates an empty object on that first read.
    /// </summary>
    private KakaoUserData _kakaoUserData;

    // 차단과 차단시간
    public bool message_blocked;
    public bool block_info;

    /// <summary>
    /// Sale and decompose filters kept as plain int and StageTheme fields, not in TorraLor wrappers
    /// like the counters further down, so they are read and written directly.
    /// </summary>
    public int sell_soulstone_grades;
    public StageTheme sell_soulstone_theme;
    public int decompose_soulstone_grades;
    public StageTheme decompose_soulstone_theme;
    public int decompose_equip_grades;

    // 누적 로그인 정보가 없는곳에서 사용하고자 주간 로그인 데이터 추가
    public int weekLoginDay;

    // 주간 로그인 보상 
    public long acc_login_mission_last_reward_dt;
    public RewardData acc_7days_reward;
    public bool is_message_acc_7days_reward;

    //휴면
    public int dormant_last_login_day;

    public int unread_msg;

    public bool tap_newicon;

    public bool isMonthlyFirstBuy;
    public bool isWeeklyFirstBuy;

    public bool guildOpen_1st;
    public bool isOpenGuildBattleService;

    public bool dormant;
    public bool is_dormant_user;

    /** 유저이벤트-실전 훈련 캠프 클리어 여부 */
    public bool is_cleared_event_training_camp_first_mission;

    public bool valentine_event;
    public bool valentine_event_reward;

    public bool fortune_event;

    public bool exo_shop;

    public bool acc_login_event;

    public bool achievementEventEnable; // 10주년 이벤트 미션 활성화 여부.

    // CBT3차 젝스마스 이벤트.
    public bool xmas2014_donationevent_enabled;
    public bool xmas2015_lobby_enabled;

    // 2019 newyear fortune
    public bool newyear_event_enabled;
    public bool newyear_fortune_enabled;
    // 2019 sakura
    public bool sakura_event_enable;

    #region 2020 이벤트.
    /** 미션 - 행복의 시작 */
    public bool is_costume_new_icon;  // 컬렉션 의상
    public bool is_shop_new_icon;     // 상점
    public bool is_newyear_event_new_icon;   // 신년 행운의 징표
    public bool is_likability_event_new_icon; // 인싸들의 추천룩
    public int likability_event_random_mission_id;    // 인싸들의 추천룩, 랜덤 미션 아이디
    #endregion

    /**< 장비시설 활성 여부 */
    public bool council_entrance_enabled;

    #region 지하신전 던전 start
    public bool basement_entrance_enabled;                ///< 지하신전 진입가능 여부
    public bool basement_system_enabled;                  ///< 지하신전 system 까지 사용 가능한지 체크
    public int basement_last_played_dungeon_id;   ///< 지하신전 던전 최근 플레이 지하신전 던전 ID
    /// <summary>
    /// Starts at a CommonData stage index instead of 0, so code that reads it before the config
    /// value is assigned still gets that default index.
    /// </summary>
    public int last_basement_dungeon_id = CommonData.UndertempleStageIndex;           ///< config에서 읽은 지하신전 던전 ID
                                                                                      
    public bool basement_hard_entrance_enable;            ///< 지하신전 하드모드 진입가능 여부
    /// <summary>
    /// Same idea for hard mode: defaults to the CommonData hard-mode stage index until overwritten.
    /// </summary>
    public int last_basement_hard_dungeon_id = CommonData.UndertempleHardStageIndex;  ///< config에서 읽은 지하신전 하드모드 던전 ID

    public bool ordeal_entrance_enabled;				///<시험의 방 진입 여부
    public bool chanceland_entrance_enabled;			///<대박균열 진입 여부

    /// <summary>
    /// Unlike the other entrance flags, these two start as true; is_crack_enabled further down
    /// returns true only while both are true.
    /// </summary>
    public bool crack_entrance_enabled = true;			///<격파전 진입 여부
    public bool crack_system_enabled = true;			///<격파전 System 사용 여부
    /// <summary>
    /// Defaults to the crack world base stage index rather than 0.
    /// </summary>
    public int last_played_crack_stage = CommonConst.CRACK_WORLD_STAGE_BASE_INDEX; ///< 최근 플레이 격파전 스테이지 ID

    #endregion

    public bool general_support_enable;

    public bool isViewStartMovie;           // 메인 화면에서 보여줄 배너 영상(Movie)  
    /// <summary>
    /// Starts as None until a special login type is assigned.
    /// </summary>
    public ACC_ATTENDANCE_TYPE special_login_type = ACC_ATTENDANCE_TYPE.None;  ///< 최근의 스페셜 로그인 타입

    public DateTime shop_last_update_dt;   // 마지막으로 상점의 갱신이 있던 시간
    public DateTime costume_shop_last_update_dt;   // 마지막으로 Outfit 상점의 갱신이 있던 시간

    public int special_reward_cnt;
    public bool special_reward_enabled;
    public bool vip_billing_test;

    /** @brief 소울스톤 옵션변경 활성화 여부 */
    public bool soulstone_optionchange_enabled = true;

    public int needStoreCoinChar;
    public int needStoreCoinEquip;

    public int charStoreSlot;
    public int equipStoreSlot;

    /** @brief 엠블럼리스트 */
    public TorraLorLong[] emblem_list;

    public bool dormant_mina_enable;
    public bool tutorial_training_camp_enable;

    /// <summary>선택한 퀘스트 정보</summary>
    public QuestData selectQuestData;

    // user_type_duration (시간단위, tblUserType, tblGameAccount의 dt 작업을 위해 사용, 개발팀처럼 빨리 개발팀했다고 되기 위해 사용)
    public int user_type_duration;

    /** 유져타입 */
    public string user_type = string.Empty;

    /// <summary>유저 생성일 (초)</summary>
    public long user_reg_dt;

    public bool isOpenNewCombackMission;
    public bool isExistChangeOption;

    /// <summary>길드 게시판 보상 받기 가능 시간</summary>
    public int guild_bbs_write_time;

    /// <summary>특별한 재화 사용 가능 시간</summary>
    public long spot_end_time;

    public int event_exchange_current_id;

    /// <summary>
    /// Every collection is created with the object, so readers never meet a null list; the fields
    /// are public, so callers add and remove entries directly and can also replace the list itself.
    /// </summary>
    public List<CharacterData> character_list = new List<CharacterData>();
    public List<InventoryData> inventory_list = new List<InventoryData>();
    public List<TeamDeckData> teamDeck_list = new List<TeamDeckData>();
    public List<SummonsData> summons_Character_list = new List<SummonsData>();
    public List<SummonsData> summons_Equipment_list = new List<SummonsData>();
    public List<SummonsData> summons_ExclusiveItem_list = new List<SummonsData>();
    public List<PetData> pet_list = new List<PetData>();

    public Queue<RewardData> packageBonusQueue = new Queue<RewardData>(); //유저 클라에서 자동 팝업될 보상정보 큐. 팝업후 삭제됨. 
    /// <summary>
    /// Both event dungeon indices start at the event world base stage index rather than 0.
    /// </summary>
    public int last_even_dungeon_index = CommonConst.EVENT_WORLD_STAGE_BASE_INDEX;
    public int last_even_Clear_dungeon_index = CommonConst.EVENT_WORLD_STAGE_BASE_INDEX;

    /// <summary>
    /// Written only by the last_main_quest_mission setter, together with m_last_main_quest_chapter.
    /// The setter stores a nonzero mission only after it holds a non-null chapter, and resets the
    /// mission to 0 whenever the chapter becomes null, so a nonzero mission always comes with a
    /// chapter.
    /// </summary>
    private int m_last_main_quest_mission = 0;          /// <summary>[v2.17.0] 메인 퀘스트(서포트퀘스트, 격파전 포함) 최근에 플레이를 했던 미션 id</summary>
    private MainQuestChapterData m_last_main_quest_chapter = null; /// <summary>[v2.17.0] lastMainQuestMission로 구할 수 있는 챕터 데이터 정보를 보관</summary>
    
    public int hide_main_quest_mission_lobby_popup;     ///< [v2.15.0] 로비에서 최근플레이한 격파전 Stage를 보여주는 기능, 특정 행동을 할때 팝업을 숨김

    /// <summary>
    /// Arena and league gates are set false explicitly and stay closed until assigned.
    /// </summary>
    public bool pvp_entrance_enabled = false; /**< aw모드 진입 가능 */
    public bool league_enabled = false;       /**< 리그, 아레나, 스네이크 진입 제한 목표 */
    public bool arena_service_enabled = false;

    /// <summary>
    /// Backing field for capturePetCsn; a plain long, not wrapped.
    /// </summary>
    private long capturePetCsn_;

    public bool enableEventArborDay = false; /**< 식목일 이벤트 진입 레드닷 표시 */

    public int cacheCrackBlessCount;                            /**< 보상 팝업후 축복 수량을 알 수 없으므로 cache해서 팝업에서 표시할 때 */

    private GuildRaidSeasonData_Expansion mGuildRaidSeasonData  = null;    /**< 길드 토벌전 보상 시즌 정보 */
    
    /// <summary>
    /// Public and replaceable; ResetGuildData swaps in a fresh instance.
    /// </summary>
    public GuildData guildData = new GuildData();		/// <summary>길드 정보</summary>

    /// <summary>
    /// Replaces the GuildData object instead of clearing it. Any reference to guildData taken
    /// before the call keeps pointing at the old data.
    /// </summary>
    public void ResetGuildData()
    {
        guildData = new GuildData();
    }

    #region 베타용 하드코딩 태그.
    /// <summary>
    /// Like most counters in this class, the value lives in an TorraLor wrapper and is read and
    /// written only through the property's get() and set().
    /// </summary>
    private TorraLorInt _ruby = new TorraLorInt(0);
	/**
	* @brief NM파라메터
	*/
	public int ruby { 
		get { return _ruby.get();}
		set { _ruby.set(value); }
	}
    #endregion

    #region 하이브리드 태그.
    /// <summary>
    /// Starts at 100000 until a loaded value is set.
    /// </summary>
    private TorraLorInt _guild_create_price = new TorraLorInt(100000);
    public int guild_create_price 
    {
        get { return _guild_create_price.get(); }
        set { _guild_create_price.set(value); }
    }

    /// <summary>
    /// Starts at 30 until a loaded value is set.
    /// </summary>
    private TorraLorInt _total_inventory_darkstone = new TorraLorInt(30);
    /// <summary>보유한 다크스톤 갯수.</summary>
    public int total_inventory_darkstone
    {
        get { return _total_inventory_darkstone.get(); }
        set { _total_inventory_darkstone.set(value); }
    }

    /// <summary>
    /// The 30 here is only the list's initial capacity; the list starts empty and can grow past it.
    /// </summary>
    private List<DarkStoneItem> _darkEnchantItemList = new List<DarkStoneItem>(30);
    /// <summary>다크스톤 강화 데이터.</summary>
    public List<DarkStoneItem> darkEnchantItemList
    {
        // Read-only property that returns the same list instance each time, so callers change its
        // contents rather than replacing it.
        get { return _darkEnchantItemList; }
    }
    /// <summary>
    /// Capacity 10 is an initial allocation, not a limit; the list starts empty.
    /// </summary>
    private List<SoulStoneItem> soulStoneItemList_ = new List<SoulStoneItem>(10);
    /// <summary>소울스톤 아이템 목록.</summary>
    public List<SoulStoneItem> soulStoneItemList
    {
        get { return soulStoneItemList_; }
    }
    private TorraLorInt _max_friendship_point = new TorraLorInt(0);
    /// <summary>인연쌓기 포인트.</summary>
    public int max_friendship_point
    {
        get { return _max_friendship_point.get(); }
        set { _max_friendship_point.set(value); }
    }

    private TorraLorInt _max_today_friendship_pnt = new TorraLorInt(0);
    /// <summary>인연쌓기 포인트.</summary>
    public int max_today_friendship_pnt
    {
        get { return _max_today_friendship_pnt.get(); }
        set { _max_today_friendship_pnt.set(value); }
    }

    /// <summary>
    /// Read by IsViewSpecialPackage through FriendManager.instance.myData; its SupportEnable and
    /// SupportTime decide the first half of that check.
    /// </summary>
    private NewbieSupportData _newbieSupportData = new NewbieSupportData();
    /// <summary>초보 유저 지원 정보.</summary>
    public NewbieSupportData newbieSupportData
    {
        get { return _newbieSupportData; }
    }

    private AutoEnchantData autoEnchantData_ = new AutoEnchantData();
    /// <summary>자동 강화 재료 아이템. 임시 코드.</summary>
    public AutoEnchantData autoEnchantData
    {
        get { return autoEnchantData_; }
    }

    private DiceEventInfo diceEventInfo_ = new DiceEventInfo();
    /// <summary>주사위 이벤트 정보</summary>
    public DiceEventInfo diceEventInfo
    {
        get { return diceEventInfo_; }
    }

    private TaegeukgiEventInfo taegeukgiEventInfo_ = new TaegeukgiEventInfo();
    /// <summary>태극 이벤트 정보</summary>
    public TaegeukgiEventInfo taegeukgiEventInfo
    {
        get { return taegeukgiEventInfo_; }
    }

    /// <summary>
    /// Keyed by an int id. The property exposes this same dictionary, so callers fill and clear it
    /// in place.
    /// </summary>
    private Dictionary<int, ShopBuyUserInfo> dailyBoxInfo_ = new Dictionary<int, ShopBuyUserInfo>();
    /// <summary>일일 한정 상품 목록</summary>
    public Dictionary<int, ShopBuyUserInfo> dailyBoxInfo
    {
        get { return dailyBoxInfo_; }
    }
    
    /// <summary>
    /// Capacity 9 only presizes the list; it holds no entries until callers add them, and nothing
    /// here caps its length.
    /// </summary>
    private List<long> arenaCsnList_ = new List<long>(9);
    /// <summary>아레나 캐릭터</summary>
    public List<long> arenaCsnList { get { return arenaCsnList_; } }

    /// <summary>
    /// Capacity 3 presizes the list, with the same rule as the arena character list above.
    /// </summary>
    private List<long> arenaPetcsnList_ = new List<long>(3);
    /// <summary>아레나 펫</summary>
    public List<long> arenaPetcsnList { get { return arenaPetcsnList_; } }

    /// <summary>
    /// Starts empty and is exposed read-only as a reference; callers change its contents directly.
    /// </summary>
    private List<long> captureCsnList_ = new List<long>();
    /// <summary>포획한 영혼 CSN</summary>
    public List<long> captureCsnList { get { return captureCsnList_; } }
    /** @brief 포획영혼 최애 펫 넘김 */
    public long capturePetCsn { get { return capturePetCsn_; } set { capturePetCsn_ = value; } }

    /// <summary>
    /// Presized to FUSION_PICKUP_COUNT but starts empty; Count is 0 until entries are added.
    /// </summary>
    private List<int> fusionPickupList_ = new List<int>(CommonConst.FUSION_PICKUP_COUNT);
    /// <summary>7성 Mix로 인해 지정된 픽업 목록</summary>
    public List<int> fusionPickupList { get { return fusionPickupList_; } }

    private TorraLorInt _grade7char_recompose_price = new TorraLorInt(0);
    /// <summary>
    /// 리잰 가격
    /// DB에서 보내주는 값은 7성으로 한정 (바뀔일은 없지만 이후 다른성급도 가능함)
    /// 이후 마스터리나 RWB에서 꾸준한 변동이 있을시에는 클라쪽에 쉽게 수정할 수 있도록
    /// 하드 코딩은 지양(정 하드코딩시에 최대한 상수로 관리 하시기를 부탁드림).
    /// </summary>
    public int grade7char_recompose_price
    {
        get { return _grade7char_recompose_price.get(); }
        set { _grade7char_recompose_price.set(value); }
    }

    /// <summary>
    /// Returns true when either special-package condition holds. Both checks read the
    /// FriendManager.instance.myData instance, not this object, so calling it on another MyData
    /// instance gives the answer for that shared instance.
    /// </summary>
    public bool IsViewSpecialPackage()
    {
        bool isUndertemple = false;
        bool isDormant = false;

        // First condition: newbie support is enabled and its SupportTime timer has not ended.
        if(FriendManager.instance.myData.newbieSupportData.SupportEnable &&
            !FriendManager.instance.myData.newbieSupportData.SupportTime.IsTimeEnd())
        {
            isUndertemple = true;
        }

        // Second condition needs all three at once: the dormant-user flag, a user_type equal to
        // "dormant" (string.Equals on strings is an ordinal, case-sensitive match), and a
        // user-type timer on TimerManager that has not ended. user_type starts as string.Empty, so
        // the Equals call only fails if null is assigned to it.
        if (FriendManager.instance.myData.is_dormant_user &&
            FriendManager.instance.myData.user_type.Equals("dormant") &&
            !TimerManager.instance.UserTypeEndTimer.IsTimeEnd())
        {
            isDormant = true;
        }

        // Both checks always run before this combined result is returned, because no branch
        // returns early.
        return isUndertemple || isDormant;
    }

    /// <summary>
    /// Stored as an int with 0 and 1 as the documented values, not as a bool.
    /// </summary>
    private TorraLorInt sell_character_multiple_enabled_ = new TorraLorInt(0);

    /// <summary>
    /// 정리 모드 복수 판매 지원 가능 여부 <br/>
    /// 0 - 불가능 </br>
    /// 1 - 가능 </br>
    /// </summary>
    public int sell_character_multiple_enabled
    {
        get { return sell_character_multiple_enabled_.get(); }
        set { sell_character_multiple_enabled_.set(value); }
    }

    private TorraLorInt all_sell_character_grades_ = new TorraLorInt(0);

    /// <summary>
    /// 캐릭터 일괄 판매 가능 등급 <br/>
    /// 0 - 모든 등급 </br>
    /// 1 - 1성 </br>
    /// 2 - 2성 </br>
    /// 3 - 3성 </br>
    /// 4 - 4성 </br>
    /// 5 - 5성 </br>
    /// </summary>
    public int all_sell_character_grades
    {
        get { return all_sell_character_grades_.get(); }
        set { all_sell_character_grades_.set(value); }
    }

    private TorraLorInt all_sell_pet_grades_ = new TorraLorInt(0);
    /// <summary>
    /// 펫 일괄 판매 가능 등급 <br/>
    /// 0 - 모든 등급 </br>
    /// 1 - 1성 </br>
    /// 2 - 2성 </br>
    /// 3 - 3성 </br>
    /// 4 - 4성 </br>
    /// 5 - 5성 </br>
    /// </summary>
    public int all_sell_pet_grades
    {
        get { return all_sell_pet_grades_.get(); }
        set { all_sell_pet_grades_.set(value); }
    }

    /// <summary>
    /// Wrapped bless count; its setter also updates cacheCrackBlessCount.
    /// </summary>
    private TorraLorInt _crackBlessCount = new TorraLorInt(0);
    /// <summary> 축복 수량 </summary>
    public int crackBlessCount
    {
        get { return _crackBlessCount.get(); }
        set
        {
            // Every assignment through crackBlessCount is copied into the public
            // cacheCrackBlessCount. That cache can still be written on its own afterwards, and
            // then it no longer matches the wrapped value.
            _crackBlessCount.set(value);
            cacheCrackBlessCount = value;
        }
    }

    /// <summary>
    /// Starts at 300 until a loaded value is set.
    /// </summary>
    private TorraLorInt _crackBlessLimitCount = new TorraLorInt(300);
    /// <summary> 축복 최대 보유량 </summary>
    public int crackBlessLimitCount
    {
        get { return _crackBlessLimitCount.get(); }
        set { _crackBlessLimitCount.set(value); }
    }

    private List<CrackBlessTarget> _crackBlessTargets = new List<CrackBlessTarget>();
    /// <summary> 축복 가능 대상 Character, Group </summary>
    public List<CrackBlessTarget> crackBlessTargets
    {
        get { return _crackBlessTargets; }
    }
    /// <summary> 축복 가능 대상 캐릭터, 그룹 추가 </summary>
    public void AddCrackBlessTarget(CrackBlessTarget.TYPE type_, int id_)
    {
        // Appends without checking for an existing target with the same type and id, so adding one
        // twice gives two entries.
        _crackBlessTargets.Add(new CrackBlessTarget(type_, id_));
    }
    public void ClearCrackBlessTarget()
    {
        _crackBlessTargets.Clear();
    }
    /// <summary>
    /// Moves GROUP targets ahead of all other types. List.Sort is not stable, so entries of the
    /// same type can come out in a different relative order than they were added.
    /// </summary>
    public void SortCrackBlessTarget()
    {
        // Lists with 0 or 1 entries are left as they are.
        if (1 < _crackBlessTargets.Count)
        {
            _crackBlessTargets.Sort((a, b) =>
            {
                // Comparator: when the types differ, the GROUP side sorts first. For example,
                // comparing a GROUP entry a with any other type b returns -1.
                if (a.type != b.type)
                {
                    if (a.type == CrackBlessTarget.TYPE.GROUP)
                    {
                        return -1;
                    }
                    else if (b.type == CrackBlessTarget.TYPE.GROUP)
                    {
                        return 1;
                    }
                }

                // Same type, or two different types neither of which is GROUP, compare as equal.
                return 0;
            });
        }
    }

    /** 시크릿 이벤트 - 누적카운트, 황금균열 보유권 수량 */
    private TorraLorInt event_golden_crack_total_play_cnt_ = new TorraLorInt();
    /// <summary>
    /// The golden crack total and current play counts are two separate wrapped ints; nothing in
    /// this class links or resets them together.
    /// </summary>
    public int event_golden_crack_total_play_cnt
    {
        get { return event_golden_crack_total_play_cnt_.get(); }
        set { event_golden_crack_total_play_cnt_.set(value); }
    }
    private TorraLorInt event_golden_crack_play_cnt_ = new TorraLorInt();
    public int event_golden_crack_play_cnt
    {
        get { return event_golden_crack_play_cnt_.get(); }
        set { event_golden_crack_play_cnt_.set(value); }
    }
    private TorraLorInt exchange_gacha_gold_ = new TorraLorInt();
    /* 청어 이벤트의 청어 재화는 work->exchange_gacha_gold 컬럼을 이용한다 */
    public int exchange_gacha_gold
    {
        get { return exchange_gacha_gold_.get(); }
        set { exchange_gacha_gold_.set(value); }
    }

    /** 펫(혼령) 각인비용 - 소유하고 있는 펫을 강화합니다 */
    private TorraLorInt enchant_pet_sprite_price_ = new TorraLorInt(500000);
    /// <summary>
    /// Default enchant price of 500000 comes from the wrapper's initial value until a loaded value
    /// replaces it.
    /// </summary>
    public int enchant_pet_sprite_price
    {
        get { return enchant_pet_sprite_price_.get(); }
        set { enchant_pet_sprite_price_.set(value); }
    }

    /** 유저이벤트평가전:강화 기준청정 스테이지 */
    private TorraLorInt event_descent_clear_id_ = new TorraLorInt(0);
    public int event_descent_clear_id
    {
        get { return event_descent_clear_id_.get(); }
        set { event_descent_clear_id_.set(value); }
    }

    /// <summary>
    /// Same total and current pair pattern as the golden crack counters, for the lippin event.
    /// </summary>
    private TorraLorInt event_lippin_total_play_cnt_ = new TorraLorInt();
    public int event_lippin_total_play_cnt
    {
        get { return event_lippin_total_play_cnt_.get(); }
        set { event_lippin_total_play_cnt_.set(value); }
    }
    private TorraLorInt event_lippin_play_cnt_ = new TorraLorInt();
    public int event_lippin_play_cnt
    {
        get { return event_lippin_play_cnt_.get(); }
        set { event_lippin_play_cnt_.set(value); }
    }

    /** 길드 토벌전 보상 시즌 정보 */
    public GuildRaidSeasonData_Expansion guildRaidSeasonData
    {
        get { return mGuildRaidSeasonData; }
        set { mGuildRaidSeasonData = value; }
    }

    /// <summary>
    /// These four wrappers have no access modifier, so they are private. Limit starts at 5, play
    /// count at 0, and the two charge counts at CommonData defaults that GuildRaidChargeCountReset
    /// restores.
    /// </summary>
    TorraLorInt mGuildRaidLimitPlayCount  = new TorraLorInt(5);
    TorraLorInt mGuildRaidPlayCount       = new TorraLorInt(0);
    TorraLorInt mGuildRaidUseChargeCount  = new TorraLorInt(CommonData.defaultGuildRaidUseChargeCount);
    TorraLorInt mGuildRaidTotalChargeCount= new TorraLorInt(CommonData.defaultGuildRaidTotalChargeCount);
    
    public int guildRaidLimitPlayCount
    { 
        get { return mGuildRaidLimitPlayCount.get(); }
        set { mGuildRaidLimitPlayCount.set(value); }
    }

    public int guildRaidPlayCount
    {
        get { return mGuildRaidPlayCount.get(); }
        set { mGuildRaidPlayCount.set(value); }
    }

    public int guildRaidUseChargeCount
    {
        get { return mGuildRaidUseChargeCount.get(); }
        set { mGuildRaidUseChargeCount.set(value); }
    }

    public int guildRaidTotalChargeCount
    {
        get { return mGuildRaidTotalChargeCount.get(); }
        set { mGuildRaidTotalChargeCount.set(value); }
    }

    /// <summary>
    /// Derived from the charge counts rather than stored.
    /// </summary>
    public int guildRaidRemainPlayCount
    {
        get
        {
            // Integer division truncates toward zero. Example: total 500 and use 120 give 380 /
            // 100 = 3; if use is larger than total, -50 / 100 also gives 0.
            return (guildRaidTotalChargeCount - guildRaidUseChargeCount) / 100;
        }
    }

    /// <summary>
    /// Restores both charge counts to their CommonData defaults and logs the new values. Limit and
    /// play count are not touched.
    /// </summary>
    public void GuildRaidChargeCountReset()
    {
        guildRaidTotalChargeCount   = CommonData.defaultGuildRaidTotalChargeCount;
        guildRaidUseChargeCount     = CommonData.defaultGuildRaidUseChargeCount;

        Debug.Log(string.Format("Guild Raid Charge Count Reset - total charge count : {0}, use charge count : {1}", guildRaidTotalChargeCount, guildRaidUseChargeCount));
    }

    /// <summary>
    /// Entrance table built with QuickLinkTypeCompare as its key comparer. It holds only the types
    /// passed to SetEntranceInfo.
    /// </summary>
    Dictionary<QUICK_LINK_TYPE, bool> mEntranceInfoTable = new Dictionary<QUICK_LINK_TYPE, bool>(new QuickLinkTypeCompare());

    /// <summary>
    /// Clears only the entrance table; every other field keeps its value.
    /// </summary>
    public void Destroy()
    {
        if (!(mEntranceInfoTable).IsNullOrEmpty())
        {
            mEntranceInfoTable.Clear();
        }
    }

    /// <summary>
    /// Insert-or-overwrite: a new type is added, and an existing type has its value replaced.
    /// Repeated calls for the same type keep a single entry.
    /// </summary>
    public void SetEntranceInfo(QUICK_LINK_TYPE type, bool value)
    {
        // Guard for a null table; in that case the call does nothing.
        if (null == mEntranceInfoTable)
            return;

        if (mEntranceInfoTable.ContainsKey(type))
        {
            mEntranceInfoTable[type] = value;
        }
        else 
        {
            mEntranceInfoTable.Add(type, value);
        }
    }

    /// <summary>
    /// Returns false both for a type that was never set and for a type set to false, so callers
    /// cannot tell the two apart.
    /// </summary>
    public bool GetEntranceInfo(QUICK_LINK_TYPE type)
    {
        if (null == mEntranceInfoTable)
            return false;

        if (!mEntranceInfoTable.ContainsKey(type))
        {
            return false;
        }

        return mEntranceInfoTable[type];
    }
    
    #endregion

    /// <summary>
    /// Key comparer for the entrance table: two keys are equal when == holds, and the hash is the
    /// enum's underlying int value, so each enum value maps to exactly one table entry.
    /// </summary>
    public class QuickLinkTypeCompare : IEqualityComparer<QUICK_LINK_TYPE>
    {
        bool IEqualityComparer<QUICK_LINK_TYPE>.Equals(QUICK_LINK_TYPE x, QUICK_LINK_TYPE y)
        {
            return (x == y);
        }

        int IEqualityComparer<QUICK_LINK_TYPE>.GetHashCode(QUICK_LINK_TYPE obj)
        {
            // Example: an enum member with underlying value 7 hashes to 7.
            return (int)obj;
        }
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////

    #region NM파라메터 소스//-----------------------------------------------------------
    private TorraLorLong now_ = new TorraLorLong();
    /// <summary>
    /// Time values held as longs in wrappers. This class only stores them; nothing here advances,
    /// compares or derives them.
    /// </summary>
    private TorraLorLong next0am_ = new TorraLorLong();
    private TorraLorLong nextsunday0am_ = new TorraLorLong();
    private TorraLorLong nextmonthdayone0am_ = new TorraLorLong();
    private TorraLorLong nexthalfmonthdayone0am_ = new TorraLorLong();
    /** 
	* @brief NM파라메터
	*/
    public long now { get { return now_.get();} set { now_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public long next0am { get { return next0am_.get();} set { next0am_.set(value); } }


    /**
	* @brief NM파라메터
	*/
    public long nextsunday0am { get { return nextsunday0am_.get();} set { nextsunday0am_.set(value); } }


    /**
	* @brief NM파라메터
	*/
    public long nextmonthdayone0am { get { return nextmonthdayone0am_.get();} set { nextmonthdayone0am_.set(value); } }


    /**
	* @brief NM파라메터
	*/
    public long nexthalfmonthdayone0am { get { return nexthalfmonthdayone0am_.get();} set { nexthalfmonthdayone0am_.set(value); } }
    #endregion

    /**
	* @brief NM파라메터
	*/
    private TorraLorLong raid_clear_count_reset_dt_ = new TorraLorLong(); //보스 레이드 보상 수령 시간
    /// <summary>
    /// Wrapped timestamp. Like the other raid values below, it is written by callers and not
    /// derived here.
    /// </summary>
    public long raid_clear_count_reset_dt { get { return raid_clear_count_reset_dt_.get();} set { raid_clear_count_reset_dt_.set(value); } }


    private TorraLorLong raid_point_ = new TorraLorLong();
    public long raid_point { get { return raid_point_.get();} set { raid_point_.set(value); } }



    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_clear_count_ = new TorraLorInt();
    /// <summary>
    /// Used with raid_clear_limit by GetRaidPlayableCount.
    /// </summary>
    public int raid_clear_count { get { return raid_clear_count_.get();} set { raid_clear_count_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_limit_grade_ = new TorraLorInt();
    public int raid_limit_grade { get { return raid_limit_grade_.get();} set { raid_limit_grade_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_clear_limit_ = new TorraLorInt();
    /// <summary>
    /// Upper bound used by GetRaidPlayableCount.
    /// </summary>
    public int raid_clear_limit { get { return raid_clear_limit_.get();} set { raid_clear_limit_.set(value); } }
    /// <summary>
    /// Plain dictionary from stage index to coin cost, filled through SetRaidNeedCoin and read
    /// through GetNeedCoin.
    /// </summary>
    private Dictionary<int, int> raid_need_coin_ = new Dictionary<int, int>();
    /**
	* @brief NM파라메터
	*/

    private TorraLorInt raid_clear_count_reset_count_ = new TorraLorInt();
    public int raid_clear_count_reset_count { get { return raid_clear_count_reset_count_.get();} set { raid_clear_count_reset_count_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    
    private TorraLorInt raid_rotation_reset_dt_ = new TorraLorInt();        /// <summary>몬스터 토벌전 난이도 초기화 시간 hour</summary>
    public int raid_rotation_reset_dt { get { return raid_rotation_reset_dt_.get();} set { raid_rotation_reset_dt_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    private int _raid_rotation_reset_weekday = -1;                      /// <summary>몬스터 토벌전 난이도 초기화 할 요일</summary>
    /// <summary>
    /// Plain int starting at -1, not wrapped like its neighbours; the same applies to the
    /// weekday-time field below.
    /// </summary>
    public int raid_rotation_reset_weekday { get { return _raid_rotation_reset_weekday; } set { _raid_rotation_reset_weekday = value; } }

    /**
	* @brief NM파라메터
	*/
    private int _raid_rotation_reset_weekday_time = -1;                 /// <summary>몬스터 토벌전 난이도 초기화 할 요일 시간 </summary>
    public int raid_rotation_reset_weekday_time { get { return _raid_rotation_reset_weekday_time; } set { _raid_rotation_reset_weekday_time = value; } }
    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_rotation_ = new TorraLorInt();                 /// <summary>몬스터 토벌전 현재 시즌(0, 1, 2 !!! 서버에서 0, 1, 2로 오고 있음. 사용자는 화면 아래에 1, 2, 3로 보여줌</summary>

    public int raid_rotation { get { return raid_rotation_.get();} set { raid_rotation_.set(value); } }
    /// <summary>몬스터 토벌전 오픈 여부</summary>
    private TorraLorInt raid_enabled_ = new TorraLorInt();
    /// <summary>
    /// Stored as an int rather than a bool.
    /// </summary>
    public int raid_enabled { get { return raid_enabled_.get();} set { raid_enabled_.set(value); } }
    /// <summary>
    /// bossraid_pause_enabled is overwritten by SetRaidPlayInfo; awraid_pause_enabled is not
    /// touched there and keeps its true default until assigned elsewhere.
    /// </summary>
    public bool bossraid_pause_enabled = true;
    public bool awraid_pause_enabled = true;

    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_clear_count_refresh_cap_ = new TorraLorInt();
    public int raid_clear_count_refresh_cap { get { return raid_clear_count_refresh_cap_.get();} set { raid_clear_count_refresh_cap_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    private TorraLorInt raid_clear_count_reset_cost_ = new TorraLorInt();
    public int raid_clear_count_reset_cost { get { return raid_clear_count_reset_cost_.get();} set { raid_clear_count_reset_cost_.set(value); } }

    /**
	* @brief NM파라메터
	*/

    private TorraLorInt raid_master_hashcode_ = new TorraLorInt(-1);
    /// <summary>
    /// Starts at -1 until a loaded value is set.
    /// </summary>
    public int raid_master_hashcode { get { return raid_master_hashcode_.get();} set { raid_master_hashcode_.set(value); } }

    /// <summary>
    /// Raid play entries keyed by the int raid type: 0 for BossRaid and 1 for AWRaid, matching the
    /// RaidType enum.
    /// </summary>
    Dictionary<int, RaidPlayInfo> raidPlayInfo_ = new Dictionary<int ,RaidPlayInfo>();
    
    /// <summary>
    /// Returns the live dictionary that SetRaidPlayInfo clears and refills, so a caller's reference
    /// sees each rebuild.
    /// </summary>
    public Dictionary<int, RaidPlayInfo> raidPlayInfo
    {
        get { return raidPlayInfo_; }
    }
    /// <summary>
    /// The login's raid play info (the shape of the raid status reply's raidPlayInfo): an entry a
    /// raid type, which the status reply then updates, and the raids' play limits.
    /// </summary>
    public void SetRaidPlayInfo(WWWBossRaidPacket.Status.RaidPlayInfo info)
    {
        // The limits and pause flag are copied before the table is rebuilt.
        bossraid_play_limit = info.raid_play_limit;
        awraid_play_limit = info.awaken_raid_play_limit;
        bossraid_pause_enabled = info.pause_enabled;
        // Clearing first means a raid type missing from this packet no longer has an entry
        // afterwards.
        raidPlayInfo_.Clear();
        // Each packet item becomes a new RaidPlayInfo whose wrapped fields are filled one by one.
        foreach (WWWBossRaidPacket.Status.RaidInfoList item in info.raidInfoList)
        {
            RaidPlayInfo data = new RaidPlayInfo();
            data.raid_type = item.raid_type;
            data.raid_play_count = item.raid_play_count;
            data.raid_tot_play_count = item.raid_tot_play_count;
            data.raid_play_count_reset_dt = item.raid_play_count_reset_dt;
            data.raid_next_stage_dt = item.raid_next_stage_dt;
            data.raid_base_stage = item.raid_base_stage;
            // The indexer overwrites, so if two items share a raid_type the later one wins instead
            // of throwing.
            raidPlayInfo_[item.raid_type] = data;
        }
    }
    /// <summary>
    /// Casts the enum to its int key. Returns null when no entry exists for that type.
    /// </summary>
    public RaidPlayInfo GetRaidPlayInfo(RaidType raidType)
    {
        RaidPlayInfo rai = null;
        // TryGetValue sets rai to null on a miss, so the return needs no extra check.
        raidPlayInfo_.TryGetValue((int)raidType, out rai);

        return rai;
    }
    /// <summary>
    /// Maps a stage index to a raid type. BOSSRAID_STAGEINDEX[0] or [1] gives 0 and [2] gives 1.
    /// When the stage is not [0] or [1], element [2] is read, so the array needs at least three
    /// entries.
    /// </summary>
    public RaidPlayInfo GetRaidPlayInfo(int stage)
    {
        int type = -1;

        if(stage == CommonConst.BOSSRAID_STAGEINDEX[0] || stage == CommonConst.BOSSRAID_STAGEINDEX[1])
        {
            type = 0;
        }
        else if (stage == CommonConst.BOSSRAID_STAGEINDEX[2])
        {
            type = 1;
        }

        RaidPlayInfo rai = null;
        // An unmatched stage keeps type -1, and the lookup then returns null unless an entry keyed
        // -1 exists.
        raidPlayInfo_.TryGetValue(type, out rai);

        return rai;
    }
    /// <summary>
    /// GameMode.BossRaid maps to key 0 and GameMode.AWRaid to key 1. Any other mode looks up -1 and
    /// normally gets null.
    /// </summary>
    public RaidPlayInfo GetRaidPlayInfo(GameMode gameMode)
    {
        int type = -1;

        if (gameMode == GameMode.BossRaid)
        {
            type = 0;
        }
        else if (gameMode == GameMode.AWRaid)
        {
            type = 1;
        }

        RaidPlayInfo rai = null;
        raidPlayInfo_.TryGetValue(type, out rai);

        return rai;
    }

    /// <summary>
    /// Per-raid-type play record, with each number kept in a wrapper. SetRaidPlayInfo creates new
    /// instances rather than updating old ones.
    /// </summary>
    public class RaidPlayInfo
    {
        private TorraLorInt raid_type_ = new TorraLorInt();
        private TorraLorInt raid_tot_play_count_ = new TorraLorInt();
        private TorraLorInt raid_play_count_ = new TorraLorInt();
        private TorraLorLong raid_play_count_reset_dt_ = new TorraLorLong();
        private TorraLorInt raid_base_stage_ = new TorraLorInt(0);
        private TorraLorLong raid_next_stage_dt_ = new TorraLorLong();
        /// <summary>
        /// Cache for the texture path, built on first read.
        /// </summary>
        private string mOpenContentsTexturename = string.Empty;

        public int raid_type { get { return raid_type_.get(); } set { raid_type_.set(value); } }
        public int raid_tot_play_count { get { return raid_tot_play_count_.get(); } set { raid_tot_play_count_.set(value); } }
        public int raid_play_count { get { return raid_play_count_.get(); } set { raid_play_count_.set(value); } }
        public long raid_play_count_reset_dt { get { return raid_play_count_reset_dt_.get(); } set { raid_play_count_reset_dt_.set(value); } }
        public int raid_base_stage { get { return raid_base_stage_.get(); } set { raid_base_stage_.set(value); } }
        public long raid_next_stage_dt { get { return raid_next_stage_dt_.get(); } set { raid_next_stage_dt_.set(value); } }

        /// <summary>
        /// Built once from raid_base_stage and then cached. A later change to raid_base_stage does
        /// not change the cached path.
        /// </summary>
        public string openContentsTexturename
        {
            get
            {
                // Example: with raid_base_stage 3 on first read, the path ends in raid_3.png, and
                // it stays that value afterwards.
                if (mOpenContentsTexturename.IsNullOrEmpty())
                {
                    mOpenContentsTexturename = string.Format("ui/lobby_main/manu_Adventure_raid_{0}.png", raid_base_stage);
                }
                return mOpenContentsTexturename;
            }
        }
    }

    /// <summary>
    /// Values 0 and 1 are the dictionary keys used by every GetRaidPlayInfo overload.
    /// </summary>
    public enum RaidType
    {
        BossRaid = 0,
        AWRaid = 1,
    }
    /**
	* @brief NM파라메터
	*/

    private TorraLorInt bossraid_play_limit_ = new TorraLorInt();
    public int bossraid_play_limit { get { return bossraid_play_limit_.get(); } set { bossraid_play_limit_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    private TorraLorInt awraid_play_limit_ = new TorraLorInt();
    public int awraid_play_limit { get { return awraid_play_limit_.get(); } set { awraid_play_limit_.set(value); } }

    /// <summary>
    /// Limit minus clears, with no clamping. Example: limit 10 and count 3 give 7; a count above
    /// the limit gives a negative result.
    /// </summary>
    public int GetRaidPlayableCount()
    {
        return raid_clear_limit - raid_clear_count;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate stage key, so RaidNeedCoinClear must
    /// run before the table is refilled.
    /// </summary>
    public void SetRaidNeedCoin(int a_key, int a_value)
    {
        raid_need_coin_.Add(a_key, a_value);
    }

    public void RaidNeedCoinClear()
    {
        raid_need_coin_.Clear();
    }

    /// <summary>
    /// Returns the coin cost for a stage, or -1 when the stage has no entry.
    /// </summary>
    public int GetNeedCoin(int a_stageindex)
    {
        int needCoin = -1;
        if (!raid_need_coin_.TryGetValue(a_stageindex, out needCoin))
        {
            // TryGetValue writes 0 into needCoin on a miss, so -1 has to be set again here.
            needCoin = -1;
        }
        return needCoin;
    }

    //-----------------

    public string pid = string.Empty;
    /// <summary>
    /// Identity and macro strings start as string.Empty, not null.
    /// </summary>
    public string sid = string.Empty;
    
    public string nick = string.Empty;
    public string macroText1 = string.Empty;
    public string macroText2 = string.Empty;
    public string macroText3 = string.Empty;		//command
    public string macroText4 = string.Empty;		///< 클라에서는 편대 이름 저장
    

    #region NM파라메터 소스//-----------------------------------------------------------
    /// <summary>
    /// Backing wrappers for the account and play values below. Some start nonzero (maxlife_ 5,
    /// max_friends_ 50, and stage_ and despair_stage_ at fixed stage indices), so reads before the
    /// first load return those values.
    /// </summary>
    private TorraLorLong usn_ = new TorraLorLong();
    private TorraLorLong csn_ = new TorraLorLong();
    private TorraLorLong slot2csn_ = new TorraLorLong();
    private TorraLorLong slot3csn_ = new TorraLorLong();
    private TorraLorLong slotPetcsn_ = new TorraLorLong();
    private TorraLorInt coin_ = new TorraLorInt();
    private TorraLorInt life_ = new TorraLorInt();
    private TorraLorInt maxlife_ = new TorraLorInt(5);
    private TorraLorInt cash_ = new TorraLorInt();
    private TorraLorInt friendship_ = new TorraLorInt();
    private TorraLorInt max_friends_ = new TorraLorInt(50);
    private TorraLorInt bestscore_ = new TorraLorInt();
    private TorraLorInt stage_ = new TorraLorInt(10101);
    private TorraLorInt heaven_stage_ = new TorraLorInt(0);
    private TorraLorInt orient_stage_ = new TorraLorInt(0);
    private TorraLorInt borderline_stage_ = new TorraLorInt(0);
    private TorraLorInt chaos_stage_ = new TorraLorInt(0);
    private TorraLorInt despair_stage_ = new TorraLorInt(910101);
    private TorraLorInt level1_stage_ = new TorraLorInt(0);
    private TorraLorInt level2_stage_ = new TorraLorInt(0);
    private TorraLorInt level3_stage_ = new TorraLorInt(0);
    private TorraLorInt randomitemid_ = new TorraLorInt();
    private TorraLorInt pvprandomitemid_ = new TorraLorInt();
    private TorraLorInt max_silverstar_life_ = new TorraLorInt();
    private TorraLorInt silverstar_life_ = new TorraLorInt();
    private TorraLorInt pvpsilverstarrandomitemid_ = new TorraLorInt();
    private TorraLorInt pvpfriendrandomitemid_ = new TorraLorInt();
    private TorraLorInt equipoff_ = new TorraLorInt();
    private TorraLorInt expUpLow_ = new TorraLorInt();
    private TorraLorInt expUpMiddle_ = new TorraLorInt();
    private TorraLorInt expUpHigh_ = new TorraLorInt();
	/**
	* @brief NM파라메터
	*/
    public long usn { get { return usn_.get();} set { usn_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public long csn { get { return csn_.get();} set { csn_.set(value); } }


    /** 슬롯 2 csn */
    public long slot2csn { get { return slot2csn_.get(); } set { slot2csn_.set(value); } }


    /** 슬롯 3 csn */
    public long slot3csn { get { return slot3csn_.get(); } set { slot3csn_.set(value); } }


    /** 펫 슬롯 csn */
    public long slotPetcsn { get { return slotPetcsn_.get(); } set { slotPetcsn_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int coin
    {
        // Returns the stored amount minus SharedData.GetOneshotItemPrice(). Example: raw 1000 with
        // a price of 200 reads as 800. The setter stores its value unchanged, so coin = coin + 10
        // stores 810 in that case.
        get { return coin_.get() - SharedData.GetOneshotItemPrice(); }
        set { coin_.set(value); }
    }

    /** @브진에서 진짜 원본의 골드량 반환 */
    public int GetCoin()
    {
        // Returns the stored amount with no price subtracted.
        return coin_.get();
    }

    /**
	* @brief NM파라메터
	*/
    public int life { get { return life_.get();} set { life_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int maxlife { get { return maxlife_.get();} set { maxlife_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int cash { get { return cash_.get();} set { cash_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int friendship { get { return friendship_.get();} set { friendship_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int max_friends { get { return max_friends_.get();} set { max_friends_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int bestscore { get { return bestscore_.get();} set { bestscore_.set(value); } }

    /** @brief NM파라메터 */
    public int stage { get { return stage_.get(); } set { stage_.set(value); } }
    /** @brief NM파라메터 */
    public int heaven_stage { get { return heaven_stage_.get(); } set { heaven_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int orient_stage { get { return orient_stage_.get(); } set { orient_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int borderline_stage { get { return borderline_stage_.get(); } set { borderline_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int chaos_stage { get { return chaos_stage_.get(); } set { chaos_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int despair_stage { get { return despair_stage_.get(); } set { despair_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int level1_stage { get { return level1_stage_.get();} set { level1_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int level2_stage { get { return level2_stage_.get();} set { level2_stage_.set(value); } }
    /** @brief NM파라메터 */
    public int level3_stage { get { return level3_stage_.get();} set { level3_stage_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int randomitemid { get { return randomitemid_.get();} set { randomitemid_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int pvprandomitemid { get { return pvprandomitemid_.get();} set { pvprandomitemid_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int max_silverstar_life { get { return max_silverstar_life_.get();} set { max_silverstar_life_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int silverstar_life { get { return silverstar_life_.get();} set { silverstar_life_.set(value); } }

    /** @brief NM파라메터 */
    public int pvpsilverstarrandomitemid { get { return pvpsilverstarrandomitemid_.get(); } set { pvpsilverstarrandomitemid_.set(value); } }

    /** @brief NM파라메터 */
    public int pvpfriendrandomitemid { get { return pvpfriendrandomitemid_.get(); } set { pvpfriendrandomitemid_.set(value); } }
    /**
	* @brief NM파라메터
	*/
    public int equipoff { get { return equipoff_.get();} set { equipoff_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int expUpLow { get { return expUpLow_.get();} set { expUpLow_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int expUpMiddle { get { return expUpMiddle_.get();} set { expUpMiddle_.set(value); } }

    /**
	* @brief NM파라메터
	*/
    public int expUpHigh { get { return expUpHigh_.get();} set { expUpHigh_.set(value); } }
    #endregion

    /// <summary>
    /// Never returns null to readers: a missing object is created on demand. The setter may still
    /// store null, and the next read then replaces it.
    /// </summary>
    public KakaoUserData kakaoUserData
    {
        get
        {
            // This also runs on reads that happen only inside checks such as isMessageBlocked, so
            // those checks can create the object too.
            if (_kakaoUserData == null)
            {
                Debug.LogWarning("빈 KakakoUserData 생성");
                // The new object is kept, so the warning is logged once per null-to-created
                // transition.
                _kakaoUserData = new KakaoUserData();
            }
            return _kakaoUserData;
        }

        set
        {
            _kakaoUserData = value;
        }
    }


    // << : 사교계 시뮬레이션 튜토리얼.
    private List<int> m_tutorialStep = new List<int>();

    /// <summary>
    /// Linear scan over the recorded steps. Returns false on an empty list.
    /// </summary>
    public bool isTutorialCleared(int a_step)
    {
        for (int idx = 0; idx < m_tutorialStep.Count; idx++)
        {
            if (a_step == m_tutorialStep[idx])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Appends without a duplicate check, so the same step can be recorded more than once.
    /// </summary>
    public void SetTutorialStep(int a_step)
    {
        m_tutorialStep.Add(a_step);
    }

    /// <summary>
    /// List.Remove deletes only the first match. Example: after SetTutorialStep(4) twice and one
    /// DeleteTutorialStep(4), isTutorialCleared(4) is still true.
    /// </summary>
    public bool DeleteTutorialStep(int a_step)
    {
        if (m_tutorialStep.Contains(a_step))
        {
            m_tutorialStep.Remove(a_step);
            return true;
        }
        else
        {
            return false;
        }
    }
    // >> : 사교계 시뮬레이션 튜토리얼.

    private TorraLorInt sell_grades_ = new TorraLorInt(0x0FFFFFFF);
    public int sell_item_grades
    {
        set { sell_grades_.set(value); }
        get { return sell_grades_.get(); }
    }

    //Icon Alarm.
    public int isStartGrowEvent = -1;

    private TorraLorInt friendship_helper_point_ = new TorraLorInt(0);
    public int friendship_helper_point
    {
        get { return friendship_helper_point_.get(); }
        set { friendship_helper_point_.set(value); }
    }

    #region TorraLorInt
    /// <summary>
    /// The three invite counters start at -1 rather than 0 until loaded values are set.
    /// </summary>
    private TorraLorInt invite_cnt_ = new TorraLorInt(-1);
    public int invite_cnt {
        set { invite_cnt_.set(value); }
        get { return invite_cnt_.get(); }
    }

    private TorraLorInt max_today_invite_cnt_ = new TorraLorInt(-1);
    public int max_today_invite_cnt {
        set { max_today_invite_cnt_.set(value); }
        get { return max_today_invite_cnt_.get(); }
    }

    private TorraLorInt today_invite_cnt_ = new TorraLorInt(-1);
    public int today_invite_cnt {
        set { today_invite_cnt_.set(value); }
        get { return today_invite_cnt_.get(); }
    }
    #endregion

    private TorraLorInt max_pvp_life_ = new TorraLorInt();
    public int max_pvp_life
    {
        get { return max_pvp_life_.get(); }
        set { max_pvp_life_.set(value); }
    }

    private TorraLorInt pvp_life_ = new TorraLorInt();
    public int pvp_life
    {
        get { return pvp_life_.get(); }
        set { pvp_life_.set(value); }
    }

    public int dormant_push_cooltime = 2592000;         /// <summary>30일 60 × 60 × 24 × 30 = 초</summary>

    private TorraLorInt boss_id_ = new TorraLorInt(0);
    public int boss_id
    {
        get { return boss_id_.get(); }
        set { boss_id_.set(value); }
    }

    private TorraLorInt max_boss_life_ = new TorraLorInt();
    public int max_boss_life
    {
        get { return max_boss_life_.get(); }
        set { max_boss_life_.set(value); }
    }

    private TorraLorInt boss_life_ = new TorraLorInt();
    public int boss_life
    {
        get { return boss_life_.get(); }
        set { boss_life_.set(value); }
    }

    private TorraLorInt mileage_pnt_ = new TorraLorInt();
    public int mileage_pnt
    {
        get { return mileage_pnt_.get(); }
        set { mileage_pnt_.set(value); }
    }

    #region Macro
    private TorraLorInt event_play_cnt_ = new TorraLorInt();
    public int event_play_cnt {
        set { event_play_cnt_.set(value); }
        get { return event_play_cnt_.get(); }
    }

    private TorraLorInt event_play_limit_ = new TorraLorInt();
    public int event_play_limit {
        set { event_play_limit_.set(value); }
        get { return event_play_limit_.get(); }
    }
    #endregion

    #region Attendance
    private TorraLorInt attendance_cnt_ = new TorraLorInt();
    public int attendance_cnt {
        set { attendance_cnt_.set(value); }
        get { return attendance_cnt_.get(); }
    }

    private TorraLorInt attendance_new_ = new TorraLorInt();
    public int attendance_new {
        set { attendance_new_.set(value); }
        get { return attendance_new_.get(); }
    }

    private TorraLorInt attendance_type_ = new TorraLorInt(-1);
    public int attendance_type {
        set { attendance_type_.set(value); }
        get { return attendance_type_.get(); }
    }
    #endregion

    #region Attendance_event
    private TorraLorInt attendance_event_cnt_ = new TorraLorInt();
    public int attendance_event_cnt {
        set { attendance_event_cnt_.set(value); }
        get { return attendance_event_cnt_.get(); }
    }

    private TorraLorInt attendance_event_new_ = new TorraLorInt();
    public int attendance_event_new {
        set { attendance_event_new_.set(value); }
        get { return attendance_event_new_.get(); }
    }

    private TorraLorInt attendance_event_type_ = new TorraLorInt(-1);
    public int attendance_event_type {
        set { attendance_event_type_.set(value); }
        get { return attendance_event_type_.get(); }
    }

    private TorraLorInt attendance_event_reward_ = new TorraLorInt();
    public int attendance_event_reward {
        set { attendance_event_reward_.set(value); }
        get { return attendance_event_reward_.get(); }
    }
    #endregion

	#region FORTUNE_COIN
    private TorraLorInt fortune_qty_ = new TorraLorInt();
    public int fortune_qty {
        set { fortune_qty_.set(value); }
        get { return fortune_qty_.get(); }
    }
	#endregion

    #region Chocolate
    private TorraLorInt send_chocolate_ = new TorraLorInt();
    public int send_chocolate {
        set { send_chocolate_.set(value); }
        get { return send_chocolate_.get(); }
    }

    private TorraLorInt recv_chocolate_ = new TorraLorInt();
    public int recv_chocolate {
        set { recv_chocolate_.set(value); }
        get { return recv_chocolate_.get(); }
    }
    #endregion

    #region Templeruin
    private TorraLorInt max_temple_life_ = new TorraLorInt();
    /// <summary>
    /// Exposed under basement names while stored in the temple-named wrappers, so searching for
    /// either name alone finds only half the pair.
    /// </summary>
    public int max_basement_life {
        set { max_temple_life_.set(value); }
        get { return max_temple_life_.get(); }
    }

    private TorraLorInt temple_life_ = new TorraLorInt();
    public int basement_life {
        set { temple_life_.set(value); }
        get { return temple_life_.get(); }
    }
    #endregion

    #region Anniversary
    private TorraLorInt anniversary_coin_ = new TorraLorInt();
    public int anniversary_coin {
        set { anniversary_coin_.set(value); }
        get { return anniversary_coin_.get(); }
    }
    #endregion

    #region Announce
    private TorraLorInt event_shop_special_point_ = new TorraLorInt();
    public int event_shop_special_point
    {
        set { event_shop_special_point_.set(value); }
        get { return event_shop_special_point_.get(); }
    }

    private TorraLorInt event_shop_special_cost_ = new TorraLorInt();
    public int event_shop_special_cost
    {
        set { event_shop_special_cost_.set(value); }
        get { return event_shop_special_cost_.get(); }
    }

    private TorraLorInt week_day_ = new TorraLorInt();
    public int week_day
    {
        set { week_day_.set(value); }
        get { return week_day_.get(); }
    }

    /// <summary>
    /// Created with the object and exposed read-only, so callers update its contents rather than
    /// replacing it.
    /// </summary>
    private DailyData dailyData_ = new DailyData();
    public DailyData dailyData
    {
        get { return dailyData_; }
    }
    #endregion

    /// <summary>
    /// list size는 슬롯 어는 정도로 소량 (20이하)
    /// </summary>
    public List<KeyValuePair<int, int>> char_slot_expand = new List<KeyValuePair<int, int>>();

    #region 온탑 캐릭터 보유 슬롯 관련 변수
    private TorraLorInt _vip_char_bonus_slot = new TorraLorInt(0);
    /// <summary>vip 등급에 따른 추가되는 슬롯</summary>
    public int vip_char_bonus_slot
    {
        set { _vip_char_bonus_slot.set(value); }
        get { return _vip_char_bonus_slot.get(); }
    }

    /// <summary>
    /// Starts at 220. It is replaced by each assignment and never accumulates.
    /// </summary>
    private TorraLorInt char_slot_max_ = new TorraLorInt(220);
    /// <summary>서버에서 받은 현재 슬롯 최대값 (매번 갱신당함)</summary>
    public int char_slot_max
    {
        set { char_slot_max_.set(value); }
        get { return char_slot_max_.get(); }
    }

    /// <summary>최종 슬롯 최대값 (vip 포함)</summary>
    public int max_inventory_character
    {
        // Computed on every read. Example: char_slot_max 220 plus vip_char_bonus_slot 10 gives
        // 230.
        get { return (char_slot_max + vip_char_bonus_slot); }
    }

    /// <summary>
    /// Starts at 110 until a loaded value is set.
    /// </summary>
    private TorraLorInt total_inventory_character_ = new TorraLorInt(110);
    /// <summary>총 슬롯</summary>
    public int total_inventory_character
    {
        set { total_inventory_character_.set(value); }
        get { return total_inventory_character_.get(); }
    }
    #endregion

    /// <summary>장비 인벤토리 관련 변수</summary>
    public ExpandInventorySlot inventory_equipment_info = new ExpandInventorySlot(); 
    /// <summary>
    /// Starts at 100 until a loaded value is set.
    /// </summary>
    private TorraLorInt total_inventory_soulstone_ = new TorraLorInt(100);
    /// <summary>장비 보유 가능한 최대 갯수</summary>
    public int total_inventory_soulstone
    {
        set { total_inventory_soulstone_.set(value); }
        get { return total_inventory_soulstone_.get(); }
    }

    /// <summary>펫 인벤토리 관련 변수</summary>
    public ExpandInventorySlot inventory_pet_info = new ExpandInventorySlot();

    #region Announce
    private TorraLorInt event_stageIndex_ = new TorraLorInt();
    /// <summary>이벤트 월드 최대 도달치</summary>
    public int event_stageIndex
    {
        set { event_stageIndex_.set(value); }
        get { return event_stageIndex_.get(); }
    }

    /// <summary>지하신전 최대 도달 스테이지</summary>
    private TorraLorInt basement_clear_dungeon_id_ = new TorraLorInt();
    public int basement_clear_dungeon_id
    {
        set { basement_clear_dungeon_id_.set(value); }
        get { return basement_clear_dungeon_id_.get(); }
    }

    /// <summary>지하신전 하드모드 최대 도달 스테이지</summary>
    private TorraLorInt basement_hard_clear_dungeon_id_ = new TorraLorInt();
    public int basement_hard_clear_dungeon_id
    {
        set { basement_hard_clear_dungeon_id_.set(value); }
        get { return basement_hard_clear_dungeon_id_.get(); }
    }
    #endregion

    /// <summary>
    /// recomposing, exchanging and refusion each keep the same trio of a ctype, an original ctype
    /// and a csn, all wrapped and written by callers.
    /// </summary>
    private TorraLorInt recomposing_ctype_ = new TorraLorInt();
    public int recomposing_ctype
    {
        set { recomposing_ctype_.set(value); }
        get { return recomposing_ctype_.get(); }
    }

    private TorraLorInt recomposing_ori_ctype_ = new TorraLorInt();
    public int recomposing_ori_ctype
    {
        set { recomposing_ori_ctype_.set(value); }
        get { return recomposing_ori_ctype_.get(); }
    }

    private TorraLorLong recomposing_csn_ = new TorraLorLong();
    public long recomposing_csn
    {
        set { recomposing_csn_.set(value); }
        get { return recomposing_csn_.get(); }
    }

    private TorraLorInt acc_login_count_ = new TorraLorInt();
    public int acc_login_count
    {
        set { acc_login_count_.set(value); }
        get { return acc_login_count_.get(); }
    }

    private TorraLorInt acc_login_reward_count_ = new TorraLorInt();
    public int acc_login_reward_count
    {
        set { acc_login_reward_count_.set(value); }
        get { return acc_login_reward_count_.get(); }
    }

    private TorraLorInt acc_login_days_ = new TorraLorInt(0);
    public int acc_login_days
    {
        set { acc_login_days_.set(value); }
        get { return acc_login_days_.get(); }
    }

    private TorraLorInt acc_today_new_ = new TorraLorInt(0);
    public int acc_today_new
    {
        set { acc_today_new_.set(value); }
        get { return acc_today_new_.get(); }
    }

    private TorraLorInt exchanging_ctype_ = new TorraLorInt();
    public int exchanging_ctype
    {
        set { exchanging_ctype_.set(value); }
        get { return exchanging_ctype_.get(); }
    }

    private TorraLorInt exchanging_ori_ctype_ = new TorraLorInt();
    public int exchanging_ori_ctype
    {
        set { exchanging_ori_ctype_.set(value); }
        get { return exchanging_ori_ctype_.get(); }
    }

    private TorraLorLong exchanging_csn_ = new TorraLorLong();
    public long exchanging_csn
    {
        set { exchanging_csn_.set(value); }
        get { return exchanging_csn_.get(); }
    }

    private TorraLorInt refusion_ctype_ = new TorraLorInt();
    public int refusion_ctype
    {
        set { refusion_ctype_.set(value); }
        get { return refusion_ctype_.get(); }
    }

    private TorraLorInt refusion_ori_ctype_ = new TorraLorInt();
    public int refusion_ori_ctype
    {
        set { refusion_ori_ctype_.set(value); }
        get { return refusion_ori_ctype_.get(); }
    }

    private TorraLorLong refusion_csn_ = new TorraLorLong();
    public long refusion_csn
    {
        set { refusion_csn_.set(value); }
        get { return refusion_csn_.get(); }
    }

    #region 메인퀘스트 요구레벨.
    /// <summary>메인 퀘스트</summary>
    public int last_main_quest_mission
    {
        // Setting the same value again does nothing. Otherwise the chapter is resolved first, and
        // the mission is stored only if a chapter was found.
        set
        {
            if (m_last_main_quest_mission != value)
            {
                // Keeps the cached chapter when it already contains the new mission
                // (GetMissionIndex is not -1), so moving within one chapter skips the manager
                // lookup.
                if (m_last_main_quest_chapter == null || 
                    (m_last_main_quest_chapter != null && m_last_main_quest_chapter.GetMissionIndex(value) == -1))
                {
                    // May return null, which also clears any previously cached chapter.
                    m_last_main_quest_chapter = MainQuestDataManager.instance.GetChapterDataByMissionId(value);
                }

                if (m_last_main_quest_chapter != null)
                {
                    m_last_main_quest_mission = value;
                }
                else
                {
                    // No chapter for the id, so the mission falls back to 0 and
                    // last_main_quest_chapter reads null.
                    m_last_main_quest_mission = 0;
                }
            }
        }
        get { return m_last_main_quest_mission; }
    }

    /// <summary>메인 퀘스트</summary>
    public MainQuestChapterData last_main_quest_chapter
    {
        // Read-only; changes only through the last_main_quest_mission setter.
        get { return m_last_main_quest_chapter; }
    }
    #endregion
    
    /// <summary> 역    할 : 강화석 갯수 변경. </summary>
    public void SetMaterialList(EnchantMaterialData a_newData)
    {
        // Appends without looking for an existing entry with the same ItemID. Null data and null
        // materialData are rejected, so every entry added here has a materialData that
        // GetMaterialQty(mainType, subType) can read.
        if (a_newData == null)
        {
            return;
        }

        if (a_newData.materialData == null)
        {
            return;
        }

        material_list.Add(a_newData); // 강화석은 다 넣어놔용~~
    }

    /// <summary>
    /// Sets the absolute quantity for an item id: an existing entry is updated or removed, and a
    /// missing one is created.
    /// </summary>
    public void SetMaterialList(int a_itemID, int a_qty)
    {
        // Ids of 0 or below are ignored entirely, including the manage flag below.
        if (0 < a_itemID)
        {
            EnchantMaterialData target = material_list.Find(x => x.ItemID == a_itemID);
            if (target != null)
            {
                // A quantity of 0 or below removes the existing entry instead of storing a zero
                // count.
                if (a_qty <= 0)
                {
                    material_list.Remove(target);
                }
                else
                {
                    target.StackCnt = a_qty;
                }
            }
            else
            {
                // For a new id, even a quantity of 0 or below goes through the appending overload,
                // which drops the entry if its materialData is null.
                target = new EnchantMaterialData();
                target.ItemID = a_itemID;
                target.StackCnt = a_qty;

                SetMaterialList(target);
            }

            // Raised on every call with a positive id, whether the list changed by update, removal
            // or addition.
            SharedData.isManageClear[(int)ItemType.ENCHANT_MATERIAL] = true;
        }
    }

    /// <summary> 역    할 : 복원 아이템 갯수 추가. </summary>
    public void AddMaterialWithID(int a_itemID, int a_qty)
    {
        // Adds to the current quantity, or creates an entry with a_qty when the id is missing. A
        // negative a_qty lowers the count and never removes the entry. Example: 5 plus -5 leaves
        // an entry with 0.
        if (0 < a_itemID)
        {
            EnchantMaterialData target = material_list.Find(x => x.ItemID == a_itemID);
            if (target == null)
            {
                target = new EnchantMaterialData();
                target.ItemID = a_itemID;
                target.StackCnt = a_qty;

                SetMaterialList(target);
            }
            else
            {
                target.StackCnt += a_qty;
            }

            SharedData.isManageClear[(int)ItemType.ENCHANT_MATERIAL] = true;
        }
    }

    /// <summary> 역    할 : 복원 아이템 갯수 반환. </summary>
    /// <param name="a_itemID"> 복원 아이템 id. </param>
    /// <returns> 복원 아이템 갯수. </returns>
    public int GetMaterialQty(int a_itemID)
    {
        // A missing id reads as 0.
        EnchantMaterialData target = material_list.Find(x => x.ItemID == a_itemID);
        if (target == null)
        {
            return 0;
        }
        else
        {
            return target.StackCnt;
        }
    }

    public int GetMaterialQty(EnchantMaterialMainType mainType, EnchantMaterialSubType subType)
    {
        // Matches on the materialData main and sub type and returns the first hit. A miss returns
        // -1, unlike the id overload, which returns 0.
        EnchantMaterialData target = material_list.Find(x => (x.materialData.MainType == mainType && x.materialData.SubType == subType));
        if (target == null)
        {
            return -1;
        }
        else
        {
            return target.StackCnt;
        }
    }

    /// <summary> 역    할 : 강화석 리스트를 반환한다. </summary>
    public List<EnchantMaterialData> MaterialList
    {
        // Returns the live list, so callers can change it without the checks in SetMaterialList.
        get { return material_list; }
    }

    /// <summary>
    /// All adds and removals inside this class go through SetMaterialList, AddMaterialWithID and
    /// List.Remove on this field.
    /// </summary>
    private List<EnchantMaterialData> material_list = new List<EnchantMaterialData>(); // 가지고 있는 강화석 리스트들. 클론!

    /// <summary>
    /// True when either the user-data object or this class's own message_blocked flag is set.
    /// Reading it goes through the lazy getter, which can create an empty user-data object.
    /// </summary>
    public bool isMessageBlocked
    {
        get
        {
            if (kakaoUserData.message_blocked == true)
            {
                return true;
            }
            else
            {
                return message_blocked;
            }
        }
    }
    /**
     * 스킬이 올려주는 key 최대 제한 차이가 유저가 가진 수보다 적을 수 있기 때문에, 연산해줘서 리턴
     */
    public int GetMaxLifeWithAbility()
    {
        // Subtracts the key-limit ability discount from maxlife.
        int subroutine = CommonUtil.GetAbliltyDisCount(E_ABLILTY_SUB_TAB.SPECIAL_KEY_LIMIT);
        // Reads maxlife from FriendManager.instance.myData rather than this instance. Example:
        // maxlife 5 and a discount of 1 give 4; the result is not clamped.
        return FriendManager.instance.myData.maxlife - subroutine;
    }

    // PVP LEAGUE GRADE
    private TorraLorInt pvp_league_grade_ = new TorraLorInt(1);

    /// <summary>
    /// PVP LEA current GRADE <br/>
    /// 1 - BRONZE <br/>
    /// 2 - SILVER <br/>
    /// 3 - GOLD <br/>
    /// 4 - PLATINUM <br/>
    /// </summary>
    public int pvp_league_grade
    {
        // Starts at 1 until a loaded value is set.
        get { return pvp_league_grade_.get(); }
        set { pvp_league_grade_.set(value); }
    }
    public bool isEnableGuildJoinGuide
    {
        // The getter also requires the login flag on the GameConfig instance. The setter stores
        // only the local flag, so reading back after setting true can still give false.
        get { return TManager<GameConfig>.Instance.isKakaoLogined && mIsEnableGuildJoinGuide; }
        set { mIsEnableGuildJoinGuide = value; }
    }

    /// <summary>격파전 진입 및 System 사용 가능 여부</summary>
    public bool is_crack_enabled
    {
        // Both crack flags must be true; either one false closes the mode.
        get { return crack_entrance_enabled && crack_system_enabled; }
    }

    /// <summary>
    /// Backing flag for isEnableGuildJoinGuide; starts true.
    /// </summary>
    private bool mIsEnableGuildJoinGuide = true;        ///< 길드 가입 유도 활성화.
    /// <summary>
    /// These UI toggles all default to true and are plain public fields with no derived logic in
    /// this class.
    /// </summary>
    public bool enabled_gift_cash = true;               ///< 캐쉬 선물 버튼 활성화.
    public bool enabled_coupon = true;                  ///< 쿠폰 등록 버튼 활성화.
    public bool enabled_only_coupon_button = true;      ///< 쿠폰 버튼만 별도로 표시할지 여부.
    public bool enabled_friendMenu = true;              ///< DCP 친구 초대 버튼 활성화.
    public bool enabled_best_attck_forios = true;   /**< ios 평점 활성화 */
    public bool couponEvent_enable = true;              ///< 쿠폰 이벤트 버튼 활성화.
    public bool hof_enabled = true;                     ///< currently not supported. 2015-10-12  // No HOF
}
