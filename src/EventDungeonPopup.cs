/*
 * Shows how many event-dungeon plays are left and starts the chosen event stage, disabling every
 * start button once none remain.
 */
using System.Linq;
using UnityEngine;

public class EventDungeonPopup : AbstractPopupUI <EventDungeonPopup> ,IEscapeListener
{
	public UILabel m_countLabel;
	public UIButton[] m_buttons;

	bool m_isUpdate;

	void OnEnable()
	{
		m_isUpdate = false;
		LobbySceneBase.AddEscapeUI (this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI (this);
	}

	public bool OnEscapeMessage()
	{
		OnClose ();
		return true;
	}

	/// <summary>
	/// UpdateUI runs on the first frame after each enable, since OnEnable resets the flag.
	/// </summary>
	void Update()
	{
		if(m_isUpdate == true)
			return;

		UpdateUI();
		 
		m_isUpdate = true;
	}

	void UpdateUI()
	{
		int maxCount = FriendManager.instance.myData.event_play_limit;
		int remainCount = maxCount - FriendManager.instance.myData.event_play_cnt;

		// Clamped at 0: a limit of 3 with 5 plays shows 0 left and disables the buttons.
		remainCount = Mathf.Max(0, remainCount);

		if(m_countLabel != null)
		{
			m_countLabel.text = string.Format(Localization.Localize("EVENT_SUMMER_TXT3"), remainCount, maxCount);
		}

		bool enabled = remainCount > 0;

		for(int index=0; index < m_buttons.Length; index++)
		{
			m_buttons[index].isEnabled = enabled;
		}
	}

	void OnClickGameStart(int index)
	{
		SharedData.friendAutoSelect = false;
		SharedData.bEventDungeonExp = true;

		if(CommonData.IsChrismasEvent)
		{
			// index is 1-based: button 1 starts the event's base stage, and button 2 starts the
			// next one.
			SharedData.stageIndex = CommonData.ChrismasEventStageIndex + (index - 1);
		}
		else
		{
			SharedData.stageIndex = CommonData.SummerEventStageIndex + (index - 1);
		}

		SharedData.SetEventDungeonMode(GameMode.None);

		LobbySceneBase.instance.SwitchScene (LobbyScene.Ready, false);
		
		OnClose();
	}
}
