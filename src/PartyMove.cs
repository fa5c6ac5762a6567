/*
 * Drives a party member that follows the local player. Without a target it walks to a slot beside
 * and behind the player, and stops once it is there and within 1.5 units of the player. With a
 * target it picks a ready active skill and uses it when in range; otherwise it dashes or walks
 * toward the target. _navAgent.updatePosition is switched on only while the agent should move the
 * character. Destination changes are also passed to the shadow through SendMessageToShadow.
 */
using UnityEngine;

/// <summary>
/// パーティメンバー追尾状態
/// パーティメンバーの場合を想定しているが、汎用性ありそう？
/// </summary>
public class PartyMove : State {
	/// <summary>
	/// Stays true until the first Update with a virtual pad sends an initial destination.
	/// </summary>
	private bool		_isOnEnable = false;

	protected override void Start() {
		StateType = STATETYPE.PARTYMOVE;
	}
	
	private void OnEnable() {
		_isOnEnable								= true;
		_navAgent.updatePosition	= false;
		if(false == _ai._skillManager.IsUsingSkill()) {
			SetIdleAnimation();
		}
	}
	
	private void OnDisable() {
	}

	private void SetDestination(Vector3 playerDest) {
		if(_ai.IsMovable()) {
			if(false == _ai._skillManager.IsUsingSkill()) {
				if(null != _ai.targetObject) {
					// With a target and within 6 units of the player, the target is kept and no
					// walk starts.
					if(true == CheckPlayerDistance(6)) {
						return;
					}
				}
				_ai.SetTargetObject(null, -1, false,false);
				_aniCtrl.Play("walk");
				_navAgent.updatePosition = true;

				Vector3 dest = GetRelativePosition(playerDest);
				_navAgent.SetDestination(dest);
				_navAgent.speed = GetWalkSpeed(playerDest, dest) * _ai.status.move_speed;

				//モモにもボタンなどで目的地を変更したことを伝える
				_ai.SendMessageToShadow("SetDestination", playerDest);
			}
		}
	}

	private void SetTargetObject(GameObject targetObject) {
		_ai.SetTargetObject(targetObject, -1, false, false);
		_ai.SendMessageToParty("SetTargetObject", targetObject);
	}

	/// <summary>
	/// プレイヤーキャラクターから別の角度を向いた位置を返す
	/// </summary>
	/// <param name="dest"></param>
	/// <returns></returns>
	private Vector3 GetRelativePosition(Vector3 dest) {
		GameObject player = LevelManager.instance.GetMyPlayer();
		Vector3 diff = dest - player.transform.position;
		float angle = 45.0f;
		if (_ai.partyIndex == 1) {
			angle = -angle;
		}
		// Steps 2 units back from dest along the player-to-dest direction turned 45° (−45° for
		// party index 1). A player at the origin and dest (0,0,10) give about (−1.41,0,8.59). If
		// dest is the player's position, the direction is zero and dest itself is returned.
		return dest - (Quaternion.AngleAxis(angle, Vector3.up) * diff.normalized * 2);
	}

	private Vector3 GetPlayerRelativePosition() {
		GameObject player = LevelManager.instance.GetMyPlayer();
		Vector3 newPos = new Vector3(1, 0, -1);
		if (_ai.partyIndex == 1) {
			newPos.x = -1;
		}
		// The offset of (±1, 0, -1) is turned by the player's rotation and then
		// added to the player's position.
		newPos = player.transform.rotation * newPos;
		return newPos + player.transform.position;
	}
	
	private float GetWalkSpeed(Vector3 playerDest, Vector3 newDest) {
		GameObject player = LevelManager.instance.GetMyPlayer();
		float playerSqrDistance	= (player.transform.position - playerDest).sqrMagnitude;
		float newSqrDistance		= (GetPosition() - newDest).sqrMagnitude;
		// Walks at walkSpeed − 1 when it has farther to go than the player, else at walkSpeed − 2.
		// With walkSpeed 5 that is 4 or 3 before move_speed scales it.
		if(playerSqrDistance < newSqrDistance) {
			return(_ai.data.walkSpeed - 1.0f);
		}
		else {
			return(_ai.data.walkSpeed - 2.0f);
		}
	}
	
	private void Update() {
		if(_ai.IsMovable()) {
			if(false == LevelManager.instance.isControlEnabled()) {
				SetIdleAnimation();
				return;
			}

			if(true == _isOnEnable) {
				if(true == LevelManager.instance && LevelManager.instance.IsVirtualPad) {
					SetDestination(GetPlayerRelativePosition());
					_isOnEnable = false;
				}
			}

			if(null == _ai.targetObject) {
				if(false == _ai._skillManager.IsUsingSkill()) {
					// Once arrived, it re-paths only if the player is more than 1.5 units away;
					// otherwise it stops and idles.
					if(true == IsReachedToDestination()) {
						if(false == CheckPlayerDistance(1.5f)) {
							SetDestination(GetPlayerRelativePosition());
						}
						else {
							_navAgent.Stop(true);
							_navAgent.updatePosition = false;
							SetIdleAnimation();
						}
					}
					else {
						_navAgent.updatePosition = true;
					}
				}
			}
			else {
				if(false == _ai._skillManager.IsUsingSkill()) {
					
					// パーティメンバーが使用するスキル番号
					int skillNumber = 0;
					// Index 0 is the fallback. The first active, usable skill from index 1 up is
					// taken, and only while no active skill is in use.
					for(int index = 1 ; index < _ai._skillManager.SkillList.Count ; ++index) {
						if(_ai._skillManager.IsActiveSkill(index)) {
							if(_ai._skillManager.IsUseable(index)) {
								if(!_ai._skillManager.IsUsingActiveSkill()) {
									skillNumber = index;
									break;
								}
							}
						}
					}

					// Range order decides the action: skill range first, then dashRange, else
					// walk.
					if(_ai.CheckTargetDistance(_ai._skillManager.GetSkillRange(skillNumber))) {
						_navAgent.updatePosition = false;
						_ai.StopNavMeshAgent();
						_ai.UseSkill(skillNumber);
					}
					else if(_ai.CheckTargetDistance(_ai.data.dashRange)) {
						_aniCtrl.Play("dash");
						_navAgent.updatePosition = true;
						_navAgent.speed = _ai.data.dashSpeed * _ai.status.move_speed;
						_navAgent.SetDestination(_ai.targetObject.transform.position);
					}
					else {
						_aniCtrl.Play("walk");
						_navAgent.updatePosition = true;
						_navAgent.speed = _ai.data.walkSpeed * _ai.status.move_speed;
						_navAgent.SetDestination(_ai.targetObject.transform.position);
					}
				}
			}
		}
	}
	bool IsReachedToDestination() {
		if(false == _navAgent.pathPending) {
			if(_navAgent.pathStatus == NavMeshPathStatus.PathComplete) {
				if(_navAgent.remainingDistance <= 0.3f) {
					return(true);
				}
			}
		}
		return(false);
	}

	bool CheckPlayerDistance(float fDistance) {
		float fLength = (_ai.cachedRootTransform.position-LevelManager.instance.GetMyPlayer().transform.position).sqrMagnitude;
		if(fLength <= fDistance*fDistance) {
			return(true);
		}
		return(false);
	}

	private void SetIdleAnimation() {
		string ani;
		if(true == _aniCtrl.IsExist("wait")) {
			ani = "wait";
		}
		else {
			ani = "idle";
		}
		if(false == _aniCtrl.IsPlaying(ani)) {
			_aniCtrl.Play(ani);
		}
	}
}
