using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the object it sits on (a camera under its follower) about its place: _freqency shakes
/// a second, _amplify units at most, for _length seconds, fading out.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public float _freqency = 50f;
	public float _amplify = 0.3f;
	public float _length = 0.5f;

	private bool shaking;
	private Vector3 rest;

	public void DoShake()
	{
		if (shaking)
			StopCoroutine("Shake");
		else
			rest = transform.localPosition;
		StartCoroutine("Shake");
	}

	IEnumerator Shake()
	{
		shaking = true;
		float time = 0f;
		while (time < _length)
		{
			float fade = 1f - time / _length;
			float phase = time * _freqency * 2f * Mathf.PI;
			transform.localPosition = rest + new Vector3(Mathf.Sin(phase), Mathf.Cos(phase * 1.3f), 0f) * (_amplify * fade);
			time += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = rest;
		shaking = false;
	}
}
