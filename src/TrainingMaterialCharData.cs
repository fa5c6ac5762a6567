/// <summary>
/// One material a character has already given to its training: the material character's kind (or,
/// for equipment training, the material item id), how many, and the material's enchant level.
/// </summary>
public class TrainingMaterialCharData
{
	public int characterId;
	public int qty;
	public int enchantLv;

	public TrainingMaterialCharData()
	{
	}

	public TrainingMaterialCharData(int characterId, int qty, int enchantLv = 0)
	{
		this.characterId = characterId;
		this.qty = qty;
		this.enchantLv = enchantLv;
	}
}
