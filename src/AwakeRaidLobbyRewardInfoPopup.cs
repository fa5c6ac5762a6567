using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The awakening raid lobby's reward information: the stage's drops for every player and for each
/// reward grade, one grid each (in LoadTableRaidStageDropInfo.RaidDropType order).
/// </summary>
public class AwakeRaidLobbyRewardInfoPopup : AbstractPopupUI<AwakeRaidLobbyRewardInfoPopup>, IEscapeListener
{
	public UICustomGrid[] m_grids;
	public GameObject m_prefab;

	public void Show(int stageIndex, GameObject eventListener = null, string methodName = "")
	{
		OnShow(eventListener, methodName);
		for (int i = 0; i < m_grids.Length; i++)
		{
			if (m_grids[i] == null)
				continue;
			List<RaidStageDropData> data = LoadTableRaidStageDropInfo.instance.GetStageDropInfo(stageIndex, (LoadTableRaidStageDropInfo.RaidDropType)i);
			m_grids[i].SetDataList(m_prefab, data ?? new List<RaidStageDropData>());
			m_grids[i].repositionNow = true;
		}
	}

	public void Close()
	{
		OnClose();
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		Close();
		return true;
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}
}
