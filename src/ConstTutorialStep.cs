/// <summary>
/// Tutorial step numbers, mostly grouped by feature in blocks of hundreds. They are mixed with
/// values that are not steps, such as CSNs, stage indices, item and character indices and levels.
/// Gaps inside a block are numbers with no name here. All values are plain numbers, so names that
/// share a value cannot be told apart at run time.
/// </summary>
public static class  ConstTutorialStep
{
    /// <summary>
    /// 튜토리얼 시작시에 메모리에서 생성되는 캐릭터(버나)의 CSN값
    /// </summary>
    public const long TS_STAGE_START_VERNA_CSN = -1;
    /// <summary>
    /// 튜토리얼 시작시에 메모리에서 생성되는 캐릭터(클라우드)의 CSN값
    /// </summary>
    public const long TS_STAGE_START_CLOUD_CSN = -2;
    /// <summary>
    /// 701 is also TS_COMPOSE_RESULT_CSN and TS_ENCHANT_CHARACTER_BEYOND_SOURCE_ID, and 700 is also
    /// TS_ENCHANT_START. A switch over these values cannot list two names with the same value as
    /// separate cases.
    /// </summary>
    public const int TS_STAGE_START_VERNA_CHARACTER = 701;
    public const int TS_STAGE_START_CLOUD_CHARACTER = 700;
    public const int TS_MOVE_END = 103;
    public const int TS_TAG_CHANGE = 404;
    //RM스테이지 시작   
    public const int TS_DUNGEON_WORLD_CLICK_STAGE = 610;//스테이지 클릭
    /// <summary>
    /// The dungeon steps 610 to 619 follow the order given in the comments, from the world click to
    /// the in-game tooltip. 612 and 618 are both the Go button: once on entry and again after team
    /// setup.
    /// </summary>
    public const int TS_DUNGEON_WORLD_INTO_READY = 611;//스테이지창 들어온다.
    public const int TS_DUNGEON_READY_START = 612;//Go버튼
    public const int TS_DUNGEON_READY_GO_MANAGE = 613;//팀 편성으로 이동
    public const int TS_DUNGEON_MANAGE_PICK_CHAR = 614;//튜토리얼 캐릭 선택
    public const int TS_DUNGEON_MANAGE_TEAMBTN = 615;//팀이름 클릭
    public const int TS_DUNGEON_MANAGE_JOIN = 616;//팀 확정
    public const int TS_DUNGEON_MANAGE_BACK = 617;//스테이지 이동 선택
    public const int TS_DUNGEON_READY_STARTGAME = 618;//Go버튼
    public const int TS_DUNGEON_SCENE_TOOLTIP = 619;//인게임 툴팁
    //메인 퀘스트   
    public const int TS_MAINQUEST_START = 4200;
    public const int TS_MAINQUEST_LOBBYBUTTON = 4202;
    public const int TS_MAINQUEST_CLICK_MISSION = 4204;
    public const int TS_MAINQUEST_CLICK_QUEST = 4205;
    public const int TS_MAINQUEST_CLICK_CHAPTER = 4206;
    public const int TS_MAINQUEST_CLICK_START = 4207;
    public const int TS_MAINQUEST_CLICK_QUICKLINK = 4208;
    //메인 퀘스트 끝
    //강화
    public const int TS_ENCHANT_FAIL_POINT = 15;
    /// <summary>
    /// The values from TS_ENCHANT_FAIL_POINT to TS_ENCHANT_MAT2_CHARACTER_INDEX are not enchant
    /// steps. Those steps run from 700 to 722.
    /// </summary>
    public const int TS_ENCHANT_MAX_ENCHANT_LEVEL = 4;
    public const int TS_ENCHANT_CONDITION_STAGEINDEX = 710106;
    public const int TS_ENCHANT_MAT1_CHARACTER_INDEX = 3004;
    public const int TS_ENCHANT_MAT2_CHARACTER_INDEX = 4021;
    public const int TS_ENCHANT_START = 700;
    public const int TS_ENCHANT_CHAR_CLICK = 702;
    public const int TS_ENCHANT_BUTTON_CLICK = 703;
    public const int TS_ENCHANT_FREE_TEXT = 704;
    public const int TS_ENCHANT_FREE_MAT01 = 705;
    public const int TS_ENCHANT_FREE_TEXT2 = 706;
    public const int TS_ENCHANT_FREE_MAT02 = 707;
    public const int TS_ENCHANT_READY_CLICK = 708;
    public const int TS_ENCHANT_COST_FREE1 = 709;
    public const int TS_ENCHANT_READY1 = 710;
    public const int TS_ENCHANT_START_ENCHANT1 = 711;
    public const int TS_ENCHANT_FAIL = 712;
    public const int TS_ENCHANT_FAIL_OK = 714;
    public const int TS_ENCHANT_MAT03 = 716;
    public const int TS_ENCHANT_COST_FREE2 = 717;
    public const int TS_ENCHANT_READY2 = 719;
    public const int TS_ENCHANT_START_ENCHANT2 = 720;
    public const int TS_ENCHANT_SUCCESS = 721;
    public const int TS_ENCHANT_END = 722;
    //강화 끝

