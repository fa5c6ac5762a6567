/*
 * Shows a character's stats in a history screen, where the user steps level and enchant level up
 * and down within limits that depend on the character's class, grade and current values.
 * Hold-checker buttons call OnInputEvent, which routes to ChangeLevel or ChangeEnchantLevel; these
 * clamp the cached HistoryStatData, refresh button states and call UpdateUI to redraw labels. The
 * 3D model is loaded later in Update, only when m_needUpdateUI is set. A negative m_characterID
 * means the transformed form of the positive ID; the class-check properties, the stage popup and
 * the training lookups use the absolute value. Show must run before the stat-change paths, because
 * it fills m_nowStatData.
 */
using System;
using System.Collections.Generic;

using Monster;

using UnityEngine;


[AddComponentMenu("Script/UI/newLobby/history/HistoryCharacterInfoUI")]
public class HistoryCharacterInfoUI : MonoBehaviour, IStatHoldCheckerListener
{
    /// <summary>
    /// Chooses the entry point. NONE hides the skill-preview button and makes MoveToSkillPreview do
    /// nothing; HISTORY and MANAGE pick a different lobby enter behavior.
    /// </summary>
    public enum OPEN_TYPE
    {
        NONE = -1,
        HISTORY,
        MANAGE,
    }


    /// <summary>
    /// Singleton reference, set in Awake. If several components wake, the last one to do so wins.
    /// </summary>
    private static HistoryCharacterInfoUI m_instance = null;

    public GameObject m_objectRoot = null;

    public QuickStageUI m_gotoStagePopup = null;

    public UITexture m_textureBG = null;

    public UILabel m_labelEnchantStatic = null;
    public UILabel m_labelLevel = null;
    public UILabel m_labelName = null;

    public UIImageGauge m_imgGuageGrade = null;

    public UILabel m_labelAttackType = null;
    public UIAtkTypeIcons m_attackType = null;

    public UILabel m_labelHP = null;
    public UILabel m_labelATK = null;
    public UILabel m_labelDEF = null;
    public UILabel m_labelEnchant = null;

    public MyCharacterSkillIcons m_skillIcons = null;
    public UISprite m_spriteMaxLevel = null;
    public LobbyCharacterView m_characterView = null;
    public HistoryCharacterGrowUp m_growUpCharacterSlot = null;
    public GameObject m_objectPreviewSkill = null;

    /// <summary>
    /// Buttons wired in Awake to call back OnInputEvent. SetEnableStatCtrlButton matches them by
    /// their direction and stat type.
    /// </summary>
    public List<StatCtrlHoldChecker> m_holdCheckerList = null;

    /// <summary>
    /// Name of the method that Close sends to m_objectRoot through SendMessage. An empty value
    /// means Close only hides the popup.
    /// </summary>
    public string m_stringRootCloseFunc = "OnClickClose";

    //For Transform
    public GameObject m_ObjTranformSlot = null;
    public UISprite m_iconSprite = null;
    public UILabel m_labelTranform = null;

    /// <summary>
    /// A negative value selects the transformed form of the character with the matching positive
    /// ID.
    /// </summary>
    private int m_characterID = 0;

    private OPEN_TYPE m_historyOpenType = OPEN_TYPE.NONE;

    /// <summary>
    /// Per-ID cache of level and enchant choices, so returning to a character restores them. A
    /// negative ID and its positive ID are separate entries. The cache is never cleared in the code
    /// shown.
    /// </summary>
    private Dictionary<int, HistoryStatData> m_statDictionary = new Dictionary<int, HistoryStatData>();
    private HistoryStatData m_nowStatData = null;

    /// <summary>
    /// Stage that is waiting for dungeon info to arrive before navigation; onSuccess reads it.
    /// </summary>
    private int m_gotoStageId = 0;
    /// <summary>
    /// Set whenever the model must be reloaded. Update clears it and loads the model.
    /// </summary>
    private bool m_needUpdateUI = false;

    /// <summary>
    /// Starting values for new cache entries, and the values UpdateUI shows when there is no stat
    /// data.
    /// </summary>
    private readonly int DefaultLevel = 30;
    private readonly int DefaultEnchantLevel = 5;

    private GameObject characerObj = null;

    private bool m_IsTranform = false;
    /// <summary>
    /// Makes Show set up the transform slot only once per enable. SetTranformSlot sets it and
    /// OnDisable resets it.
    /// </summary>
    private bool IsFistTranformSetting = false;

    public static HistoryCharacterInfoUI instance
    {
        get
        {
            return m_instance;
        }
    }

    public bool IsTranform
    {
        get
        {
            return m_IsTranform;
        }
    }

    private bool isImmortal
    {
        get
        {
            // Uses the absolute ID, so the transformed form is classed like its base character.
            return (CHARACTER_CLASS.CHARACTER_CLASS_IMMORTAL == CharacterDataManager.GetCharacterClass(m_characterID < 0 ? m_characterID * -1 : m_characterID));
        }
    }

