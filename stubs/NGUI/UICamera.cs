// Replaces NGUI (the Unity UI library, no registry serves it): UICamera, which turns touches into
// messages (OnPress, OnClick, OnSelect...) sent to the touched object's components. There is no
// touch screen here: the start program calls Click(go) (a press for a frame, then the click) or
// Notify(go, "OnClick", null) instead.
// As NGUI's, it sits on a Camera (added with it).
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// <summary>State of one touch or mouse button.</summary>
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
		public Vector2 delta;
		public Vector2 totalDelta;
	}

	public static List<UICamera> list = new List<UICamera>();

	/// <summary>The touch being handled while an event is sent, null otherwise.</summary>
	public static MouseOrTouch currentTouch;

	static readonly MouseOrTouch[] mMouse = { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
	static GameObject mSelected;

	public LayerMask eventReceiverMask = -1;

	bool mCollision = true;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	public static MouseOrTouch GetMouse(int button) { return mMouse[button]; }

	/// <summary>The object that has the focus (an input field being typed into, for example).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	/// <summary>Stops (false) or restarts this camera's delivery of touches.</summary>
	public void EnableCollision(bool enable) { mCollision = enable; }

	public bool IsCollisionEnabled() { return mCollision; }

	// A UI's camera draws the UI's own layer (a new Camera draws them all); a scene sets its own.
	void Awake() { if (cachedCamera.cullingMask == -1) cachedCamera.cullingMask = 1 << gameObject.layer; }
	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>The UI camera that sees the given layer (the one drawn last, of the highest depth, as
	/// NGUI's touches go to it first).</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		UICamera found = null;
		for (int i = 0; i < list.Count; ++i)
		{
			Camera cam = list[i].cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0 && (found == null || cam.depth > found.cachedCamera.depth)) found = list[i];
		}
		return found;
	}

	/// <summary>Sends the message to every component of the object, as NGUI does for a touch event.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		bool temp = currentTouch == null;
		if (temp) currentTouch = new MouseOrTouch { current = go, pressed = go };
		try
		{
			if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			if (temp) currentTouch = null;
		}
	}

	/// <summary>
	/// Whether a touch would reach the object: it is active, its collider (if any) and button (if
	/// any) are enabled, the UI camera that draws it (the one it sits under, if any) takes touches on its layer,
	/// and no widget drawn over it takes the touch first.
	/// </summary>
	static bool IsTouchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		Collider2D col2D = go.GetComponent<Collider2D>();
		if (col2D != null && !col2D.enabled) return false;
		UIButton btn = go.GetComponent<UIButton>();
		if (btn != null && !btn.isEnabled) return false;
		UICamera cam = go.GetComponentInParent<UICamera>();
		if (cam != null && (!cam.enabled || !cam.mCollision || (cam.eventReceiverMask.value & (1 << go.layer)) == 0)) return false;
		return !IsCovered(go);
	}

	/// <summary>
	/// Whether a widget laid beside the object (under the same parent) is over it where a finger would
	/// touch it (its place), as NGUI hands a touch to the highest collider under the finger: an active
	/// widget of a greater depth whose enabled box collider holds that place.
	/// </summary>
	static bool IsCovered(GameObject go)
	{
		Transform parent = go.transform.parent;
		if (parent == null) return false;
		int depth = RaycastDepth(go);
		Vector3 place = go.transform.position;
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			UIWidget w = t.GetComponent<UIWidget>();
			if (t == go.transform || !t.gameObject.activeSelf || w == null || w.depth <= depth) continue;
			Vector3 p = t.InverseTransformPoint(place);
			BoxCollider box = t.GetComponent<BoxCollider>();
			if (box != null && box.enabled && Mathf.Abs(p.x - box.center.x) <= box.size.x / 2f && Mathf.Abs(p.y - box.center.y) <= box.size.y / 2f) return true;
			BoxCollider2D box2D = t.GetComponent<BoxCollider2D>();
			if (box2D != null && box2D.enabled && Mathf.Abs(p.x - box2D.offset.x) <= box2D.size.x / 2f && Mathf.Abs(p.y - box2D.offset.y) <= box2D.size.y / 2f) return true;
		}
		return false;
	}

	/// <summary>The depth NGUI ranks a touched object by: its widget's, else its lowest child widget's, else 0.</summary>
	static int RaycastDepth(GameObject go)
	{
		UIWidget own = go.GetComponent<UIWidget>();
		if (own != null) return own.depth;
		UIWidget[] parts = go.GetComponentsInChildren<UIWidget>();
		int depth = int.MaxValue;
		foreach (UIWidget w in parts) depth = Mathf.Min(depth, w.depth);
		return parts.Length > 0 ? depth : 0;
	}

	/// <summary>
	/// Taps the object as a finger would: OnPress(true) and selection; a frame that sees the press
	/// (Input.GetMouseButtonDown(0)); then OnPress(false) and OnClick as the finger lifts.
	/// Returns false (and sends nothing) when a touch could not reach it.
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (!IsTouchable(go)) return false;
		MouseOrTouch touch = mMouse[0];
		touch.current = go;
		touch.pressed = go;
		touch.delta = Vector2.zero;
		touch.totalDelta = Vector2.zero;
		MouseOrTouch prev = currentTouch;
		currentTouch = touch;
		try
		{
			Notify(go, "OnPress", true);
			selectedObject = go;
			currentTouch = prev;
			Host.PressMouseButton(0);
			Host.RunFrame();
			currentTouch = touch;
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
		}
		finally
		{
			touch.pressed = null;
			currentTouch = prev;
		}
		return true;
	}
}
