/*
 * Runs the guild lobby screen for either the player's own guild or a visited guild. The guildData
 * property picks which one: the visited guild while GuildDataManager holds one, otherwise the
 * player's own. On enable it requests guild alarms and shows them one popup at a time through
 * ShowPopupList and CheckPopupEnd. When the alarms are done it either refreshes guild state and
 * returns to the main lobby, or requests the guild lobby. onSuccessGuildLobby parses that response
 * into the guild data, exchanges, events and timers, then calls UpdateUI and dispatches
 * UI_GUILD_UPDATE. Network and popup callbacks are given as method-name strings, so those names
 * must match the strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// 길드 메인 스크립트
/// </summary>
[AddComponentMenu("Script/UI/newLobby/guild/New/GuildMain")]
public class GuildMain : MonoBehaviour, Monster.IEventListener
{
    /// <summary>
    /// Singleton backing field. Awake sets it and OnDestroy clears it, so the static IsVisitor
    /// checks it for null before use.
    /// </summary>
    private static GuildMain _instance = null;
    public static GuildMain instance
    {
        get { return _instance; }
    }

    #region 싱글행위 방문길드 관리(기존구조 최대한 유지위해 프로퍼티)
    /// <summary>
    /// Every UI and parse step below reads through this property. While a visit is active, widgets,
    /// notice and buildings all reflect the visited guild instead of the player's own.
    /// </summary>
    public GuildData guildData
    {
        get
        {
            if(_visitGuildData != null)
            {
                return _visitGuildData;
            }

            return FriendManager.instance.myData.guildData;
        }
    }

    /// <summary>
    /// The visit data lives on GuildDataManager rather than on this component, so other code can
    /// set it. Assigning null here is how a visit ends.
    /// </summary>
    private GuildData _visitGuildData { get { return GuildDataManager.Instance._visitGuildData; } set { GuildDataManager.Instance._visitGuildData = value; } }
    /// <summary>
    /// True whenever visit data exists, even if its gid is the player's own guild. IsVisitor adds
    /// the own-guild exclusion.
    /// </summary>
    public bool isVisit { get { return _visitGuildData != null ? true : false; } }
    #endregion

    /// <summary> 길드전 오픈 중입니까! </summary>
    public bool isOpenGuildBattle { get { return _isOpenGuildBattle; } }

    /// <summary> 다른 길드를 방문 중인지 </summary>
    public static bool IsVisitor()
    {
        // Returns true only when the instance exists, guild data is present, a visit is set, and
        // that guild is not the player's own.
        if (instance == null)
            return false;
        if (instance.guildData == null)
            return false;
        if (!instance.isVisit)
            return false;
        return !instance.guildData.isMyGuild();
    }

    #region other
    public UILabel m_labelName;
    public UISprite m_spriteLevel;
    public List<GuildLobbyBuilding> m_buildings = new List<GuildLobbyBuilding>();
    public GameObject m_objectLand;
    public GameObject m_objectSquareMsg;
    public GameObject m_objectGuildJoin;
    public UILabel m_labelJoinGuildName;
    public UIButton m_buttonSpecialSeason;
    public GameObject m_objectGuildEvent;
    /// <summary>
    /// Four marks, one per guild event category 1 to 4, stored at index category minus one by
    /// UpdateEventMarks.
    /// </summary>
    public GameObject[] m_objectEventMarks = new GameObject[4];
    public GameObject m_objectNoticeRoot;
    public UIPanel m_clippingPanelNotice;
    public UILabel m_labelNotice;
    /// <summary>
    /// Seconds per unit of scroll distance: a 300-unit scroll at 0.07 lasts 21 seconds.
    /// </summary>
    public float m_noticeSpeed = 0.07f;
    private TweenPositionX m_noticeTweenX;
    #endregion

    /// <summary>
    /// Index of the next alarm to show. ShowPopupList advances it after reading, and CheckPopupEnd
    /// resets it to 0 once every alarm has been handled.
    /// </summary>
    int _currentAlimPopupIdx = 0;         //현재 팝업이 보여진 Idx
    public bool bShowNotice;
    /// <summary>
    /// Set when the square is opened through MoveToBuilding; nothing in this class clears it.
    /// </summary>
    public bool bClickSqare;              //길드광장 버튼을 눌렀는지 용

    /// <summary>
    /// Filled from guildbattle_open_enable in the lobby response, so it stays false until a
    /// response arrives.
    /// </summary>
    bool _isOpenGuildBattle;            //길드전 오픈 여부
    #region Monobehaviour
    private void Awake()
    {
        // The instance is assigned before the object hides itself, so other code can reach it
        // while the screen is inactive.
        _instance = this;

        // Hiding here defers the loading flow in OnEnable until the lobby later activates the
        // screen.
        gameObject.SetActive(false);

        //상단 바 생성
        if (LobbySceneBase.instance != null)
        {
            // Registers this screen with the lobby under the Guild key; skipped when no lobby
            // exists.
            LobbySceneBase.instance.AddUI(LobbyScene.Guild, gameObject);
        }

        if (null != m_labelNotice)
        {
            // The scroll tween is looked up once and may be null; ShowGuildNotice checks it before
            // use.
            m_noticeTweenX = m_labelNotice.GetComponent<TweenPositionX>();
        }
    }

    private void OnDestroy()
    {
        _instance = null;
        // Unregisters from Monster's event manager so no event reaches a destroyed object.
        Monster.EventManager.RemoveEventListener(this);
    }
    #endregion

    #region 활성화 될때 함수
    private void OnEnable()
    {
        CommonUtil.PlayLobbyBGM();

        // 처음 들어왔을때 초기화 합니다.
        if (null != m_labelName)
        {
            // Name and land stay hidden until UpdateUI runs with fresh data, so stale guild info
            // is not shown during loading.
            m_labelName.gameObject.SetActive(false);
        }
        if (null != m_objectLand)
        {
            m_objectLand.SetActive(false);
        }

        // First step of the load chain: the alarm response comes back to ShowPopupList, named here
        // as a string.
        UserDataUpdateUtil.Instance.SendGuildAlarm(gameObject, "ShowPopupList");

        // When the join guide applies and the daily check on the key passes, today's date ticks
        // are stored under that key.
        if (FriendManager.instance.myData.isEnableGuildJoinGuide && CommonUtil.IsDailyOpenableWithKey(CommonConst.SHOW_BALLOON_GUILD_JOINGUIDE))
        {
            PlayerPrefs.SetString(CommonConst.SHOW_BALLOON_GUILD_JOINGUIDE, DateTime.Today.Ticks.ToString());
        }
    }
    #endregion

    #region 다른 씬에서 돌아왔을때
    private void OnBack()
    {
        // Returning from another scene ends any visit, so guildData falls back to the player's own
        // guild.
        _visitGuildData = null;
    }
    #endregion

    /// <summary>
    /// Delegates to GuildDataManager; onFailedVisitGuildInfo passes 0 here when a visit fails.
    /// </summary>
    public void SetVisit(int gid)
    {
        GuildDataManager.Instance.SetVisit(gid);
    }

    void ResetMember()
    {
        // Clears the notice flag and ends any visit.
        bShowNotice = false;
        _visitGuildData = null;
    }

    void EnterGuildMenus()
    {
        //이벤트 디스 패치, 길드 매니져가 초기화 됐으니 메뉴들 세팅에 필요함
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILD_UPDATE));
    }

    // 길드
    void UpdateUI()
    {
        // Sized for the short sprite name built below.
        StringBuilder sb = new StringBuilder(128);

        if (null != m_labelName && null != m_spriteLevel)
        {
            //정보 얻기 전이거나 길드없는 상황이라면
            if (!isVisit && (!guildData.hasJoined()))
                m_labelName.gameObject.SetActive(false);
            else
            {
                m_labelName.gameObject.SetActive(true);
                m_labelName.text = guildData.name;
                m_spriteLevel.gameObject.SetActive(true);
                // Builds the level sprite name, e.g. level 3 gives "grade_3s".
                sb.AppendFormat("grade_{0}s", guildData.level);
                CommonUtil.SetSprite(m_spriteLevel, sb.ToString());
            }
        }

        if (null != m_objectLand)
        {
            m_objectLand.SetActive(true);
        }
        if (null != m_objectSquareMsg)
        {
            // The square message shows only on the player's own screen without a guild. The join
            // button below shows only while visiting and hasJoined() is false for the visited
            // data.
            m_objectSquareMsg.SetActive((!isVisit && !guildData.hasJoined()) ? true : false);
        }
        if (null != m_objectGuildJoin)
        {
            m_objectGuildJoin.SetActive((isVisit && !guildData.hasJoined()) ? true : false);
        }
        if (null != m_labelJoinGuildName)
        {
            // Set even when the join button is hidden.
            m_labelJoinGuildName.text = guildData.name;
        }

        //특별전 (길드마스터이고, 특별전이면 오픈, 아닐 시 false)
        if (null != m_buttonSpecialSeason)
        {
            // Shown only when the guild is the player's own and openSprcialSeason from the lobby
            // response is above 0.
            m_buttonSpecialSeason.gameObject.SetActive(guildData.isMyGuild() && 0 < guildData.openSprcialSeason ? true : false);
        }
        
        if(null != m_objectGuildEvent)
        {
            // Hidden when there are no guild events; otherwise shown only outside a visit.
            if (0 >= SharedData.guild_event_list.Count)
                m_objectGuildEvent.SetActive(false);
            else
                m_objectGuildEvent.SetActive(isVisit ? false : true);
        }

        // Buildings, event marks and notice are refreshed after the top widgets, all from the same
        // guildData.
        UpdateUIBuildding();

        UpdateEventMarks();
        ShowGuildNotice();

        // When curFriendDuel holds anything other than -1, the screen jumps straight to
        // GuildManage after everything above is set, and dispatches the menu update event.
        if (FriendManager.instance.curFriendDuel != -1)
        {
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildManage, false);
            EnterGuildMenus();
            return;
        }
    }

    /// <summary>
    /// Buildings of the four levelled types get a level of at least 1. Every other type keeps 0 and
    /// only redraws through UpdateUI.
    /// </summary>
    void UpdateUIBuildding()
    {
        if (null != m_buildings)
        {
            for (int i = 0; i < m_buildings.Count; i++)
            {
                if (null != m_buildings[i])
                {
                    int level = 0;
                    if (m_buildings[i].type == GUILD_BUILDING_TYPE.MANAGEMENT)
                    {
                        level = Mathf.Max(guildData.level, 1);
                    }
                    else if (m_buildings[i].type == GUILD_BUILDING_TYPE.SHOP)
                    {
                        level = Mathf.Max(guildData.shop_level, 1);
                    }
                    else if (m_buildings[i].type == GUILD_BUILDING_TYPE.LAB)
                    {
                        level = Mathf.Max(guildData.laboratory_level, 1);
                    }
                    else if (m_buildings[i].type == GUILD_BUILDING_TYPE.MONSTER)
                    {
                        level = Mathf.Max(guildData.monster.grade, 1);
                    }

                    if (0 < level)
                    {
                        // Stays 0 for visited guilds, so only the player's own guild tracks a
                        // previous level.
                        int past_level = 0;

                        if (guildData.hasJoined() && guildData.isMyGuild())
                        {
                            StringBuilder sb = new StringBuilder(64);
                            // The key combines the building type number and the player's usn, so
                            // each account and building keeps its own last-seen level.
                            sb.AppendFormat("GUILD_BUILD_LEVEL_{0}_{1}", (int)m_buildings[i].type, FriendManager.instance.myData.usn);
                            past_level = PlayerPrefs.GetInt(sb.ToString());
                            // Saves the current level whenever it is new or changed. On first
                            // sight past_level becomes the current level, so no change is shown.
                            // Example: stored 2, now 3 gives SetData(3, 2) and stores 3; the next
                            // time it gives SetData(3, 3).
                            if (past_level == 0 || past_level != level)
                            {
                                past_level = (past_level == 0) ? level : past_level;
                                PlayerPrefs.SetInt(sb.ToString(), level);
                            }
                        }

                        // Passes current and last-seen level so the building can compare them.
                        m_buildings[i].SetData(level, past_level);
                    }
                    else
                    {
                        //조건 해당 못해도 길드장은 보여주기
                        m_buildings[i].UpdateUI();
                    }
                }
            }
        }
    }

    void UpdateEventMarks()
    {
        // A visitor, or a player without a guild, sees no event marks at all.
        if(isVisit || !guildData.hasJoined())
        {
            Array.ForEach(m_objectEventMarks,
                        (arg) =>
                        {
                            arg.SetActive(false);
                        });
            return;
        }

        // Categories 1 to 4 map to indices 0 to 3. The length check prevents an out-of-range index
        // if the array holds fewer than four marks.
        for (int i = 1; i < 5; ++i)
        {
            bool bActive = null != SharedData.guild_event_list.Find((GuildEventData arg) =>
            {
                return (int)arg.category == i;
            });

            int objectIndex = i - 1;
            if(objectIndex < m_objectEventMarks.Length)
            {
                m_objectEventMarks[objectIndex].SetActive(bActive);
            }
        }
        
    }

    /// <summary>
    /// Shows the alarm at the current index and then advances it. Each OK button calls
    /// CheckPopupEnd, which loops back here until the list is used up. With no alarms the flow goes
    /// straight to the lobby request.
    /// </summary>
    void ShowPopupList()
    {
        if (UserDataUpdateUtil.guildAlarmList.Count > 0)
        {
            UserDataUpdateUtil.GuildAlarm data = UserDataUpdateUtil.guildAlarmList[_currentAlimPopupIdx++];
            switch (data.type)
            {
                case GUILDALIM_TYPE.GUILDALIM_JOIN_PASS:
                    //길드에 가입되었음을 알림니다.
                    FriendManager.instance.myData.GuildRaidChargeCountReset();
                    PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD42"), data.guildName), gameObject, "CheckPopupEnd");
                    break;
                case GUILDALIM_TYPE.GUILDALIM_BANISH:
                    //강퇴당했음을 알림
                    PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD39"), data.guildName), gameObject, "CheckPopupEnd");
                    break;
                case GUILDALIM_TYPE.GUILDALIM_MASTER_DELEGATED:
                    //길드장 위임받음을 알림
                    PopupUI.instance.ShowOk(string.Format(Localization.instance.Get("GUILD52"), data.guildName), gameObject, "CheckPopupEnd");
                    break;
            }
        }
        else
        {
            RequestGuildLobby();
        }
    }

    void CheckPopupEnd()
    {
        // Runs only once every alarm has been shown; otherwise the else branch shows the next one.
        if (_currentAlimPopupIdx >= UserDataUpdateUtil.guildAlarmList.Count)
        {
            _currentAlimPopupIdx = 0;

            bool gotoRefreshState = false;
            // Stops at the first alarm that forces a refresh. A join counts only when no banish
            // alarm for the same gid exists. For example, [JOIN_PASS gid 5, BANISH gid 5] skips
            // the join, and the banish then forces a refresh only if the player's gid is still
            // nonzero. A master delegation always forces one.
            for (int i = 0; i < UserDataUpdateUtil.guildAlarmList.Count; i++)
            {
                UserDataUpdateUtil.GuildAlarm alarm = UserDataUpdateUtil.guildAlarmList[i];
                if ( alarm.type == GUILDALIM_TYPE.GUILDALIM_JOIN_PASS )
                {
                    //다른사람도 가입중일 경우가 있어서 체크함.
                    bool legitimately = null != UserDataUpdateUtil.guildAlarmList.Find((UserDataUpdateUtil.GuildAlarm data) =>
                    {
                        return (data.type == GUILDALIM_TYPE.GUILDALIM_BANISH && data.gid == alarm.gid);
                    });

                    if(false == legitimately)
                    {
                        FriendManager.instance.myData.GuildRaidChargeCountReset();
                        gotoRefreshState = true;
                        break;
                    }
                }
                else if( alarm.type == GUILDALIM_TYPE.GUILDALIM_BANISH )
                {
                    if( FriendManager.instance.myData.guildData.gid != 0 )
                    {
                        gotoRefreshState = true;
                        break;
                    }
                }
                else if(alarm.type == GUILDALIM_TYPE.GUILDALIM_MASTER_DELEGATED)
                {
                    gotoRefreshState = true;
                    break;
                }
            }

            if (gotoRefreshState)
            {
                // Guild membership changed, so state is refreshed and MoveToLobby returns the
                // player to the main lobby.
                UserDataUpdateUtil.Instance.SendRefreshGuildState(gameObject, "MoveToLobby");
            }
            else
            {
                RequestGuildLobby();
            }

            // Cleared after the decision, so the next enable starts with only new alarms.
            UserDataUpdateUtil.guildAlarmList.Clear();
        }
        else
        {
            ShowPopupList();
        }
    }

    void MoveToLobby()
    {
        LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false);
    }

    /// <summary>
    /// Maps each building type to its scene; types not listed do nothing.
    /// </summary>
    public void MoveToBuilding(GUILD_BUILDING_TYPE type)
    {
        if (type == GUILD_BUILDING_TYPE.SQUARE)
        {
            bClickSqare = true;
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildSquare, false);
        }
        else if (type == GUILD_BUILDING_TYPE.MANAGEMENT)
        {
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildManage, false);
        }
        else if (type == GUILD_BUILDING_TYPE.SHOP)
        {
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildShop, false);
        }
        else if (type == GUILD_BUILDING_TYPE.LAB)
        {
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildLab, false);
        }
        else if (type == GUILD_BUILDING_TYPE.BATTLE)
        {
            // False selects the regular guild battle mode before entering the battle scene.
            SharedData._isGamemodeGuildBattleBehavior = false;  // 일반 길드전 모드
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildBattle, false);     // 길드전 분기
        }
        else if (type == GUILD_BUILDING_TYPE.MONSTER)
        {
            LobbySceneBase.instance.SwitchScene(LobbyScene.GuildMonster, false);
        }
    }

    // 길드 로비 페이지 요청
    void RequestGuildLobby()
    {
        //가입된 길드가 없다면 처리하지 않는다!
        if(false == guildData.hasJoined())
        {
            UpdateUI();
            EnterGuildMenus();
            return;
        }

        StringBuilder sb = new StringBuilder(100);
        // The query carries the session id and the gid of the current guildData. Results arrive at
        // onSuccessGuildLobby or onFailedGuildLobby by name.
        sb.Append("getguildlobby?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&gid=").Append(guildData.gid);
        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGuildLobby", "onFailedGuildLobby", true, false, true);
    }
    /// <summary>
    /// 타인 길드 정보 가져오기
    /// </summary>
    void onSuccessGuildLobby(string text)
    {
        //나의 길드 정보는 WWW랑 상관없이 항상 최신상태로 유지
        GuildData dataGuild = guildData;

        long last_push_dt = 0L;
        double nowTS = 0.0;
        long trade_end_dt = 0;
        // Exchanges and the shared event list are emptied before parsing, so entries missing from
        // this response do not survive.
        dataGuild.exchanges.Clear();
        SharedData.guild_event_list.Clear();
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "now"))
            {
                // The server time is read as a long and kept in a double, then cast back to long
                // when timers are set.
                nowTS = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "write_time"))
            {
                FriendManager.instance.myData.guild_bbs_write_time = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "push_cooltime"))
            {
                TimerManager.instance.guildPush_cooltime = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "guildbattle_open_enable"))
            {
                _isOpenGuildBattle = JsonUtil.GetValueBoolean(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "guildbattle_special_yn"))
            {
                dataGuild.openSprcialSeason = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "guild_notice"))
            {
                // Any property not matched by an earlier branch falls through to ParseGuildInfo,
                // which fills the general guild fields.
                guildData.notice = JsonUtil.GetValue(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "trade_end_dt"))
            {
                trade_end_dt = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "trade_list"))
            {
                ParseGuildExchangeList(reader, ref dataGuild);
            }
            else if (JsonUtil.IsPropertyName(reader, "trade_reward_list"))
            {
                ParseGuildExchangeRewardList(reader, ref dataGuild);
            }
            else if (JsonUtil.IsPropertyName(reader, "event_guild_list"))
            {
                JsonUtil.ParseArray<GuildEventData>(ref reader,  (GuildEventData arg) => {
                    SharedData.guild_event_list.Add(arg);
                });
            }
            else if(JsonUtil.IsPropertyName(reader, "member_grade"))
            {
                guildData.my_grade = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "last_push_dt"))
            {
                last_push_dt = JsonUtil.GetValueLong(reader);
            }
            else
            {
                UserDataUpdateUtil.Instance.ParseGuildInfo(reader, ref dataGuild);
            }
        }
        reader.Close();

        // The push timer ends at last push time plus cooldown. For example, last_push_dt 1000 and
        // cooldown 600 give an end of 1600, counted from the server's now.
        TimerManager.instance.guildPushData.Setup((long)nowTS, last_push_dt + (long)TimerManager.instance.guildPush_cooltime);
        // A zero trade_end_dt means no trade deadline, and the timer is set to 0, 0.
        if(trade_end_dt != 0)
        {
            dataGuild.trade_end_timer.Setup((long)nowTS, trade_end_dt);
        }
        else
        {
            dataGuild.trade_end_timer.Setup(0L, 0L);
        }

        // Event timers are set only after the whole response is read, because now may arrive after
        // the event list.
        for (int index = 0; index < SharedData.guild_event_list.Count; ++index)
        {
            SharedData.guild_event_list[index].timer.Setup((long)nowTS, SharedData.guild_event_list[index].end_dt);
        }

        UpdateUI();
        EnterGuildMenus();
    }

    #region 길드 교환 파싱
    /// <summary>
    /// 길드 교환 정보 파싱
    /// </summary>
    public void ParseGuildExchangeList(JsonReader reader, ref GuildData data)
    {
        REWARD_TYPE type = REWARD_TYPE.NONE;
        int value = 0;
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader)) // 요소배열의 끝
            {
                break;
            }
            else if (JsonUtil.IsObjectStartToken(reader)) // 요소배열의 시작
            {
                type = REWARD_TYPE.NONE;
                value = 0;
            }
            else if (JsonUtil.IsObjectEndToken(reader)) // 요소배열의 끝
            {
                if (REWARD_TYPE.NONE != type)
                {
                    if (!data.exchanges.ContainsKey(type))
                    {
                        GuildExchangeData exchange_data = new GuildExchangeData();
                        exchange_data.input_type = type;
                        exchange_data.count = value;
                        data.exchanges.Add(type, exchange_data);
                    }
                    else
                    {
                        data.exchanges[type].count = value;
                    }
                }
            }
            else if (JsonUtil.IsPropertyToken(reader)) // 프로퍼티 시작
            {
                if (JsonUtil.IsPropertyName(reader, "type"))
                {
                    type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "cnt"))
                {
                    value = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }

    /// <summary>
    /// 길드 교환 보상 정보 파싱
    /// </summary>
    private void ParseGuildExchangeRewardList(JsonReader reader, ref GuildData data)
    {
        REWARD_TYPE input_type = REWARD_TYPE.NONE;
        int input_qty = 0;
        string reward_data = string.Empty;
        int cur_day_cnt = 0;

        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader)) // 요소배열의 끝
            {
                break;
            }
            else if (JsonUtil.IsObjectStartToken(reader)) // 요소배열의 시작
            {
                input_type = REWARD_TYPE.NONE;
                input_qty = 0;
                reward_data = string.Empty;
                cur_day_cnt = 0;
            }
            else if (JsonUtil.IsObjectEndToken(reader)) // 요소배열의 끝
            {
                GuildExchangeData exchange_data = null;
                if (!data.exchanges.ContainsKey(input_type))
                {
                    exchange_data = new GuildExchangeData();
                    exchange_data.input_type = input_type;
                    data.exchanges.Add(input_type, exchange_data);
                }
                else
                {
                    exchange_data = data.exchanges[input_type];
                }

                exchange_data.input_qty = input_qty;
                exchange_data.daily_trade_cnt = cur_day_cnt;

                // Outputs are rebuilt from scratch. reward_data is itself a JSON text whose
                // property names are reward type numbers and whose values are amounts. For
                // example, {"1":100} gives outputs[1] = 100. If a type repeats, the first amount
                // is kept.
                exchange_data.outputs.Clear();
                JsonReader content_reader = new JsonReader(reward_data);
                while (content_reader.Read())
                {
                    if (JsonUtil.IsObjectEndToken(content_reader))
                        break;
                    else if(JsonUtil.IsPropertyToken(content_reader) && content_reader.Token == JsonToken.PropertyName)
                    {
                        // int.Parse throws if a property name is not numeric.
                        REWARD_TYPE output_type = (REWARD_TYPE)int.Parse(content_reader.Value.ToString());
                        int output_value = JsonUtil.GetValueInt(content_reader);

                        if (!exchange_data.outputs.ContainsKey(output_type))
                        {
                            exchange_data.outputs.Add(output_type, output_value);
                        }
                    }
                }
                content_reader.Close();
            }
            else if (JsonUtil.IsPropertyToken(reader)) // 프로퍼티 시작
            {
                if(JsonUtil.IsPropertyName(reader, "input_type"))
                {
                    input_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "input_qty"))
                {
                    input_qty = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_data"))
                {
                    reward_data = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "daily_trade_cnt"))
                {
                    cur_day_cnt = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// A missing guild clears the visit and the guild data, then shows GUILD29. Any other error is
    /// shown as raw text before returning to the lobby. Both popups pass a null target for their
    /// callback names.
    /// </summary>
    void onFailedGuildLobby(string error)
    {
        //길드가 없을시
        if (error == "guild-not-exists")
        {
            ResetMember();
            UserDataUpdateUtil.Instance.ResetGuildData();
            PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
        }
        else
        {
            PopupUI.instance.ShowOk(error, null, "MoveToLobby");
        }
    }

    //길드 방문
    public void RequestVisitGuildInfo(int gid)
    {
        // A second visit request is ignored while a visit is active, and so is a request for the
        // player's own gid.
        if(isVisit)
        {
            //이미 방문중인 길드 재요청 무시함.
            return;
        }

        //자신의 길드일 때도 무시 함.
        if (guildData.gid == gid)
            return;

        GuildDataManager.Instance.RequestVisitGuildInfo(gid);
    }

    public void onSuccessVisitGuildInfo(string text)
    {
        // Parses only while visit data is still set; a response arriving after OnBack or
        // ResetMember cleared it is dropped. Switching to the Guild scene then redraws with the
        // visited guild.
        if (_visitGuildData != null)
        {
            UserDataUpdateUtil.Instance.ParseGuildInfo(text, true, ref GuildDataManager.Instance._visitGuildData);
            LobbySceneBase.instance.SwitchScene(LobbyScene.Guild, false);
        }
    }
    public void onFailedVisitGuildInfo(string reason)
    {
        // Clears the visit target before showing the failure.
        SetVisit(0);//길드 실패
        if (reason == "guild-not-exists")
        {
            ResetMember();
            PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
        }
        else
        {
            PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
        }
    }

    [NGUIEventHandler]
    void OnClickGuildJoin()
    {
        // Acts only while visiting. join_enable 0 shows GUILD28, and confirming sends a join
        // request. Any other value shows GUILD22, and confirming joins directly.
        if (isVisit)
        {
            StringBuilder sb = new StringBuilder(128);
            if (guildData.join_enable == 0)
            {
                sb.AppendFormat(Localization.Localize("GUILD28"), guildData.name);
            }
            else
            {
                sb.AppendFormat(Localization.Localize("GUILD22"), guildData.name);
            }
            PopupUI.instance.ShowOkCancel(sb.ToString(), gameObject, "RequestGuildJoin");
        }
    }

    /// <summary>
    /// Called by name from the OK/Cancel popup and rereads join_enable, so it sends the request
    /// that matches the message shown.
    /// </summary>
    void RequestGuildJoin()
    {
        if (guildData.join_enable == 0)
        {
            UserDataUpdateUtil.Instance.RequestGuildJoinRequest(guildData.gid);
        }
        else
        {
            UserDataUpdateUtil.Instance.RequestGuildJoin(guildData.gid);
        }
    }

    /// <summary>
    /// The notice is shown only for the player's own joined guild and only when it has text;
    /// otherwise its root is hidden.
    /// </summary>
    void ShowGuildNotice()
    {
        //방문은 볼 수 없음.
        if (guildData.hasJoined() && guildData.isMyGuild() && false == string.IsNullOrEmpty(guildData.notice))
        {
            if (null != m_objectNoticeRoot)
                m_objectNoticeRoot.SetActive(true);

            m_labelNotice.text = guildData.notice;

            //이동 가능한 트위닝을 먼저 제거
            float start = m_clippingPanelNotice.baseClipRegion.z * -0.5f;
            Vector2 size = m_labelNotice.printedSize;
            CommonUtil.SetLocalPositionX(m_labelNotice.gameObject, start);

            if(null != m_noticeTweenX)
            {
                // Scrolls only when the printed text is wider than the clip region. Example: clip
                // 400 and text 600 scroll from -200 to -800 over 600 × 0.07 = 42 seconds, after a
                // 1-second delay, once.
                if(m_clippingPanelNotice.baseClipRegion.z < size.x)
                {
                    m_noticeTweenX.enabled = true;
                    EventDelegate.Add(m_noticeTweenX.onFinished, OnFinishedTweenGuildNotice);
                    m_noticeTweenX.style = UITweener.Style.Once;
                    m_noticeTweenX.from = start;
                    m_noticeTweenX.to = m_noticeTweenX.from - size.x;
                    m_noticeTweenX.duration = (m_noticeTweenX.from - m_noticeTweenX.to) * m_noticeSpeed;
                    m_noticeTweenX.delay = 1.0f;

                    m_noticeTweenX.ResetToBeginning();
                    m_noticeTweenX.Play(true);
                }
                else
                {
                    // Text that fits stays still at the left edge.
                    m_noticeTweenX.enabled = false;
                }
            }
        }
        else
        {
            if( null != m_objectNoticeRoot )
                m_objectNoticeRoot.SetActive(false);
        }
    }

    [NGUIEventHandler]
    void OnFinishedTweenGuildNotice()
    {
        if (null != m_noticeTweenX)
        {
            // After the first pass the tween loops from the right edge (+200 in the example) to
            // the same end point. The duration set in ShowGuildNotice is kept, so the looped
            // distance (1000 in the example) is covered in the same 42 seconds.
            m_noticeTweenX.style = UITweener.Style.Loop;
            m_noticeTweenX.from = m_clippingPanelNotice.baseClipRegion.z * 0.5f;
            m_noticeTweenX.delay = 0.0f;
            m_noticeTweenX.ResetToBeginning();
            m_noticeTweenX.Play(true);
        }
    }

    [NGUIEventHandler]
    void OnClickGuildNotice()
    {
        
    }
    #region ui event
    /// <summary> 특별전 버튼 클릭 이벤트 </summary>
    [NGUIEventHandler]
    void OnClickSpecialSeason()
    {
        // Shows the GUILD98 tooltip at the button's world position.
        TooltipUI.Show(string.Empty, Localization.Localize("GUILD98"), m_buttonSpecialSeason.transform.position.x, m_buttonSpecialSeason.transform.position.y, 20);
    }

    /// <summary> 길드 이벤트 팝업 </summary>
    [NGUIEventHandler]
    void OnClickGuildEventInfo()
    {
        // Passes whether this is a visit, so the popup can adapt to a visitor.
        GuildEventInfoPopup.Show(isVisit);
    }
    #endregion
}
