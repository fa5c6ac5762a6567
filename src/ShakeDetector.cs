/*
 * Detects device shakes by comparing each accelerometer sample, with its y axis zeroed, against a
 * low-pass filtered average. Update is meant to be called once per frame and returns true when the
 * sample differs from the average by at least the threshold. Thresholds are stored squared so they
 * can be compared with sqrMagnitude.
 */
using UnityEngine;

public class ShakeDetector
{
    private float lowPassFilterFactor;

	private Vector3 lowPassValue = Vector3.zero;

    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 1.0f;

    private float shakeDetectionThreshold = 2.0f;

    private Vector3 acceleration = Vector3.zero;
    private Vector3 deltaAcceleration = Vector3.zero;

	public ShakeDetector() 
	{
        // (1/60) / 1 is about 0.0167, so the average moves about 1.7 percent toward each new
        // sample.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // The default threshold 2 is stored as 4.
        shakeDetectionThreshold *= shakeDetectionThreshold;
	}

    public ShakeDetector(float threshold)
    {
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        shakeDetectionThreshold = threshold * threshold;
    }
	
	public bool Update()
	{
        acceleration = Input.acceleration;
		acceleration.y = 0;

        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        deltaAcceleration = acceleration - lowPassValue;

        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
        {
			return true;
        }
		return false;
	}
	
}
