/// <summary>One ability of an equipment kind kept for drawing its description later (EquipData).</summary>
public class EquipDescStorage
{
	public EquipAbilityType type;
	public int value;
	public int enchantid;
	public int equipid;
	public int ncCategory;
	public bool isPriraVioEquipments;
	public string desc;
	public string tooltip;
}