    //친구

    public const int TS_FRIEND_TAB_FIND = 1301;
    public const int TS_FRIEND_ACCEPT = 1304;
    public const int TS_FRIEND_TAB_GAME = 1305;
    public const int TS_FRIEND_SEND_POINT = 1307;
    public const int TS_FRIEND_TOP_POINT = 1308;
    public const int TS_FRIEND_KAKAO = 1309;
    public const int TS_FRIEND_END = 1310;

    public const int TEAMADD_OPEN = 1500;
    public const int TEAMADD_TAB_ADD_BUTTON = 1501;
    public const int TEAMADD_TAB_CREATE_TEAM = 1502;
    public const int TEAMADD_TAB_WRITE_NAME = 1503;
    public const int TEAMADD_SUCCESS = 1504;
    //스킬셋트 변경
    public const int SKILLCHANGE_OPEN = 1600;
    public const int SKILLCHANGE_NAME = 1601;

    /// <summary>
    /// START and SLOT_1_1 share 1603. Two rows of four slots give eight steps, 1603 to 1610, and
    /// END is 1611, one past the last slot.
    /// </summary>
    public const int SKILLCHANGE_SKILL_SELECT_START = 1603;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_1_1 = 1603; //첫 블럭은 off상태이므로 스킵
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_1_2 = 1604;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_1_3 = 1605;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_1_4 = 1606;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_2_1 = 1607;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_2_2 = 1608;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_2_3 = 1609;
    public const int SKILLCHANGE_SKILL_SELECT_SLOT_2_4 = 1610;
    public const int SKILLCHANGE_SKILL_SELECT_END = 1611;

    public const int SKILLCHANGE_RETRY = 1612;
    public const int SKILLCHANGE_SET_OK = 1613;
    public const int SKILLCHANGE_OK = 1614;
    public const int SKILLCHANGE_POPUP_OK = 1615;
    public const int SKILLCHANGE_SUCCESS = 1616;


