/*
 * Shows, enables and labels the beyond button only for characters that can go beyond, and hides it
 * for all others. For immortal characters it changes the label text and picks a different guide
 * page. It then applies a tutorial-based lock and sets the tooltip text. UpdateState runs on every
 * enable, after the base class refresh, and stops early when the character data or the button is
 * missing.
 */
using UnityEngine;


[RequireComponent(typeof(UIButton))]
public class ToggleBeyondButton : ToggleButton
{
	public UILabel m_text;
	public GuideButton m_guideBtn;

	void OnEnable()
	{
		UpdateState();
	}

    public override void UpdateState()
    {
        base.UpdateState();
        if (_characterInfo.data == null || _button == null)
            return;

		if (_characterInfo.data.possibleBeyondCharacter)
		{
			gameObject.SetActive(true);
			_button.isEnabled = true;
			if (null != m_text)
			{
				string text = Localization.LocalizeStatic("BEYONDCHARACTER01");
				if (_characterInfo.data.isImmortalCharacter)
				{
					text = CommonUtil.ReplaceImmortalBeyondText(text, 0);
				}
				m_text.text = text;
			}

			// 도움말 페이지 번호 분기
			if (null != m_guideBtn)
			{
				if (_characterInfo.data.isImmortalCharacter)
				{
					m_guideBtn._openPageNumber = 25;	// 불멸초월 페이지
				}
				else
				{
					m_guideBtn._openPageNumber = 9;		// 초월체 페이지
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}

		// The lock is taken from the main-quest mission tied to the beyond tutorial when that id
		// is positive. With no such mission, it falls back to IsLock with a fixed key.
		if (_button.isEnabled)
		{
			int beyondMissionKey = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(TUTORIAL_STEP.BEYOND_CHARACTER);
			if (0 < beyondMissionKey)
			{
				UpdateLock(TUTORIAL_STEP.BEYOND_CHARACTER, beyondMissionKey);
			}
			else
			{
				IsLock(750104); //일반캐릭 unlock
			}
		}
		else
		{
			UpdateStateLinkedObject(false);
		}

		if (null != _toolTipUI)
		{
			if (_characterInfo.data.isImmortalCharacter)
			{
				_toolTipUI.SetDesc(Localization.Localize("CHARACTER_LOCK_TOOLTIP09"));	// 불멸초월
			}
			else
			{
				_toolTipUI.SetDesc(Localization.Localize("CHARACTER_LOCK_TOOLTIP05"));	// 일반초월
			}
		}
	}
}
