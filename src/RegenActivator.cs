using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches regen entries of the round data on or off (and changes their monster or level) by
/// their activationId.
/// </summary>
[Serializable]
public class RegenActivator
{
	public List<RegenActivationData> list = new List<RegenActivationData>();

	public bool Has(int activationId)
	{
		return Get(activationId) != null;
	}

	public RegenActivationData Get(int activationId)
	{
		return list.Find(x => x.id == activationId);
	}
}
