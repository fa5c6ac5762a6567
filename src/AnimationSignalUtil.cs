using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the signals of an animation (AnimationSignalData: the frames, the type and its parameter)
/// on its clip as animation events for AnimationController.OnAnimationEvent: the type goes in
/// intParameter, the parameter in stringParameter, and for a skill the last frame is marked as the
/// last hit (floatParameter 1). A clip gets its signals once: after SignalAdded, later signals
/// for it are left off.
/// </summary>
public class AnimationSignalUtil
{
	static AnimationSignalUtil instance_;
	public static AnimationSignalUtil instance
	{
		get { return instance_ ?? (instance_ = new AnimationSignalUtil()); }
	}

	readonly HashSet<AnimationClip> done_ = new HashSet<AnimationClip>();

	public void AddSignals(AnimationClip clip, AnimationSignalData data)
	{
		if (clip == null || data == null || done_.Contains(clip) || string.IsNullOrEmpty(data.signalFrames))
			return;
		string[] frames = data.signalFrames.Split(new char[] { ',', ';', '/', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < frames.Length; ++i)
		{
			float frame;
			if (!float.TryParse(frames[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out frame))
				continue;
			AnimationEvent evt = new AnimationEvent();
			evt.functionName = "OnAnimationEvent";
			evt.time = Mathf.Clamp(frame / Mathf.Max(clip.frameRate, 1f), 0f, clip.length);
			evt.intParameter = (int)data.signalType;
			evt.stringParameter = data.signalParam;
			evt.floatParameter = data.signalType == SignalType.Skill && i == frames.Length - 1 ? 1f : 0f;
			clip.AddEvent(evt);
		}
	}

	public void SignalAdded(AnimationClip clip)
	{
		if (clip != null)
			done_.Add(clip);
	}
}
