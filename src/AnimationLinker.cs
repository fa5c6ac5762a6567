using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a model and names the animations it can play; their clips are loaded when asked for
/// (clipPath + NAME + ".anim", through AnimationClipCache). A named clip without an asset is a
/// plain clip of defaultLength seconds, so the model still plays it and its signals fire.
/// </summary>
public class AnimationLinker : MonoBehaviour
{
	/// <summary>Folder of the clips, e.g. "animation/NAME/".</summary>
	public string clipPath = string.Empty;
	public List<string> animationNames = new List<string> { "idle", "wait", "run", "attack01", "hit", "die", "win" };
	public float defaultLength = 1f;

	private readonly Dictionary<string, AnimationClip> loaded_ = new Dictionary<string, AnimationClip>();

	public List<string> GetAnimationNames()
	{
		return animationNames;
	}

	public bool IsContain(string name)
	{
		return !string.IsNullOrEmpty(name) && animationNames.Contains(name);
	}

	public AnimationClip GetClip(string name)
	{
		if (!IsContain(name))
			return null;
		AnimationClip clip;
		if (loaded_.TryGetValue(name, out clip) && clip != null)
			return clip;
		string path = ClipPath(name);
		clip = AnimationClipCache.GetAnimationClip(path);
		if (clip == null)
		{
			clip = new AnimationClip { name = name, length = defaultLength };
			AnimationClipCache.AddAnimationClip(path, clip);
		}
		loaded_[name] = clip;
		return clip;
	}

	/// <summary>Loads the clip in the background and adds it, with its signals, to the model's Animation.</summary>
	public void AsyncLoadClip(string name, List<AnimationSignalData> signals)
	{
		Animation animation = GetComponentInChildren<Animation>(true);
		if (animation == null || !IsContain(name) || animation[name] != null)
			return;
		AnimationClip clip = GetClip(name);
		if (signals != null)
		{
			foreach (AnimationSignalData signal in signals)
				AnimationSignalUtil.instance.AddSignals(clip, signal);
			AnimationSignalUtil.instance.SignalAdded(clip);
		}
		animation.AddClip(clip, name);
	}

	/// <summary>Forgets the loaded clips (the model goes away).</summary>
	public void Clear()
	{
		loaded_.Clear();
	}

	string ClipPath(string name)
	{
		return clipPath + name + ".anim";
	}
}
