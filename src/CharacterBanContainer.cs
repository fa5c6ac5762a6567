/*
 * Holds a list of character ban conditions for one stage and checks characters against them.
 * AddBanType rejects a NONE condition, an INVALID compare function and an exact duplicate before
 * it creates and stores a condition. TryBanType walks the list in insertion order and reports the
 * first condition that bans the given character.
 */
using System.Collections.Generic;

public class CharacterBanContainer
{
	#region Field
	private List<CharacterBanCondition> _conditionList = new List<CharacterBanCondition>();
	#endregion

	#region Method
	public bool AddBanType(CHARACTER_BAN_CONDITION condition, int value, COMPARE_FUNC func)
	{
		// Check Parameter Validation
		if (condition == CHARACTER_BAN_CONDITION.NONE)
		{
			return false;
		}

		// Check Parameter Validation
		if (func == COMPARE_FUNC.INVALID)
		{
			return false;
		}

		// Check Duplicate
		if (IsSameBanType(condition, value, func) == false)
		{
			CharacterBanCondition banData = CharacterBanCondition.Create(condition, value, func);
			if (banData != null)
			{
				_conditionList.Add(banData);
			}

			return (banData != null);
		}
		else
		{
			return false;
		}
	}

	public bool TryBanType(ICharacterData charData, out CharacterBanCondition condition)
	{
		condition = null;

		for (int i = 0; i < _conditionList.Count; ++i)
		{
			if (_conditionList[i].IsBan(charData) == true)
			{
				condition = _conditionList[i];
				return true;
			}
		}

		return false;
	}

	private bool IsSameBanType(CHARACTER_BAN_CONDITION condition, int value, COMPARE_FUNC func)
	{
		return _conditionList.Exists(arg => arg.condition == condition && arg.value == value && arg.func == func);
	}
	#endregion

	#region Property
	public CharacterBanCondition this[int index] { get { return _conditionList[index]; } }
	public int Count { get { return _conditionList.Count; } }
	#endregion
}
