/*
 * Makes a pet follow the local player's AI in the listed game modes, walking to a point distance
 * units behind the player's facing. Once it has arrived and the player is near or dead, it turns
 * to face the player and plays idle motions chosen at random. In other modes it always idles in
 * place. Disabled control stops the agent and plays wait or idle.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティメンバー追尾状態
/// パーティメンバーの場合を想定しているが、汎用性ありそう？
/// </summary>
public class PetMove : State {
	/// <summary>
	/// Time of the last random motion pick. It is 0 after walking, so the first pick after stopping
	/// plays only wait or idle.
	/// </summary>
	private float		m_fStartTime					= 0f;
	public float distance								= 3f;
	/// <summary>
	/// Seconds after m_fStartTime before the next pick.
	/// </summary>
	private float		m_delayTime						= 0;

	AI					m_targetAI;
	List<string>		m_aniNames						= new List<string>();
	private Vector3		m_dest							= Vector3.zero;

	protected override void Start() {
		StateType = STATETYPE.PETMOVE;
	}
	
	private void OnEnable() {
		if(null != _navAgent) {
			_navAgent.updatePosition = false;
		}
		SetIdleAnimation();
	}
	
	private void OnDisable() {
	}

	private void Update() {
		if(null != _ai) {
			if(false == _ai.IsMovable()) {
				return;
			}
			if(false == LevelManager.instance.isControlEnabled()) {
				_navAgent.updatePosition = false;
				_ai.StopNavMeshAgent(true);
				SetIdleAnimation();
				return;
			}
			m_targetAI	= null;

			GameMode gameMode = SharedData.GetGameMode(-1);

			if(gameMode == GameMode.Main 
			|| gameMode == GameMode.Frontier
			|| gameMode == GameMode.DespairWorld
			|| gameMode == GameMode.Heaven
			|| gameMode == GameMode.Crack
			|| gameMode == GameMode.Defence
			|| gameMode == GameMode.Orient
			|| gameMode == GameMode.EventDungeon
			|| gameMode == GameMode.GoldCrack
			|| gameMode == GameMode.Borderline
			|| gameMode == GameMode.Ordeal
			|| gameMode == GameMode.Chaos
			|| SharedData.IsChanceLand_NotUnderTemple()) 
			{
				m_targetAI = LevelManager.instance.GetMyPlayerAI();
				// Keeps walking while the path is unfinished, or while a living player is farther
				// than distance + 0.5 units.
				if(null != m_targetAI && (false == IsReachedToDestination() || (false == m_targetAI.IsDead() && false == CheckPlayerDistance(m_targetAI,distance + 0.5f)))) {
					// A player at (0,0,0) facing +z with distance 3 gives (0,0,−3).
					m_dest = m_targetAI.cachedRootTransform.position - m_targetAI.cachedRootTransform.forward * distance;
					_ai.SetTargetObject(null, -1, false,false);
					_aniCtrl.Play("walk");
					_navAgent.updatePosition = true;
					_navAgent.SetDestination(m_dest);
					_navAgent.speed = GetWalkSpeed(m_targetAI, m_targetAI.cachedRootTransform.position, m_dest) * m_targetAI.status.move_speed;
					m_fStartTime = 0f;
				}
				else {
					RotateToTarget(m_targetAI);
					_navAgent.updatePosition = false;
					_ai.StopNavMeshAgent(true);
					SetRandomAnimation();
				}
			}
			else {
				_navAgent.updatePosition = false;
				_ai.StopNavMeshAgent(true);
				SetRandomAnimation();
			}
		}
	}

	public void RotateToTarget(AI targetAI){
		if(null != targetAI){
			Vector3 dir = targetAI.cachedRootTransform.position - _ai.cachedRootTransform.position;
			// Only turns when more than one unit apart.
			if(1f < dir.sqrMagnitude){
				_ai.cachedRootTransform.localRotation = Quaternion.LookRotation(dir.normalized,Vector3.up);
			}
		}
	}

	private void SetIdleAnimation() {
		if(null != _aniCtrl) {
			string aniName = "wait";
			if(false == _aniCtrl.IsExist(aniName)) {
				aniName = "idle";
			}
			if(false == _aniCtrl.IsPlaying(aniName)) {
				_aniCtrl.PlayWithCheckLoop(aniName, false);
			}
		}
	}

	private void SetRandomAnimation() {
		if(null != _aniCtrl) {
			if(m_fStartTime + m_delayTime < Time.time) {
				m_aniNames.Clear();
				if(0f < m_fStartTime) {
					// rand runs from 1 to 100. With both motions present, 20% play sleep then
					// succ, 40% play succ, and 40% play neither before wait or idle.
					int rand = Random.Range(1, 101);
					if(true == _aniCtrl.IsExist("sleep") && rand <= 20) {
						m_aniNames.Add("sleep");
						m_aniNames.Add("succ");
					}
					else if(true == _aniCtrl.IsExist("succ") && rand <= 60) {
						m_aniNames.Add("succ");
					}
				}
				if(true == _aniCtrl.IsExist("wait")) {
					m_aniNames.Add("wait");
				}
				else {
					m_aniNames.Add("idle");
				}
				m_delayTime = 0f;
				// The first motion plays now and the rest are queued. The delay sums the queued
				// lengths plus 3 s, so sleep, a 2 s succ and a 1 s wait give a 6 s delay.
				for(int index = 0; index < m_aniNames.Count; ++index) {
					if(0 == index) {
						if(false == _aniCtrl.IsPlaying(m_aniNames[index])) {
							_aniCtrl.PlayWithCheckLoop(m_aniNames[index], false);
						}
					}
					else {
						_aniCtrl.PlayQueued(m_aniNames[index], false);
						m_delayTime += _aniCtrl.GetAnimationLength(m_aniNames[index]);
					}
				}
				m_fStartTime = Time.time;
				m_delayTime += 3;
			}
		}
	}

	bool IsReachedToDestination() {
		if(false == _navAgent.pathPending) {
			if(_navAgent.pathStatus == NavMeshPathStatus.PathComplete) {
				// Arrival needs 0.2 units, tighter than the 0.3 used by PartyMove and Patrol.
				if(_navAgent.remainingDistance <= 0.2f) {
					return(true);
				}
			}
		}
		return(false);
	}

	bool CheckPlayerDistance(AI targetAI, float fDistance) {
		float fLength	= (_ai.cachedRootTransform.position-targetAI.cachedRootTransform.position).sqrMagnitude;
		if(fLength <= fDistance*fDistance) {
			return(true);
		}
		return(false);
	}

	private void SetDestination(Vector3 dest)
	{
		_ai.SetTargetObject(null, -1, false,false);
	}

	private float GetWalkSpeed(AI targetAI, Vector3 dest, Vector3 newDest)
	{
		if(null != targetAI) {
			// From Update, dest is the player's own position, so playerSqrDistance is 0. The
			// player's walkSpeed is therefore used unless the pet already stands on newDest.
			float playerSqrDistance	= (targetAI.cachedRootTransform.position - dest).sqrMagnitude;
			float newSqrDistance	= (GetPosition() - newDest).sqrMagnitude;
			if(playerSqrDistance < newSqrDistance) {
				return(targetAI.data.walkSpeed );
			}
			else {
				return(_ai.data.walkSpeed - 2.0f);
			}
		}else {
			return _ai.data.walkSpeed;
		}
	}
	private void SetTargetObject(GameObject targetObject) {}
}
