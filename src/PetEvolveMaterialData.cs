/// <summary>
/// Plain data record of grade, rarity, material and coin fields, filled through JsonParser.
/// </summary>
public class PetEvolveMaterialData : JsonParser<PetEvolveMaterialData>
{
	public int		grade			= 0;
	public int		rare_grade		= 0;
	public int		material_pet_qty	= 0;
	public int		material_item_id	= 0;
	public int		material_item_qty	= 0;
	public int		need_coin	= 0;
}
