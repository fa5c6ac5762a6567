using System.Collections.Generic;

/// <summary>What decomposing one item of a grade (and, for a soul stone, a theme) gives.</summary>
public class EquipDecomposeData
{
	public int grade;
	public int theme;
	public List<DecomposeResultData> resultList = new List<DecomposeResultData>();
}
