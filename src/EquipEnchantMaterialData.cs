/// <summary>
/// What one material of an equipment upgrade is, for equipment of one grade and limit level:
/// the material's id (matid) and the coin price of each material spent.
/// </summary>
public class EquipEnchantMaterialData
{
	public int grade;
	public int limitLv;
	public int matid;
	public int price;
}
