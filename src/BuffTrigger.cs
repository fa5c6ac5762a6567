using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area of a trigger projectile (ProjectileData.trigger): while a character the hit aims at
/// (HitData.targetHitType) stands within the projectile's range of the area's centre, it carries
/// the hit's buffs; leaving the area, or the area ending, takes them off again. The centre follows
/// the caster or the target for a chasing trigger (chaseAI), otherwise the projectile itself.
/// </summary>
public class BuffTrigger : MonoBehaviour
{
	public AI chaseAI;
	public Projectile projectile;

	HitData hitData_;
	ProjectileData projData_;
	Transform center_;
	readonly List<AI> inside_ = new List<AI>();

	public void Init(HitData hitData, ProjectileData projData, Transform center, AI chaseAI, Projectile projectile)
	{
		hitData_ = hitData;
		projData_ = projData;
		center_ = center;
		this.chaseAI = chaseAI;
		this.projectile = projectile;
	}

	float Range
	{
		get
		{
			if (projData_ != null && projData_.range > 0f)
				return projData_.range;
			return hitData_ != null ? hitData_.multiTargetRange : 0f;
		}
	}

	void Update()
	{
		if (hitData_ == null || hitData_.ai == null || LevelManager.instance == null)
			return;
		Vector3 center = center_ != null ? center_.position : transform.position;
		if (center_ != null && center_ != transform)
			transform.position = center;

		float range = Range;
		List<AI> candidates = new List<AI>();
		List<AI> list = LevelManager.instance.GetTargetAIList(hitData_.ai, hitData_.targetHitType);
		if (list != null)
			candidates.AddRange(list);

		for (int i = inside_.Count - 1; i >= 0; --i)
		{
			AI ai = inside_[i];
			if (ai == null || ai.IsDead() || !candidates.Contains(ai) || (ai.GetPosition() - center).sqrMagnitude > range * range)
				RemoveAI(ai);
		}
		for (int i = 0; i < candidates.Count; i++)
		{
			AI ai = candidates[i];
			if (ai == null || ai.IsDead() || inside_.Contains(ai) || !ai.cachedRootGameObject.activeInHierarchy)
				continue;
			if ((ai.GetPosition() - center).sqrMagnitude <= range * range)
				Enter(ai);
		}
	}

	void Enter(AI ai)
	{
		inside_.Add(ai);
		ai.BuffTriggerEnter(this);
		for (int i = 0; i < hitData_.subBuffDatas.Count; i++)
		{
			BuffData buff = hitData_.subBuffDatas[i];
			if (buff == null || buff.type == BuffType.None || ai.isImmune(buff.type) || !buff.CheckTargetCodition(hitData_.ai, ai))
				continue;
			BuffData copy = buff.Clone();
			copy.buffBehavior = null;
			copy.SetCaster(hitData_.ai);
			ai._buffManager.AddBuff(copy);
		}
	}

	/// <summary>Takes the area's buffs off the character, which is no longer inside.</summary>
	public void RemoveAI(AI ai)
	{
		if (!inside_.Remove(ai) || ai == null)
			return;
		ai.BuffTriggerExit(this);
		for (int i = 0; i < hitData_.subBuffDatas.Count; i++)
		{
			BuffData buff = hitData_.subBuffDatas[i];
			if (buff == null)
				continue;
			BuffData held = ai._buffManager.GetBuffData(buff.type);
			if (held != null && held.casterAI == hitData_.ai)
				ai._buffManager.RemoveBuff(buff.type);
		}
	}

	void OnDestroy()
	{
		for (int i = inside_.Count - 1; i >= 0; --i)
			RemoveAI(inside_[i]);
	}
}
