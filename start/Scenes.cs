// The scene table, as the Unity project's scene files would fill it: each scene's root objects with
// their scripts, and the wiring that a scene file holds besides the scripts' own fields (which
// button calls which method, which object sits inside which panel, which animation event goes
// where). Host.Spawn fills every other field with a new child object named after it.
using UnityEngine;

static partial class Scenes
{
	// Each part of the game adds its lobby screens in its own file (Scenes.PART.cs).
	static partial void LobbyItems(LobbyMainNew lobby);
	static partial void LobbyMenus(LobbyMainNew lobby);
	static partial void LobbyRoster(LobbyMainNew lobby);
	static partial void LobbySocial(LobbyMainNew lobby);
	static partial void LobbyGameModes(LobbyMainNew lobby);
	static partial void LobbyEventScreens(LobbyMainNew lobby);
	static partial void LobbyGuild(LobbyMainNew lobby);
	static partial void LobbyPvp(LobbyMainNew lobby);
	static partial void LobbyBattle(LobbyMainNew lobby);
	static partial void LobbyDuel(LobbyMainNew lobby);
	static partial void LobbyPreview(LobbyMainNew lobby);
	static partial void LobbyEventPopups(LobbyMainNew lobby);
	static partial void LobbyQuest(LobbyMainNew lobby);
	static partial void LobbyTutorial(LobbyMainNew lobby);
	static partial void LobbyCrack(LobbyMainNew lobby);
	static partial void LobbyExtra(LobbyMainNew lobby);
	static partial void LobbyChat(LobbyMainNew lobby);

	internal static void Register()
	{
		Host.RegisterScene("title", Title);
		Host.RegisterScene("lobby_main", Lobby);
		Host.RegisterScene("sceneBase", () => Battle(false));
		Host.RegisterScene("sceneBase_pve", () => Battle(false));
		Host.RegisterScene("sceneBase_raid", () => Battle(false));
		Host.RegisterScene("sceneBase_pvp", () => Battle(true));
		Host.RegisterScene("sceneBase_GuildOccupy", () => { Battle(true, typeof(LevelManager_GuildOccupation)); GuildOccupyBattle(); });
		Host.RegisterPrefab("ui/ChatUI", prefab => { ChatUIPrefab(prefab); ChatNotesPrefab(prefab); ChatTabsPrefab(prefab); });
		Host.RegisterPrefab("ui/TutorialUI", TutorialUIPrefab);
		// The reward popup's close button.
		Host.RegisterPrefab("ui/RewardItemUI", RewardItemPrefab);
	}

	static void Title()
	{
		TitleMain title = Spawn("TitleMain", typeof(TitleMain)).GetComponent<TitleMain>();
		OnClick(title.button.gameObject, title, "ClickConnect");
		OnClick(title.touchObj, title, "ClickConnect");
		OnClick(title.kakaoLoginButton, title, "ClickKakaoLogin");
		OnClick(title.appleLoginButton, title, "ClickAppleLogin");
		OnClick(title.guestLoginButton, title, "ClickKakaoGuestLogin");
		OnClick(title.btnWebtoonSkip, title, "ClickSkipWebtoon");

		// The nickname panel holds the nickname field and the button that creates the character.
		Put(title.nicknameInput.gameObject, title.nicknamePanel);
		OnClick(Child(title.nicknamePanel, "createButton"), title, "ClickCreate");

		// The server lists step through the servers; the first launch's list confirms its choice.
		OnClick(Child(title.uiServerList.gameObject, "prevButton"), title.uiServerList, "ClickPrev");
		OnClick(Child(title.uiServerList.gameObject, "nextButton"), title.uiServerList, "ClickNext");
		OnClick(Child(title.uiOnceServerList.gameObject, "prevButton"), title.uiOnceServerList, "ClickPrev");
		OnClick(Child(title.uiOnceServerList.gameObject, "nextButton"), title.uiOnceServerList, "ClickNext");
		OnClick(Child(title.uiOnceServerList.gameObject, "confirmButton"), title.uiOnceServerList, "ClickConfirm");

		// The logo animation ends with an event that its handler passes on to TitleMain.
		AnimationClip clip = new AnimationClip { name = "BI" };
		clip.AddEvent(new AnimationEvent { functionName = "OnAnimationEvent", time = clip.length });
		Animation animation = title.biObj.AddComponent<Animation>();
		animation.clip = clip;
		animation.AddClip(clip, clip.name);
		BIAnimationEventHandler handler = title.biObj.AddComponent<BIAnimationEventHandler>();
		handler.targetToReceiver = title.gameObject;
		handler.eventNameToReceiver = "OnBIPlayEnded";

		// The channel login's data popup (the player's nickname on each server): its submit button goes on with the login.
		Host.RegisterPrefab("ui/GameDataSelectUI.GameDataSelectSubmitPopup", go =>
		{
			GameDataSelectUI.GameDataSelectSubmitPopup popup = go.GetComponent<GameDataSelectUI.GameDataSelectSubmitPopup>();
			OnClick(Child(go, "submitButton"), popup, "OnButtonClick_Submit");
		});

		Popups();
	}

