// Replaces NGUI (the Unity UI library, no registry serves it): UIEventListener, which forwards an
// object's touch messages to delegates set by code.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	/// <summary>Any value the caller wants to keep with the object.</summary>
	public object parameter;

	public VoidDelegate onClick;
	public BoolDelegate onHover;
	public BoolDelegate onSelect;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

	/// <summary>The object's listener, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
