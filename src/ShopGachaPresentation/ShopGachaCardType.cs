namespace ShopGachaPresentation
{
	/// <summary>What a drawn card holds.</summary>
	public enum ShopGachaCardType
	{
		Character,
		Item,
		SoulStone,
		Pet,
		PetPackage,
	}
}
