/*
 * Result panel that compares a pet skill before and after an option change. Callers pass each side
 * with SetBeforeData and SetAfterData, which also set the localized titles, and RefreshUI draws
 * icons, descriptions and the retry button. Unity runs OnEnable before Start on the first
 * activation, so mStarted keeps that first enable from refreshing and Start does it instead.
 * OnDisable clears both sides, so the data must be set again before each showing.
 */
using UnityEngine;

// 펫 옵션변경 스킬 결과창
public class PetOptionChange_TypeChange : MonoBehaviour
{
	public UILabel beforeTitle;
	public UIAtkTypeIcons beforeIcon;
	public PetOptionItemUI beforeSkillItem;
	public UIGrid beforeItemGrid;

	public UILabel afterTitle;
	public UIAtkTypeIcons afterIcon;
	public PetOptionItemUI afterSkillItem;
	public UIGrid afterItemGrid;

	public UIButton oneMoreChangeButton;

	PetAbilityData mBeforeData;
	int mBeforeEnchantLevel;

	PetAbilityData mAfterData;
	int mAfterEnchantLevel;

	bool mStarted;

	void Start ()
	{
		mStarted = true;

		RefreshUI();
	}

	void OnEnable()
	{
		if (mStarted)
		{
			RefreshUI();
		}
	}

	void OnDisable()
	{
		// Stale data from a previous result is dropped here; refreshing without new data shows
		// both slots blind.
		mBeforeData = null;
		mBeforeEnchantLevel = 0;

		mAfterData = null;
		mAfterEnchantLevel = 0;
	}

	public void SetBeforeData(PetAbilityData petAblilityData, int enchantLevel)
	{
		if (beforeTitle != null && petAblilityData != null)
		{
			// A NORMAL skill uses one title key, every other skill type uses the second.
			string key = petAblilityData.SkillType == PET_SKILL_TYPE.NORMAL ? "PET_OPTION_CHANGE1" : "PET_OPTION_CHANGE2";
			beforeTitle.text = Localization.Localize(key);
		}

		mBeforeData = petAblilityData;
		mBeforeEnchantLevel = enchantLevel;
	}

	public void SetAfterData(PetAbilityData petAblilityData, int enchantLevel)
	{
		if (afterTitle != null && petAblilityData != null)
		{
			string key = petAblilityData.SkillType == PET_SKILL_TYPE.NORMAL ? "PET_OPTION_CHANGE8" : "PET_OPTION_CHANGE9";
			afterTitle.text = Localization.Localize(key);
		}

		mAfterData = petAblilityData;
		mAfterEnchantLevel = enchantLevel;
	}

	public void RefreshUI()
	{
		if (oneMoreChangeButton != null)
		{
			int stack = FriendManager.instance.myData.GetMaterialQty(100000);
			// The button stays enabled only while the material count for id 100000 is nonzero.
			oneMoreChangeButton.isEnabled = stack != 0;
		}

		// The attack type icon appears only for a NORMAL skill; it is hidden for other types or
		// when there is no data.
		if (beforeIcon != null && mBeforeData != null && mBeforeData.SkillType == PET_SKILL_TYPE.NORMAL)
		{
			beforeIcon.gameObject.SetActive(true);
			beforeIcon.petAttackType = CharacterDataManager.GetPetAttackType(mBeforeData.type);
		}
		else if (beforeIcon != null)
		{
			beforeIcon.gameObject.SetActive(false);
		}

		if (beforeSkillItem != null)
		{
			beforeSkillItem.RefreshUI(mBeforeData, mBeforeEnchantLevel);
		}

		if (beforeItemGrid != null)
		{
			// Reposition lays the grid out again after its contents change.
			beforeItemGrid.Reposition();
		}

		if (afterIcon != null && mAfterData != null && mAfterData.SkillType == PET_SKILL_TYPE.NORMAL)
		{
			afterIcon.gameObject.SetActive(true);
			afterIcon.petAttackType = CharacterDataManager.GetPetAttackType(mAfterData.type);
		}
		else if (afterIcon != null)
		{
			afterIcon.gameObject.SetActive(false);
		}

		if (afterSkillItem != null)
		{
			afterSkillItem.RefreshUI(mAfterData, mAfterEnchantLevel);
		}

		if (afterItemGrid != null)
		{
			afterItemGrid.Reposition();
		}
	}
}
