using UnityEngine;

/// <summary>
/// The targeted state (AIData.targetedScript): the AI closes in on its target and attacks it.
/// AI.UseSkill casts a skill at once when the target is in its range; otherwise it tells this
/// state (OnUseSkill) and the state walks in and casts it on arrival. With nothing asked it uses
/// the normal attack, skill 0, at most every data.normalAttackDelay seconds; the other skills of an
/// auto-played character are cast by AI.Update. Outside dashRange the AI walks, inside it dashes
/// (as PartyMove does). A lost target is replaced by the closest one, or the AI goes idle.
/// </summary>
public class Attack : State
{
	/// <summary>The skill asked for while the target was out of its range, or -1.</summary>
	protected int pendingSkill_ = -1;
	protected float attackDelay_ = 0f;

	protected override void Start()
	{
		StateType = STATETYPE.ATTACK;
	}

	protected virtual void OnEnable()
	{
		pendingSkill_ = -1;
	}

	protected virtual void OnDisable()
	{
		if (_ai != null && !_ai.IsDead())
			_ai.StopNavMeshAgent();
	}

	void OnUseSkill(int skillIndex)
	{
		pendingSkill_ = skillIndex;
	}

	void OnFreeSkill(int skillIndex)
	{
		if (skillIndex >= 0)
			pendingSkill_ = skillIndex;
	}

	/// <summary>The skill to use next: the one asked for, or the normal attack.</summary>
	protected virtual int ChooseSkill()
	{
		return pendingSkill_ >= 0 ? pendingSkill_ : 0;
	}

	protected virtual void Update()
	{
		// An action lock (the preview's training monsters) keeps the AI still.
		if (_ai == null || !_ai.AIEnable || _ai.IsDead() || _ai.CheckMask((int)AI.Mask.ActionLock) || StageAnimationUI.IsPlaying())
			return;
		if (LevelManager.instance == null || !LevelManager.instance.isControlEnabled())
			return;

		if (attackDelay_ > 0f)
			attackDelay_ -= Time.deltaTime;

		if (!HasLiveTarget())
		{
			GameObject next = _ai.IsPlayer() ? _ai.FindClosestTargetForAutoPlay(0f) : _ai.FindClosestTarget(0f);
			if (next != null)
				_ai.SetTargetObject(next);
			if (!HasLiveTarget())
			{
				_ai.StopNavMeshAgent();
				_ai.GotoIdleState();
				return;
			}
		}

		// The skill manager drives the character while a skill plays.
		if (_ai._skillManager.IsUsingSkill())
			return;

		if (_ai._skillManager.SkillList.Count == 0)
		{
			PlayWait();
			return;
		}
		int skillIndex = ChooseSkill();
		if (skillIndex >= _ai._skillManager.SkillList.Count)
		{
			pendingSkill_ = -1;
			skillIndex = 0;
		}
		if (_ai.CheckTargetDistance(_ai._skillManager.GetSkillRange(skillIndex)))
		{
			_ai.StopNavMeshAgent();
			LookAtTarget();
			if (skillIndex == 0 && pendingSkill_ < 0)
			{
				if (attackDelay_ > 0f)
				{
					PlayWait();
					return;
				}
				attackDelay_ = _ai.data.normalAttackDelay;
			}
			pendingSkill_ = -1;
			_ai.UseSkill(skillIndex);
		}
		else if (_ai.IsMovable() && !_ai.IsStatic())
		{
			MoveToTarget();
		}
		else
		{
			PlayWait();
		}
	}

	protected bool HasLiveTarget()
	{
		GameObject target = _ai.targetObject;
		return target != null && target.activeInHierarchy && _ai._targetAI != null && !_ai._targetAI.IsDead();
	}

	protected void LookAtTarget()
	{
		if (!_ai.data.isRotate)
			return;
		Vector3 dir = _ai._targetAI.GetPosition() - _ai.GetPosition();
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
			_ai.SetRotation(Quaternion.LookRotation(dir.normalized));
	}

	/// <summary>Steps toward the target through the agent at walk or dash speed, this frame's worth.</summary>
	protected void MoveToTarget()
	{
		bool dash = _ai.CheckTargetDistance(_ai.data.dashRange) && _aniCtrl != null && _aniCtrl.IsExist("dash");
		string ani = dash ? "dash" : "walk";
		if (_aniCtrl != null && !_aniCtrl.IsPlaying(ani))
			_aniCtrl.Play(ani);

		float speed = (dash ? _ai.data.dashSpeed : _ai.data.walkSpeed + _ai.data.addSpeed) * _ai.status.move_speed;
		Vector3 dir = _ai._targetAI.GetPosition() - _ai.GetPosition();
		dir.y = 0f;
		float step = Mathf.Min(speed * Time.deltaTime, dir.magnitude);
		LookAtTarget();
		if (_navAgent != null && _navAgent.enabled)
		{
			_navAgent.speed = speed;
			_navAgent.SetDestination(_ai._targetAI.GetPosition());
			_navAgent.Move(dir.normalized * step);
		}
		else
		{
			_ai.cachedRootTransform.position += dir.normalized * step;
		}
	}

	protected void PlayWait()
	{
		if (_aniCtrl == null)
			return;
		string ani = _aniCtrl.IsExist("wait") ? "wait" : "idle";
		if (!_aniCtrl.IsPlaying(ani))
			_aniCtrl.Play(ani);
	}
}
