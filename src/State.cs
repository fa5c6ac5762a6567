using UnityEngine;

/// <summary>
/// Base of the states an AI switches between (Idle, Hit, Patrol ...). Each state is a component on
/// its own child object of the AI; the AI enables the current state and disables the others.
/// </summary>
public class State : MonoBehaviour
{
	protected AI _ai;

	/// <summary>Which state this is, set by the state's Start.</summary>
	public STATETYPE StateType { get; protected set; }

	protected AnimationController _aniCtrl { get { return _ai != null ? _ai._aniCtrl : null; } }

	protected NavMeshAgent _navAgent { get { return _ai != null ? _ai._navAgent : null; } }

	/// <summary>
	/// A state starts switched off: AI.SetState turns on one state at a time, and ignores a state
	/// that is already on.
	/// </summary>
	protected virtual void Awake()
	{
		enabled = false;
	}

	public virtual void Init(AI ai)
	{
		_ai = ai;
	}

	protected virtual void Start()
	{
	}

	protected Vector3 GetPosition()
	{
		return _ai.GetPosition();
	}
}
