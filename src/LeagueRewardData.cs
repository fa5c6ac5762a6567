/*
 * Holds one league reward's type and count, starting as REWARD_TYPE.NONE with a count of 0.
 */
using UnityEngine;
using LitJson;

public class LeagueRewardData
{
	private REWARD_TYPE _RewardType;
	private int			_RewardCnt;
		
	public LeagueRewardData()
	{
		RewardType = REWARD_TYPE.NONE;
		RewardCnt = 0;
	}
		
	public REWARD_TYPE RewardType
	{
		get{return _RewardType;}
		set{_RewardType = value;}
	}
		
	public int RewardCnt
	{
		get{return _RewardCnt;}
		set{_RewardCnt = value;}
	}
}
