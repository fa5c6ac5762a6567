using UnityEngine;

/// <summary>
/// The prop attacks of a character: a PropAttack animation signal, or a passive's prop attack
/// list (SkillManager.SendPropAttackSignal), names one of the owner's projectiles, which is
/// launched from the owner with the hit of the skill in use, or of the passive. The yaw the
/// callers fix at the signal becomes the owner's facing for the launch.
/// </summary>
public class PropAttackManager : MonoBehaviour
{
	AI owner_;

	AI Owner
	{
		get
		{
			if (owner_ == null)
			{
				Unit unit = GetComponentInParent<Unit>();
				owner_ = unit != null ? unit.AI : null;
			}
			return owner_;
		}
	}

	public void PropAttackProcess(string propAniName, float ownerRotateValue)
	{
		AI ai = Owner;
		if (ai == null || ai.IsDead())
			return;
		SkillManager skillManager = ai._skillManager;
		int skillIndex = skillManager.GetUsingSkillIndex();
		if (skillIndex < 0 || skillIndex >= skillManager.SkillList.Count)
			return;
		SkillData skillData = skillManager.SkillList[skillIndex];
		HitData normal = new HitData(skillManager.GetSkillHitData(skillData, skillIndex, false));
		HitData critical = new HitData(skillManager.GetSkillHitData(skillData, skillIndex, true));
		Launch(ai, propAniName, normal, critical, ai.targetObject, ownerRotateValue);
	}

	public void PassivePropAttackProcess(string propAniName, GameObject target, float ownerRotateValue, int passiveSkillIndex)
	{
		AI ai = Owner;
		if (ai == null || ai.IsDead())
			return;
		SkillManager skillManager = ai._skillManager;
		PassiveSkillData passiveData = skillManager.GetPassiveSkillData(passiveSkillIndex);
		if (passiveData == null)
			return;
		HitData normal = new HitData(skillManager.GetPassiveSkillHitData(passiveData, passiveSkillIndex, false, ai));
		HitData critical = new HitData(skillManager.GetPassiveSkillHitData(passiveData, passiveSkillIndex, true, ai));
		Launch(ai, propAniName, normal, critical, target, ownerRotateValue);
	}

	void Launch(AI ai, string propAniName, HitData normal, HitData critical, GameObject target, float ownerRotateValue)
	{
		ProjectileManager projMgr = ai._skillManager.projMgr;
		if (projMgr == null || string.IsNullOrEmpty(propAniName))
			return;
		Transform root = ai.cachedRootTransform;
		Quaternion facing = root.rotation;
		root.rotation = Quaternion.Euler(0f, ownerRotateValue, 0f);
		projMgr.Create(propAniName, normal, critical, ai.status.critical, ai.status.beyond_critical, ai.cachedRootGameObject, target);
		root.rotation = facing;
	}
}
