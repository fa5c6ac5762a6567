// The main quest screen (LobbyScene.MainQuest, opened by the lobby's OnClickMainQuest), as its scene
// objects and prefabs hold it: the chapter slot the chapter list copies (a touch picks the chapter),
// the story dialog's tap area and skip button and its text box's fade, and the mission popup that
// follows a start dialog (its character pictures, its buttons, its reward panel); the popup of a
// mission done at a stage; the quest list (LobbyScene.QuestRequest) with its quest slots, and the
// quest screen (LobbyScene.Quest) with its mission slots.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyQuest(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("MainQuestChapterSlot", ChapterSlotPrefab);
		Host.RegisterPrefab("ui/MissionControlShortcutPopupUI", ShortcutPopupPrefab);
		Host.RegisterPrefab("ui/MainQuestMissionClearPopup", ClearPopupPrefab);

		MainQuestMain main = MainQuestMain.instance;
		main.chapterPrefab = Resources.Load<GameObject>("MainQuestChapterSlot");

		MainQuestDialog dialog = main.dialog;
		MainQuestDialogTextBox box = dialog.m_textBox;
		box.m_spriteBackground.gameObject.AddComponent<TweenAlpha>();
		// A tap on the text box shows the next line (the box drops its tap until that line shows).
		GameObject tap = box.m_collider.gameObject;
		OnClick(tap, box, "OnClickTextBoxCollider");
		OnClick(tap, dialog, "OnClickTextBoxCollider");
		OnClick(dialog.m_buttonSkip.gameObject, dialog, "OnClickSkip");
		dialog.gameObject.SetActive(false);

		// The quest list (LobbyScene.QuestRequest), which the lobby's quest button opens.
		Host.RegisterPrefab("QuestRequestSlot", QuestRequestSlotPrefab);
		Spawn("QuestRequestMain", typeof(QuestRequestMain), QuestRequestPrefab);

		// The quest screen (LobbyScene.Quest), which the mission shortcut opens for a quest's mission.
		Host.RegisterPrefab("QuestMissionSlot", QuestMissionSlotPrefab);
		Spawn("QuestMain", typeof(QuestMain), QuestPrefab);
	}

	// The quest list: the quest slot its list copies.
	static void QuestRequestPrefab(GameObject prefab)
	{
		prefab.GetComponent<QuestRequestMain>().m_prefab = Resources.Load<GameObject>("QuestRequestSlot");
	}

	// A quest of the list: the lock label on its lock mark, the time left on its time mark; a touch
	// on it opens the quest, its tip button shows the quest's guide.
	static void QuestRequestSlotPrefab(GameObject prefab)
	{
		QuestRequestSlot slot = prefab.GetComponent<QuestRequestSlot>();
		Put(slot.m_lockLabel.gameObject, slot.m_objectLock);
		Put(slot.m_timeLabel.gameObject, slot.m_timeObject);
		prefab.AddComponent<BoxCollider2D>();
		MenuPrefabClick(prefab, slot, "OnClickSlot");
		MenuPrefabClick(Child(prefab, "tipButton"), slot, "OnClickTip");
	}

	// The quest screen: the mission slot its list copies, the quest's clear reward (its icon,
	// progress bar and labels, the stamp) and the reward panel.
	static void QuestPrefab(GameObject prefab)
	{
		QuestMain main = prefab.GetComponent<QuestMain>();
		main.m_prefab = Resources.Load<GameObject>("QuestMissionSlot");
		// The reward panel is its camera's object, hidden until a reward shows: it holds the back
		// key only while shown, and its closing goes to the screen.
		MissionRewardPanel reward = main.m_resultPanel;
		Object.DestroyImmediate(reward.m_mainCamera.gameObject);
		reward.m_mainCamera = reward.gameObject.AddComponent<Camera>();
		reward.gameObject.SetActive(false);
		reward.m_root = prefab;
		GameObject clear = Child(prefab, "clear");
		main.m_clear.icon = Part<RewardIcon>(clear, "icon");
		main.m_clear.slider = Part<UISlider>(clear, "slider");
		main.m_clear.cntLabel = Part<UILabel>(clear, "cntLabel");
		main.m_clear.rewardLabel = Part<UILabel>(clear, "rewardLabel");
		main.m_clear.rewardCntLabel = Part<UILabel>(clear, "rewardCntLabel");
		main.m_clear.stampTween = Part<TweenScale>(clear, "stamp");
	}

	// A mission of the quest screen's list: its guide and quick link buttons.
	static void QuestMissionSlotPrefab(GameObject prefab)
	{
		QuestMissionSlot slot = prefab.GetComponent<QuestMissionSlot>();
		MenuPrefabClick(slot.m_guideButton.gameObject, slot, "OnClickGuide");
		MenuPrefabClick(slot.m_quickButton.gameObject, slot, "OnClickQuickLink");
	}

	// A chapter of the list: its picture, its name and count labels, the lock and new marks; a touch
	// on it picks the chapter. The opening effect's background fades with its tween.
	static void ChapterSlotPrefab(GameObject prefab)
	{
		MainQuestChapterSlot slot = prefab.GetComponent<MainQuestChapterSlot>();
		prefab.AddComponent<BoxCollider2D>();
		MenuPrefabClick(prefab, slot, "OnClickSlot");
		slot.m_spriteEffectBG.gameObject.AddComponent<TweenAlpha>();
		slot.m_spriteEffectBG.gameObject.SetActive(false);
		MenuPrefabClick(slot.m_buttonMovie.gameObject, slot, "OnClickMovie");
	}

	// The mission popup: a picture for each of its characters (training, mission, event), its quick,
	// link and close buttons, and its quest reward panel (hidden for a mission).
	static void ShortcutPopupPrefab(GameObject prefab)
	{
		MissionControlShortcutPopupUI popup = prefab.GetComponent<MissionControlShortcutPopupUI>();
		popup.characterIMG = new[] { Child(prefab, "pranTraining"), Child(prefab, "mission"), Child(prefab, "eventArborDay") };
		MenuPrefabClick(popup.m_quickButton, popup, "ClickGotoMission");
		MenuPrefabClick(popup.m_linkButton, popup, "OnClickLinkQuest");
		MenuPrefabClick(popup.m_cancelButton, popup, "ClickClose");
		popup.m_rewardUI.gameObject = Child(prefab, "rewardUI");
	}

	// The popup of a main quest mission done at a stage's result: its go and close buttons.
	static void ClearPopupPrefab(GameObject prefab)
	{
		MainQuestMissionClearPopup popup = prefab.GetComponent<MainQuestMissionClearPopup>();
		MenuPrefabClick(Child(prefab, "gotoButton"), popup, "OnClickGoto");
		MenuPrefabClick(Child(prefab, "closeButton"), popup, "OnClose");
	}
}
