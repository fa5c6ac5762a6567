/// <summary>
/// A pet the player (or an opponent) owns. A pet is kept like a character (CharacterData, built
/// with the pet constructor): csn is the pet's serial number (the server's pet_no) and character its
/// kind (pet_id). On top come its skills: the normal skill (attribute_type), the rare, rare unique
/// and awakened skills (skill_info_1..3). Partial, so that the pet screens' part may add the skill
/// table lookups in a file of its own.
/// </summary>
public partial class PetData : CharacterData
{
	public int normal_skill_type;
	public int rare_skill_type;
	public int rare_unique_skill_type;
	public int awake_skill_type;

	public PetData() : base(true)
	{
	}

	/// <summary>The rarity grade of the pet's kind (pet table); NONE for an unknown kind.</summary>
	public PET_RARE_GRADE rare_grade
	{
		get
		{
			sPetData data = CharacterDataManager.GetPetData(character);
			return data != null ? (PET_RARE_GRADE)data.rare_grade : PET_RARE_GRADE.NONE;
		}
	}

	/// <summary>The pet's skills: the ability each skill slot holds, from the pet ability table.</summary>
	public PetAbilityData NormalSkillData { get { return SkillData(PET_SKILL_TYPE.NORMAL, normal_skill_type); } }
	public PetAbilityData RareSkillData { get { return SkillData(PET_SKILL_TYPE.RARE, rare_skill_type); } }
	public PetAbilityData RareUniqueSkillData { get { return SkillData(PET_SKILL_TYPE.RARE_UNIQUE, rare_unique_skill_type); } }
	public PetAbilityData AwakeHeroSkillData { get { return SkillData(PET_SKILL_TYPE.AWAKE, awake_skill_type); } }

	/// <summary>The stat the pet's normal skill raises.</summary>
	public PetAttackType petAttackType { get { return CharacterDataManager.GetPetAttackType(normal_skill_type); } }

	private PetAbilityData SkillData(PET_SKILL_TYPE skillType, int abilityType)
	{
		return abilityType == 0 ? null : PetDataManager.Instance.GetAbilityData(skillType, (EquipAbilityType)abilityType, grade, rare_grade);
	}

	/// <summary>Takes over the pet a reward gave.</summary>
	public void Set(RewardSubDataPet pet)
	{
		csn = pet.pet_no;
		character = pet.pet_id;
		normal_skill_type = pet.attribute_type;
		rare_skill_type = pet.skill_info_1;
		rare_unique_skill_type = pet.skill_info_2;
		awake_skill_type = pet.skill_info_3;
		enchant_pnt = pet.enchant_exp;
		enchant_lv = pet.enchant_lv;
		locked = pet.lock_yn;
		isNew = pet.is_new;
	}

	public override object Clone()
	{
		PetData data = new PetData();
		data.csn = csn;
		data.character = character;
		data.exp = exp;
		data.enchant_lv = enchant_lv;
		data.enchant_pnt = enchant_pnt;
		data.locked = locked;
		data.isNew = isNew;
		data.participant = participant;
		data.strategyType = strategyType;
		data.normal_skill_type = normal_skill_type;
		data.rare_skill_type = rare_skill_type;
		data.rare_unique_skill_type = rare_unique_skill_type;
		data.awake_skill_type = awake_skill_type;
		return data;
	}
}
