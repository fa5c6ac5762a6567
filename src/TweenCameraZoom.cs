using UnityEngine;

/// <summary>
/// Zooms the Camera on its object: tweens the orthographic size (or the field of view of a
/// perspective camera) from `from` to `to`. Play(true) zooms to `to`, Play(false) back to `from`.
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Zoom")]
public class TweenCameraZoom : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Camera cam = GetComponent<Camera>();
		if (null == cam)
			return;
		float value = Mathf.Lerp(from, to, factor);
		if (cam.orthographic)
			cam.orthographicSize = value;
		else
			cam.fieldOfView = value;
	}
}
