/// <summary>The clips that play after an ExClip.</summary>
public static class ExNextClip
{
	public const string WAIT = "wait";
}