    private bool IsBeyondImmortalGrade
    {
        get
        {
            return (this.IsImmortalMaxGrade && CharacterDataManager.CheckBeyondCharacter(m_characterID < 0 ? m_characterID * -1 : m_characterID));
        }
    }

    private bool IsImmortalMaxGrade
    {
        get
        {
            return (this.isImmortal && 6 < CharacterDataManager.GetCharacterGrade(m_characterID < 0 ? m_characterID * -1 : m_characterID));
        }
    }

    /// <summary>
    /// Lowest selectable level. A character that passes CheckBeyondCharacter cannot go below
    /// DefaultMaxCharacterLevel; every other character starts at 1.
    /// </summary>
    private int MinLevel
    {
        get
        {
            int result = 0;

            if (CharacterDataManager.CheckBeyondCharacter(m_characterID))
            {
                result = CommonConst.DefaultMaxCharacterLevel;
            }
            else
            {
                result = 1;
            }

            return result;
        }
    }

    /// <summary>
    /// Highest selectable level, chosen in order of precedence: beyond characters first, then
    /// immortals at max grade, then training characters, then grade, then the default. For beyond
    /// and max-grade immortal characters the cap rises with the current enchant level, so raising
    /// the enchant unlocks higher levels.
    /// </summary>
    private int MaxLevel
    {
        get
        {
            int result = 0;

            if (CharacterDataManager.CheckBeyondCharacter(m_characterID))
            {
                // Beyond characters get the arousal cap only when the enchant level has reached
                // MaxBeyondEnchantLevel and the class allows arousal. If the enchant level has
                // only reached the break-limit enchant, they get BeyondCharacterMaxLevel instead.
                if (null != m_nowStatData && m_nowStatData.EnchantLevel >= CommonConst.MaxBeyondEnchantLevel
                    && true == CommonUtil.IsAvailableArousal(CharacterDataManager.GetCharacterClass(m_characterID < 0 ? m_characterID * -1 : m_characterID)))
                {
                    result = CommonConst.ArousalCharacterMaxLevel;
                }
                else if (null != m_nowStatData && m_nowStatData.EnchantLevel >= CommonConst.BreakLimitBeyondEnchantLevel)
                {
                    result = CommonConst.BeyondCharacterMaxLevel;
                }
                else
                {
                    result = CommonConst.BreakLimitBeyondCharacterLevel;
                }
            }
            else if (this.IsImmortalMaxGrade)
            {
                if (null != m_nowStatData && m_nowStatData.EnchantLevel >= CommonConst.BreakLimitImmortalEnchantLevel)
                {
                    if (this.IsBeyondImmortalGrade)
                    {
                        result = SharedData.immortal_limit_break_max_level;
                    }
                    else
                    {
                        result = CommonConst.BreakLimitImmortalCharacterMaxLevel;
                    }
                }
                else
                {
                    result = CommonConst.BreakLimitImmortalCharacterLevel;
                }
            }
            else if (CharacterDataManager.IsTrainingCharacter(m_characterID))
            {
                result = CommonConst.DefaultMaxCharacterLevel;
            }
            else if (6 < CharacterDataManager.GetCharacterGrade(m_characterID))
            {
                result = CommonConst.BreakLimitMaxLevel;
            }
            else
            {
                result = CommonConst.DefaultMaxCharacterLevel;
            }

            return result;
        }
    }

