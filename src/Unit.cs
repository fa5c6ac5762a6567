using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the root object of a battle character and knows its parts (AI, SkillManager, BuffManager,
/// AnimationController), which live on child objects. A part registers itself with SetCompoent; a part
/// asked for before it registered is looked up among the children.
/// </summary>
public class Unit : MonoBehaviour
{
	readonly Dictionary<Type, IComponentBase> parts = new Dictionary<Type, IComponentBase>();

	public AI AI { get { return GetCompoent<AI>(); } }

	public SkillManager SkillManager { get { return GetCompoent<SkillManager>(); } }

	public T GetCompoent<T>() where T : IComponentBase
	{
		IComponentBase part;
		if (parts.TryGetValue(typeof(T), out part) && part != null)
			return (T)part;
		T found = GetComponentInChildren<T>(true);
		if (found != null)
			SetCompoent<T>(found);
		return found;
	}

	public void SetCompoent<T>(T part) where T : IComponentBase
	{
		parts[typeof(T)] = part;
		part.ComponentOwner = this;
	}
}
