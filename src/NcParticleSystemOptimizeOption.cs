/*
 * Carries a public optimize flag on a component whose Start does nothing.
 */
using UnityEngine;

public class NcParticleSystemOptimizeOption : MonoBehaviour {
	public bool	optimize = false;

	void Start()
	{
	}
}