    /// <summary>
    /// Lowest selectable enchant level. It rises with the current level, so a high level cannot sit
    /// beside a low enchant. Example for an immortal at max grade: a level above
    /// BreakLimitImmortalCharacterLevel gives a floor of BreakLimitImmortalEnchantLevel, a level
    /// exactly at it gives MaxEnchantLevel, and a lower level gives 0.
    /// </summary>
    private int MinEnchantLevel
    {
        get
        {
            int result = 0;

            if (CharacterDataManager.CheckBeyondCharacter(m_characterID))
            {
                if (null != m_nowStatData && m_nowStatData.Level > CommonConst.BreakLimitBeyondCharacterMaxLevel && CommonUtil.IsAvailableArousal(CharacterDataManager.GetCharacterClass(m_characterID)))
                {
                    result = CommonConst.MaxBeyondEnchantLevel;
                }
                else if (null != m_nowStatData && m_nowStatData.Level > CommonConst.BreakLimitBeyondCharacterLevel)
                {
                    result = CommonConst.BreakLimitBeyondEnchantLevel;
                }
                else
                {
                    result = CommonConst.MaxEnchantLevel;
                }
            }
            else if (this.IsImmortalMaxGrade)
            {
                if (null != m_nowStatData)
                {
                    if (m_nowStatData.Level > CommonConst.BreakLimitImmortalCharacterLevel)
                    {
                        result = CommonConst.BreakLimitImmortalEnchantLevel;
                    }
                    else if (m_nowStatData.Level == CommonConst.BreakLimitImmortalCharacterLevel)
                    {
                        result = CommonConst.MaxEnchantLevel;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else
                {
                    Debug.LogError("m_nowStatData has null.");
                    result = 0;
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
    }

    /// <summary>
    /// Highest selectable enchant level. For an immortal at max grade, reaching
    /// BreakLimitImmortalCharacterLevel raises the cap from MaxEnchantLevel to
    /// BreakLimitImmortalEnchantLevel. Together with the floor, the enchant at exactly that level
    /// can range from MaxEnchantLevel to the break-limit enchant.
    /// </summary>
    private int MaxEnchantLevel
    {
        get
        {
            int result = 0;

            if (CharacterDataManager.CheckBeyondCharacter(m_characterID))
            {
                result = CommonConst.MaxBeyondEnchantLevel;
            }
            else if (this.IsImmortalMaxGrade)
            {
                if (null != m_nowStatData)
                {
                    if (m_nowStatData.Level >= CommonConst.BreakLimitImmortalCharacterLevel)
                    {
                        result = CommonConst.BreakLimitImmortalEnchantLevel;
                    }
                    else
                    {
                        result = CommonConst.MaxEnchantLevel;
                    }
                }
                else
                {
                    Debug.LogError("m_nowStatData has null.");
                    result = CommonConst.MaxEnchantLevel;
                }
            }
            else if (CharacterDataManager.IsTrainingCharacter(m_characterID))
            {
                // For training characters, the enchant range is as long as their training data
                // list. It falls back to MaxEnchantLevel when there is no list.
                List<CharTrainingData> charTrainingDataList = CharTrainingDataManager.Instance.GetDataList(m_characterID < 0 ? m_characterID * -1 : m_characterID);

                result = (null != charTrainingDataList) ? charTrainingDataList.Count : CommonConst.MaxEnchantLevel;
            }
            else
            {
                result = CommonConst.MaxEnchantLevel;
            }

            return result;
        }
    }

    /// <summary>
    /// The current enchant level, or 0 before any stat data exists. Update passes it to the model
    /// loader, and UpdateUI passes it to the grow-up slot.
    /// </summary>
    private int Enchant_Lv
    {
        get
        {
            if (m_nowStatData != null)
            {
                return m_nowStatData.EnchantLevel;
            }

            return 0;
        }
    }

    /// <summary>
    /// The link is always followed; the open instance, if there is one, is then closed through
    /// Close.
    /// </summary>
    public static void SendGotoQuickLink(QUICK_LINK_TYPE link, int option = 0)
    {
        CommonUtil.QuickLink(link, option);

        if (null != instance)
        {
            instance.Close();
        }
    }

    /// <summary>
    /// Navigation needs the player's dungeon info. If it is not loaded yet, the stage is stored and
    /// a request is sent, and the reply comes back to onSuccess on this object. Nothing happens
    /// when no instance exists.
    /// </summary>
    public static void SendGotoStage(int stage)
    {
        if (null != instance)
        {
            instance.m_gotoStageId = stage;

            if (false == FriendManager.instance.ExistMyDungeonInfo())
            {
                FriendManager.instance.SendMyDungeonInfo(instance.gameObject, "onSuccess", "LoadTitle");
            }
            else
            {
                instance.GotoStage(stage);
            }
        }
    }

    /// <summary>
    /// Tooltips and the stage popup are hidden only for a known ID, but the ID and open type are
    /// stored, and the UI rebuilt, in every case. _enchant_lv is used only for a training character
    /// that is already cached; -1 keeps the cached value.
    /// </summary>
    public void Show(int _characterID, OPEN_TYPE _openType = OPEN_TYPE.NONE, int _enchant_lv = -1)
    {
        if (CharacterDataManager.IsExistCharacterId(_characterID) == true)
        {
            if (TooltipUI.IsCreated() == true)
            {
                TooltipUI.Hide();
            }

            // 빠른이동 팝업 닫기
            if (null != m_gotoStagePopup)
            {
                m_gotoStagePopup.gameObject.SetActive(false);
            }
        }

        m_characterID = _characterID;
        m_historyOpenType = _openType;

        SetStatData(_enchant_lv);

        // Labels are redrawn now; the model reload is deferred to the next Update.
        m_needUpdateUI = true;
        this.UpdateUI();

        // The first Show after enabling decides the transform state. A negative shared direct-open
        // ID starts in transform mode, and the slot is then given the negated current ID.
        if (!IsFistTranformSetting)
        {
            if (SharedData.historyDirectOpenCharacterID < 0)
            {
                m_IsTranform = true;
                m_growUpCharacterSlot.SetSelectSprite(false);
            }
            SetTranformSlot((SharedData.historyDirectOpenCharacterID < 0) ? m_characterID * -1 : m_characterID);
        }
    }

    public void Close()
    {
        if (null != m_gotoStagePopup)
        {
            m_gotoStagePopup.gameObject.SetActive(false);
        }

        // SendMessage calls the named method on the root object. That method is expected to close
        // this view.
        if (null != m_objectRoot && false == string.IsNullOrEmpty(m_stringRootCloseFunc))
        {
            m_objectRoot.SendMessage(m_stringRootCloseFunc);
        }
    }

    public void OnInputEvent(eHoldCheckerDirect direct, eChangeStatType type)
    {
        if (type == eChangeStatType.LEVEL)
        {
            ChangeLevel(direct);
        }
        else if (type == eChangeStatType.ENCHANT)
        {
            ChangeEnchantLevel(direct);
        }
    }

    void Awake()
    {
        // Loads the stage drop table before the singleton is published, so calls that reach this
        // view through instance find it loaded.
        LoadTableStageDropInfo.instance.LoadStageDropInfo();

        m_instance = this;
        // Stat Ctrl Hold Checker Delegate Setting
        if (null != m_holdCheckerList)
        {
            for (int i = 0; i < m_holdCheckerList.Count; ++i)
            {
                m_holdCheckerList[i].SetDelegate(this);
            }
        }
    }

    /// <summary>
    /// Resets the open type and transform state, so the next Show sets up the transform slot again.
    /// The stat cache survives.
    /// </summary>
    void OnDisable()
    {
        if (null != m_gotoStagePopup)
        {
            m_gotoStagePopup.gameObject.SetActive(false);
        }

        m_historyOpenType = OPEN_TYPE.NONE;

        m_IsTranform = false;
        IsFistTranformSetting = false;
    }

    void Update()
    {
        if (m_needUpdateUI == true)
        {
            m_needUpdateUI = false;

            // The loaded model object is kept in characerObj. The flag is cleared first, so a
            // failed load is not retried every frame.
            characerObj = m_characterView.LoadCharacter(1, m_characterID, true, false, 0, false, this.Enchant_Lv);
        }
    }

    /// <summary>
    /// Rebuilds every label from m_nowStatData. Without stat data it falls back to DefaultLevel and
    /// DefaultEnchantLevel and leaves the name and button states untouched.
    /// </summary>
    private void UpdateUI()
    {
        int nLevel = DefaultLevel;
        int nEnchant_Lv = DefaultEnchantLevel;

        if (m_nowStatData != null)
        {
            nLevel = m_nowStatData.Level;
            nEnchant_Lv = m_nowStatData.EnchantLevel;

            this.UpdateStatCtrlButton();

            m_labelName.text = CharacterDataManager.GetCharacterName(m_characterID, 0);

            // The name gets the arousal gradient only above BeyondCharacterMaxLevel, so a level
            // exactly at that cap stays plain.
            if (nLevel > CommonConst.BeyondCharacterMaxLevel)
            {
                m_labelName.applyGradient = true;
                m_labelName.gradientBottom = CommonConst.ArousalNameColor;
            }
            else
            {
                m_labelName.applyGradient = false;
            }
        }

        m_labelLevel.text = string.Format("{0}", nLevel);

        m_imgGuageGrade.SetCountForCharacterGrade(m_characterID, 1);
        m_imgGuageGrade.ResetColor();

        CharacterAttackType characterAttackType = CharacterDataManager.GetCharacterAttackType(m_characterID);
        m_labelAttackType.text = Localization.Localize("ATKTYPE" + (int)characterAttackType);
        m_attackType.SetAttackTypeIcon(characterAttackType);

        float fHpBouns = 1f;
        float fAtkBouns = 1f;
        float fDefBouns = 1f;

        // index flips the sign of the ID for the lookups below. When the transform buff is found
        // it becomes -1, so m_characterID*index is the positive base ID. If no buff is found it
        // stays 1 and the negative ID is used as it is.
        int index = 1;
        if (m_characterID < 0)
        {
            GetTransformCharacterStatusData(ref fAtkBouns, ref fDefBouns, ref fHpBouns, ref index);
        }
        sStatusData statusData = CharacterDataManager.GetStatusData(-1, m_characterID*index, nLevel, CharacterType.Player);
        CharacterDataManager.ApplyEnchantStatus(m_characterID*index, nEnchant_Lv, ref statusData);

        int nAtk = Convert.ToInt32(statusData.atk * fAtkBouns);
        int nDef = Convert.ToInt32(statusData.def * fDefBouns);
        // The HP factor is added on top of base HP rather than multiplied. For example, with hp
        // 1000 and a factor of 0.2 the result is 1000 + 200 = 1200, while a factor of exactly 1
        // adds nothing. ATK and DEF are plain products; for example, 500 × 1.2 gives 600.
        // Convert.ToInt32 rounds halves to the nearest even number.
        int nHp = Convert.ToInt32(statusData.hp + ((fHpBouns == 1f) ? 0 : (statusData.hp * fHpBouns)));

        m_labelATK.text = nAtk.ToString();
        m_labelDEF.text = nDef.ToString();
        m_labelHP.text = nHp.ToString();

        CHARACTER_CLASS cCharacterClass = CharacterDataManager.GetCharacterClass(m_characterID);

        // Training characters show their enchant as a dan string and use a different caption. All
        // other characters show "+N".
        if (true == CharacterDataManager.IsTrainingCharacterWithClass(cCharacterClass))
        {
            m_labelEnchantStatic.text = Localization.Localize("COMMON159");
            m_labelEnchant.text = CharTrainingDataManager.GetDanString(m_characterID * index, nEnchant_Lv);
        }
        else
        {
            m_labelEnchantStatic.text = Localization.LocalizeStatic("COMMON15");
            m_labelEnchant.text = string.Format("+{0}", nEnchant_Lv);
        }

        if (null != m_nowStatData)
        {
            m_skillIcons.UpdateUI(null, m_characterID, m_nowStatData.EnchantLevel, m_nowStatData.Level, nLevel, -1, string.Empty, MyCharacterSkillIcons.eSKILL_VIEW_FLAG.ALL);
        }
        else
        {
            // Passes -1 as the level when there is no stat data.
            m_skillIcons.UpdateUI(null, m_characterID, 0, -1, nLevel, -1, string.Empty, MyCharacterSkillIcons.eSKILL_VIEW_FLAG.ALL);
        }


        if (null != m_objectPreviewSkill)
        {
            // The preview button appears only when there is at least one active skill and the view
            // was opened with an open type, which matches the guard in MoveToSkillPreview.
            m_objectPreviewSkill.SetActive(0 < m_skillIcons.activeSkillCount && OPEN_TYPE.NONE != m_historyOpenType);
        }

        m_spriteMaxLevel.gameObject.SetActive(CharacterDataManager.IsHistoryMaxLv(m_characterID*index));

        m_textureBG.mainTexture = CommonUtil.GetCharacterBackGroundTexture(m_characterID*index);
        if (null != m_growUpCharacterSlot)
        {
            m_growUpCharacterSlot.SetSelectCharacter(m_characterID*index, Enchant_Lv);
        }
    }

    /// <summary>
    /// Moves the level by one step within MinLevel..MaxLevel, for example 30 to 29 on DOWN when
    /// MinLevel is 1. Both bounds are read before the change. The labels are redrawn only when the
    /// level actually moved.
    /// </summary>
    private void ChangeLevel(eHoldCheckerDirect type)
    {
        int nMinLevel = MinLevel;
        int nMaxLevel = MaxLevel;

        int nNewLevel = 0;

        bool bIsNeedUpdateUI = false;

        if (null != m_nowStatData)
        {
            if (type == eHoldCheckerDirect.DOWN)
            {
                bIsNeedUpdateUI = nMinLevel < m_nowStatData.Level;

                if (true == bIsNeedUpdateUI)
                {
                    nNewLevel = m_nowStatData.Level - 1;

                    m_nowStatData.SetData(Mathf.Max(nMinLevel, nNewLevel), m_nowStatData.EnchantLevel);
                }
            }
            // Up Button Touch
            else if (type == eHoldCheckerDirect.UP)
            {
                bIsNeedUpdateUI = nMaxLevel > m_nowStatData.Level;

                if (true == bIsNeedUpdateUI)
                {
                    nNewLevel = m_nowStatData.Level + 1;

                    m_nowStatData.SetData(Mathf.Min(nMaxLevel, nNewLevel), m_nowStatData.EnchantLevel);
                }
            }

            // The button states are recomputed after the change, so a button greys out as soon as
            // its limit is reached.
            this.SetEnableStatCtrlButton(eHoldCheckerDirect.DOWN, eChangeStatType.LEVEL, (nMinLevel < m_nowStatData.Level));
            this.SetEnableStatCtrlButton(eHoldCheckerDirect.UP, eChangeStatType.LEVEL, (nMaxLevel > m_nowStatData.Level));

            // For an immortal at max grade, the enchant range depends on the level, so a change of
            // level can leave the enchant outside its new range. CheckImmortalEnchantLevel clamps
            // it back. Beyond characters get no such clamp here.
            if (IsImmortalMaxGrade)
            {
                this.CheckImmortalEnchantLevel();
            }
        }
        else
        {
            Debug.LogError("m_nowStatData has null.");
        }

        if (true == bIsNeedUpdateUI)
        {
            this.UpdateUI();
        }
    }

    /// <summary>
    /// Moves the enchant level one step within MinEnchantLevel..MaxEnchantLevel. Training
    /// characters step by whole dans instead of single enchant levels.
    /// </summary>
    private void ChangeEnchantLevel(eHoldCheckerDirect type)
    {
        int nMinEnchantLevel = MinEnchantLevel;
        int nMaxEnchantLevel = MaxEnchantLevel;

        int nNewEnchantLv = 0;

        bool bIsNeedUpdateUI = false;
        bool bIsNeedRecreateCharacterModel = false;

        if (null != m_nowStatData)
        {
            CHARACTER_CLASS cCharacterClass = CharacterDataManager.GetCharacterClass(m_characterID); 
            bool bIsTraining = CharacterDataManager.IsTrainingCharacterWithClass(cCharacterClass);

            if (type == eHoldCheckerDirect.DOWN)
            {
                bIsNeedUpdateUI = nMinEnchantLevel < m_nowStatData.EnchantLevel;

                if (true == bIsNeedUpdateUI)
                {
                    // 수련 캐릭터
                    if (true == bIsTraining)
                    {
                        int nDan = CharTrainingDataManager.GetDan(m_characterID < 0 ? m_characterID * -1 : m_characterID, m_nowStatData.EnchantLevel);

                        nNewEnchantLv = CharTrainingDataManager.GetEnchantLv(m_characterID < 0 ? m_characterID * -1 : m_characterID, nDan - 1);

                        // The model changes only when the dan crosses a multiple of
                        // OrientalChangeModelGap. For example, with a gap of 5, stepping from dan
                        // 5 down to 4 gives 1 versus 0 and reloads the model, while stepping from
                        // 4 down to 3 gives 0 versus 0 and does not.
                        bIsNeedRecreateCharacterModel = (nDan / CommonData.OrientalChangeModelGap != (nDan - 1) / CommonData.OrientalChangeModelGap);
                    }
                    else
                    {
                        nNewEnchantLv = (m_nowStatData.EnchantLevel - 1);
                    }

                    // The result of the dan lookup is still clamped to the enchant floor.
                    m_nowStatData.SetData(m_nowStatData.Level, Mathf.Max(nMinEnchantLevel, nNewEnchantLv));
                }
            }
            else if (type == eHoldCheckerDirect.UP)
            {
                bIsNeedUpdateUI = nMaxEnchantLevel > m_nowStatData.EnchantLevel;

                if (true == bIsNeedUpdateUI)
                {
                    // 수련 캐릭터
                    if (true == bIsTraining)
                    {
                        int nDan = CharTrainingDataManager.GetDan(m_characterID < 0 ? m_characterID * -1 : m_characterID, m_nowStatData.EnchantLevel);

                        nNewEnchantLv = CharTrainingDataManager.GetEnchantLv(m_characterID < 0 ? m_characterID * -1 : m_characterID, nDan + 1);

                        bIsNeedRecreateCharacterModel = (nDan / CommonData.OrientalChangeModelGap != (nDan + 1) / CommonData.OrientalChangeModelGap);
                    }
                    else
                    {
                        nNewEnchantLv = (m_nowStatData.EnchantLevel + 1);
                    }

                    m_nowStatData.SetData(m_nowStatData.Level, Mathf.Min(nMaxEnchantLevel, nNewEnchantLv));
                }
            }

            this.SetEnableStatCtrlButton(eHoldCheckerDirect.DOWN, eChangeStatType.ENCHANT, nMinEnchantLevel < m_nowStatData.EnchantLevel);
            this.SetEnableStatCtrlButton(eHoldCheckerDirect.UP, eChangeStatType.ENCHANT, nMaxEnchantLevel > m_nowStatData.EnchantLevel);
        }
        else
        {
            Debug.LogError("m_nowStatData has null.");
        }

        if (true == bIsNeedUpdateUI)
        {
            UpdateUI();
        }

        // The model is reloaded only on a training dan change that crosses a model boundary. Other
        // enchant changes keep the current model.
        if ((true == bIsNeedUpdateUI) && (true == bIsNeedRecreateCharacterModel))
        {
            m_needUpdateUI = true;
        }
    }

    /// <summary>
    /// Pulls the enchant level back into its range after a level change moved the bounds, then
    /// refreshes the enchant buttons. It does not redraw labels; the caller does that.
    /// </summary>
    private void CheckImmortalEnchantLevel()
    {
        int nMinEnchantLevel = MinEnchantLevel;
        int nMaxEnchantLevel = MaxEnchantLevel;

        if (null != m_nowStatData)
        {
            if (m_nowStatData.EnchantLevel > nMaxEnchantLevel)
            {
                m_nowStatData.SetData(m_nowStatData.Level, nMaxEnchantLevel);
            }
            else if (m_nowStatData.EnchantLevel < nMinEnchantLevel)
            {
                m_nowStatData.SetData(m_nowStatData.Level, nMinEnchantLevel);
            }

            this.SetEnableStatCtrlButton(eHoldCheckerDirect.DOWN, eChangeStatType.ENCHANT, nMinEnchantLevel < m_nowStatData.EnchantLevel);
            this.SetEnableStatCtrlButton(eHoldCheckerDirect.UP, eChangeStatType.ENCHANT, nMaxEnchantLevel > m_nowStatData.EnchantLevel);
        }
        else
        {
            Debug.LogError("m_nowStatData has null.");
        }
    }

    /// <summary>
    /// Enables or disables every hold checker that matches both the direction and the stat type.
    /// The list must be non-null here.
    /// </summary>
    private void SetEnableStatCtrlButton(eHoldCheckerDirect direct, eChangeStatType type, bool isEnable)
    {
        for (int i = 0; i < m_holdCheckerList.Count; ++i)
        {
            if (m_holdCheckerList[i].m_direct == direct && m_holdCheckerList[i].m_type == type)
            {
                m_holdCheckerList[i].SetEnable(isEnable);
            }
        }
    }

    /// <summary>
    /// Selects or creates the cached stat data for m_characterID. A new training entry starts at
    /// DefaultLevel with the full training enchant range, read through MaxEnchantLevel;
    /// m_nowStatData is already assigned at that point, so the non-null paths of that property are
    /// taken. Other new entries start at DefaultLevel and DefaultEnchantLevel, and for them
    /// _enchant_lv is ignored.
    /// </summary>
    void SetStatData(int _enchant_lv = -1)
    {
        if (CharacterDataManager.IsTrainingCharacter(m_characterID))
        {
            // 수련 캐릭인 경우 딕셔너리에 데이터가 있다면...
            if (m_statDictionary.ContainsKey(m_characterID))
            {
                // 넘어온 인챈 정보 또는 딕셔너리 정보로 처리한다.
                m_nowStatData = m_statDictionary[m_characterID];

                if (_enchant_lv > -1)
                {
                    m_nowStatData.SetData(m_nowStatData.Level, _enchant_lv);
                }
            }
            else
            {
                m_nowStatData = new HistoryStatData();
                m_nowStatData.SetData(DefaultLevel, this.MaxEnchantLevel);
                m_statDictionary.Add(m_characterID, m_nowStatData);
            }
        }
        else
        {
            if (m_statDictionary.ContainsKey(m_characterID))
            {
                m_nowStatData = m_statDictionary[m_characterID];
            }
            else
            {
                m_nowStatData = new HistoryStatData();
                m_nowStatData.SetData(DefaultLevel, DefaultEnchantLevel);
                m_statDictionary.Add(m_characterID, m_nowStatData);
            }
        }
    }
    /// <summary>
    /// Called from UpdateUI only when m_nowStatData exists. It syncs all four buttons with the
    /// current bounds, for example after switching characters.
    /// </summary>
    private void UpdateStatCtrlButton()
    {
        this.SetEnableStatCtrlButton(eHoldCheckerDirect.DOWN, eChangeStatType.LEVEL, m_nowStatData.Level > this.MinLevel);
        this.SetEnableStatCtrlButton(eHoldCheckerDirect.UP, eChangeStatType.LEVEL, m_nowStatData.Level < this.MaxLevel);
        this.SetEnableStatCtrlButton(eHoldCheckerDirect.DOWN, eChangeStatType.ENCHANT, m_nowStatData.EnchantLevel > this.MinEnchantLevel);
        this.SetEnableStatCtrlButton(eHoldCheckerDirect.UP, eChangeStatType.ENCHANT, m_nowStatData.EnchantLevel < this.MaxEnchantLevel);

    }

    void OnClickOpenGotoStagePopup()
    {
        if (ChatUI.instance)
        {
            ChatUI.instance.ShowUI(false);
        }
        // The popup receives the absolute ID, so the transformed form shows its base character's
        // stages.
        m_gotoStagePopup.Show(m_characterID < 0 ? m_characterID * -1 : m_characterID);
    }

    void OnClickCloseGotoStagePopup()
    {
        m_gotoStagePopup.Close();
    }

    /// <summary>
    /// Callback named in SendGotoStage. It stores the received dungeon info, then goes to the stage
    /// saved in m_gotoStageId.
    /// </summary>
    void onSuccess(string text)
    {
        FriendManager.instance.ParseMyDungeonInfo(text);

        GotoStage(m_gotoStageId);
    }

    void GotoStage(int stage)
    {
        CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL, stage);
        Close();
    }

    /// <summary>
    /// index arrives 1-based and is made 0-based for the slot lookups. A positive slot ID leaves
    /// transform mode and shows that character with the slot's enchant value. Otherwise a tooltip
    /// appears at the slot, with immortal wording substituted for immortal characters.
    /// </summary>
    void OnClickGrowUpCharacterSlot(int index)
    {
        if (null != m_growUpCharacterSlot)
        {
            int nSlotIndex = index - 1;

            int nCharacterID = -1;
            int i = -1;

            // The return value overwrites the out ID, so nCharacterID holds whatever the method
            // returns.
            nCharacterID = m_growUpCharacterSlot.GetSlotCharacterID(nSlotIndex, out nCharacterID, out i);

            if (0 < nCharacterID)
            {
                m_IsTranform = false;
                SetTranformSlot(nCharacterID);
                Show(nCharacterID, m_historyOpenType, i);
            }
            else
            {
                string toolTip = Localization.Localize("HISTORY_GROWUP_BEYOND_TOOLTIP");

                if (this.isImmortal)
                {
                    toolTip = CommonUtil.ReplaceImmortalBeyondText(toolTip);
                }

                Vector3 pos = m_growUpCharacterSlot.GetSlotPosition(nSlotIndex);
                TooltipUI.Show(toolTip, string.Empty, pos.x, pos.y, 85f, TextAnchor.LowerRight, 0f, true, true, null);
            }
        }
    }

    [NGUIEventHandler]
    void OnClickTranformSlot()
    {
        // Uses the selected slot, or slot 2 when the selected slot gives no positive ID. The out
        // values come from the last GetSlotCharacterID call made.
        int index = m_growUpCharacterSlot.selectedSlotIndex;

        int nCharacterID = -1;
        int i = -1;

        nCharacterID = m_growUpCharacterSlot.GetSlotCharacterID(index, out nCharacterID, out i) > 0 ? m_growUpCharacterSlot.GetSlotCharacterID(index, out nCharacterID, out i) 
                       : m_growUpCharacterSlot.GetSlotCharacterID(2, out nCharacterID, out i);

        if (nCharacterID > 0)
        {
            // Switches between the base and transformed forms. Show runs first with the signed ID,
            // then the slot icon and label are updated for the new state. The selection sprite is
            // shown only in base form.
            m_IsTranform = !m_IsTranform;

            Show((m_IsTranform) ? nCharacterID * -1 : nCharacterID * 1, m_historyOpenType, i);
            SetTranformSlot(nCharacterID);
            m_growUpCharacterSlot.SetSelectSprite(!m_IsTranform);
        }
    }

    void OnClickPreview()
    {
        // On confirmation, the popup calls MoveToSkillPreview on this object by name.
        PopupUI.instance.ShowOkCancel(Localization.Localize("COSTUME06"), this.gameObject, "MoveToSkillPreview");
    }

    /// <summary>
    /// Fills the shared state and the costume character data for the skill preview, then loads the
    /// base scene. Only HISTORY also dispatches the skill-preview event, and NONE does nothing at
    /// all.
    /// </summary>
    void MoveToSkillPreview()
    {
        if (this.m_historyOpenType != OPEN_TYPE.NONE)
        {
            sCharacterData characterData = CharacterDataManager.GetCharacterData(m_characterID);

            if (null != characterData)
            {
                SharedData.historyDirectOpenCharacterID = characterData.id;
                SharedData.stageIndex = 1000;

                int enchant_lv = m_growUpCharacterSlot.SelectedCharacterEnchantLv;

                CharacterData data = FriendManager.instance.CostumeCharacterData;
                data.csn = 0;
                data.character = characterData.id;
                data.skinIdx = 0;
                data.enchant_lv = enchant_lv;

                if (OPEN_TYPE.HISTORY == this.m_historyOpenType)
                {
                    SharedData.lobbyEnterBehavior = LobbyEnterBehavior.SkillPreviewByHistory;

                    GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_ENTER_SKILL_PREVIEW));
                }
                else if (OPEN_TYPE.MANAGE == this.m_historyOpenType)
                {
                    SharedData.lobbyEnterBehavior = LobbyEnterBehavior.SkillPreviewByManage;
                }

                SceneManager.ChangeScene("sceneBase");
            }
        }
    }

    /// <summary>
    /// Shows the slot only when the opposite-signed ID exists. The icon shows the form the user
    /// would switch to: the passed ID in transform mode, its negation otherwise. The first-setup
    /// flag is set even when there is no slot object.
    /// </summary>
    private void SetTranformSlot(int characterID)
    {
        if (null != m_ObjTranformSlot)
        {
            //변신 캐릭터가 있는지 없는지 확인후... 아이콘 세팅
            bool IsExistNextOrOppoCharacter = CharacterDataManager.IsExistCharacterId(characterID * -1);

            m_ObjTranformSlot.gameObject.SetActive(IsExistNextOrOppoCharacter);

            if (IsExistNextOrOppoCharacter)
            {
                CommonUtil.SetCharacterIcon(m_iconSprite, (m_IsTranform) ? characterID * 1 : characterID * -1,
                    m_growUpCharacterSlot.SelectedCharacterEnchantLv);
                if (null != m_labelTranform)
                {
                    m_labelTranform.text = (m_IsTranform) ? Localization.Localize("HISTORY_TRANFORM_1") : Localization.Localize("HISTORY_TRANFORM_2");
                }
            }
        }

        IsFistTranformSetting = true;
    }

    /// <summary>
    /// Reads the transform buff from the base character's prefab. param1, param2 and param3 receive
    /// the ATK, DEF and HP factors, in the order UpdateUI passes them, and index becomes -1. If
    /// several buffs are present, the last non-null one wins. If none is found, every value stays
    /// unchanged.
    /// </summary>
    private void GetTransformCharacterStatusData(ref float param1, ref float param2, ref float param3, ref int index)
    {
        GameObject refGO = CharacterDataManager.GetCharacterPrefab(m_characterID * -1);
        if (null != refGO)
        {
            var skillManager = refGO.GetComponentsInChildren<SkillManager>(true);

            if (null != skillManager[0])
            {
                List<BuffData2> data = skillManager[0].GetBuffDataList(BuffType.Transform_State);
                if (data != null)
                {
                    for (int i = 0; i < data.Count; ++i)
                    {
                        BuffData2 temS = data[i];
                        if (temS != null)
                        {
                            param1 = temS.param1;
                            param2 = temS.param2;
                            param3 = temS.param3;
                            index = -1;
                        }
                    }
                }
            }

        }
    }
}