    //RM아레나    
    public const int TS_ARENA_START = 1700;
    public const int TS_ARENA_INFO_RECT = 1701;
    public const int TS_ARENA_INFO = 1702;
    /// <summary>
    /// The seven defence steps, indices 0 to 6, take 1703 to 1709, so index n is 1703 + n.
    /// </summary>
    public const int TS_ARENA_SELECT_DEFENCE_0 = 1703;
    public const int TS_ARENA_SELECT_DEFENCE_1 = 1704;
    public const int TS_ARENA_SELECT_DEFENCE_2 = 1705;
    public const int TS_ARENA_SELECT_DEFENCE_3 = 1706;
    public const int TS_ARENA_SELECT_DEFENCE_4 = 1707;
    public const int TS_ARENA_SELECT_DEFENCE_5 = 1708;
    public const int TS_ARENA_SELECT_DEFENCE_6 = 1709;
    public const int TS_ARENA_SELECT_DEFENCE_END_0 = 1710;
    public const int TS_ARENA_SELECT_DEFENCE_END_1 = 1711;
    public const int TS_ARENA_SELECT_DEFENCE_BACK = 1712;
    public const int TS_ARENA_INFO_RANK_0 = 1713;
    public const int TS_ARENA_INFO_RANK_1 = 1714;
    public const int TS_ARENA_SELECT_ATTACKLIST_0 = 1715;
    public const int TS_ARENA_SELECT_ATTACKLIST_1 = 1716;
    public const int TS_ARENA_SELECT_ATTACKLIST_2 = 1717;
    public const int TS_ARENA_SELECT_ATTACKLIST_3 = 1718;
    public const int TS_ARENA_ATTACK_0 = 1719;
    public const int TS_ARENA_SELECT_ATTACK_0 = 1720;
    public const int TS_ARENA_COMPLETE = 1721;
    //아레나 끝

    //RM 복귀유저 보상
    public const int TS_RETURNUSER_START = 1800;
    public const int TS_RETURNUSER_OPEN_UI = 1805;
    public const int TS_RETURNUSER_IN_UI = 1806;
    public const int TS_RETURNUSER_COMPLETE = 1808;
    //RM 복귀유저 보상 끝

    //RM전당 랭킹전 (13-2)
    public const int TS_LEGENDTOWER_START = 2000;
    public const int TS_LEGENDTOWER_COMPLETE = 2001;
    //RM전당 랭킹전 (13-2) 끝

    //RM 의회 (11-3)
    public const int TS_PARLIAMENT_CONDITION_STAGEINDEX = 750306;
    public const int TS_PARLIAMENT_START = 2100;
    public const int TS_PARLIAMENT_COMPLETE = 2102;
    //RM 의회 (11-3) 끝

    //RM 영혼석 연출
    public const int TS_SOULSTONE_START = 2200;
    public const int TS_SOULSTONE_OPEN_CHARINFO = 2201;
    public const int TS_SOULSTONE_BUTTON_CLICK = 2202;
    public const int TS_SOULSTONE_START2 = 2203;
    public const int TS_SOULSTONE_VIEW_PREFAB01 = 2204;
    public const int TS_SOULSTONE_NUMBER_INFO = 2205;
    public const int TS_SOULSTONE_SET_INFO1 = 2206;
    public const int TS_SOULSTONE_SET_INFO2 = 2207;
    public const int TS_SOULSTONE_RECOMMEND_CLICK = 2208;
    public const int TS_SOULSTONE_RECOMMEND_TAGET = 2209;
    public const int TS_SOULSTONE_RECOMMEND_CLOSE = 2211;
    public const int TS_SOULSTONE_VIEW_STONE = 2212;
    public const int TS_SOULSTONE_SELECT_SLOT1 = 2214;
    public const int TS_SOULSTONE_SELECT_SLOT2 = 2215;
    public const int TS_SOULSTONE_COMPLETE = 2216;
    //RM 영혼석 연출 끝


    //RM 합성
    public const int TS_COMPOSE_CONDITION_STAGEINDEX = 740104;
    public const int TS_COMPOSE_RESULT_CSN = 701;
    public const int TS_COMPOSE_CHARACTER_CSN = 76;

    public const int TS_COMPOSE_START = 800;
    public const int TS_COMPOSE_CHAR_CLICK_00 = 803;
    public const int TS_COMPOSE_CHAR_CLICK_01 = 804;
    public const int TS_COMPOSE_CLICK_COMPOSE = 805;
    public const int TS_COMPOSE_READY = 806;
    public const int TS_COMPOSE_CLICK_MIX_CHARACTER = 807;
    public const int TS_COMPOSE_CLICK_CHANGESCENE = 808;
    public const int TS_COMPOSE_CLICK_START = 809;
    public const int TS_COMPOSE_RESULT_OK = 810;
    public const int TS_COMPOSE_COMPLETE = 811;

