/// <summary>
/// The data of the equipment history's drop list row: the equipment whose gain places are listed.
/// </summary>
public class WHEquipAbilityData
{
	public int itemId;

	public WHEquipAbilityData(int a_itemId)
	{
		itemId = a_itemId;
	}
}
