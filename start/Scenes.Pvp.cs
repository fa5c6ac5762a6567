// The lobby's player-against-player and raid screens, as the lobby scene file holds them: the
// buttons of the menu bar's Battle and Challenge menus that open each mode's lobby, the grand
// arena with its pages (and its fight scene's level manager), the boss raid lobby with its
// matching popup, the hall of fame, and the weekly ban vote popup.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyPvp(LobbyMainNew lobby)
	{
		GNB.GNBController gnb = lobby._gnbCtrl;
		GameObject battle = gnb._gameObjMenu[(int)GNB.LobbyMainMenu.Battle];
		GameObject challenge = gnb._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];
		Host.RegisterPrefab("ui/BanCharacterPvPVotePopup", BanVotePopupPrefab);
		Host.RegisterPrefab("ui/TeamEditorPopup", RaidTeamEditorPrefab);
		Host.RegisterPrefab("ui/ArenaGuide", ArenaGuidePrefab);

		// The PvP scene's level manager: the grand arena's three rounds against a stored team have
		// their own; the real-time, duel and guild modes take the battle part's choice.
		// (Its camera follows the fighters, switching to the next when one falls.)
		Host.RegisterScene("sceneBase_pvp", () =>
		{
			bool arena = SharedData.pvpMode == PVP_Mode.GrandArena;
			Battle(true, arena ? typeof(LevelManager_Arena) : null);
			Spawn("CameraZoom", typeof(TargetSwitchCamera));
		});

		// The arena opens as the code's own link to it does.
		MenuButton(battle, "arenaButton", () => CommonUtil.QuickLink(QUICK_LINK_TYPE.BATTLE_TEAM, 0));

		// The boss raid opens on its first stage, as the raid entry screen leads to it.
		MenuButton(challenge, "bossRaidButton", () =>
		{
			SharedData.stageIndex = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.BossRaid, true);
		});

		// The hall of fame: the top three of the arena and of PvP.
		MenuButton(battle, "hallOfFameButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.HallOfFrame, true);
		});

		Arena();
		BossRaid();
		HallOfFame();
	}

	// The hall of fame: a place, a nick and an info button for each of the top three, the mode
	// toggles (named after their HOF_GAMEMODE) and the deck of the one picked.
	static void HallOfFame()
	{
		Spawn("HallOfFrameMain", typeof(HallOfFrameMain), root =>
		{
			HallOfFrameModeRankingView view = root.GetComponent<HallOfFrameMain>()._rankingView;
			GameObject go = view.gameObject;
			view.m_LobbyCharacterView.dataList = new CharacterViewData[3];
			view.m_NickLable = new UILabel[3];
			view.m_InfoButton = new UIButton[3];
			for (int i = 0; i < 3; i++)
			{
				view.m_LobbyCharacterView.dataList[i] = new CharacterViewData();
				GameObject place = Child(go, "rank" + (i + 1));
				view.m_NickLable[i] = Part<UILabel>(place, "nick");
				view.m_InfoButton[i] = Part<UIButton>(place, "infoButton");
				int rank = i + 1;
				view.m_InfoButton[i].onClick.Add(new EventDelegate(() => UIButton.current.GetComponentInParent<HallOfFrameModeRankingView>().SendMessage("OnShowDack", rank)));
			}
			view.defaultToggle = ModeToggles(view.defaultToggleRoot, HOF_GAMEMODE.MODE_ARENA, HOF_GAMEMODE.MODE_PVP);
			view.chancelandToggle = ModeToggles(view.chancelandToggleRoot, HOF_GAMEMODE.CHANCELAND_DICE_MIN, HOF_GAMEMODE.CHANCELAND_CHAR_MIN);
			view.rankTitleLabel = new[] { Child(view.rankTitleLabelRoot, "diceTitle"), Child(view.rankTitleLabelRoot, "characterTitle") };
			go.SetActive(false);
		});
	}

	static UIToggle[] ModeToggles(GameObject root, params HOF_GAMEMODE[] modes)
	{
		UIToggle[] toggles = new UIToggle[modes.Length];
		for (int i = 0; i < modes.Length; i++)
		{
			toggles[i] = Part<UIToggle>(root, modes[i].ToString());
			toggles[i].group = 7301;
			toggles[i].onChange.Add(new EventDelegate(() => UIToggle.current.GetComponentInParent<HallOfFrameModeRankingView>().OnSelectGameMode(UIToggle.current)));
		}
		return toggles;
	}

	// The boss raid lobby: the team's three characters and pet on view, its buttons, and the
	// matching popup (hidden until a match starts) with its cancel button.
	static void BossRaid()
	{
		Spawn("BossRaidLobbyMain", typeof(BossRaidLobbyMain), root =>
		{
			BossRaidLobbyMain raid = root.GetComponent<BossRaidLobbyMain>();
			raid.m_characterView.dataList = new CharacterViewData[4];
			for (int i = 0; i < raid.m_characterView.dataList.Length; i++)
				raid.m_characterView.dataList[i] = new CharacterViewData();
			raid.checkBoxs = new UICustomCheckbox[0];
			raid.m_defaultUIArr = new GameObject[0];
			raid.m_buttonMatch.gameObject.AddComponent<BoxCollider2D>();
			OnClick(raid.m_buttonMatch.gameObject, raid, "OnClickMatch");
			OnClick(Child(root, "teamEditButton"), raid, "OnClickTeamEdit");
			OnClick(Child(root, "rewardInfoButton"), raid, "OnClickRewardInfo");
			OnClick(Child(root, "helpButton"), raid, "OnClickHelp");
			BossRaidLobbyMatchingPopup popup = raid.m_matchPopup;
			popup.m_animationMatching = new BundleAnimation[0];
			OnClick(popup.m_buttonCancel.gameObject, popup, "OnClickCancel");
			popup.gameObject.SetActive(false);
			raid.m_guidePopup.SetActive(false);
			raid.m_boosInfoPopup.SetActive(false);
		});
	}

	// The boss raid team editor (the lobby's teamEditButton opens it): the team's three places, the
	// list of the characters the raid lets in, or of the pets (the list's two tabs, radio ids 1 and
	// 2 as the editor reads them), and the close button that saves the team.
	static void RaidTeamEditorPrefab(GameObject prefab)
	{
		TeamEditorPopup popup = prefab.GetComponent<TeamEditorPopup>();
		GameObject window = popup.rootCamera_.gameObject;
		popup.characterSlots = new TeamEditorStaticSlot[3];
		for (int i = 0; i < popup.characterSlots.Length; i++)
			popup.characterSlots[i] = Part<TeamEditorStaticSlot>(window, "slot" + (i + 1));
		Put(popup.grid.gameObject, Host.Part(window, "characterList", typeof(UIPanel), typeof(UIScrollView)));
		popup.characterPrefab = Resources.Load<GameObject>("MyCharacterSlot");
		GaugeIcons(popup.characterPrefab);
		popup.petPrefab = SlotPrefab("PetSlot");
		string[] tabs = { "characterTab", "petTab" };
		for (int i = 0; i < tabs.Length; i++)
		{
			UICustomCheckbox tab = Part<UICustomCheckbox>(window, tabs[i]);
			tab.radioButtonRoot = window.transform;
			tab.radioButtonID = i + 1;
			tab.startsChecked = i == 0;
			tab.eventReceiver = prefab;
			tab.functionName = "OnActivateListTab";
		}
		OnClick(Child(window, "closeButton"), popup, "OnClickClose");
		GaugeIcons(prefab);
	}

	static void MenuButton(GameObject menu, string name, EventDelegate.Callback open)
	{
		GameObject button = Child(menu, name);
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(open));
	}

	// The arena's help: its three pages (the arena and defence, attack, the ready page), each a blank
	// picture in place of the help's art, and its close button.
	static void ArenaGuidePrefab(GameObject prefab)
	{
		ArenaGuide guide = prefab.GetComponent<ArenaGuide>();
		guide._pages = new GameObject[3];
		for (int i = 0; i < guide._pages.Length; i++)
		{
			guide._pages[i] = Child(prefab, "page" + (i + 1));
			Part<UISprite>(guide._pages[i], "picture").spriteName = string.Empty;
		}
		MenuPrefabClick(Child(prefab, "closeButton"), guide, "OnClose");
	}

	// The grand arena: one page object for each ArenaPage, the team slots its team views index
	// (three squads of three characters and a pet each) and the ranking list's rows.
	static void Arena()
	{
		Spawn("ArenaMain", typeof(ArenaMain), root =>
		{
			ArenaMain arena = root.GetComponent<ArenaMain>();
			root.AddComponent<ShopLink>();
			System.Type[] pages = { null, typeof(ArenaInfo), null, typeof(ArenaRankListPage), typeof(ArenaSettingManager),
				typeof(ArenaSettingManager), typeof(ArenaReady), null, null };
			arena._modePage = new GameObject[pages.Length];
			for (int i = 0; i < pages.Length; i++)
			{
				string name = ((ArenaMain.ArenaPage)i).ToString();
				arena._modePage[i] = pages[i] == null ? Child(root, name) : Host.Part(root, name, pages[i]);
				arena._modePage[i].SetActive(i == 0);
			}

			ArenaReady ready = arena._modePage[(int)ArenaMain.ArenaPage.Ready].GetComponent<ArenaReady>();
			TeamSlots(ready._myTeam);
			TeamSlots(ready._enemyTeam);
			OnClick(Child(ready.gameObject, "startButton"), ready, "ClickStartArena");
			OnClick(Child(ready.gameObject, "settingButton"), ready, "ClickSetting");
			ready.gameObject.AddComponent<ShopLink>();

			ArenaRankListPage list = arena._modePage[(int)ArenaMain.ArenaPage.AttackList].GetComponent<ArenaRankListPage>();
			TeamSlots(list._teamInfo);
			GameObject view = Host.Part(list.gameObject, "scrollView", typeof(UIPanel), typeof(UIScrollView));
			Put(list.rankListGrid, view);
			list.rankListGrid.AddComponent<UICustomGrid>();
			ArenaRankListGrid grid = list.rankListGrid.AddComponent<ArenaRankListGrid>();
			grid.prefab = Resources.Load<GameObject>("ArenaAttackSlot");
			grid.main = list.gameObject;
			// The chosen opponent (the selected row) goes to the ready page, which takes its team view.
			// (Wired on the prefab: the copy's page is found from the button touched.)
			Child(list.gameObject, "readyButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
			{
				ArenaRankListPage page = UIButton.current.GetComponentInParent<ArenaRankListPage>();
				foreach (ArenaAttackSlot slot in page.rankListGrid.GetComponentsInChildren<ArenaAttackSlot>())
					if (slot._selectObj.activeSelf)
						page._teamInfo._arenaUserData = slot.GetData();
				ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.Ready, "SetEnemy", page._teamInfo);
			}));
			OnClick(Child(list.gameObject, "infoButton"), list, "ClickGotoInfo");

			foreach (ArenaMain.ArenaPage page in new[] { ArenaMain.ArenaPage.AttackPage, ArenaMain.ArenaPage.DefencePage })
				TeamSettingPage(arena._modePage[(int)page].GetComponent<ArenaSettingManager>());

			// The info page leads to the attack list; every page's back button goes back a page.
			GameObject info = arena._modePage[(int)ArenaMain.ArenaPage.Info];
			Child(info, "attackButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
				ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.AttackList)));
			// Its reward list button shows the reward list and hides it again.
			ArenaInfo rewards = info.GetComponent<ArenaInfo>();
			rewards._rewardList.SetActive(false);
			OnClick(Child(info, "rewardListButton"), rewards, "ClickRewardList");
			OnClick(Child(root, "backButton"), arena, "ClickBackButton");
			// The rule button opens the help on the page for the arena's page.
			OnClick(Child(root, "ruleButton"), arena, "ClickRuleOpenPopup");
			GaugeIcons(root);
		});
	}

	// A team settings page (attack or defence): the team's nine places and three pets, the squad
	// tabs and their swap buttons, the view of the squad's three characters and pet, the lists of the
	// player's characters and pets that a place opens, the tactic choice that places a character, and
	// the save button.
	static void TeamSettingPage(ArenaSettingManager setting)
	{
		GameObject page = setting.gameObject;
		TeamSlots(setting._teamInfo);
		setting.characterView.dataList = new CharacterViewData[4];
		setting.checkBox = new UICustomCheckbox[3];
		for (int i = 0; i < 4; i++)
			setting.characterView.dataList[i] = new CharacterViewData();
		for (int i = 0; i < setting.checkBox.Length; i++)
		{
			UICustomCheckbox tab = setting.checkBox[i] = Part<UICustomCheckbox>(page, "squad" + (i + 1));
			tab.radioButtonRoot = page.transform;
			tab.radioButtonID = i;
			tab.startsChecked = i == 0;
			tab.eventReceiver = page;
		}
		// Beside the tabs, the buttons that swap squads 1 and 2, and 2 and 3 (characters and pets).
		OnClick(Child(page, "swap12Button"), setting, "ClickSwapUMTeam");
		OnClick(Child(page, "swap23Button"), setting, "ClickSwapMBTeam");
		ArenaCharacterListPanel list = setting.characterListPanel;
		list.settingManager = setting;
		list._itemPrefab = SlotPrefab("MyCharacterSlot");
		list.gameObject.SetActive(false);
		ArenaPetListPanel pets = setting.petListPanel;
		pets.settingManager = setting;
		Put(pets._grid.gameObject, Host.Part(pets.gameObject, "scrollView", typeof(UIPanel), typeof(UIScrollView)));
		pets._itemPrefab = SlotPrefab("PetSlot");
		pets.gameObject.SetActive(false);
		StrategySelectPanel tactic = setting.strategySeletPanel;
		Object.DestroyImmediate(tactic.settingManager);
		tactic.settingManager = page;
		foreach (string choice in new[] { "ClickAttackMax", "ClickAttackMin", "ClickDefenseMax", "ClickDefenseMin", "ClickClose" })
			OnClick(Child(tactic.gameObject, choice.Substring(5) + "Button"), tactic, choice);
		tactic.gameObject.SetActive(false);
		OnClick(Child(page, "saveButton"), setting, "ClickSaveTeam");
	}

	// A team's nine places, each with its character's look (texture, grade, level, enhancement) in
	// baseSlot, which an empty place hides for its emptySlot; and its three pet places, their pet's
	// look (texture, grade, enhancement) in their baseSlot likewise.
	static void TeamSlots(ArenaTeam team)
	{
		for (int i = 0; i < team.characterSlot.Length; i++)
		{
			ArenaCharacterSlot slot = team.characterSlot[i] = Host.Part(team.gameObject, "slot" + (i + 1), typeof(ArenaCharacterSlot)).GetComponent<ArenaCharacterSlot>();
			slot.idx = i;
			foreach (Component part in new Component[] { slot._texture, slot.gradeGauge, slot.levelLabel, slot.enchantLabel })
				Put(part.gameObject, slot.baseSlot);
		}
		for (int i = 0; i < team.petSlot.Length; i++)
		{
			ArenaPetSlot pet = team.petSlot[i] = Host.Part(team.gameObject, "pet" + (i + 1), typeof(ArenaPetSlot)).GetComponent<ArenaPetSlot>();
			pet.idx = i;
			foreach (Component part in new Component[] { pet._texture, pet.gradeGauge, pet.enchantLabel })
				Put(part.gameObject, pet.baseSlot);
		}
	}

	// The weekly ban vote: next week's ban slots (as the vote names them, not this week's), a row
	// for each candidate with its share and a box to pick it, and the vote buttons.
	static void BanVotePopupPrefab(GameObject prefab)
	{
		BanCharacterPvPVotePopup popup = prefab.GetComponent<BanCharacterPvPVotePopup>();
		GameObject window = popup.rootCamera_.gameObject;
		popup._characterSlots = new BanCharacterSlot[Monster.CommonConst.PVPBanCharacterCount];
		for (int i = 0; i < popup._characterSlots.Length; i++)
		{
			popup._characterSlots[i] = Part<BanCharacterSlot>(window, "banSlot" + (i + 1));
			popup._characterSlots[i]._index = i;
			popup._characterSlots[i]._autoThisWeekBan = false;
		}
		popup._voteCharSlots = new BanCharacterPvPVotePopup.BanCharacterPvPVoteCharItem[4];
		for (int i = 0; i < popup._voteCharSlots.Length; i++)
		{
			GameObject row = Child(window, "candidate" + (i + 1));
			popup._voteCharSlots[i] = new BanCharacterPvPVotePopup.BanCharacterPvPVoteCharItem
			{
				_characterIcon = Part<UISprite>(row, "icon"),
				_grade = Part<UIImageGauge>(row, "grade"),
				_percent = Part<UILabel>(row, "percent"),
			};
			UICustomCheckbox pick = Part<UICustomCheckbox>(row, "pick");
			pick.radioButtonID = i;
			pick.radioButtonRoot = window.transform;
			pick.startsChecked = i == 0;
			pick.eventReceiver = prefab;
		}
		OnClick(popup._voteButton.gameObject, popup, "OnClickBanVote");
		OnClick(popup._voteSelectButton.gameObject, popup, "OnClickBanVoteSelect");
		GaugeIcons(prefab);
	}
}
