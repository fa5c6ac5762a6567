namespace ShopGachaPresentation
{
	/// <summary>The stages of a card's draw animation, in order.</summary>
	public enum ShopGachaAnimationState
	{
		None,
		Appear,
		Idle,
		Open,
		Finish,
	}
}
