// The battle part of the scenes: the lobby's way into a stage (the dungeon map, the stage's info
// panel, the ready screen with its start button) and the wiring of the battle prefabs that the
// battle scenes load by path.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyBattle(LobbyMainNew lobby)
	{
		AdventureButton(lobby);
		WorldMap();
		ReadyScreen();
	}

	// The menu bar's battle menu: its adventure button links to the world map at the player's stage
	// (the first stage of the first region while none is chosen).
	static void AdventureButton(LobbyMainNew lobby)
	{
		GameObject menu = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Battle];
		UIButton button = Child(menu, "adventureButton").AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(() => CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL,
			SharedData.IsWorldDungeonStage() ? SharedData.stageIndex : CommonUtil.GetFirstStageInRegion(StageRegion.Easy_Frontier))));
	}

	// The world map (LobbyScene.Dungeon_Region): a region's stage buttons (built from a button
	// prefab under stageButtonRoot), and the stage's info panel, whose enter button opens the ready
	// screen; the panel's root is what its cancel (the back key) and enter hide.
	static void WorldMap()
	{
		Spawn("DungeonRegion", typeof(DungeonRegion), root =>
		{
			DungeonRegion map = root.GetComponent<DungeonRegion>();
			GameObject prefabs = Child(root, "prefabs");
			prefabs.SetActive(false);
			Object.DestroyImmediate(map.stageButtonPrefab);
			map.stageButtonPrefab = Host.Part(prefabs, "stageButton", typeof(RegionStageBtn));
			map.stageButtonPrefab.GetComponent<RegionStageBtn>().missionBubble.gameObject.SetActive(false);
			Put(map.dungeonInfo.gameObject, map.infoPanel);
			Object.DestroyImmediate(map.dungeonInfo.m_rootCamera);
			map.dungeonInfo.m_rootCamera = map.infoPanel;
			OnClick(map.dungeonInfo.m_buttonOk, map.dungeonInfo, "OnClickEnter");
			map.infoPanel.SetActive(false);
			map.characterView.dataList = new[] { new CharacterViewData(), new CharacterViewData() };
			GaugeIcons(root);
		});
	}

	// The ready screen (LobbyScene.Ready, where a chosen stage is started): the helper list (a grid
	// of its own, as the grid clears its children) with its sort, the start button that starts
	// the stage, and the panels of the mode (ReadyPanels): the team view, the items, the ordeal's.
	static void ReadyScreen()
	{
		GameObject ready = Spawn("ReadyMain");
		FriendList friends = Part<FriendList>(ready, "friendList");
		friends.gameObject.AddComponent<UICustomGrid>();
		foreach (GameObject go in new[] { friends.rootCamera.gameObject, friends.notTogetherFriend, friends.topButtonObj })
			Put(go, ready);
		// A helper's row: its name, level and grade, and its buttons that pick the helper or drop the pick.
		Object.DestroyImmediate(friends.prefab);
		friends.prefab = Resources.Load<GameObject>("FriendListSlot");
		FriendListSlot row = friends.prefab.GetComponent<FriendListSlot>();
		MenuPrefabClick(row.useButton.gameObject, row, "ClickUse");
		MenuPrefabClick(row.unuseButton.gameObject, row, "ClickUnuse");
		if (wiredPrefabs.Add(friends.prefab))
			GaugeIcons(friends.prefab);
		// The helpers' sort (over the list): by level, as the list starts, or by grade, one radio
		// group; the level box tells the list.
		MenuTab(friends.topButtonObj, "sortLevel", friends.gameObject, "OnActivate").isChecked = true;
		MenuTab(friends.topButtonObj, "sortGrade", null, null);
		Object.DestroyImmediate(friends.startButton.gameObject);
		friends.startButton = Child(ready, "startButton").AddComponent<UIButton>();
		friends.startButton.gameObject.AddComponent<GameStartButton>();
		OnClick(friends.startButton.gameObject, friends, "ClickStart");
		ready.SetActive(false);
		// The team view: the team's three places and its pet (a touch on a place opens the
		// character's info, MyPartyPanel.SelectCharacterSlot); in the PvP modes (the friend and
		// guild duels) the PvP team view of the same, a touch on its place opening the character
		// in team change (PVPMyCharacterSlot.ShowCharInfoManager), in a guild member's duel only
		// to be seen (ShowGuildCharInfoManager).
		MyPartyPanel party = Part<MyPartyPanel>(ready, "myPartyPanel");
		PVPMyPartyPanel pvpParty = Part<PVPMyPartyPanel>(ready, "pvpMyPartyPanel");
		party.characterSlots = new TagCharacterSlot[3];
		pvpParty.myCharacterSlots = new PVPMyCharacterSlot[3];
		for (int i = 0; i < 3; i++)
		{
			party.characterSlots[i] = Part<TagCharacterSlot>(party.gameObject, "characterSlot" + (i + 1));
			party.characterSlots[i].slotIndex = i + 1;
			party.characterSlots[i].gameObject.AddComponent<BoxCollider2D>();
			pvpParty.myCharacterSlots[i] = Part<PVPMyCharacterSlot>(pvpParty.gameObject, "characterSlot" + (i + 1));
			pvpParty.myCharacterSlots[i].slotIndex = i + 1;
			PVPMyCharacterSlot pvpSlot = pvpParty.myCharacterSlots[i];
			pvpSlot.gameObject.AddComponent<BoxCollider2D>();
			OnClick(pvpSlot.gameObject, () => new EventDelegate(pvpSlot, SharedData.pvpMode == PVP_Mode.Guild_Friend ? "ShowGuildCharInfoManager" : "ShowCharInfoManager").Execute());
		}
		GameObject ordeal = ReadyOrdealPanel(ready);
		GaugeIcons(ready);
		ReadyPanels panels = ready.AddComponent<ReadyPanels>();
		panels.party = party.gameObject;
		panels.pvpParty = pvpParty.gameObject;
		panels.ordeal = ordeal;
		panels.items = ReadyItemPanel(ready);
		LobbySceneBase.instance.AddUI(LobbyScene.Ready, ready);
	}

	// The ready screen's panels of the mode to be played, shown as the screen opens.
	internal sealed class ReadyPanels : MonoBehaviour
	{
		public GameObject party, pvpParty, ordeal, items;

		void OnEnable()
		{
			GameMode mode = SharedData.GetGameMode();
			party.SetActive(mode != GameMode.PvP);
			pvpParty.SetActive(mode == GameMode.PvP);
			ordeal.SetActive(mode == GameMode.Ordeal);
			items.SetActive(mode != GameMode.Ordeal);
		}
	}

	// The items before a fight (MyItemPanel; the ordeal shows its own panel in their place): the
	// three one-shot item boxes in E_ITEMTYPE order (each its OneShotItemSlot: a tick asks the item's
	// coins, SHOP1 where they fall short, and auto replay opens AutoReplayPopup), the ticked item's
	// description, the random item (a touch → SHOP2 → getrandomitem, its mark once bought) and the
	// chaos mode's item and monster tabs (one radio group telling the panel) with the stage's monsters.
	// A shortfall's SHOP1 opens the shop.
	static GameObject ReadyItemPanel(GameObject ready)
	{
		MyItemPanel panel = Part<MyItemPanel>(ready, "myItemPanel");
		panel.gameObject.AddComponent<ShopLink>();
		ONESHOT_ITEM_TYPE[] types = { ONESHOT_ITEM_TYPE.VIT_5, ONESHOT_ITEM_TYPE.AUTO_REPLAY, ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH };
		panel._checkBoxes = new UICustomCheckbox[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			GameObject box = Host.Part(panel.gameObject, types[i].ToString(), typeof(BoxCollider2D), typeof(UICustomCheckbox), typeof(OneShotItemSlot), typeof(ShopLink));
			OneShotItemSlot slot = box.GetComponent<OneShotItemSlot>();
			slot.itemType = types[i];
			Object.DestroyImmediate(slot._parent);
			slot._parent = panel.gameObject;
			panel._checkBoxes[i] = box.GetComponent<UICustomCheckbox>();
		}
		foreach (UIWidget part in new UIWidget[] { panel.randomItemTexture, panel.randomItemPriceLabel })
			Put(part.gameObject, panel.randomItemObj_);
		Put(panel.randomItemCheck, panel.randomItemObj_);
		OnClick(panel.randomItemObj_, panel, "BuyRandomItem");
		GameObject tabs = Child(panel.gameObject, "tabs");
		string[] names = System.Enum.GetNames(typeof(MyItemPanel.CHAOS_READY_TAB_TYPE));
		panel.m_tab = new UICustomCheckbox[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			panel.m_tab[i] = MenuTab(tabs, names[i], panel.gameObject, "OnActivate");
			panel.m_tab[i].radioButtonID = i;
		}
		// The auto replay's settings (its count's steppers, the stop-on-failure box, the close), and the
		// summary of a finished run (its close).
		Host.RegisterPrefab("ui/AutoReplayPopup", prefab =>
		{
			AutoReplayPopup popup = prefab.GetComponent<AutoReplayPopup>();
			GameObject box = popup.rootCamera_.gameObject;
			Put(popup.countLabel_.gameObject, box);
			Put(popup.failStopCheck_.gameObject, box);
			MenuPrefabClick(popup.failStopCheck_.gameObject, popup, "OnClickFailStop");
			MenuPrefabClick(Child(box, "plusButton"), popup, "OnClickPlus");
			MenuPrefabClick(Child(box, "minusButton"), popup, "OnClickMinus");
			MenuPrefabClick(Child(box, "closeButton"), popup, "OnClose");
		});
		Host.RegisterPrefab("ui/AutoReplayStatePopup", prefab =>
		{
			AutoReplayStatePopup popup = prefab.GetComponent<AutoReplayStatePopup>();
			GameObject box = popup.rootCamera_.gameObject;
			foreach (UILabel label in new[] { popup.playCountLabel, popup.successCountLabel, popup.failCountLabel })
				Put(label.gameObject, box);
			MenuPrefabClick(Child(box, "closeButton"), popup, "OnClose");
		});
		return panel.gameObject;
	}

	// The battle UI: the info labels sit each in its own box (the UI hides a box, not the whole
	// UI); the arena's round marks, two of each; the pause button and panel.
	static void LevelUI(GameObject root)
	{
		GaugeIcons(root);
		LevelUIManager ui = root.GetComponent<LevelUIManager>();
		// Its base layer camera is the scene's UI camera (layer 10).
		ui.baseLayerCamera.GetComponent<Camera>().cullingMask = 1 << 10;
		foreach (UIWidget label in new UIWidget[] { ui.stageLabel, ui.scoreLabel, ui.coinLabel, ui.roundLabel, ui.bossTimeLabel, ui.batteryLevel })
			Put(label.gameObject, Child(root, label.name + "Box"));
		ui.arenaRoundMark = new UISprite[2];
		ui.arenaRoundEff = new GameObject[2];
		ui._pvpRoundMark = new UISprite[2];
		GameObject marks = Child(root, "arenaRoundMarks");
		for (int i = 0; i < 2; i++)
		{
			ui.arenaRoundMark[i] = Child(marks, "arenaRoundMark" + (i + 1)).AddComponent<UISprite>();
			ui.arenaRoundEff[i] = Child(marks, "arenaRoundEff" + (i + 1));
			ui._pvpRoundMark[i] = Child(root, "pvpRoundMark" + (i + 1)).AddComponent<UISprite>();
		}
		// The revival panel, hidden until the played character falls: revive for cash, or give up.
		OnClick(Child(ui.revivalPane.gameObject, "revivalButton"), ui.revivalPane, "OnClickRevival");
		OnClick(Child(ui.revivalPane.gameObject, "cancelButton"), ui.revivalPane, "OnClickCancel");
		ui.revivalPane.gameObject.SetActive(false);
		// The pause button opens the pause panel; its buttons go on, leave for the lobby or exit.
		OnClick(ui.pauseButton, () => LevelUIManager.instance.PauseGame(true));
		foreach (ClickPausePanelButton.PAUSEBUTTON_TYPE type in new[] { ClickPausePanelButton.PAUSEBUTTON_TYPE.CONTINUE,
			ClickPausePanelButton.PAUSEBUTTON_TYPE.MAINLOBBY, ClickPausePanelButton.PAUSEBUTTON_TYPE.EXIT })
		{
			GameObject button = Child(ui.pausePanel.gameObject, type.ToString().ToLowerInvariant() + "Button");
			button.AddComponent<UIButton>();
			button.AddComponent<ClickPausePanelButton>().btnIndex = type;
		}
		// The level's end shows the result UI, which loads the mode's result panel. The UI is its own
		// root: it hides itself as it wakes with the scene, and again when the stage is replayed.
		Object.DestroyImmediate(ui.levelClear);
		ui.levelClear = Host.Part(root, "levelClear", typeof(LevelResultUI));
		LevelResultUI result = ui.levelClear.GetComponent<LevelResultUI>();
		Object.DestroyImmediate(result.m_root);
		result.m_root = ui.levelClear;
	}

	// The battle prefabs' wiring that a prefab file (a list of components) can't hold: every
	// character's AI prefab (ai/ai/NAME_AI) and model (monster/NAME). Registered before any scene
	// is built, as the lobby shows the characters too.
	static Scenes()
	{
		foreach (string file in PrefabFiles("ai/ai"))
			Host.RegisterPrefab("ai/ai/" + file, AIPrefab);
		foreach (string file in PrefabFiles("monster"))
			Host.RegisterPrefab("monster/" + file, ModelPrefab);
		foreach (string file in PrefabFiles("map"))
			Host.RegisterPrefab("map/" + file, MapPrefab);
		// A stage's result panel comes up without a start effect.
		Host.RegisterPrefab("ui/levelResult/DungeonResultPanel", DungeonResultPanelPrefab);
		// The character guide window: a tab a page (GuideLinkType 1 to 28, one radio group) and its close.
		Host.RegisterPrefab("ui/GuideCharacter", prefab =>
		{
			GuideCharacter guide = prefab.GetComponent<GuideCharacter>();
			guide._checkBoxPages = new UICustomCheckbox[28];
			for (int i = 0; i < guide._checkBoxPages.Length; i++)
			{
				guide._checkBoxPages[i] = Part<UICustomCheckbox>(prefab, "page" + (i + 1));
				guide._checkBoxPages[i].radioButtonRoot = prefab.transform;
				guide._checkBoxPages[i].radioButtonID = i;
				guide._checkBoxPages[i].functionName = null;
			}
			OnClick(Child(prefab, "closeButton"), guide, "OnClickClose");
		});
		Host.RegisterPrefab("ui/levelResult/ArenaResultPanel", PlainResultPanelPrefab);
		Host.RegisterPrefab("ui/levelResult/PVPFriendResultPanel", PlainResultPanelPrefab);
		Host.RegisterPrefab("ui/levelResult/RaidResultPanel2", PlainResultPanelPrefab);
		Host.RegisterPrefab("ui/levelResult/OrdealIslandResultPanel", PlainResultPanelPrefab);
		Host.RegisterPrefab("ui/levelResult/GuildOccupyResultPanel", GuildOccupyResultPanelPrefab);
		// The event descent's replay starts the stage again, as the dungeon result's does.
		Host.RegisterPrefab("ui/levelResult/EventDescentResultPanel", prefab => prefab.AddComponent<GameStartButton>());
	}

	// A mode whose result screen has no class of its own: the plain result panel, without a start
	// effect, and its one button back to the lobby.
	static void PlainResultPanelPrefab(GameObject prefab)
	{
		ResultPanel panel = prefab.GetComponent<ResultPanel>();
		panel.m_isPlayStartEffect = false;
		OnClick(Child(prefab, "lobbyButton"), panel, "ExitToLobby");
	}

	// The occupation war's result panel: without a start effect; what its class fills (four
	// statistics slots, the title's two labels, the characters' view of three and the pet), and its
	// button back to the war's field (ExitGame).
	static void GuildOccupyResultPanelPrefab(GameObject prefab)
	{
		GuildOccupyResultPanel panel = prefab.GetComponent<GuildOccupyResultPanel>();
		panel.m_isPlayStartEffect = false;
		GameObject root = panel.m_rootObject;
		panel._PVPStatisticsSlot = new PVPStatisticsSlot[4];
		for (int i = 0; i < 4; i++)
			panel._PVPStatisticsSlot[i] = Part<PVPStatisticsSlot>(root, "statisticsSlot" + (i + 1));
		panel._title = new[] { Part<UILabel>(root, "titleShadow"), Part<UILabel>(root, "title") };
		panel._characterView.dataList = new[] { new CharacterViewData(), new CharacterViewData(), new CharacterViewData(), new CharacterViewData() };
		OnClick(Child(root, "fieldButton"), panel, "ExitGame");
	}

	// A stage's result panel: it comes up without a start effect; a button row for each
	// RESULT_BUTTON_TYPE (clear: world map, replay, next; daily clear: replay, world map; first
	// failure: next page; second failure: replay, world map), three character slots, five reward boxes;
	// its replay and next stage start the stage as the ready screen's start button does.
	static void DungeonResultPanelPrefab(GameObject prefab)
	{
		DungeonResultPanel panel = prefab.GetComponent<DungeonResultPanel>();
		panel.m_isPlayStartEffect = false;
		prefab.AddComponent<GameStartButton>();
		GameObject root = panel.m_rootObject;
		string[][] rows = {
			new[] { "ClickWorldMap", "ClickReplay", "ClickNext" },
			new[] { "ClickReplay", "ClickWorldMap" },
			new[] { "ClickFailNext" },
			new[] { "ClickReplay", "ClickWorldMap" },
		};
		string[] names = System.Enum.GetNames(typeof(DungeonResultPanel).GetNestedType("RESULT_BUTTON_TYPE", BindingFlags.NonPublic));
		panel.m_buttons = new GameObject[rows.Length];
		for (int i = 0; i < rows.Length; i++)
		{
			panel.m_buttons[i] = Child(root, names[i]);
			foreach (string method in rows[i])
				OnClick(Child(panel.m_buttons[i], method.Substring(5) + "Button"), panel, method);
		}
		panel.m_characterSlots = new StageResultCharacterSlot[3];
		for (int i = 0; i < 3; i++)
			panel.m_characterSlots[i] = Part<StageResultCharacterSlot>(root, "characterSlot" + (i + 1));
		panel.m_rewardSlots = new DungeonResultPanel.ResultRewardUI[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = Child(panel.m_rewardObj, "reward" + (i + 1));
			panel.m_rewardSlots[i] = new DungeonResultPanel.ResultRewardUI
			{
				gameObject = slot,
				rewardBox = Part<StageResultRewardBox>(slot, "box"),
				rewardItem = Part<StageResultRewardItem>(slot, "item"),
			};
		}
		// The failure guide's recommended team button opens the stage's advice (a line for each
		// DUNGEONINFO_GUIDE_TYPE), which its close button shuts.
		OnClick(Child(panel.m_guideRoot, "recommendTeamButton"), panel, "ClickRecommendTeam");
		DungeonRecommendPopup recommend = panel.m_failRecommend;
		recommend.m_guideLabel = new UILabel[4];
		for (int i = 0; i < 4; i++)
			recommend.m_guideLabel[i] = Part<UILabel>(recommend.gameObject, "guide" + (i + 1));
		OnClick(Child(recommend.gameObject, "closeButton"), panel, "ClickRecommendTeamClose");
		recommend.gameObject.SetActive(false);
		// The guide page's advice for the lost stage (resultFailDataTable.txt, by the stage's fail_rec_*):
		// its quick link, its guide and its shop item.
		OnClick(Child(panel.m_guideRoot, "quickMoveButton"), panel, "ClickQuickMove");
		OnClick(Child(panel.m_guideRoot, "guideButton"), panel, "ClickGuide");
		OnClick(Child(panel.m_guideRoot, "linkShopButton"), panel, "ClickLinkShop");
		foreach (GameObject go in new[] { panel.m_rewardObj, panel.m_failRewardObj, panel.m_guideRoot, panel.m_rewardRoot, panel.m_succTitle, panel.m_failTitle,
			panel.m_clearTimeLabel.gameObject, panel.m_getCoinLabel.gameObject, panel.m_lableDungenName.gameObject, panel.m_lableDungenFailName.gameObject })
			Put(go, root);
		GaugeIcons(prefab);
	}

	static IEnumerable<string> PrefabFiles(string folder)
	{
		string dir = Path.Combine(Host.resourcesPath, folder);
		if (!Directory.Exists(dir))
			yield break;
		foreach (string file in Directory.GetFiles(dir, "*.prefab"))
			yield return Path.GetFileNameWithoutExtension(file);
	}

	// A character's AI: its plain data, the hp bar it shows, and one skill, the normal attack
	// (attack01, whose hit comes at its 10th frame), in reach of a melee fighter. The player's
	// characters (char_*) are the ones summoned into a stage; monsters (mob_*) are not.
	static void AIPrefab(GameObject prefab)
	{
		Unwired(prefab);
		AI ai = prefab.GetComponent<AI>();
		ai.data = Serialized(new AIData());
		ai.summonType = prefab.name.StartsWith("char_") ? SummonType.Normal : SummonType.None;
		ai.hpBarPrefabPath = "ui/HPBar.prefab";
		SkillData attack = Serialized(new SkillData());
		attack.aniName = "attack01";
		attack.range = 2f;
		prefab.GetComponent<SkillManager>().skillList = new List<SkillData> { attack };
		AnimationSignalData hit = Serialized(new AnimationSignalData());
		hit.aniName = "attack01";
		hit.signalFrames = "10";
		hit.signalType = SignalType.Skill;
		prefab.GetComponent<AnimationController>().signalDataList = new List<AnimationSignalData> { hit };
	}

	// A character's model: the animations it plays (clips of a second, no asset).
	static void ModelPrefab(GameObject prefab)
	{
		Unwired(prefab);
		prefab.GetComponent<AnimationLinker>().animationNames = new List<string> { "idle", "wait", "walk", "run", "dash", "attack01", "hit", "die", "win" };
	}

	// A map: its start point (facing the monsters), its numbered respawn points ahead of it, and the
	// ground under them.
	static void MapPrefab(GameObject prefab)
	{
		Child(prefab, "StartPoint").tag = Monster.CommonConst._TAG_NAME_STARTPOINT_;
		for (int i = 1; i <= 4; i++)
		{
			GameObject point = Child(prefab, "RegenPoint" + i);
			point.tag = Monster.CommonConst._TAG_NAME_RESPAWN_;
			point.transform.localPosition = new Vector3((i - 2.5f) * 2f, 0f, 8f);
			point.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
	}

	// An object of a serializable class as a loaded asset holds it: no field left null (strings
	// empty, lists and arrays empty, nested serializable objects made).
	static T Serialized<T>(T obj, int depth = 0)
	{
		for (System.Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(obj) != null || f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					continue;
				System.Type ft = f.FieldType;
				if (ft == typeof(string))
					f.SetValue(obj, string.Empty);
				else if (ft.IsArray)
					f.SetValue(obj, System.Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(obj, System.Activator.CreateInstance(ft));
				else if (depth < 4 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(System.SerializableAttribute), false)
					&& !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(System.Type.EmptyTypes) != null)
					f.SetValue(obj, Serialized(System.Activator.CreateInstance(ft), depth + 1));
			}
		return obj;
	}

	// A prefab whose fields all point at nothing: the objects a loaded prefab gets for its
	// unset fields go away.
	static void Unwired(GameObject prefab)
	{
		foreach (MonoBehaviour script in prefab.GetComponents<MonoBehaviour>())
			for (System.Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = f.GetValue(script) as Object;
					GameObject go = value as GameObject ?? (value as Component)?.gameObject;
					if (go != null && go != prefab && go.transform.IsChildOf(prefab.transform))
						f.SetValue(script, null);
				}
		for (int i = prefab.transform.childCount - 1; i >= 0; i--)
			Object.DestroyImmediate(prefab.transform.GetChild(i).gameObject);
	}
}
