/// <summary>
/// A part of a large character that is hit on its own (one entry of the owner's attachInfoList):
/// hits on it take the owner's defence times additionalDef percent (0 leaves it unchanged).
/// </summary>
public class AIProp : AI
{
	public float additionalDef;

	public float GetAdditionalDef
	{
		get { return additionalDef; }
	}
}
