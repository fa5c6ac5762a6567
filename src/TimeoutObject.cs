using UnityEngine;
using System;

/// <summary>
/// One lasting object (installed by the lobby) that watches the server time the replies bring
/// (MyData.now): each time it changes, the screens that asked (SetDelegate) get the new time to
/// rebase their countdowns on.
/// </summary>
public class TimeoutObject : MonoBehaviour
{
	private static TimeoutObject s_instance;
	private static Action<long> s_onRefreshNow;

	private long mLastNow;

	/// <summary>Creates the object once; later calls do nothing.</summary>
	public static void Install()
	{
		if (s_instance != null)
			return;
		GameObject go = new GameObject("TimeoutObject");
		DontDestroyOnLoad(go);
		s_instance = go.AddComponent<TimeoutObject>();
	}

	public static void SetDelegate(Action<long> onRefreshNow)
	{
		RemoveDelegate(onRefreshNow);
		s_onRefreshNow += onRefreshNow;
	}

	public static void RemoveDelegate(Action<long> onRefreshNow)
	{
		s_onRefreshNow -= onRefreshNow;
	}

	void Start()
	{
		mLastNow = CurrentNow();
	}

	void Update()
	{
		long now = CurrentNow();
		if (now == mLastNow)
			return;
		mLastNow = now;
		if (0 < now && s_onRefreshNow != null)
			s_onRefreshNow(now);
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	private static long CurrentNow()
	{
		return FriendManager.instance != null && FriendManager.instance.myData != null ? FriendManager.instance.myData.now : 0;
	}
}
