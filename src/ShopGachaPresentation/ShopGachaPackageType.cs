namespace ShopGachaPresentation
{
	/// <summary>What a drawn package of cards holds.</summary>
	public enum ShopGachaPackageType
	{
		Character,
		Pet,
	}
}
