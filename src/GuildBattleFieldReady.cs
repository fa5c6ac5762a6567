/*
 * Drives the guild battle lobby screen from the mode and state held by
 * GuildBattleFieldDataManager. It picks a ready panel or a battle panel, fills in the own and
 * opponent guild cards, and shows at most one result, reward or survey popup per pass. SetData
 * stores the caller's guild info and runs UpdateUI, which also runs again as the named callback of
 * several popups and of the join-apply OK dialog. Both panels share a base class that resets a
 * timer, a tween and the orb label, and the timer is handed OnTimerEnd as its listener. OnTimerEnd
 * records whether a battle period ended and dispatches a lobby refresh event, and a later UpdateUI
 * turns that record into the battle result popup. The join application is a web request whose
 * success and failure handlers are named by string and invoked on this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Monster;
using SkillAndEffect;
using System;
using System.Text;
using LitJson;
using VoiceTalk.GuildOccupy.UI;

#region ## Class BattleFieldTimeData
/// <summary>
/// Holds a start and end timestamp pair; the constructor stores both values as given and does not
/// check their order.
/// </summary>
public class BattleFieldTimeData
{
    public long start_dt;
    public long end_dt;

    public BattleFieldTimeData(long start_dt, long end_dt)
    {
        this.start_dt = start_dt;
        this.end_dt = end_dt;
    }
}
#endregion

#region ## Class GuildBattleFieldReady
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleFieldReady")]
public class GuildBattleFieldReady : MonoBehaviour
{
    #region ## InnerClass BattleFieldGuildObj
    // 길드 정보
    [Serializable]
    public class BattleFieldGuildObj
    {
        /// <summary>
        /// Root object of one guild card; UpdateUI hides the opponent card through it whenever the
        /// lobby is in a ready state.
        /// </summary>
        public GameObject gameObject;
        public UISprite levelSprite;
        public UILabel nameLabel;
        public UILabel rankLabel;
        public UILabel scoreLabel;
        public UILabel joinCountLabel;

        /// <summary>
        /// Write-only, so it can only set the badge. The value picks the sprite name: level 3
        /// becomes "grade_3s". MakePixelPerfect then resizes the widget to that sprite, so grades
        /// drawn at different sizes don't keep the previous badge's dimensions.
        /// </summary>
        public int level
        {
            set
            {
                levelSprite.spriteName = string.Format("grade_{0}s", value);
                levelSprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Write-only. It wraps the guild name in brackets, so "Alpha" is shown as "[Alpha]".
        /// </summary>
        public string name
        {
            set { nameLabel.text = string.Format("[{0}]", value); }
        }

        public int rank
        {
            // Write-only. A rank of 0 is shown as "-" inside the localized rank format, and any
            // other value is shown as its number.
            set { rankLabel.text = string.Format(Localization.Localize("EVENT_LIKABILITY_RANK"), value == 0 ? "-" : value.ToString()); }
        }

        public int score
        {
            // Same rule as rank: a score of 0 is shown as "-", and any other value is shown as its
            // number.
            set { scoreLabel.text = string.Format(Localization.Localize("PVP05"), value == 0 ? "-" : value.ToString()); }
        }

        public void SetJoinLabel(int joinCnt, int maxCnt)
        {
            joinCountLabel.text = string.Format("{0}/{1}", joinCnt, maxCnt);
        }

        /// <summary>
        /// Used to mask the opponent while it must stay hidden. Level 0 requests the "grade_0s"
        /// sprite. Rank and score write "?" straight into their labels, because their int setters
        /// could only produce a number or "-".
        /// </summary>
        public void SetUnknown()
        {
            string text = "?";

            level = 0;
            name = text;
            rankLabel.text = string.Format(Localization.Localize("EVENT_LIKABILITY_RANK"), text);
            scoreLabel.text = string.Format(Localization.Localize("PVP05"), text);
            joinCountLabel.text = string.Format("{0}/{1}", text, text);
        }
    }
    #endregion

    #region ## InnerClass BattleFieldBaseObject
    /// <summary>
    /// Shared part of the ready and battle panels. UpdateUI here resets the timer, the orb label
    /// and the prompting tween, and subclasses then add their own layout. UpdateTimerObject may
    /// only run after UpdateUI has stored the listener, or the timer gets a null callback.
    /// </summary>
    [Serializable]
    public abstract class GuildBattleFieldBaseUIObject
    {
        public GameObject gameObject;
        public GuildBattleFieldTimerObj timerObject;
        public TweenScale tweenScale;
        public UILabel orbLabel;

        /// <summary>
        /// Stored by UpdateUI and passed to the timer by UpdateTimerObject. It is cleared when the
        /// panel is deactivated, so a hidden panel does not keep a callback to this screen.
        /// </summary>
        protected GuildBattleFieldTimerObj.OnTimerEnd listener;

        /// <summary>
        /// Order matters: the listener is saved first because subclasses call UpdateTimerObject
        /// after this base call. The timer is reset and its object is then left for the subclass to
        /// show or hide.
        /// </summary>
        public virtual void UpdateUI(GuildBattleFieldTimerObj.OnTimerEnd listener, bool isBattle)
        {
            this.listener = listener;

            timerObject.Reset();
            orbLabel.text = string.Format(Localization.Localize("LOBBY90"), GuildBattleFieldDataManager.instance.OrbLevel);
            tweenScale.ResetToBeginning();
            // The tween plays as a prompt only while the saved team deck has fewer than 5 entries
            // and team setting is currently open. With 4 entries it plays; with 5 it is stopped
            // and returned to its start scale.
            if (SharedData.m_BattleFieldTeamDeck.Count < 5 && GuildBattleFieldDataManager.instance.IsActiveTeamSetting())
            {
                tweenScale.Play(true);
            }
            else
            {
                StopTweenScale();
            }
        }

        /// <summary>
        /// The null check covers only the root object. Deactivating also drops the timer listener,
        /// which the next UpdateUI supplies again.
        /// </summary>
        public virtual void SetActive(bool isActive)
        {
            if (null != gameObject)
            {
                gameObject.SetActive(isActive);
            }

            if (false == isActive)
            {
                listener = null;
            }
        }

        /// <summary>
        /// The type starts as TYPE_READY and goes in by ref, so the manager can replace it with the
        /// state that the returned end time belongs to. The timer receives that type, and it comes
        /// back as the argument of OnTimerEnd.
        /// </summary>
        protected void UpdateTimerObject()
        {
            timerObject.gameObject.SetActive(true);
            
            BATTLEFIELD_STATE_TYPE type = BATTLEFIELD_STATE_TYPE.TYPE_READY;
            long end_dt = GuildBattleFieldDataManager.instance.GetEndDtWithMode(GuildBattleFieldDataManager.SelectMode, ref type);
            timerObject.SetData(type, end_dt, listener);
        }

        /// <summary>
        /// Disabling the tween alone would freeze the scale mid-animation. Setting value back to
        /// from also restores the starting size.
        /// </summary>
        protected void StopTweenScale()
        {
            tweenScale.enabled = false;
            tweenScale.value = tweenScale.from;
        }
    }
    #endregion

    #region ## InnerClass GuildBattleFieldReadyObject
    [Serializable]
    public class GuildBattleFieldReadyUIObject : GuildBattleFieldBaseUIObject
    {
        public GameObject emptyObject;
        public GameObject failJoinObject;
        public GameObject lackToolTipObject;
        public GameObject disableJoinObject;
        public UILabel failButtonLabel;
        public UILabel failJoinLabel;
        public UILabel seasonOffDescLabel;
        public UIButton joinButton;
        public UIButton historyButton;
        public UIButton rankingButton;
        public GameObject historyDisableObj;
        public GameObject rankingDisableObj;

        public LobbyCharacterView characterView;
        public CustomEffectComponent effect;

        /// <summary>
        /// The base call must come first, because it stores the listener that UpdateJoinButton may
        /// hand to the timer.
        /// </summary>
        public override void UpdateUI(GuildBattleFieldTimerObj.OnTimerEnd listener, bool isBattle)
        {
            base.UpdateUI(listener, isBattle);
            UpdateJoinButton();
        }

        /// <summary>
        /// Slot 6 shows the battle-field pet, and every other slot is read from the team deck
        /// through the manager. Slot 0 arrives from GetNowActiveSlot when no checkbox is ticked.
        /// When no character is found, the empty placeholder is shown and the view is loaded with 0
        /// instead of data.
        /// </summary>
        public void LoadCharacter(int slot)
        {
            CharacterData data = null;
            if (6 == slot)
            {
                data = SharedData.m_BattleFieldMyPet;
            }
            else
            {
                data = GuildBattleFieldDataManager.instance.GetDeckCharacterData(slot);
            }
            
            if (null != data)
            {
                emptyObject.SetActive(false);
                characterView.gameObject.SetActive(true);
                characterView.LoadCharacter(CharacterIconType.THUMBNAIL, data);
            }
            else
            {
                emptyObject.SetActive(true);
                characterView.gameObject.SetActive(false);
                characterView.LoadCharacter(CharacterIconType.THUMBNAIL, 0);
            }
        }

        /// <summary>
        /// Tooltip for the disabled join button. A member below manager grade gets the grade
        /// message even if members are also lacking. A manager gets the member-count message only
        /// when members are lacking. If neither case applies, no tooltip is shown.
        /// </summary>
        public void OnDisableJoin()
        {
            bool isCaptain = FriendManager.instance.myData.guildData.isManagerGrade;
            bool isLackMember = GuildBattleFieldDataManager.instance.IsLackJoinPlayer;

            string tooltipText = string.Empty;
            if (false == isCaptain)
            {
                tooltipText = Localization.Localize("LOBBYGUILDBATTLE_320");
            }
            else if (true == isLackMember)
            {
                // The message includes the minimum member count for the selected mode, taken from
                // SharedData.
                tooltipText = string.Format(Localization.Localize("LOBBYGUILDBATTLE_319"),
                                            SharedData.GetCaptureMinMember(GuildBattleFieldDataManager.SelectMode));
            }

            if (false == string.IsNullOrEmpty(tooltipText))
            {
                Vector3 position = joinButton.transform.position;
                TooltipUI.Show(tooltipText, string.Empty, position.x, position.y, 0f, TextAnchor.LowerRight, 0f, true, true, null);
            }
        }

        public void OnDisableSeason()
        {
            Vector3 position = historyButton.transform.position;
            TooltipUI.Show(Localization.Localize("LOBBYGUILDBATTLE_330"), string.Empty, position.x, position.y, 0f, TextAnchor.LowerLeft, 0f, true, true, null);
        }

        /// <summary>
        /// Every piece is reset to a default first, so each branch below only switches on what it
        /// needs, and nothing from a previous state stays visible.
        /// </summary>
        private void UpdateJoinButton()
        {
            bool isCalculateSeason = BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE_SEASON == GuildBattleFieldDataManager.NowState;

            failJoinObject.SetActive(false);
            lackToolTipObject.SetActive(false);
            joinButton.gameObject.SetActive(true);
            timerObject.gameObject.SetActive(false);
            disableJoinObject.SetActive(false);
            seasonOffDescLabel.cachedGameObject.SetActive(false);
            // History and ranking are both locked, and their disabled overlays shown, only while
            // the season is being calculated.
            historyButton.isEnabled = !isCalculateSeason;
            rankingButton.isEnabled = !isCalculateSeason;
            historyDisableObj.SetActive(isCalculateSeason);
            rankingDisableObj.SetActive(isCalculateSeason);

            // This branch runs when the state has moved past TYPE_READY and the season is running,
            // so the window for applying is over. The join button is swapped for the failure
            // panel, and its text depends on why the guild is not in the battle.
            if (BATTLEFIELD_STATE_TYPE.TYPE_READY != GuildBattleFieldDataManager.NowState &&
                false == GuildBattleFieldDataManager.instance.IsSeasonOff)
            {
                joinButton.gameObject.SetActive(false);
                failJoinObject.SetActive(true);
                // A shortage of members is checked before a missing application, so a guild with
                // both problems sees the member message. That message shows the minimum member
                // count and the localized weekday name.
                if (true == GuildBattleFieldDataManager.instance.IsLackJoinPlayer)
                {
                    string weekDay = Localization.Localize(CommonUtil.GetWeekDayTextKey(GuildBattleFieldDataManager.instance.WeekDay));
                    failJoinLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_234"), SharedData.GetCaptureMinMember(GuildBattleFieldDataManager.SelectMode), weekDay);
                    failButtonLabel.text = Localization.Localize("LOBBYGUILDBATTLE_236");
                }
                else if (false == GuildBattleFieldDataManager.instance.IsBattleApply)
                {
                    string weekDay = Localization.Localize(CommonUtil.GetWeekDayTextKey(GuildBattleFieldDataManager.instance.WeekDay));
                    failJoinLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_322"), weekDay);
                    failButtonLabel.text = Localization.Localize("LOBBYGUILDBATTLE_323");
                }
            }
            else
            {
                // The effect is stopped here and restarted below only for a manager who can still
                // apply.
                effect.Stop();

                // In the off-season the join button is hidden, and the timer counts toward the end
                // time that the manager returns for the selected mode.
                if (GuildBattleFieldDataManager.instance.IsSeasonOff)
                {
                    seasonOffDescLabel.cachedGameObject.SetActive(true);
                    joinButton.gameObject.SetActive(false);

                    UpdateTimerObject();

                    // Ranking and friendly modes each get their own off-season description.
                    if (GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING)
                    {
                        seasonOffDescLabel.text = Localization.Localize("LOBBYGUILDBATTLE_327");
                    }
                    else if (GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_FRIENDLY)
                    {
                        seasonOffDescLabel.text = Localization.Localize("LOBBYGUILDBATTLE_328");
                    }
                }
                else
                {
                    // The shortage tooltip follows IsLackJoinPlayer whether or not the guild has
                    // already applied.
                    lackToolTipObject.SetActive(GuildBattleFieldDataManager.instance.IsLackJoinPlayer);

                    // Once the guild has applied, the join button gives way to the countdown
                    // timer.
                    if (true == GuildBattleFieldDataManager.instance.IsBattleApply)
                    {
                        joinButton.gameObject.SetActive(false);

                        UpdateTimerObject();
                    }
                    else
                    {
                        // The effect plays for any manager-grade member. The button itself is
                        // enabled only when that member is a manager and enough members have
                        // joined. The disabled overlay is shown exactly when the button is
                        // disabled.
                        joinButton.gameObject.SetActive(true);

                        bool isCaptain = FriendManager.instance.myData.guildData.isManagerGrade;
                        bool isLackMember = GuildBattleFieldDataManager.instance.IsLackJoinPlayer;
                        if (isCaptain == true)
                        {
                            effect.Play();
                        }

                        joinButton.isEnabled = isCaptain && (false == isLackMember);
                        disableJoinObject.SetActive(false == joinButton.isEnabled);
                    }
                }
            }
        }
    }
    #endregion

    #region ## InnerClass BattleFieldBattleObject
    [Serializable]
    public class GuildBattleFieldBattleUIObject : GuildBattleFieldBaseUIObject
    {
        public GameObject teamSettingToolTipObj;
        public UIButton teamSettingButton;
        public UILabel entranceLabel;
        public UILabel watchDescLabel;
        public GameObject entranceButton;
        public GameObject watchDescObject;
        public GameObject rewardObject;
        public CustomEffectComponent effect;
        public GameObject cloudObject;
        
        /// <summary>
        /// The timer is always shown on this panel, and it is started right after the base call has
        /// stored the listener.
        /// </summary>
        public override void UpdateUI(GuildBattleFieldTimerObj.OnTimerEnd listener, bool isBattle)
        {
            base.UpdateUI(listener, isBattle);
            UpdateTimerObject();

            // In friendly mode during TYPE_WAIT, team setting stays open even to players who have
            // not joined.
            if (BATTLEFIELD_MODE.MODE_FRIENDLY == GuildBattleFieldDataManager.SelectMode
                && BATTLEFIELD_STATE_TYPE.TYPE_WAIT == GuildBattleFieldDataManager.NowState)
            {
                teamSettingButton.isEnabled = true;
                teamSettingToolTipObj.SetActive(false);
            }
            else
            {
                // In every other case team setting needs IsJoin. When it is false, the tooltip is
                // shown and the base class's prompting tween is stopped, so the disabled button
                // does not pulse.
                teamSettingButton.isEnabled = GuildBattleFieldDataManager.instance.IsJoin;
                teamSettingToolTipObj.SetActive(false == GuildBattleFieldDataManager.instance.IsJoin);
                if (false == GuildBattleFieldDataManager.instance.IsJoin)
                {
                    StopTweenScale();
                }
            }

            // The entrance button appears only during TYPE_BATTLE. Its label depends on whether
            // the player has joined.
            if (BATTLEFIELD_STATE_TYPE.TYPE_BATTLE == GuildBattleFieldDataManager.NowState)
            {
                entranceButton.SetActive(true);
                entranceLabel.text = GuildBattleFieldDataManager.instance.IsJoin ? Localization.Localize("LOBBYGUILDBATTLE_241") : Localization.Localize("LOBBYGUILDBATTLE_242");
            }
            else
            {
                entranceButton.SetActive(false);
            }

            // A description is shown only while matching or calculating, each state with its own
            // text.
            if (BATTLEFIELD_STATE_TYPE.TYPE_MATCHING == GuildBattleFieldDataManager.NowState)
            {
                watchDescObject.SetActive(true);
                watchDescLabel.text = Localization.Localize("LOBBYGUILDBATTLE_244");
            }
            else if (BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE == GuildBattleFieldDataManager.NowState)
            {
                watchDescObject.SetActive(true);
                watchDescLabel.text = Localization.Localize("LOBBYGUILDBATTLE_317");
            }
            else
            {
                watchDescObject.SetActive(false);
            }

            // The reward object is hidden first and shown again only in ranking mode when a
            // ranking reward is waiting.
            rewardObject.SetActive(false);
            if (BATTLEFIELD_MODE.MODE_RANKING == GuildBattleFieldDataManager.SelectMode)
            {
                rewardObject.SetActive(GuildBattleFieldDataManager.instance.HasRankingReward);
            }

            effect.Stop();
            if (true == isBattle)
            {
                effect.Play();
            }
            // The cloud covers the panel outside battle, but friendly mode always hides it. For
            // example, friendly mode with isBattle false gives false, while ranking mode with
            // isBattle false gives true.
            cloudObject.SetActive(false == isBattle);
            if (false == isBattle && BATTLEFIELD_MODE.MODE_FRIENDLY == GuildBattleFieldDataManager.SelectMode)
            {
                cloudObject.SetActive(false);
            }
        }

        public void OnDisableTeamSettingToolTip()
        {
            Vector3 position = teamSettingToolTipObj.transform.position;
            TooltipUI.Show(Localization.Localize("LOBBYGUILDBATTLE_243"), string.Empty, position.x, position.y, 0f, TextAnchor.UpperLeft, 0f, true, true, null);
        }
    }
    #endregion

    /// <summary>
    /// Only one of the two panels is active at a time, and UpdateUI picks it from the current
    /// state.
    /// </summary>
    public GuildBattleFieldReadyUIObject m_readyUIObj;
    public GuildBattleFieldBattleUIObject m_battleUIObj;
    
    /// <summary>
    /// Shown only in ranking mode by SetVisibleRankModeObjs.
    /// </summary>
    public List<GameObject> m_rankModeObjs;
    public BattleFieldGuildObj m_myGuildObj;
    public BattleFieldGuildObj m_enemyGuildObj;
    
    public GameObject m_myFlag;
    public GameObject m_enemyFlag;
    /// <summary>
    /// The checkbox at index i stands for deck slot i + 1, as read by GetNowActiveSlot.
    /// </summary>
    public List<UICustomCheckbox> m_slotCheckBoxs;
    /// <summary>
    /// May be left unassigned; UpdateSurveyUI checks it for null.
    /// </summary>
    public GameObject m_surveyButtonObject;

    //==== TEST ====
    public GameObject m_testStartButton;

    #region ## Property
    private BATTLEFIELD_MODE NowMode { get { return GuildBattleFieldDataManager.SelectMode; } }
    private BATTLEFIELD_STATE_TYPE NowState { get { return GuildBattleFieldDataManager.NowState; } }

    /// <summary>
    /// NowUIObject and UpdateUI test this before the wait and battle checks, so it wins wherever
    /// they overlap. For example, TYPE_BATTLE with a shortage of members shows the ready panel. In
    /// ranking mode, a guild that has not applied also stays on the ready panel in any state except
    /// TYPE_RESULT.
    /// </summary>
    private bool IsReadyState
    {
        get
        {
            return BATTLEFIELD_STATE_TYPE.TYPE_READY == NowState ||
                   BATTLEFIELD_STATE_TYPE.TYPE_WAIT_SEASON == NowState ||
                   BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE_SEASON == NowState ||
                   true == GuildBattleFieldDataManager.instance.IsLackJoinPlayer ||
                   (false == GuildBattleFieldDataManager.instance.IsBattleApply &&
                    BATTLEFIELD_STATE_TYPE.TYPE_RESULT != NowState &&
                    BATTLEFIELD_MODE.MODE_RANKING == NowMode);
        }
    }

    /// <summary>
    /// Matching counts as waiting, so the opponent card stays masked in ranking mode until the
    /// battle starts.
    /// </summary>
    private bool IsWaitState
    {
        get
        {
            return BATTLEFIELD_STATE_TYPE.TYPE_WAIT == NowState ||
                   BATTLEFIELD_STATE_TYPE.TYPE_MATCHING == NowState;
        }
    }

    /// <summary>
    /// Covers the live battle and the calculate and result phases that follow it; UpdateUI passes
    /// this as isBattle to the panel.
    /// </summary>
    private bool IsBattleState
    {
        get
        {
            return BATTLEFIELD_STATE_TYPE.TYPE_BATTLE == NowState ||
                   BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE == NowState ||
                   BATTLEFIELD_STATE_TYPE.TYPE_RESULT == NowState;
        }
    }

    /// <summary>
    /// Set by OnTimerEnd when a battle timer expires and used once by UpdateUI to open the result
    /// popup. It is also cleared in OnDisable.
    /// </summary>
    private bool m_isBattleEnd = false;
    /// <summary>
    /// Set by SetData; OnEntrance reads its guild number and battle point.
    /// </summary>
    private GuildCaptureInfo m_myGuildInfo = null;

    /// <summary>
    /// Returns null when the state is none of ready, wait or battle, and callers check for that
    /// before updating a panel.
    /// </summary>
    private GuildBattleFieldBaseUIObject NowUIObject
    {
        get
        {
            if (true == IsReadyState)
            {
                return m_readyUIObj;
            }
            else if (true == IsWaitState)
            {
                return m_battleUIObj;
            }
            else if (true == IsBattleState)
            {
                return m_battleUIObj;
            }

            return null;
        }
    }

    /// <summary>
    /// Written into the flag renderers' _Color. The lighter grey marks a known opponent, and the
    /// darker 0.2 grey marks an opponent that is still hidden.
    /// </summary>
    private Color EnableFlagColor { get { return new Color(0.58f, 0.58f, 0.58f); } }
    private Color DisableFlagColor { get { return new Color(0.2f, 0.2f, 0.2f); } }

    private GuildData MyGuildData
    {
        get { return FriendManager.instance.myData.guildData; }
    }
    #endregion

    #region ## UICallback
    /// <summary>
    /// UpdateUI runs before the own card is filled, so the panels reflect the state first and the
    /// card then shows this info's values.
    /// </summary>
    public void SetData(GuildCaptureInfo info)
    {
        m_myGuildInfo = info;
        UpdateUI();
        // The own card's count shows matched users over the guild's member count.
        UpdateGuildUIObj(ref m_myGuildObj,
                         info.guild_level,
                         info.guild_name,
                         info.rank_no,
                         info.battle_point,
                         info.match_user_count,
                         info.guild_member_count);
    }

    /// <summary>
    /// Changes only the count label. The level, name, rank and score set by SetData stay as they
    /// are.
    /// </summary>
    public void UpdateMemberCnt(int readyCnt, int maxCnt)
    {
        this.m_myGuildObj.SetJoinLabel(readyCnt, maxCnt);
    }
    #endregion
    
    /// <summary>
    /// The test button is hidden each time the screen is enabled.
    /// </summary>
    private void OnEnable()
    {
        m_testStartButton.SetActive(false);
    }

    /// <summary>
    /// Clears the pending battle-end marker and hides both flags; UpdateUI turns the own flag back
    /// on.
    /// </summary>
    private void OnDisable()
    {
        m_isBattleEnd = false;
        m_myFlag.SetActive(false);
        m_enemyFlag.SetActive(false);
    }

    /// <summary>
    /// Runs in order: panel choice, panel refresh, opponent card, rank-mode objects, character
    /// preview and survey button, then at most one popup.
    /// </summary>
    private void UpdateUI()
    {
        m_myFlag.SetActive(true);

        // In a state that is none of ready, wait or battle, both panels end up hidden.
        if (IsReadyState == true)
        {
            m_readyUIObj.SetActive(true);
            m_battleUIObj.SetActive(false);
        }
        else
        {
            m_readyUIObj.SetActive(false);
            m_battleUIObj.SetActive(IsWaitState || IsBattleState);
        }

        if (null != NowUIObject)
        {
            NowUIObject.UpdateUI(OnTimerEnd, IsBattleState);
        }

        // The opponent card and flag appear whenever the state is not a ready state.
        bool enemyGuildActive = !IsReadyState;
        this.m_enemyGuildObj.gameObject.SetActive(enemyGuildActive);
        m_enemyFlag.SetActive(enemyGuildActive);
        if (enemyGuildActive == true)
        {
            // 대기 중이면 상대 길드 정보 숨김처리
            if (true == IsWaitState && NowMode == BATTLEFIELD_MODE.MODE_RANKING)
            {
                ChangeToVertexColoerdShader(m_enemyFlag, DisableFlagColor);
                this.m_enemyGuildObj.SetUnknown();
            }
            else
            {
                ChangeToVertexColoerdShader(m_enemyFlag, EnableFlagColor);
                
                // The opponent comes from the data for the current mode. If that data is null, the
                // card keeps whatever it showed before.
                GuildOpponentData enemyData = NowMode == BATTLEFIELD_MODE.MODE_RANKING ? GuildBattleFieldDataManager.instance.m_rankingEnemyData 
                                                                                       : GuildBattleFieldDataManager.instance.m_friendlyEnemyData;
                if (null != enemyData)
                {
                    UpdateGuildUIObj(ref m_enemyGuildObj, 
                                     enemyData.enemy_guild_level,
                                     enemyData.enemy_guild_name,
                                     enemyData.enemy_rank_no,
                                     enemyData.enemy_battle_point,
                                     enemyData.enemy_match_user_count,
                                     enemyData.enemy_guild_member_count);
                }
            }
        }
        
        SetVisibleRankModeObjs(BATTLEFIELD_MODE.MODE_RANKING == NowMode);
        // Reloads the character preview for the ticked slot, or for slot 0 when none is ticked.
        OnClickDeckSlotButton(GetNowActiveSlot());
        UpdateSurveyUI();
        // The else-if chain opens at most one popup per call, and a finished battle takes
        // priority. Each flag is cleared once used, so the same popup does not reopen on the next
        // refresh.
        if (true == m_isBattleEnd)
        {
            // While the state is still TYPE_BATTLE, the marker is cleared without showing the
            // result.
            if (BATTLEFIELD_STATE_TYPE.TYPE_BATTLE != NowState)
            {
                Debug.Log($"GuildBattleFieldReady.cs - UpdateUI");
                BattleFieldResultPopup.ShowPopup(true, gameObject, "UpdateUI");
            }

            m_isBattleEnd = false;
        }
        else if (true == GuildBattleFieldDataManager.instance.HasRankResult && NowMode == BATTLEFIELD_MODE.MODE_RANKING)
        {
            BattleFieldResultPopup.ShowPopup(false, gameObject, "UpdateUI");

            GuildBattleFieldDataManager.instance.HasRankResult = false;
        }
        else if (true == GuildBattleFieldDataManager.instance.HasFriendlyResult && NowMode == BATTLEFIELD_MODE.MODE_FRIENDLY)
        {
            BattleFieldResultPopup.ShowPopup(false, gameObject, "UpdateUI");

            GuildBattleFieldDataManager.instance.HasFriendlyResult = false;
        }
        else if (true == GuildBattleFieldDataManager.instance.HasFriendlyReward && 
                 NowMode == BATTLEFIELD_MODE.MODE_FRIENDLY &&
                 false == AbstractPopupUI<BattleFieldResultPopup>.IsCreated())
        {
            AbstractPopupUI<BattleFieldRewardPopup>.instance.Show(BATTLEFIELD_REWARD_TYPE.TYPE_FRIENDLY, null, string.Empty);

            GuildBattleFieldDataManager.instance.HasFriendlyReward = false;
        }
        else if (true == GuildBattleFieldDataManager.instance.HasSeasonReward &&
                 NowMode == BATTLEFIELD_MODE.MODE_RANKING &&
                 false == AbstractPopupUI<BattleFieldResultPopup>.IsCreated())
        {
            AbstractPopupUI<BattleFieldRewardPopup>.instance.Show(BATTLEFIELD_REWARD_TYPE.TYPE_SEASON, null, string.Empty);

            GuildBattleFieldDataManager.instance.HasSeasonReward = false;
        }
        else if (true == GuildBattleFieldDataManager.instance.IsShowSurveyPopup() && NowMode == BATTLEFIELD_MODE.MODE_RANKING)
        {
            AbstractPopupUI<SurveyPopup>.instance.OnShow();

            GuildBattleFieldDataManager.instance.showSurveyPopup = false;
        }
    }

    /// <summary>
    /// Raises the lobby refresh event only if EventManager already exists. The timer end and the
    /// failure dialogs reach this method.
    /// </summary>
    private void Refresh()
    {
        if (EventManager.IsCreated())
        {
            EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH));
        }
    }

    /// <summary>
    /// Acts only in ranking mode; in other modes the button's state is left untouched. With voting
    /// enabled, a play count of 2 or more shows the button, a count of 1 shows it except during
    /// TYPE_BATTLE, and 0 hides it. With voting disabled it is hidden.
    /// </summary>
    private void UpdateSurveyUI()
    {
        if (null != m_surveyButtonObject && NowMode == BATTLEFIELD_MODE.MODE_RANKING)
        {
            bool isActive = false;
            if (true == GuildBattleFieldDataManager.instance.vote_enabled)
            {
                if (GuildBattleFieldDataManager.instance.SeasonPlayCount > 1)
                {
                    isActive = true;
                }
                // 진행 중이 아니어야만 보여야함
                else if (GuildBattleFieldDataManager.instance.SeasonPlayCount == 1)
                {
                    isActive = BATTLEFIELD_STATE_TYPE.TYPE_BATTLE != NowState;
                }
            }

            m_surveyButtonObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Writes through the card's setters, so a rank or score of 0 appears as "-".
    /// </summary>
    private void UpdateGuildUIObj(ref BattleFieldGuildObj guildObj, int level, string name, int rank, int score, int inviteCount, int maxCount)
    {
        guildObj.level = level;
        guildObj.name = name;
        guildObj.rank = rank;
        guildObj.score = score;

        guildObj.SetJoinLabel(inviteCount, maxCount);
    }

    /// <summary>
    /// Sets only the _Color property on every renderer below the target, inactive ones included.
    /// Renderer.material gives each renderer its own material instance, so the shared material
    /// asset is not changed.
    /// </summary>
    private void ChangeToVertexColoerdShader(GameObject target, Color color)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer render in renderers)
        {
            if (null != render)
            {
                render.material.SetColor("_Color", color);
            }
        }
    }

    /// <summary>
    /// In an alpha season in ranking mode, the parent of the current panel's orb label is hidden as
    /// well.
    /// </summary>
    private void SetVisibleRankModeObjs(bool isVisible)
    {
        for (int i = 0; i < m_rankModeObjs.Count; ++i)
        {
            m_rankModeObjs[i].SetActive(isVisible);
        }

        if (NowMode == BATTLEFIELD_MODE.MODE_RANKING && FriendManager.instance.occupySeasonData.IsAlpha)
        {
            // 알파에서는 순위 제거
            GameObject rankObj = NowUIObject.orbLabel.transform.parent.gameObject;
            if (null != rankObj)
            {
                rankObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the 1-based slot of the first ticked box: index 0 gives 1 and index 2 gives 3. If no
    /// box is ticked, it returns 0.
    /// </summary>
    private int GetNowActiveSlot()
    {
        int nowSlot = 0;

        for (int i = 0; i < m_slotCheckBoxs.Count; ++i)
        {
            if (true == m_slotCheckBoxs[i].isChecked)
            {
                nowSlot = i + 1;
                break;
            }
        }

        return nowSlot;
    }

    #region Specify
    /// <summary>
    /// Forces the selected mode to TYPE_TEST before logging in to the occupy client.
    /// </summary>
    [NGUIEventHandler]
    private void OnClickJoin()
    {
        Debug.Log(">>>>>>>>>>>>> Server Join");
        GuildBattleFieldDataManager.SelectMode = BATTLEFIELD_MODE.MODE_TEST;
        Monster.TManager<GuildOccupyClient>.Instance.WWWRequest_LoginByHash();
    }

    /// <summary>
    /// Runs as the OK callback of the confirm dialog. It sends the apply request with the player's
    /// sid, and the handlers are named as strings on this GameObject.
    /// </summary>
    private void SendJoinApply()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("capturerankbattleapply?sid=").Append(FriendManager.instance.myData.sid);

        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessJoinApply", "OnFailed");
    }

    [NGUIEventHandler]
    private void OnClickJoinApply()
    {
        // The confirm message names the season. A season_type of 0 shows "BETA", and any other
        // type shows season_order, so order 3 shows "3".
        if (BATTLEFIELD_MODE.MODE_RANKING == GuildBattleFieldDataManager.SelectMode)
        {
            bool isBeta = FriendManager.instance.occupySeasonData.season_type == 0;
            int season = FriendManager.instance.occupySeasonData.season_order;
            string message = Localization.Localize("LOBBYGUILDBATTLE_246");
            message = string.Format(message, isBeta ? "BETA" : season.ToString());
            PopupUI.instance.ShowOkCancel(message, gameObject, "SendJoinApply");
        }
        else if (BATTLEFIELD_MODE.MODE_FRIENDLY == GuildBattleFieldDataManager.SelectMode)
        {
            AbstractPopupUI<BattleFieldInvitePopup>.instance.OnShow();
        }
    }

    [NGUIEventHandler]
    private void OnClickReadyInfo()
    {
        AbstractPopupUI<BattleFieldReadyInfoPopup>.instance.OnShow();
    }

    [NGUIEventHandler]
    private void OnClickTeamSetting()
    {
        // This object and "UpdateUI" are handed to the popup so it can call back into this screen.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.OnShow(gameObject, "UpdateUI");
    }

    [NGUIEventHandler]
    private void OnClickDefOrb()
    {
        // Same callback pattern as team setting.
        AbstractPopupUI<GuildBattleDefOrbPopup>.instance.OnShow(gameObject, "UpdateUI");
    }

    /// <summary>
    /// Relays the disabled-button tooltips from scene events to the panel objects that own the
    /// buttons.
    /// </summary>
    private void OnDisableTeamSettingToolTip()
    {
        m_battleUIObj.OnDisableTeamSettingToolTip();
    }

    private void OnDisableJoin()
    {
        m_readyUIObj.OnDisableJoin();
    }

    private void OnDisableSeason()
    {
        m_readyUIObj.OnDisableSeason();
    }

    [NGUIEventHandler]
    private void OnClickHistory()
    {
        AbstractPopupUI<BattleFieldSeasonLogPopup>.instance.OnShow();
    }

    [NGUIEventHandler]
    private void OnClickRanking()
    {
        AbstractPopupUI<BattleFieldRankingPopup>.instance.OnShow();
    }

    [NGUIEventHandler]
    private void OnClickReward()
    {
        AbstractPopupUI<BattleFieldRewardListPopup>.instance.OnShow();
    }

    /// <summary>
    /// Opens the ranking reward popup only when a ranking reward is waiting.
    /// </summary>
    private void OnClickGetReward()
    {
        if (true == GuildBattleFieldDataManager.instance.HasRankingReward)
        {
            AbstractPopupUI<BattleFieldRewardPopup>.instance.Show(BATTLEFIELD_REWARD_TYPE.TYPE_RANKING, null, string.Empty);
        }
    }

    /// <summary>
    /// Missing guild info or opponent data leaves that number at 0 and logs an error, but the entry
    /// still goes ahead.
    /// </summary>
    [NGUIEventHandler]
    private void OnEntrance()
    {
        int beforeScore = 0;
        int myGuildNo = 0;
        int targetGuildNo = 0;

        if (m_myGuildInfo != null)
        {
            myGuildNo = m_myGuildInfo.guild_no;
            beforeScore = m_myGuildInfo.battle_point;
        }
        else
        {
            Debug.LogError("m_myGuildInfo has null.");
        }

        GuildOpponentData enemyData = NowMode == BATTLEFIELD_MODE.MODE_RANKING ? GuildBattleFieldDataManager.instance.m_rankingEnemyData
                                            : GuildBattleFieldDataManager.instance.m_friendlyEnemyData;
        if (enemyData != null)
        {
            targetGuildNo = enemyData.enemy_guild_no;
        }
        else
        {
            Debug.LogError("enemyData has null.");
        }

        // The battle start is recorded with the current mode and orb level before the login
        // request is sent.
        CyraVan.OccupationStart(NowMode, beforeScore, myGuildNo, targetGuildNo, GuildBattleFieldDataManager.instance.OrbLevel);
        Debug.Log(">>>>>>>>>>>>> Server Join");
        TManager<GuildOccupyClient>.Instance.WWWRequest_LoginByHash();    // 진영전 입장 시도
    }

    [NGUIEventHandler]
    private void OnClickSurvey()
    {
        AbstractPopupUI<SurveyPopup>.instance.OnShow();
    }

    [NGUIEventHandler]
    private void OnClickVoicetalkRoleSetup()
    {
        GuildOccupyVoiceTalkRoleSettingPopup.Show();
    }
    #endregion

    #region [웹리퀘스트] SuccessCallback
    /// <summary>
    /// Scans every token. "now" updates the stored server time, and result stays true when no
    /// "success" field is present.
    /// </summary>
    private void OnSuccessJoinApply(string text)
    {
        bool result = true;

        JsonReader reader = new JsonReader(text);

        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "now"))
                {
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "success"))
                {
                    result = JsonUtil.GetValueBoolean(reader);
                }
            }
        }

        reader.Close();

        // On success the OK dialog names UpdateUI as its callback. The guild is marked as applied,
        // and guild chat is told of the application.
        if (true == result)
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_247"), gameObject, "UpdateUI");
            GuildBattleFieldDataManager.instance.IsBattleApply = true;

            ChatUI.instance.guildChatClient.NotifyCaptureRankBattleApply();
        }
    }
    #endregion

    #region [웹리퀘스트] FailedCallback
    /// <summary>
    /// Each known error code maps to its own localized message, and all three invalid battle-status
    /// codes share one. The dialog's callback is Refresh. Any other error shows a general message
    /// that includes the raw error text and names LoadTitle as the callback.
    /// </summary>
    private void OnFailed(string error)
    {
        if (true == error.Equals("permission-denied"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR0"), gameObject, "Refresh");
        }
        else if (true == error.Equals("invalid-battlestatus-matching") || true == error.Equals("invalid-battlestatus-ongoing") || true == error.Equals("invalid-battlestatus-calculate"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR1"), gameObject, "Refresh");
        }
        else if (true == error.Equals("not-enough-member"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR2"), gameObject, "Refresh");
        }
        else if (true == error.Equals("not-enough-opponent-member"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR23"), gameObject, "Refresh");
        }
        else if (true == error.Equals("not-apply-battle"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR24"), gameObject, "Refresh");
        }
        else if (true == error.Equals("not-opponent-apply-battle"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR25"), gameObject, "Refresh");
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }
    #endregion

    /// <summary>
    /// The marker is true only when the expired timer's type is TYPE_BATTLE; any other type clears
    /// it before the refresh is requested.
    /// </summary>
    private void OnTimerEnd(BATTLEFIELD_STATE_TYPE type)
    {
        Debug.Log(string.Format("OnTimerEnd : {0}", type.ToString()));
        m_isBattleEnd = type == BATTLEFIELD_STATE_TYPE.TYPE_BATTLE;
        Refresh();
    }

    /// <summary>
    /// The preview is loaded only while the ready panel is active in the hierarchy; otherwise the
    /// call does nothing.
    /// </summary>
    private void OnClickDeckSlotButton(int slot)
    {
        if (true == m_readyUIObj.gameObject.activeInHierarchy)
        {
            m_readyUIObj.LoadCharacter(slot);
        }
    }
}
#endregion
