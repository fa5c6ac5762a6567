/*
 * Shows a tooltip for a list of missions and cycles through them every five seconds with a
 * coroutine when there are several; prev and next step through the list by hand. Each entry looks
 * up its quest by mission id and shows the title, a description holding the mission's index in
 * that quest, and the reward text and icon. A null mission or quest hides the tooltip. A click
 * requests a fresh mission list, stores the current quest on the player data and switches the
 * lobby to the quest scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/mission/PranTooltipUI")]
public class PranTooltipUI : MonoBehaviour
{
	public UILabel			m_titleLabel;
	public UILabel			m_descLabel;
	public UILabel			m_rewardLabel;
	public RewardIcon		m_rewardIcon;
	public UINavigation		m_navigation;
	
	private List<MissionData>	m_missionAll;
	private int					m_curIdx;

	// singletone instance ----------------------------------------------------
	static PranTooltipUI _instance = null;
	public static PranTooltipUI Instance 
	{
		get { return _instance; }
	}
	//-----------------------------------------------------------------------
	
	private QuestData NowQuest
	{
		// Reads the mission at m_curIdx, so it follows whatever SetData last chose. An empty list
		// or a null entry logs an error and returns null.
		get
		{
			if (m_missionAll.Count == 0)
			{
				Debug.LogError("m_missionAll has no item.");
				return null;
			}

			MissionData mData = m_missionAll[m_curIdx];

			if (mData == null)
			{
				Debug.LogError("mission has null.");
				return null;
			}

			return QuestListManager.instance.GetQuestDataWithMissionID(mData.id);
		}
	}

	public void Show(List<MissionData> list)
	{
		// An empty list is ignored. A single mission is shown once with no cycling. Otherwise the
		// coroutine restarts from m_curIdx, which keeps its value from earlier calls.
		if (list.Count < 1) return;

		gameObject.SetActive(true);
		
		m_missionAll = list;

		if (null != m_navigation)
			m_navigation.MakeToggleItem(m_missionAll.Count);

		if (m_missionAll.Count == 1)
			SetData(0);
		else
		{
			StopCoroutine("NextToolTip");
			StartCoroutine("NextToolTip", m_curIdx);
		}
	}

	public void Hide()
	{
		StopCoroutine("NextToolTip");
		gameObject.SetActive(false);
	}

	void Awake()
	{
		_instance = this;
	}

	void Destroy()
	{
		_instance = null;
	}

	IEnumerator NextToolTip(int idx)
	{
		WaitForSeconds delay = new WaitForSeconds(5.0f);

		while (true)
		{
			// The index wraps in both directions: past the end it goes to 0, below 0 it goes to
			// the last entry. For example, with 3 missions, stepping back from 0 passes -1 and
			// shows index 2.
			if (idx >= m_missionAll.Count)
				idx = 0;
			else if (idx < 0)
				idx = m_missionAll.Count - 1;

			SetData(idx);
			yield return delay;

			++idx;
		}
	}

	private void SetData(int idx)
	{
		m_curIdx			= idx;
		MissionData mData	= m_missionAll[m_curIdx];

		if (mData == null)
		{
			Debug.LogError("mission has null.");
			Hide();
			return;
		}

		QuestData qData = NowQuest;

		if (qData == null)
		{
			Debug.LogError("quest has null.");
			Hide();
			return;
		}

		m_titleLabel.text = mData.title;

		int index = 0;
		// The index stays 0 when the quest does not contain this mission id.
		if (qData.ContainID(mData.id)) index = qData.GetIndexWithID(mData.id);

		if (m_descLabel)
		{
			m_descLabel.text = string.Format(Localization.Localize("QUEST14"),
											index, mData.title
											);
		}

		if (m_rewardLabel)
		{
			m_rewardLabel.text = CommonUtil.GetMissionRewardText(mData, false);
		}

		if (m_rewardIcon)
		{
			m_rewardIcon.ShowSpriteIcon((REWARD_TYPE)mData.reward_type, mData.reward_value);
		}

		if (m_navigation)
			m_navigation.SetToggleOn(idx);
	}

	private void OnPrevTooltip()
	{
		if (m_missionAll.Count == 1)
			return;

		// Restarting the coroutine shows the new entry at once and resets the five-second wait.
		StopCoroutine("NextToolTip");
		StartCoroutine("NextToolTip", m_curIdx - 1);
	}

	private void OnNextTooltip()
	{
		if (m_missionAll.Count == 1)
			return;

		StopCoroutine("NextToolTip");
		StartCoroutine("NextToolTip", m_curIdx + 1);
	}

	// 해당 퀘스트 이팩 이동
	[NGUIEventHandler]
	private void OnClickTooltip()
	{
		MissionManager.RequestMissionList(gameObject, "UpdateMission");
	}

	private void UpdateMission(string text)
	{
		// The list is refreshed first so that NowQuest resolves against current data.
		MissionManager.ReceiveMissionList(text);

		FriendManager.instance.myData.selectQuestData = NowQuest;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Quest);
	}
}
