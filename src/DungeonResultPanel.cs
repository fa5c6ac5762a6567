/*
 * Shows the end-of-stage result for dungeon-style stages and routes the player onward.
 * RequestPacket reports a clear or a failure to the server, and OnSuccess parses the reply into
 * player data. It then raises saved stage progress and, when auto-enchant is on, sends a second
 * request whose callbacks finish the work. UpdateUI then builds one of three layouts (clear, first
 * fail step, fail guide), animates title, coins and reward boxes, and enables the one bottom
 * button group chosen by m_buttonType. The button handlers set SharedData.lobbyEnterBehavior and
 * either leave through ExitGame or restart the stage. isCleared and failStep together choose every
 * layout and button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Fills in the hooks of ResultPanel. The shared flags isFirstCleared_, beAutoReplay, _isAutoRetry
/// and isAutoRetry, and the request text field, are used here but kept by that base.
/// </summary>
public class DungeonResultPanel : ResultPanel
{
    /// <summary>
    /// Indexed by RESULT_BUTTON_TYPE: UpdateBottomButton enables only the element whose index
    /// equals (int)m_buttonType, so inspector order must follow the enum order and any extra
    /// elements stay hidden.
    /// </summary>
    public GameObject[] m_buttons;

    public GameObject m_succTitle;
    public GameObject m_failTitle;

    /// <summary>
    /// Played by PlayTitleEffect only on a clear, after m_clearTextEffectDelay; Restart stops it so
    /// a replayed result starts from a still effect.
    /// </summary>
    public CustomEffectComponent m_succEffect;

    public GameObject m_rewardRoot;
    public GameObject m_guideRoot;

    /// <summary>
    /// Shows the run's elapsed time rounded to whole seconds, for clears and failures alike.
    /// </summary>
    public UILabel m_clearTimeLabel;
    public UILabel m_getCoinLabel;
    public GameObject m_guildBonusObj;
    public UILabel m_getGuildBonus;
    public UILabel m_getRuby;
    public GameObject m_bestScoreStamp;

    /// <summary>
    /// UpdateExpUpUI always fills element 0 and element 1, and fills element 2 only when deck slot
    /// 2 holds a character, so three elements are needed for a full deck.
    /// </summary>
    public StageResultCharacterSlot[] m_characterSlots;
    public GameObject m_expWarningObj;
    public UILabel m_expWarningLabel;

    public GameObject m_rewardObj;
    /// <summary>
    /// One entry per shown drop item in list order; when there are more drops than entries,
    /// UpdateRewardUI skips the extra drops, so this length caps how many rewards appear.
    /// </summary>
    public ResultRewardUI[] m_rewardSlots;
    /// <summary>
    /// The same delay is passed to every slot's OpenBox, and all boxes start in the same frame, so
    /// they open together rather than one after another.
    /// </summary>
    public float m_openBoxDelay = 1f;
    /// <summary>
    /// Waited on only after a clear; on a failure the bottom buttons and popups start at once.
    /// </summary>
    public float m_viewButtonDelay = 1f;
    
    public GameObject m_failRewardObj;
    /// <summary>
    /// UpdateFailGuideUI casts each list index straight to ATTACK_POWER_TYPE, so element order must
    /// match that enum's values.
    /// </summary>
    public List<ResultFailSlot> m_failSlotList;
    public DungeonRecommendPopup m_failRecommend;

    public GameObject m_autoPlayObj;
    public UILabel m_autoPlayLabel;

    /// <summary>
    /// Seconds PlayTitleEffect waits before starting m_succEffect.
    /// </summary>
    public float m_clearTextEffectDelay = .8f;
    public GameObject _boostPanel;
    public GameObject m_gotoWorldBtn;
    public UILabel m_lableDungenName;
    public UILabel m_lableDungenFailName;
    /// <summary>
    /// Local-space distance between neighbouring reward slots; UpdateRewardUI centres the whole row
    /// on x = 0 using this step.
    /// </summary>
    private readonly float REWARD_GAB_WIDTH = 140f;
    
    /// <summary>
    /// The four guild and ruby counters are zeroed at the start of each OnSuccess and then set from
    /// the reply, so a reply without these fields shows none of them.
    /// </summary>
    private int m_add_guild_coin = 0;
    private int m_add_ruby = 0;
    private int m_daily_ruby = 0;
    private int m_max_daily_ruby = 0;

    /// <summary>
    /// Filled by ParseRewardData from the reply's drop list, then used by the CyraVan report, the
    /// auto-replay status and the reward slots in that order; UpdateRewardUI may shrink quantities
    /// in place.
    /// </summary>
    private List<DropItemInfo> m_rewardList = new List<DropItemInfo>();
    private ResultFailDataTable m_failDataTable;
    /// <summary>
    /// Cached lookups behind RecommendItem and RecommendGuide; Restart clears both so the next
    /// stage gets its own entries.
    /// </summary>
    private ResultFailData m_recommendItem = null;
    private ResultFailData m_recommendGuide = null;
    /// <summary>
    /// Saved stage progress read just before UnlockNextStage may raise it, assigned only in that
    /// method's fallback branch; ClickReplay and ClickNext compare it with the current value to
    /// tell whether this run advanced normal stage progress.
    /// </summary>
    private int prevStage_;
    /// <summary>
    /// 0 on the first failure screen; ClickFailNext sets it to 1 to switch to the guide layout;
    /// Restart puts it back to 0.
    /// </summary>
    private int failStep;
    /// <summary>
    /// prevExp1 to prevExp3 hold the exp of deck slots 1 to 3 captured before the reply overwrites
    /// it, so each character slot can show the gain; an empty slot keeps whatever value it had
    /// before.
    /// </summary>
    private int prevExp1;
    private int prevExp2;
    private int prevExp3;
    /// <summary>
    /// Picks the auto-enchant target and materials from the player's character list in OnSuccess,
    /// and is asked again for those picks to build the request.
    /// </summary>
    private IAutoEnchantCalculator autoEnchantCalculator_ = new AutoEnchantCalculator();
    
    /// <summary>
    /// Created on first use; OnDestroy drops the reference.
    /// </summary>
    private ResultFailDataTable FailDataTable
    {
        get
        {
            if (m_failDataTable == null)
                m_failDataTable = new ResultFailDataTable();
            return m_failDataTable;
        }
    }
    
    /// <summary>
    /// A null lookup result is not remembered, so for a stage without an entry every access queries
    /// the table again.
    /// </summary>
    private ResultFailData RecommendItem
    {
        get
        {
            if (m_recommendItem == null)
                m_recommendItem = FailDataTable.GetRecommendItem(SharedData.stageIndex);
            return m_recommendItem;
        }
    }

    private ResultFailData RecommendGuide
    {
        get
        {
            if (m_recommendGuide == null)
                m_recommendGuide = FailDataTable.GetRecommendGuide(SharedData.stageIndex);
            return m_recommendGuide;
        }
    }
    
    /// <summary>
    /// Numeric values double as indices into m_buttons, so reordering members changes which button
    /// group appears.
    /// </summary>
    private enum RESULT_BUTTON_TYPE
    {
        CLEAR_DUNGEON = 0,
        CLEAR_DAILY,
        FAIL_STEP_1,
        FAIL_STEP_2
    }

    /// <summary>
    /// FAIL_STEP_ONE reuses the reward layout with the failure rows, while FAIL_STEP_TWO swaps in
    /// the guide layout.
    /// </summary>
    private enum RESULT_UI_TYPE
    {
        CLEAR_UI = 0,
        FAIL_STEP_TWO,
        FAIL_STEP_ONE
    }
    
    /// <summary>
    /// Worked cases: cleared daily or event stage gives CLEAR_DAILY, any other clear gives
    /// CLEAR_DUNGEON. A failure without auto replay at failStep 0 gives FAIL_STEP_1 for every stage
    /// kind, daily included. After ClickFailNext (failStep 1), or at any step during auto replay, a
    /// failed daily or event stage gives CLEAR_DAILY and other stages give FAIL_STEP_2.
    /// </summary>
    private RESULT_BUTTON_TYPE m_buttonType
    {
        get
        {
            if (LevelScoreData.instance.isCleared)
            {
                if (SharedData.IsDailyStage())
                    return RESULT_BUTTON_TYPE.CLEAR_DAILY;
                else
				if( SharedData.IsEventStage() )
					return RESULT_BUTTON_TYPE.CLEAR_DAILY;
                else
                    return RESULT_BUTTON_TYPE.CLEAR_DUNGEON;
            }
            else
            {
                // Auto replay skips the first failure button group, so the replay countdown runs
                // with the second group's buttons in place.
                if (beAutoReplay == false && failStep == 0)
                    return RESULT_BUTTON_TYPE.FAIL_STEP_1;
                else
                {
                    if (SharedData.IsDailyStage())
                        return RESULT_BUTTON_TYPE.CLEAR_DAILY;
                    else
					if( SharedData.IsEventStage() )
						return RESULT_BUTTON_TYPE.CLEAR_DAILY;					
                    else
                   		return RESULT_BUTTON_TYPE.FAIL_STEP_2;
				}
            }
        }
    }
    
    /// <summary>
    /// Only failStep 1 without auto replay reaches the guide layout; during auto replay a failure
    /// stays on FAIL_STEP_ONE at every step, even after failStep has been set to 1.
    /// </summary>
    private RESULT_UI_TYPE m_uiType
    {
        get
        {
            if (LevelScoreData.instance.isCleared)
                return RESULT_UI_TYPE.CLEAR_UI;
            else
            {
                if (beAutoReplay == false && failStep == 1)
                    return RESULT_UI_TYPE.FAIL_STEP_TWO;
                else
                    return RESULT_UI_TYPE.FAIL_STEP_ONE;
            }
        }
    }
                             
    /// <summary>
    /// Returns the panel to a blank state so it can be reused for another result: per-result fields
    /// are reset and every optional part is hidden, leaving UpdateUI to enable only what the next
    /// outcome needs.
    /// </summary>
    public override void Restart()
    {
        base.Restart();

        failStep = 0;
        _isAutoRetry = false;
        m_recommendItem = null;
        m_recommendGuide = null;
        
        m_succEffect.Stop();
        
        m_rewardRoot.gameObject.SetActive(false);
		m_guideRoot.gameObject.SetActive(false);
        m_guildBonusObj.SetActive(false);
        m_getGuildBonus.gameObject.SetActive(false);
        m_getRuby.gameObject.SetActive(false);
        m_expWarningObj.gameObject.SetActive(false);
        m_rewardObj.gameObject.SetActive(false);
        m_failRewardObj.gameObject.SetActive(false);
        m_autoPlayObj.SetActive(false);
        
        // Also rewinds the best-record stamp's tweens, so a later new record plays its animation
        // from the start.
        ResetBestScoreStamp();
        
        for (int i = 0; i < m_buttons.Length; ++i)
        {
            m_buttons[i].SetActive(false);
        }
        
        for (int i = 0; i < m_characterSlots.Length; i++)
        {
            m_characterSlots[i].gameObject.SetActive(false);
        }
        
        for (int i = 0; i < m_rewardSlots.Length; i++)
        {
            StopCoroutine(m_rewardSlots[i].OpenBox(m_openBoxDelay));
            // Init puts each slot back at x = 0 with full box alpha and item y = 0, and hides it,
            // undoing the layout and fades of the last result.
            m_rewardSlots[i].Init();
        }
    }
    
    /// <summary>
    /// Chooses the jingle from the outcome only; the second argument is the same 0.0 for both
    /// sounds.
    /// </summary>
    public override void PlayEndSound()
    {
        if (LevelScoreData.instance.isCleared)
            AudioManager.PlaySFX("Stage_Clear_start", 0.0f);
        else
            AudioManager.PlaySFX("Stage_BGM_Failed", 0.0f);
    }
    
    /// <summary>
    /// Builds one GET query whose endpoint depends on the outcome and whose parameters come from
    /// LevelScoreData and SharedData. Only a clear adds cleartime, rounded to whole seconds, e.g.
    /// 83.6 s is sent as 84. The reply goes to OnSuccess or OnFail.
    /// </summary>
    protected override void RequestPacket()
    {
        // 실패한 경우에는 첫클리어의 개념이 없다.
        if (LevelScoreData.instance.isCleared == false)
            isFirstCleared_ = false;
        
        // Failed daily and event-defence runs report zero coin; OnSuccess later replaces the local
        // coin with the server's addcoin in every case.
        if (LevelScoreData.instance.isCleared == false && (SharedData.IsDailyStage() || SharedData.IsEventDefence()))
            LevelScoreData.instance.coin = 0;
        
        StringBuilder rForm = new StringBuilder(1024);
        if (LevelScoreData.instance.isCleared)
            rForm.Append("gameovernew?sid=").Append(FriendManager.instance.myData.sid);
        else
            rForm.Append("gameoverfailed?sid=").Append(FriendManager.instance.myData.sid);

        rForm.Append("&gamekey=").Append(SharedData.gameKey);
        rForm.Append("&coin=").Append(LevelScoreData.instance.coin);
        rForm.Append("&chestopencnt=").Append(LevelScoreData.instance.chestOpenCount);
        rForm.Append("&tagcnt=").Append(LevelScoreData.instance.tagCount);
        rForm.Append("&exp=").Append(SharedData.stageExp);
        rForm.Append("&autoplay=").Append(LevelScoreData.instance.autoPlayUsed ? "1" : "0");

        if (LevelScoreData.instance.isCleared)
            rForm.Append("&cleartime=").Append(Mathf.RoundToInt(LevelScoreData.instance.elapsedTime));

        rForm.Append("&continue_cash=").Append(SharedData.continue_cash);

        // Event stages also send the per-monster kill counts as JSON text.
        if (SharedData.IsEventStage())
            rForm.Append("&eventmobkill=").Append(LevelScoreData.GetEventMonsterCountJsonData());

        // Keeps a copy of the query text for the base class's own use.
        requestParamForCyraVan = rForm.ToString();

        // The callbacks are named by string, so renaming OnSuccess or OnFail silently stops the
        // reply from being handled.
        WWWUtil.instance.Get(rForm.ToString(), this, "OnSuccess", "OnFail", true, true, true);
    }
    
    /// <summary>
    /// Runs the reply in a fixed order: capture old exp, parse every field, apply coin and life
    /// timer, report to CyraVan, raise stage progress on a clear, update auto-replay status. It
    /// then either shows the UI at once or sends the auto-enchant request and leaves UpdateUI to
    /// that request's callbacks.
    /// </summary>
    protected override void OnSuccess(IJsonPacket packet, string text, bool isFailed)
    {
        if (isFailed)
        {
            Debug.LogError("isFailed true");
            // A failed reply is passed to OnFail and nothing below runs, so the panel stays as
            // Restart left it.
            OnFail(packet, text, isFailed);
            return;
        }

        // The panel root is shown before parsing, but its contents are only filled once UpdateUI
        // runs.
        m_rootObject.SetActive(true);

        // Must run before the read loop, because "updatecharacter" entries overwrite each
        // character's exp through SetCharacterExp.
        SavePrevExp();
        
        long now = 0L;
        long lifeChargeTime = 0L;
        // Stays 0 when the reply has no "addcoin", and is still written into LevelScoreData
        // afterwards, so the coin counter then ends at 0.
        int coin = 0;

        // ========= UGUI 변경수정. 길드보상 코인
        m_add_guild_coin = 0;

        // ========= UGUI 변경수정. 길드보상 루비
        m_add_ruby = 0;
        m_daily_ruby = 0;
        m_max_daily_ruby = 0;

        // ========= UGUI 변경수정. 리워드 초기화
        m_rewardList.Clear();

        // Streams the JSON token by token; each branch reads the value that follows a matched
        // property name, and tokens matching no branch are stepped over.
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "life"))
            {
                FriendManager.instance.myData.life = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "addcoin"))
            {
                coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cash"))
            {
                FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "now"))
            {
                now = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "lifecharge"))
            {
                lifeChargeTime = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "unread_msg_cnt"))
            {
                FriendManager.instance.SetUnreadMessage(JsonUtil.GetValueInt(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "updatecharacter"))
            {
                // The array's objects are read field by field and applied at each ObjectEnd. csn
                // and exp are not reset between objects, so an object missing a field reuses the
                // previous object's value.
                long csn = 0;
                int exp = 0;
                while (reader.Read())
                {
                    // Compares token names as strings; leaving at ArrayEnd lets the outer loop
                    // resume after the array.
                    if ("ArrayEnd" == reader.Token.ToString())
                        break;

                    if ("ObjectEnd" == reader.Token.ToString())
                    {
                        FriendManager.instance.SetCharacterExp(csn, exp);
                    }
                    else if ("PropertyName" == reader.Token.ToString())
                    {
                        if (JsonUtil.IsPropertyName(reader, "csn"))
                        {
                            csn = JsonUtil.GetValueLong(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "exp"))
                        {
                            exp = JsonUtil.GetValueInt(reader);
                        }
                    }
                }                                
            }
            else if (JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                // These helpers read their own part of the stream from the same reader, so the
                // outer loop continues after whatever they consumed.
                MissionManager.UpdateStageMissionList(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "dropitemlist"))
            {
                // ParseRewardData clears m_rewardList before filling it, so a repeated drop list
                // replaces the earlier one.
                ParseRewardData(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "maxlv_list"))
            {
                CharacterDataManager.UpdateMaxLvList(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "adv_boost_cnt"))
            {
                SharedData.AdvBoostCnt = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "adv_boost_max_cnt"))
            {
                SharedData.AdvBoostMaxCnt = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "mileage"))
            {
                FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "ruby"))
            {
                FriendManager.instance.myData.ruby = JsonUtil.GetValueInt(reader);
                // ========= UGUI 변경수정. 길드 루비의 다른 곳으로 이동
            }
            else if (JsonUtil.IsPropertyName(reader, "guild_bonus_coin"))
            { 
                // ========= UGUI 변경수정. 길드 보상 코인
                m_add_guild_coin = JsonUtil.GetValueInt(reader);
            }
            // ========= UGUI 변경수정. 추가된 루비
            else if (JsonUtil.IsPropertyName(reader, "add_ruby"))
            { 
                m_add_ruby = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "daily_ruby"))
            {
                m_daily_ruby = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "max_daily_ruby"))
            {
                m_max_daily_ruby = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "new_note_count"))
            {
                SharedData.newNotecount = JsonUtil.GetValueInt(reader);
            }
        }
        reader.Close();

        // The counter animation in GetCoinRoutine counts up to this server value, not to the coin
        // total the client sent.
        LevelScoreData.instance.coin = coin;
        TimerManager.instance.SetupLifeChargeTimer(now, lifeChargeTime);

        if (LevelScoreData.instance.isCleared)
        {
            // A clear adds one to the local event play count only when CommonUtil allows it;
            // ClickReplay compares this count with event_play_limit before letting the player
            // retry.
            if (CommonUtil.GetEventDungeonFailNoCount() == true)
                FriendManager.instance.myData.event_play_cnt++;
        }

        // The drop list text takes the form type-qty-value joined by commas, e.g. two drops (1,
        // 500, 0) and (3, 2, 17) give "1-500-0,3-2-17".
        CyraVan.GameEnd(0, 0, GetDropListText(), 1, 0, 0, 0, 0);
        
        if (SharedData.GetGameMode() == GameMode.Borderline)
        {
            // Borderline stages are folded to one base index before UnlockNextStage and the
            // auto-replay status see stageIndex, so progress is compared against that base.
            SharedData.stageIndex = CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
        }

        if (LevelScoreData.instance.isCleared)
            UnlockNextStage();

        // Default route back to the lobby; the button handlers overwrite it before leaving.
        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;

        // 자동 리플레이 관련 처리
        if (SharedData.autoReplayStatus != null)
        {
            // Receives the undivided reward quantities, because UpdateRewardUI has not run yet.
            SharedData.autoReplayStatus.EndGame(SharedData.stageIndex, LevelScoreData.instance.isCleared, coin, m_add_ruby, m_rewardList);
        }

        #region 자동강화 처리
        // Calculate gets the character list by reference and returns true when it chose a target
        // and materials. Each material is added as its own repeated parameter, e.g.
        // "&src_csns=11&src_csns=12".
        if (SharedData.autoEnchant)
        {
            if(autoEnchantCalculator_.Calculate(ref FriendManager.instance.myData.character_list))
            {
                StringBuilder rForm = new StringBuilder(50);
                rForm.Append("autoenchantcharacter?sid=").Append(FriendManager.instance.myData.sid);
                rForm.Append("&csn=").Append(autoEnchantCalculator_.GetTargetCSN());

                List<long> materialList = autoEnchantCalculator_.GetMaterialList();
                for (int i = 0; i < materialList.Count; ++i)
                {
                    rForm.Append("&src_csns=").Append(materialList[i]);
                }

                // Both callbacks end in UpdateUI, so the result screen appears after this request
                // whether enchanting succeeds or fails.
                WWWUtil.instance.Get(rForm.ToString(), gameObject, "onSuccessAutoEnchant", "onFailedAutoEnchant", true, false, false);
            }
            else
            {
                UpdateUI();
            }
        }
        else
        {
            UpdateUI();
        }
        #endregion
    }

    /// <summary>
    /// Applies an auto-enchant reply: updates currencies and missions, removes the consumed
    /// materials from the local character list, writes the target's new enchant values, reports to
    /// CyraVan, then shows the result UI.
    /// </summary>
    private void onSuccessAutoEnchant(string text)
    {
        bool success = true;
        long csn = 0;
        long esn = 0;
        int ctype = 0;
        int enchant_lv = 0;
        int enchant_pnt = 0;
        int grade = 0;
        List<long> sourceCsnList = new List<long>();
        List<int> sourceCharTypeIDList = new List<int>();

        // Set before parsing, so the flag is raised even when the reply holds no enchant data.
        SharedData.isAbleAutoEnchantCharHistory = true;

        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cash"))
            {
                FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "friendship_pnt"))
            {
                FriendManager.instance.myData.friendship = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "success"))
            {
                success = JsonUtil.GetValueBoolean(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "source_csns"))
            {
                // Collects only the csn fields inside the source_csns array, stopping at its end.
                // Because this inner loop consumes those nested csn properties, the later "csn"
                // branch only sees the target's top-level csn.
                while (reader.Read())
                {
                    if (JsonUtil.IsArrayEndToken(reader))
                        break;

                    if (JsonUtil.IsPropertyToken(reader))
                    {
                        if (JsonUtil.IsPropertyName(reader, "csn"))
                        {
                            sourceCsnList.Add(JsonUtil.GetValueLong(reader));
                        }
                    }
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "csn"))
            {
                csn = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "esn"))
            {
                esn = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "ctype"))
            {
                ctype = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
            {
                enchant_lv = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "enchant_pnt"))
            {
                enchant_pnt = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                MissionManager.UpdateMissionList(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "mileage"))
            {
                FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
            }
        }

        reader.Close();

        // 자동강화 케릭터들 리스트에서 제외
        for (int i = 0; i < sourceCsnList.Count; ++i)
        {
            // The material's character type is read before RemoveMyCharacter deletes its data; a
            // material missing locally is still removed but adds no type, so the two lists can
            // differ in length.
            long materialCSN = sourceCsnList[i];
            CharacterData materialData = FriendManager.instance.GetMyCharacterData(materialCSN);
            if (materialData != null)
                sourceCharTypeIDList.Add(materialData.character);
            FriendManager.instance.RemoveMyCharacter(materialCSN);
        }

        // If the target is not found locally, grade stays 0 in the CyraVan report and no enchant
        // values are written.
        CharacterData characterData = FriendManager.instance.GetMyCharacterData(csn);
        if (characterData != null)
        {
            characterData.enchant_lv = enchant_lv;
            characterData.enchant_pnt = enchant_pnt;
            characterData.isNew = false;
            grade = characterData.grade;
        }

        CyraVan.AutoEnchant(csn, grade, ctype, enchant_lv, ref sourceCsnList, ref sourceCharTypeIDList);
        
        UpdateUI();
    }

    /// <summary>
    /// Known server reasons get a localized popup; any other reason is only logged. UpdateUI runs
    /// in every case so the result screen still appears.
    /// </summary>
    private void onFailedAutoEnchant(string reason)
    {
        Debug.Log("AutoEnchant Failed >>>>>>>>>>>>>>>>>> " + reason);

        if ("character-in-capture-deck" == reason)
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR17"));
        }
        else if ("character-in-raid-deck" == reason)
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"));
        }
        else if ("stored-character" == reason)
        {
            // 보관소에 보관된 케릭터는 강화 할 수 없습니다.
            PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"));
        }
        else if ("deleted-or-locked-or-stored-character" == reason)
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR273"));
        }
        
        UpdateUI();
    }

    private void OnDestroy()
    {
        // Drops the lazily built table with the panel; the lazy getter would build a new one if
        // called again.
        m_failDataTable = null;
    }
    
    #region 자동 리플레이
    /// <summary>
    /// Called when the auto-replay countdown starts: clears _isAutoRetry and shows the countdown
    /// row.
    /// </summary>
    protected override void OnAutoplayTimeStart()
    {
        _isAutoRetry = false;
        m_autoPlayObj.SetActive(true);
    }

    /// <summary>
    /// Cancels the countdown: stops the replay coroutine by name, hides the row, closes any open
    /// popup and raises _isAutoRetry, which ExitGame checks so it does not stop the countdown
    /// twice.
    /// </summary>
    protected override void OnAutoplayTimeStop()
    {
        StopCoroutine("CoroutineAutoReplay");
        m_autoPlayObj.SetActive(false);
        
        if (PopupUI.IsShow())
            PopupUI.instance.Hide();

        _isAutoRetry = true;
    }

    /// <summary>
    /// Countdown reached zero: popups are closed first, then ClickReplay runs before _isAutoRetry
    /// is raised.
    /// </summary>
    protected override void OnAutoplayTimeEnd()
    {
        m_autoPlayObj.SetActive(false);

        if (PopupUI.IsShow())
            PopupUI.instance.Hide();
        
        ClickReplay();
        _isAutoRetry = true;
    }
    
    /// <summary>
    /// Fills the countdown text from the localized format with the seconds left, e.g. a limit of 10
    /// with 3 plays done appends " (3/10)"; with no limit set, only the seconds are shown.
    /// </summary>
    protected override void UpdateAutoPlayUI(int sec)
    {
        if (null != m_autoPlayLabel)
        {
            StringBuilder rForm = new StringBuilder(128);

            rForm.AppendFormat(Localization.Localize("RESULT_TEXT16"), sec);

            if (null != SharedData.autoReplayStatus && 0 < SharedData.autoReplayStatus.limitCount)
            {
                rForm.AppendFormat(" ({0}/{1})", SharedData.autoReplayStatus.playCount.ToString(), SharedData.autoReplayStatus.limitCount.ToString());
            }

            m_autoPlayLabel.text = rForm.ToString();
        }
    }
    #endregion
    
    /// <summary>
    /// Called from OnSuccess, from both auto-enchant callbacks and from ClickFailNext. Each call
    /// reruns the title and body and starts a new UpdateBottomButton, which re-reads m_buttonType.
    /// </summary>
    private void UpdateUI()
    {
        UpdateTitleUI();
        
        // CLEAR_UI and FAIL_STEP_ONE share the reward layout; UpdateRewardUI then picks the clear
        // or failure rows by isCleared.
        if (m_uiType == RESULT_UI_TYPE.CLEAR_UI || m_uiType == RESULT_UI_TYPE.FAIL_STEP_ONE)
            UpdateResultUI();
        else if (m_uiType == RESULT_UI_TYPE.FAIL_STEP_TWO)
            UpdateFailGuideUI();
        
        StartCoroutine("UpdateBottomButton");
    }

    /// <summary>
    /// Only one of the two titles is active, but both name labels get the same text so either title
    /// reads correctly.
    /// </summary>
    private void UpdateTitleUI()
    {
        m_succTitle.SetActive(LevelScoreData.instance.isCleared);
        m_failTitle.SetActive(!LevelScoreData.instance.isCleared);
        
        StartCoroutine("PlayTitleEffect");

        if (SharedData.GetGameMode() == GameMode.EventDungeon)
        {
            m_lableDungenName.text = Localization.Localize("RESULT_TEXT37");
            m_lableDungenFailName.text = Localization.Localize("RESULT_TEXT37");
        }
        else
        {
            m_lableDungenName.text = Localization.Localize("RESULT_TEXT3");
            m_lableDungenFailName.text = Localization.Localize("RESULT_TEXT3");
        }
    }

    /// <summary>
    /// Runs the clear effect after its delay; on a failure it only waits and does nothing.
    /// </summary>
    private IEnumerator PlayTitleEffect()
    {
        yield return new WaitForSeconds(m_clearTextEffectDelay);

        if (LevelScoreData.instance.isCleared) {
			m_succEffect.Play();
		}
    }
    
    /// <summary>
    /// Shows follow-up popups one at a time, polling every 0.1 s until each closes, then enables
    /// the button group, then starts the replay coroutine if auto replay is on. During auto replay
    /// the popups are skipped entirely.
    /// </summary>
    private IEnumerator UpdateBottomButton()
    {
        if (LevelScoreData.instance.isCleared)
            yield return new WaitForSeconds(m_viewButtonDelay);
   
        // 오토리플레이 중이면 팝업을 오픈 하지 않도록 한다.
        if (beAutoReplay == false)
        {
            WaitForSeconds delay = new WaitForSeconds(0.1f);

            if (SharedData.autoReplayStatus != null)
            {
                // If the auto-replay popup is already open it is neither reopened nor waited on.
                if (!AutoReplayStatePopup.IsShow())
                {
                    AutoReplayStatePopup.instance.Show();

                    while (AutoReplayStatePopup.IsShow()) yield return delay;
                }

                SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);
            }

            // 이 화면 밑의 다른 뷰들을 띄우기 전에 이 스테이지에서 완료된 메인 퀘스트 미션을 보여줍니다.
            if (0 < SharedData.mainQuestMissionId &&
                MainQuestMissionClearPopup.instance.Show(SharedData.mainQuestMissionId, ListenerMissionClickGoto))
            {
                SharedData.mainQuestMissionId = 0;
                SharedData.missionShortcut_.Clear();

                while (MainQuestMissionClearPopup.IsShow()) yield return delay;
            }
            else if (0 < SharedData.missionShortcut_.Count)
            {
                // 이 화면 밑의 다른 뷰들을 띄우기 전에 이 스테이지에서 완료된 도전 미션을 일괄적으로 보여줍니다.
                MissionControlShortcutPopupUI.instance.Show(ListenerMissionClickGoto);

                while (MissionControlShortcutPopupUI.IsShow()) yield return delay;
            }
        }
        
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (m_buttons[i] != null)
            {
                // Exactly one group is enabled: the one whose index matches m_buttonType; null
                // entries are logged and skipped.
                m_buttons[i].SetActive(i == (int)m_buttonType);
            }
            else
            {
                Debug.LogError("m_buttons[" + i + "] has null");
            }
        }

        // 디펜스에서 [월드로 돌아가기] 버튼을 사용하지 않아 비활성 시켜준다.
        if (SharedData.IsEventDefence() && null != m_gotoWorldBtn)
        {
            m_gotoWorldBtn.SetActive(false);
        }

        // Starts the replay countdown by name; OnAutoplayTimeStop and ClickReplay stop it by the
        // same name.
        if (beAutoReplay)
        {
            StartCoroutine("CoroutineAutoReplay");
        }
    }

    // 결과 화면에서 도전미션 보기 버튼을 누르면 해당 미션이 있는 뷰로 이동시켜줍니다.
    private void ListenerMissionClickGoto(int category, int mission_id)
    {
        // Stops the button coroutine by name so the rest of the popups and the buttons do not
        // appear while the player is sent to the mission.
        StopCoroutine("UpdateBottomButton");

        GotoMission(category, mission_id);
    }

    /// <summary>
    /// Shows the reward layout and hides the guide; score, exp and rewards are then filled in that
    /// order.
    /// </summary>
    private void UpdateResultUI()
    {
        m_rewardRoot.SetActive(true);
        m_guideRoot.SetActive(false);

        UpdateScoreUI();
        UpdateExpUpUI();
        UpdateRewardUI();
    }
    
    /// <summary>
    /// Shows clear time, guild bonus and ruby rows, starts the coin counter, then records a new
    /// best time on a clear.
    /// </summary>
    private void UpdateScoreUI()
    {
        int time = Mathf.RoundToInt(LevelScoreData.instance.elapsedTime);
        m_clearTimeLabel.text = TimerManager.GetTimeString(time);
        
        // ========= UGUI 변경수정. 여기서 길드 정보 부분에 값 설정
        GuildData guildData = FriendManager.instance.myData.guildData;
        // Guild rows appear only for a clear by a guild member, and not in event defence unless it
        // is the Halloween defence.
        if (guildData.gid != 0 && LevelScoreData.instance.isCleared == true)
        {
            if (!SharedData.IsEventDefence() || SharedData.IsHalloweenDefence())
            {
                m_guildBonusObj.gameObject.SetActive(true);
                m_getGuildBonus.gameObject.SetActive(true);
                m_getGuildBonus.text = string.Format("{0}", m_add_guild_coin);

                // With a daily cap set: a ruby gain shows, e.g., "1,200(40/100)"; no gain while at
                // or above the cap shows the capped message; no gain below the cap shows no ruby
                // row.
                if (0 < m_max_daily_ruby)
                {
                    if (0 < m_add_ruby)
                    {
                        m_guildBonusObj.gameObject.SetActive(true);
                        m_getRuby.gameObject.SetActive(true);
                        m_getRuby.text = string.Format("{0:#,###0}({1:#,###0}/{2:#,###0})", m_add_ruby, m_daily_ruby, m_max_daily_ruby);
                    }
                    else if (m_daily_ruby >= m_max_daily_ruby)
                    {
                        m_guildBonusObj.gameObject.SetActive(true);
                        m_getRuby.gameObject.SetActive(true);
                        m_getRuby.text = string.Format(Localization.LocalizeStatic("GUILD_RUBY_NOT"), m_daily_ruby, m_max_daily_ruby);
                    }
                }
            }
        }
        // Started before the early return below, so the coin counter runs for both clears and
        // failures.
        StartCoroutine("GetCoinRoutine");
        
        if (LevelScoreData.instance.isCleared == false)
            return;

        // Only a strictly lower time than the stored one counts as a record; event defence stores
        // the new record but skips the stamp and sound.
        int bestTime = FriendManager.instance.GetDungeonClearTime(SharedData.stageIndex);
        if (time < bestTime)
        {
            FriendManager.instance.AddDungeontimeTable(SharedData.stageIndex, time);
            // 디펜스는 최고 기록 갱신 UI는 표시하지 않는다.
            if (SharedData.IsEventDefence() == true) return;

            m_bestScoreStamp.gameObject.SetActive(true);
            AudioManager.PlaySFX("record_best", 2.5f);
        }
    }
    
    /// <summary>
    /// The leader is always in UI slot 0. If deck slot 2 is empty, the slot 3 character moves up
    /// into UI slot 1 so no gap is left.
    /// </summary>
    private void UpdateExpUpUI()
    {
        // 캐릭터 경험치 업데이트
        m_characterSlots[0].SetData(FriendManager.instance.myData.csn, prevExp1);
        
        if (FriendManager.instance.myData.slot2csn != 0)
        {
            m_characterSlots[1].SetData(FriendManager.instance.myData.slot2csn, prevExp2);
            m_characterSlots[2].SetData(FriendManager.instance.myData.slot3csn, prevExp3);
        }
        else
        {
            m_characterSlots[1].SetData(FriendManager.instance.myData.slot3csn, prevExp3);
        }

        // Failed daily and event stages show a warning row under the characters; other failures
        // and all clears leave it hidden.
        if (SharedData.IsDailyStage() && LevelScoreData.instance.isCleared == false)
        {
            m_expWarningObj.gameObject.SetActive(true);

            if (SharedData.IsDailyStage() && LevelScoreData.instance.isCleared == false)
            {
                m_expWarningLabel.text = Localization.Localize("RESULT_TEXT10");
            }
            else
            {
                m_expWarningLabel.text = Localization.Localize("RESULT_TEXT9");
            }
        }
        else if (SharedData.IsEventStage() && LevelScoreData.instance.isCleared == false)
        {
            m_expWarningObj.gameObject.SetActive(true);

            m_expWarningLabel.text = Localization.Localize("EVENT_SUMMER_TXT12");
        }
    }
    
    /// <summary>
    /// Shows the guide layout with one star rating per category that has a recommended grade.
    /// </summary>
    private void UpdateFailGuideUI()
    {
        m_rewardRoot.SetActive(false);
        m_guideRoot.SetActive(true);

        MobListData data = StageDataManager.Instance.GetStageMobListData(SharedData.stageIndex);
        if (data != null)
        {
            // Counts categories with a grade above 0; the first slotCount slots in list order are
            // shown, e.g. two nonzero grades show slots 0 and 1 and the rest show their empty
            // state.
            int slotCount = 0;
            
            if (data.cha_grade > 0)
                slotCount += 1;
            if (data.eq_grade > 0)
                slotCount += 1;
            if (data.st_grade > 0)
                slotCount += 1;
            if (data.p_grade > 0)
                slotCount += 1;

            for (int slotIndex = 0; slotIndex < m_failSlotList.Count; slotIndex++)
            {
                m_failSlotList[slotIndex].UpdateUI((ATTACK_POWER_TYPE)slotIndex, slotIndex < slotCount, data);
            }
        }
        else
        {
            Debug.LogError("data has null.");
        }
    }

    /// <summary>
    /// Shows reward boxes on a clear or the failure rows otherwise, laying boxes out in a centred
    /// row.
    /// </summary>
    private void UpdateRewardUI()
    {
        m_rewardObj.SetActive(LevelScoreData.instance.isCleared);
        m_failRewardObj.SetActive(!LevelScoreData.instance.isCleared);

        if (LevelScoreData.instance.isCleared && m_rewardList.Count > 0)
        {
            float startPosX = 0f;
            // Worked layout: 4 items give centerIndex 2 and start -(140 + 70) = -210, placing
            // boxes at -210, -70, 70, 210; 3 items give start -140 and boxes at -140, 0, 140; one
            // item sits at 0.
            int centerIndex = m_rewardList.Count / 2;
            
            // 아이템 갯수가 짝수 이면, 140 + 140 / 2 * -1 위치부터 보여줌
            // 아이템 갯수가 홀수 이면, 140 * -1 위치부터 보여줌
            if (m_rewardList.Count % 2 == 0)
            {
                startPosX -= ((centerIndex - 1) * REWARD_GAB_WIDTH) + (REWARD_GAB_WIDTH / 2);
            }
            else
            {
                startPosX -= centerIndex * REWARD_GAB_WIDTH;
            }
            
            for (int i = 0; i < m_rewardList.Count; i++)
            {
                // Drops past the last slot get no box.
                if (i >= m_rewardSlots.Length)
                    continue;
                CommonUtil.SetLocalPositionX(m_rewardSlots[i].gameObject, startPosX);
                
                // The boost panel is switched per item, so its final state follows the last shown
                // item; with no rewards it keeps the state Restart left.
                if (SharedData.CheckActiveAdvBoostBefore() == true)
                {
                    REWARD_TYPE rewardType = (REWARD_TYPE)m_rewardList[i].msg_type;
                    if (rewardType == REWARD_TYPE.COIN || rewardType == REWARD_TYPE.ENCHANT_MATERIAL)
                    {
                        // Integer division: a quantity of 10 shows as 3. The drop list already
                        // sent to CyraVan in OnSuccess keeps the undivided quantities.
                        m_rewardList[i].qty /= 3;
                    }

                    if (_boostPanel)
                        _boostPanel.SetActive(true);
                }
                else if (_boostPanel)
                {
                    _boostPanel.SetActive(false);
                }
                Debug.Log(string.Format("{0}-{1}-{2}", m_rewardList[i].msg_type, m_rewardList[i].qty, m_rewardList[i].msg_value));
                m_rewardSlots[i].SetData(m_rewardList[i], i);
                // Box openings run as coroutines on this panel, not on the slot.
                StartCoroutine(m_rewardSlots[i].OpenBox(m_openBoxDelay));

                startPosX += REWARD_GAB_WIDTH;
            }
        }
    }
    
    /// <summary>
    /// Raises saved progress for the current world mode when this stage is further than before,
    /// marking isFirstCleared_, then sets the clear notice or drops pending unlock popups. Other
    /// modes fall back to normal stage progress and theme unlocks.
    /// </summary>
    private void UnlockNextStage()
    {
        if (SharedData.GetGameMode() == GameMode.Frontier)
        {
            // Frontier level comes from the hundreds digit, e.g. 12305 % 1000 = 305, /100 = 3;
            // 11105 gives 1. Any level other than 1 or 2, including 0, is saved as level3_stage.
            int level = (SharedData.stageIndex % 1000) / 100;
            if (level == 1)
            {
                if (FriendManager.instance.myData.level1_stage < SharedData.stageIndex)
                {
                    FriendManager.instance.myData.level1_stage = SharedData.stageIndex;
                    isFirstCleared_ = true;
                }
            }
            else if (level == 2)
            {
                if (FriendManager.instance.myData.level2_stage < SharedData.stageIndex)
                {
                	FriendManager.instance.myData.level2_stage = SharedData.stageIndex;
                    isFirstCleared_ = true;
                }
            }
            else
            {
                if (FriendManager.instance.myData.level3_stage < SharedData.stageIndex)
                {
                    FriendManager.instance.myData.level3_stage = SharedData.stageIndex;
                    isFirstCleared_ = true;
                }
            }

            // Must come after the progress check above, because CheckOpenContents returns false
            // unless isFirstCleared_ was just set.
            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else if (SharedData.GetGameMode() == GameMode.DespairWorld)
        {
            if (FriendManager.instance.myData.despair_stage < SharedData.stageIndex)
            {
                FriendManager.instance.myData.despair_stage = SharedData.stageIndex;
                isFirstCleared_ = true;
            }

            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else if (SharedData.GetGameMode() == GameMode.Heaven)
        {
            if (FriendManager.instance.myData.heaven_stage < SharedData.stageIndex)
            {
                FriendManager.instance.myData.heaven_stage = SharedData.stageIndex;
                isFirstCleared_ = true;
            }
            
            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else if (SharedData.GetGameMode() == GameMode.Orient)
        {
            if (FriendManager.instance.myData.orient_stage < SharedData.stageIndex)
            {
                FriendManager.instance.myData.orient_stage = SharedData.stageIndex;
                isFirstCleared_ = true;
            }

            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else if (SharedData.GetGameMode() == GameMode.Borderline)
        {
            if (FriendManager.instance.myData.borderline_stage < SharedData.stageIndex)
            {
                FriendManager.instance.myData.borderline_stage = SharedData.stageIndex;
                isFirstCleared_ = true;
            }

            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else if (SharedData.GetGameMode() == GameMode.Chaos)
        {
            if (FriendManager.instance.myData.chaos_stage < SharedData.stageIndex)
            {
                FriendManager.instance.myData.chaos_stage = SharedData.stageIndex;
                isFirstCleared_ = true;
            }

            if (CheckOpenContents())
                SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
            else
                SharedData.unlockPopupList.Clear();
        }
        else
        {
            // Captured before the stage field may be raised, so later handlers can compare it with
            // the new value.
            prevStage_ = FriendManager.instance.myData.stage;
        
            if (SharedData.stageIndex > FriendManager.instance.myData.stage)
            {
                // 이벤트, 일일던젼은 NULL 넘어오므로, 스테이지 정보 갱신에서 제외한다.
                if (SharedData.IsEventStage() == false
                    && SharedData.IsDailyStage() == false)
                {
                    FriendManager.instance.myData.stage = SharedData.stageIndex;
                }
        
                // Clearing the last stage of a non-Hero theme above index 10000 unlocks the next
                // theme with a reward notice, unless that theme is NONE or Nature. Otherwise
                // clearing the final stage with all three frontier levels at 0 unlocks
                // WorldFrontier with no notice, and failing both, CheckClearReward can still set a
                // plain notice.
                if (SharedData.stageIndex > 10000
                    && CommonUtil.IsFinalStageInTheme(SharedData.stageIndex, CommonUtil.GetStageTheme(SharedData.stageIndex)) == true
                    && CommonUtil.GetStageTheme(SharedData.stageIndex) != StageTheme.Hero)
                {
                    StageTheme theme = CommonUtil.GetNextStageTheme(SharedData.stageIndex);
                    if (theme != StageTheme.NONE
                    && theme != StageTheme.Nature)
                    {
                        SharedData.unlockedStageTheme = theme;
                        SharedData.clearRewardNoticeType = ClearRewardNoticeType.Reward;
                    }
                }
                else if (CommonUtil.IsFinalStage(SharedData.stageIndex) == true
                    && CommonUtil.IsFinalStage(FriendManager.instance.myData.stage)
                    && (FriendManager.instance.myData.level1_stage + FriendManager.instance.myData.level2_stage + FriendManager.instance.myData.level3_stage) == 0)
                {
                    StageTheme theme = StageTheme.WorldFrontier;
                    SharedData.unlockedStageTheme = theme;
                    SharedData.clearRewardNoticeType = ClearRewardNoticeType.None;
                }
                else if (CheckClearReward())
                {
                    SharedData.clearRewardNoticeType = ClearRewardNoticeType.Notify;
                }
            }
        }
    }

    /// <summary>
    /// Slot indexes here are 1-based deck positions; an empty slot leaves its previous value
    /// unchanged.
    /// </summary>
    private void SavePrevExp()
    {
        CharacterData cd = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
        if (cd != null)
            prevExp1 = cd.exp;

        cd = FriendManager.instance.GetMyCharacterDataBySlotIndex(2);
        if (cd != null)
            prevExp2 = cd.exp;

        cd = FriendManager.instance.GetMyCharacterDataBySlotIndex(3);
        if (cd != null)
            prevExp3 = cd.exp;
    }

    /// <summary>
    /// Hides the record stamp at zero alpha and rewinds and enables its scale and alpha tweens, so
    /// they replay when the stamp is shown again.
    /// </summary>
    void ResetBestScoreStamp()
    {
        m_bestScoreStamp.SetActive(false);

        UITexture texture = m_bestScoreStamp.GetComponent<UITexture>();
        if (texture != null)
            texture.alpha = 0f;
        TweenScale ts = m_bestScoreStamp.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.ResetToBeginning(); ts.enabled = true;
        }
        TweenAlpha ta = m_bestScoreStamp.GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.ResetToBeginning(); ta.enabled = true;
        }
    }

    /// <summary>
    /// Counts the label from 0 up to the server's coin after a 0.5 s pause. t grows by half of each
    /// frame's time, so the count takes about 2 s; e.g. 1500 coins at t = 0.5 shows "750".
    /// Mathf.Lerp clamps t, so the last frame shows the exact total.
    /// </summary>
    IEnumerator GetCoinRoutine()
    {
        int prev = 0;
        int next = LevelScoreData.instance.coin;

        float t = 0f;

        m_getCoinLabel.text = "0";

        yield return new WaitForSeconds(0.5f);

        // The counting sound plays only when there is something to count; a 0 total still runs the
        // loop silently.
        if (next > 0)
        { 
            AudioManager.PlaySFX("record_count");
        }

        while (true)
        {
            t += Time.deltaTime * 0.5f;
            m_getCoinLabel.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(prev, next, t));

            if (t >= 1f)
                break;

            yield return 0;
        }
    }

    /// <summary>
    /// Reads the drop array object by object; each object is parsed into a DropItemInfo, passed to
    /// CommonUtil.SetRewardItem, and appended in order. Tokens other than object starts are skipped
    /// until the array ends.
    /// </summary>
    private void ParseRewardData(JsonReader reader)
    {
        m_rewardList.Clear();

        DropItemInfo itemInfo = null;

        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                itemInfo = new DropItemInfo();
                itemInfo.ParseDropItemInfo(reader);
                CommonUtil.SetRewardItem(itemInfo);
                m_rewardList.Add(itemInfo);
            }
        }
    }

    /// <summary>
    /// Joins drops in list order with commas and no trailing separator; an empty list gives an
    /// empty string.
    /// </summary>
    private string GetDropListText()
    {
        StringBuilder rForm = new StringBuilder();
        for (int i = 0; i < m_rewardList.Count; ++i)
        {
            if (i > 0)
                rForm.Append(",");

            rForm.AppendFormat("{0}-{1}-{2}", m_rewardList[i].msg_type, m_rewardList[i].qty, m_rewardList[i].msg_value);
        }

        return rForm.ToString();
    }

    /// <summary>
    /// Loads an item icon and its companion texture with the "_alpha" suffix from the shop item
    /// folder, sizing the widget to the texture's pixel size; a missing texture hides the widget.
    /// </summary>
    private void SetTexture(ref UITexture iconTexture, string name)
    {
        Texture tex = AssetBundleLoader.Load<Texture>("ui/shopItem/" + name + ".png");

        if (tex != null)
        {
            iconTexture.cachedGameObject.SetActive(true);
            iconTexture.mainTexture = tex;
            iconTexture.alphaTexture = AssetBundleLoader.Load<Texture>("ui/shopItem/" + name + "_alpha.png");

            iconTexture.width = tex.width;
            iconTexture.height = tex.height;
        }
        else
        {
            iconTexture.cachedGameObject.SetActive(false);
        }
    }
    #region Button Events
    /// <summary>
    /// Sets where the lobby should go and leaves through ExitGame, so the auto-replay and
    /// daily-product checks there still apply.
    /// </summary>
    private void GoLobbyWithBehavior(LobbyEnterBehavior behavior)
    {
        SharedData.lobbyEnterBehavior = behavior;
        ExitGame();
    }

    /// <summary>
    /// Checks before restarting: a duplicate deck shows an error and then exits, and a non-empty
    /// max character list exits to the lobby. Otherwise Next and Prev move stageIndex, and the
    /// friend list update is sent with "SendStartGame" named as its callback.
    /// </summary>
    private void CheckStartGame(LobbyEnterBehavior behavior)
    {
        SharedData.lobbyEnterBehavior = behavior;

        if (FriendManager.instance.ScanDuplicateMyDeck())
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR64"), gameObject, "ExitGame");
            return;
        }

        if (SharedData.maxCharacterList_.Count > 0)
        {
            ExitGame();
            return;
        }

        if (behavior == LobbyEnterBehavior.Dungeon_Next)
        {
            SharedData.stageIndex = CommonUtil.GetNextStageIndex(SharedData.stageIndex);
        }
        else
        if (behavior == LobbyEnterBehavior.Dungeon_Prev)
        {
            SharedData.stageIndex = CommonUtil.GetPrevStageIndex(SharedData.stageIndex);
        }

        UserDataUpdateUtil.Instance.SendUpdateFriendList(gameObject, "SendStartGame");
    }

    /// <summary>
    /// True only for stage numbers 1, 5 and 10 within a stage index.
    /// </summary>
    private bool CheckStageClear()
    {
        int stageNum = CommonUtil.GetStageNum(SharedData.stageIndex);
        if (stageNum == 1 || stageNum == 5 || stageNum == 10)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false for any offset, so every branch gated on it falls through to its other cases.
    /// </summary>
    private bool CheckTutorial(int offset)
    {
        int stageStep = 0;
        stageStep = SharedData.stageIndex;
        return false;
    }

    /// <summary>
    /// Reflects the shared flag only; nothing here sets it.
    /// </summary>
    private bool CheckReview()
    {
        return SharedData.showReviewPopup;
    }
    
    /// <summary>
    /// True only when this run was a first clear and unlock popups are waiting.
    /// </summary>
    private bool CheckOpenContents()
    {
        
        if (isFirstCleared_ == false)
            return false;
        
        int stageIndex = SharedData.stageIndex;

        if (SharedData.unlockPopupList.Count > 0)
            return true;

        return false;
    }
    
    /// <summary>
    /// True only for a cleared stage whose stage number is 1, outside the Event, Daily and Hero
    /// themes.
    /// </summary>
    private bool CheckClearReward()
    {
        int stageNum = CommonUtil.GetStageNum(SharedData.stageIndex);
        StageTheme theme = CommonUtil.GetStageTheme(SharedData.stageIndex);

        if (LevelScoreData.instance.isCleared == false)
            return false;

        if (theme == StageTheme.Event)
            return false;

        if (theme == StageTheme.Daily)
            return false;

        if (CommonUtil.GetStageTheme(SharedData.stageIndex) == StageTheme.Hero)
            return false;

        if (stageNum == 1)
        {
            return true;
        }
        return false;
    }

    // 결과 화면에서 준비화면이나 로비로 넘어갈 때 호출됩니다.
    protected override void ExitGame()
    {
        // 오토리플레이 상태에서 다른 팝업창을 볼 때는 오토리플레이가 종료되도록 한다.
        if (!_isAutoRetry && beAutoReplay)
            OnAutoplayTimeStop();
        
        // When an auto-replay status exists and its popup is closed, the popup is shown with this
        // object and "ExitGame" as the callback target, and leaving is put off.
        if (null != SharedData.autoReplayStatus
            && AutoReplayStatePopup.IsShow() == false)
        {
            AutoReplayStatePopup.instance.Show(gameObject, "ExitGame");
            return;
        }

        // 일일 상품 팝업을 띄워야 할 스테이지인 경우 체크해준다.
        if (isFirstCleared_ && CommonData.StageindexByDailyProductPopup == SharedData.stageIndex)
        {
            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_OpenDailyItemPopup;
        }

        base.ExitGame();
    }

    /// <summary>
    /// Leaves for the lobby, asking it to handle dungeon unlocks only when new content opened; does
    /// nothing while isAutoRetry is set.
    /// </summary>
    protected override void ExitToLobby()
    {
        // 월드로 돌아가기는 재도전을 한 적이 없어야 함에도 불구하고 한 번 재도전을 하고 결과가 나왔을때
        // 이 버튼을 누르면 재도전으로 넘어가지는 문제가 있어 다시 처리합니다.
        if (isAutoRetry == true) return;
        
        if (CheckOpenContents())
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
        }
        else
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.None);
        }
    }

    /// <summary>
    /// Checked in order: new content or the daily product stage send the player to the lobby; an
    /// exhausted event entry count shows a popup; mode-specific checks may also force the lobby.
    /// Only then does the replay start through CheckStartGame.
    /// </summary>
    private void ClickReplay()
    {
        if (isAutoRetry == true) return;
        
        if (CheckOpenContents())
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
            return;
        }
        
        if (isFirstCleared_ && CommonData.StageindexByDailyProductPopup == SharedData.stageIndex)
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon_OpenDailyItemPopup);
            return;
        }

        // 입장 카운트
        int total = FriendManager.instance.myData.event_play_limit;
        // e.g. a limit of 5 with 5 plays used leaves 0, so an event stage cannot be retried.
        int remain = total - FriendManager.instance.myData.event_play_cnt;
        if (SharedData.IsEventStage() == true
        && remain <= 0)
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBY69"), gameObject, "ExitGame");
            return;
        }
        
        // The six world modes only force the lobby on CheckForceGoLobby or a pending review.
        if (SharedData.GetGameMode() == GameMode.Frontier
            || SharedData.GetGameMode() == GameMode.DespairWorld
            || SharedData.GetGameMode() == GameMode.Heaven
            || SharedData.GetGameMode() == GameMode.Orient
            || SharedData.GetGameMode() == GameMode.Borderline
            || SharedData.GetGameMode() == GameMode.Chaos)
        {
            if (CheckForceGoLobby())
            {
                GoLobbyWithBehavior(LobbyEnterBehavior.None);
                return;
            }
            else if (CheckReview())
            {
                GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
                return;
            }
            
        }
        else
        {
        
            // In normal modes, the lobby detours apply only when this run raised stage progress.
            if (prevStage_ != FriendManager.instance.myData.stage && CheckClearReward())
            {
                GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
                return;
            }
            else
            if (prevStage_ != FriendManager.instance.myData.stage && CheckReview())
            {
                GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
                return;
            }
            else
            if (prevStage_ != FriendManager.instance.myData.stage && CheckTutorial(1))
            {
                GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon_Replay);
                return;
            }
        }

        if (beAutoReplay)
        {
            StopCoroutine("CoroutineAutoReplay");
        }

        // World modes restart only when no clear notice is pending; with a notice, the method
        // returns without leaving or restarting.
        if (SharedData.GetGameMode() == GameMode.Frontier
            || SharedData.GetGameMode() == GameMode.DespairWorld
            || SharedData.GetGameMode() == GameMode.Heaven
            || SharedData.GetGameMode() == GameMode.Orient
            || SharedData.GetGameMode() == GameMode.Borderline
            || SharedData.GetGameMode() == GameMode.Chaos)
        {
            if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.None)
            {
                CheckStartGame(LobbyEnterBehavior.Dungeon_Replay);
                return;
            }
        }
        else
        {
            CheckStartGame(LobbyEnterBehavior.Dungeon_Replay);
            return;
        }
    }

    /// <summary>
    /// Sets lobbyEnterBehavior for going to the next stage and leaves through ExitGame. A pending
    /// notice, review or world end turns Dungeon_Next into a plain Dungeon visit so the lobby can
    /// show it.
    /// </summary>
    private void ClickNext()
    {
        if (isAutoRetry == true) return;
        
        if (CheckOpenContents())
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon_With_NextStage);
            return;
        }

        // A forced lobby visit skips all next-stage logic and exits with no behavior.
        if (CheckForceGoLobby())
        {
            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
        }
        else
        {
            if (LevelScoreData.instance.isCleared)
            {
                if (SharedData.GetGameMode() == GameMode.Frontier)
                {
                    if (CheckTutorial(1))
                    {
                        if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.None)
                            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                        else
                            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (CheckReview())
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.None)
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                    else
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;

                }
                else if (SharedData.GetGameMode() == GameMode.DespairWorld
                         || SharedData.GetGameMode() == GameMode.Heaven
                         || SharedData.GetGameMode() == GameMode.Orient
                         || SharedData.GetGameMode() == GameMode.Borderline
                         || SharedData.GetGameMode() == GameMode.Chaos)
                {
                    // Each world checks whether the following world is enabled; Chaos has no
                    // following entry, so at its final stage the end-of-world popup is shown.
                    bool isNextWorldOpened = false;

                    if (SharedData.GetGameMode() == GameMode.DespairWorld)
                        isNextWorldOpened = CommonConst.EnabledHeavenStageIndex > 0;
                    else if (SharedData.GetGameMode() == GameMode.Heaven)
                        isNextWorldOpened = CommonConst.EnabledOrientStageIndex > 0;
                    else if (SharedData.GetGameMode() == GameMode.Orient)
                        isNextWorldOpened = CommonConst.EnabledBorderlineStageIndex > 0;
                    else if (SharedData.GetGameMode() == GameMode.Borderline)
                        isNextWorldOpened = CommonConst.EnabledChaosStageIndex > 0;

                    // At a world's last stage with nothing after it, the popup's callback does the
                    // leaving, so this method returns early.
                    if (CommonUtil.IsFinalStage(SharedData.stageIndex) && !isNextWorldOpened)
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                        PopupUI.instance.ShowOk(Localization.Localize("RESULT_TEXT23"), gameObject, "ExitGame");
                        return;
                    }
                    else if (CommonUtil.IsFinalStage(SharedData.stageIndex) && isNextWorldOpened)
                    {
                        // 현재 씬이 마지막 스테이지이고 다음월드가 오픈되었을 경우 다음월드 토픽으로 이동합니다.
                        if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.None)
                            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                        else
                            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.None)
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                    else
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                }
                else if (SharedData.GetGameMode() == GameMode.EventDungeon)
                {
                    // The final event dungeon stage shows its popup and exits through the popup
                    // callback instead of moving on.
                    if (CommonUtil.IsFinalStage(SharedData.stageIndex))
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("RESULT_TEXT38"), gameObject, "ExitGame");
                        return;
                    }

                    SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                }
                else
                {
                    int stageIndex = SharedData.stageIndex;

                    // 클리어한 스테이지가 마지막 스테이지이고 첫번째 클리어인 케이스. 
                    if (prevStage_ != FriendManager.instance.myData.stage
                        && CommonUtil.IsFinalStageInTheme(stageIndex, CommonUtil.GetStageTheme(stageIndex)) == true)
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (CommonUtil.IsFinalStage(SharedData.stageIndex) == true
                        && CommonUtil.IsFinalStage(FriendManager.instance.myData.stage)
                        && (FriendManager.instance.myData.level1_stage + FriendManager.instance.myData.level2_stage + FriendManager.instance.myData.level3_stage) == 0)
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (prevStage_ != FriendManager.instance.myData.stage && CheckClearReward())
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (prevStage_ != FriendManager.instance.myData.stage && CheckReview())
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
                    }
                    else
                    if (prevStage_ != FriendManager.instance.myData.stage && CheckTutorial(1))
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                    }
                    else
                    {
                        SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon_Next;
                    }
                }
            }
        }

        ExitGame();
    }

    /// <summary>
    /// Returns to the world map; after a first clear of a normal stage, stageIndex moves to the
    /// next stage before leaving.
    /// </summary>
    private void ClickWorldMap()
    {
        if (isAutoRetry == true) return;
        
        if (CheckOpenContents())
        {
            GoLobbyWithBehavior(LobbyEnterBehavior.Dungeon);
            return;
        }

        // 처음 클리어하지 않았거나 일일 토픽이면 다음 스테이지 인덱스로 변경 하지 않는다.
        if (!SharedData.IsDailyStage()
            && isFirstCleared_
            && CommonData.StageindexByDailyProductPopup != SharedData.stageIndex)
        {
            SharedData.stageIndex = CommonUtil.GetNextStageIndex(SharedData.stageIndex);
        }

        ExitGame();
    }

    /// <summary>
    /// Moves from the first failure screen to the guide layout; UpdateUI reruns everything,
    /// including the title effect and a new button coroutine.
    /// </summary>
    private void ClickFailNext()
    {
        if (isAutoRetry == true) return;
        failStep = 1;
        UpdateUI();
    }

    /// <summary>
    /// Does nothing when the stage has no guide entry; otherwise leaves with a quick link built
    /// from the guide's type and first condition.
    /// </summary>
    private void ClickQuickMove()
    {
        if (isAutoRetry == true) return;
        
        if (RecommendGuide != null)
        {
            SharedData.lobbyEnterBehavior = LobbyEnterBehavior.QuickLink;
            SharedData.quickLinkType = RecommendGuide.quickLinkType;
            SharedData.quickLinkOption = RecommendGuide.cond1;
            ExitGame();
        }
    }

    /// <summary>
    /// Opens the guide's popup in place without leaving the result screen.
    /// </summary>
    private void ClickGuide()
    {
        if (isAutoRetry == true) return;
        if (RecommendGuide != null)
        {
            RecommendGuide.ShowGuidePopup();
        }
    }

	/// <summary>
	/// Leaves even when the shop entry is missing, in which case lobbyEnterBehavior keeps its
	/// earlier value.
	/// </summary>
	private void ClickLinkShop() {
        if (isAutoRetry == true) return;
        
		if (RecommendItem != null) {			
			ShopMasterData linkData = RecommendItem.GetShopMasterData();
            if( linkData != null )
            {
                SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Shop;
                SharedData.m_DragTargetData = linkData;
            }
			ExitGame();
		}
	}

    /// <summary>
    /// index is 1-based: index 1 casts to type value 0. Any type other than equipment, soulstone or
    /// pet opens the character tab.
    /// </summary>
    private void ClickTeamManager(int index)
    {
        ATTACK_POWER_TYPE type = (ATTACK_POWER_TYPE)(index - 1);
        if (type == ATTACK_POWER_TYPE.EQUIPMENT)
        {
            SharedData.manageTabForce = ManageMain.MANAGE_TAB.EQUIPMENT;
        }
        else if (type == ATTACK_POWER_TYPE.SOULSTONE)
        {
            SharedData.manageTabForce = ManageMain.MANAGE_TAB.SOULE_STONE;
        }
        else if (type == ATTACK_POWER_TYPE.PET)
        {
            SharedData.manageTabForce = ManageMain.MANAGE_TAB.PET;
        }
        else
        {
            SharedData.manageTabForce = ManageMain.MANAGE_TAB.CHARACTER;
        }
        ClickManage();
    }

    /// <summary>
    /// Opens the recommended team popup for the current stage.
    /// </summary>
    [NGUIEventHandler]
    private void ClickRecommendTeam()
    {
        m_failRecommend.ShowPopup(SharedData.stageIndex);
    }

    [NGUIEventHandler]
    private void ClickRecommendTeamClose()
    {
        m_failRecommend.gameObject.SetActive(false);
    }
    #endregion
    
    #region SubClass
    /// <summary>
    /// Per-slot reward view: SetData stores the drop's type and value and prepares the hidden item,
    /// and OpenBox later reveals it.
    /// </summary>
    [System.Serializable]
    public class ResultRewardUI
    {
        public GameObject gameObject;
        public StageResultRewardBox rewardBox;
        public StageResultRewardItem rewardItem;

        private int rewardType;
        private int rewardValue;

        /// <summary>
        /// Returns position, box alpha and item offset to their defaults so the layout and fades
        /// from the last result do not carry over.
        /// </summary>
        public void Init()
        {
            rewardType = 0;
            rewardValue = 0;

            CommonUtil.SetLocalPositionX(gameObject, 0f);
            CommonUtil.SetAlpha(rewardBox.gameObject, 1f);
            CommonUtil.SetLocalPositionY(rewardItem.gameObject, 0f);

            gameObject.SetActive(false);
        }

        /// <summary>
        /// The item stays hidden until OpenBox runs its open action.
        /// </summary>
        public void SetData(DropItemInfo info, int index)
        {
            rewardType = info.msg_type;
            rewardValue = info.msg_value;
            rewardItem.Init(info, index);
            rewardItem.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows a closed box, waits the given delay, then opens it with an effect path chosen from
        /// the stored type and value, reveals the item and plays the open sounds.
        /// </summary>
        public IEnumerator OpenBox(float delay)
        {
            gameObject.SetActive(true);
            
            rewardBox.gameObject.SetActive(true);
            rewardBox.Close();

            yield return new WaitForSeconds(delay);

            string effectPath = CommonUtil.GetGradeRewardEffectPath((REWARD_TYPE)rewardType, rewardValue);
            // The light flag is set only when the stored reward type value is 2.
            bool isShowLight = 2 == rewardType;
            
            rewardBox.OpenWithEffectPath(effectPath, isShowLight);

            CommonUtil.AddTweenAlpha(rewardBox.gameObject, 1f, 0f, 0.5f, 0.1f);
            
            rewardItem.OpenAction(rewardItem.transform.position, 40);
            rewardItem.CheckBroadcastItem("CHARRWD");

            AudioManager.PlaySFX("chest_open");
            AudioManager.PlaySFX("reward", 0.5f);
        }
    }

    /// <summary>
    /// One recommendation row in the guide layout: stars rate the deck's power in one category
    /// against the stage's recommended power.
    /// </summary>
    [System.Serializable]
    public class ResultFailSlot
    {
        public GameObject gameObject;
        
        public GameObject emptyObj;
        public GameObject m_effectObj;
        
        public UILabel m_descLabel;
        public List<GameObject> m_starList;

        /// <summary>
        /// Star rule from the percentage: below 40 gives 0, below 70 gives 1, below 100 gives 2,
        /// otherwise 3 with the extra effect. e.g. user 90 against recommended 120 is 75, so 2
        /// stars.
        /// </summary>
        public void UpdateUI(ATTACK_POWER_TYPE type, bool isVisible, MobListData data)
        {
            gameObject.SetActive(isVisible);
            emptyObj.SetActive(!isVisible);

            if (isVisible)
            {
                if (data != null)
                {
                    int starCount = 0;
                    float battlePnt = GetBattlePnt(type, data);

                    if (battlePnt < 40)
                    {
                        starCount = 0;
                    }
                    else if (battlePnt < 70)
                    {
                        starCount = 1;
                    }
                    else if (battlePnt < 100)
                    {
                        starCount = 2;
                    }
                    else
                    {
                        starCount = 3;
                    }
                    
                    m_effectObj.SetActive(starCount == 3);

                    for (int i = 0; i < m_starList.Count; ++i)
                    {
                        m_starList[i].SetActive(i < starCount);
                    }

                    string desc = string.Empty;

                    if (ATTACK_POWER_TYPE.CHARACTER == type)
                    {
                        desc = data.cha_tooltip;
                    }
                    else if (ATTACK_POWER_TYPE.EQUIPMENT == type)
                    {
                        desc = data.eq_tooltip;
                    }
                    else if (ATTACK_POWER_TYPE.SOULSTONE == type)
                    {
                        desc = data.st_tooltip;
                    }
                    else if (ATTACK_POWER_TYPE.PET == type)
                    {
                        desc = data.pet_tooltip;
                    }

                    m_descLabel.text = desc;
                }
                else
                {
                    Debug.LogError("data has null.");
                }
            }
        }

        /// <summary>
        /// Returns user power as a percentage of the recommended power. The recommendation is
        /// floored at 1 so an empty or zero table entry cannot divide by zero. Deck slots 1 to 3
        /// are summed for character, equipment and soulstone; a pet uses a single pet.
        /// </summary>
        private float GetBattlePnt(ATTACK_POWER_TYPE type, MobListData data)
        {
            float battlePnt = 0f;

            if (data != null)
            {
                int orientationCharactCnt = FriendManager.instance.GetDeckClassCnt(CHARACTER_CLASS.ORIENTAL);
                int destructionCharactCnt = FriendManager.instance.GetDeckClassCnt(CHARACTER_CLASS.DESTRUCTION);
                int dimentionalCharactCnt = FriendManager.instance.GetDeckClassCnt(CHARACTER_CLASS.DIMENTIONAL);
                int natureCharactCnt = FriendManager.instance.GetDeckClassCnt(CHARACTER_CLASS.NATURE);

                float recommendPnt = 0f;
                float userPnt = 0f;

                if (ATTACK_POWER_TYPE.CHARACTER == type)
                {
                    recommendPnt = AttackPowerDataManager.Instance.GetAttackPower(type, data.cha_grade, data.cha_enchant, data.cha_level);
                    recommendPnt *= data.cha_num;

                    for (int deckIndex = 1; deckIndex <= 3; ++deckIndex)
                    {
                        CharacterData cData = FriendManager.instance.GetMyCharacterDataBySlotIndex(deckIndex);
                        userPnt += GetCharacterBattlePnt(cData);
                    }
                }
                else if (ATTACK_POWER_TYPE.EQUIPMENT == type)
                {
                    recommendPnt = AttackPowerDataManager.Instance.GetAttackPower(type, data.eq_grade, data.eq_enchant);
                    // Equipment recommendation is scaled by cha_num minus the deck's counts of
                    // four classes, e.g. cha_num 3 with one ORIENTAL character gives ×2.
                    recommendPnt *= data.cha_num - orientationCharactCnt - destructionCharactCnt - dimentionalCharactCnt - natureCharactCnt;

                    for (int deckIndex = 1; deckIndex <= 3; ++deckIndex)
                    {
                        CharacterData cData = FriendManager.instance.GetMyCharacterDataBySlotIndex(deckIndex);
                        userPnt += GetEquipmentBattlePnt(cData);
                    }
                }
                else if (ATTACK_POWER_TYPE.SOULSTONE == type)
                {
                    recommendPnt = AttackPowerDataManager.Instance.GetAttackPower(type, data.st_grade, data.st_enchent);
                    // Soulstone recommendation scales by stones per character times character
                    // count, e.g. st_num 2 and cha_num 3 give ×6.
                    recommendPnt *= data.st_num * data.cha_num;

                    for (int deckIndex = 1; deckIndex <= 3; ++deckIndex)
                    {
                        CharacterData cData = FriendManager.instance.GetMyCharacterDataBySlotIndex(deckIndex);
                        userPnt += GetSoulstoneBattlePnt(cData);
                    }
                }
                else if (ATTACK_POWER_TYPE.PET == type)
                {
                    recommendPnt = AttackPowerDataManager.Instance.GetAttackPower(type, data.p_grade, data.p_enchant);

                    PetData pData = FriendManager.instance.GetMyPetData(-1);
                    userPnt = GetPetBattlePnt(pData);
                }

                recommendPnt = Mathf.Max(recommendPnt, 1f);
                battlePnt = (userPnt / recommendPnt) * 100f;

                Debug.Log(string.Format("[{0}]  user ({1}) / recommend ({2}) = battlePnt ({3})",
                                        type, userPnt, recommendPnt, battlePnt));
            }

            return battlePnt;
        }

        /// <summary>
        /// Training-class characters are rated by the dan from CharTrainingDataManager instead of
        /// their raw enchant level; a null character scores 0.
        /// </summary>
        private float GetCharacterBattlePnt(CharacterData cData)
        {
            float pnt = 0f;

            if (cData != null)
            {
                CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(cData.character);
                int grade = AttackPowerDataManager.GetCharacterGrade(cData);
                int dan = cData.enchant_lv;

                if (CharacterDataManager.IsTrainingCharacterWithClass(charClass))
                {
                    dan = CharTrainingDataManager.GetDan(cData.character, cData.enchant_lv);
                }

                pnt = AttackPowerDataManager.Instance.GetAttackPower(ATTACK_POWER_TYPE.CHARACTER, grade, dan, cData.level);
            }

            return pnt;
        }

        /// <summary>
        /// Averages the gear pieces: four pieces plus the orb for classes other than IMMORTAL. e.g.
        /// four pieces at 100 and an orb at 50 give 450 / 5 = 90, and IMMORTAL with four at 100
        /// gives 100. Training classes add nothing, giving 0 / 4 = 0.
        /// </summary>
        private float GetEquipmentBattlePnt(CharacterData cData)
        {
            float pnt = 0f;

            if (cData != null)
            {
                float equipmentPnt = 0f;
                int equipmentCount = 4;
                CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(cData.character);

                if (!CharacterDataManager.IsTrainingCharacterWithClass(charClass))
                {
                    equipmentPnt += GetAttackPowerWithEquipID(cData.weapon_item_id, cData.weapon_enchant_lv);
                    equipmentPnt += GetAttackPowerWithEquipID(cData.armor_item_id, cData.armor_enchant_lv);
                    equipmentPnt += GetAttackPowerWithEquipID(cData.ring_item_id, cData.ring_enchant_lv);
                    equipmentPnt += GetAttackPowerWithEquipID(cData.necklace_item_id, cData.necklace_enchant_lv);

                    if (charClass != CHARACTER_CLASS.IMMORTAL)
                    {
                        ++equipmentCount;
                        equipmentPnt += GetAttackPowerWithEquipID(cData.orb_item_id, cData.orb_enchant_lv);
                    }
                }

                pnt = equipmentPnt / equipmentCount;
            }

            return pnt;
        }
        
        /// <summary>
        /// Looks up the grade from the item id, then the power for that grade and enchant level.
        /// </summary>
        private float GetAttackPowerWithEquipID(int id, int enchant_lv)
        {
            int grade = AttackPowerDataManager.GetEquipmentGrade(id);
            float pnt = AttackPowerDataManager.Instance.GetAttackPower(ATTACK_POWER_TYPE.EQUIPMENT, grade, enchant_lv);

            return pnt;
        }

        /// <summary>
        /// Sums the power of equipped soulstones in indices 0 to 4; empty indices add nothing.
        /// </summary>
        private float GetSoulstoneBattlePnt(CharacterData cData)
        {
            float pnt = 0f;
            
            if (cData != null)
            {
                for (int index = 0; index < 5; ++index)
                {
                    SoulStone sData = cData.GetEpuipedSoulStone(index);

                    if (sData != null)
                    {
                        int grade = AttackPowerDataManager.GetSoulstoneGrade(sData.item_id);
                        pnt += AttackPowerDataManager.Instance.GetAttackPower(ATTACK_POWER_TYPE.SOULSTONE, grade, sData.enchant_lv);
                    }
                }
            }

            return pnt;
        }

        /// <summary>
        /// A null pet scores 0, which with the recommendation floor gives 0 stars.
        /// </summary>
        private float GetPetBattlePnt(PetData petData)
        {
            float pnt = 0f;
            
            if (petData != null)
            {
                int grade = AttackPowerDataManager.GetPetGrade(petData);
                pnt = AttackPowerDataManager.Instance.GetAttackPower(ATTACK_POWER_TYPE.PET, grade, petData.enchant_lv);
            }

            return pnt;
        }
    }
    #endregion
}
