using UnityEngine;

/// <summary>
/// Tells that a main quest mission was accomplished (SharedData.mainQuestMissionId, set when the
/// server reports it): its title and description; Go moves to the mission's place (through the
/// caller's listener when there is one), Close closes.
/// </summary>
[AddComponentMenu("Script/UI/Popup/MainQuestMissionClearPopup")]
public class MainQuestMissionClearPopup : AbstractPopupUI<MainQuestMissionClearPopup>
{
	public UILabel m_labelTitle;
	public UILabel m_labelDesc;

	private MissionData m_mission;
	private MissionControlShortcutPopupUI.goto_call_back m_onGoto;

	/// <summary>Shows the mission when it is accomplished and not yet rewarded; false when there is nothing to show.</summary>
	public bool Show(int missionId, MissionControlShortcutPopupUI.goto_call_back onGoto)
	{
		SharedData.mainQuestMissionId = 0;
		MissionData mission = MissionManager.GetMissionData(missionId);
		if (mission == null || !mission.accomplish_yn || mission.reward_yn)
		{
			DestroyPopup();
			return false;
		}

		m_mission = mission;
		m_onGoto = onGoto;
		OnShow();
		if (null != m_labelTitle)
			m_labelTitle.text = mission.title;
		if (null != m_labelDesc)
			m_labelDesc.text = mission.desc;
		return true;
	}

	[NGUIEventHandler]
	private void OnClickGoto()
	{
		MissionData mission = m_mission;
		MissionControlShortcutPopupUI.goto_call_back onGoto = m_onGoto;
		OnClose();
		if (null != onGoto)
			onGoto(mission.category, mission.id);
		else
			CommonUtil.GotoMissionScene(mission.category, mission.id);
	}
}
