using UnityEngine;

/// <summary>
/// Plays a UI animation whose clip lives in the asset bundles: the clip at clipPath is loaded on
/// first play (through AnimationClipCache), added to the Animation on this object and made its
/// default clip.
/// </summary>
[RequireComponent(typeof(Animation))]
[AddComponentMenu("Script/UI/Common/BundleAnimation")]
public class BundleAnimation : MonoBehaviour
{
	/// <summary>Asset path of the clip, e.g. "ui/animation/x.anim".</summary>
	public string clipPath = string.Empty;

	/// <summary>
	/// Plays the clip from its start. Without a clip path, plays the Animation's own clip.
	/// </summary>
	public void Play()
	{
		Animation anim = GetComponent<Animation>();
		if (null == anim)
			return;

		if (!string.IsNullOrEmpty(clipPath))
		{
			AnimationClip clip = AnimationClipCache.GetAnimationClip(clipPath);
			if (null != clip)
			{
				if (null == anim.GetClip(clip.name))
					anim.AddClip(clip, clip.name);
				anim.clip = clip;
			}
		}

		anim.Stop();
		anim.Play();
	}
}
