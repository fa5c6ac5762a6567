/*
 * Computes attack-power points for characters, equipment, soul stones and pets from a JSON table.
 * The static grade helpers turn a character or item into a grade key. GetAttackPower looks up the
 * base point for the (type, grade) pair and scales it by enchant level and character level, using
 * weights read from the same file. The singleton loads the table on first access and registers
 * itself with DataManagerHelper. Destructor clears the table so that the next access reloads it.
 */
using System.Collections.Generic;

public class AttackPowerDataManager : IDataManager
{
	/// <summary>
	/// Grade keys used in place of cData.grade for the listed classes and for beyond characters.
	/// </summary>
	public enum CHARACTER_GRADE
	{
		IMMORTAL = 71,
		ORIENTAL = 100,
		DESTRUCTION = 101,
		DIMENTIONAL = 102,
		NATURE = 103,
		BEYOND = 1007
	}

	/// <summary>
	/// Keys for grade 7 soul stones, chosen by stage theme.
	/// </summary>
	public enum SOULSTONE_GRADE
	{
		ADVENTURE = 71,
		DESPAIR = 72,
		HEAVEN = 73
	}

	/// <summary>
	/// Base points keyed by (type, grade); KeyValuePair compares both parts, so each pair is one
	/// entry.
	/// </summary>
	Dictionary<KeyValuePair<ATTACK_POWER_TYPE, int>, int> m_dic = new Dictionary<KeyValuePair<ATTACK_POWER_TYPE,int>, int>();
	AttackPowerWeight m_weightData = new AttackPowerWeight();

	readonly string path = "text/data/attackPowerTable.txt";

	public AttackPowerDataManager()
	{

	}

	static AttackPowerDataManager _instance = null;
	public static AttackPowerDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AttackPowerDataManager();
				// Loaded once per instance. After Destructor nulls _instance, the next access
				// builds and loads a fresh one.
				_instance.LoadData();

