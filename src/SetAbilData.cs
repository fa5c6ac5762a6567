using System.Collections.Generic;

/// <summary>
/// An equipment set (EquipData.setOptionIndex): the kinds in it, in table order, and its bonus
/// steps, fewest pieces first.
/// </summary>
public class SetAbilData
{
	public int id;
	public List<int> equipmentIDList = new List<int>();
	public List<SetAbilDataDetail> optionList = new List<SetAbilDataDetail>();
}
