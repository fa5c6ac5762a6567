/*
 * Holds a character until level control and updates are enabled, then hands off once to
 * GotoTargetedState. On enable, raid bosses and moving bosses first start a non-looping idle or
 * wait motion.
 */
using UnityEngine;

public class Idle : State {
	/// <summary>
	/// Set at the hand-off and never cleared, so later enables of a raid boss prefer wait over
	/// idle.
	/// </summary>
	bool _endIdle = false;

	protected override void Start() {
		StateType = STATETYPE.IDLE;
	}

	private void OnEnable() {
		// レイドのボスの場合は通常、wait優先でループさせる

		if (_ai.IsBoss()) {
			if (SharedData.GetGameMode (-1) == GameMode.BossRaid || SharedData.GetGameMode (-1) == GameMode.AWRaid) {
				// アイドルは1回しか再生しないので、1回目が終わった後は待機モーションに移る
				if (_aniCtrl.IsExist ("idle") && !_endIdle) {
					_aniCtrl.PlayWithCheckLoop ("idle", false);
				} else if (_aniCtrl.IsExist ("wait")) {
					_aniCtrl.PlayWithCheckLoop ("wait", false);
				} else if (_aniCtrl.IsExist ("idle")) {
					_aniCtrl.PlayWithCheckLoop ("idle", false);
				}
			}
		}

		// 動くボス
		if(_ai.IsMoveBoss()) {
			if(_aniCtrl.IsExist("wait")) {
				_aniCtrl.PlayWithCheckLoop("wait", false);
			}
			else {
				_aniCtrl.PlayWithCheckLoop("idle", false);
			}
		}
	}
	

	private void Update() {
		if (!_endIdle && LevelManager.instance.isControlEnabled() && LevelManager.instance.IsUpdateEnabled()) {
			_endIdle = true;
			_ai.GotoTargetedState(_ai.targetObject,false);
		}
	}
}
