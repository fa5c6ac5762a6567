/// <summary>
/// One row of the enchant probability table (EnchantProbDataManager): for a target grade and a
/// material grade, the success chance in percent the material adds, and the enchant points it gives.
/// </summary>
public class sEnchantProbData
{
	public int prob;
	public int point;
}
