/// <summary>How a character casts its shadow.</summary>
public enum eShadowType
{
	eST_Circle = 0,
	eST_RealTime,
}
