/// <summary>An equipment kind at an upgrade level, as a slot shows what an upgrade will make.</summary>
public class EnchantEquipData
{
	public EquipData data;
	public int enchant_lv;
}