	static void Lobby()
	{
		// The UI camera that draws the screens (layer 10), through which the back key goes.
		Spawn("UICamera", typeof(UICamera)).GetComponent<Camera>().cullingMask = 1 << 10;
		// The screen switcher first: each screen registers with it when it awakes.
		Spawn("LobbySceneBase", typeof(LobbySceneBase));
		Spawn("ShopMain", typeof(ShopMain));
		Spawn("MainQuestMain", typeof(MainQuestMain));
		LobbyMainNew lobby = Spawn("LobbyMainNew", typeof(LobbyMainNew)).GetComponent<LobbyMainNew>();

		// The team's three character slots and the pet's, with the places their models stand.
		lobby._characterView.dataList = new CharacterViewData[3];
		for (int i = 0; i < 3; i++)
		{
			lobby._characterView.dataList[i] = new CharacterViewData();
			GameObject slot = Child(lobby.gameObject, "slot" + (i + 1));
			lobby._charList.Add(new LobbyMainNew.LobbySlotData
			{
				toggle = slot.AddComponent<UIToggle>(),
				icon = Child(slot, "icon").AddComponent<UISprite>(),
				collider = slot.AddComponent<BoxCollider2D>(),
			});
		}
		// The top bar over every lobby screen, which each screen tells the balances to show; a buy's
		// UI_UPDATE refills them. It wakes with the main screen (which stays on under the others), when
		// the GNB that it asks for the main screen's tab is up.
		TopBar(Child(lobby.gameObject, "TopUI"));
		lobby.gameObject.AddComponent<ShopLink>();
		lobby._petView.dataList = new[] { new CharacterViewData() };
		lobby._lobbyBuffCtrl.gameObject.AddComponent<UIWidget>();
		for (int i = 0; i < lobby._lobbyBuffCtrl._buffIconObjects.Length; i++)
			lobby._lobbyBuffCtrl._buffIconObjects[i] = Child(lobby._lobbyBuffCtrl.gameObject, "buffIcon" + (i + 1));

		// The bottom menu bar: a button for each GNBButtonType, a panel for each LobbyMainMenu.
		GNB.GNBController gnb = lobby._gnbCtrl;
		string[] menus = System.Enum.GetNames(typeof(GNB.LobbyMainMenu));
		gnb._gameObjMenu = new GameObject[menus.Length - 1];
		for (int i = 0; i < gnb._gameObjMenu.Length; i++)
			gnb._gameObjMenu[i] = Child(gnb.gameObject, ((GNB.LobbyMainMenu)i).ToString());
		foreach (GNB.GNBButtonType type in System.Enum.GetValues(typeof(GNB.GNBButtonType)))
		{
			GameObject button = Child(gnb._uiWidgetContainer.gameObject, type + "Button");
			button.AddComponent<UIButton>();
			button.AddComponent<GNB.GNBButtonEventDispatcher>()._buttonType = type;
		}

		LobbyItems(lobby);
		LobbyMenus(lobby);
		LobbyRoster(lobby);
		LobbySocial(lobby);
		LobbyGameModes(lobby);
		LobbyEventScreens(lobby);
		LobbyGuild(lobby);
		LobbyPvp(lobby);
		LobbyBattle(lobby);
		LobbyDuel(lobby);
		LobbyPreview(lobby);
		LobbyEventPopups(lobby);
		LobbyQuest(lobby);
		LobbyTutorial(lobby);
		LobbyCrack(lobby);
		LobbyExtra(lobby);
		LobbyChat(lobby);

		Popups();
	}

