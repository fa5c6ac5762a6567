using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A battle camera driven by numbered states. Each state may last a set time; when it runs out the
/// observers hear OnStateTimerEnd(state). The camera follows its target at the offset it had when
/// put in the scene.
/// </summary>
public class BaseCamera : MonoBehaviour
{
	/// <summary>Seconds each state lasts, by state number; a state beyond the list or of 0 s never ends.</summary>
	public float[] stateTimes = new float[] { 3f, 0f, 3f };
	/// <summary>How much of the way to the target the camera covers each second.</summary>
	public float followSpeed = 5f;
	public Vector3 offset = new Vector3(0f, 9f, -9f);

	protected Transform target;
	protected int state = -1;
	protected float stateTimer;
	protected bool stateTiming;
	readonly List<ICameraObserver> observers = new List<ICameraObserver>();

	public void AddObserver(ICameraObserver observer)
	{
		if (observer != null && !observers.Contains(observer))
			observers.Add(observer);
	}

	public void ClearObserver()
	{
		observers.Clear();
	}

	public int GetStateNumber()
	{
		return state;
	}

	public void SetState(int newState)
	{
		state = newState;
		stateTimer = newState >= 0 && newState < stateTimes.Length ? stateTimes[newState] : 0f;
		stateTiming = stateTimer > 0f;
	}

	public void SetTarget(Transform newTarget)
	{
		target = newTarget;
	}

	public bool IsTarget(Transform t)
	{
		return t != null && target == t;
	}

	/// <summary>
	/// The level's opening view: the camera looks at the start point in state 0. With no observer
	/// added, the level manager (when it watches cameras) hears the state's end.
	/// </summary>
	public virtual void SetStartTarget()
	{
		if (observers.Count == 0 && LevelManager.instance is ICameraObserver)
			AddObserver((ICameraObserver)LevelManager.instance);
		GameObject start = LevelManager.instance != null ? LevelManager.instance.GetStartPoint() : null;
		if (start != null)
			target = start.transform;
		SetState(0);
	}

	/// <summary>Called when the current state's time runs out, before the observers hear of it.</summary>
	protected virtual void OnStateEnd(int endedState)
	{
	}

	protected virtual Vector3 TargetPosition()
	{
		return target != null ? target.position : transform.position - offset;
	}

	protected virtual float OffsetScale()
	{
		return 1f;
	}

	protected virtual void Update()
	{
		if (!stateTiming)
			return;
		stateTimer -= Time.deltaTime;
		if (stateTimer > 0f)
			return;
		stateTiming = false;
		int ended = state;
		OnStateEnd(ended);
		foreach (ICameraObserver observer in observers.ToArray())
			observer.OnStateTimerEnd(ended);
	}

	protected virtual void LateUpdate()
	{
		if (target == null)
			return;
		Vector3 goal = TargetPosition() + offset * OffsetScale();
		transform.position = Vector3.Lerp(transform.position, goal, Mathf.Clamp01(Time.deltaTime * followSpeed));
	}
}
