/*
 * Drives a character's break-limit toggle button. It classifies the shown character into a
 * BreakLimitType and sets visibility, label, enabled state and guide page from that type. When the
 * normal or beyond break first becomes available, it plays an effect and reports that tutorial
 * step as finished. The static curType keeps the last UpdateState result shared by all instances.
 * Two static CheckBreakLimit overloads hold the rules: one takes raw numbers, and the other takes
 * CharacterData and also handles arousal and immortal characters.
 */
using UnityEngine;


[RequireComponent(typeof(UIButton))]
public class ToggleBreakLimitButton : ToggleButton 
{
	public enum BreakLimitType
	{
		None = 0,
		BreakLimit_Enable,
		BreakLimit_Disable,
		BreakLimitBeyond_Enable,
		BreakLimitBeyond_Disable,
		BreakLimitArousal_Enable,
		BreakLimitArousal_Disable
	}

	public GameObject effectObject;
	public UILabel buttonLabel;

	public GuideButton_BreakLimit _guideButton;
		
	private CustomEffectComponent customEffect;

    public static ToggleBreakLimitButton.BreakLimitType curType = ToggleBreakLimitButton.BreakLimitType.None;

    protected override void Awake()
	{
		base.Awake();

		// Hides the button when game settings turn break limit off. customEffect comes from
		// effectObject and is used by the tutorial cases below.
		gameObject.SetActive( GameSettings.instance.IsEnableBreakLimit );

		customEffect = effectObject.GetComponent<CustomEffectComponent>();
	}

	private void OnEnable()
	{
		UpdateState();
	}
		
