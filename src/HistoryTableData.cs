/*
 * Plain container for one history table, keyed by class, group and category, holding an
 * opened-slot count, a reward flag and a slot data list that starts empty rather than null.
 */
using System.Collections.Generic;

public class HistoryTableData
{
	public CHARACTER_CLASS m_characterClass;
	public CHARACTER_GROUP m_characterGroup;
	public CHARACTER_CATEGORY m_characterCategory;
	public int m_openedSlotCount;
	public bool m_hasRewardMonster;
	public List<HistoryMonsterSlotData> m_slotDatas = new List<HistoryMonsterSlotData>();
	public HistoryTableData(CHARACTER_CLASS _characterClass, CHARACTER_GROUP _characterGroup, CHARACTER_CATEGORY _characterCategory)
	{
		m_characterClass = _characterClass;
		m_characterGroup = _characterGroup;
		m_characterCategory = _characterCategory;
	}
}
