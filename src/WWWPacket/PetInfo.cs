/*
 * Holds a pet's fields as received in JSON and maps a skill type to its stored skill info value
 * for ability lookups. skill_info_1 and skill_info_2 arrive as strings and are parsed to ints,
 * while skill_info_3 is already an int. GetAbilityData caches the last lookup.
 */
using System;

namespace WWWPacket
{
	public class PetInfo
	{
		public int attribute_type;
		public int enchant_exp;
		public int enchant_lv;
		public int equip_yn;
		public int lock_yn;
		public int pet_grade;
		public int pet_id;
		public Int64 pet_no;
		public int rare_grade;
		public string skill_info_1;
		public string skill_info_2;
		public int skill_info_3;

		[NonJsonMember]
		public int skillInfo1
		{
			get
			{
				int tValue = 0;

				// TryParse sets tValue to 0 when the string is null or not numeric.
				int.TryParse(skill_info_1, out tValue);

				return tValue;
			}
		}

		[NonJsonMember]
		public int skillInfo2
		{
			get
			{
				int tValue = 0;

				int.TryParse(skill_info_2, out tValue);

				return tValue;
			}
		}
		[NonJsonMember]
		public int skillInfo3
		{
			get
			{
				return skill_info_3;
			}
		}

		public int GetSkillInfoBySkillType(PET_SKILL_TYPE type)
		{
			switch (type)
			{
			case PET_SKILL_TYPE.NORMAL:	return attribute_type;
			case PET_SKILL_TYPE.RARE: return skillInfo1;
			case PET_SKILL_TYPE.RARE_UNIQUE: return skillInfo2;
			case PET_SKILL_TYPE.AWAKE: return skillInfo3;
			}

			// Skill types outside the four cases fall back to attribute_type.
			return attribute_type;
		}

		[NonJsonMember]
		private PetAbilityData mPetAbilityData;
		[NonJsonMember]
		private PET_SKILL_TYPE mPetAbilityType;
		public PetAbilityData GetAbilityData(PET_SKILL_TYPE type)
		{
			// The cache holds one entry, so alternating types reload every time, and a null result
			// is looked up again on the next call.
			if (mPetAbilityData == null || mPetAbilityType != type)
			{
				EquipAbilityType petAbilityType = (EquipAbilityType)GetSkillInfoBySkillType(type);
				mPetAbilityData = PetDataManager.Instance.GetAbilityData(type, petAbilityType, pet_grade, (PET_RARE_GRADE)rare_grade);
				mPetAbilityType = type;
			}

			return mPetAbilityData;
		}
	}
}
