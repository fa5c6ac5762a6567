using UnityEngine;

/// <summary>
/// The camera of the stages: it follows the player's character at the offset it had when first
/// put on it, zooms in (the level's start, a clear), shakes for hits, and on a clear swings round
/// to the character's front.
/// </summary>
public class PlayerTargetCamera : MonoBehaviour
{
	public static PlayerTargetCamera instance;

	/// <summary>How much of the way to the followed character the camera covers each second.</summary>
	public float followSpeed = 5f;
	/// <summary>The zoomed-in distance as a share of the normal one.</summary>
	public float zoomInScale = 0.7f;
	/// <summary>The clear view's distance as a share of the normal one.</summary>
	public float clearScale = 0.5f;
	/// <summary>Seconds the camera takes to swing round on a clear.</summary>
	public float clearMoveTime = 1.5f;

	private GameObject targetObject_;
	private Vector3 offset_;
	private float scale_ = 1f, scaleGoal_ = 1f;
	private float angle_, angleGoal_;

	public GameObject targetObject
	{
		get { return targetObject_; }
		set
		{
			// The offset is taken from the first target; a tag keeps it.
			if (targetObject_ == null && value != null)
				offset_ = transform.position - value.transform.position;
			targetObject_ = value;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.ZOOMINIT_TOGGLED, gameObject, "OnZoomInit");
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	void OnZoomInit(CustomEventObj evt)
	{
		ZoomIn();
	}

	public void ZoomIn()
	{
		scaleGoal_ = zoomInScale;
	}

	public void ZoomOut()
	{
		scaleGoal_ = 1f;
	}

	public void ShakeCamera()
	{
		ShakeCamera shake = GetComponentInChildren<ShakeCamera>();
		if (shake == null)
		{
			Camera cam = GetComponentInChildren<Camera>();
			if (cam == null || cam.gameObject == gameObject)
				return;
			shake = cam.gameObject.AddComponent<ShakeCamera>();
		}
		shake.DoShake();
	}

	/// <summary>The clear: the camera comes close and swings round to the character's front.</summary>
	public void ShowClearCameraMove()
	{
		scaleGoal_ = clearScale;
		angleGoal_ = 180f;
	}

	public void ResetClearCameraMove()
	{
		scale_ = scaleGoal_ = 1f;
		angle_ = angleGoal_ = 0f;
	}

	void LateUpdate()
	{
		if (targetObject_ == null)
			return;
		float step = Time.unscaledDeltaTime / Mathf.Max(clearMoveTime, 0.01f);
		scale_ = Mathf.MoveTowards(scale_, scaleGoal_, step);
		angle_ = Mathf.MoveTowards(angle_, angleGoal_, 180f * step);
		Vector3 offset = Quaternion.Euler(0f, angle_, 0f) * offset_ * scale_;
		Vector3 goal = targetObject_.transform.position + offset;
		transform.position = Vector3.Lerp(transform.position, goal, Mathf.Clamp01(Time.deltaTime * followSpeed));
		if (angle_ != 0f)
			transform.LookAt(targetObject_.transform);
	}
}
