using UnityEngine;

/// <summary>Quaternion helpers that tolerate a zero direction.</summary>
public static class QuaternionWrapper
{
	/// <summary>The rotation that looks along forward; identity for a zero vector.</summary>
	public static Quaternion LookRotation(Vector3 forward)
	{
		if (forward.sqrMagnitude < 1e-10f)
			return Quaternion.identity;
		return Quaternion.LookRotation(forward);
	}
}
