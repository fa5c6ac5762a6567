using UnityEngine;

/// <summary>
/// The die state (AIData.dieScript), entered through AI.GotoDie once the death and kill triggers
/// have run. The character stops, lets go of its buffs and collision, and plays "die". A PvP
/// fighter (tagged Player or Enemy) raises its side's death count (LevelManager.AddPvPDeadCount,
/// AddEnemyDeadCount), which the PvP level managers end the fight on. A monster
/// or box then pays its score and coin (AI.AddScore) and, when the animation is over, leaves the
/// round (AI.DestroyCharacter), which LevelRoundData.IsAllMonsterDead counts. A player stays down
/// until AI.SetRevival or the level brings it back.
/// </summary>
public class Die : State
{
	/// <summary>Seconds a dead monster stays when it has no "die" animation.</summary>
	const float REMOVE_DELAY = 1.0f;

	float removeTime_ = -1f;

	protected override void Start()
	{
		StateType = STATETYPE.DIE;
	}

	void OnEnable()
	{
		if (_ai == null)
			return;
		_ai.StopNavMeshAgent();
		if (null != _ai._buffManager)
			_ai._buffManager.ClearAllBuff();
		_ai.EnableCollision(false);

		// A PvP fighter's death counts for its side: the level manager's end test and result read it.
		if (_ai.IsPvPPlayer())
			LevelManager.instance.AddPvPDeadCount();
		else if (_ai.IsEnemy())
			LevelManager.instance.AddEnemyDeadCount();

		float length = REMOVE_DELAY;
		if (null != _aniCtrl)
		{
			_aniCtrl.Stop();
			if (_aniCtrl.IsExist("die"))
			{
				_aniCtrl.Play("die");
				length = Mathf.Max(length, _aniCtrl.GetAnimationLength("die"));
			}
		}

		removeTime_ = -1f;
		if (_ai.IsMob() || _ai.IsBox())
		{
			_ai.AddScore();
			removeTime_ = length;
		}
	}

	void OnDisable()
	{
		removeTime_ = -1f;
	}

	void Update()
	{
		if (removeTime_ < 0f)
			return;
		removeTime_ -= Time.deltaTime;
		if (removeTime_ < 0f)
			_ai.DestroyCharacter();
	}
}
