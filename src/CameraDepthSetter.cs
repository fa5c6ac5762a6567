/*
 * While enabled, sets the target camera's depth to depth_ and puts the saved depth back on
 * disable; with no camera assigned it does nothing.
 */
using UnityEngine;

/// <summary>
/// 카메라 depth 를 셋팅해준다.
/// </summary>
[AddComponentMenu("Script/Util/CameraDepthSetter")]
public class CameraDepthSetter : MonoBehaviour
{
	public Camera	targetCamera_;
	public float	depth_;

	float			orignDepth_;

	private void OnEnable()
	{
		if (null == targetCamera_)
			return;

		orignDepth_ = targetCamera_.depth;
		targetCamera_.depth = depth_;
	}

	private void OnDisable()
	{
		if (null == targetCamera_)
			return;

		targetCamera_.depth = orignDepth_;
	}
}
