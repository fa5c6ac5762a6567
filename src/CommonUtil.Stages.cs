using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;


#if UNITY_ANDROID
using ICSharpCode.SharpZipLib.Zip;
#endif

public partial class CommonUtil {
    #region 던전에서만 사용하는 유틸

    /// <summary>
    /// 던전의 각종 열쇠 관련 에러 코드 처리(BM에서 가져옴)
    /// </summary>
    /// <param name="error"></param>
    /// <param name="listener"></param>
    public static void ParseErrorChargeTempleKey(string error, GameObject listener) {
        if (error == "not-enough-cash")
            PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), listener, "MoveToCashShop");
        else if (error == "already-max-life")
            PopupUI.instance.ShowOk(Localization.Localize("UNDERTEMPLE_ERROR1"));
        else if (error == "already-charge")
            PopupUI.instance.ShowOk(Localization.Localize("UNDERTEMPLE_ERROR2"));
        else
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), listener, "LoadTitle");
    }

    /// <summary>
    /// 레이드 입장 가능 체크 이것도 BM에서 가져옴
    /// </summary>
    /// <param name="a_checkTime"></param>
    /// <returns></returns>
    public static bool CheckRaidCondition(bool a_checkTime = false)
    {
        CharacterData myCharData = FriendManager.instance.GetMyCharacterData();
        if (myCharData == null)
            return false;

        //레벨 체크
        if (myCharData.grade < FriendManager.instance.myData.raid_limit_grade)
        {
            PopupUI.instance.ShowOk(Localization.instance.GetStatic("RAID_POPUP1"));
            return false;
        }

        //시간 체크
        if (a_checkTime)
        {
            System.DateTime localNow = TimerManager.GetLocalDate(SharedData.LocalNowToServerNow());
            int nowTime = localNow.Hour * 3600 + localNow.Minute * 60;

            if (SharedData.isRaidTime(nowTime) == false)
            {
                StringBuilder sbPopup = new StringBuilder(100);

                sbPopup.Append(Localization.LocalizeStatic("RAID_POPUP35"));
                for(int i = 0; i < SharedData.m_raidOpenTime.Count; ++i)
                {
                    sbPopup.Append("\n");
                    RaidOpentime openTime = SharedData.m_raidOpenTime[i];
                    sbPopup.Append(string.Format(Localization.LocalizeStatic("RAID_POPUP34"), openTime.OpenDateTime.Hour, openTime.OpenDateTime.Minute, openTime.CloseDateTime.Hour, openTime.CloseDateTime.Minute));
                }

                PopupUI.instance.ShowOk(sbPopup.ToString(), null, "FromRaidLobbyToPrescene");
                return false;
            }
        }
        return true;
    }

    #endregion


    public static void ConvertProudToUnityVector(Nettention.Proud.Vector3 a_source, ref Vector3 a_dest)
    {
        a_dest.x = Convert.ToSingle(a_source.x);
        a_dest.y = Convert.ToSingle(a_source.y);
        a_dest.z = Convert.ToSingle(a_source.z);
    }

    public static void ConvertUnityToProudVector(Vector3 a_source, ref Nettention.Proud.Vector3 a_dest)
    {
        a_dest.x = Convert.ToDouble(a_source.x);
        a_dest.y = Convert.ToDouble(a_source.y);
        a_dest.z = Convert.ToDouble(a_source.z);
    }

    /// <summary>
    /// 고대병기 장비 아이템 판단
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsHalidomItem(REWARD_TYPE rewardType, int itemId) {
        if (rewardType != REWARD_TYPE.EQUIPMENT)
            return false;
        else if (itemId < 800 || itemId > 804)
            return false;

        return true;
    }

    public static string PathForDocumentsFile(string filename) {
        StringBuilder sb=new StringBuilder();
        sb.Append(Application.persistentDataPath);        
        sb.Append('/');
        sb.Append(filename);
        return sb.ToString();
    }
    
    /// <summary>
    /// 서버로 값을 전송 시키기 전에 텍스트를 서버에서 사용하는 Json포멧 형태로 변경 시켜 준다.
    /// </summary>
    /// <param name="text">텍스트</param>
    /// <returns>서버사용 Json포멧 형식의 텍스트</returns>
    public static string ConvertStringToJson(string text) {
        int arrInArrCount=0;        
        
        StringBuilder sb=new StringBuilder(1024);

        char[] data = text.ToCharArray();
        for(int i=0, c=data.Length; i<c; ++i) {
            char t = data[i];
            if(t!='"'||sb.Length!=0){
                if (t != '\\') {
                    sb.Append(t.ToString());
                }
            }

            if(t=='['){
                ++arrInArrCount;
            }else if(t==']'){
                --arrInArrCount;
                if (arrInArrCount <= 0) {                    
                    break;
                }
            }
        }
        
        return sb.ToString();
    }


    /// <summary>
    ///기본 BGM을 실행 한다.
    /// </summary>
    public static void PlayLobbyBGM() {
        AudioManager.PlayBGM("lobby_bgm", true);
    }

    public static string GetGachaSendChatMsg(REWARD_TYPE type) 
    {
        if (type == REWARD_TYPE.CHARACTER_ATTACK_GACHA7)
            return "GACHAATACK7";
        else if (type == REWARD_TYPE.CHARACTER_COMPLEX_GACHA7)
            return "GACHACOMPLEX7";
        else if (type == REWARD_TYPE.CHARACTER_SUPPORT_GACHA7)
            return "GACHASUPPORT7";
        else if (type == REWARD_TYPE.CHARACTER_DEFENCE_GACHA7)
            return "GACHADEFENCE7";
        else if (type == REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_7)
            return "GACHAFUSION7";
        else if (type == REWARD_TYPE.CHARACTER_TOP_LIST_GACHA)
            return "GACHATOPLIST";
        
        return "GACHATKT";
    }

    public static bool GetCharacterClassSendChatMsg(string chatMsgType) 
    {
        string[] validateList = { "GACHA", "GACHATKT", "COM", "SELECTMON", "EXCTKT"
        , "GACHAATACK7", "GACHACOMPLEX7", "GACHASUPPORT7", "GACHADEFENCE7", "CHARACTEREVOLVE", "PET_SHOP", "GACHATKT_PET", "SELECTPET", "EXCHANGE"};
        for (int i = 0; i < validateList.Length; ++i) {
            if (validateList[i] == chatMsgType)
                return true;
        }
        return false;
    }
    
    public static Unit GetUint(GameObject obj) {
        Unit unit = obj.GetComponent<Unit>();
        if (null == unit)
            unit=obj.AddComponent<Unit>();

        return unit;
    }
    

    public static void AddCharacterController(GameObject obj) {
        if (null == obj.GetComponent<CharacterController>())
            obj.AddComponent<CharacterController>();
    }

    public static CharacterController GetCharacterController(GameObject obj) {
        CharacterController cc = obj.GetComponent<CharacterController>();
        if (null == cc)
            cc = obj.AddComponent<CharacterController>();
        return cc;
    }

    public static UnityEngine.NavMeshAgent GetNavMeshAgent(GameObject obj)
    {
        UnityEngine.NavMeshAgent com = obj.GetComponent<UnityEngine.NavMeshAgent>();
        if (null == com)
            com = obj.AddComponent<UnityEngine.NavMeshAgent>();
        return com;
    }

    /// <summary>
    /// 해당 테마와 인덱스를 기준으로 프론티어 던전의 스테이지 인덱스를 생성해 내보낸다.<br/>
    /// </summary>
    /// <param name="theme">프론티어 던전 테마</param>
    /// <param name="index">스테이지 인덱스</param>
    public static int MakeStageIndex(int theme, int index)
    {
        return theme * 10000 + 100 + index;
    }

    public static float GetReduceRateWithVector3(Vector3 one, Vector3 two) {
        float xRate = two.x / one.x;
        float yRate = two.y / one.y;

        xRate = xRate > 1 ? 1 : xRate;
        yRate = yRate > 1 ? 1 : yRate;

        return xRate > yRate ? yRate : xRate;
    }

    public static void SetEquipGradeSpriteID(int a_equipGrade, ref UISprite a_sprite)
    {
        if (a_equipGrade == 95)
        {
            a_sprite.spriteName = SpriteDefine._SPRITE_ID_EQUIP_GRADE_A_;
        }
        else if (a_equipGrade == 99)
        {
            a_sprite.spriteName = SpriteDefine._SPRITE_ID_EQUIP_GRADE_L_;
        }
        else if (a_equipGrade == 90)
        {
            a_sprite.spriteName = SpriteDefine._SPRITE_ID_EQUIP_GRADE_N_;
        }
        else if (a_equipGrade == 100)
        {
            a_sprite.spriteName = SpriteDefine._SPRITE_ID_EQUIP_GRADE_L_BEYOND;
        }
        else
        {
            a_sprite.spriteName = SpriteDefine._SPRITE_ID_EQUIP_GRADE_NORMAL_;
        }

        a_sprite.MakePixelPerfect();
    }

    public static string GetStageNameWithStageIndex(int stageIndex)
    {
        string stageName = string.Empty;

        if (SharedData.IsDailyStage(-1))
        {
            int domainNum = (stageIndex % 10000) / 100;
            stageName = string.Format(Localization.LocalizeStatic("DAILYNAME" + domainNum), new object[] { });
        }
        else if (SharedData.IsEventStage(-1))
        {
            stageName = string.Format(Localization.LocalizeStatic("COMMON57_static"), new object[] { });
        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.Crack)
        {
            int chapterNum = stageIndex / 10000;
            stageName = Localization.Localize("CHAPTER" + chapterNum) + string.Format(" {0}-{1}", GetRegionLocalNum(CommonUtil.GetRegion(stageIndex)), (stageIndex % 100));
        }
        else
        {
            StageRegion stageRegion = CommonUtil.GetRegion(stageIndex);
            if (stageRegion == StageRegion.Borderline)
            {
                stageName = string.Format("{0} {1}-?", Localization.Localize("WORLD_REGION_NAME" + (int)stageRegion), GetRegionLocalNum(stageRegion));
            }
            else
            {
                // 일반 스테이지는 항상 10단위 이기 때문에 길이를 기준으로 잘라서 표시
                stageName = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_NAME" + (int)stageRegion), GetRegionLocalNum(stageRegion), (stageIndex % 10));
            }
        }

        return stageName;
    }

    public static string GetStageRegionNameWithStageIndex(int stageIndex)
    {
        StageRegion region = GetRegion(stageIndex);

        if(region == StageRegion.Easy_Frontier && (stageIndex / 100) != 7101)
            return string.Empty;

        StringBuilder sb = new StringBuilder(ProtocolBuf.CommonConst.STACK_STRING_CAPACITY_64);
        sb.AppendFormat("WORLD_REGION_NAME{0}", (int)region);
        return Localization.Localize(sb.ToString());
    }

    public static bool IsGrowUpStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;

        return (difficultType == (int)StageTheme.Volcano ||
            difficultType == (int)StageTheme.Mineral ||
            difficultType == (int)StageTheme.Swamp ||
            difficultType == (int)StageTheme.Fortress ||
            difficultType == (int)StageTheme.Frontier ||
            difficultType == (int)StageTheme.Darkness);
    }

    public static bool IsWorldStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;

        return (difficultType == (int)StageTheme.WorldLava ||
            difficultType == (int)StageTheme.WorldMineral ||
            difficultType == (int)StageTheme.WorldSwamp ||
            difficultType == (int)StageTheme.WorldFortress ||
            difficultType == (int)StageTheme.WorldFrontier ||
            difficultType == (int)StageTheme.WorldDarkness);
    }

    public static bool IsWorldTheme(StageTheme theme)
    {
        return theme == StageTheme.WorldFrontier ||
        theme == StageTheme.WorldSwamp ||
        theme == StageTheme.WorldFortress ||
        theme == StageTheme.WorldLava ||
        theme == StageTheme.WorldMineral ||
        theme == StageTheme.WorldDarkness;
    }

    public static bool IsNcWorldStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Foundation));
    }

    public static bool IsDespairStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Desperation));
    }

    public static bool IsHeavenStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Heaven));
    }

    public static bool IsOrientStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Orient));
    }

    public static bool IsCrackStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Crack));
    }

    public static bool IsBorderlineStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.Borderline));
    }

    public static bool IsChaosStage(int stageIndex)
    {
        int difficultType = stageIndex / 10000;
        return (difficultType == ((int)StageTheme.ChaosWorld));
    }


    public static void SetUsedCharSlotState(ref CharacterData data, UISprite spr, bool ignoreArena = false) {
        if (data == null || null == spr)
            return;

        int usingState = 0;
        if (!ignoreArena && IsUsingArenaCharacter(data)) {
            usingState = 1 << (int)AngelType.CHAR_ATTACK;
        } else if(GuildBattle.GuildBattleData.instance.IsUsingCharacter(data)) {
            usingState = 1 << (int)AngelType.CHAR_ADVATNCE;
        }

        if (usingState>0) {
            if ((1 << (int)AngelType.CHAR_ATTACK & usingState) != 0) {
                spr.spriteName = "btn_ch_no6";
            } else if ((1 << (int)AngelType.CHAR_DEFENCE & usingState) != 0) {
                spr.spriteName = "btn_ch_no3";
            } else if ((1 << (int)AngelType.CHAR_ADVATNCE & usingState) != 0) {
                spr.spriteName = "btn_ch_no5";
            }

            spr.gameObject.SetActive(true);
            spr.MakePixelPerfect();
        }
    }

    public static int SortFuncUsedCharacter(CharacterData d1, CharacterData d2) {
        bool arenaChar1 = IsUsingArenaCharacter(d1);
        bool guildBattleChar1 = GuildBattle.GuildBattleData.instance.IsUsingCharacter(d1);
        bool arenaChar2 = IsUsingArenaCharacter(d2);
        bool guildBattleChar2 = GuildBattle.GuildBattleData.instance.IsUsingCharacter(d2);

        int type1 = 1 << (int)(AngelType.CHAR_MAX);
        int type2 = 1 << (int)(AngelType.CHAR_MAX);
        if (arenaChar1 || guildBattleChar1)
            type1 = 0;
        if (arenaChar2 || guildBattleChar2)
            type2 = 0;

        if (arenaChar1) {
            type1 |= 1 << (int)AngelType.CHAR_ATTACK;
        }
        if (guildBattleChar1) {
            type1 |= 1 << (int)AngelType.CHAR_ADVATNCE;
        }

        if (arenaChar2) {
            type2 |= 1 << (int)AngelType.CHAR_ATTACK;
        }
        if (guildBattleChar2) {
            type2 |= 1 << (int)AngelType.CHAR_ADVATNCE;
        }

        if (type1 > type2)
            return -1;
        else if (type1 < type2)
            return 1;

        return 0;
    }
        
    /// <summary>
    /// 캐릭터 닉넴 검증
    /// </summary>
    static public int CheckValidNickname(string name, int min, int max) {
        if( CheckSlang(name) == true )
            return (int)ERROR_CODE.USER_SLANG_ERROR;

        int length = 0;         // 한글 + 영숫자 갯수
        int byteLength = 0;     // 바이트 길이

        char[] charName = name.ToCharArray();
        foreach (char c in charName) {
            System.Globalization.UnicodeCategory uc = System.Char.GetUnicodeCategory(c);
            switch (uc) {
                case System.Globalization.UnicodeCategory.UppercaseLetter:
                case System.Globalization.UnicodeCategory.LowercaseLetter:
                case System.Globalization.UnicodeCategory.DecimalDigitNumber:
                    length++;
                    byteLength++;
                    break;
                case System.Globalization.UnicodeCategory.OtherLetter:
                    if( CheckKoreanCharacter(c) == false )
                        return (int)ERROR_CODE.USER_ONLY_CAN_USE_KOREAN;
                    length++;
                    byteLength += 2;
                    break;
                default:
                    return (int)ERROR_CODE.FAIL_USE_WORD;
            }
        }

        if (length < min)
            return (int)ERROR_CODE.INVALID_STRING_LENGTH; //글자수가 제한에 맞지 않음.
        if (byteLength > max)
            return (int)ERROR_CODE.INVALID_STRING_LENGTH;    //바이트 맥스가 제한에 넘음.

        return 0;
    }

    static bool CheckKoreanCharacter(char c)
    {
        string excludeKor = Localization.Localize("TITLE12"); // 한글 예외적으로 허용하지 않을 문자들
        char[] chars = excludeKor.ToCharArray();
        foreach (char tc in chars)
        {
            if (c == tc)
                return false;
        }

        return true;
    }


    /// <summary>
    /// 게임 오브젝트에 그림자를 보여줄지에 대한 여부 수정
    /// </summary>
    /// <param name="a_gameObject"></param>
    /// <param name="a_on"></param>
    public static void DisableShadow(GameObject a_gameObject, bool a_on = false) {
        if (null == a_gameObject)
            return;

        Renderer[] rens = a_gameObject.GetComponentsInChildren<Renderer>();
        for(int i=0; i<rens.Length; ++i){
                rens[i].receiveShadows=rens[i].castShadows=a_on;
        }
    }

    public static string GetStringRewardTextOfSubString(REWARD_TYPE type, int id, int cnt, string subData, string[] delStr) {
        return GetStringRewardTextOfSubString(type, id, cnt, subData, delStr, true);
    }

    /// <summary>
    /// 보상 type에 따른 text를 반환해주는 함수
    /// </summary>
    /// <returns>The string reward text of sub string.</returns>
    /// <param name="type">Type.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="cnt">Cnt.</param>
    /// <param name="subData">Sub data.</param>
    /// <param name="delStr">Del string.</param>
    /// <param name="colorText">If set to <c>true</c> color text.</param>
    public static string GetStringRewardTextOfSubString(REWARD_TYPE type, int id, int cnt, string subData, string[] delStr, bool colorText) {
        IRewardSubData reward = GetRewardSubDataWithType((int)type, subData);
        return GetStringRewardText(type, id, cnt, reward, delStr, colorText);
    }

    public static string GetStringRewardText(REWARD_TYPE type, int id, int cnt, IRewardSubData subData, string[] delStr) {
        return GetStringRewardText(type, id, cnt, subData, delStr, true);
    }

    /// <summary>
    /// 보상 type에 따른 text를 반환해주는 함수
    /// </summary>
    /// <returns>The string reward text.</returns>
    /// <param name="type">Type.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="cnt">Cnt.</param>
    /// <param name="subData">Sub data.</param>
    /// <param name="delStr">Del string.</param>
    /// <param name="colorText">If set to <c>true</c> color text.</param>
    public static string GetStringRewardText(REWARD_TYPE type, int id, int cnt, IRewardSubData subData, string[] delStr, bool colorText) {
        StringBuilder sb = new StringBuilder();
        string copied = string.Empty;

        copied = GetRewardText(type, id, cnt, subData);

        if (delStr != null) {
            for (int i = 0, c = delStr.Length; i < c; ++i) {
                copied = copied.Replace(delStr[i], string.Empty);
            }
        }
        if (!colorText) {
            int cLength = copied.Length;
            int rmIdx = 0;
            int appendEndIdx = 0;
            for (; rmIdx < cLength; ++rmIdx) {
                char c = copied[rmIdx];

                if (c == '[' && rmIdx + 2 < cLength) {
                    if (copied[rmIdx + 1] == '-' && copied[rmIdx + 2] == ']') {
                        rmIdx += 2;
                        appendEndIdx = rmIdx + 1;
                        continue;
                    } else if (rmIdx + 7 < cLength && copied[rmIdx + 7] == ']') {
                        if (NGUIText.EncodeColor(NGUIText.ParseColor(copied, rmIdx + 1)) == copied.Substring(rmIdx + 1, 6).ToUpper()) {
                            rmIdx += 7;
                            appendEndIdx = rmIdx + 1;
                            continue;
                        }
                    }
                }
                if (appendEndIdx < rmIdx) {
                    sb.Append(copied.Substring(appendEndIdx, rmIdx - appendEndIdx + 1));
                } else {
                    sb.Append(c);
                }

                appendEndIdx = rmIdx + 1;
            }

            copied = sb.ToString();
        }

        for (int i = copied.Length - 1; i > 0; --i) {
            char c = copied[i];
            if (c == ' ') {
                copied = copied.Substring(0, i);
            } else {
                break;
            }
        }
        
        return copied;
    }

    /// <summary>
    /// 영웅 진급 body 처리
    /// </summary>
    /// <param name="text"></param>
    /// <param name="type"> 0 : 진급, 1 : 초월, 2 : 불멸 </param>
    /// <returns></returns>
    public static string ReplaceImmortalBeyondText(string text, int type = 0) {
        string checkText = Localization.Localize("BEYOND_CHECK_TEXT");
        string translateText = Localization.Localize(string.Format("BEYOND_TRANSLATE_TEXT{0}", type));

        return text.Replace(checkText, translateText);
    }

    /// <summary>
    /// 이름을 8자로 자르고 '{0}의 길드' 텍스트를 받아옴
    /// </summary>
    public static string GetGuildNameFromPVP(string name) {
        string arenaName = string.Empty;

        if (!string.IsNullOrEmpty(name))
        {
            if (name.Length > 8)
            {
                name = name.Substring(0, 8) + "...";
            }
            
            arenaName = string.Format(Localization.Localize("COMMON2"), name);
        }

        return arenaName;
    }

    /// <summary>
    /// 실제 구분된 튜토리얼 단계로 반환하는 함수
    /// </summary>
    /// <returns>The tutorial index.</returns>
    /// <param name="step_">Step.</param>
    public static TUTORIAL_STEP GetTutorialIndex(int step_) {
        TUTORIAL_STEP idx = (TUTORIAL_STEP)(step_ / 100);
        if (idx == TUTORIAL_STEP.MOVE || idx == TUTORIAL_STEP.ATTACK || idx == TUTORIAL_STEP.SKILL || idx == TUTORIAL_STEP.TAG)
            idx = TUTORIAL_STEP.STAGE;

        return idx;
    }

    /// <summary>
    /// 튜토리얼 단계별 시작 번호 반환
    /// </summary>
    /// <returns>The tutorial step of start.</returns>
    /// <param name="index">Index.</param>
    public static int GetTutorialStepOfStart(TUTORIAL_STEP index) {
        return (int)index * 100;
    }

    /// <summary>
    /// 덱 슬롯 인덱스로 튜토리얼 강제 캐릭터인지 체크
    /// </summary>
    /// <returns><c>true</c>, if tutorial force csn from deck slot was gotten, <c>false</c> otherwise.</returns>
    /// <param name="i">| 0 ~ DECK_SLOT |</param>
    public static bool GetTutorialForceCsnFromDeckSlot(int i) {
        return SharedData.IsTutorial() && SharedData.slot[i].get() < 0;
    }

    /// <summary>
    /// 튜토리얼 스테이지
    /// </summary>
    /// <returns><c>true</c>, if tutorial stage was ised, <c>false</c> otherwise.</returns>
    /// <param name="stage">| 0 | 에픽 | 메인 |.</param>
    public static bool IsTutorialStage(int stage) {
        return SharedData.stageIndex == 0 && FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.STAGE);
    }

    /// <summary>
    /// 로컬라이징 텍스트에 '마크업' 형식으로 말주변들을 추가한다.
    /// </summary>
    /// <returns>The tutorial desc text.</returns>
    /// <param name="msg">Message.</param>
    public static string SetTutorialDescText(string msg) {
        int start = 0;
        string retMsg = string.Empty;
        while (true) {
            if (start >= msg.Length)
                break;

            int fidx = msg.IndexOf("[#", start);
            if (fidx == -1) {   //단순 종료
                AddText(ref retMsg, msg.Substring(start));
                break;
            }
            if (start != fidx)
                AddText(ref retMsg, msg.Substring(start, fidx - start));

            int lidx = msg.IndexOf("]", fidx);
            if (lidx == -1) {   //단순 종료
                AddText(ref retMsg, msg.Substring(fidx));
                break;
            }

            string key = msg.Substring(fidx + 2, lidx - fidx - 2);
            if (!ParseKey(ref retMsg, key)) {
                AddText(ref retMsg, "[#" + key + "]");
            }

            start = lidx + 1;
        }

        return retMsg;
    }

    private static void AddText(ref string text, string add) {
        text += add;
    }

    private static bool ParseKey(ref string text, string key) {
        string[] keys = key.Split(':');
        if (keys.Length != 2) {
            return false;
        }

        if (keys[0].Contains("nick")) {
            string players_name = string.Format(keys[1], FriendManager.instance.myData.nick);
            AddText(ref text, string.Format("[FFAD1A]{0}[-]", players_name));
        }
        else if(keys[0].Contains("laststage")) {
            int stageIdx = GetLastStageIndex();
            if (stageIdx > CommonConst.DESPAIR_WORLD_STAGE_BASE_INDEX) {
                int wTheme = CommonUtil.GetWorldTheme(stageIdx);
                int wDifficulty = CommonUtil.GetStageNum(stageIdx);
                string world_str = string.Format("{0} {1}-{2}", Localization.Localize("MISSION30"), wTheme.ToString(), wDifficulty.ToString());
                AddText(ref text, string.Format("[FFAD1A]{0}[-]", world_str));
            }
            else {
                int wTheme = CommonUtil.GetWorldTheme(stageIdx);
                int wDifficulty = CommonUtil.GetStageNum(stageIdx);
                string world_str = string.Format("{0} {1}-{2}", Localization.Localize("MISSION20"), wTheme.ToString(), wDifficulty.ToString());
                AddText(ref text, string.Format("[FFAD1A]{0}[-]", world_str));
            }
        }else if(keys[0].Contains("lastlogin")) {
            AddText(ref text, string.Format("[FFAD1A]{0}[-]", FriendManager.instance.myData.dormant_last_login_day));
        }
        else {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 이미 클리어한 스테이지 인지 체크하는 유틸함수
    /// </summary>
    /// <returns><c>true</c>, if stage was gotten, <c>false</c> otherwise.</returns>
    /// <param name="stageIdx">Stg index.</param>
    public static bool IsClearedStage(int stageIdx) {
        int cleardStageIdx = 0;
        GameMode mode = SharedData.GetGameMode(stageIdx);

        if (mode == GameMode.Frontier) {
            int diff = GetWorldDifficulty(stageIdx);

            switch (diff) {
                case 1:
                    cleardStageIdx = FriendManager.instance.myData.level1_stage;
                    break;
                case 2:
                    cleardStageIdx = FriendManager.instance.myData.level2_stage;
                    break;
                case 3:
                    cleardStageIdx = FriendManager.instance.myData.level3_stage;
                    break;
                default:
                    cleardStageIdx = 0;
                    break;
            }
        } else if (mode == GameMode.DespairWorld) {
            cleardStageIdx = FriendManager.instance.myData.despair_stage;
        } else if (mode == GameMode.Heaven) {
            cleardStageIdx = FriendManager.instance.myData.heaven_stage;
        } else if (mode == GameMode.Crack) {
            return FriendManager.instance.IsDungeonClearTime(stageIdx);
        } else if (mode == GameMode.Orient) {
            cleardStageIdx = FriendManager.instance.myData.orient_stage;
        } else if (mode == GameMode.Borderline) {
            cleardStageIdx = FriendManager.instance.myData.borderline_stage;
        } else if (mode == GameMode.EventDungeon) {
            cleardStageIdx = FriendManager.instance.myData.last_even_Clear_dungeon_index;
		} else if (mode == GameMode.Chaos) {
			cleardStageIdx = FriendManager.instance.myData.chaos_stage;
        }

        if (0 < cleardStageIdx && cleardStageIdx >= stageIdx)
            return true;

        return false;
    }

    public static int GetLastStageIndex(StageRegion region) {
        if (90 <= (int)region && (int)region <= 91) {
            return GetLastStageIndex(GameMode.Crack);
        } else if (region == StageRegion.Easy_Event) {
            return GetLastStageIndex(GameMode.EventDungeon);
        }

        return GetLastStageIndex(GameMode.None);
    }

    /// <summary>
    /// 가장 최근 오짐했던 스테이지 인덱스 체크 함수
    /// </summary>
    /// <returns>The last stage index.</returns>
    public static int GetLastStageIndex(GameMode mode = GameMode.None) {
        int index = 0;
        if (mode == GameMode.EventDungeon) {
            if (0 < FriendManager.instance.myData.last_even_Clear_dungeon_index) {
                index = FriendManager.instance.myData.last_even_Clear_dungeon_index;
            } else {
                index = CommonConst.EVENT_WORLD_STAGE_BASE_INDEX;
            }
        }
        if (mode == GameMode.Crack) {
            if (IsClearCrackSecondArea()) {
                index = CommonConst.CRACK_SECOND_WORLD_STAGE_END_INDEX;
            } else {
                index = CommonConst.CRACK_FIRST_WORLD_STAGE_END_INDEX;
            }   
        }
		if(0 == index) {
			if(mode == GameMode.Chaos || mode == GameMode.None) {
				if (0 < FriendManager.instance.myData.chaos_stage) {
					index = FriendManager.instance.myData.chaos_stage;
				} else if (IsFinalStage(FriendManager.instance.myData.borderline_stage)) {
					index = CommonConst.CHAOS_WORLD_STAGE_BASE_INDEX;
				}
			}
		}
        if (0 == index) {
            if (mode == GameMode.Borderline || mode == GameMode.None) {
                if (0 < FriendManager.instance.myData.borderline_stage) {
                    index = FriendManager.instance.myData.borderline_stage;
                } else if (IsFinalStage(FriendManager.instance.myData.orient_stage)) {
                    index = CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
                }
            }
        }
        if (0 == index) {
            if (mode == GameMode.Orient || mode == GameMode.None) {
                if (0 < FriendManager.instance.myData.orient_stage) {
                    index = FriendManager.instance.myData.orient_stage;
                } else if (IsFinalStage(FriendManager.instance.myData.heaven_stage)) {
                    index = CommonConst.ORIENT_WORLD_STAGE_BASE_INDEX;
                }
            }
        }
        if (0 == index) {
            if (mode == GameMode.Heaven || mode == GameMode.None) {
                if (0 < FriendManager.instance.myData.heaven_stage) {
                    index = FriendManager.instance.myData.heaven_stage;
                } else if (IsFinalStage(FriendManager.instance.myData.despair_stage)) {
                    index = CommonConst.HEAVEN_WORLD_STAGE_BASE_INDEX;
                }
            }
        }
        if (0 == index) {
            if (mode == GameMode.DespairWorld || mode == GameMode.None) {
                if (0 < FriendManager.instance.myData.despair_stage) {
                    index = FriendManager.instance.myData.despair_stage;
                } else if (IsFinalStage(FriendManager.instance.myData.level3_stage)) {
                    index = CommonConst.DESPAIR_WORLD_STAGE_BASE_INDEX;
                }
            }
        }
        if (0 == index) {
            if (mode == GameMode.Frontier || mode == GameMode.None) {
                if (0 < FriendManager.instance.myData.level3_stage) {
                    index = FriendManager.instance.myData.level3_stage;
                } else if (0 < FriendManager.instance.myData.level2_stage) {
                    index = FriendManager.instance.myData.level2_stage;
                } else {
                    index = FriendManager.instance.myData.level1_stage;
                }
            }
        }

        return index;
    }

    /// <summary>
    /// 각 게임모드 별 현재 입장 할수 있는 스테이지 인덱스 체크 함수
    /// </summary>
    /// <returns>The now stage index.</returns>
    public static int GetNowStageIndex() {
        int index = GetLastStageIndex(GameMode.None);

        if (index == CommonData.FirstDungeonStageIndex && FriendManager.instance.myData.level1_stage == 0)
            return index;

        return GetNextStageIndex(index);
    }



    public static int GetFirstStageIndexByTheme(StageTheme stageTheme) {
        int firstStageIndex = (int)stageTheme * 10000 + (1 * 100) + 1;
        GameMode gameMode = SharedData.GetGameMode(firstStageIndex);

        int lastClearStageIndex = GetLastStageIndex(gameMode);
        int i = stageTheme == StageTheme.Orient ? 6 : 3;
        for (; i > 0; --i) {
            int stageIndex = (int)stageTheme * 10000 + i * 100 + 1;
            if (lastClearStageIndex >= stageIndex)
                return stageIndex;
        }
        return 0;
    }

	public static bool IsChallengeGameMode(GameMode gameMode) {
        switch (gameMode) {
        case GameMode.EventDescent:
        case GameMode.Ordeal:
        case GameMode.LiPin:
        case GameMode.CHANCELAND:
        case GameMode.GUILD_RAID:
        case GameMode.UnderTemple:
            return true;
        default:
            return false;
        }
    }
}
