using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stage's row of the stage table: its monsters, the power it recommends for characters,
/// equipment, soul stones and pet (grade, enchant, level, count and tooltip of each), and the
/// items and guides offered after a failure.
/// </summary>
[Serializable]
public class MobListData : JsonParser<MobListData>
{
	public int stage;
	public List<int> mobList = new List<int>();

	public int cha_grade;
	public int cha_enchant;
	public int cha_level;
	public int cha_num;
	public string cha_tooltip = string.Empty;

	public int eq_grade;
	public int eq_enchant;
	public string eq_tooltip = string.Empty;

	public int st_grade;
	public int st_enchent;
	public int st_num;
	public string st_tooltip = string.Empty;

	public int p_grade;
	public int p_enchant;
	public string pet_tooltip = string.Empty;

	public List<int> fail_rec_item = new List<int>();
	public List<int> fail_rec_guide = new List<int>();

	public string GetToolTipWithType(DUNGEONINFO_GUIDE_TYPE type)
	{
		switch (type)
		{
			case DUNGEONINFO_GUIDE_TYPE.CHARACTER: return cha_tooltip;
			case DUNGEONINFO_GUIDE_TYPE.EQUIPMENT: return eq_tooltip;
			case DUNGEONINFO_GUIDE_TYPE.SOULSTONE: return st_tooltip;
			case DUNGEONINFO_GUIDE_TYPE.PET: return pet_tooltip;
		}
		return string.Empty;
	}
}
