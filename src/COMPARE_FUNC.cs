/// <summary>
/// Comparison operators; INVALID shares 0 with None, so Equal is 1.
/// </summary>
public enum COMPARE_FUNC
{
	None,
	INVALID = None,
	Equal,
	Less,
	Greater,
	GreaterOrEqual,
	LessOrEqaul
}
