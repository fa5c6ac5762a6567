using System;
using UnityEngine;

/// <summary>
/// A prop attached to a character (a breakable part, a held object): the model bone it hangs on
/// (name, found as target), its AI and the collider that takes hits.
/// </summary>
[Serializable]
public class AttachInfo
{
	public string name = string.Empty;
	public AI ai;
	public BoxCollider boxCollider;
	[NonSerialized] public Transform target;
}
