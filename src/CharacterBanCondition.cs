/// <summary>
/// One rule that bars characters from a stage: the character's attack type, sex, grade or group
/// (the condition) compared with a value. A character is barred when the comparison holds.
/// </summary>
public class CharacterBanCondition
{
	public CHARACTER_BAN_CONDITION condition { get; private set; }
	public int value { get; private set; }
	public COMPARE_FUNC func { get; private set; }

	/// <summary>Null for a condition that names no character property.</summary>
	public static CharacterBanCondition Create(CHARACTER_BAN_CONDITION condition, int value, COMPARE_FUNC func)
	{
		if (condition <= CHARACTER_BAN_CONDITION.NONE || condition >= CHARACTER_BAN_CONDITION.MAX)
		{
			return null;
		}
		return new CharacterBanCondition { condition = condition, value = value, func = func };
	}

	public bool IsBan(ICharacterData charData)
	{
		if (charData == null)
		{
			return false;
		}
		return CommonUtil.Compare(func, GetCharacterValue(charData), value);
	}

	private int GetCharacterValue(ICharacterData charData)
	{
		switch (condition)
		{
			case CHARACTER_BAN_CONDITION.ATK_TYPE: return (int)charData.characterAttackType;
			case CHARACTER_BAN_CONDITION.SEX: return charData.sex;
			case CHARACTER_BAN_CONDITION.CHAR_GRADE: return charData.grade;
			default: return (int)charData.characterGroup;
		}
	}

	/// <summary>The rule's tooltip in the contents text table (UNDERTEMPLE_BAN_TYPE): the condition's
	/// number times 100 plus the value, e.g. 203 for grade 3.</summary>
	public int toolTipID
	{
		get { return (int)condition * 100 + value; }
	}

	/// <summary>The icon that marks a character barred by this rule.</summary>
	public string spriteIconName
	{
		get
		{
			switch (condition)
			{
				case CHARACTER_BAN_CONDITION.ATK_TYPE:
					switch ((CharacterAttackType)value)
					{
						case CharacterAttackType.Defense: return "ico_defense";
						case CharacterAttackType.Attack: return "ico_attack";
						case CharacterAttackType.Complex: return "ico_mix";
						case CharacterAttackType.Support: return "ico_support";
					}
					return string.Empty;
				case CHARACTER_BAN_CONDITION.SEX: return "ico_ban_sex" + value;
				case CHARACTER_BAN_CONDITION.CHAR_GRADE: return "ico_ban_grade" + value;
				default: return "ico_ban_group" + value;
			}
		}
	}
}
