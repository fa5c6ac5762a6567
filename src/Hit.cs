/*
 * Reacts to being hit, in one of two modes. OnEnable chooses the mode from _ai._hitData.hitType,
 * and Update chooses it again each frame from the same field. The ForceMoveTo types pull the
 * character with the nav agent, either toward a point captured at start or toward the hitter each
 * frame, with a step that grows over aniLength seconds. All other types push it away from the hit
 * origin with an impulse in _impact that decays each frame. Both modes leave through
 * _ai.GotoTargetedState(null, false).
 */
using UnityEngine;

/// <summary>
/// The Hit class transmits the damage of the opponent or the influence of the skill to oneself.
/// </summary>
public class Hit : State {
	/// <summary>
	/// Knockback velocity in units per second. It is not cleared on enable, so a new hit adds to
	/// whatever is left of the last one.
	/// </summary>
	private Vector3 _impact = Vector3.zero;

	// 硬直時間
	private float skillTime_ = 0.0f;
	// 引きずられる力
	private float force_ = 0.0f;

	// プレイヤーにひっぱられる場合に使う値
	Vector3 moveToPos = new Vector3();
	bool moveToCurrent = false;
	
	/// <summary>
	/// Initialize AI state while instantiating a character.
	/// </summary>
	protected override void Start() {
		StateType = STATETYPE.HIT;
	}

	private bool m_isSendStop = false;

	private void OnEnable() {
		if (null != _navAgent) {
			_navAgent.updatePosition = true;
		}
		_ai.StopNavMeshAgent();

		if (SharedData.recordMode == RecordMode.Record)
			PvPLogRecorder.Hit(LevelManager.instance.ElapsedPlayTime, _ai.pvpIndex);

		switch(_ai._hitData.hitType) {
		case HitType.ForceMoveTo:	StartMoveTo();				break;
		case HitType.ForceMoveToCurrentPos:	StartMoveTo(true);	break;
		default:																			StartImpact();															break;
		}
	}

	private void Update() {
		if(_ai._hitData.hitType == HitType.ForceMoveTo || _ai._hitData.hitType == HitType.ForceMoveToCurrentPos) {
			UpdateMoveTo();
		}
		else {
			UpdateImpact();
		}
	}
	
	private void UpdateMoveTo() {
		// True once the pull time runs out. skillTime_ only counts down while the nav agent is
		// enabled, so with the agent disabled the state waits.
		bool bEnd = 0.0f < skillTime_ ? false : true;

		// モーションの終わり or 移動場所に到着した場合は終了
		bool bNavAgentEnable = _navAgent.enabled;
		if(bEnd == false) {
			if(bNavAgentEnable) {
				if(moveToCurrent) {
					Vector3 distance = moveToPos - _ai.GetPosition();
					float remain = distance.magnitude;

					// Stops one unit short of the goal and never steps past it. With remain 3 and
					// force_ 0.5 the step is 0.5; with remain 1.2 it is 0.2; within one unit the
					// pull ends.
					if(remain > 1.0f) {
						_navAgent.Move(distance.normalized * Mathf.Min(remain - 1f, force_));
					}
					else {
						bEnd = true;
					}
				}
				else {
					// ヒット時
					if(null != _ai._hitterObject) {
						Vector3 pullOrigin = _ai._hitterObject.transform.localPosition;
						if(_ai._hitData.useProjectileObject && null != _ai._projectileObject) {
							pullOrigin = _ai._projectileObject.transform.localPosition;
						}
						Vector3 distance = _ai.GetPosition() - pullOrigin;
						float remain = distance.magnitude;
						
						if(remain > 1.0f) {
							// In a tracking pull, reaching the hitter does not end the state; only
							// the timer does.
							_navAgent.Move(-distance.normalized * Mathf.Min(remain - 1f, force_));
						}
					}
				}

				// Step length grows linearly: with force 10 it is about 1 unit per frame after one
				// second.
				force_ += _ai._hitData.force * Time.deltaTime * 0.1f;
				
				skillTime_ -= Time.deltaTime;
			}
		}

		if(bEnd) {
			_ai.GotoTargetedState(null,false);
		}
	}

