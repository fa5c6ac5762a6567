using UnityEngine;

/// <summary>
/// Sits in an effect: when the effect plays, the battle camera shakes with these values.
/// </summary>
public class ShakeCameraFx : MonoBehaviour
{
	public float freqency = 50f;
	public float amplify = 0.3f;
	public float length = 0.5f;

	public void DoShake()
	{
		if (PlayerTargetCamera.instance == null)
			return;
		ShakeCamera shake = PlayerTargetCamera.instance.GetComponentInChildren<ShakeCamera>();
		if (shake == null)
			return;
		shake._freqency = freqency;
		shake._amplify = amplify;
		shake._length = length;
		shake.DoShake();
	}
}
