/// <summary>AI mask bits for the life of a character (see AI.CheckMask).</summary>
public static class AIMask
{
	public const int DIE = 1 << 6;
	public const int TRANSFORMED = 1 << 7;
}
