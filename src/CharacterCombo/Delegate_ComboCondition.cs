namespace CharacterCombo
{
	/// <summary>Called when the owner does what advances combos of the given type.</summary>
	public delegate void Delegate_ComboCondition(AI ai, AI targetAI, int skillIndex, ComboType type);
}
