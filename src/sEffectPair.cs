using UnityEngine;

/// <summary>An effect of a character: its data and the object made from it (null until made).</summary>
public struct sEffectPair
{
	public EffectData data;
	public GameObject obj;
}
