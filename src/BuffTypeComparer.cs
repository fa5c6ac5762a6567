/*
 * Equality and hashing both use the BuffType's underlying integer value directly.
 */
using System.Collections.Generic;

/// <summary>Compares BuffType keys without boxing.</summary>
public class BuffTypeComparer : IEqualityComparer<BuffType>
{
	public bool Equals(BuffType x, BuffType y)
	{
		return x == y;
	}

	public int GetHashCode(BuffType obj)
	{
		return (int)obj;
	}
}
