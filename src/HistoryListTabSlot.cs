/*
 * Drives one tab in the history list. It stores a character class and group pair, shows the
 * matching icon and localized name, and toggles a "new" marker. SetData stores the pair and calls
 * UpdateUI, which also binds the UICustomCheckbox on this GameObject into a radio group under the
 * parent transform. Checking the tab dispatches UI_OPEN_HISTORY_TAB with the group and recolors
 * the label, while unchecking only recolors it. The listeners registered in Start re-run
 * IsNewExist when a slot of the same class and group is selected or rewarded, and OnDestroy
 * removes them.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/history/HistoryListTabSlot")]
public class HistoryListTabSlot : MonoBehaviour
{
    public UISprite m_spriteIcon = null;
    public UILabel m_labelName = null;
    public UISprite m_spriteNew = null;

    /// <summary>
    /// Fetched in Awake from this GameObject. When the component is absent it stays null, so
    /// UpdateUI skips the radio setup and OnActivate does nothing.
    /// </summary>
    UICustomCheckbox m_checkbox = null;
    /// <summary>
    /// Both fields stay NONE until SetData runs. While either is NONE, IsNewExist returns false, so
    /// no marker is shown.
    /// </summary>
    CHARACTER_CLASS m_characterClass = CHARACTER_CLASS.NONE;
    CHARACTER_GROUP m_characterGroup = CHARACTER_GROUP.NONE;

    //새로 추가된 내용3.Register for tab selection color event
    readonly Color ckeck = new Color32(194, 209, 240, 255);
    /// <summary>
    /// OnActivate puts ckeck on the label when the tab is checked and unckeck when it is unchecked.
    /// </summary>
    readonly Color unckeck = new Color32(65, 65, 68, 255);

    void Awake()
    {
        m_checkbox = gameObject.GetComponent<UICustomCheckbox>();
    }

    void Start()
    {
        // The handlers are given by string name, so renaming OnSelectCharacter or
        // OnCharacterCollectReward silently stops delivery instead of failing to compile.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SELECT_HISTORY_SLOT, gameObject, "OnSelectCharacter");
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_HISTORY_COLLECT_REWARD, gameObject, "OnCharacterCollectReward");
    }

    void OnDestroy()
    {
        // Removal only runs while IsCreated reports the manager, so teardown does not go through
        // Instance when no manager exists.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_SELECT_HISTORY_SLOT, gameObject);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_HISTORY_COLLECT_REWARD, gameObject);
        }
    }

    public void SetData(KeyValuePair<CHARACTER_CLASS, CHARACTER_GROUP> data)
    {
        m_characterClass = data.Key;
        m_characterGroup = data.Value;

        UpdateUI();
    }

    //새로 추가된 내용1.Integrate HistoryListTab and CharacterListTab(Tab UI processing)
    public void UpdateUI()
    {
        // The radio binding happens once, because the root is only set while it is still null and
        // later calls keep the first ID. The ID is the group's integer value, so tabs under one
        // parent need distinct groups.
        if (m_checkbox != null && m_checkbox.radioButtonRoot == null)
        {
            m_checkbox.radioButtonRoot = gameObject.transform.parent;
            m_checkbox.radioButtonID = (int)m_characterGroup;
        }

        if (m_labelName != null)
        {
            // The four LAND_* classes paired with group NONE make up the movie tab. It gets the
            // fixed movie icon and label instead of a group icon and name.
            if ((m_characterClass == CHARACTER_CLASS.LAND_GROWTH
                || m_characterClass == CHARACTER_CLASS.LAND_DESPAIR
                || m_characterClass == CHARACTER_CLASS.LAND_HEAVEN
                || m_characterClass == CHARACTER_CLASS.LAND_EAST)
                && m_characterGroup == CHARACTER_GROUP.NONE)
            {
                // Only m_labelName gates this block, so m_spriteIcon must be assigned whenever the
                // label is.
                m_spriteIcon.spriteName = "ico_movie";
                m_spriteIcon.MakePixelPerfect();
                m_labelName.text = Localization.Localize("HISTORY_MOVIE");
            }
            else
            {
                m_spriteIcon.spriteName = CommonUtil.GetCharacterGroupIconName(m_characterGroup);

                m_spriteIcon.MakePixelPerfect();

                StringBuilder sb = new StringBuilder(256);
                // The key comes from the group's integer value. For example, a group whose value
                // is 3 produces "CHARACTER_GROUP_3".
                sb.Append("CHARACTER_GROUP_").Append((int)m_characterGroup);
                m_labelName.text = Localization.Localize(sb.ToString());
            }
        }

        if (m_spriteNew != null)
        {
            m_spriteNew.gameObject.SetActive(IsNewExist());
        }
    }

    /// <summary>
    /// Only a checked tab dispatches UI_OPEN_HISTORY_TAB, carrying its group as an int under
    /// "CharacterGroup". Both branches write m_labelName.color without a null check.
    /// </summary>
    void OnActivate(bool _isChecked)
    {
        if (m_checkbox != null)
        {
            //새로 추가된 내용 4.when click tab, Integrate HistoryListTab and CharacterListTab(add function end processing)
            if (_isChecked == true)
            {
                CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_OPEN_HISTORY_TAB);
                evt.arguments.Add("CharacterGroup", (int)m_characterGroup);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

                //새로 추가된 내용3.Register for tab selection color event
                m_labelName.color = ckeck;
            }
            else
            {
                m_labelName.color = unckeck;
            }
        }
    }

    #region event
    void OnSelectCharacter(CustomEventObj _evt)
    {
        // Only selections flagged "isNew" matter here, since selecting an already seen slot cannot
        // change this tab's marker. The arguments are cast directly, so a missing or differently
        // typed entry throws.
        bool isNew = (bool)_evt.arguments["isNew"];
        if (isNew == true)
        {
            int characterID = (int)_evt.arguments["id"];
            // The class and group are looked up from the selected ID, and both must match this tab
            // before the marker is recomputed.
            CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(characterID);
            CHARACTER_GROUP characterGroup = CharacterDataManager.GetCharacterGroup(characterID);
            if (m_characterClass == characterClass
                && m_characterGroup == characterGroup
                && m_spriteNew != null)
            {
                m_spriteNew.gameObject.SetActive(IsNewExist());
            }
        }
    }

    void OnCharacterCollectReward(CustomEventObj _evt)
    {
        // The reward event carries class and group as ints, so this tab's enums are cast to int
        // for the comparison.
        int characterClass = (int)_evt.arguments["character_class"];
        int characterGroup = (int)_evt.arguments["character_group"];
        if ((int)m_characterClass == characterClass
            && (int)m_characterGroup == characterGroup
            && m_spriteNew != null)
        {
            m_spriteNew.gameObject.SetActive(IsNewExist());
        }
    }
    #endregion

    #region tool
    bool IsNewExist()
    {
        // The marker is on when any character of this class and group is still new in history,
        // checked first, or else when a collection reward is pending. The movie tab has group
        // NONE, so it never shows the marker.
        if (m_characterClass != CHARACTER_CLASS.NONE && m_characterGroup != CHARACTER_GROUP.NONE)
        {
            List<int> historyDataAll = CharacterDataManager.GetCharacterListByCategory(m_characterClass, m_characterGroup, CHARACTER_CATEGORY.NONE);
            for (int i = 0; i < historyDataAll.Count; i++)
            {
                if (CharacterDataManager.IsHistoryNew(historyDataAll[i]) == true)
                {
                    return true;
                }
            }

            if (CharacterHistoryDataManager.instance.IsCollectionRewardExist(m_characterClass, m_characterGroup) == true)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
