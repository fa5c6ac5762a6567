/*
 * Shows the growth stages of a selected character as a row of HistoryMonsterSlot entries, with a
 * selection sprite under the current one. SetSelectCharacter rebuilds the stage arrays through
 * Setup. Setup uses the character's evolve list when there is one; otherwise, for training
 * classes, it builds one stage per block of OrientalChangeModelGap dan-up training entries, each
 * stage with its own starting enchant level. UpdateUI fills the slots from those arrays, gives
 * negative placeholder ids to hidden or missing stages, and records selectedSlotIndex.
 * GetSlotCharacterID and GetSlotPosition let callers resolve a slot to a character and a position.
 * The object is deactivated when no stage list can be built.
 */
using UnityEngine;
using System.Collections.Generic; 

[AddComponentMenu("Script/UI/newLobby/history/HistoryCharacterGrowUp")]
public class HistoryCharacterGrowUp : MonoBehaviour
{
    public HistoryMonsterSlot[] m_slots;
    public UISprite m_spriteSelect;

    /// <summary>
    /// Parallel arrays indexed by slot: the stage character ids and, for training characters only,
    /// the enchant level at which each stage starts.
    /// </summary>
    int[] m_characterIDs;
    int[] m_characterEnchantLvs;

    int m_selectedCharacterID = -1;
    int m_selectedCharacterEnchantLv = 0;

    public int selectedSlotIndex = -1;

    public int SelectedCharacterEnchantLv { get { return m_selectedCharacterEnchantLv;} }

    void OnEnable()
    {
        UpdateUI();
    }

    void Setup()
    {
        List<int> _list = CharacterDataManager.GetEvolveData(m_selectedCharacterID);
        if (_list != null)
        {
            m_characterIDs = _list.ToArray();
            m_characterEnchantLvs = null;
            return;
        }

        // Remark : Training Character
        CHARACTER_CLASS _class = CharacterDataManager.GetCharacterClass(m_selectedCharacterID);
        if (CharacterDataManager.IsTrainingCharacterWithClass(_class) == true)
        {
            List<CharTrainingData> dataList = CharTrainingDataManager.Instance.GetDataList(m_selectedCharacterID);
            if (dataList != null)
            {
                dataList = dataList.FindAll((CharTrainingData data) =>
                    {
                        return data.training_type == TRAINING_TYPE.TYPE_DAN_UP;
                    }
                );

                // One stage per full block of OrientalChangeModelGap entries, plus the base stage;
                // with a gap G and 2G dan-up entries this gives 3 stages.
                int dataCount = (dataList.Count / CommonData.OrientalChangeModelGap) + 1;
                m_characterIDs = new int[dataCount];
                m_characterEnchantLvs = new int[dataCount];

                for (int i = 0; i < dataList.Count; ++i)
                {
                    // Every stage gets the same character id. If the filtered list is empty, stage
                    // 0 stays 0 and later shows as a placeholder.
                    if (m_characterIDs.Length > i)
                        m_characterIDs[i] = m_selectedCharacterID;

                    // 모델 체인지는 ENCHANT로..(ENCHANT 201 10STEP 후 MODEL CHANGE ENCHANT 1)
                    int modelChangeIndex = (i + 1) / CommonData.OrientalChangeModelGap;
                    if (m_characterEnchantLvs.Length > modelChangeIndex)
                    {
                        if (m_characterEnchantLvs[modelChangeIndex] <= 0 && modelChangeIndex > 0)
                            m_characterEnchantLvs[modelChangeIndex] = dataList[i].enchant_lv;
                    }
                }
            }
        }
    }

    public void SetSelectCharacter(int characterID, int enchantLv = 0)
    {        
        m_selectedCharacterID = characterID;
        m_selectedCharacterEnchantLv = enchantLv;

        // Stages are rebuilt for every selection.
        m_characterIDs = null;
        m_characterEnchantLvs = null;
        // Setup leaves the arrays null when the character has neither an evolve chain nor training
        // data, which hides this object below.
        if (m_characterIDs == null)
        {
            Setup();
        }

        gameObject.SetActive(m_characterIDs != null);

        if (m_characterIDs != null)
            UpdateUI();
    }

