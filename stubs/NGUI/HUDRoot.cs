// Replaces the HUD add-on of NGUI (no registry serves it): HUDRoot, which remembers the object
// that floating HUD widgets are put under.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }

	void OnDestroy() { if (go == gameObject) go = null; }
}

// HUDText of the add-on: each Add shows a label with the text (a number or a string) under the
// object for stayDuration seconds, then removes it.
public class HUDText : MonoBehaviour
{
	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject go = NGUITools.AddChild(gameObject, null);
		go.name = "HUDText";
		UILabel label = go.AddComponent<UILabel>();
		label.text = obj != null ? obj.ToString() : string.Empty;
		label.color = c;
		Object.Destroy(go, Mathf.Max(stayDuration, 0f) + 1f);
	}
}
