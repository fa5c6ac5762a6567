// Replaces NGUI (the Unity UI library, no registry serves it): NGUITools, helpers that work on
// the object tree (add children and widgets, activate, find, destroy). Sound is silent here.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;
	static string mClipboard = "";

	public static float soundVolume
	{
		get { return mSoundVolume; }
		set { mSoundVolume = Mathf.Clamp01(value); }
	}

	/// <summary>Text copied to the clipboard (kept in memory).</summary>
	public static string clipboard
	{
		get { return mClipboard; }
		set { mClipboard = value ?? ""; }
	}

	/// <summary>There is no audio output: playing a sound does nothing.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return null; }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }
	public static void StopSound() { }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null && go.activeSelf != state) go.SetActive(state);
	}

	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

	/// <summary>
	/// Turns the object on or off. Turning on with compatibilityMode also turns on its children
	/// when none of them is on (and so on down the tree).
	/// </summary>
	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		if (state) Activate(go.transform, compatibilityMode);
		else go.SetActive(false);
	}

	static void Activate(Transform t, bool compatibilityMode)
	{
		SetActiveSelf(t.gameObject, true);
		if (!compatibilityMode) return;
		int n = t.childCount;
		for (int i = 0; i < n; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < n; ++i) Activate(t.GetChild(i), true);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Every enabled component of the type on active objects.</summary>
	public static T[] FindActive<T>() where T : Component
	{
		Object[] all = Object.FindObjectsOfType(typeof(T));
		List<T> list = new List<T>();
		for (int i = 0; i < all.Length; ++i)
		{
			T c = all[i] as T;
			if (c == null || !c.gameObject.activeInHierarchy) continue;
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) continue;
			list.Add(c);
		}
		return list.ToArray();
	}

	/// <summary>The camera that draws the given layer: a UI camera first, then any active camera.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		for (int i = 0; i < UICamera.list.Count; ++i)
		{
			Camera cam = UICamera.list[i].cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		Camera[] cams = FindActive<Camera>();
		for (int i = 0; i < cams.Length; ++i)
			if ((cams[i].cullingMask & mask) != 0) return cams[i];
		return null;
	}

	/// <summary>A copy of the prefab (or a new empty object) placed under parent with a reset local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("GameObject");
		if (prefab != null) go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child sprite of the object (depth int.MaxValue: above the widgets already there).</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
	{
		if (depth == int.MaxValue) depth = CalculateNextDepth(go);
		UISprite sprite = AddChild(go, null).AddComponent<UISprite>();
		sprite.name = "UISprite";
		sprite.depth = depth;
		sprite.type = UIBasicSprite.Type.Sliced;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>One more than the highest widget depth under the object.</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		if (go == null) return 0;
		int depth = -1;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; ++i) depth = Mathf.Max(depth, widgets[i].depth);
		return depth + 1;
	}

	/// <summary>A box collider on the object (added if missing) that covers its widgets.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UpdateWidgetCollider(box);
		return box;
	}

	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go == null) return;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) UpdateWidgetCollider(box);
	}

	static void UpdateWidgetCollider(BoxCollider box)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(box.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}

	/// <summary>Destroys an object; a game object is first taken out of its parent.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		if (Application.isPlaying) Object.Destroy(obj);
		else Object.DestroyImmediate(obj);
	}
}