    /// <summary>
    /// Returns -1 for an out-of-range index or a hidden character; enchantLv is filled only when a
    /// positive id was found, so callers can test the return value alone.
    /// </summary>
    public int GetSlotCharacterID(int index, out int characterID, out int enchantLv)
    {
        characterID = -1;
        enchantLv = 0;

        if (m_characterIDs != null && 0 <= index && m_characterIDs.Length > index && CharacterDataManager.IsHidden(m_characterIDs[index]) == false)
            characterID = m_characterIDs[index];

        if (m_characterEnchantLvs != null && 0 <= index && m_characterEnchantLvs.Length > index && characterID > 0)
        {
            enchantLv = m_characterEnchantLvs[index];
        }

        return characterID;
    }

    public Vector3 GetSlotPosition(int index)
    {
        if (m_slots != null && 0 <= index && m_slots.Length > index && null != m_slots[index])
        {
            return m_slots[index].gameObject.transform.position;
        }
        return Vector3.zero;
    }

    public void UpdateUI()
    {
        if (m_slots != null && null != m_spriteSelect && m_characterIDs != null)
        {
            CHARACTER_CLASS charClass = CHARACTER_CLASS.NONE;
            // Base offset for placeholder ids: slot i gets -(dummyIndex + i), so slot 2 becomes
            // -7, or -8 when the first stage is IMMORTAL.
            int dummyIndex = 5;

            if (0 < m_characterIDs.Length)
            {
                sCharacterData charData = CharacterDataManager.GetCharacterData(m_characterIDs[0]);
                if (null != charData)
                {
                    if (charData.characterClass == CHARACTER_CLASS.IMMORTAL)
                        dummyIndex = 6;
                }
            }

            for (int i = 0; i < m_slots.Length; ++i)
            {
                int enchantLv = 0;

                if (null != m_slots[i])
                {
                    if (m_characterIDs.Length > i && 0 < m_characterIDs[i])
                    {
                        sCharacterData charData = CharacterDataManager.GetCharacterData(m_characterIDs[i]);

                        if (null != charData && charData.hidden == 0)
                        {
                            bool bIsTrainingCharacter = CharacterDataManager.IsTrainingCharacterWithClass(charData.characterClass);

                            // Only training classes pass an enchant level to the slot; evolve
                            // stages have no level array and always get 0.
                            if (bIsTrainingCharacter == true && null != m_characterEnchantLvs && m_characterEnchantLvs.Length > i && m_characterEnchantLvs[i] > 0)
                                enchantLv = m_characterEnchantLvs[i];

                            m_slots[i].Set(m_characterIDs[i], charData.characterClass, charData.characterGroup, charData.characterCategory,enchantLv);                            
                            if (m_selectedCharacterID == m_characterIDs[i])
                            {
                                charClass = charData.characterClass;
                                // All training stages share one id, so the ascending loop keeps
                                // the last stage whose start level is at or below the selected
                                // level. For example, with starts 0 and 50 and a selected level of
                                // 60, slot 1 is chosen.
                                if (bIsTrainingCharacter == true)
                                    selectedSlotIndex = ((m_selectedCharacterEnchantLv >= enchantLv) ? i : selectedSlotIndex);
                                else
                                {
                                    selectedSlotIndex = i;
                                }
                            }
                        }
                        else
                            m_slots[i].Set((dummyIndex + i) * -1, CHARACTER_CLASS.NONE, CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE, 0);
                    }
                    else
                        m_slots[i].Set((dummyIndex + i) * -1, CHARACTER_CLASS.NONE, CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE, 0);

                    // Slots past the number of stages are hidden, while slots within it stay
                    // visible even when they show a placeholder.
                    if (m_characterIDs.Length > i)
                    {
                        m_slots[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_slots[i].gameObject.SetActive(false);
                    }
                }
            }

            if (-1 < selectedSlotIndex)
            {
                Vector3 localPosition = m_spriteSelect.transform.localPosition;
                localPosition.x = m_slots[selectedSlotIndex].transform.localPosition.x;
                m_spriteSelect.transform.localPosition = localPosition;

                // The sprite is turned on only when the info UI exists and is not in its transform
                // state; otherwise its visibility is left unchanged.
                if (null != HistoryCharacterInfoUI.instance && false == HistoryCharacterInfoUI.instance.IsTranform)
                    m_spriteSelect.gameObject.SetActive(true);
            }
            else
            {
                m_spriteSelect.gameObject.SetActive(false);
            }
        }
    }

    public void SetSelectSprite(bool bflag)
    {
        if (null != m_spriteSelect)
        {
            m_spriteSelect.gameObject.SetActive(bflag);
        }
    }
}
