using System;
using UnityEngine;

/// <summary>The speed a character plays one of its animations at.</summary>
[Serializable]
public class AnimationData
{
	public string aniName = string.Empty;
	public float speed = 1f;
}
