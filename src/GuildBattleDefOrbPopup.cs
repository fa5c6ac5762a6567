/*
 * Drives the guild battle defence-orb popup, where the player picks characters as charge sources,
 * sends them to the server to fill the orb, and watches the orb's level and experience bars fill.
 * Each time the popup is enabled it asks the server for the level table, the per-grade charge
 * table, the current orb exp and level, and the charge deadline, then starts a countdown and
 * redraws. The orb's exp and level live in GuildBattleFieldDataManager, so DefOrbData.SetLevel and
 * Parse write there and the UI reads them back through ChargeExp and DefenceLevel. A successful
 * charge plays ChargeRoutine, which animates the bars from the old to the new point total and then
 * opens the result popup; while it runs m_isPlayCharge blocks closing and every click handler.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;

/// <summary>
/// Guild battle defence orb popup.
/// 
/// 길드 배틀 디펜스 오브 팝업
/// </summary>
public class GuildBattleDefOrbPopup : AbstractPopupUI<GuildBattleDefOrbPopup>, IEscapeListener
{
    /// <summary>
    /// Values 1 to 3 line up with orb levels and are used directly as tooltip key suffixes;
    /// GUILD_BUFF_NOW is swapped for the current level in ShowRewardTooltip, and GUILD_MAGIC_BOOK
    /// sits at 101 apart from the level range.
    /// </summary>
    public enum CLICK_REWARD_TOOLTIP
    {
        GUILD_BUFF_NOW = 0,
        GUILD_BUFF_1,
        GUILD_BUFF_2,
        GUILD_BUFF_3,
        GUILD_MAGIC_BOOK = 101,
    }

    /// <summary>
    /// One reward icon pair: the first sprite shows the buff for the given orb level, and the
    /// second sprite appears only from level 3 on.
    /// </summary>
    [Serializable]
    public class GuildRewardObject
    {
        public UISprite first;
        public UISprite second;
        public float offset = 22f;
        /// <summary>
        /// Level at which the second sprite is shown and the first is moved sideways by offset.
        /// </summary>
        readonly int VISIBLE_TWEEN_REWARD_LEVEL = 3;

        /// <summary>
        /// At level 3 or above the second sprite is shown and the first is moved to x = offset (22
        /// by default); below that the first goes back to x = 0. The sprite name is set afterwards.
        /// </summary>
        public void SetUI(int level)
        {
            bool isVisible = VISIBLE_TWEEN_REWARD_LEVEL <= level;
            second.cachedGameObject.SetActive(isVisible);

            if (isVisible)			CommonUtil.SetLocalPositionX(first.cachedGameObject, offset);
            else					CommonUtil.SetLocalPositionX(first.cachedGameObject, 0f);

            SetRewardSprite(level);
        }

        /// <summary>
        /// Levels 0 to 3 each pick a sprite, with level 0 dimmed to alpha 0.8. Any other level
        /// leaves spriteName empty and the alpha unchanged.
        /// </summary>
        void SetRewardSprite(int level)
        {
            string spriteName = string.Empty;

            if (level == 0)
            {
                spriteName = "ico_btn_Cancel";
                first.alpha = 0.8f;
            }
            else if (level == 1)
            {
                spriteName = "ico_buff25_1_G";
                first.alpha = 1f;
            }
            else if (level == 2)
            {
                spriteName = "ico_buff25_2_G";
                first.alpha = 1f;
            }
            else if (level == 3)
            {
                spriteName = "ico_buff25_3_G";
                first.alpha = 1f;
            }

            first.spriteName = spriteName;
        }
    }
    /// <summary>
    /// 보상 설명
    /// </summary>
    public UILabel					m_rewardDescLabel;

    /// <summary>
    /// 충전 레벨 정보(exp)
    /// </summary>
    public UILabel					m_levelInfoLabel;

    /// <summary>
    /// 충전한 경험치량
    /// </summary>
    public UILabel					m_chargePointLabel;

    /// <summary>
    /// 재 충전 가능 시간
    /// </summary>
    public UILabel					m_timeLabel;

    /// <summary>
    /// 충전 슬라이더 (블럭)
    /// </summary>
    public List< UISlider >			m_chargeSlider;

    /// <summary>
    /// 보상 목록
    /// </summary>
    public List< GuildRewardObject >			m_rewardList;

    /// <summary>
    /// 충전원 슬롯 목록
    /// </summary>
    public List< GuildBattleDefOrbSourceSlot >	m_slotList;

    /// <summary>
    /// 활성화 대상 버튼 리스트
    /// </summary>
    public List< UIButton >			m_activeButtonList;

    public CustomEffectComponent	m_orbEffect;
    public CustomEffectComponent	m_chargeEffect;
    public GuildBattleDefOrbSourcePopup	m_sourcePopup;
    public GuildBattleDefOrbRankPopup	m_rankPopup;
    public GuildBattleDefOrbResultPopup	m_resultPopup;
    public UIButton					m_chargeButton;
    public GameObject				m_disableObj;
    public RenderQueueModifier		_renderQueue;
    public TimerData				m_timer;

    /// <summary>
    /// Characters currently chosen as charge sources; UpdateUI fills the slots and sums their
    /// points from this list, and it is emptied after a charge finishes.
    /// </summary>
    List< CharacterData >	m_sourceList = new List<CharacterData>();
    /// <summary>
    /// Holds the server's level and charge tables plus the charge deadline. OnEnable resets only
    /// the deadline, so the tables stay until the next response replaces them.
    /// </summary>
    DefOrbData				m_orbData = new DefOrbData();
    /// <summary>
    /// Reset and refilled on each successful charge, then handed to the result popup when the
    /// animation ends.
    /// </summary>
    public ChargeResultData	m_resultData = new ChargeResultData();

    readonly string LOW_LEVEL_ORB_EFFECT_PATH = "effect_new/1 Project/Prefab09/ui_effect/guld_effect/ui_effect_guildbattle_orb_lv1_2.prefab";
    readonly string HIGH_LEVEL_ORB_EFFECT_PATH = "effect_new/1 Project/Prefab09/ui_effect/guld_effect/ui_effect_guildbattle_orb_lv3.prefab";

    /// <summary>
    /// Highest orb level; reaching it greys out the panel through m_disableObj and switches the orb
    /// effect to the high-level prefab.
    /// </summary>
    readonly int DEFFENCE_MAX_LEVEL = 3;

    /// <summary>
    /// True while ChargeRoutine animates; OnClose, source selection and every click handler return
    /// early while it is set.
    /// </summary>
    bool m_isPlayCharge = false;


    /// <summary>
    /// The orb state is kept in the shared manager rather than on the popup, so it persists across
    /// popup instances and is written by DefOrbData.
    /// </summary>
    private int ChargeExp			{ get { return GuildBattleFieldDataManager.instance.OrbChargeExp; } }
    private int DefenceLevel		{ get { return GuildBattleFieldDataManager.instance.OrbLevel; } }

    /// <summary>
    /// Adds the need_point of levels 1 up to the table count; for need points 100, 200 and 300 it
    /// returns 600. Levels missing from the table add 0.
    /// </summary>
    private int MaxExp				{
        get
        {
            int maxLevel = 0;
            for(int i=0; i< m_orbData.GetLevelTableCount(); i++)
            {
                maxLevel += m_orbData.GetNeedPoint(i+1);
            }

            return maxLevel;
        }
    }

    /// <summary>
    /// Level 3 and above uses the high-level orb effect; levels 0 to 2 use the low-level one.
    /// </summary>
    private string OrbEffectPath	{ get { return ((DefenceLevel >= DEFFENCE_MAX_LEVEL) ? HIGH_LEVEL_ORB_EFFECT_PATH : LOW_LEVEL_ORB_EFFECT_PATH); } }

    ///------------------------------------------------------------------------------------------------.

    //Back key interface
    public bool	OnEscapeMessage()
    {
        // Child popups are closed one per back press, in the order source, rank, result, and false
        // is returned. Only when none is open does it call OnClose and return true, and OnClose
        // itself does nothing while a charge is animating.
        if (m_sourcePopup.gameObject.activeInHierarchy)
        {
            m_sourcePopup.gameObject.SetActive(false);
            return false;
        }

        if (m_rankPopup.gameObject.activeInHierarchy)
        {
            m_rankPopup.gameObject.SetActive(false);
            return false;
        }

        if (m_resultPopup.gameObject.activeInHierarchy)
        {
            m_resultPopup.gameObject.SetActive(false);
            return false;
        }

        OnClose();
        return true;
    }

    /// <summary>
    /// 충전원 경험치 합계 반환
    /// </summary>
    public int GetGuildBattleDefOrbSourceExp(List<CharacterData> list)
    {
        // Null entries are skipped, and a grade missing from the charge table adds 0. A null list
        // logs an error and gives 0.
        int exp = 0;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                CharacterData characterData = list[i];
                if (characterData != null)
                    exp += m_orbData.GetChargePoint(characterData.grade);
            }
        }
        else
            Debug.LogError("list has null.");

        return exp;
    }

    /// <summary>
    /// Gets the charge point.
    /// </summary>
    /// <returns>The charge point.</returns>
    /// <param name="grade">Grade.</param>
    public int GetChargePoint(int grade)
    {
        return m_orbData.GetChargePoint(grade);
    }

    protected override void OnAwake()
    {
        //back key interface
        LobbySceneBase.AddEscapeUI(this);
    }

    protected override void OnDestroy()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// Registers the popup in the shared list of open battle-field popups with no duplicates,
    /// clears the charge flag and the deadline, and then requests fresh orb data. The UI is only
    /// drawn once that response arrives.
    /// </summary>
    void OnEnable()
    {
        if (SharedData.nowShowBattleFiledMainPopupList.Contains(this) == false)
            SharedData.nowShowBattleFiledMainPopupList.Add(this);

        m_orbData.Init();
        m_isPlayCharge = false;

        SendGetDefOrbData();
    }

    void OnDisable()
    {
        if (SharedData.nowShowBattleFiledMainPopupList.Contains(this) == true)
            SharedData.nowShowBattleFiledMainPopupList.Remove(this);

        m_orbEffect.Stop();
        // The timer was started by its string name, which is what allows it to be stopped by name
        // here.
        StopCoroutine("RemainTimer");
    }

    /// <summary>
    /// Redraws the whole popup from the shared orb state and the current source list. The charge
    /// button is enabled only when at least one source is selected.
    /// </summary>
    void UpdateUI()
    {
        if (DefenceLevel == 0)
            m_rewardDescLabel.text	=	Localization.Localize("LOBBYGUILDBATTLE_209");
        else
            m_rewardDescLabel.text	=	string.Format(Localization.Localize("LOBBYGUILDBATTLE_202"), DefenceLevel);

        m_chargePointLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_203"), GetGuildBattleDefOrbSourceExp(m_sourceList));

        SetPartExp(ChargeExp);

        m_chargeButton.isEnabled = (m_sourceList.Count > 0);
        m_disableObj.SetActive(DEFFENCE_MAX_LEVEL == DefenceLevel);

        for (int i = 0; i < m_rewardList.Count; i++)
        {
            m_rewardList[i].SetUI(DefenceLevel);
        }

        // Slots are filled in order from the source list. Slots beyond the list's length get null,
        // and their point label is left as it was.
        for ( int i =0; i< m_slotList.Count; i++ )
        {
            CharacterData sourceData = null;
            if ( m_sourceList.Count > i )
                sourceData = m_sourceList[i];

            m_slotList[i].SetData(sourceData);

            if (sourceData != null)
                m_slotList[i].SetPoint(m_orbData.GetChargePoint(sourceData.grade));
        }

        // Reloads the orb effect on every redraw so that it follows the level-based prefab path.
        StartCoroutine("LoadOrbEffect");
    }

    /// <summary>
    /// Walks the levels and spends exp level by level. A full level sets its slider to 1 and
    /// subtracts that level's need. The level where exp is still below the need gets the partial
    /// value and the label, and exp becomes -1 so every later slider reads 0. For needs 100, 200
    /// and 300 and exp 250: the first slider is 1 (150 left), the second is 0.75 with label
    /// 150/200, and the third is 0. m_chargeSlider needs at least as many entries as the level
    /// table.
    /// </summary>
    void SetPartExp(int exp, bool isViewThumb = false)
    {
        int maxExp = 0;
        for (int i = 0; i < m_orbData.GetLevelTableCount(); i++)
        {
            maxExp = m_orbData.GetNeedPoint(i + 1);
            bool check = ((exp >= 0) && (exp < maxExp));
            m_chargeSlider[i].thumb.gameObject.SetActive(check && isViewThumb);

            if (check)
            {
                m_levelInfoLabel.text = string.Format("LV{0} ({1}/{2})", DefenceLevel, exp, maxExp);
                m_chargeSlider[i].value = Mathf.Min(1, (float)exp / maxExp);
                // The sentinel -1 marks the partial level as already drawn. It also fails the exp
                // >= 0 check, so later thumbs stay hidden.
                exp = -1;
            }
            else if (exp == -1)
            {
                m_chargeSlider[i].value = 0;
            }
            else
            {
                m_chargeSlider[i].value = 1;
                exp -= maxExp;
            }
        }

        // At full charge no level is partial, so the loop never sets the label. maxExp still holds
        // the last level's need here, so for a last need of 300 the label shows 300/300.
        if (DEFFENCE_MAX_LEVEL == DefenceLevel)
        {
            m_levelInfoLabel.text = string.Format("LV{0} ({1}/{2})", DefenceLevel, maxExp, maxExp);
        }
    }

    void SetEnabled(bool isEnalbed)
    {
        for (int i = 0; i < m_activeButtonList.Count; i++)
        {
            m_activeButtonList[i].isEnabled = isEnalbed;
        }
    }

    /// <summary>
    /// Ticks once per second. When the deadline passes it shows the ended text, disables the action
    /// buttons, and stops.
    /// </summary>
    IEnumerator RemainTimer()
    {
        WaitForSeconds delay = new WaitForSeconds(1f);

        while (true)
        {
            if (m_timer.remainTime > 0f)
            {
                m_timer.Elapse();
                m_timeLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_204"), TimerManager.GetDayGourMinuteTimeString(m_timer.remainTime, true));
            }
            else
            {
                m_timeLabel.text = Localization.Localize("LOBBYGUILDBATTLE_208");
                SetEnabled(false);
                break;
            }

            yield return delay;
        }
    }

    /// <summary>
    /// Animates the bars from prevExp to nextExp, writing each step into the shared orb state. If
    /// prevExp is not below nextExp the loop is skipped and it goes straight to the final state.
    /// </summary>
    IEnumerator ChargeRoutine(float prevExp, float nextExp)
    {
        float delayTime = 0.2f;
        WaitForSeconds delay = new WaitForSeconds(delayTime);

        m_isPlayCharge = true;
        m_chargeEffect.Play();
        AudioManager.PlaySFX("guild_charger");

        float time = 0f;

        int exp = (int)prevExp;
        while (exp < nextExp)
        {
            // Each 0.2 s tick moves the lerp fraction by 0.2 / destroyTime, so the fill takes
            // about the effect's length; with a destroyTime of 2 it takes 10 ticks.
            time += delayTime / m_chargeEffect.destroyTime;
            exp = (int)Mathf.Lerp(prevExp, nextExp, time);

            SetPartExp(exp, true);
            m_orbData.SetLevel(exp);

            yield return delay;
        }

        m_chargeEffect.Stop();
        m_isPlayCharge = false;

        // The final value is written outside the loop so that truncation in the loop cannot leave
        // the state short of the server total.
        m_orbData.SetLevel((int)nextExp);
        m_sourceList.Clear();

        UpdateUI();

        m_resultPopup.Show(m_resultData);
    }

    private string GetMagickBookBuffDesc()
    {
        return TManager<MagicBookManager>.Instance.GetTooltipDesc();
    }

    /// <summary>
    /// Current-buff clicks map to the orb's level and do nothing at level 0. The magic book uses 3
    /// as its title number but keeps 101 as its description key suffix, and its description gets
    /// the magic-book buff text inserted.
    /// </summary>
    void ShowRewardTooltip(Transform trans, int index, float iconSize)
    {
        int tooltipIndex = index;
        CLICK_REWARD_TOOLTIP rewardType = (CLICK_REWARD_TOOLTIP)index;
        if (rewardType == CLICK_REWARD_TOOLTIP.GUILD_BUFF_NOW)
        {
            if (0 < DefenceLevel)
            {
                rewardType = (CLICK_REWARD_TOOLTIP)DefenceLevel;
                tooltipIndex = DefenceLevel;
            }
            else
                return;
        }
        else if (rewardType == CLICK_REWARD_TOOLTIP.GUILD_MAGIC_BOOK)
        {
            tooltipIndex = 3;
        }

        string title = string.Format(Localization.Localize("GUILDBATTLE_ORB_TOOLTIP_TITLE"), tooltipIndex);
        string desc = Localization.Localize(string.Format("GUILDBATTLE_ORB_TOOLTIP{0}", (int)rewardType));

        if (rewardType == CLICK_REWARD_TOOLTIP.GUILD_MAGIC_BOOK)
        {
            desc = string.Format(desc, GetMagickBookBuffDesc());
        }
        TooltipUI.Show(title, desc, trans.position.x, trans.position.y, iconSize);
    }

    /// <summary>
    /// Waits a frame before swapping the effect's prefab path, then waits one more frame after Play
    /// before refreshing the render queue, so the new effect is ordered correctly.
    /// </summary>
    IEnumerator LoadOrbEffect()
    {
        yield return new WaitForEndOfFrame();

        m_orbEffect.Stop();
        m_orbEffect.prefabBundlePath = OrbEffectPath;
        m_orbEffect.Play();

        yield return null;

        _renderQueue.ManualUpdate();
        yield break;
    }

    ///------------------------------------------------------------------------------------------------

    void SendGetDefOrbData()
    {
        // Requests the orb info for the current session; the replies arrive by method name in the
        // two handlers below.
        StringBuilder sb = new StringBuilder();
        sb.Append("guilddefenseorbpointinfo?sid=").Append(FriendManager.instance.myData.sid);

        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessGetDefOrbData", "OnFailedGetDefOrbData", false, false, true);
    }

    /// <summary>
    /// Reads the server time into the shared user data and hands the detail object to DefOrbData,
    /// which also updates the shared exp and level.
    /// </summary>
    void OnSuccessGetDefOrbData(string text)
    {
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "now"))
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                else if (JsonUtil.IsPropertyName(reader, "detail"))
                    m_orbData.Parse(m_orbData, reader);
            }
        }

        reader.Close();

        // Any running countdown is stopped first, so repeated refetches never leave two timers
        // running.
        StopCoroutine("RemainTimer");

        // Charging stays open only while the server time is before the deadline; otherwise the
        // ended text is shown and the buttons are disabled at once.
        if (FriendManager.instance.myData.now < m_orbData.charge_end_dt)
        {
            SetEnabled(true);
            m_timer.Setup(FriendManager.instance.myData.now, m_orbData.charge_end_dt);
            StartCoroutine("RemainTimer");
        }
        else
        {
            m_timeLabel.text = Localization.Localize("LOBBYGUILDBATTLE_208");
            SetEnabled(false);
        }

        UpdateUI();
    }

    void OnFailedGetDefOrbData(string error)
    {
        // On failure it shows the error and, on OK, calls LoadTitle on this object.
        PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
    }

    /// <summary>
    /// Each selected source is added as its own csns query parameter, for example
    /// sid=X&amp;csns=1&amp;csns=2.
    /// </summary>
    void SendChargeEnergy()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("guilddefenseorbcharge?sid=").Append(FriendManager.instance.myData.sid);
        for (int i = 0; i < m_sourceList.Count; i++)
        {
            sb.Append("&csns=").Append(m_sourceList[i].csn);
        }

        WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessChargeEnergy", "OnFailedChargeEnergy", false, false, true);
    }

    /// <summary>
    /// Parses the charge result, clears the source picker, reports the used and remaining
    /// characters with the new and previous levels, then starts the fill animation.
    /// </summary>
    void OnSuccessChargeEnergy(string text)
    {
        int orbLevel = GuildBattleFieldDataManager.instance.OrbLevel;
        m_resultData.Reset();

        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "now"))
                    FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
                else if (JsonUtil.IsPropertyName(reader, "detail"))
                    m_resultData.Parse(m_resultData, reader);
            }
        }

        reader.Close();

        m_sourcePopup.Clear();
        // The total is capped at the full orb. Because prevPoint is derived from it, the start
        // point moves down as well: with a cap of 600, a server total of 650 and 100 added, the
        // animation runs from 500 to 600.
        m_resultData.guild_defende_orb_point = Mathf.Min(m_resultData.guild_defende_orb_point, m_orbData.GetTotalNeedPoint());
        int chargeLevel = m_orbData.GetLevel(m_resultData.guild_defende_orb_point);
        int prevChargeLevel = m_orbData.GetLevel(m_resultData.prevPoint);
        
        CyraVan.OccuptionDefenseOrb(m_resultData.source_csns, m_resultData.remain_csns, chargeLevel, prevChargeLevel);
        
        StartCoroutine(ChargeRoutine(m_resultData.prevPoint, m_resultData.guild_defende_orb_point));
    }

    /// <summary>
    /// The first three errors are matched by substring and the rest by exact text. Anything not
    /// listed falls back to the generic error and LoadTitle.
    /// </summary>
    void OnFailedChargeEnergy(string error)
    {
        if (error.Contains("charge-not-time"))
        {
            // 충전 시간이 지남
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR4"), gameObject, "SendGetDefOrbData");
        }
        else if (error.Contains("guild-not-exists"))
        {//길드 없음
            UserDataUpdateUtil.Instance.ResetGuildData(0);
            PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobby");
        }
        else if (error.Contains("already-max-charge-point"))
        {
            //초과해서 충전
            m_sourceList.Clear();
            // The selection is dropped and the orb is marked full locally before the refetch that
            // follows OK.
            m_orbData.SetLevel(m_orbData.GetTotalNeedPoint());
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR5"), gameObject, "SendGetDefOrbData");
        }
        else if(error.Equals("locked-character"))
        {
            // Character Locked
            PopupUI.instance.ShowOk(Localization.Localize("ERROR196"), null, string.Empty);
        }
        else if (error.Equals("locked-soulstone"))
        {
            // Soul Stone Locked
            PopupUI.instance.ShowOk(Localization.Localize("ERROR197"), null, string.Empty);
        }
        else if (error.Equals("locked-item"))
        {
            // Item Locked
            PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, string.Empty);
        }
        else if (error.Equals("character-in-capture-deck"))
        {
            // Character in Capture Deck
            PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR17"), null, string.Empty);
        }
        else if (error.Equals("character-in-raid-deck"))
        {
            // Character in Raid Deck
            PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"), null, string.Empty);
        }
        else if (error.Equals("oriental-character-not-charge"))
        {
            // Oriental Character cannot 'RECHARGE'
            PopupUI.instance.ShowOk(Localization.Localize("ERROR222"), null, string.Empty);
        }
        else if (error.Equals("character-in-gb-deck"))
        {
            // Character in Gvg Deck
            PopupUI.instance.ShowOk(Localization.Localize("ERROR232"), null, string.Empty);
        }
        else if (error.Equals("deleted-or-locked-or-stored-character"))
        {
            // 삭제 됐거나 잠금 처리 됐거나 보관함으로 이동 됐거나 한 캐릭터
            PopupUI.instance.ShowOk(Localization.Localize("ERROR273"), null, string.Empty);
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }

    /// <summary>
    /// Closing is ignored during the charge animation, so the result popup cannot be cut off.
    /// </summary>
    protected override void OnClose()
    {
        if (m_isPlayCharge)
            return;

        base.OnClose();
    }

    /// <summary>
    /// Replaces the whole selection with the list from the source popup and redraws.
    /// </summary>
    void OnSelectSource(List<CharacterData> list)
    {
        if (m_isPlayCharge)
            return;

        m_sourceList.Clear();
        m_sourceList.AddRange(list);

        UpdateUI();
    }

    void OnClickRewardIcon(Hashtable option)
    {
        if (m_isPlayCharge)
            return;

        // The option table must carry the index, sender and icon size under these keys. A null
        // sender shows no tooltip.
        int index = (int)option[ClickShowTooltip.OPTION_INDEX];
        GameObject sender = (GameObject)option[ClickShowTooltip.OPTION_GAMEOBJECT];
        float iconSize = (float)option[ClickShowTooltip.OPTION_ICON_SIZE];

        if (null != sender)
            ShowRewardTooltip(sender.transform, index, iconSize);
    }

    ///------------------------------------------------------------------------------------------------
    /// NGUI Event Hander

    [NGUIEventHandler]
    void OnClickAddSource()
    {
        if (m_isPlayCharge)
            return;

        // Opening the child popup is enough; it loads its own data when enabled.
        m_sourcePopup.gameObject.SetActive(true);
    }

    [NGUIEventHandler]
    void OnClickChargeEnergy()
    {
        if (m_isPlayCharge)
            return;

        // Charging asks for confirmation first; only OK calls SendChargeEnergy.
        if (m_sourceList.Count > 0)
            PopupUI.instance.ShowOkCancel(Localization.Localize("LOBBYGUILDBATTLE_248"), gameObject, "SendChargeEnergy", string.Empty);
    }

    [NGUIEventHandler]
    void OnClickChargeRank()
    {
        if (m_isPlayCharge)
            return;

        m_rankPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Orb data from the server: the charge deadline, a level table keyed by lv and a charge table
    /// keyed by grade. Level and exp are not stored here but written straight into
    /// GuildBattleFieldDataManager.
    /// </summary>
    public class DefOrbData : JsonParser<DefOrbData>
    {
        public long charge_end_dt;

        public class DefenceOrbLevel : JsonParser<DefenceOrbLevel>
        {
            public int lv;
            public int total_point;
            public int need_point;
        }

        public class DefenceOrbCharge : JsonParser<DefenceOrbCharge>
        {
            public int grade;
            public int charge_point;
        }

        Dictionary<int, DefenceOrbLevel> m_levelTable = new Dictionary<int, DefenceOrbLevel>();
        Dictionary<int, DefenceOrbCharge> m_chargeTable = new Dictionary<int, DefenceOrbCharge>();

        public void Init()
        {
            charge_end_dt = 0;
        }

        public int GetLevelTableCount()
        {
            return m_levelTable.Count;
        }

        /// <summary>
        /// Gives 0 for a level missing from the table.
        /// </summary>
        public int GetNeedPoint(int level)
        {
            if (m_levelTable.ContainsKey(level))
            {
                return m_levelTable[level].need_point;
            }
            return 0;
        }

        /// <summary>
        /// Sum of every level's need_point, used as the cap for a full orb.
        /// </summary>
        public int GetTotalNeedPoint()
        {
            int totalPoint = 0;
            Dictionary<int, DefenceOrbLevel>.Enumerator etor = m_levelTable.GetEnumerator();
            while (etor.MoveNext())
            {
                totalPoint += etor.Current.Value.need_point;
            }

            return totalPoint;
        }

        /// <summary>
        /// Checks levels 1 up to the table count and keeps the highest whose total_point is at most
        /// exp. With total_point 100, 300 and 600, an exp of 350 gives 2, and an exp below 100
        /// gives 0.
        /// </summary>
        public int GetLevel(int exp)
        {
            int level = 0;
            for (int i = 1; i <= m_levelTable.Count; ++i)
            {
                if (m_levelTable.ContainsKey(i))
                {
                    if (m_levelTable[i].total_point <= exp)
                    {
                        level = i;
                    }
                }
            }

            return level;
        }

        /// <summary>
        /// Writes both the exp and the matching level into the shared manager, which is what the UI
        /// reads on its next redraw.
        /// </summary>
        public void SetLevel(int exp)
        {
            int level = GetLevel(exp);
            GuildBattleFieldDataManager.instance.OrbChargeExp = exp;
            GuildBattleFieldDataManager.instance.OrbLevel = level;
        }

        public int GetChargePoint(int grade)
        {
            if (m_chargeTable.ContainsKey(grade))
            {
                return m_chargeTable[grade].charge_point;
            }
            return 0;
        }

        /// <summary>
        /// Reads the detail object's properties until its end token. Each table is cleared before
        /// it is refilled, and unknown properties fall back to the base parser.
        /// </summary>
        public override void Parse(DefOrbData obj, JsonReader reader)
        {
            while (reader.Read())
            {
                if (JsonUtil.IsObjectEndToken(reader)) break;

                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "defense_orb_level"))
                    {
                        m_levelTable.Clear();
                        ParseLevelTable(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "defense_orb_charge"))
                    {
                        m_chargeTable.Clear();
                        ParseChargeTable(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "marble_exp"))
                        GuildBattleFieldDataManager.instance.OrbChargeExp = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "marble_level"))
                        GuildBattleFieldDataManager.instance.OrbLevel = JsonUtil.GetValueInt(reader);
                    else
                        base.Parse(obj, reader);
                }
            }
        }

        /// <summary>
        /// Builds one entry per array object. Properties are parsed into the entry opened by the
        /// last object start, and the entry is stored when its object closes.
        /// </summary>
        void ParseLevelTable(JsonReader reader)
        {
            DefenceOrbLevel data = null;

            while (reader.Read())
            {
                if (JsonUtil.IsArrayEndToken(reader)) break;

                if (JsonUtil.IsObjectStartToken(reader))
                    data = new DefenceOrbLevel();
                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    // Dictionary.Add throws if two entries share the same lv.
                    m_levelTable.Add(data.lv, data);
                    data = null;
                }
                else if (JsonUtil.IsPropertyToken(reader))
                    data.Parse(data, reader);
            }
        }

        /// <summary>
        /// Same pattern as the level table, keyed by grade, so a repeated grade also throws.
        /// </summary>
        void ParseChargeTable(JsonReader reader)
        {
            DefenceOrbCharge data = null;

            while (reader.Read())
            {
                if (JsonUtil.IsArrayEndToken(reader)) break;

                if (JsonUtil.IsObjectStartToken(reader))
                    data = new DefenceOrbCharge();
                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    m_chargeTable.Add(data.grade, data);
                    data = null;
                }
                else if (JsonUtil.IsPropertyToken(reader))
                    data.Parse(data, reader);
            }
        }
    }

    /// <summary>
    /// Result of one charge: the new orb total, the points added, and the id lists of used and
    /// remaining characters.
    /// </summary>
    public class ChargeResultData : JsonParser<ChargeResultData>
    {
        public List<long> source_csns = new List<long>();
        public List<long> remain_csns = new List<long>();
        public int guild_defende_orb_point = 0;
        public int add_charge_point = 0;

        /// <summary>
        /// Point total before this charge; for a total of 600 with 250 added it gives 350.
        /// </summary>
        public int prevPoint { get { return guild_defende_orb_point - add_charge_point; } }

        public void Reset()
        {
            source_csns.Clear();
            remain_csns.Clear();

            guild_defende_orb_point = 0;
            add_charge_point = 0;
        }

        public override void Parse(ChargeResultData obj, JsonReader reader)
        {
            while (reader.Read())
            {
                if (JsonUtil.IsObjectEndToken(reader)) break;

                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "remain_csns"))
                        ParseCsns(reader, ref remain_csns);
                    else if (JsonUtil.IsPropertyName(reader, "source_csns"))
                        ParseCsns(reader, ref source_csns);
                    else
                        base.Parse(obj, reader);
                }
            }
        }

        /// <summary>
        /// Empties the list, then collects every csn property until the array closes; other
        /// properties are ignored.
        /// </summary>
        void ParseCsns(JsonReader reader, ref List<long> list)
        {
            list.Clear();
            while (reader.Read())
            {
                if (JsonUtil.IsArrayEndToken(reader))
                    break;

                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "csn"))
                    {
                        long csn = JsonUtil.GetValueLong(reader);
                        list.Add(csn);
                    }
                }
            }
        }
    }
}
