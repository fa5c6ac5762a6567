using System;
using UnityEngine;

/// <summary>
/// Effects of a guarded NPC that follow its hp: effect i shows while the hp is at or below
/// onBelow[i] per cent.
/// </summary>
[Serializable]
public class EffectOnOff
{
	public GameObject[] effects = new GameObject[0];
	public float[] onBelow = new float[0];

	public void SetOn(float hpPercent)
	{
		for (int i = 0; i < effects.Length && i < onBelow.Length; ++i)
			if (effects[i] != null)
				effects[i].SetActive(hpPercent <= onBelow[i]);
	}
}
