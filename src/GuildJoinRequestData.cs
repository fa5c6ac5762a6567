using System.Collections.Generic;

/// <summary>A guild of the guild square's join tab: one the player asked to join (JOIN_REQUEST) or one that invited it (JOIN_INVITE).</summary>
public class GuildJoinRequestData
{
	public enum TYPE
	{
		JOIN_REQUEST = 0,
		JOIN_INVITE = 1,
	}

	/// <summary>Compares TYPE keys without boxing.</summary>
	public class TypeComparer : IEqualityComparer<TYPE>
	{
		public bool Equals(TYPE x, TYPE y)
		{
			return x == y;
		}

		public int GetHashCode(TYPE obj)
		{
			return (int)obj;
		}
	}

	public TYPE type;
	public int gid;
	public string name = string.Empty;
	public int level;
	public int rank;
	public int memberCount;
	public int memberMax;
}