    //RM 합성 끝

    //RM Equip
    public const int TS_EQUIP_START = 900;
    public const int TS_EQUIP_OPEN_CHARINFO = 901;
    public const int TS_EQUIP_BUTTON_CLICK = 902;
    public const int TS_EQUIP_COMPLETE = 903;
    public const int TS_EQUIP_ALREADY_COMPLETE = 904;
    //RM Equip 끝

     //RM 인게임 튜토리얼 툴팁
    public const int TS_INGAMETAG = 1000;
     //RM 인게임 튜토리얼 툴팁 끝

    //진화
    public const int TS_EVOLVE_CONDITION_STAGEINDEX = 740106;
    public const int TS_EVOLVE_START = 2700;
    public const int TS_EVOLVE_PRESENT_CHARACTER = 2702;
    public const int TS_EVOLVE_CLICK_CHARACTER = 2703;
    public const int TS_EVOLVE_CLICK_EVOLVE = 2704;
    public const int TS_EVOLVE_EVOLVE_READY = 2705;
    public const int TS_EVOLVE_CLICK_MATERIAL_1 = 2706;
    public const int TS_EVOLVE_CLICK_MATERIAL_2 = 2707;
    public const int TS_EVOLVE_CLICK_MATERIAL_3 = 2708;
    public const int TS_EVOLVE_CLICK_CHANGESCENE = 2711;
    public const int TS_EVOLVE_CLICK_START = 2712;
    public const int TS_EVOLVE_RESULT_OK = 2713;
    public const int TS_EVOLVE_COMPLETE = 2714;

    //진화 끝

    //쪽지 읽기 튜토리얼
    public const int TS_MESSAGE_START = 2800;
    public const int TS_MESSAGE_CLICK = 2801;
    //쪽지 읽기 튜토리얼 끝

    //top tier 승급전용
    public const int TS_NEWPVPGRADEUP_START = 3000; //소개페이지로 오는 문구
    public const int TS_NEWPVPGRADEUP_END = 3002;   //시작하지 않고돌아온다.
    //top tier 승급전용 끝

    //일반mode 승급전 기능
    public const int TS_NEWPVPNORMALGRADE_START = 3100;  //승급전을 하는것을 추천하는 문구
    /// <summary>
    /// 3101 to 3103 are alternatives chosen by the state described on each line, not a fixed
    /// sequence.
    /// </summary>
    public const int TS_NEWPVPNORMALGRADE_3101 = 3101; //승급전이 처음 시작했을 경우, 진행방식을 설명해줌
    public const int TS_NEWPVPNORMALGRADE_3102 = 3102; //승급전을 처음 시작하고 전투원을 된다면 전투원을 소개함
    public const int TS_NEWPVPNORMALGRADE_3103 = 3103; //승급전을 이미 진행중인 상태로 들어왔을때 리포트문구+이기는게 중요하다 알려줌
    public const int TS_NEWPVPNORMALGRADE_END = 3104;       //팀편성페이지로 진입한다.
    //일반mode 승급전 끝


    /// <summary>
    /// 연출상 시작한다.
    /// </summary>
    //newPvP 튜토
    public const int TS_NEWPVP_START = 3200;
    public const int TS_NEWPVP_INFO = 3203;     //설명하는 중
    public const int TS_NEWPVP_READY = 3205;    //출발한다.
    public const int TS_NEWPVP_IN_START = 3206; //튜플 시작한다.

