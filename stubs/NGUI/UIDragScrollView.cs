// Replaces NGUI (the Unity UI library, no registry serves it): UIDragScrollView, which passes
// touches on an item (press, drag, wheel) to the scroll view it sits in.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	// Hidden so a built scene leaves it empty: empty means the view above this object.
	[HideInInspector] public UIScrollView scrollView;

	UIScrollView view
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return scrollView;
		}
	}

	void OnPress(bool pressed) { if (view != null && enabled) view.Press(pressed); }
	void OnDrag(Vector2 delta) { if (view != null && enabled) view.Drag(delta); }
	void OnScroll(float delta) { if (view != null && enabled) view.Scroll(delta); }
}
