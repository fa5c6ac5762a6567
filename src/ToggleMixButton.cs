/*
 * Mix button: shown only below MaxCharacterGrade. The COMPOSE tutorial lock is then applied
 * through the main quest mission if there is one, or a fixed id if not, even when the button is
 * hidden.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ToggleMixButton : ToggleButton {

	void OnEnable() {
		UpdateState();
	}
	
	public override void UpdateState() {
		base.UpdateState();

		if(_characterInfo.data == null || _button == null)
			return;

		gameObject.SetActive(_characterInfo.data.grade < CommonConst.MaxCharacterGrade);

		int mainMissionId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(TUTORIAL_STEP.COMPOSE);

		if(0 < mainMissionId) {
			UpdateLock(TUTORIAL_STEP.COMPOSE, mainMissionId, true);
		} else {
			IsLock(740104, true);
		}
	}
}
