using UnityEngine;

/// <summary>
/// A pet's skill icons (normal, rare, rare unique, awakened), laid out like MyCharacterSkillIcons:
/// one pooled icon for each skill the pet has, its texture from ui/skillIcons/ and its text the
/// skill's description at the given enchant level. The normal skill counts as ACTIVE for the
/// view flag, the others as PASSIVE.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/pet/PetSkillIcons")]
public class PetSkillIcons : MyCharacterSkillIcons
{
	public void SetData(PetData pet, eSKILL_VIEW_FLAG flag)
	{
		SetEnchantPet(pet, null != pet ? pet.enchant_lv : 0, flag);
	}

	/// <summary>Shows the pet's skills as they are at enchantLv.</summary>
	public void SetEnchantPet(PetData pet, int enchantLv, eSKILL_VIEW_FLAG flag)
	{
		Clear();
		if (null == pet)
			return;

		character_ = pet.character;
		if ((flag & eSKILL_VIEW_FLAG.ACTIVE) != 0)
			AddPetSkill(pet.NormalSkillData, enchantLv);
		if ((flag & eSKILL_VIEW_FLAG.PASSIVE) != 0)
		{
			AddPetSkill(pet.RareSkillData, enchantLv);
			AddPetSkill(pet.RareUniqueSkillData, enchantLv);
			AddPetSkill(pet.AwakeHeroSkillData, enchantLv);
		}
		maxcount_ = count_;
		m_activeSkillCount = null != pet.NormalSkillData ? 1 : 0;
		m_passiveSkillCount = count_ - m_activeSkillCount;
		UpdateIconAlignment();
	}

	private void AddPetSkill(PetAbilityData skill, int enchantLv)
	{
		if (null == skill)
			return;

		GameObject iconObject = AddSkillIcon();
		count_++;
		MyCharacterSkillIcon icon = iconObject.GetComponent<MyCharacterSkillIcon>();
		if (null == icon)
			return;

		if (null != icon.texture)
		{
			Texture tex = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", skill.icon));
			if (null != tex)
				icon.texture.mainTexture = tex;
			if (0 < textureSize)
				icon.texture.width = icon.texture.height = textureSize;
			icon.texture.depth = depth;
		}
		if (null != icon.lockObj_)
			icon.lockObj_.SetActive(false);
		if (null != icon._descLabel)
			icon._descLabel.text = skill.GetSkillDescription(enchantLv);
	}
}
