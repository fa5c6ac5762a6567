using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the result screens that LevelResultUI shows at the end of a battle. Show sends the
/// mode's result request (RequestPacket); the answer arrives in OnSuccess or OnFail. During an
/// automatic replay the subclass starts CoroutineAutoReplay, which counts down and then replays.
/// The exits lead back to the lobby through LevelManager.ExitGame.
/// </summary>
public class ResultPanel : MonoBehaviour
{
	public GameObject m_rootObject;
	/// <summary>Whether the clear (or fail) camera move plays before the panel.</summary>
	public bool m_isClearCameraMove = true;
	/// <summary>Whether the clear effect plays before the panel.</summary>
	public bool m_isPlayStartEffect = true;
	/// <summary>Whether the level UI stays visible under the panel.</summary>
	public bool m_isViewLevelUI = false;
	/// <summary>Seconds the automatic replay counts down.</summary>
	public int m_autoReplaySeconds = 5;

	/// <summary>Set while parsing the result when this clear is the stage's first.</summary>
	protected bool isFirstCleared_ = false;
	/// <summary>Set once the automatic replay ran out or was stopped, so the buttons no longer act.</summary>
	protected bool _isAutoRetry = false;
	/// <summary>The result request's query, kept for the play log.</summary>
	protected string requestParamForCyraVan = string.Empty;

	protected bool beAutoReplay { get { return SharedData.autoReplay; } }

	protected bool isAutoRetry { get { return _isAutoRetry; } }

	/// <summary>Resets the result UI of the current level, if it has one.</summary>
	public static void RestartPanel()
	{
		LevelResultUI ui = FindObjectOfType(typeof(LevelResultUI)) as LevelResultUI;
		if (ui != null)
			ui.Restart();
	}

	public virtual void Restart()
	{
		StopAllCoroutines();
		isFirstCleared_ = false;
		_isAutoRetry = false;
		requestParamForCyraVan = string.Empty;
		if (m_rootObject != null)
			m_rootObject.SetActive(false);
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		RequestPacket();
	}

	public virtual void PlayEndSound()
	{
	}

	protected virtual void RequestPacket()
	{
	}

	protected virtual void OnSuccess(IJsonPacket packet, string text, bool isFailed)
	{
	}

	/// <summary>A failed result request leaves the battle for the lobby after a notice.</summary>
	protected virtual void OnFail(IJsonPacket packet, string text, bool isFailed)
	{
		PopupUI.instance.ShowOk(Localization.Localize("ERROR64"), gameObject, "ExitGame");
	}

	/// <summary>Counts down m_autoReplaySeconds, then lets the subclass replay.</summary>
	protected IEnumerator CoroutineAutoReplay()
	{
		OnAutoplayTimeStart();
		for (int sec = m_autoReplaySeconds; sec > 0; --sec)
		{
			UpdateAutoPlayUI(sec);
			yield return new WaitForSecondsRealtime(1f);
		}
		UpdateAutoPlayUI(0);
		OnAutoplayTimeEnd();
	}

	protected virtual void OnAutoplayTimeStart()
	{
	}

	protected virtual void OnAutoplayTimeStop()
	{
	}

	protected virtual void OnAutoplayTimeEnd()
	{
	}

	protected virtual void UpdateAutoPlayUI(int sec)
	{
	}

	protected virtual void ExitGame()
	{
		LevelManager.instance.ExitGame();
	}

	protected virtual void ExitToLobby()
	{
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		ExitGame();
	}

	protected virtual void ExitToGuildTile()
	{
		ExitGame();
	}

	/// <summary>True on a first clear that queued unlock popups: every exit then goes to the lobby.</summary>
	protected bool CheckOpenContents()
	{
		return isFirstCleared_ && SharedData.unlockPopupList.Count > 0;
	}

	/// <summary>True while the opening tutorial is not finished: the player must return to the lobby.</summary>
	protected bool CheckForceGoLobby()
	{
		return !ConstTutorialStep.TS_DUNGEON_EXTRA_END;
	}

	/// <summary>Leaves for the lobby's mission screen; for a main quest's mission the main quest screen,
	/// for a quest's mission the quest screen on its quest.</summary>
	protected void GotoMission(int category, int mission_id)
	{
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Misssion;
		if (category == (int)MissionType.MAIN_QUEST)
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.MainQuest;
		else if (category == (int)MissionType.QUEST || category == (int)MissionType.QUEST_EVENT)
		{
			FriendManager.instance.myData.selectQuestData = QuestListManager.instance.GetQuestDataWithMissionID(mission_id);
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Quest;
		}
		ExitGame();
	}

	/// <summary>Leaves for the lobby's manage screen (SharedData.manageTabForce picks its tab).</summary>
	protected void ClickManage()
	{
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Manage;
		ExitGame();
	}

	protected void AllButtonDisable(bool disable)
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < buttons.Length; ++i)
			buttons[i].isEnabled = !disable;
	}
}
