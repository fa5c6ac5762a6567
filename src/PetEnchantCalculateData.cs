using System.Collections.Generic;

/// <summary>
/// What a pet enchant comes to (PetEnchantExpDataManager.Calculate): the pet before (Target, Level,
/// Exp) and after (TargetAfter, LevelAfter, ExpAfter), the points the materials add, their coin
/// price, the materials used, and the maximum points of each level from the first one to fill on.
/// </summary>
public class PetEnchantCalculateData
{
	public PetData Target;
	public PetData TargetAfter;
	public int Level;
	public int LevelAfter;
	public int Exp;
	public int ExpAfter;
	public int AddExp;
	public int Price;
	public bool IsShowExp = true;
	public List<PetData> MaterialData = new List<PetData>();
	public List<int> MaxExps = new List<int>();

	/// <summary>The maximum points of the level being filled now; 0 when there is none.</summary>
	public int GetFirstMaxExp()
	{
		return MaxExps.Count > 0 ? MaxExps[0] : 0;
	}

	/// <summary>The maximum points of the last level reached; 0 when there is none.</summary>
	public int GetLastMaxExp()
	{
		return MaxExps.Count > 0 ? MaxExps[MaxExps.Count - 1] : 0;
	}
}
