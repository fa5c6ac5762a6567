using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The pet ability table (text/data/petAbilityList.txt: a list of PetAbilityData objects, each an
/// ability of one skill kind for a pet grade and rarity) and the lookups of the pet screens.
/// </summary>
public class PetDataManager : IDataManager
{
	/// <summary>A pet of at least this rarity is announced in the chat when drawn.</summary>
	public const PET_RARE_GRADE PET_ENCHANT_BROADCAST_MIN_RARE = PET_RARE_GRADE.UNIQUE;
	/// <summary>Skill index of a pet's unique skill description in the skill tooltip table.</summary>
	public const int UNIQUE_SKILL_INDEX_DESCRIPTION = 3;

	private static PetDataManager instance_;
	private readonly List<PetAbilityData> abilities_ = new List<PetAbilityData>();

	public static PetDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new PetDataManager();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		abilities_.Clear();
		instance_ = null;
	}

	/// <summary>The ability of the skill kind with the given ability type, for the pet's grade and rarity.</summary>
	public PetAbilityData GetAbilityData(PET_SKILL_TYPE skillType, EquipAbilityType type, int grade, PET_RARE_GRADE rare)
	{
		return abilities_.Find(a => a.SkillType == skillType && a.AbilityType == type && a.grade == grade && a.rare == rare);
	}

	/// <summary>Every ability a skill of the kind can have, for the pet's grade and rarity.</summary>
	public List<PetAbilityData> GetAbilitiesWithSkillType(PET_SKILL_TYPE skillType, int grade, PET_RARE_GRADE rare)
	{
		return abilities_.FindAll(a => a.SkillType == skillType && a.grade == grade && a.rare == rare);
	}

	public List<PetAbilityData> GetAbilitiesWithSkillType(PET_SKILL_TYPE skillType, int grade, int rare)
	{
		return GetAbilitiesWithSkillType(skillType, grade, (PET_RARE_GRADE)rare);
	}

	/// <summary>True when the pet sits in the team's pet slot.</summary>
	public bool IsUsingPetDataWithPetCsn(PetData data)
	{
		return data != null && FriendManager.instance.IsUsingDeckPet(data.csn);
	}

	/// <summary>The label a pet slot shows: the "in the team" mark for the team's pet, none otherwise.</summary>
	public void GetPetLabelSpriteName(PetData data, ref string spriteName, ref bool isUsingCharacter)
	{
		spriteName = IsUsingPetDataWithPetCsn(data) ? SpriteDefine._SPRITE_ID_ICO_ENTER : string.Empty;
		isUsingCharacter = false;
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/petAbilityList.txt");
		if (asset == null)
			return;
		PetAbilityData row = null;
		JsonReader reader = new JsonReader(asset.text);
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
				row = new PetAbilityData();
			else if (JsonUtil.IsObjectEndToken(reader))
				abilities_.Add(row);
			else if (JsonUtil.IsPropertyToken(reader))
				row.Parse(row, reader);
		}
		reader.Close();
	}
}
