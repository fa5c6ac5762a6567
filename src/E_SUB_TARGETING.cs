/// <summary>
/// Targeting preferences 0 to 5; eTarget_Max equals 6, the count.
/// </summary>
public enum E_SUB_TARGETING
{
	eTarget_Attack,
	eTarget_Defense,
	eTarget_Support,
	eTarget_Complex,
	eTarget_Random,
	eTarget_Far,
	eTarget_Max
}
