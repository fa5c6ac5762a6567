// The lobby's further events: the bingo board and the likability event, opened from the bottom
// bar's Event page as the event menu opens them, and the burning time schedule, opened from the
// world map's icon; as their prefabs and scene objects hold them (which button calls which method,
// which tab opens which page, the arrays of cells, lines, slots and stamps the screens index).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyEventScreens(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/EventBingoPopup", BingoPopup);
		Spawn("EventLikabilityMain", typeof(EventLikabilityMain), Likability);
		// The world map's burning time icon opens the week's burning time schedule, its crack bless
		// icon the crack bless shop.
		Host.RegisterPrefab("DungeonRegion", map =>
		{
			foreach (var kind in new[] { ("burningTimeIcon", DungeonRegionEventIcon.EVENT_TYPE.BURNING_TIME), ("crackBlessIcon", DungeonRegionEventIcon.EVENT_TYPE.CRACK_BLESS) })
			{
				DungeonRegionEventIcon icon = Part<DungeonRegionEventIcon>(map, kind.Item1);
				icon.m_type = kind.Item2;
				icon.gameObject.AddComponent<BoxCollider2D>();
				MenuPrefabClick(icon.gameObject, icon, "OnButtonClick");
			}
		});
		Host.RegisterPrefab("ui/BurningTimeSchedule", BurningSchedule);
	}

	// The burning time schedule: a today mark for each day of the week, two time slots (each its
	// row, time label, empty label and running effect), two event cells (icon, label) a slot.
	static void BurningSchedule(GameObject prefab)
	{
		BurningTimeSchedule schedule = prefab.GetComponent<BurningTimeSchedule>();
		schedule.m_todayMark = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			schedule.m_todayMark[i] = Child(prefab, "today" + i);
			schedule.m_todayMark[i].SetActive(false);
		}
		schedule.m_burningTime = new GameObject[2];
		schedule.m_burningTime_label = new UILabel[2];
		schedule.m_burningTime_Empty = new UILabel[2];
		schedule.m_curBurningTimeEff = new GameObject[2];
		schedule.m_burningtype_sprite = new UISprite[4];
		schedule.m_burningtype_label = new UILabel[4];
		for (int i = 0; i < 2; i++)
		{
			GameObject slot = schedule.m_burningTime[i] = Child(prefab, "slot" + i);
			schedule.m_burningTime_label[i] = Part<UILabel>(slot, "timeLabel");
			schedule.m_burningTime_Empty[i] = Part<UILabel>(prefab, "empty" + i);
			schedule.m_curBurningTimeEff[i] = Child(slot, "effect");
			for (int j = 0; j < 2; j++)
			{
				schedule.m_burningtype_sprite[i * 2 + j] = Part<UISprite>(slot, "icon" + j);
				schedule.m_burningtype_label[i * 2 + j] = Part<UILabel>(slot, "label" + j);
			}
		}
	}

	// The likability event's screen (LobbyScene.EventLikability): a panel for each SCENE_PANEL, the
	// menu's tab box for each (radio ids from 1) showing its panel; on the gift panel the two
	// gifts, each a touch of which drops it on the character (the panel); the lobby panel's total
	// rank button, its level rewards and the rank popup, hidden; the speech panel's answers; the
	// messages, hidden.
	static void Likability(GameObject prefab)
	{
		EventLikabilityMain main = prefab.GetComponent<EventLikabilityMain>();
		EventLikabilityPanelGift gift = Part<EventLikabilityPanelGift>(prefab, "GIFTPanel");
		EventLikabilityPanelLobby lobbyPanel = Part<EventLikabilityPanelLobby>(prefab, "LOBBYPanel");
		EventLikabilityPanelSpeech speech = Part<EventLikabilityPanelSpeech>(prefab, "SPEECHPanel");
		main.m_panels = new EventLikabilityPanel[] { lobbyPanel, speech, Part<EventLikabilityPanelMission>(prefab, "MISSIONPanel"), gift };
		LikabilitySpeech(speech);
		MenuPrefabClick(Child(lobbyPanel.gameObject, "totalRankButton"), lobbyPanel, "OnClickTotalRank");
		LikabilityRank(lobbyPanel.m_rankPopup);
		EventLikabilityBaseUI baseUI = main.m_baseUI;
		string[] panels = System.Enum.GetNames(typeof(EventLikabilityMain.SCENE_PANEL));
		baseUI.m_checkboxMenu = new UICustomCheckbox[panels.Length];
		for (int i = 0; i < panels.Length; i++)
		{
			baseUI.m_checkboxMenu[i] = MenuTab(baseUI.m_objectMenuRoot, panels[i], baseUI.gameObject, "OnActivateMenu");
			baseUI.m_checkboxMenu[i].radioButtonID = i + 1;
		}
		// The level rewards: an item for each level mission (missionList.txt's 29001-29003).
		lobbyPanel.m_collect.m_collectItems = new EventLikabilityCollectItem[3];
		for (int i = 0; i < 3; i++)
			lobbyPanel.m_collect.m_collectItems[i] = Part<EventLikabilityCollectItem>(lobbyPanel.m_collect.gameObject, "item" + (i + 1));
		lobbyPanel.m_rankPopup.gameObject.SetActive(false);
		foreach (BoxCollider2D box in new[] { gift.m_colliderNormal, gift.m_colliderSpecial })
		{
			box.gameObject.AddComponent<EventLikabilityDragDropItem>().type = box == gift.m_colliderNormal
				? EventLikabilityDragDropItem.TYPE.NORMAL : EventLikabilityDragDropItem.TYPE.SPECIAL;
			box.gameObject.AddComponent<MenuDrop>().target = gift.gameObject;
		}
		// The normal gift's quick link: to the missions' event tab, whose missions give the gifts.
		MenuPrefabClick(Child(gift.gameObject, "normalQuickLink"), gift, "OnClickGiftNormalQuickLink");
		baseUI.m_messageBottom.gameObject.SetActive(false);
	}

	// The speech panel: a question's two answer buttons (each with its label); the reaction's
	// button on to the next question.
	static void LikabilitySpeech(EventLikabilityPanelSpeech speech)
	{
		speech.m_buttonAnswers = new UIButton[2];
		speech.m_labelAnswers = new UILabel[2];
		for (int i = 0; i < 2; i++)
		{
			speech.m_buttonAnswers[i] = Part<UIButton>(speech.m_objectQuestion, "answer" + (i + 1));
			speech.m_labelAnswers[i] = Part<UILabel>(speech.m_buttonAnswers[i].gameObject, "label");
			MenuPrefabClick(speech.m_buttonAnswers[i].gameObject, speech, "OnClickAnswer" + (i + 1));
		}
		MenuPrefabClick(Child(speech.m_objectAnswerReaction, "nextButton"), speech, "OnClickNextQuestion");
	}

	// The rank popup: a tab box for each TAB_TYPE (its radio id) showing its page, whose grid lists
	// the ranks or the rank rewards; its close button.
	static void LikabilityRank(EventLikabilityRankPopup rank)
	{
		string[] tabs = System.Enum.GetNames(typeof(EventLikabilityRankPopup.TAB_TYPE));
		GameObject tabRoot = Child(rank.gameObject, "tabs");
		rank.m_tabs = new UICustomCheckbox[tabs.Length];
		rank.m_objectTabs = new GameObject[tabs.Length];
		rank.m_grid = new UICustomGrid[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			rank.m_tabs[i] = MenuTab(tabRoot, tabs[i], rank.gameObject, "OnActivate");
			rank.m_tabs[i].radioButtonID = i;
			rank.m_objectTabs[i] = Child(rank.gameObject, tabs[i] + "Page");
			rank.m_grid[i] = Part<UICustomGrid>(rank.m_objectTabs[i], "grid");
		}
		rank.m_prefab = new[] { Resources.Load<GameObject>("EventLikabilityRankItem"), Resources.Load<GameObject>("EventLikabilityRewardItem") };
		MenuPrefabClick(Child(rank.gameObject, "closeButton"), rank, "OnClickClose");
	}

	// A dragged item let go over its target: the target gets OnDrop with the item.
	internal sealed class MenuDrop : MonoBehaviour
	{
		public GameObject target;

		void OnClick()
		{
			target.SendMessage("OnDrop", gameObject);
		}
	}

	// The bingo popup: a tab box for each BINGO_TAB_TYPE showing its page; on the board's page the 25
	// cells (hidden until opened, each with its open effect and highlight), the 12 lines' effects and
	// drop stamps, the three line-count rewards (stamp and count label), the open button; the key's
	// tooltip mark; the mission page's slots; the reward window with its button, hidden.
	static void BingoPopup(GameObject prefab)
	{
		EventBingoPopup bingo = prefab.GetComponent<EventBingoPopup>();
		GameObject tabRoot = Child(prefab, "tabs");
		string[] tabs = System.Enum.GetNames(typeof(EventBingoPopup.BINGO_TAB_TYPE));
		bingo.m_tabs = new UICustomCheckbox[tabs.Length];
		bingo.m_tabObjects = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			bingo.m_tabs[i] = MenuTab(tabRoot, tabs[i], prefab, "OnActivate");
			bingo.m_tabs[i].radioButtonID = i;
			bingo.m_tabObjects[i] = Child(prefab, tabs[i] + "Page");
		}
		bingo.m_tabObjects[0].SetActive(false);
		GameObject board = bingo.m_tabObjects[1];
		bingo.m_eachBingoBox = new GameObject[25];
		bingo.m_openedBingo = new CustomEffectComponent[25];
		bingo.m_eachBingoYellowSprite = new TweenScale[25];
		for (int i = 0; i < 25; i++)
		{
			GameObject cell = bingo.m_eachBingoBox[i] = Child(board, "cell" + (i + 1));
			bingo.m_openedBingo[i] = Part<CustomEffectComponent>(cell, "openEffect");
			bingo.m_eachBingoYellowSprite[i] = Part<TweenScale>(cell, "yellow");
			cell.SetActive(false);
		}
		bingo.m_bingoLineEffect = new CustomEffectComponent[12];
		bingo.m_rewardItemStamp = new GameObject[12];
		bingo.m_rewardItemStampTween = new TweenScale[12];
		for (int i = 0; i < 12; i++)
		{
			bingo.m_bingoLineEffect[i] = Part<CustomEffectComponent>(board, "lineEffect" + i);
			bingo.m_bingoLineEffect[i].gameObject.SetActive(false);
			bingo.m_rewardItemStampTween[i] = Part<TweenScale>(board, "dropStamp" + i);
			bingo.m_rewardItemStamp[i] = bingo.m_rewardItemStampTween[i].gameObject;
			bingo.m_rewardItemStamp[i].SetActive(false);
		}
		bingo.m_lineRewardItemStamp = new GameObject[3];
		bingo.m_lineRewardItemStampTween = new TweenScale[3];
		bingo.m_BingoLineCountLabel = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			bingo.m_BingoLineCountLabel[i] = Part<UILabel>(board, "lineCount" + (i + 1));
			bingo.m_lineRewardItemStampTween[i] = Part<TweenScale>(board, "lineRewardStamp" + (i + 1));
			bingo.m_lineRewardItemStamp[i] = bingo.m_lineRewardItemStampTween[i].gameObject;
			bingo.m_lineRewardItemStamp[i].SetActive(false);
		}
		// The mission page: a slot for each mission that text/data/EventBingoData.txt names (three),
		// its claim mark the button that claims the reward, its tip and quick link buttons; a claim's
		// reward shows in the popup's reward window.
		bingo.m_missionSlot = new EventBingoMissionSlot[3];
		for (int i = 0; i < 3; i++)
		{
			EventBingoMissionSlot slot = bingo.m_missionSlot[i] = Part<EventBingoMissionSlot>(bingo.m_tabObjects[0], "slot" + (i + 1));
			MenuPrefabClick(slot.accomplishObject, slot, "ClickReward");
			MenuPrefabClick(slot.tipObj, slot, "ClickTip");
			MenuPrefabClick(slot.quickLinkButton.gameObject, slot, "OnClickQuickLink");
			slot.m_rewardWindow = bingo.m_rewardWindow;
			slot.m_rewardWindowIcon = bingo.m_getRewardWindowIcon;
			slot.m_rewardItemLabel = bingo.m_rewardItemLabel;
			slot.m_msgView = bingo.m_msgView;
		}
		MenuPrefabClick(Child(board, "openButton"), bingo, "OnClickBingoOpen");
		// The key's mark: a touch shows the key's tooltip (text/data/rewardLocalize.txt's row).
		MenuPrefabClick(bingo.m_bingoKeyPosition.gameObject, bingo, "OnClickBingoKey");
		MenuPrefabClick(Child(bingo.m_rewardWindow, "okButton"), bingo, "OnClickGetReward");
		bingo.m_rewardWindow.SetActive(false);
		bingo.m_msgView.SetActive(false);
		bingo.m_bingoOpenBubble.SetActive(false);
	}
}
