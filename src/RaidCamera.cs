/*
 * Drives a raid camera rig: main, sub and optional zoom-in cameras, plus a followed target. The
 * first time a target is set, it captures the cameras' starting poses and the target's start
 * position. It also reads an optional "CameraRange" mesh, which limits target positions on X and
 * Z. Zooming works by animating camDelta_ between 0 and 1 with a coroutine, and isZoomed records
 * whether a zoom-in is active.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/Camera/RaidCamera")]
public class RaidCamera : MonoBehaviour
{
	public static RaidCamera instance;
	
	public RaidCameraType _cameraType;
	public GameObject _mainCamera;
	public GameObject _subCamera;
	public GameObject zoomInCamera;

	/// <summary>
	/// Start poses, captured once when the first target is assigned.
	/// </summary>
	private GameObject targetObject_;
	private Vector3 mainPos_;
	private Vector3 subPos_;
	protected Vector3 zoomInPos;
	private Quaternion mainRot_;
	private Quaternion subRot_;
	protected Quaternion zoomInRot;
	private Vector3 initialTargetPos_;
	private bool isBoundsExist_;
	/// <summary>
	/// Limits taken from the CameraRange mesh: x = min X, y = max X, z = min Z, w = max Z.
	/// </summary>
	private Vector4 bounds_;

	/// <summary>
	/// Zoom progress, from 0 (out) to 1 (in), moved by UpdateDelta.
	/// </summary>
	private float camDelta_;

	protected bool isZoomed;
	protected float zoomSpeed = 1.0f;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		_subCamera.gameObject.SetActive(false);
		if (zoomInCamera != null)
		{
			zoomInCamera.SetActive(false);
		}
	}

	void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Replaces the target without capturing poses or bounds.
	/// </summary>
	public void ChangeOnlyTagret( GameObject a_targetObject )
	{
		targetObject_ = a_targetObject;
	}

	public GameObject targetObject
	{
		get { return targetObject_; }
		set {
			// Capture happens only while no target is set, so later target changes keep the first
			// snapshot. The CameraRange object is destroyed after being read, so a later capture
			// finds no bounds.
			if(null == targetObject_)
			{
				mainPos_ = _mainCamera.transform.position;
				subPos_ = _subCamera.transform.position;

				mainRot_ = _mainCamera.transform.rotation;
				subRot_ = _subCamera.transform.rotation;

				if (zoomInCamera != null)
				{
					zoomInPos = zoomInCamera.transform.position;
					zoomInRot = zoomInCamera.transform.rotation;
				}

				if (value != null)
				{
					initialTargetPos_ = value.transform.position;
				}

				isBoundsExist_ = false;
				GameObject bound = GameObject.Find("CameraRange");
				if (null != bound)
				{
					MeshRenderer mesh = bound.GetComponent<MeshRenderer>();
					Bounds b = mesh.bounds;
					bounds_ = new Vector4(b.center.x - b.extents.x, b.center.x + b.extents.x, b.center.z - b.extents.z, b.center.z + b.extents.z);
					Destroy(bound);
					isBoundsExist_ = true;
				}
			}

			targetObject_ = value;
		}
	}

	private void LateUpdate()
	{
	}

	/// <summary>
	/// Clamps X and Z to the range bounds when they exist; Y is left unchanged.
	/// </summary>
	private Vector3 GetTargetPosition()
	{
		Vector3 pos = targetObject.transform.position;
		if(isBoundsExist_)
		{
			pos.x = Mathf.Clamp(pos.x, bounds_.x, bounds_.y);
			pos.z = Mathf.Clamp(pos.z, bounds_.z, bounds_.w);
		}
		return pos;
	}

	/// <summary>
	/// Restarts from 0 and animates to 1, even if an earlier zoom-out was partway done.
	/// </summary>
	public void ZoomIn()
	{
		if (isZoomed) return;

		isZoomed = true;
		camDelta_ = 0;
		StopCoroutine("UpdateDelta");
		StartCoroutine("UpdateDelta", 1f);
	}

	public void ZoomOut()
	{
		// Zooms out from any state, with no check of isZoomed.
		StopCoroutine("UpdateDelta");
		StartCoroutine("UpdateDelta", 0f);
	}

	/// <summary>
	/// Same animation as ZoomIn but leaves isZoomed alone, so AutoZoomIn stays allowed.
	/// </summary>
	public void StartObserverUpdate()
	{
		camDelta_ = 0;
		StopCoroutine("UpdateDelta");
		StartCoroutine("UpdateDelta", 1f);
	}

	public bool AutoZoomIn()
	{
		if (isZoomed) return false;

		// Unlike ZoomIn, continues from the current delta rather than from 0.
		StopCoroutine("UpdateDelta");
		StartCoroutine("UpdateDelta", 1f);
		isZoomed = true;

		return true;
	}

	public bool AutoZoomOut()
	{
		if (!isZoomed) return false;

		StopCoroutine("UpdateDelta");
		StartCoroutine("UpdateDelta", 0f);

		return true;
	}

	public bool IsAutoZoomed()
	{
		return isZoomed;
	}

	/// <summary>
	/// Moves camDelta_ by zoomSpeed per second, so at the default of 1 a full zoom takes about one
	/// second. The last step can overshoot, so the value is then snapped to `to`. Reaching 0 clears
	/// isZoomed.
	/// </summary>
	private IEnumerator UpdateDelta(float to)
	{
		if (to > camDelta_)
		{
			while (to > camDelta_)
			{
				camDelta_ += Time.deltaTime * zoomSpeed;
				yield return 0;
			}
		}
		else
		{
			while (to < camDelta_)
			{
				camDelta_ -= Time.deltaTime * zoomSpeed;
				yield return 0;  
			}
		}

		camDelta_ = to;
		
		if (isZoomed)
		{
			if( to <= 0.0f )
			{
				isZoomed = false;
			}
		}
	}

	/// <summary>
	/// Shakes only when the main camera has a ShakeCamera in its children.
	/// </summary>
	public void ShakeCamera()
	{
		ShakeCamera shake = _mainCamera.GetComponentInChildren<ShakeCamera>();
		if (shake)
		{
			shake.DoShake();
		}
	}
}
