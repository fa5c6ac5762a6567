using UnityEngine;

/// <summary>
/// The revive state (AIData.reviveScript): a character that dies holding the Revival buff comes
/// here instead of dying (AI.SetState). It gets back the share param1 of its max HP (all of it when
/// param1 is 0), loses its buffs but the transition ones (BuffManager.ClearAllBuffRevive) and the
/// used Revival, plays "revive" and then returns to the fight. While here it counts as alive and
/// takes no hit reaction (AI.IsDead, AI.CheckIgnoreHitState).
/// </summary>
public class Revive : State
{
	const float MIN_TIME = 0.5f;

	float remainTime_ = 0f;

	protected override void Start()
	{
		StateType = STATETYPE.REVIVE;
	}

	void OnEnable()
	{
		if (_ai == null)
			return;
		_ai.StopNavMeshAgent();

		float rate = 1f;
		BuffData revival = _ai._buffManager.GetBuffData(BuffType.Revival);
		if (revival != null && revival.param1 > 0f && revival.param1 < 1f)
			rate = revival.param1;
		_ai._buffManager.ClearAllBuffRevive();
		_ai._buffManager.RemoveBuff(BuffType.Revival);
		_ai.UpdateHP(System.Math.Max(1L, (long)(_ai.status.maxhp * rate)));

		remainTime_ = MIN_TIME;
		if (null != _aniCtrl)
		{
			_aniCtrl.Stop();
			string ani = _aniCtrl.IsExist("revive") ? "revive" : "idle";
			_aniCtrl.Play(ani);
			remainTime_ = Mathf.Max(remainTime_, _aniCtrl.GetAnimationLength(ani));
			_aniCtrl.SendEffectSignal("heal", 0);
		}
	}

	void Update()
	{
		remainTime_ -= Time.deltaTime;
		if (remainTime_ > 0f)
			return;
		_ai.GotoTargetedState(_ai.targetObject);
		if (!_ai.IsTargetedState())
			_ai.GotoIdleState();
	}
}
