// Stands in for the effect library's GameObject helpers (NgObject). Only the calls src makes.

using UnityEngine;

public static class NgObject
{
	public static bool IsActive(GameObject obj)
	{
		return obj != null && obj.activeInHierarchy;
	}

	public static void SetActiveRecursively(GameObject obj, bool active)
	{
		obj.SetActive(active);
		foreach (Transform child in obj.transform)
			SetActiveRecursively(child.gameObject, active);
	}

	public static void ChangeLayerWithChild(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
			ChangeLayerWithChild(child.gameObject, layer);
	}

	// Destroys every child of parent, at once when immediate, else at the end of the frame.
	public static void RemoveAllChildObject(GameObject parent, bool immediate = true)
	{
		Transform tm = parent.transform;
		for (int i = tm.childCount - 1; i >= 0; --i)
		{
			GameObject child = tm.GetChild(i).gameObject;
			if (immediate)
				Object.DestroyImmediate(child);
			else
				Object.Destroy(child);
		}
	}
}
