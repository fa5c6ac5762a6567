// Replaces the HUD add-on of NGUI (no registry serves it): UIFollowTarget, which keeps a UI object
// over a scene object. There is no projection from the scene camera to the UI here, so it copies
// the target's position.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null) transform.position = target.position;
	}
}
