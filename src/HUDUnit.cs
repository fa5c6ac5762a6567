/*
 * Base class for screen-space labels that follow a world object. SetTarget stores the target
 * through a weak reference and activates the HUD. Each FixedUpdate projects the target through
 * gameCamera into viewport space, converts that point into hudCamera's local space raised by 200
 * plus offset.y, and toggles the child widgets when visibility changes. When the weak target is no
 * longer alive, the HUD destroys itself; Awake keeps the object inactive until a target is set.
 */
using UnityEngine;

/// <summary>
/// 2D 스크린 표면에 유닛의 정보를 표시하는 HUD
/// </summary>
public abstract class HUDUnit : MonoBehaviour {
	
	public Camera hudCamera;
	
	public Camera gameCamera;
	
	Transform tm;
	Transform hudTM;

	/// <summary>
	/// A weak reference does not keep its target alive; when IsAlive becomes false, UpdateUnit
	/// destroys the HUD.
	/// </summary>
	System.WeakReference targetTM = new System.WeakReference(null);

	Vector3 offset = Vector3.zero;

	protected bool visible = true;

	private void Awake() {
		tm = transform;
		gameObject.SetActive(false);
	}

	public bool IsAliveTarget {
		get { return targetTM.IsAlive; }
	}

	void Init(Camera hudCamera, Camera modelCamera) {
		this.hudCamera = hudCamera;
		this.gameCamera = modelCamera;
		hudTM = hudCamera.transform;
	}

	public void SetTarget(Transform tm, bool a_changeLayer) {

		this.targetTM.Target = tm;

		if (a_changeLayer) {
			if (gameCamera == null) {
				// With no game camera assigned, the first camera whose culling mask includes the
				// target's layer is used.
				gameCamera = HUDUnit.FindCameraForLayer(tm.gameObject.layer);
			}
            			
			NGUITools.SetLayer(gameObject, tm.gameObject.layer);
		}

		gameObject.SetActive(true);
	}

    public void SetOffset( Vector3 offset )
    {
        this.offset = offset;

        GameObject lobby_root = LobbySceneBase.instance.GetSceneGO( LobbyScene.Raid );
        UIScene scene = lobby_root.GetComponent< UIScene >();

        // In sub-scene 0 of the raid scene, the given offset is replaced by a fixed y of 50.
        if( scene.SceneIndex == 0 )
        {
            this.offset = new Vector3( 0, 50, 0 );
        }
    }

    public static T[] FindActive<T>() where T : Component {
		return FindObjectsOfType(typeof(T)) as T[];
	}

	static public Camera FindCameraForLayer(int layer) {
        // Layer 8 gives mask 256; a camera renders the layer when that bit is set in its culling
        // mask.
        int mask = 1 << layer;
        Camera[] list = FindActive<Camera>();

        for (int i = 0, imax = list.Length; i < imax; ++i) {
            Camera c = list[i];
            if ((c.cullingMask & mask) != 0) return c;
        }
        return null;
    }

	void FixedUpdate() {
		UpdateUnit();
	}

	public void UpdateUnit() {
		const bool active = true;

		// DestroyImmediate removes the HUD within this same update.
		if (!targetTM.IsAlive) {	//target tm이 삭제되었으면 self destroy.
			DestroyImmediate(gameObject);
			return;
		}

		Transform tm = targetTM.Target as Transform;
		if (tm != null) {

			bool isActive = tm.gameObject.activeInHierarchy;

			Vector3 screenPoint = gameCamera.WorldToViewportPoint(tm.position);

			// The target is visible only if it is in front of the camera (or the camera is
			// orthographic), strictly inside the 0 to 1 viewport, and active in the hierarchy.
			bool visible = (gameCamera.isOrthoGraphic || screenPoint.z > 0) &&
				(screenPoint.x > 0f && screenPoint.x < 1f && screenPoint.y > 0 && screenPoint.y < 1) &&
				(isActive == active);

			
			// Widgets are switched only when visibility changes, not on every tick.
			if (this.visible != visible) {
				this.visible = visible;
				UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
				foreach (UIWidget w in widgets)
					w.enabled = this.visible;
			}

			if (visible) {
				Vector3 wldPos = hudCamera.transform.InverseTransformPoint(hudCamera.ViewportToWorldPoint(screenPoint));
                // The label sits 200 units plus offset.y above the projected point.
                wldPos.y = wldPos.y + 200 + offset.y;
				this.tm.localPosition = wldPos;
			}
		}
	}

}