    //단계별 튜토리얼
    public const int TS_NEWPVP_3207 = 3207;
    public const int TS_NEWPVP_3208 = 3208;
    public const int TS_NEWPVP_3209 = 3209;
    public const int TS_NEWPVP_3210 = 3210;
    public const int TS_NEWPVP_3211 = 3211;
    public const int TS_NEWPVP_3212 = 3212;
    public const int TS_NEWPVP_3213 = 3213;
    //RM 스테이지 최초 클리어 보상 튜토리얼
    public const int TS_STAGE_REWARD_START = 3500; //보상 튜토리얼 시작
    public const int TS_STAGE_REWARD_IN_REGION = 3501; //보물상자 클릭 튜토리얼
    public const int TS_STAGE_REWARD_CLICK_OPEN_INFO = 3502;
    public const int TS_STAGE_REWARD_CLICK_CLOSE_INFO = 3504; //진화정보 UI, 획득 완료 문구 출력
    public const int TS_STAGE_REWARD_CLICK_REWARD_ITEM = 3505; //획득 아이템 클릭 튜토리얼
    public const int TS_STAGE_REWARD_END = 3507;
    /// <summary>
    /// This is a stage index rather than a step number, like every CHECK_STAGE and
    /// CONDITION_STAGEINDEX value in this class.
    /// </summary>
    public const int TS_STAGE_REWARD_CHECK_STAGE = 710103; //RM 스테이지 최초 클리어 보상 튜토리얼 설정 스테이지
    //RM 스테이지 최초 클리어 보상 튜토리얼 끝

    //초월한계돌파 가이드 메시지
    public const int TS_BEYOND_CHARACTER_CHECK_STAGE = 750104;
    public const int TS_BEYOND_CHARACTER_START = 3600; //최종 정예화
    public const int TS_BEYOND_CHARACTER_CLICK_MAT_INFO = 3601; //필요 아이템 설명
    public const int TS_BEYOND_CHARACTER_CLICK_READY = 3603; //재료 확인
    public const int TS_BEYOND_CHARACTER_SUCCESS = 3604; //초월한계돌파 성공
    public const int TS_BEYOND_CHARACTER_END = 3605; //초월한계돌파 완료 
    //초월한계돌파 가이드 메시지 끝

    //RM 장비 돌파 튜토리얼
    public const int TS_EQUIP_EVOLVE_CHECK_STAGE = 730201; //stage 1-1
    public const int TS_EQUIP_EVOLVE_MAT_INDEX = 1063; // 워로드 스킬북
    /// <summary>
    /// Equal to TS_BEYOND_EQUIPMENT_MAT_INDEX: the item this tutorial completes is the material the
    /// beyond-equipment tutorial uses, so the two values must change together.
    /// </summary>
    public const int TS_EQUIP_EVOLVE_COMPLATE_INDEX = 60000; //돌파 완료 무기
    public const int TS_EQUIP_EVOLVE_START = 3700; //튜토리얼 오프닝
    public const int TS_EQUIP_EVOLVE_MAT_INFO = 3701; //필요 재료 설명
    public const int TS_EQUIP_EVOLVE_CLICK_READY = 3703; //돌파 신청 버튼
    public const int TS_EQUIP_EVOLVE_SUCCESS = 3704; //돌파 완료 UI 출력
    public const int TS_EQUIP_EVOLVE_END = 3705; //돌파 완료 
    //RM 장비 돌파 튜토리얼 끝

