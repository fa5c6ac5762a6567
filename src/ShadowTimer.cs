using System;
using UnityEngine;

/// <summary>
/// How long a shadow copy stays in battle: OnStart sets its time, remainTime counts down with the
/// game clock, OnEnd stops it. casterAI is the character whose passive summoned the shadow.
/// </summary>
[Serializable]
public class ShadowTimer
{
	public AI casterAI;

	float endTime_ = 0f;
	bool running_ = false;

	public float remainTime
	{
		get { return running_ ? Mathf.Max(0f, endTime_ - Time.time) : 0f; }
		set
		{
			endTime_ = Time.time + value;
			running_ = value > 0f;
		}
	}

	/// <summary>Whether there is a timer, as BuffManager asks of ai.ShadowTimer.</summary>
	public static implicit operator bool(ShadowTimer timer)
	{
		return timer != null;
	}

	public void OnStart(float time)
	{
		remainTime = time;
	}

	/// <summary>Stops the timer; byUser is true when the player ended the shadow.</summary>
	public void OnEnd(bool byUser)
	{
		running_ = false;
		endTime_ = 0f;
	}
}
