/// <summary>AI mask bits that make a unit immune to weakening or healing (see AI.CheckMask).</summary>
public static class UNITCONDITION
{
	public const int IMMUNE_WEAK = 1 << 8;
	public const int IMMUNE_HEAL = 1 << 9;
}
