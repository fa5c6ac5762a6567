/// <summary>The names of the character animation clips that the result screens play.</summary>
public static class ExClip
{
	public const string Succ = "succ";
}