				DataManagerHelper.Instance.Add(_instance);
			}
			return _instance;
		}
	}

	public static int GetCharacterGrade(CharacterData cData)
	{
		int result = 0;
		if (cData == null)
		{
			UnityEngine.Debug.LogError("cData has null.");
			return result;
		}

		// The class check comes first, so a beyond character of one of these classes still gets
		// its class key.
		CHARACTER_CLASS eClass = CharacterDataManager.GetCharacterClass(cData.character);
		if (eClass == CHARACTER_CLASS.IMMORTAL)
		{
			result = (int)CHARACTER_GRADE.IMMORTAL;
		}
		else if (eClass == CHARACTER_CLASS.ORIENTAL)
		{
			result = (int)CHARACTER_GRADE.ORIENTAL;
		}
		else if (eClass == CHARACTER_CLASS.DESTRUCTION)
		{
			result = (int)CHARACTER_GRADE.DESTRUCTION;
		}
		else if (eClass == CHARACTER_CLASS.DIMENTIONAL)
		{
			result = (int)CHARACTER_GRADE.DIMENTIONAL;
		}
		else if (eClass == CHARACTER_CLASS.NATURE)
		{
			result = (int)CHARACTER_GRADE.NATURE;
		}
		else if (cData.isBeyondCharacter)
		{
			result = (int)CHARACTER_GRADE.BEYOND;
		}
		else
		{
			result = cData.grade;
		}

		return result;
	}

	public static int GetEquipmentGrade(int id)
	{
		int result = 0;

		EquipData eData = EquipDataManager.GetEquipData(id);
		if (eData == null)
		{
			return result;
		}

		if (eData.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT)
		{
			// Example: character equipment with limitLv 30 gives 10130; raid equipment with the
			// same limit gives 10330.
			result = 10100 + eData.limitLv;
		}
		else if(eData.grade == EquipGrade.E_EG_RAID_EQUIPMENT)
		{
			result = 10300 + eData.limitLv;
		}
		else
		{
			result = (int)eData.grade;
		}

		return result;
	}

	public static int GetSoulstoneGrade(int id)
	{
		int result = 0;

		SoulStoneData sData = SoulStoneDataManager.GetData(id);
		if (sData != null)
		{
			// Only grade 7 is split by theme; themes other than Heaven and Despair give ADVENTURE
			// (71).
			if (sData.grade == 7)
			{
				if (sData.theme == StageTheme.Heaven)
				{
					result = (int)SOULSTONE_GRADE.HEAVEN;
				}
				else if (sData.theme == StageTheme.Despair)
				{
					result = (int)SOULSTONE_GRADE.DESPAIR;
				}
				else
				{
					result = (int)SOULSTONE_GRADE.ADVENTURE;
				}
			}
			else
			{
				result = sData.grade;
			}
		}

		return result;
	}

	public static int GetPetGrade(PetData petData)
	{
		int result = 0;

		if (petData != null)
		{
			if (petData.grade >= 3)
			{
				// Example: grade 4 with rare_grade 2 gives 42; grades below 3 ignore rare_grade.
				result = petData.grade * 10 + (int)petData.rare_grade;
			}
			else
			{
				result = petData.grade;
			}
		}

		return result;
	}

	public float GetAttackPower(ATTACK_POWER_TYPE type, int grade, int enchant_lv, int level = 0)
	{
		float result = 0;

		KeyValuePair<ATTACK_POWER_TYPE, int> kv = new KeyValuePair<ATTACK_POWER_TYPE, int>(type, grade);
		// A missing pair leaves the base at 0, which every weight formula keeps at 0. Only grades
		// above 0 log an error.
		if (m_dic.ContainsKey(kv))
		{
			result = m_dic[kv];
		}
		else if (kv.Value > 0)
		{
			UnityEngine.Debug.LogError("Not exist data. keyType : " + kv.Key.ToString() + ", keyValue : " + kv.Value);
		}

		result = m_weightData.CalculateWeight(type, result, enchant_lv, level);

		return result;
	}


	public void Destructor()
	{
		m_dic.Clear();

		// Clears the static reference so that Instance reloads the table on its next use.
		_instance = null;
	}

	private void LoadData()
	{
		UnityEngine.TextAsset textAsset = AssetBundleLoader.Load<UnityEngine.TextAsset>(path);
		LitJson.JsonReader reader = new LitJson.JsonReader(textAsset.text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "weight"))
				{
					m_weightData.Parse(m_weightData, reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "attack_power"))
				{
					AttackPowerData data = null;
					// Walks the attack_power array until its end token, building one
					// AttackPowerData per object.
					while (reader.Read())
					{
						if (JsonUtil.IsArrayEndToken(reader))
						{
							break;
						}

						if (JsonUtil.IsObjectStartToken(reader))
						{
							data = new AttackPowerData();
						}
						else if (JsonUtil.IsObjectEndToken(reader))
						{
							if (data.type != ATTACK_POWER_TYPE.NONE)
							{
								// Entries left at type NONE are dropped; a duplicate (type, grade)
								// pair makes Dictionary.Add throw.
								m_dic.Add(new KeyValuePair<ATTACK_POWER_TYPE, int>(data.type, data.grade), data.point);
							}
							data = null;
						}
						else if (JsonUtil.IsPropertyToken(reader))
						{
							data.Parse(data, reader);
						}
					}
				}
			}
		}
		reader.Close();
	}

	public class AttackPowerWeight : JsonParser<AttackPowerWeight>
	{
		public float cha_level;
		public float cha_enchant;
		public float eq_enchant;
		public float st_enchant;
		public float pet_enchant;

		public override void Parse(AttackPowerWeight obj, LitJson.JsonReader reader)
		{
			// Stops at the end of the weight object, handing each property inside it to the base
			// Parse.
			while (reader.Read())
			{
				if (JsonUtil.IsObjectEndToken(reader))
				{
					break;
				}
				if (JsonUtil.IsPropertyToken(reader))
				{
					base.Parse(obj, reader);
				}
			}
		}

		public float CalculateWeight(ATTACK_POWER_TYPE type, float point, int enchant_lv, int level = 0)
		{
			if (type == ATTACK_POWER_TYPE.CHARACTER)
			{
				// Character: point × (1 + enchant_lv × cha_enchant + level × cha_level). Example:
				// point 100, enchant 5 with cha_enchant 0.1 and level 10 with cha_level 0.01 gives
				// 100 + 50 + 10 = 160.
				float enchantValue = point * enchant_lv * cha_enchant;
				float levelValue = point * level * cha_level;
				point += enchantValue + levelValue;
			}
			else if (type == ATTACK_POWER_TYPE.EQUIPMENT)
			{
				// The other types add only an enchant term; types not listed return the point
				// unchanged.
				point += point * enchant_lv * eq_enchant;
			}
			else if (type == ATTACK_POWER_TYPE.SOULSTONE)
			{
				point += point * enchant_lv * st_enchant;
			}
			else if (type == ATTACK_POWER_TYPE.PET)
			{
				point += point * enchant_lv * pet_enchant;
			}
			
			return point;
		}
	}

	public class AttackPowerData : JsonParser<AttackPowerData>
	{
		/// <summary>
		/// Stays NONE unless the JSON sets a type, which keeps the entry out of m_dic.
		/// </summary>
		public ATTACK_POWER_TYPE type = ATTACK_POWER_TYPE.NONE;
		public int grade;
		public int point;
	}
}
