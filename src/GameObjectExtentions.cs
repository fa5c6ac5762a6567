using UnityEngine;

/// <summary>
/// GameObject extention methods.
/// </summary>
public static class GameObjectExtentions
{
	/// <summary>
	/// Puts the object under parent (null: at the root) and sets its local position, rotation and scale,
	/// e.g. a freshly instantiated prefab placed at its anchor.
	/// </summary>
	public static void SetTransform(this GameObject go, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
	{
		Transform tm = go.transform;
		tm.parent = parent;
		tm.localPosition = localPosition;
		tm.localRotation = localRotation;
		tm.localScale = localScale;
	}

	/// <summary>Sets localPosition.y of the object, keeping x and z.</summary>
	public static void SetLocalPositionY(this GameObject go, float y)
	{
		go.transform.SetLocalPositionY(y);
	}

	/// <summary>Destroys the children named name (e.g. an effect put under the object).</summary>
	public static void DestroyChild(this GameObject go, string name)
	{
		Transform tm = go.transform;
		for (int i = tm.childCount - 1; i >= 0; --i)
		{
			Transform child = tm.GetChild(i);
			if (child.name == name)
				Object.Destroy(child.gameObject);
		}
	}
}
