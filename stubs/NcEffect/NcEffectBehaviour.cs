// Stands in for the particle-effect library behind NcParticleSystem and NcAttachPrefab (its
// effect behaviours, NsRenderManager and the NgObject helpers). Only the members that src uses.
// This host draws nothing, so the behaviours carry the settings src gives them and animate
// nothing: none of them reports an animation in progress.

using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	// 1 while an animation plays, 0 once it has stopped, -1 for a behaviour without one.
	public virtual int GetAnimationState()
	{
		return -1;
	}

	// Loads an effect's textures ahead of its first show; here they come with their objects.
	public static void PreloadTexture(GameObject effect)
	{
	}
}

public class NcParticleSystem : NcEffectBehaviour
{
}

public class NcAttachPrefab : NcEffectBehaviour
{
}

public class NcCurveAnimation : NcEffectBehaviour
{
}

public class NcBillboard : NcEffectBehaviour
{
	// The camera the effect turns to face.
	public Camera mainCamera;
}

public class NcAutoDestruct : NcEffectBehaviour
{
	// Destroy the object when its time is up, rather than only deactivate it.
	public bool isDestroy;
}

// Sits on a camera and keeps the effects that take its render events.
public class NsRenderManager : MonoBehaviour
{
	readonly List<NcEffectBehaviour> effects = new List<NcEffectBehaviour>();

	public void AddRenderEventCall(NcEffectBehaviour effect)
	{
		if (!effects.Contains(effect))
			effects.Add(effect);
	}
}

public static class NcEffectExtensions
{
	// Starts an effect's behaviours over; with no animation state kept, there is nothing to reset.
	public static void ResetNcEffectBehaviour(this GameObject effect)
	{
	}
}
