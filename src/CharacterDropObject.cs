using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object a character's skill dropped on the field (made by CharacterDropObjectManager). Once
/// its flight time has passed, the first character of the owner's side or of the other side that
/// comes within its radius picks it up (EatPlayer, EatEnemy); then, or when its life time runs
/// out, it is removed.
/// </summary>
public class CharacterDropObject : MonoBehaviour
{
	public long instanceID;
	public CharacterDropObjectData data;
	public AI ownerAI;
	public DropObjectState state = DropObjectState.IDLE;

	private float createTime_;

	public virtual void Create(CharacterDropObjectData _data, long _instanceID, AI _ownerAI, ref DropObjectServerInfo a_serverInfo)
	{
		data = _data;
		instanceID = _instanceID;
		ownerAI = _ownerAI;
		state = DropObjectState.IDLE;
		createTime_ = Time.time;
		gameObject.name = "DropObject_" + data.name + "_" + instanceID;

		// A position given by the server wins; otherwise the one made here is handed back.
		if (a_serverInfo.m_originPos.sqrMagnitude <= 0.0f)
		{
			a_serverInfo.m_originPos = ownerAI.GetPosition() + ownerAI.GetRotation() * data.startPos;
		}
		gameObject.transform.position = a_serverInfo.m_originPos;

		if (null != data.prefab)
		{
			GameObject look = (GameObject)Instantiate(data.prefab);
			look.transform.parent = gameObject.transform;
			look.transform.localPosition = Vector3.zero;
		}
	}

	void LateUpdate()
	{
		if (state != DropObjectState.IDLE || null == ownerAI || null == LevelManager.instance)
		{
			return;
		}

		float elapsed = Time.time - createTime_;
		if (data.lifeTime > 0.0f && elapsed >= data.lifeTime)
		{
			Finish();
			return;
		}
		if (elapsed < data.startObjectTime)
		{
			return;
		}

		AI target;
		if (data.eatPlayer && null != (target = FindTarget(TargetHitType.Ally)))
		{
			EatPlayer(target);
		}
		else if (data.eatEnemy && null != (target = FindTarget(TargetHitType.Enemy)))
		{
			EatEnemy(target);
		}
	}

	AI FindTarget(TargetHitType side)
	{
		List<AI> list = LevelManager.instance.GetTargetAIList(ownerAI, side);
		if (null == list)
		{
			return null;
		}
		Vector3 pos = gameObject.transform.position;
		for (int i = 0; i < list.Count; i++)
		{
			AI ai = list[i];
			if (null == ai || ai.IsDead())
			{
				continue;
			}
			Vector3 d = ai.GetPosition() - pos;
			d.y = 0.0f;
			if (d.magnitude <= data.radius)
			{
				return ai;
			}
		}
		return null;
	}

	/// <summary>A character of the owner's side picked it up.</summary>
	public virtual void EatPlayer(AI targetAI)
	{
		Finish();
	}

	/// <summary>A character of the other side picked it up.</summary>
	public virtual void EatEnemy(AI targetAI)
	{
		Finish();
	}

	protected void Finish()
	{
		state = DropObjectState.END;
		CharacterDropObjectManager.instance.Delete(instanceID);
	}
}
