/// <summary>
/// One row of the enchant probability table (EnchantProbDataManager): for a target grade and a
/// material grade, the success chance in percent the material adds, and the enchant points it gives.
/// A value: the loader fills one and adds a copy of it for each row.
/// </summary>
public struct sEnchantProbData
{
	public int prob;
	public int point;
}
