/*
 * Shows the decompose button only for beyond characters that are not immortal. For classes where
 * arousal is available, it also requires the level or the enchant level to be below its beyond
 * maximum. While shown, the button is enabled only when maxLevel is at most 40 and the character
 * is unlocked. The linked object is flagged only when the lock alone disables the button.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ToggleBeyondDecomposeButton : ToggleButton
{
	void OnEnable()
	{
		UpdateState();
	}

    public override void UpdateState()
    {
        base.UpdateState();
        if (_characterInfo.data == null || _button == null)
            return;

		bool isActive = _characterInfo.data.isBeyondCharacter && !_characterInfo.data.isImmortalCharacter;

		if (CommonUtil.IsAvailableArousal(_characterInfo.data.characterClass))
		{
			// A character at both maxima fails this test, so the button is hidden.
			isActive = isActive && (_characterInfo.data.level < CommonConst.BeyondCharacterMaxLevel || _characterInfo.data.enchant_lv < CommonConst.MaxBeyondEnchantLevel);
		}

		gameObject.SetActive(isActive);
        if (isActive)
        {
            _button.isEnabled = _characterInfo.data.maxLevel <= 40;
            if (_button.isEnabled)
            {
                _button.isEnabled = !_characterInfo.data.locked;
                UpdateStateLinkedObject(!_button.isEnabled && _characterInfo.data.locked);
            }
            else
                UpdateStateLinkedObject(false);
         }
    }
 }
