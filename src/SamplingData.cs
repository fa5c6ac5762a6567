/// <summary>Names used in the actions of level animation data.</summary>
public static class SamplingData
{
	public const string ANIMATION_ACTION_END = "end";
}