    //RM 캐릭 러티 제한 돌파 튜토리얼
    public const int TS_BREAK_LIMIT_CHAR_CHECK_STAGE = 740201; //stage 2-1
    public const int TS_BREAK_LIMIT_CHAR_SOURCE_ID = 3010; // 데미지 포라
    public const int TS_BREAK_LIMIT_CHAR_LEVEL = 32; // 데미지 포라
    public const int TS_BREAK_LIMIT_CHAR_START = 3800; //튜토리얼 오프닝
    public const int TS_BREAK_LIMIT_CHAR_CLICK_MAT = 3801; //캐릭터 선택 유도
    public const int TS_BREAK_LIMIT_CHAR_CLICK_RUN = 3803; //붙이기 버튼 유도 - remain
    public const int TS_BREAK_LIMIT_CHAR_CLICK_MAT_INFO = 3804; //캐릭터 조합 유도 - 재료 캐릭-remain
    public const int TS_BREAK_LIMIT_CHAR_FREE_COIN = 3805; //무료 코인 확인
    public const int TS_BREAK_LIMIT_CHAR_CLICK_READY = 3806; //조합하기 버튼 클릭 - remain
    public const int TS_BREAK_LIMIT_CHAR_CLICK_SUCCESS = 3807; //합성 결과 팝업창 클릭 유도 작업 - remain
    public const int TS_BREAK_LIMIT_CHAR_CLICK_ENTER = 3808; //캐릭터 정보 팝업창에서 캐릭터 클릭 유도 작업 - remain
    public const int TS_BREAK_LIMIT_CHAR_END = 3809; //튜토리얼 완료 문구
    //RM 캐릭 러티 제한 돌파 튜토리얼 끝

    //RM 캐릭 초월 돌파 튜토리얼
    public const int TS_ENCHANT_CHARACTER_BEYOND_CHECK_STAGE = 750201; //stage 2-1
    public const int TS_ENCHANT_CHARACTER_BEYOND_SOURCE_ID = 701; // 비전사 서윤달
    public const int TS_ENCHANT_CHARACTER_BEYOND_LEVEL = 6; // 비전사 서윤달 6돌
    public const int TS_ENCHANT_CHARACTER_BEYOND_START_ENCHANT_LEVEL = 5; // 1 start
    public const int TS_ENCHANT_CHARACTER_BEYOND_START = 3900; //튜토리얼 오프닝
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_MAT = 3901; //캐릭터 선택 유도
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_RUN = 3903; //붙이기 버튼 유도 
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_MAT_INFO = 3904; //캐릭터 조합 유도 - 재료 캐릭
    public const int TS_ENCHANT_CHARACTER_BEYOND_FREE_COIN = 3905; //무료 코인 확인
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_READY = 3906; //조합하기 버튼 클릭
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_SUCCESS = 3907; //합성 결과 팝업창 클릭 유도 작업
    public const int TS_ENCHANT_CHARACTER_BEYOND_CLICK_ENTER = 3908; //캐릭터 정보 팝업창에서 캐릭터 클릭 유도 작업
    public const int TS_ENCHANT_CHARACTER_BEYOND_END = 3909; //튜토리얼 완료 문구
    //RM 캐릭 초월 돌파 튜토리얼 끝

    //RM 초월 장비 돌파 튜토리얼
    public const int TS_BEYOND_EQUIPMENT_CHECK_STAGE = 720301; //stage 1-1
    public const int TS_BEYOND_EQUIPMENT_MAT_INDEX = 60000; // 서펜트 할버드
    public const int TS_BEYOND_EQUIPMENT_COMPLATE_INDEX = 60001; // 뱀잡이모닝스타
    public const int TS_BEYOND_EQUIPMENT_START = 4000; //튜토리얼 오프닝
    public const int TS_BEYOND_EQUIPMENT_MAT_INFO = 4001; //필요 재료 설명
    public const int TS_BEYOND_EQUIPMENT_CLICK_READY = 4003; //돌파 신청 버튼
    public const int TS_BEYOND_EQUIPMENT_SUCCESS = 4004; //돌파 완료 UI 출력
    public const int TS_BEYOND_EQUIPMENT_END = 4005; //돌파 완료
    //RM 초월 장비 돌파 튜토리얼 끝

    //10000 ~ RM 컨텐츠에서 사용하지 않는 튜토리얼, 이벤트성 튜토리얼
    public const int TS_RETURNUSER_BUFF_START = 10000;
    public const int TS_RETURNUSER_BUFF_END = 10001;
    //1000x 퀘스트 트리거
    public static bool TS_DUNGEON_EXTRA_END = true;//첫 스테이지 도감,수시전투 열림

}
