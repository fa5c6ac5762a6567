using System;
using UnityEngine;

/// <summary>A monster a regen entry carries at one of its dummies (the round data's "attach" list).</summary>
[Serializable]
public class MobAttachData
{
	public string dummyName = string.Empty;
	public int mobId;
	public bool ignore_targeting;
}
