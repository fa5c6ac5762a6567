using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of the missions of one category (daily, weekly ...) in the mission screen: the claimable
/// ones first, then the ones in progress, then the rewarded. SendGetReward claims a mission's reward
/// (getmissionreward) and refreshes the list.
/// </summary>
public class MissionList : MonoBehaviour
{
	public UICustomGrid grid;
	public GameObject slotPrefab;

	private int mCategory;

	/// <summary>Shows the missions of the category (a MissionType number).</summary>
	public void OnActivate(int category)
	{
		mCategory = category;
		Refresh();
	}

	private void Refresh()
	{
		List<MissionData> missions = MissionManager.GetMissionDataList(mCategory, false, false);
		missions.Sort((a, b) =>
		{
			int order = Rank(a).CompareTo(Rank(b));
			return order != 0 ? order : a.order.CompareTo(b.order);
		});
		// Each slot gets its mission, its place in the list, and whether it is still open.
		List<QuestMissionSlotData> slots = missions.ConvertAll(data => new QuestMissionSlotData { mission = data, isNow = !data.reward_yn });
		for (int i = 0; i < slots.Count; i++)
			slots[i].index = i + 1;
		if (grid != null)
			grid.SetDataList(slotPrefab, slots);
	}

	private static int Rank(MissionData data)
	{
		if (data.accomplish_yn && !data.reward_yn)
			return 0;
		return data.reward_yn ? 2 : 1;
	}

	public void SendGetReward(int missionId)
	{
		MissionManager.SendGetReward(missionId, gameObject, "OnSuccessReward", "OnFailReward");
	}

	private void OnSuccessReward(string text)
	{
		MissionManager.ProcessReward(text, gameObject, "Refresh", string.Empty);
	}

	private void OnFailReward(string text)
	{
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
	}
}
