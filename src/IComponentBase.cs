using UnityEngine;

/// <summary>
/// Base of the parts of a battle character (AI, SkillManager, BuffManager, AnimationController).
/// Each part knows the Unit that owns it; a part that registers itself with the Unit does so in
/// its InitComponent override.
/// </summary>
public abstract class IComponentBase : MonoBehaviour
{
	/// <summary>
	/// The Unit this part belongs to. Set by InitComponent, or by the Unit itself.
	/// </summary>
	public Unit ComponentOwner { get; set; }

	/// <summary>
	/// Finds the owning Unit and registers this part with it. The base has nothing to register.
	/// </summary>
	public virtual void InitComponent()
	{
	}
}
