using System.Collections.Generic;

/// <summary>Compares lobby scenes as numbers, for dictionaries keyed by LobbyScene.</summary>
public class LobbySceneComparer : IEqualityComparer<LobbyScene>
{
	public bool Equals(LobbyScene x, LobbyScene y)
	{
		return x == y;
	}

	public int GetHashCode(LobbyScene obj)
	{
		return (int)obj;
	}
}
