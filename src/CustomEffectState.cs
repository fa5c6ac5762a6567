/// <summary>
/// Effect state: Open is 0 and Close is 1.
/// </summary>
public enum CustomEffectState
{
	Open,
	Close
}
