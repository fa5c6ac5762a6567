using System.Collections.Generic;

/// <summary>Compares stage themes as numbers, for dictionaries keyed by StageTheme.</summary>
public class StageThemeComparer : IEqualityComparer<StageTheme>
{
	public bool Equals(StageTheme x, StageTheme y)
	{
		return x == y;
	}

	public int GetHashCode(StageTheme obj)
	{
		return (int)obj;
	}
}