	private void UpdateImpact() {
		if (_ai.partyIndex == CommonData.NpcIndex) return;

		if(_navAgent != null && _navAgent.enabled && 0.2f < _impact.magnitude) {
			_navAgent.Move(_impact * Time.deltaTime);
		}
		// Each frame keeps about (1 − 5·deltaTime) of the impulse, so at 60 fps some 92% remains
		// per frame.
		_impact = Vector3.Lerp(_impact, Vector3.zero, 5.0f * Time.deltaTime);

		// 常時のけぞりの場合は力が少なくなったら終了
		if(HitType.ForcedWeak != _ai._hitData.hitType) {
			// 常時のけぞり以外はアニメーションの再生時間が終わったら終了
			if(!IsHitPlaying()) {
				_ai.GotoTargetedState(null,false);
			}
		}
		else {
			if(_impact.magnitude <= 0.2f) {
				_ai.GotoTargetedState(null,false);
			}
		}
	}

	private void StartImpact() {
		if(HitType.ForcedWeak != _ai._hitData.hitType) {
			ResetAni();
		}
		AddImpact(_ai._hitData.force);
	}
	
	private void StartMoveTo(bool moveToCurrent = false) {
		ResetAni();
		skillTime_ = _ai._hitData.aniLength;
		force_ = 0f;

		// 移動場所を記憶しておく
		this.moveToCurrent = moveToCurrent;
		// Falling back to the character's own position makes remain zero, so the pull ends on its
		// first update with the agent enabled.
		if(moveToCurrent) {
			if(_ai._hitData.useProjectileObject) {
				if(null != _ai._projectileObject) {
					moveToPos = _ai._projectileObject.transform.localPosition;
				}
				else {
					moveToPos = _ai.GetPosition();
				}
			}
			else if(null != _ai._hitterObject) {
				moveToPos = _ai._hitterObject.transform.localPosition;
			}
			else {
				moveToPos = _ai.GetPosition();
			}
		}
	}
	
	private void ResetAni() {
		_aniCtrl.Stop();
		if(_ai._buffManager.HasHitMotionSkip()) {
			// waitがあったら入れる
			if(true == _aniCtrl.IsExist("wait")) {
				_aniCtrl.Play("wait");
			}
			else {
				_aniCtrl.Play("idle");
			}
		}
		else {
			if(_aniCtrl.IsExist("hit")) {
				_aniCtrl.Play("hit");
			}else if(_aniCtrl.IsExist("hit01")) {
				_aniCtrl.Play("hit01");
			}
		}
	}
	
	private void AddImpact(float force) {
		if(null == _ai._hitterObject) { return; }

		// 自身のバフくらくら増減
		if(true == _ai._buffManager.IsExist(BuffType.KnockBackSelf)) {
			BuffData buffData = _ai._buffManager.GetBuffData(BuffType.KnockBackSelf);
			if(null != buffData) {
				force += buffData.param1;
			}
			else {
				Debug.LogError("buff has null.");
			}
		}
		
		Vector3 hitOrigin = Vector3.zero;
		// ACT強制移動の場合は強制移動元のデータを使用する
		if(_ai._hitData.hitType == HitType.ForceMoveToStrong) {
			if(null != _ai._projectileObject) {
				hitOrigin = _ai._projectileObject.transform.position;
			}
			else {
				if(null != _ai._hitterObject) {
					hitOrigin = _ai._hitterObject.transform.position;
				}
				else {
					hitOrigin = _ai.GetPosition();
				}
			}
		}
		else {
			hitOrigin = _ai._hitterObject.transform.position;
		}

		Vector3 dir = (_ai.GetPosition() - hitOrigin);
		// Dividing by mass makes heavier characters fly less: force 10 and mass 2 give 5 units per
		// second. Standing exactly on the origin gives a zero direction and no push.
		_impact += dir.normalized * force / _ai.data.mass;

		// 吹っ飛び移動中に他キャラへ飛ぶ対策
		if (_ai._navAgent.enabled)
			_ai._navAgent.ResetPath();
	}

	public bool IsHitPlaying()
	{
		// 移動不可バフが付いていら終わらない
		if(_ai.HasMoveStopBuff()) {
			return true;
		}

		if(_aniCtrl.IsExist("hit")) {
			return _aniCtrl.IsPlaying("hit");	
		}
		else {
			return _aniCtrl.IsPlaying("hit01");	
		}
	}
}
