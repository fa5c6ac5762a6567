/*
 * Equality is the enum's own ==, and each value hashes to its value cast to int.
 */
using System.Collections.Generic;

/// <summary>Compares GuildMonsterTalkType keys without boxing.</summary>
public class GuildMonsterTalkTypeComparer : IEqualityComparer<GuildMonsterTalkType>
{
	public bool Equals(GuildMonsterTalkType x, GuildMonsterTalkType y)
	{
		return x == y;
	}

	public int GetHashCode(GuildMonsterTalkType obj)
	{
		return (int)obj;
	}
}
