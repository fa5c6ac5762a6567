/*
 * Renders one row of the decompose list from shared slot data and passes checkbox changes back to
 * the popup. SetData stores the data and draws it. OnEnable redraws it when the row becomes active
 * again, and the popup calls UpdateUI directly when a grade checkbox changes the check state.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Script/UI/newLobby/decompose/SoulStoneDecomposeSlot")]
public class SoulStoneDecomposeSlot : MonoBehaviour
{
    public SoulStoneInfoSlot slot_;
    public UIEquipGrade grade_;
    public UILabel nameLabel_;
    public UILabel descLabel;
    public UICustomCheckbox checkBox;

    private SoulStoneDecomposeSlotData m_data = null;

    public void SetData(SoulStoneDecomposeSlotData data_)
    {
        m_data = data_;
        UpdateUI();
    }

    void OnEnable()
    {
        if (m_data != null)
            UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data != null)
        {
            if (null != slot_)
            {
                slot_.SetData(m_data.item, null, TextAnchor.UpperLeft);
            }

            nameLabel_.text = m_data.item.data.name;

            //강화 등급
            if (null != grade_)
            {
                grade_.Init (m_data.item.data.grade);
            }

            // Enchanted stones get a colored "(+N)" suffix written in NGUI color markup.
            if (m_data.item.enchant_lv > 0)
                nameLabel_.text += string.Format("[3c9316](+{0})[-]", m_data.item.enchant_lv);

            System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
            // The description starts with the first ability scaled by enchant level. When an
            // option exists, " / " and the option text follow.
            if (m_data.item.data.type_1st != EquipAbilityType.none)
                sb.Append(SoulStoneData.Desc(m_data.item.data.type_1st, m_data.item.data.value_1st, m_data.item.enchant_lv));

            if (m_data.item.option_type != 0)
            {
                sb.Append(" / ");

                // Below the max enchant level the option uses one tint. At max it uses a second
                // tint when option_value has reached option_max, and white otherwise.
                if (CommonConst.MaxSoulStoneEnchantLevel > m_data.item.enchant_lv)
                    sb.Append("[96A7C6]");
                else
                {
                    if (m_data.item.data.option_max <= m_data.item.option_value)
                        sb.Append("[7CC5FB]");
                    else
                        sb.Append("[FFFFFF]");
                }
                
                sb.Append(SoulStoneData.Desc(m_data.item.option_type, m_data.item.option_value, 0));
                // The localized key for the option type serves as a format string filled with
                // option_min and option_max.
                sb.AppendFormat(Localization.Localize(string.Format("EQUIPABIL{0}_MIN_MAX", (int)m_data.item.option_type)), m_data.item.data.option_min, m_data.item.data.option_max);

                sb.Append("[-]");
            }

            descLabel.text = sb.ToString();

            if (null != checkBox)
            {
                checkBox.isChecked = m_data.isChecked;
            }
        }
    }


    /// <summary>
    /// Writes the new state into the shared data before calling the popup callback, which reads
    /// isChecked to decide whether to add or remove the entry.
    /// </summary>
    void OnCheck(bool isChecked)
    {
        if (m_data != null)
        {
            m_data.isChecked = isChecked;
            if (m_data.method != null)
                m_data.method(m_data);
        }
    }
}
