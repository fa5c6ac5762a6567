/*
 * Fills a stage-info panel from the current game mode in SharedData: stage name, mode icon and
 * text, background, hint, equipment-condition icon, ban-type icons, a rolling banner of monsters
 * with prev/next buttons and a count, and the auto-replay toggle. UpdateUI runs from Start and
 * then on every later OnEnable, and it ends by calling UpdateMobUI, UpdateBantypeUI and
 * UpdateAutoReplay in that order. UnderTemple stage data comes from UndertempleDataManager, keyed
 * by SharedData.stageBaseIndex, and CHANCELAND data comes from ChanceLandDataManager. While the
 * panel is enabled, UI_UPDATE events re-run only UpdateAutoReplay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Monster;

[AddComponentMenu("Script/UI/newLobby/ready/MyUndertempleInfoPanel")]
public class MyUndertempleInfoPanel : MonoBehaviour
{
    public BundleTexture m_textureBG;
    public UILabel m_nameLabel;
    public UILabel m_hintLabel;
    public UISprite m_modeSprite;
    public UILabel m_modeLabel;
    public UILabel m_mobCountLabel;
    public UIButton m_preMobButton;
    public UIButton m_nextMobButton;
    public RollingBanner.UIRollingBannerController m_rollingBannerCtrl;

    public UndertempleCondIcon m_equipCond;
    public List<UndertempleCondIcon> m_banTypes;

    public UnityEngine.GameObject[] objActive;

    public AutoReplayButton m_autoReplay;

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so this flag stops OnEnable from
    /// running UpdateUI before Start has done so.
    /// </summary>
    private bool mStarted = false;
    /// <summary>
    /// Stays -1 until a monster list has been loaded into the banner; it feeds the count label and
    /// the next-button bound.
    /// </summary>
    private int mMaxMonsterCount = -1;

    /// <summary>
    /// Queries the manager again on every access, so each null check below is a fresh lookup.
    /// </summary>
    private UndertempleData mNowStageData
    {
        get
        {
            return UndertempleDataManager.Instance.GetData(SharedData.stageBaseIndex);
        }
    }

    void Start()
    {
        mStarted = true;
        UpdateUI();
    }

    void OnEnable()
    {
        // The listener is bound by method name, so renaming UpdateAutoReplay silently breaks it;
        // it is removed again in OnDisable.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateAutoReplay");

        if (mStarted)
        {
            UpdateUI();
        }
    }

    void OnDisable()
    {
        // Removal is skipped when the EventManager instance has not been created.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, gameObject);
        }
    }

    void UpdateUI()
    {
        // The hint is cleared first, so any mode branch that does not set it (EventDescent) shows
        // an empty hint.
        if (null != m_hintLabel)
        {
            m_hintLabel.text = string.Empty;
        }

        // The default state shows the text label and hides the icon; only the UnderTemple branch
        // changes this.
        if(m_equipCond != null)
        {
            m_equipCond.icon.gameObject.SetActive(false);
            m_equipCond.textLabel.cachedGameObject.SetActive(true);
        }

        GameMode mode = SharedData.GetGameMode(-1);
        if (GameMode.UnderTemple == mode)            // 시공의 유적
        {
            if (null != m_nameLabel && mNowStageData != null)
            {
                // Hard stages use a different format string; in both cases NowFloor fills {0}.
                if (CommonUtil.IsUndertempleHardStage(SharedData.stageIndex))
                    m_nameLabel.text = string.Format(Localization.Localize("UNDERTEMPLE_UI28"), mNowStageData.NowFloor);
                else
                    m_nameLabel.text = string.Format(Localization.Localize("UNDERTEMPLE_UI5"), mNowStageData.NowFloor);
            }
            if (null != m_modeSprite && mNowStageData != null)
            {
                m_modeSprite.spriteName = mNowStageData.ModeIconName;
            }
            if (null != m_modeLabel && mNowStageData != null)
            {
                m_modeLabel.text = mNowStageData.ModeText;
            }
            if(m_textureBG != null)
            {
                // The background is chosen by comparing stageIndex with UndertempleHardStageIndex,
                // not by the IsUndertempleHardStage check used for the name.
                if(SharedData.stageIndex < CommonData.UndertempleHardStageIndex)
                    m_textureBG.LoadTexture("ui/bg/Remains_1.png", string.Empty);
                else
                    m_textureBG.LoadTexture("ui/bg/Hard_Remains_1.png", string.Empty);
            }

            if (null != m_hintLabel)
            {
                m_hintLabel.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.UNDERTEMPLE_HINT, SharedData.stageIndex);
            }


            if(m_equipCond != null)
            {
                // The icon shows when the stage deletes equipment and the text shows otherwise;
                // with no stage data, both stay hidden.
                m_equipCond.icon.gameObject.SetActive(mNowStageData != null && mNowStageData.deleteequipment);
                m_equipCond.textLabel.cachedGameObject.SetActive(mNowStageData != null && !mNowStageData.deleteequipment);
            }
        }
        else if(GameMode.EventDescent == mode)
        {
            if (null != m_nameLabel)
            {
                m_nameLabel.text = string.Empty;
            }

            // The last decimal digit of stageIndex picks the icon: 23 gives 3, which selects the
            // boss sprite and DUNGEONLEVEL2. Any digit other than 1 to 3 leaves the sprite name
            // and label empty.
            int nameIdx = SharedData.stageIndex % 10;
            string icon_name = string.Empty;
            string icon_text = string.Empty;
            if(nameIdx == 1)
            {
                icon_name = "lab_normal";
                icon_text = Localization.LocalizeStatic("DUNGEONLEVEL0");
            }
            else if (nameIdx == 2)
            {
                icon_name = "lab_normal2";
                icon_text = Localization.LocalizeStatic("DUNGEONLEVEL1");
            }
            else if (nameIdx == 3)
            {
                icon_name = "lab_boss";
                icon_text = Localization.LocalizeStatic("DUNGEONLEVEL2");
            }

            if (null != m_modeSprite)
            {
                m_modeSprite.spriteName = icon_name;
            }
            if (null != m_modeLabel)
            {
                m_modeLabel.text = icon_text;
            }
        }
        else if (GameMode.LiPin == mode)
        {
            if (null != m_textureBG) 
                m_textureBG.gameObject.SetActive(true);
            if (null != m_nameLabel)
                m_nameLabel.text = Localization.Localize("TOPUI_TITLE34_1");
            if (null != m_hintLabel)
                m_hintLabel.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.LIPPIN_ATTACK_DESC, SharedData.stageIndex);
        }
        else if (GameMode.CHANCELAND == mode)
        {
            if (m_nameLabel != null)
            {
                m_nameLabel.text = ChanceLandDataManager.instance.curStageName;
            }
            if (m_modeLabel != null && m_modeSprite != null)
            {
                string icon_text = string.Empty;
                string icon_sprite = string.Empty;
                // A battle kind not listed below leaves both the label text and the sprite name
                // empty.
                switch (WorldRegionDataManager.instance.GetChanceLandBattleKind(SharedData.stageIndex))
                {
                case CHANCELAND_KIND_OF_BATTLE.DUNGEON:
                    icon_text = Localization.Localize("CHANCELAND_DUNGEON");
                    icon_sprite = "lab_normal";
                    break;
                case CHANCELAND_KIND_OF_BATTLE.UNDERTEMPLE:
                    icon_text = Localization.Localize("CHANCELAND_UNDERTEMPLE");
                    icon_sprite = "lab_normal2";
                    break;
                case CHANCELAND_KIND_OF_BATTLE.BOSS:
                    icon_text = Localization.Localize("CHANCELAND_BOSS");
                    icon_sprite = "lab_boss";
                    break;
                }
                m_modeLabel.text = icon_text;
                m_modeSprite.spriteName = icon_sprite;
            }

            if (m_hintLabel != null)
            {
                m_hintLabel.text = ChanceLandDataManager.instance.curStageHint;
            }
        }

        // Objects in objActive are hidden only in LiPin mode and shown in every other mode.
        for (int i = 0; i < objActive.Length; ++i)
        {
            if (null != objActive[i])
            {
                objActive[i].SetActive(!(GameMode.LiPin == mode));
            }
        }

        // These final visibility settings run after the mode branches and override any SetActive
        // those branches made.
        if(null != m_textureBG)
            m_textureBG.gameObject.SetActive(GameMode.UnderTemple == mode);
        if (null != m_modeSprite)
            m_modeSprite.gameObject.SetActive(!(GameMode.LiPin == mode));
        if (null != m_modeLabel)
            m_modeLabel.gameObject.SetActive(!(GameMode.LiPin == mode));

        // Shifts the name label to x=10 in LiPin, where the mode icon and label are hidden, and to
        // x=46 otherwise.
        CommonUtil.SetLocalPositionX(m_nameLabel.gameObject, GameMode.LiPin == mode ? 10.0f : 46.0f);

        UpdateMobUI();
        UpdateBantypeUI();
        UpdateAutoReplay();
    }

    /// <summary>
    /// With resetBanner true, reloads the monster list into the banner and the count. With false,
    /// it only refreshes the label and buttons from the banner's current center index. Example: 5
    /// monsters with the center at 0 gives "1" and "5" in LOBBY100, prev disabled and next enabled;
    /// center 4 disables next.
    /// </summary>
    void UpdateMobUI(bool resetBanner = true)
    {
        List<int> monsterlist = null;
        if(resetBanner)
        {
            if(SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
                 monsterlist = ChanceLandDataManager.instance.curStageMobList;
            else if(mNowStageData != null)
                monsterlist = mNowStageData.mob_list;
        }

        // When no list is found, mMaxMonsterCount and the banner keep their previous values.
        if((monsterlist != null) && resetBanner)
        {
            mMaxMonsterCount = 0;
            // The int IDs are boxed into an object list because SetDataList takes object data.
            List<System.Object> bannerDataList = new List<System.Object>();

            mMaxMonsterCount = monsterlist.Count;
            for (int i = 0; i < monsterlist.Count; ++i)
            {
                bannerDataList.Add(monsterlist[i]);
            }

            if(m_rollingBannerCtrl != null)
            {
                m_rollingBannerCtrl.SetDataList(bannerDataList);
            }
        }

        if(m_mobCountLabel != null)
            m_mobCountLabel.text = string.Format(Localization.Localize("LOBBY100"), m_rollingBannerCtrl.nowCenterIndex + 1, mMaxMonsterCount);
        m_preMobButton.isEnabled = m_rollingBannerCtrl.nowCenterIndex - 1 >= 0;
        // A count of 0 or -1 disables next whatever the center index.
        m_nextMobButton.isEnabled = mMaxMonsterCount > 0 ? m_rollingBannerCtrl.nowCenterIndex + 1 < mMaxMonsterCount : false;
    }

    /// <summary>
    /// Every slot is first reset to text-only, then slot i is filled for ban i. The number of bans
    /// must not exceed m_banTypes.Count, or indexing past the list throws.
    /// </summary>
    void UpdateBantypeUI()
    {
        for (int i = 0; i < m_banTypes.Count; ++i)
        {
            m_banTypes[i].textLabel.cachedGameObject.SetActive(true);
            m_banTypes[i].icon.cachedGameObject.SetActive(false);
        }

        CharacterBanContainer banContainer = null;
        if(SharedData.GetGameMode(-1) == GameMode.UnderTemple)
        {
            if(mNowStageData != null)
                 banContainer = mNowStageData.banContainer;
        }
        else if(SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
        {
            banContainer = ChanceLandDataManager.instance.curBanContainer;
        }

        if (banContainer != null && banContainer.Count > 0)
        {
            // Advances in step with i, so ban i always lands in slot i.
            int invisibleCtn = 0;
            for (int i = 0; i < banContainer.Count; ++i)
            {
                m_banTypes[invisibleCtn].textLabel.cachedGameObject.SetActive(false);
                m_banTypes[invisibleCtn].icon.gameObject.SetActive(true);
                m_banTypes[invisibleCtn].SetData(banContainer[i]);
                invisibleCtn++;
            }
        }
    }

    void UpdateAutoReplay()
    {
        if(null != m_autoReplay)
        { 
            m_autoReplay.SetActiveAutoReplay(SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY), false);
        }
    }

    /// <summary>
    /// Returns original_char_idx when it is positive and otherwise the given index. Missing data is
    /// logged as an error and also falls back to the index.
    /// </summary>
    int GetCharacterIdx(int index)
    {
        sCharacterData data = CharacterDataManager.GetCharacterData(index);
        if (data != null)
        {
            if (data.original_char_idx > 0)
            {
                return data.original_char_idx;
            }
        }
        else
        {
            Debug.LogError("data has null.");
        }

        return index;
    }

    /// <summary>
    /// Needs mNowStageData to exist, since it is read without a check. The tooltip is anchored at
    /// the icon's world position.
    /// </summary>
    void ClickEquipCondIcon()
    {
        if (mNowStageData.deleteequipment)
        {
            string text = Localization.Localize("UNDERTEMPLE_UI12");
            Vector3 p = m_equipCond.gameObject.transform.position;
            TooltipUI.Show(text, string.Empty, p.x, p.y, 0.0f, TextAnchor.UpperRight, 0.0f, true, true, null);
        }
    }

    /// <summary>
    /// The index arrives 1-based and is made 0-based: index 1 reads ban 0 and anchors at
    /// m_banTypes[0]. An index past the container, or an empty tooltip text, shows nothing.
    /// </summary>
    void ClickBantypeIcon(int index)
    {
        index--;
        CharacterBanContainer banContainer = null;
        if(SharedData.GetGameMode(-1) == GameMode.UnderTemple)
        {
            banContainer = mNowStageData.banContainer;
        }
        else if(SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
        {
            banContainer = ChanceLandDataManager.instance.curBanContainer;
        }

        if (banContainer != null && banContainer.Count > index)
        {
            string text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.UNDERTEMPLE_BAN_TYPE, banContainer[index].toolTipID);
            if (!string.IsNullOrEmpty(text))
            {
                Vector3 p = m_banTypes[index].gameObject.transform.position;
                TooltipUI.Show(text, string.Empty, p.x, p.y, 0.0f, TextAnchor.UpperRight, 0.0f, true, true, null);
            }
        }
    }

    /// <summary>
    /// Both buttons only re-read the banner's current center index to update the count and button
    /// states; the list is not reloaded.
    /// </summary>
    [NGUIEventHandler]
    void OnClickPreMonsterInfo()
    {
        UpdateMobUI(false);
    }

    [NGUIEventHandler]
    void OnClickNextMonsterInfo()
    {
        UpdateMobUI(false);
    }

    /// <summary>
    /// Leaving the screen drops any auto-replay configuration stored in SharedData.
    /// </summary>
    void OnBack()
    {
        SharedData.autoReplaySetting.Clear();
        SharedData.autoReplayStatus = null;
    }
}
