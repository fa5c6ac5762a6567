using System.Collections.Generic;

/// <summary>
/// One exchange of the guild management's exchange tab: what the player pays (input_type,
/// input_qty), what it gives, by reward type, how many exchanges a day are allowed and how many
/// the player made today.
/// </summary>
public class GuildExchangeData
{
	public REWARD_TYPE input_type = REWARD_TYPE.NONE;
	public int input_qty;
	public Dictionary<REWARD_TYPE, int> outputs = new Dictionary<REWARD_TYPE, int>();
	/// <summary>Exchanges allowed a day (0 for no limit).</summary>
	public int daily_trade_cnt;
	/// <summary>Exchanges made today.</summary>
	public int count;
}
