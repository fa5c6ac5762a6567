using UnityEngine;
using System.Collections.Generic;

public class MissionLoginRewardData
{
	public int 				item_id; 			// 보상 ID
	public int 				item_count;			// 보상 개수
	public int 				item_type; 			// 보상 타입
}

/// <summary>
/// Plain data holder. rewards starts empty and is never null.
/// </summary>
public class MissionLoginData
{
	public int day_count; 
	public List<MissionLoginRewardData> rewards = new List<MissionLoginRewardData>();  // 하루 보상 목록. 최대 3개.
}
