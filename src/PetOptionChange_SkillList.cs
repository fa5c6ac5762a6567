/*
 * Shows a pet's four skill slots with their change buttons. SetData stores the pet, and RefreshUI
 * then fills slot 0 from the normal skill, 1 rare, 2 rare unique and 3 awake hero skill.
 */
using UnityEngine;

// 펫 옵션변경 스킬 리스트
public class PetOptionChange_SkillList : MonoBehaviour
{
	const int MAXACTIVESKILL = 4;

	public UIAtkTypeIcons attackTypeIcon;
	public PetOptionItemUI[] skillItem = new PetOptionItemUI[MAXACTIVESKILL];
	public GameObject[] objChangeBtn;

	PetData mPetData;

	public void OnDisable()
	{
		DestroySkillEffect();
	}

	public void OnDestroy()
	{
		DestroySkillEffect();
	}

	public void SetData(PetData petData)
	{
		mPetData = petData;
	}

	public void RefreshUI()
	{
		if(mPetData == null)
		{
			return;
		}

		if (attackTypeIcon != null)
		{
			attackTypeIcon.petAttackType = mPetData.petAttackType;
		}

		if (mPetData.NormalSkillData != null)
		{
			// Only slot 0 is skipped on null; the other slots receive null and show their blind
			// overlay.
			skillItem[0].RefreshUI(mPetData.NormalSkillData, mPetData.enchant_lv);
		}

		skillItem[1].RefreshUI(mPetData.RareSkillData, mPetData.enchant_lv);
		skillItem[2].RefreshUI(mPetData.RareUniqueSkillData, mPetData.enchant_lv);
		skillItem[3].RefreshUI(mPetData.AwakeHeroSkillData, mPetData.enchant_lv);
	}

	// 스킬 이펙트 파괴
	void DestroySkillEffect()
	{
		for (int i = 0 ; i < MAXACTIVESKILL ; ++i)
		{
			skillItem[i].DestroyEffect();
		}
	}

	public void SetChangeButton(bool sw)
	{
		for (int i = 0; i < MAXACTIVESKILL; ++i)
		{
			// objChangeBtn must hold at least four entries or this loop throws.
			objChangeBtn[i].SetActive(sw);
		}
	}

	public void PlaySkillEffect(int num)
	{
		// num is a slot index from 0 to 3.
		skillItem[num].PlayEffect();
	}
}
