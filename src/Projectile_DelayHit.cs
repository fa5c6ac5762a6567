/*
 * Projectile variant used for DelayHit entries, replacing several per-frame steps of the base
 * Projectile. When its destroy timer runs out, it fires OnHit before enabling the destroy object.
 * It counts down stay timers and keeps trigger projectiles on their caster or target, ending them
 * when that unit dies or is deactivated. It moves in a straight line, along a waypoint path, or
 * toward a target in the horizontal plane.
 */
using UnityEngine;

public class Projectile_DelayHit : Projectile 
{	
	protected override bool UpdateDestroyTime()
	{
		// The timer runs unless the projectile is in the Hit state, has hit, and is set to be
		// destroyed on hit.
		if( state != Proj_State.Hit || isHit == false || hitDestroy == false )
		{
			if(_destroyTime > 0)
			{
				_destroyTime -= Time.deltaTime;
				if(_destroyTime <= 0 )
				{
					//projectile destroy 시 마다 hit 던전 연출이 중단되는 문제가 생겨서 여기서도 호출!
					OnHit();
					EnableDestroyObj();
				}
			}
		}
		
		return true;
	}
	
	protected override bool UpdatePosition_Process_StayTime( float dt )
	{
		if( stayTime > 0)
		{
			stayTime -= dt;
			return false;
		}
		return true;
	}
	
	protected override bool UpdatePosition_Process_HitStayTime( float dt )
	{
		if( hitStayTime > 0)
		{
			hitStayTime -= dt;
			return false;
		}
		return true;
	}
	
	protected override bool UpdatePosition_Process_SpeedZero()
	{
		// Only ignoreRotate trigger entries are snapped to the followed object's position; the
		// others are not moved here.
		if( data.trigger )
		{
			GameObject target = null;
			if(data_.casterChase)
			{
				target = hitter_;
			}
			else if(data_.targetChase)
			{
				target = target_;
			}
			
			if(null != target)
			{
				if(data_.ignoreRotate)
				{
					transform_.position = target.transform.position;
				}
			}

			AI ai = null;
			if( data_.casterChase )
			{
				ai = hitData_.ai;
			}
			else if( data_.targetChase )
			{
				ai = ( null != target ? target.GetComponent<Unit>().AI : null );
			}
			
			if( null != ai )
			{
				if( ai.IsDead() || ( ai.cachedRootGameObject.activeInHierarchy == false ) )
				{
					state = Proj_State.Destroy;
					return false;
				}
			}
		}
		return true;
	}
	
	protected override bool UpdatePosition_Process_Straight( float dt )
	{
	 	// Moves speed times dt along the current forward direction, since the destination is
	 	// always one unit ahead.
	 	Vector3 pos = realPosition;
		Vector3 destPos = realPosition + transform_.forward;
		realPosition = Vector3.MoveTowards(pos, destPos, speed * dt);
		Vector3 finalPos = GetFinalPosition(realPosition);
		transform_.position = finalPos;
		return true;
	}
	
	protected override bool UpdatePosition_Process_posPath( float dt )
	{
		// Reaching the end of posPath marks the projectile Destroyed; an empty path ends it on the
		// first step.
		if( data_.posPath.Count == pathIdx)
		{
			state = Proj_State.Destroyed;
			return false;
		}
		
		Vector3 currPos = base.transform.position;
		Vector3 destPos = data_.posPath[pathIdx];

		Vector3 newPos = Vector3.MoveTowards(currPos, destPos, speed * dt);
		transform_.position = newPos;
		
		// The distance is measured from the position before this step's move, so the index
		// advances on a frame that starts within 1 unit of the waypoint.
		float distance = Vector3.Distance( currPos, destPos);
		if (distance < 1.0f) {
			pathIdx++;
		}

		
		return true;
	}
	
	protected override bool UpdatePotision_Process_Target( float dt )
	{
		Vector3 pos = realPosition;
		Vector3 destPos = target_.transform.position;		
		
		Vector3 prePos = transform_.position;
		if( data_.savedPosition )
		{
			destPos = targetPosition_;
		}
		destPos.y = pos.y; //y축은 고려하지 않음
		
		realPosition = Vector3.MoveTowards(pos, destPos, speed * dt);
		Vector3 finalPos = GetFinalPosition(realPosition);		
		transform_.position = finalPos;
		
		#region 타겟과 충돌 체크
		if (hitIntervalTime <= 0)
		{
			if (data_.selfHitCheck && IsInRange(data_.range))
			{
			}
			
			Vector3 diff = destPos - pos;
			// The rotation changes only when the target is at least about 0.32 units away (squared
			// distance 0.1), so LookRotation is not given a near-zero step.
			if (diff.sqrMagnitude >= 0.1f)
			{
				transform_.rotation = Quaternion.LookRotation(finalPos - prePos);
			}
		}
		#endregion
		return true;
	}
}