	// The top bar (TopUI) and its part TopUI_EtcGroup: a group for each of its E_GROUP_TYPE (the groups
	// a screen shows), each holding its amount's label, or its enter count's, or its stage's; the main
	// screen's (keys, coins, friendship points, crystals) show until a screen names its own.
	static void TopBar(GameObject top)
	{
		top.AddComponent<TopUI>();
		TopUI_EtcGroup bar = Part<TopUI_EtcGroup>(top, "etcGroup");
		bar.gameObject.AddComponent<ShopLink>();
		string[] groups = System.Enum.GetNames(typeof(TopUI_EtcGroup).GetNestedType("E_GROUP_TYPE", System.Reflection.BindingFlags.NonPublic));
		UILabel[] labels = { bar._key, bar._coin, bar._friendShipPoint, bar._crystal, bar._enterCount, bar._undertemple, bar._mileage, null, bar._stageLabel,
			bar._battlePoint, bar._crackStoneCount, bar._ruby, bar._guildRuby, bar._orientalTile, bar._legendmaterialTile, bar._newGachaGold, null, null, null,
			null, bar._dimentionalEye, null, null, bar._lifeFruit, null, null, bar._chanceBead, bar._guildRaidEnterCountLabel };
		bar._gameObject = new GameObject[groups.Length];
		for (int i = 0; i < groups.Length; i++)
		{
			bar._gameObject[i] = Child(bar.gameObject, groups[i]);
			bar._gameObject[i].SetActive(i <= 3);
			if (labels[i] != null)
				Put(labels[i].gameObject, bar._gameObject[i]);
		}
		Put(bar._enterStaticLabel.gameObject, bar._gameObject[4]);
		Put(bar._areaSprite.gameObject, bar._gameObject[8]);
		Put(bar._battleSprite.gameObject, bar._gameObject[9]);
	}

	// A battle scene: the stage's base object (with its score), the level loader, the level manager
	// of the mode being played and the battle UI (the PvP scenes show both sides' HUD).
	static void Battle(bool pvp, System.Type levelManager = null)
	{
		// The stage's base object first: the code asks it whether a stage is being played.
		Spawn("LevelBase", pvp ? typeof(LevelBase_pvp) : typeof(LevelBase), typeof(LevelScoreData));
		Spawn("LevelLoader", typeof(LevelLoader));
		// The level manager comes next: the battle UI looks it up when it is enabled.
		Spawn("LevelManager", levelManager ?? LevelManagerKind(), GaugeIcons);
		Spawn("LevelUIManager", typeof(LevelUIManager), LevelUI);
		Spawn("HUDManager", pvp ? typeof(HUDManager_pvp) : typeof(HUDManager), HudPortraits);
		Spawn("ControlUIManager", typeof(ControlUIManager), GaugeIcons);
		// The auto-battle switch of the player's control (the PvE and chaos modes turn it).
		Spawn("ChangeCtrlState", typeof(ChangeCtrlState));
		// The arrow that points the player to the next target or door.
		Spawn("Compass", typeof(Compass));
		Popups();
	}

