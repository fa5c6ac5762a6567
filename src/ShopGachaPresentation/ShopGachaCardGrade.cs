namespace ShopGachaPresentation
{
	/// <summary>The look of a drawn card; its value indexes UIShopGachaCard's per-grade paths.</summary>
	public enum ShopGachaCardGrade
	{
		Normal,
		Luxury,
		Nature,
		Orient,
		Destruction,
		Dimentional,
		PetGrade1,
		PetGrade2,
	}
}
