using System.Collections.Generic;

/// <summary>Compares reward types as numbers, for dictionaries keyed by REWARD_TYPE.</summary>
public class RewardTypeComparer : IEqualityComparer<REWARD_TYPE>
{
	public bool Equals(REWARD_TYPE x, REWARD_TYPE y)
	{
		return x == y;
	}

	public int GetHashCode(REWARD_TYPE obj)
	{
		return (int)obj;
	}
}
