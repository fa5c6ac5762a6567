/*
 * Claims a guild battle field reward from the server and shows the result. Show sets the reward
 * type (ranking, friendly or season), opens the popup and sends getcapturereward.
 * OnSuccessGetReward parses the result object for that type into BattleFieldRewardInfoData, fills
 * a dictionary from reward_list keyed by reward type, and updates the player's balances. It then
 * clears that type's pending-reward flag, lets the matching panel object draw the result, and
 * reports the claim to CyraVan.OccupationReward. The three panel classes share a base that fills
 * the common labels.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One element of reward_list. msg_type is cast to REWARD_TYPE and becomes the dictionary key,
/// msg_value and qty choose and size the shown icon, and cur_qty is the player's balance after the
/// reward.
/// </summary>
public class BattleFieldRewardData : JsonParser<BattleFieldRewardData>
{
    // Info
    public int                  msg_type;
    public int                  msg_value;
    public int                  qty;
    public int                  cur_qty;
    public List<long>           sn_array = new List<long>();
    public bool                 message_box;
}

/// <summary>
/// Result block of one claim. Parse fills it from the result object for the claim type, and for
/// season claims ParseSeasonInfo fills season_info.
/// </summary>
public class BattleFieldRewardInfoData : JsonParser<BattleFieldRewardInfoData>
{
    public OccupySeasonData     season_info             = null;
    public string               guild_name              = string.Empty;
    public int                  guild_no                = 0;
    public int                  guild_level             = 0;
    public int                  guild_status            = 0;
    /// <summary>
    /// Because the default is "W", a response without victory_tag reads as a win.
    /// </summary>
    public string               victory_tag             = "W";
    public int                  battle_point            = 0;
    public int                  add_battle_point        = 0;
    public int                  rank_no                 = 0;
    public int                  total_rank_no           = 0;
    public int                  contribute_rank_no      = 0;
    public int                  contribute              = 0;
    public int                  bonus_reward_cash       = 0;
    public int                  bonus_reward_coin       = 0;
    public int                  play_user_count         = 0;

    public bool IsWin   { get { return victory_tag.Equals("W"); } }
    public bool IsDraw  { get { return victory_tag.Equals("D"); } }
    public bool IsLose  { get { return victory_tag.Equals("L"); } }

    /// <summary>
    /// Called with the reader on the result property. It reads tokens until the object closes and
    /// passes each property token to the base parser; the object's start token fails both checks
    /// and is skipped.
    /// </summary>
    public override void Parse(BattleFieldRewardInfoData obj, JsonReader reader)
    {
        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
                break;

            if (JsonUtil.IsPropertyToken(reader))
                base.Parse(obj, reader);
        }
    }

    /// <summary>
    /// The object start creates season_info and the properties that follow are parsed into it.
    /// Reading stops at the first object end.
    /// </summary>
    public void ParseSeasonInfo( JsonReader reader )
    {
        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
                break;

            if (JsonUtil.IsObjectStartToken(reader))
                season_info = new OccupySeasonData();
            else if(JsonUtil.IsPropertyToken(reader))
                season_info.Parse(season_info, reader);
        }
    }
}

public class BattleFieldRewardPopup : AbstractPopupUI<BattleFieldRewardPopup>, IEscapeListener
{
    /// <summary>
    /// Common part of the three result panels. In the base class every serialized reference is
    /// null-checked before use, so a panel may leave any of them unassigned.
    /// </summary>
    [System.Serializable]
    public abstract class RewardUIBaseObj
    {
        // Serialize
        public GameObject                       gameObject;
        public GameObject                       enterObj;
        public UILabel                          titleLabel;
        public UISprite                         levelSprite;
        public UILabel                          nameLabel;
        public UILabel                          resultLabel;
        public UILabel                          pointLabel;
        public UILabel                          contributeLabel;
        public UILabel                          descLabel;
        /// <summary>
        /// Shows the panel and fills the name, result, contribution and level fields. Subclasses
        /// call this first, then fill their own labels and rewards.
        /// </summary>
        public virtual void UpdateUI(BattleFieldRewardInfoData data, Dictionary<REWARD_TYPE, BattleFieldRewardData> dic)
        {
            if (null != gameObject)
                gameObject.SetActive(true);

            if (null != nameLabel)
                nameLabel.text = data.guild_name;

            if (null != resultLabel)
            {
                // A victory_tag other than W, L or D leaves the result text unchanged.
                if (data.IsWin)
                    resultLabel.text = Localization.Localize("PVP_STATISTICS_POPUPUI1");
                else if (data.IsLose)
                    resultLabel.text = Localization.Localize("PVP_STATISTICS_POPUPUI2");
                else if (data.IsDraw)
                    resultLabel.text = Localization.Localize("PVP_STATISTICS_POPUPUI3");
            }

            if (null != contributeLabel)
            {
                string rankStr = string.Format(Localization.Localize("LOBBYGUILDBATTLE_03"), data.contribute_rank_no);

                // With contribute 12345 the label reads "12,345(", then the localized rank text,
                // then ")".
                contributeLabel.text = string.Format("{0:#,###0}({1})", data.contribute, rankStr);
            }

            if (null != levelSprite)
            {
                // Guild level 3 selects sprite "grade_3a"; MakePixelPerfect then sizes the sprite
                // to that image.
                levelSprite.spriteName = string.Format("grade_{0}a", data.guild_level);
                levelSprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Draws the icon for one reward entry. Null data leaves the object as it was; a zero
        /// quantity is still shown, but dimmed with a fixed darker colour.
        /// </summary>
        public void SetRewardObject(BattleFieldRewardData data, RewardObject obj)
        {
            if (data != null)
            {
                obj.ShowSpriteIcon((REWARD_TYPE)data.msg_type, data.msg_value, data.qty);

                if (data.qty == 0)
                    obj.SetSpriteIconColor(new Color(0.3019608f, 0.3019608f, 0.3019608f));
            }
        }
    }

    /// <summary>
    /// Ranking result panel. It shows the battle point change and the bonus description, animates
    /// the coin and cash rewards, and shows the ruby contribution reward.
    /// </summary>
    [System.Serializable]
    public class RewardUIRankingObj : RewardUIBaseObj
    {
        // Serialize
        public List<RewardObject>           memberRewardList;
        public List<CustomEffectComponent>  effectList;
        public RewardObject                 contributeReward;
        /// <summary>
        /// The serializable panel objects are not MonoBehaviours, so their coroutines run on this
        /// component.
        /// </summary>
        public MonoBehaviour                root;

        public override void UpdateUI(BattleFieldRewardInfoData data, Dictionary<REWARD_TYPE, BattleFieldRewardData> dic)
        {
            // Stays false for the coin count-up. It turns true only when a coin bonus exists, and
            // in that case the cash count-up plays no sound.
            bool isBonusReward = false;
            base.UpdateUI(data, dic);

            if (null != pointLabel)
            {
                // Example: battle_point 1200 and add_battle_point 30 give "1200(", then PVP04
                // formatted with 30, then ")". Negative changes use PVP06 and zero uses PVP05.
                string battlePointStr = data.add_battle_point.ToString();
                if (data.add_battle_point > 0)
                    battlePointStr = string.Format(Localization.Localize("PVP04"), data.add_battle_point);
                else if (data.add_battle_point < 0)
                    battlePointStr = string.Format(Localization.Localize("PVP06"), data.add_battle_point);
                else
                    battlePointStr = string.Format(Localization.Localize("PVP05"), data.add_battle_point);

                pointLabel.text = string.Format("{0}({1})", data.battle_point, battlePointStr);
            }

            if (null != descLabel)
            {
                // The description number is RankingBonusRate times play_user_count.
                descLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_308"), GuildBattleFieldDataManager.instance.RankingBonusRate * data.play_user_count);
            }

            // 전투 보상
            if (null != memberRewardList && null != effectList)
            {
                // Coin uses slot 0 of both lists, and that slot must exist. The player's coin is
                // set to cur_qty here, after OnSuccessGetReward has already stored the top-level
                // coin, so the reward entry's balance is the one that remains.
                if (dic.ContainsKey(REWARD_TYPE.COIN) && memberRewardList.Count > 0 && effectList.Count > 0)
                {
                    // Get
                    BattleFieldRewardData rewardData = dic[REWARD_TYPE.COIN];
                    // Modify data
                    FriendManager.instance.myData.coin = rewardData.cur_qty;
                    // Set
                    SetRewardObject(rewardData, memberRewardList[0]);

                    // The count starts at the amount without the bonus and runs up to the full
                    // amount: qty 150 with bonus_reward_coin 50 shows 100, then counts to 150.
                    root.StartCoroutine(CountRoutine(effectList[0], memberRewardList[0].m_countLabel, rewardData.qty - data.bonus_reward_coin, rewardData.qty, isBonusReward));

                    if (data.bonus_reward_coin > 0)
                        isBonusReward = true;
                }

                // Cash repeats the coin steps using slot 1 of both lists, and its bonus is taken
                // from bonus_reward_cash.
                if (dic.ContainsKey(REWARD_TYPE.CASH) && memberRewardList.Count > 1 && effectList.Count > 1)
                {
                    // Get
                    BattleFieldRewardData rewardData = dic[REWARD_TYPE.CASH];
                    // Modify data
                    FriendManager.instance.myData.cash = rewardData.cur_qty;
                    // Set
                    SetRewardObject(rewardData, memberRewardList[1]);

                    root.StartCoroutine(CountRoutine(effectList[1], memberRewardList[1].m_countLabel, rewardData.qty - data.bonus_reward_cash, rewardData.qty, isBonusReward));
                    
                    if (data.bonus_reward_cash > 0)
                        isBonusReward = true;
                }
            }
            // 기여도 보상
            if (null != contributeReward && dic.ContainsKey(REWARD_TYPE.RUBY) && memberRewardList.Count > 1)
            {
                // Get
                BattleFieldRewardData rewardData = dic[REWARD_TYPE.RUBY];
                // Modify data
                FriendManager.instance.myData.ruby = rewardData.cur_qty;
                // Set
                SetRewardObject(rewardData, contributeReward);
            }
        }

        /// <summary>
        /// Count-up for one reward label. It hides enterObj, shows the starting amount, waits one
        /// second, then plays the effect (and the sound unless suppressed) and interpolates to
        /// dest. When prev is not below dest it only waits and then restores enterObj.
        /// </summary>
        private IEnumerator CountRoutine(CustomEffectComponent effect, UILabel label, int prev, int dest, bool isPlaySoundEnd)
        {
            if (null != enterObj && enterObj.activeSelf)
            {
                enterObj.SetActive(false);
            }
            
            label.text = string.Format("{0:#,###0}", prev);

            yield return new WaitForSeconds(1.0f);
            
            if (dest > prev)
            {
                if (null != effect)
                    effect.Play();

                if (!isPlaySoundEnd)
                {
                    AudioManager.PlaySFX("level up", 0.0f, false);
                }

                float t = 0.0f;
                while (true)
                {
                    // Adding half of deltaTime each frame makes the count take about two seconds.
                    t += Time.deltaTime * 0.5f;
                    // The value is truncated to int. On the last pass t is at or above 1, and
                    // Mathf.Lerp clamps t, so the label ends exactly on dest.
                    label.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(prev, dest, t));

                    if (t >= 1.0f)
                        break;

                    yield return 0;
                }

                if (null != effect)
                    effect.Stop();
            }

            // Reached whether or not the amount changed, so enterObj is shown again in both cases.
            if (null != enterObj && !enterObj.activeSelf)
            {
                enterObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Friendly match panel: fixed point text and description, plus the ruby reward with a sound.
    /// </summary>
    [System.Serializable]
    public class RewardUIFriendlyObj : RewardUIBaseObj
    {
        // Serialize
        public RewardObject                 memberReward;

        public override void UpdateUI(BattleFieldRewardInfoData data, Dictionary<REWARD_TYPE, BattleFieldRewardData> dic)
        {
            base.UpdateUI(data, dic);

            if (null != pointLabel)
            {
                // The localized text is prefixed with an NGUI colour tag.
                pointLabel.text = string.Format("[BFBFBF]{0}", Localization.Localize("LOBBYGUILDBATTLE_277"));
            }
            if( null != descLabel)
            {
                descLabel.text = Localization.Localize("LOBBYGUILDBATTLE_309");
            }

            // 전투 보상
            if ( null != memberReward && dic.ContainsKey(REWARD_TYPE.RUBY) )
            {
                // Get
                BattleFieldRewardData rewardData = dic[REWARD_TYPE.RUBY];
                // Modify data
                FriendManager.instance.myData.ruby = rewardData.cur_qty;
                // Set
                SetRewardObject(rewardData, memberReward);

                AudioManager.PlaySFX("level up", 0.0f, false);
            }
        }
    }

    /// <summary>
    /// Season panel: title, final battle point, rank with its percentile, and the cash reward.
    /// </summary>
    [System.Serializable]
    public class RewardUISeasonObj : RewardUIBaseObj
    {
        // Serialize
        public RewardObject                 seasonReward;
        public UILabel                      rankLabel;

        public override void UpdateUI (BattleFieldRewardInfoData data, Dictionary<REWARD_TYPE, BattleFieldRewardData> dic)
        {
            base.UpdateUI(data, dic);

            if (null != titleLabel)
            {
                titleLabel.text = Localization.Localize("LOBBYGUILDBATTLE_302");
            }
            if (null != pointLabel)
            {
                pointLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_210"), data.battle_point);
            }
            // A rank_no of 0 leaves the rank label unchanged.
            if( null != rankLabel && data.rank_no > 0)
            {
                // Rank percent 구하기 
                float percent = (float)data.rank_no / (float)data.total_rank_no;
                // Rank 3 of 200 gives 0.015, times 100 is 1.5. That value goes with the rank into
                // the LOBBYGUILDBATTLE_225 format.
                percent *= 100.0f;
                rankLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_225"), data.rank_no, percent);
            }
            if (null != descLabel)
            {
                descLabel.text = Localization.Localize("LOBBYGUILDBATTLE_310");
            }

            // 전투 보상
            if (null != seasonReward && dic.ContainsKey(REWARD_TYPE.CASH))
            {
                // Get
                BattleFieldRewardData rewardData = dic[REWARD_TYPE.CASH];
                // Modify data
                FriendManager.instance.myData.cash = rewardData.cur_qty;
                // Set
                SetRewardObject(rewardData, seasonReward);

                AudioManager.PlaySFX("level up", 0.0f, false);
            }
        }
    }

    // Serialize
    public RewardUIRankingObj           m_rankObj;
    public RewardUIFriendlyObj          m_friendlyObj;
    public RewardUISeasonObj            m_seasonObj;
    /// <summary>
    /// Replaced on each successful response and null until the first one, so UpdateUI draws nothing
    /// before that.
    /// </summary>
    private BattleFieldRewardInfoData   m_data;
    /// <summary>
    /// Decides the request's reward_type, which result object is parsed and which panel draws it.
    /// Show sets it before anything else.
    /// </summary>
    private BATTLEFIELD_REWARD_TYPE     m_type = BATTLEFIELD_REWARD_TYPE.TYPE_RANKING;

    /// <summary>
    /// Reward entries of the last response, keyed by reward type through RewardTypeComparer.
    /// ParseRewardList clears it before filling it.
    /// </summary>
    private Dictionary<REWARD_TYPE, BattleFieldRewardData> m_rewardDic = new Dictionary<REWARD_TYPE, BattleFieldRewardData>(new RewardTypeComparer());

    /// <summary>
    /// Panel for the current type. Any other type gives null, and UpdateUI then skips drawing.
    /// </summary>
    private RewardUIBaseObj NowUIObj
    {
        get 
        {
            if (m_type == BATTLEFIELD_REWARD_TYPE.TYPE_RANKING)
                return m_rankObj;
            else if (m_type == BATTLEFIELD_REWARD_TYPE.TYPE_FRIENDLY)
                return m_friendlyObj;
            else if (m_type == BATTLEFIELD_REWARD_TYPE.TYPE_SEASON)
                return m_seasonObj;

            return null; 
        }
    }

    #region Public

    public bool OnEscapeMessage()
    {
        OnClose();

        return true;
    }

    /// <summary>
    /// m_type is set before the request so the response handler parses and draws for this type. The
    /// optional listener and method name are passed to OnShow.
    /// </summary>
    public void Show(BATTLEFIELD_REWARD_TYPE type, GameObject eventListener = null, string methodName = "")
    {
        // Set
        m_type = type;

        OnShow(eventListener, methodName);

        // Send
        SendGetReward();
    }
    #endregion

    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        // Closing the popup asks the guild battle lobby to refresh, but only if the event manager
        // has been created.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH));
    }

    private void UpdateUI()
    {
        if (null != NowUIObj && null != m_data && null != m_rewardDic)
        {
            NowUIObj.UpdateUI(m_data, m_rewardDic);
        }
    }

    /// <summary>
    /// Reads the reward_list array. Each object start creates an entry, its properties are parsed
    /// into it, and its end adds it under its msg_type. A later entry with the same type is
    /// dropped, so the first one is kept.
    /// </summary>
    private void ParseRewardList(JsonReader reader)
    {
        BattleFieldRewardData data = null;

        m_rewardDic.Clear();

        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
                break;

            if (JsonUtil.IsObjectStartToken(reader))
            {
                data = new BattleFieldRewardData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                if (!m_rewardDic.ContainsKey((REWARD_TYPE)data.msg_type))
                    m_rewardDic.Add((REWARD_TYPE)data.msg_type, data);

                data = null;
            }
            else if (JsonUtil.IsPropertyToken(reader))
                data.Parse(data, reader);
        }
    }

    private void SendGetReward()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("getcapturereward?sid=").Append(FriendManager.instance.myData.sid);
        // The query carries the player's sid and the reward type's integer value.
        sb.Append("&reward_type=").Append((int)m_type);

        // The handlers are named by string on this gameObject, so OnSuccessGetReward and OnFailed
        // must keep these names.
        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessGetReward", "OnFailed", false, false, true);
    }

    /// <summary>
    /// Reads the top-level properties in one pass. now, cash and coin go straight into the player
    /// data, only the result object and season_info for the current type are parsed, and
    /// reward_list fills m_rewardDic.
    /// </summary>
    private void OnSuccessGetReward(string text)
    {
        // Set
        m_data = new BattleFieldRewardInfoData();

        JsonReader reader = new JsonReader(text);
        while( reader.Read() )
        {
            if ( JsonUtil.IsPropertyToken(reader) )
            {
                if ( JsonUtil.IsPropertyName(reader, "now") ) 
                {
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                }
                else if ( JsonUtil.IsPropertyName(reader, "cash") )
                {
                    FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "coin"))
                {
                    FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "season_reward_result") && m_type == BATTLEFIELD_REWARD_TYPE.TYPE_SEASON)
                {
                    // Season
                    m_data.Parse(m_data, reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "rank_reward_result") && m_type == BATTLEFIELD_REWARD_TYPE.TYPE_RANKING)
                {
                    m_data.Parse(m_data, reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "friendship_reward_result") && m_type == BATTLEFIELD_REWARD_TYPE.TYPE_FRIENDLY)
                {
                    m_data.Parse(m_data, reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "season_info") && m_type == BATTLEFIELD_REWARD_TYPE.TYPE_SEASON)
                {
                    // season_info is read only for season claims.
                    m_data.ParseSeasonInfo( reader );
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_list"))
                {
                    ParseRewardList(reader);
                }
            }
        }

        reader.Close();

        // Clears the pending flag of the claimed type. Only the ranking claim also asks the lobby
        // to refresh at this point.
        if(m_type == BATTLEFIELD_REWARD_TYPE.TYPE_SEASON)
        {
            GuildBattleFieldDataManager.instance.HasSeasonReward = false;
        }
        else if(m_type == BATTLEFIELD_REWARD_TYPE.TYPE_RANKING)
        {
            GuildBattleFieldDataManager.instance.HasRankingReward = false;

            if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH));
        }
        else if(m_type == BATTLEFIELD_REWARD_TYPE.TYPE_FRIENDLY)
        {
            GuildBattleFieldDataManager.instance.HasFriendlyReward = false;
        }
        
        // The dictionary values are copied into a list for the report below.
        List<BattleFieldRewardData> rewardData = new List<BattleFieldRewardData>();
        Dictionary<REWARD_TYPE, BattleFieldRewardData>.Enumerator enumer = m_rewardDic.GetEnumerator();
        while( enumer.MoveNext() )
        {
            rewardData.Add(enumer.Current.Value);
        }

        // Drawing the panel overwrites coin, cash or ruby with the entries' cur_qty, after the
        // top-level values read above.
        UpdateUI();

        // Rank 3 of 50 gives 6.0, rounded to 6 for the report. Both numbers come from the parsed
        // result and are zero when absent.
        float rankPercent = ((float)m_data.rank_no / (float)m_data.total_rank_no) * 100.0f;
        CyraVan.OccupationReward(m_type, rewardData, m_data.rank_no, Mathf.RoundToInt(rankPercent), m_data.battle_point);
    }

    /// <summary>
    /// On "fail-to-reward" it refreshes the lobby and shows a message whose OK closes this popup.
    /// Any other error is shown with its text, and OK calls LoadTitle.
    /// </summary>
    private void OnFailed(string error)
    {
        if(error.Equals("fail-to-reward"))
        {
            if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH));

            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR26"), gameObject, "OnClose");
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }
}
