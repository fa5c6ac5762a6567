using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main quest screen (LobbyScene.MainQuest): the chapters (MainQuestDataManager) with the
/// player's progress. Choosing a chapter plays the dialog of its mission in play: the start
/// dialog of the next mission, which ends in the mission popup, or the reward dialog of an
/// accomplished one, which ends in the reward request (getmissionreward).
/// </summary>
public class MainQuestMain : MonoBehaviour, IEscapeListener
{
	public static MainQuestMain instance;

	public UICustomGrid chapterGrid;
	public GameObject chapterPrefab;
	public MainQuestDialog dialog;
	public UILabel progressLabel;

	private int m_openChapterId;

	/// <summary>The chapter of the mission to play next (0 when there is none).</summary>
	public int openChapterId { get { return m_openChapterId; } }

	void Awake()
	{
		instance = this;
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.MainQuest, gameObject);
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		Refresh();
		// The player's progress is fetched anew each time the screen opens, as the quest screen does.
		MissionManager.RequestMissionList(gameObject, "OnMissionList");
	}

	private void OnMissionList(string text)
	{
		MissionManager.ReceiveMissionList(text);
		Refresh();
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClickBack();
		return true;
	}

	private void Refresh()
	{
		int nextMission = MainQuestDataManager.instance.GetAbleNextMissionId(FriendManager.instance.myData.last_main_quest_mission);
		MainQuestChapterData openChapter = 0 < nextMission ? MainQuestDataManager.instance.GetChapterDataByMissionId(nextMission) : null;
		m_openChapterId = openChapter != null ? openChapter.id : 0;

		List<MainQuestChapterData> chapters = MainQuestDataManager.instance.GetChapterDataList();
		if (null != chapterGrid)
			chapterGrid.SetDataList(chapterPrefab, chapters);

		if (null != progressLabel)
		{
			KeyValuePair<int, int> state = MainQuestDataManager.instance.GetMissionProcessState();
			progressLabel.text = string.Format("{0}/{1}", state.Key, state.Value);
		}
	}

	/// <summary>The mission of the chapter to play: the accomplished, unrewarded last mission, else
	/// the next mission when it lies in the chapter.</summary>
	public void SelectChapter(int chapterId)
	{
		MainQuestChapterData chapter = MainQuestDataManager.instance.GetChapterData(chapterId);
		if (chapter == null || dialog == null)
			return;

		int lastMission = FriendManager.instance.myData.last_main_quest_mission;
		MissionData last = MissionManager.GetMissionData(lastMission);
		if (last != null && chapter.GetMissionIndex(lastMission) != -1 && last.accomplish_yn && !last.reward_yn)
		{
			dialog.Show(lastMission, MainQuestDialog.PLAY_TYPE.REWARD);
			return;
		}

		int nextMission = MainQuestDataManager.instance.GetAbleNextMissionId(lastMission);
		if (0 < nextMission && chapter.GetMissionIndex(nextMission) != -1)
			dialog.Show(nextMission, MainQuestDialog.PLAY_TYPE.START);
	}

	/// <summary>Shows what the mission asks, after its start dialog (which closes); the mission becomes the one in play.</summary>
	public void ShowMissionPopup(int missionId)
	{
		FriendManager.instance.myData.last_main_quest_mission = missionId;
		if (dialog != null)
			dialog.Close();
		MissionData mission = MissionManager.GetMissionData(missionId);
		if (mission == null)
			return;
		SharedData.missionShortcut_.Add(missionId);
		MissionControlShortcutPopupUI.instance.Show();
	}

	public void RequestMainQuestMissionReward(int missionId)
	{
		MissionManager.SendGetReward(missionId, gameObject, "OnSuccessReward", "OnFailReward");
	}

	private void OnSuccessReward(string text)
	{
		MissionManager.ProcessReward(text, gameObject, string.Empty, "Refresh");
	}

	private void OnFailReward(string text)
	{
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
	}

	public void OnClickBack()
	{
		if (dialog != null && dialog.gameObject.activeSelf)
			dialog.Close();
		else
			LobbySceneBase.instance.SwitchToPrevScene();
	}
}
