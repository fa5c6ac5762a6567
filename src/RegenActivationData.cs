using System;
using UnityEngine;

/// <summary>One activation of a RegenActivator: its entries are kept (enable) and take mob and level when above 0.</summary>
[Serializable]
public class RegenActivationData
{
	public int id;
	public bool enable = true;
	public int mob;
	public int level;
}
