/*
 * Animates a single crack reward. It arcs from the monster to a landing spot, then homes in on a
 * follow target and counts as collected on reaching or touching it. ChangeState drives a small
 * state machine: it swaps the per-frame update delegate, resets the timer and speed, and runs
 * one-off entry actions. When collected in Crack mode, a reward is recorded for the level where
 * the crack dropped. A sound then plays, and the object destroys itself about two seconds later.
 */
using UnityEngine;
using System;
[AddComponentMenu("Script/Level/DroppedCrack")]
public class DroppedCrack : MonoBehaviour
{
	private enum STATE
	{
		NONE = 0,
		DROP,
		EATABLE,
		EAT,
		EATEN
	}

	private delegate void UpdateState();
	/// <summary>
	/// The arc's 6.3 t² term is half of this value, and the 25.2 in the landing time is twice it.
	/// </summary>
	private const float GRAVITY = 12.6f;

	private Vector3 m_start;
	private Vector3 m_dest;
	private GameObject m_followTarget;

	private float m_speed;
	private float m_delta;

	private float v0_;
	private float m_time;

	private STATE m_state;

	private int m_currentLevel;
	private UpdateState m_updateState;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(null != m_updateState)
		{
			m_time += Time.deltaTime;
			m_updateState();
		}
	}

	public void SetDrop(Vector3 start, Vector3 dest, GameObject followtarget = null)
	{
		// Captured at drop time, so the reward is credited to this level even if currentLevel
		// changes later.
		m_currentLevel = LevelManager.instance.currentLevel;
		
		m_start = start;
		m_dest = dest;

		v0_ = UnityEngine.Random.Range(4f, 10f);
		// This is the positive root of v0 t − 6.3 t² = dest.y − start.y. Example: v0 = 8 with
		// equal heights gives 16/12.6 ≈ 1.27 s, so m_speed ≈ 0.79 per second.
		float udtime = (v0_ + Mathf.Sqrt((v0_ * v0_) + 25.2f * (m_start.y - m_dest.y))) / GRAVITY;

		m_followTarget = followtarget;

		ChangeState(STATE.DROP);

		// Set after the change of state, which resets m_speed.
		m_speed = (1f / udtime);
	}

	private void ChangeState(STATE state)
	{
		// Asking for the current state again does nothing.
		if(m_state != state)
		{
			m_state = state;
			m_updateState = null;
			
			m_time = 0f;
			m_speed = 0f;
			
			switch(m_state)
			{
			case STATE.DROP:
				this.gameObject.SetActive(true);
				AudioManager.PlaySFX("ui_crack_01");
				m_updateState += UpdateStateDrop;
				break;
			case STATE.EATABLE:
				m_updateState += UpdateStateEatAble;
				break;
			case STATE.EAT:
				if(SharedData.GetGameMode() == GameMode.Crack)
				{
					SharedData.AddCrackReward(m_currentLevel);
					int crackCount = SharedData.GetCrackRewardCount(LevelManager.instance.currentLevel);
				}
				AudioManager.PlaySFX("ui_crack_02");
				m_speed = 0.1f;
				// EAT is transient and moves straight on to EATEN, so no update delegate is ever
				// set for it.
				ChangeState(STATE.EATEN);
				break;
			case STATE.EATEN:
				m_updateState += UpdateStateEaten;
				break;
			}
		}
	}

	private void UpdateStateDrop()
	{
		//time to y.
		float y = v0_ * m_time - 6.3f * m_time * m_time;
		// The height is measured from start.y, and Vector3.Lerp clamps m_delta at 1, so the object
		// waits over dest horizontally until the arc returns to start height.
		if (0f < y) 
		{
			m_delta += m_speed * Time.deltaTime;

			Vector3 p = Vector3.Lerp(m_start, m_dest, m_delta);
			p.y = y + m_start.y;
			transform.position = p;
		}
		else 
		{
			v0_ = 0;
			y = 0;
			m_time = 0;
			
			ChangeState(STATE.EATABLE);
		}
	}

	private void UpdateStateEatAble()
	{
		if(null != m_followTarget)
		{
			Vector3 to = (m_followTarget.transform.position - transform.position);
			to.Normalize();
			// A normalized vector has squared length 1, or 0 when it lies exactly on the target,
			// so this falls through only on exact overlap.
			if(0.1f <= to.sqrMagnitude)
			{
				// Homing speed eases in along a sine over three seconds, rising from 0 to 1 unit
				// per frame, since it is not scaled by deltaTime.
				float speedTime = Mathf.Clamp01(m_time / 3f);
				m_speed = Mathf.Sin((Mathf.PI * 0.5f) * speedTime);
				transform.position += (to * m_speed);
			}
			else
			{
				ChangeState(STATE.EAT);
			}
		}
	}

	private void UpdateStateEaten()
	{
		if(2f < m_time)
		{
			ChangeState(STATE.NONE);
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(null != m_followTarget && other.gameObject == m_followTarget)
		{
			if(STATE.EATABLE == m_state)
			{
				ChangeState(STATE.EAT);
			}
		}
	}

	/// <summary>
	/// Stay repeats the enter check so a target already inside the trigger when the crack becomes
	/// eatable still collects it.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
}
