namespace CharacterCombo
{
	/// <summary>What a combo option grants: a buff (paramString is its id) or a passive skill (paramString is its name).</summary>
	public enum OptionType
	{
		Buff = 0,
		PassiveSkill,
	}
}
