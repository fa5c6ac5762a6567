using System.Collections.Generic;

/// <summary>An equipment set (EquipData.setOptionIndex): its bonus steps, fewest pieces first.</summary>
public class SetAbilData
{
	public int id;
	public List<SetAbilDataDetail> optionList = new List<SetAbilDataDetail>();
}
