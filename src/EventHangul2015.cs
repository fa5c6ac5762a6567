/*
 * On enable, shows remaining event-dungeon plays as left/limit; on click, starts the stage index
 * stored on the player data with eventDungeonGoldRate and eventDungeonExpValue set to 0.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventHangul2015")]
public class EventHangul2015 : MonoBehaviour
{
	public UILabel m_dungeonCount;

	void OnEnable()
	{
		SetDungeonCount();
	}
	
	void OnClick()
	{
		SharedData.stageIndex = FriendManager.instance.myData.event_stageIndex;

		SharedData.SetEventDungeonMode(GameMode.None);	
		SharedData.eventDungeonGoldRate = 0;
		SharedData.eventDungeonExpValue = 0;

		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, false);
	}

	public void SetDungeonCount()
	{
		// A limit of 5 with 2 plays shows 3/5.
		int count = FriendManager.instance.myData.event_play_limit - FriendManager.instance.myData.event_play_cnt;

		m_dungeonCount.text = count.ToString() + "/" + FriendManager.instance.myData.event_play_limit.ToString();
	}
}
