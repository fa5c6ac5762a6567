// Replaces NGUI (the Unity UI library, no registry serves it): UITweener, the base of the tweens.
// A tween runs on Update over `duration` seconds of real time after `delay`, eases by `method`
// and repeats by `style`. When a Once tween ends it switches itself off and runs onFinished and
// eventReceiver.callWhenFinished. Subclasses apply the eased factor in OnUpdate(factor, isFinished).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose finish callbacks are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	/// <summary>Old-style finish callback: callWhenFinished is sent to this object with the tween as argument.</summary>
	// Hidden so a built scene leaves it empty (no receiver).
	[HideInInspector] public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mDir = 1f;

	/// <summary>Progress per second, signed by the play direction.</summary>
	float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * mDir; }
	}

	protected virtual void Start() { Step(0f); }

	protected virtual void Update()
	{
		Step(Time.unscaledDeltaTime);
	}

	void Step(float dt)
	{
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			dt = 0f;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += amountPerDelta * dt;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = 1f; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		bool ended = style == Style.Once && (mFactor >= 1f || mFactor <= 0f) && (mFactor - 0.5f) * mDir > 0f;
		if (!ended)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		UITweener prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		finally { current = prev; }
	}

	/// <summary>Applies the tween at the given progress (eased by method).</summary>
	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Cos(v * Mathf.PI * 0.5f); break;
			case Method.EaseOut: v = Mathf.Sin(v * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: v = 0.5f - 0.5f * Mathf.Cos(v * Mathf.PI); break;
			case Method.BounceIn: v = 1f - Bounce(1f - v); break;
			case Method.BounceOut: v = Bounce(v); break;
		}
		OnUpdate(v, isFinished);
	}

	/// <summary>A ball dropped from 1 that bounces to rest at 0 (returned as 1 - height).</summary>
	static float Bounce(float t)
	{
		if (t < 0.3636f) return 7.5625f * t * t;
		if (t < 0.7273f) { t -= 0.5455f; return 7.5625f * t * t + 0.75f; }
		if (t < 0.9091f) { t -= 0.8182f; return 7.5625f * t * t + 0.9375f; }
		t -= 0.9545f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays toward the end (forward) or back toward the start, from where it is now.</summary>
	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
		Step(0f);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Goes back to the start of the current direction (the delay runs again).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>The object's tween of type T (added if missing), set to play forward once over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished.Clear();
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
