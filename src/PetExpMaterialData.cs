/// <summary>
/// What a pet given as enchant material is worth, by its grade, enchant level and rarity: the points
/// it adds and the coins the enchant costs for it.
/// </summary>
public class PetExpMaterialData
{
	public int grade;
	public int lv;
	public int rare_grade;
	public int enchant_pnt;
	public int price;

	public void Clear()
	{
		grade = lv = rare_grade = enchant_pnt = price = 0;
	}
}
