/// <summary>AI mask bits that stop passive skills (see AI.CheckMask).</summary>
public static class MASK
{
	public const int SKILL = 1 << 10;
	public const int BOSS_TRANSFORM_WAIT = 1 << 11;
}
