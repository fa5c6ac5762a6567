/*
 * Moves an AI character while it has no target. With one patrol point it wanders at random around
 * that point, walking back when farther than patrolDist; with several points it walks them as a
 * route. Waits between moves come from patrolInterval. With firstAttack or objectattack set, a
 * found target ends patrolling through GotoTargetedState. Update does nothing while the AI is
 * disabled or a stage animation plays.
 */
using UnityEngine;

public class Patrol : State {
	private float remainTime_						= 0f;
	
	/// <summary>
	/// True when a move was issued with no wait time; it blocks another random move until the
	/// destination is reached.
	/// </summary>
	private bool bWaitingDestination			= false;
	/// <summary>
	/// Starts at 1, so the first route leg heads for the second point; it wraps to 0 after the last
	/// point.
	/// </summary>
	private int	 pointIndex_						= 1;


	protected override void Start() {
		StateType = STATETYPE.PATROL;
		// Only LiPin plays appear here, and PlayDefaultAni skips LiPin so appear is not replaced
		// on enable.
		if(_aniCtrl.IsExist("appear")) {
			if(SharedData.GetGameMode(-1) == GameMode.LiPin) {
				_aniCtrl.Play("appear");
			}
		}
	}
		
	private void OnEnable() {
		PlayDefaultAni();
		_ai.StopNavMeshAgent();
		if(null != _navAgent) {
	   		_navAgent.speed = (_ai.data.walkSpeed + _ai.data.addSpeed) * _ai.status.move_speed;
		}
		remainTime_ = CommonUtil.GetRandomValue(_ai.data.patrolInterval);
	}

	private void OnDisable() {
	}
	
	private void PlayDefaultAni() {
		if(SharedData.GetGameMode(-1) == GameMode.LiPin) {
			return;
		}
		if(_aniCtrl.IsExist("wait")) {
			_aniCtrl.PlayWithCheckLoop("wait", false);
		}
		else {
			_aniCtrl.PlayWithCheckLoop("idle", false);
		}
	}
	
	private void Update() {
		if(null != _ai) {
			if(false == _ai.AIEnable) { return; }
		}

		//演出中は、動かさない
		if(StageAnimationUI.IsPlaying()) {
			return;
		}

		// With one patrol point, the character wanders around patrolPoints[0] instead of walking a
		// route; with none it does not wander.
		if(_ai.data.patrolPoints.Length <= 1) {
			if(_ai.data.firstAttack) {
				GameObject target = _ai.FindClosestTarget(_ai.data.sight);
				if (null != target) {
					_ai.GotoTargetedState(target,false);
				}
			}
			else if(0 < _ai.data.objectattack) {
				if(null == _ai.targetObject) {
					GameObject targetObject = _ai.FindCharacterId(_ai.data.objectattack);
					if(null != targetObject) {
						_ai.GotoTargetedState(targetObject,false);
					}
				}
			}
			
			if(0 < remainTime_) {
				remainTime_ -= Time.deltaTime;
			}
			else if(false == bWaitingDestination && 0 < _ai.data.patrolDist && 0 < _ai.data.patrolPoints.Length) {
				GameObject pointObject = LevelRoundData.instance.GetRegenPoint(_ai.data.patrolPoints[0]);
				// Compares squared distances. Outside patrolDist the character heads back to the
				// point; inside it picks a random spot 0.6 to patrolDist away.
				if((_ai.GetPosition() - pointObject.transform.position).sqrMagnitude > _ai.data.patrolDist*_ai.data.patrolDist) {
					MoveToPosition(pointObject.transform.position);
				}
				else {
					MoveToRandomPosition(Random.Range(0.6f, _ai.data.patrolDist));
				}

				float interval = CommonUtil.GetRandomValue(_ai.data.patrolInterval);
				if(interval > 0) {
					// Adding instead of assigning keeps the overshoot: remainTime_ −0.02 plus an
					// interval of 2 gives 1.98.
					remainTime_ += interval;
					bWaitingDestination = false;
				}
				else {
					bWaitingDestination = true;
				}
			}
			
			// Arrival also clears the wait block, so the next interval can start a new move.
			if(IsReachedToDestination()) {
				bWaitingDestination = false;
				PlayDefaultAni();
			}
		}
		else {
			if(_ai.data.firstAttack) {
				GameObject target = _ai.FindClosestTarget(_ai.data.sight);
				if (null != target) {
					_ai.GotoTargetedState(target,false);
				}
			}

			if(0 < remainTime_) {
				remainTime_ -= Time.deltaTime;
				if(remainTime_ <= 0) {
					MoveToNextPoint();
				}
			}
			else if(IsReachedToDestination()) {
				// Arrival at a route point waits a random interval, or moves straight on when that
				// interval is zero or less.
				float interval = CommonUtil.GetRandomValue(_ai.data.patrolInterval);
				if(interval > 0) {
					PlayDefaultAni();
					remainTime_ += interval;
				}
				else {
					MoveToNextPoint();
				}
			}
		}
	}

	private void MoveToRandomPosition(float dist) {
		if(dist <= 0){
			return;
		}
		if(false == _aniCtrl.IsPlaying("walk")) {
			_aniCtrl.Play("walk");
		}


		Vector3 destPos;
		NavMeshHit hit;
		int retry = 10;
		do {
			// Random headings are retried, 10 at most, until a point within 1 unit of the NavMesh is
			// found; with none the character keeps its place. The raw point, not hit.position,
			// becomes the destination.
			if(0 > --retry) {
				return;
			}
			destPos = _ai.GetPosition() + Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.right * dist;
		} while(false == NavMesh.SamplePosition(destPos, out hit, 1.0f, 1));

		if(null != _navAgent) {
			_navAgent.SetDestination(destPos);
		}
	}
	/// <summary>
	/// 
	/// </summary>
	/// <param name="position">Position.</param>
	private void MoveToPosition(Vector3 position)
	{
		if(false == _aniCtrl.IsPlaying("walk")) {
			_aniCtrl.Play("walk");
		}
		
		if(null != _navAgent) {
			_navAgent.SetDestination(position);
		}
	}

	private void MoveToNextPoint() {
		if(false == _aniCtrl.IsPlaying("walk")) {
			_aniCtrl.Play("walk");
		}
		
		int[] pointIDs = _ai.data.patrolPoints;
		GameObject pointObject = null;
		if(_ai.data.patrolOnce) {
			// With patrolOnce, each leg targets the last point, so the character walks there and
			// stays.
			pointIndex_ = pointIDs.Length - 1;
			pointObject = LevelRoundData.instance.GetRegenPoint(pointIDs[pointIndex_]);
		}
		else {
			if (pointIndex_ >= pointIDs.Length) {
				pointIndex_ = 0;
			}
			pointObject = LevelRoundData.instance.GetRegenPoint(pointIDs[pointIndex_]);
			++pointIndex_;
		}
		if(null != _navAgent) {
			_navAgent.SetDestination(pointObject.transform.position);
		}
	}

	private bool IsReachedToDestination() {
		if(null != _navAgent) {
			if(false == _navAgent.pathPending) {
				if(_navAgent.pathStatus == NavMeshPathStatus.PathComplete) {
					if(_navAgent.remainingDistance <= 0.3f) {
						return(true);
					}
				}
			}
		}
		return(false);
	}
}
