/// <summary>
/// One material a decompose gives: its id and count. chance marks a count that is only a chance
/// (DecomposeDataManager.CHANCE_VALUE) rather than a sure amount.
/// </summary>
public class DecomposeResultData
{
	public int matId;
	public int count;
	public bool chance;
}
