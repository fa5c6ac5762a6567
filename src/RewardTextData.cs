/// <summary>
/// Names and descriptions of one reward (a REWARD_TYPE number and an id within it), one row of
/// RewardLocalizeManager's table. The text fields hold Localization keys in the table file and the
/// localized texts once loaded.
/// </summary>
public class RewardTextData
{
	public int type;
	public int id;
	public string name;
	public string detail_desc;
	public string sub_desc;
	/// <summary>Title of the set the reward belongs to; empty for a reward of no set.</summary>
	public string set_title;
	/// <summary>What the set grants.</summary>
	public string set_ability;

	public bool IsSetReward
	{
		get { return !string.IsNullOrEmpty(set_title); }
	}

	/// <summary>The name with the count: through {0} when the name holds it, else "name xN" for more than one.</summary>
	public string GetRewardName(int count)
	{
		string text = name ?? string.Empty;
		if (text.Contains("{0}"))
		{
			return string.Format(text, count);
		}
		return count > 1 ? text + " x" + count : text;
	}

	public string GetTooltipDesc()
	{
		return detail_desc ?? string.Empty;
	}

	public string GetSetItemTitle()
	{
		return set_title ?? string.Empty;
	}

	public string GetSetItemAbility()
	{
		return set_ability ?? string.Empty;
	}
}
