/// <summary>Pages of the guide window that other screens open directly.</summary>
public enum GuideWindowPageState
{
	None = 0,
	CelticBoss,
}
