using UnityEngine;

/// <summary>
/// The camera of the player-against-player fights: it follows one character of the player's
/// side (the target) and can switch to another one (when the target falls or a fighter is
/// swapped), keeping the distance it had when first put on its target; ChangeView moves from the
/// intro's far view to the fight's near one.
/// </summary>
public class TargetSwitchCamera : BaseCamera
{
	/// <summary>How much of the way to the followed character the camera covers each second.</summary>
	public float followSpeed = 5f;
	/// <summary>The near view's distance as a share of the far view's.</summary>
	public float nearViewScale = 0.7f;

	private GameObject _targetObject;
	private GameObject _switchObject;
	private Vector3 _offset;
	private bool _nearView;

	/// <summary>The character the camera was put on; setting it follows it from now on.</summary>
	public GameObject targetObject
	{
		get { return _targetObject; }
		set
		{
			_targetObject = value;
			_switchObject = value;
		}
	}

	/// <summary>The character the camera follows now.</summary>
	public GameObject switchObject
	{
		get { return _switchObject; }
	}

	/// <summary>Puts the camera on its first target; initPos moves it there at once.</summary>
	public void InitTarget(GameObject target, bool initPos)
	{
		if (target == null)
			return;
		if (_targetObject == null)
			_offset = transform.position - target.transform.position;
		targetObject = target;
		if (initPos)
			transform.position = target.transform.position + CurrentOffset();
	}

	public void SwitchTarget(GameObject target)
	{
		if (target != null)
			_switchObject = target;
	}

	/// <summary>Goes back to the first target.</summary>
	public void ResetTarget()
	{
		_switchObject = _targetObject;
	}

	public void ChangeView()
	{
		_nearView = !_nearView;
	}

	private Vector3 CurrentOffset()
	{
		return _nearView ? _offset * nearViewScale : _offset;
	}

	void LateUpdate()
	{
		GameObject follow = _switchObject != null ? _switchObject : _targetObject;
		if (follow == null)
			return;
		Vector3 goal = follow.transform.position + CurrentOffset();
		transform.position = Vector3.Lerp(transform.position, goal, Mathf.Clamp01(Time.deltaTime * followSpeed));
	}
}
