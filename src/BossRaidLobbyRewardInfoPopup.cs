/*
 * Popup that lists raid rewards for one stage by grade. Show opens it through AbstractPopupUI,
 * stores the stage index and fills each grid m_grids[i] with the drop table for Grade_1 to Grade_4
 * in order. While the popup is visible, Escape always closes it.
 */
using UnityEngine;

/// <summary>
/// 레이드 로비 보상 정보
/// </summary>
public class BossRaidLobbyRewardInfoPopup : AbstractPopupUI<BossRaidLobbyRewardInfoPopup>, IEscapeListener
{
	//---------------------------------------------------------------------------------------------------------
	// public
	//---------------------------------------------------------------------------------------------------------
	public UICustomGrid[]			m_grids;
	/// <summary>
	/// Item prefab used for every entry in every grid.
	/// </summary>
	public GameObject				m_prefab;

	public	bool	OnEscapeMessage()
	{
		OnClickClose();

		// Always reports Escape as handled, after closing the popup.
		return	true;
	}
	//---------------------------------------------------------------------------------------------------------
	// private
	//---------------------------------------------------------------------------------------------------------
	int								m_stageIndex;
	//---------------------------------------------------------------------------------------------------------
	// public
	//---------------------------------------------------------------------------------------------------------
	public void Show(int stageIndex, GameObject eventListener = null, string methodName = "")
	{
		// The base popup is opened before the stage is stored and the grids are filled.
		OnShow(eventListener, methodName);

		m_stageIndex = stageIndex;
		UpdateUI();
	}
	//---------------------------------------------------------------------------------------------------------
	public void Close()
	{
		OnClose();
	}
	//---------------------------------------------------------------------------------------------------------
	// Callback (Mono)
	//---------------------------------------------------------------------------------------------------------
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}
	//---------------------------------------------------------------------------------------------------------
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	//---------------------------------------------------------------------------------------------------------
	// private
	//---------------------------------------------------------------------------------------------------------
	void UpdateUI()
	{
		// Grid i shows the drops for rgradeType[i]. A fifth or later grid has no grade and gets an
		// empty list.
		var rgradeType = new LoadTableRaidStageDropInfo.RaidDropType[] { LoadTableRaidStageDropInfo.RaidDropType.Grade_1, LoadTableRaidStageDropInfo.RaidDropType.Grade_2, LoadTableRaidStageDropInfo.RaidDropType.Grade_3, LoadTableRaidStageDropInfo.RaidDropType.Grade_4 };

		var list = new System.Collections.Generic.List<object>();

		System.Collections.Generic.List<RaidStageDropData> data = null;
		for(int i=0; i<m_grids.Length; i++)
		{
			// Only empty grids are filled. A grid that already holds items keeps them when Show is
			// called again.
			if(null != m_grids[i] && m_grids[i].GetItemCount() == 0)
			{
				m_grids[i].Clear();
				list.Clear();

				data = null;
				// Stops the index from reading past the four grade types when there are more grids
				// than grades.
				if (rgradeType.Length > i)
				{
					data = LoadTableRaidStageDropInfo.instance.GetStageDropInfo(m_stageIndex, rgradeType[i]);
					if (data != null)
					{
						list.AddRange(data.ToArray());
					}
				}

				// The list is set even when it is empty, so a grade with no drop data still leaves
				// a repositioned, empty grid.
				m_grids[i].SetDataList(m_prefab, list);
				m_grids[i].repositionNow = true;
			}
		}
	}
	//---------------------------------------------------------------------------------------------------------
	// custom
	//---------------------------------------------------------------------------------------------------------
	#region NGUI - Custom function using "NGUIEventHandler"
	//---------------------------------------------------------------------------------------------------------
	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}
	#endregion
}
