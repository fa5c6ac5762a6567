/*
 * Pairs one search condition with a callback that reports the currently selected condition, plus
 * label text that a slot writes back for display.
 */
using UnityEngine;

public class CharacterSearchConditionData{

	public CONDITION_CHECK condition;
	public delegate CONDITION_CHECK CheckCondition();
	private CheckCondition NowConditionCheck = null;
	public string labelText = string.Empty;

	public CharacterSearchConditionData(CONDITION_CHECK condition, CheckCondition checkMethod)
	{
		this.condition = condition;
		this.NowConditionCheck = checkMethod;
	}

	public CONDITION_CHECK GetNowCondition()
	{
		if(NowConditionCheck != null)
			return NowConditionCheck();

		return CONDITION_CHECK.ALL;
	}

}
