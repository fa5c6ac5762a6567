/*
 * Runs a drop object that arcs from where it spawns to a landing point, then applies buffs or a
 * hit to whoever picks it up. Create fixes the landing point: it reuses one already stored in the
 * server info or derives one from the owner's position, facing and a randomized offset. It writes
 * that point back and faces the object along the ground path. While IDLE, each frame interpolates
 * across the ground over startObjectTime seconds, pulls back to a navmesh hit and adds a
 * sine-shaped height. Players get the buffs whose target condition passes; enemies are sent into a
 * hit state.
 */
using UnityEngine;

public class DropObject_MovableBuff : CharacterDropObject
{
	Vector3 originPos;			// 원래위치
	Vector3 finalDestPos;		// 최종위치
	float final_Y_Velocity;		// Y방향 Velocity
	float startTime;			// 생성된 시간

	public override void Create( CharacterDropObjectData _data , long _instanceID , AI _ownerAI, ref DropObjectServerInfo a_serverInfo)
	{
		base.Create( _data, _instanceID, _ownerAI, ref a_serverInfo);

		originPos = gameObject.transform.position;

		// A zero vector counts as no stored landing point. A non-zero one is reused instead of
		// rolling a new random offset.
		if(a_serverInfo.m_finalpos.sqrMagnitude > 0.0f) // 서버에 정해진 정보가 있다.
		{
			finalDestPos = a_serverInfo.m_finalpos;
		}
		else
		{
			// destPos is relative to the owner. It is rotated by the owner's facing and added to
			// the owner's position.
			finalDestPos = _ownerAI.GetPosition() + ownerAI.GetRotation() * GetFinalDestPos();
		}

		// Written back through the ref so the caller's info keeps the chosen landing point.
		a_serverInfo.m_finalpos = finalDestPos;
		final_Y_Velocity = GetFinal_Y_Velocity();

		Vector3 endPoint = new Vector3(finalDestPos.x , 0.0f , finalDestPos.z);
		Vector3 originPoint = new Vector3( originPos.x , 0.0f , originPos.z );
		// Both points are flattened to y 0, so the object only turns about the vertical axis
		// toward where it lands.
		gameObject.transform.rotation = Quaternion.LookRotation( endPoint - originPoint );
		startTime = Time.time;
	}
	
	Vector3 GetFinalDestPos()
	{
		// rDestPos가 0이면 destPos를 반환한다.
		if( data.rDestPos == Vector3.zero )
		{
			return data.destPos;
		}

		// random 판정용
		Vector3 randed = new Vector3(Random.Range(-data.rDestPos.x, data.rDestPos.x), Random.Range(-data.rDestPos.y, data.rDestPos.y), Random.Range(-data.rDestPos.z, data.rDestPos.z));
		// Each axis gets an independent uniform offset within plus or minus its rDestPos
		// component. For example, destPos (0,0,5) with rDestPos (1,0,0) lands anywhere from x -1
		// to x 1 at z 5.
		return data.destPos + randed;
	}

	float GetFinal_Y_Velocity()
	{
		// 0이면 y_Velocity를 반환한다.
		if( data.ramdom_Y_Velocity == 0.0f )
		{
			return data.y_Velocity;
		}	
		// For example, y_Velocity 3 with ramdom_Y_Velocity 1 gives a peak height anywhere between
		// 2 and 4.
		return data.y_Velocity + Random.Range( -data.ramdom_Y_Velocity, data.ramdom_Y_Velocity );
	}

	void Update()
	{
		if( state == DropObjectState.IDLE )
		{
			UpdatePosition();
		}
	}
	
	void UpdatePosition()
	{
		// Movement pauses while the owner is missing or its NavMeshAgent is disabled. startTime is
		// not shifted, so on resuming the object jumps to where the elapsed time places it.
		if(null == ownerAI || false == ownerAI._navAgent.enabled)
		{
			return;
		}

		float elapsedTime = Time.time - startTime;
		// Lerp clamps its factor to 0..1, so once startObjectTime has passed the ground position
		// stays at finalDestPos.
		Vector3 newPos = Vector3.Lerp( originPos, finalDestPos, elapsedTime/data.startObjectTime);

		// 이동하려는 pos에 navMesh의 raycast가 히트한다면 그에 맞게 pos의 값을 변경한다.
		NavMeshHit hit;
		// The agent traces toward newPos on the navmesh. If the trace stops at an edge, newPos is
		// pulled back to that boundary point.
		if( ownerAI._navAgent.enabled && ownerAI._navAgent.Raycast( newPos, out hit ) )
		{
			newPos = hit.position;
		}

		UpdatePositionY( elapsedTime, ref newPos );
		gameObject.transform.position = newPos;
	}

	void UpdatePositionY(float elapsedTime, ref Vector3 pos)
	{
		// Height follows sin(pi times t), with t clamped to 0..1. It is 0 at spawn,
		// final_Y_Velocity at the midpoint and 0 again on landing. For example, halfway with
		// final_Y_Velocity 3 adds 3.
		float y_delta = Mathf.Sin( Mathf.Clamp01(elapsedTime / data.startObjectTime)* Mathf.PI ) * (final_Y_Velocity);
		pos.y += y_delta;
	}

	public override void EatPlayer(AI targetAI)
	{
		// buff를 건다.
		HitData hitData = GetHitData();
		if(null != hitData)
		{
			for(int i=0; i<hitData.subBuffDatas.Count; i++)
			{
				BuffData bd = hitData.subBuffDatas[i];
				// Only buffs whose target condition passes for this target are handed to its skill
				// manager.
				if(bd.CheckTargetCodition(hitData.ai, targetAI))
				{
					targetAI._skillManager.AddBuff(ref bd);
				}
			}
		}

		base.EatPlayer(targetAI);
	}

	public override void EatEnemy(AI targetAI)
	{
		// 넉백이 있을지 모르므로 self buff는 유화 않음
		HitData hitData = GetHitData();
		if(null != hitData)
		{
			// Enemies get no direct buffs; the hit data carrying damage values and buffs is passed
			// to their hit state instead.
			targetAI.GotoHitStateByDropObject(ownerAI.cachedRootGameObject, hitData);
		}

		base.EatEnemy(targetAI);
	}

	HitData GetHitData()
	{
		// A fresh HitData is built for each pickup. Every BuffData is copied and given the owner
		// as caster, so the definition's buffs are never modified.
		HitData hitData = new HitData();
		hitData.isCharacterDropObject = true;
		hitData.damageMul = data.damageMul;
		hitData.damageRate_byMaxHP = data.damageRate_byMaxHP;

		for(int i=0; i<data.buffData.Length; i++)
		{
			BuffData bd = new BuffData(data.buffData[i]);
			bd.SetCaster(ownerAI);
			hitData.subBuffDatas.Add( bd );
		}

		return hitData;
	}
}
