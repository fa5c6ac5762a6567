/// <summary>An enchant material the player holds: its item id and how many.</summary>
public class EnchantMaterialData
{
	public int ItemID;
	public int StackCnt;

	/// <summary>The material's table row; null for an unknown id.</summary>
	public MaterialData materialData
	{
		get { return EnchantMaterialDataManager.instance.GetEnchantMaterialData(ItemID); }
	}
}
