/*
 * Holds a level and an enchant level, both 0 until SetData replaces them together.
 */
using UnityEngine;

public class HistoryStatData
{
    private int m_level = 0;
    private int m_enchantLevel = 0;

    public int Level
    {
        get
        {
            return m_level;
        }
    }

    public int EnchantLevel
    {
        get
        {
            return m_enchantLevel;
        }
    }

    public void SetData(int level, int enchant)
    {
        m_level = level;
        m_enchantLevel = enchant;
    }
}