	static System.Type LevelManagerKind()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.STAGE))
			return typeof(LevelManager_Tutorial);
		switch (SharedData.GetGameMode())
		{
			case GameMode.PvP: return typeof(LevelManager_NewPvP);
			case GameMode.Arena: return typeof(LevelManager_Arena);
			case GameMode.Preview: return typeof(LevelManager_CostumePreview);
			case GameMode.Defence: return typeof(LevelManager_Defence);
			case GameMode.Ordeal: return typeof(LevelManager_Ordeal);
			case GameMode.Chaos: return typeof(LevelManager_Chaos);
			case GameMode.BossRaid: return typeof(LevelManager_BossRaid);
			case GameMode.AWRaid: return typeof(LevelManager_AWRaid);
			case GameMode.GUILD_RAID: return typeof(LevelManager_GuildRaid);
			default: return typeof(LevelManager);
		}
	}

	// The chat window (its scripts are listed in Resources/ui/ChatUI.prefab): a tab, a chat list and
	// a new-message mark for each ChatMode (chat, guild chat, notes), and the notes' refresh button.
	static void ChatUIPrefab(GameObject prefab)
	{
		ChatUI chat = prefab.GetComponent<ChatUI>();
		GameObject window = chat.rootCamera.gameObject;
		int modes = (int)ChatUI.ChatMode.Max;
		chat._tabs = new UICustomCheckbox[modes];
		chat.chatObjects = new ChatUIObject[modes];
		chat._newMarkGroup = new NewMarkGroup[modes];
		for (int i = 0; i < modes; i++)
		{
			string mode = ((ChatUI.ChatMode)i).ToString();
			chat._tabs[i] = Part<UICustomCheckbox>(window, "tab" + mode);
			GameObject list = Child(window, "chat" + mode);
			chat.chatObjects[i] = new ChatUIObject
			{
				labelTitle = Part<UILabel>(list, "title"),
				_chatObject = list,
				_chatList = Part<ChatList>(list, "list"),
				_input = Child(list, "input"),
			};
			GameObject mark = Child(chat._tabs[i].gameObject, "newMark");
			chat._newMarkGroup[i] = new NewMarkGroup { _gameObject = mark, _count = Part<UILabel>(mark, "count") };
		}
		// The chat clients write into the lists of their tabs.
		ChatClient client = prefab.GetComponent<ChatClient>();
		GuildChatClient guildClient = prefab.GetComponent<GuildChatClient>();
		Object.DestroyImmediate(client.chatList.gameObject);
		Object.DestroyImmediate(guildClient.chatList.gameObject);
		client.chatList = chat.chatObjects[(int)ChatUI.ChatMode.All]._chatList;
		guildClient.chatList = chat.chatObjects[(int)ChatUI.ChatMode.Guild]._chatList;
		GameObject refresh = Child(window, "refreshButton");
		chat._refreshGroup = new ChatNoteRefersh
		{
			_btn = refresh.AddComponent<UIButton>(),
			_label = Part<UILabel>(refresh, "label"),
			_icon = Part<UISprite>(refresh, "icon"),
			_collider = refresh.AddComponent<BoxCollider2D>(),
		};
	}

	// The message box and the wait overlay that every screen's scene holds.
	static void Popups()
	{
		PopupUI popup = Spawn("PopupUI", typeof(PopupUI)).GetComponent<PopupUI>();
		GameObject box = popup.rootCamera.gameObject;
		Put(popup.messageLabel.gameObject, box);
		Put(popup.okButton.gameObject, box);
		Put(popup.cancelButton.gameObject, box);
		Put(popup.innerUI.gameObject, box);
		Put(popup.image.gameObject, box);
		popup.innerUI.gameObject.SetActive(false);
		popup.image.gameObject.SetActive(false);
		box.SetActive(false);
		Spawn("ProgressUI", typeof(ProgressUI)).GetComponent<ProgressUI>().overlay.SetActive(false);
	}

	// The reward popup's close button; the shop draw's result view has a button to draw again.
	static void RewardItemPrefab(GameObject prefab)
	{
		RewardItemUI reward = prefab.GetComponent<RewardItemUI>();
		OnClick(reward.closeButton.gameObject, reward, "OnClose");
		OnClick(Child(reward.rewardEquipmentResultUI.gameObject, "rebuyButton"), reward, "OnClickRebuy");
	}

	static GameObject Spawn(string name, params System.Type[] components)
	{
		GameObject go = Host.Spawn(name, components);
		Screen.sceneRoots.Add(go);
		return go;
	}

	static readonly System.Collections.Generic.HashSet<GameObject> wiredPrefabs = new System.Collections.Generic.HashSet<GameObject>();

	// A root whose tree needs wiring before it awakes: built as its type's prefab, wired, then
	// placed in the scene.
	static GameObject Spawn(string name, System.Type component, System.Action<GameObject> wire)
	{
		GameObject prefab = Resources.Load<GameObject>(component.Name);
		// The prefab is loaded once: it is wired the first time only.
		if (wiredPrefabs.Add(prefab))
			wire(prefab);
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = name;
		Screen.sceneRoots.Add(go);
		return go;
	}

	// An image gauge shows a row of icon sprites, at least one.
	static void GaugeIcons(GameObject root)
	{
		foreach (UIImageGauge gauge in root.GetComponentsInChildren<UIImageGauge>(true))
			if (gauge.GetComponentsInChildren<UISprite>(true).Length == 0)
				Child(gauge.gameObject, "icon").AddComponent<UISprite>().spriteName = string.Empty;
	}

	// The HUD's portraits: their grade gauges, and the row prefab (PVPSkillIcon) and icon size of
	// their skill icon rows.
	static void HudPortraits(GameObject root)
	{
		GaugeIcons(root);
		foreach (PVPSkillIcons icons in root.GetComponentsInChildren<PVPSkillIcons>(true))
		{
			icons.prefab = Resources.Load<GameObject>("PVPSkillIcon");
			icons.textureSize = 36;
		}
	}

	// A child carrying a script, its fields filled as a loaded prefab's.
	static T Part<T>(GameObject parent, string name) where T : Component
	{
		return Host.Part(parent, name, typeof(T)).GetComponent<T>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		return Host.Part(parent, name);
	}

	static void Put(GameObject go, GameObject parent)
	{
		go.transform.SetParent(parent.transform, false);
	}

	static void OnClick(GameObject go, MonoBehaviour target, string method)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
	}

	static void OnClick(GameObject go, EventDelegate.Callback call)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(call));
	}
}
