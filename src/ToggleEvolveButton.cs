/*
 * Evolve button: hides itself when the grade exceeds MaxGradeToEvolve or the character has no
 * evolve key. Otherwise it applies the EVOLVE tutorial lock, driven by the main quest mission when
 * one exists.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ToggleEvolveButton : ToggleButton {

	void OnEnable() {
		UpdateState();
	}
	
	public override void UpdateState() {
		base.UpdateState();
		if(_characterInfo.data == null || _button == null)
			return;

		CharacterData data = _characterInfo.data;
		if(data.grade > CommonConst.MaxGradeToEvolve ||	CharacterDataManager.GetCharacterEvolvekey(data.character) <= 0) {
			gameObject.SetActive(false);
		} else {
			int mainMissionId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(TUTORIAL_STEP.EVOLVE);

			if(0 < mainMissionId) {
				UpdateLock(TUTORIAL_STEP.EVOLVE, mainMissionId, true);
			} else {
				IsLock(740106, true);
			}
		}
	}
}
