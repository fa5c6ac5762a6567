using UnityEngine;

/// <summary>
/// One link of a chain lightning effect: a beam stretched from m_originTM (the unit hit now) to m_linkTM
/// (the unit hit before it). The beam's model points along its local z axis and is m_baseLength long at
/// scale 1. It follows both units while they live; when the linked unit is gone m_linkTM reads null, and
/// CustomEffectComponent stops the effect.
/// </summary>
public class ChainLightning : MonoBehaviour
{
	[System.NonSerialized] public Transform m_originTM;
	[System.NonSerialized] public Transform m_linkTM;
	public float m_baseLength = 1f;

	/// <summary>Puts the beam at the origin unit, pointing at the linked one.</summary>
	public void ChangeTargetTM()
	{
		if (null == m_originTM || null == m_linkTM)
			return;
		transform.position = m_originTM.position;
		if (m_linkTM.position != m_originTM.position)
			transform.LookAt(m_linkTM.position);
	}

	/// <summary>Stretches the beam to the distance between the two units.</summary>
	public void ComputeLineLength()
	{
		if (null == m_originTM || null == m_linkTM || m_baseLength <= 0f)
			return;
		Vector3 scale = transform.localScale;
		scale.z = Vector3.Distance(m_originTM.position, m_linkTM.position) / m_baseLength;
		transform.localScale = scale;
	}

	void LateUpdate()
	{
		ChangeTargetTM();
		ComputeLineLength();
	}
}
