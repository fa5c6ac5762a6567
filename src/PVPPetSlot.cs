/*
 * Shows one pet in a PVP slot. SetData either draws the base slot from a pet's character id and
 * enchant level or falls back to the empty slot, and a click opens the pet info view with the
 * stored pet. m_data is the shared state: EmptySlot clears it, and UpdateUI draws only while it is
 * set.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPPetSlot")]
public class PVPPetSlot : MonoBehaviour {

    public GameObject m_baseSlot;
    public GameObject m_emptySlot;
    public UITexture m_texture;
    public UILabel m_labelEnchant;
    public UIImageGauge m_gradeGauge;

    private PetData m_data;

    public void SetData(PetData _data)
    {
        // A null pet and a pet whose character id is 0 both count as no pet.
        if(_data == null || _data.character == 0)
        {
            EmptySlot();
        }
        else
        {
            m_data = _data;
            UpdateUI();
        }
    }

    public void SetData(PetSlotData _slotData)
    {
        // Unwraps the slot record, so _slotData itself must not be null.
        SetData(_slotData.data);
    }

    public void EmptySlot()
    {
        m_data = null;
        m_baseSlot.SetActive(false);
        m_emptySlot.SetActive(true);
    }

    void UpdateUI()
    {        
        if (m_data != null)
        {
            m_baseSlot.SetActive(true);
            m_emptySlot.SetActive(false);

            // Each widget reference is optional and is skipped when unassigned.
            if (null != m_gradeGauge)
            {
                m_gradeGauge.SetCountForCharacterGrade(m_data.character);
            }
            if (null != m_texture)
            {
                CommonUtil.SetCharacterTexture(m_texture, m_data.character);
            }

            if (null != m_labelEnchant)
            {
                // An enchant level of 0 or less shows no text; level 3 shows "+3".
                if (m_data.enchant_lv > 0)
                {
                    m_labelEnchant.text = "+" + m_data.enchant_lv;
                }
                else
                {
                    m_labelEnchant.text = string.Empty;
                }
            }
        }
    }

    [NGUIEventHandler]
    void ShowPetInfoManager()
    {
        // After EmptySlot, m_data is null and is passed on as it is.
        PetInfoManage.instance.Show(m_data, PetInfoManage.PETINFO_VIEW_MASK.NONE);
    }
}
