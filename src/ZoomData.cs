using UnityEngine;

/// <summary>One object PinchToZoom scales: its transform and the scale it started at.</summary>
public struct ZoomData
{
	public Transform ts;
	public float initScale;
}
