using UnityEngine;

/// <summary>
/// Drop object that appears where it lands (data.destPos from the owner, with its spread) and
/// stays there: it buffs the ally or hits the enemy who picks it up.
/// </summary>
public class DropObject_FixedPosBuff : CharacterDropObject
{
	public override void Create(CharacterDropObjectData _data, long _instanceID, AI _ownerAI, ref DropObjectServerInfo a_serverInfo)
	{
		base.Create(_data, _instanceID, _ownerAI, ref a_serverInfo);

		if (a_serverInfo.m_finalpos.sqrMagnitude <= 0.0f)
		{
			Vector3 spread = new Vector3(Random.Range(-data.rDestPos.x, data.rDestPos.x), Random.Range(-data.rDestPos.y, data.rDestPos.y), Random.Range(-data.rDestPos.z, data.rDestPos.z));
			a_serverInfo.m_finalpos = ownerAI.GetPosition() + ownerAI.GetRotation() * (data.destPos + spread);
		}
		gameObject.transform.position = a_serverInfo.m_finalpos;
	}

	public override void EatPlayer(AI targetAI)
	{
		for (int i = 0; i < data.buffData.Length; i++)
		{
			BuffData bd = new BuffData(data.buffData[i]);
			bd.SetCaster(ownerAI);
			if (bd.CheckTargetCodition(ownerAI, targetAI))
			{
				targetAI._skillManager.AddBuff(ref bd);
			}
		}
		base.EatPlayer(targetAI);
	}

	public override void EatEnemy(AI targetAI)
	{
		HitData hitData = new HitData();
		hitData.isCharacterDropObject = true;
		hitData.damageMul = data.damageMul;
		hitData.damageRate_byMaxHP = data.damageRate_byMaxHP;
		for (int i = 0; i < data.buffData.Length; i++)
		{
			BuffData bd = new BuffData(data.buffData[i]);
			bd.SetCaster(ownerAI);
			hitData.subBuffDatas.Add(bd);
		}
		targetAI.GotoHitStateByDropObject(ownerAI.cachedRootGameObject, hitData);
		base.EatEnemy(targetAI);
	}
}
