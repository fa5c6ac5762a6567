/*
 * Configures the character enchant button after the base ToggleButton state is applied. Its label,
 * guide page, enabled state and tutorial lock depend on whether the character is a training
 * character, a beyond character or neither. They also depend on the character's enchant level
 * compared with the caps in CommonConst.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ToggleEnchantButton : ToggleButton {
	/// <summary>
	/// 자신의 버튼에 표시될 Label 컴포넌트
	/// </summary>
	public UILabel buttonLabel;

	public GuideButton _guideButton;

	void OnEnable() {
		UpdateState();
	}
	
	public override void UpdateState() {
		base.UpdateState();
		if(_characterInfo.data == null)
			return;

		CharacterData data = _characterInfo.data;
		// Training characters only change the label and guide page and turn off linked objects;
		// the enabled state stays as the base left it.
		if(data.isTrainingCharacter){
			_guideButton._openPageNumber = 19;
			buttonLabel.text = Localization.LocalizeStatic("ENCHANTBTN5");
			UpdateStateLinkedObject(false);
		}else if(data.isBeyondCharacter){
			if(_characterInfo.data.isImmortalCharacter){
				_guideButton._openPageNumber=26;
			}else{
				_guideButton._openPageNumber = 13;
			}
			string tempString = Localization.LocalizeStatic("ENCHANTBTN4");
			if(data.isImmortalCharacter){
				tempString = CommonUtil.ReplaceImmortalBeyondText(tempString);
			}
			buttonLabel.text = tempString;
			// At the beyond cap the button is disabled and no tutorial lock is applied.
			if(data.enchant_lv >= CommonConst.MaxBeyondEnchantLevel) {
				_button.isEnabled = false;
				UpdateStateLinkedObject(false);
			} else {
				_button.isEnabled = true;

				// 튜토리얼중
				int mainMissionId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(TUTORIAL_STEP.ENCHANT_CHARACTER_BEYOND);

				// A positive mission id means the main quest drives the lock; otherwise a fixed id
				// is passed to IsLock.
				if(0 < mainMissionId) {
					UpdateLock(TUTORIAL_STEP.ENCHANT_CHARACTER_BEYOND, mainMissionId, false);
				} else {
					IsLock(750201, false);
				}

				// Until the beyond tutorial is cleared, the button is also disabled from
				// MaxBeyondEquipmentEnchantLevel upward.
				if(!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.ENCHANT_CHARACTER_BEYOND) && data.enchant_lv >= CommonConst.MaxBeyondEquipmentEnchantLevel) {
					_button.isEnabled = false;
				}
			}

		}else{
			if(data.isImmortalCharacter) {
				if(data.enchant_lv >= CommonConst.BreakLimitBeyondEnchantLevel) {
					_button.isEnabled = false;
					UpdateStateLinkedObject(false);
				} else {
					_button.isEnabled = true;
				}
			} else {
				if(data.enchant_lv >= CommonConst.BreakLimitEnchantLevel) {
					_button.isEnabled = false;
					UpdateStateLinkedObject(false); // 성장 버튼
				} else {
					_button.isEnabled = true;
				}
			}
			// A capped character returns here, so its label and guide page keep whatever values
			// they had before.
			if(!_button.isEnabled)
				return;
			_guideButton._openPageNumber = 1;
			buttonLabel.text = Localization.LocalizeStatic("ENCHANTBTN1");

			int mainMissionId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(TUTORIAL_STEP.ENCHANT);

			if(0 < mainMissionId) {
				UpdateLock(TUTORIAL_STEP.ENCHANT, mainMissionId, false);
			} else {
				IsLock(710106, false);
			}
		}
}
}
