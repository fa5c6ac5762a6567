using System.Collections.Generic;
using UnityEngine;

/// <summary>Links between the objects of a level: a monster and the objects that act with it.</summary>
public static class LevelData
{
	static readonly Dictionary<GameObject, GameObject[]> links = new Dictionary<GameObject, GameObject[]>();

	/// <summary>The objects linked to obj, or null when it has none.</summary>
	public static GameObject[] GetLinkData(GameObject obj)
	{
		GameObject[] linked;
		return obj != null && links.TryGetValue(obj, out linked) ? linked : null;
	}
}
