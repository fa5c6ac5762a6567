namespace CharacterCombo
{
	/// <summary>What advances a combo: the owner striking, being hit, an awakened strike, or buffing itself.</summary>
	public enum ComboType
	{
		Strike = 0,
		Hit,
		Strike_Aw,
		SelfBuff,
	}
}