	public override void UpdateState ()
	{
		base.UpdateState();

		// Nothing changes until the base class provides character data and a button.
		if( _characterInfo.data == null || _button == null )
			return;
		
		string str = string.Empty;
		
		// Written to a static field, so it reflects whichever instance updated last.
		curType = CheckBreakLimit(_characterInfo.data);

        switch (curType)
		{
            case BreakLimitType.None:
                {
                    // None hides the button; OnEnable will not run again until something
                    // reactivates it.
                    gameObject.SetActive(false);
                    break;
                }
            case BreakLimitType.BreakLimitArousal_Enable:
				{
					gameObject.SetActive( true );
                    buttonLabel.text = Localization.Localize("BEYOND_AROUSAL2");
					_button.isEnabled = true;
					break;
				}
            case ToggleBreakLimitButton.BreakLimitType.BreakLimitArousal_Disable:
				{
					gameObject.SetActive( true );
                    buttonLabel.text = Localization.Localize("BEYOND_AROUSAL2");
					_button.isEnabled = false;
					// Disabled states also pass false to the linked objects.
					UpdateStateLinkedObject( false );
					break;
				}
            case BreakLimitType.BreakLimit_Enable:
				{
					gameObject.SetActive( true );
					buttonLabel.text = Localization.Localize("BREAKLIMIT01_static");
					_button.isEnabled = true;

					// The effect and tutorial report happen only while the step is uncleared, so
					// they stop once it is recorded as cleared.
					if( !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.BREAKLIMIT) )
					{
						customEffect.Play();

						// 돌파 오픈 튜토리얼
						FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.BREAKLIMIT, null, null);
					}
					break;
				}
            case BreakLimitType.BreakLimit_Disable:
				{
					gameObject.SetActive( true );
					buttonLabel.text = Localization.Localize("BREAKLIMIT01_static");
					_button.isEnabled = false;
					UpdateStateLinkedObject( false );
					break;
				}
            case BreakLimitType.BreakLimitBeyond_Enable:
				{
					gameObject.SetActive( true );
					_button.isEnabled = true;

					str = Localization.LocalizeStatic("BREAKLIMIT_BEYOND01");
					
					// Immortal characters get adjusted label text and point the guide button to a
					// different page.
					if(_characterInfo.data.isImmortalCharacter)
					{
						str = CommonUtil.ReplaceImmortalBeyondText(str, 0);
						if(null != _guideButton)
							_guideButton._openPageNumber_BreakLimit_Beyond = (int)GuideWindowPageState.CelticBoss;
					}
					buttonLabel.text = str;
					

					if( !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.BREAKLIMIT_BEYOND) )
					{
						customEffect.Play();

						// 극돌파 오픈 튜토리얼
						FriendManager.instance.SendTutorialEnd( TUTORIAL_STEP.BREAKLIMIT_BEYOND , null, null);
					}
					break;
				}
            case ToggleBreakLimitButton.BreakLimitType.BreakLimitBeyond_Disable:
				{
					// Unlike the other cases, this one leaves the active state as it was.
					_button.isEnabled = false;
					UpdateStateLinkedObject( false );
					
					
					str = Localization.LocalizeStatic("BREAKLIMIT_BEYOND01");
					
					if(_characterInfo.data.isImmortalCharacter)
					{
						str = CommonUtil.ReplaceImmortalBeyondText(str, 0);
						if(null != _guideButton)
							_guideButton._openPageNumber_BreakLimit_Beyond = (int)GuideWindowPageState.CelticBoss;
					}
					buttonLabel.text = str;
					
					break;
				}
		}

		// 튜토리얼 상태라면 메인퀘스트 캐릭터 돌파 하도록 강제한다.
		if( _button.isEnabled )
		{
			// While the button is enabled, a main quest mission tied to BREAK_LIMIT_CHAR locks it
			// through UpdateLock. With no such mission (id 0 or less), IsLock is called with false
			// for the fixed id.
			int mainQuestId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial( TUTORIAL_STEP.BREAK_LIMIT_CHAR );
			if( 0 < mainQuestId )
				UpdateLock( TUTORIAL_STEP.BREAK_LIMIT_CHAR, mainQuestId );
			else
				IsLock( 740201 , false );
		}
	}

    /// <summary>
    /// Only a max-grade character at the enchant threshold qualifies. The exact beyond cap is
    /// checked first, so it wins over the &gt;= tests. At or above BreakLimitMaxLevel the result
    /// depends on isBeyond, at or above BreakLimitLevel it is the plain enable, and anything lower
    /// is None.
    /// </summary>
    public static ToggleBreakLimitButton.BreakLimitType CheckBreakLimit(int grade, int level, int maxlevel, int enchant, bool isBeyond)
    {
        if (grade == CommonConst.MaxCharacterGrade && enchant >= CommonConst.BreakLimitEnchantLevel)
        {
            if (maxlevel == CommonConst.BreakLimitBeyondCharacterMaxLevel)
                return BreakLimitType.BreakLimitBeyond_Disable;
            else if (maxlevel >= CommonConst.BreakLimitMaxLevel)
            {
                if (!isBeyond)
                    return BreakLimitType.BreakLimit_Disable;
                else
                    return BreakLimitType.BreakLimitBeyond_Enable;
            }
            else if (maxlevel >= CommonConst.BreakLimitLevel)
                return BreakLimitType.BreakLimit_Enable;
        }

        return BreakLimitType.None;
    }

    public static ToggleBreakLimitButton.BreakLimitType CheckBreakLimit(CharacterData cData)
    {
        // Arousal characters skip the grade and enchant check and are split only by
        // ArousalCharacterMaxLevel.
        if(cData.IsArousalCharacter == 1)
        {
            if (cData.maxLevel < CommonConst.ArousalCharacterMaxLevel)
                return BreakLimitType.BreakLimitArousal_Enable;
            else
                return BreakLimitType.BreakLimitArousal_Disable;
        }
        else
        {
            if (cData.grade == CommonConst.MaxCharacterGrade && cData.enchant_lv >= CommonConst.BreakLimitEnchantLevel)
            {
                // Immortal characters not yet beyond can only do the normal break: disabled
                // exactly at their own cap, and enabled at any other max level, even below
                // BreakLimitLevel.
                if (cData.isImmortalCharacter && !cData.isBeyondCharacter)
                {
                    if (cData.maxLevel == CommonConst.BreakLimitImmortalCharacterMaxLevel)
                        return BreakLimitType.BreakLimit_Disable;
                    else
                        return BreakLimitType.BreakLimit_Enable;
                }
                else
                {
                    // The beyond cap applies only to beyond characters; a non-beyond character at
                    // that level falls through to the tests below.
                    if (cData.maxLevel == CommonConst.BreakLimitBeyondCharacterMaxLevel && cData.isBeyondCharacter)
                        return BreakLimitType.BreakLimitBeyond_Disable;
                    else if (cData.maxLevel >= CommonConst.BreakLimitMaxLevel)
                    {
                        if (cData.isBeyondCharacter)
                            return BreakLimitType.BreakLimitBeyond_Enable;
                        else
                            return BreakLimitType.BreakLimit_Disable;
                    }
                    else if (cData.maxLevel >= CommonConst.BreakLimitLevel)
                        return BreakLimitType.BreakLimit_Enable;
                }
            }
        }       
        return BreakLimitType.None;
    }
}
