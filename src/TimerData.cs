using UnityEngine;

/// <summary>
/// A countdown in seconds. Setup(start, end) counts the span from start to end (server times in
/// seconds) and stamps the real time of the call; Elapse takes off the real time passed since the
/// last stamp. A value type: a field of it counts on its own, a copy counts separately (most lines
/// use a field without making one); the lines that set one to null get a timer never set up.
/// </summary>
public struct TimerData
{
	/// <summary>Seconds left as of timeStamp.</summary>
	public float remainTime;
	/// <summary>Time.realtimeSinceStartup when remainTime was last brought up to date.</summary>
	public float timeStamp;
	/// <summary>End time given to Setup(start, end), in server seconds; 0 when set by a length.</summary>
	public long dest;

	public TimerData(long start, long end)
	{
		remainTime = 0f;
		timeStamp = 0f;
		dest = 0;
		Setup(start, end);
	}

	public static implicit operator TimerData(TimerData[] none)
	{
		return new TimerData();
	}

	/// <summary>Counts down from start to end.</summary>
	public void Setup(long start, long end)
	{
		dest = end;
		remainTime = end - start;
		timeStamp = Time.realtimeSinceStartup;
	}

	/// <summary>Counts down the given number of seconds from now.</summary>
	public void Setup(long seconds)
	{
		dest = 0;
		remainTime = seconds;
		timeStamp = Time.realtimeSinceStartup;
	}

	public void Setup(ulong seconds)
	{
		Setup((long)seconds);
	}

	/// <summary>Takes off the real time passed since the last stamp; stops at 0.</summary>
	public void Elapse()
	{
		float now = Time.realtimeSinceStartup;
		remainTime -= now - timeStamp;
		timeStamp = now;
		if (remainTime < 0f)
		{
			remainTime = 0f;
		}
	}

	/// <summary>Elapses and returns the whole seconds left (rounded up).</summary>
	public int UpdateTimer()
	{
		Elapse();
		return Mathf.CeilToInt(remainTime);
	}

	/// <summary>Seconds left at this moment, without changing the timer.</summary>
	private float current
	{
		get { return remainTime - (Time.realtimeSinceStartup - timeStamp); }
	}

	/// <summary>True when no time is left at this moment (also for a timer never set up).</summary>
	public bool IsTimeEnd()
	{
		return current <= 0f;
	}

	/// <summary>True when the count, as last brought up to date, has reached 0.</summary>
	public bool IsTimeOver()
	{
		return remainTime <= 0f;
	}

	/// <summary>The end time (the same as dest).</summary>
	public long targetTime
	{
		get { return dest; }
	}

	/// <summary>Seconds left as of the last Elapse (the same as remainTime).</summary>
	public float distanceTime
	{
		get { return remainTime; }
	}
}
