using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the battle camera's object: the cut scenes reach its camera through it, zoom it for a
/// skill and fade its background colour.
/// </summary>
public class CameraController : MonoBehaviour
{
	/// <summary>Field of view while a skill is shown close up.</summary>
	public float skillFieldOfView = 40f;

	private float normalFieldOfView = -1f;

	public Camera GetCamera()
	{
		return GetComponentInChildren<Camera>(true);
	}

	public void SetSkillCamera(bool isZoom)
	{
		Camera cam = GetCamera();
		if (cam == null)
			return;
		if (normalFieldOfView < 0f)
			normalFieldOfView = cam.fieldOfView;
		cam.fieldOfView = isZoom ? skillFieldOfView : normalFieldOfView;
	}

	public void SetBackgroundColor(Color color, float duration)
	{
		StopChangeColor();
		StartCoroutine("ChangeColor", new object[] { color, duration });
	}

	public void StopChangeColor()
	{
		StopCoroutine("ChangeColor");
	}

	IEnumerator ChangeColor(object[] args)
	{
		Camera cam = GetCamera();
		if (cam == null)
			yield break;
		Color from = cam.backgroundColor, to = (Color)args[0];
		float duration = (float)args[1], time = 0f;
		while (time < duration)
		{
			time += Time.deltaTime;
			cam.backgroundColor = Color.Lerp(from, to, time / duration);
			yield return null;
		}
		cam.backgroundColor = to;
	}
}
