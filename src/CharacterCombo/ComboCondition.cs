namespace CharacterCombo
{
	/// <summary>Which skill index counts toward a combo (0 is the basic attack, 1 to 4 the skills).</summary>
	public enum ComboCondition
	{
		All = 0,
		FristSkill,
		SecondSkill,
		ThirdSkill,
		FourthSkill,
		OnlyAttack,
		OnlySkill,
		Custom,
	}
}
