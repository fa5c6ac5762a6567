// The lobby's player-against-player and raid screens, as the lobby scene file holds them: the
// buttons of the menu bar's Battle and Challenge menus that open each mode's lobby, the grand
// arena with its pages, the PvP page of the games screen, the boss raid lobby with its matching
// popup, and the daily, world and undertemple dungeons' lobbies.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyPvp(LobbyMainNew lobby)
	{
		GNB.GNBController gnb = lobby._gnbCtrl;
		GameObject battle = gnb._gameObjMenu[(int)GNB.LobbyMainMenu.Battle];
		GameObject challenge = gnb._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];

		// The PvP scene's level manager: the grand arena's three rounds against a stored team have
		// their own; the real-time and guild modes take the battle part's choice.
		Host.RegisterScene("sceneBase_pvp", () => Battle(true, SharedData.pvpMode == PVP_Mode.GrandArena ? typeof(LevelManager_Arena) : null));

		// The arena opens as the code's own link to it does.
		MenuButton(battle, "arenaButton", () => CommonUtil.QuickLink(QUICK_LINK_TYPE.BATTLE_TEAM, 0));

		// The boss raid opens on its first stage, as the raid entry screen leads to it.
		MenuButton(challenge, "bossRaidButton", () =>
		{
			SharedData.stageIndex = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.BossRaid, true);
		});

		Arena();
		BossRaid();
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

	static void MenuButton(GameObject menu, string name, EventDelegate.Callback open)
	{
		GameObject button = Child(menu, name);
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(open));
	}

	// The grand arena: one page object for each ArenaPage, the team slots its team views index
	// (three squads of three characters and a pet each) and the ranking list's rows.
	static void Arena()
	{
		Spawn("ArenaMain", typeof(ArenaMain), root =>
		{
			ArenaMain arena = root.GetComponent<ArenaMain>();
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
				TeamSlots(arena._modePage[(int)page].GetComponent<ArenaSettingManager>()._teamInfo);

			// The info page leads to the attack list; every page's back button goes back a page.
			GameObject info = arena._modePage[(int)ArenaMain.ArenaPage.Info];
			Child(info, "attackButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
				ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.AttackList)));
			OnClick(Child(root, "backButton"), arena, "ClickBackButton");
			GaugeIcons(root);
		});
	}

	static void TeamSlots(ArenaTeam team)
	{
		for (int i = 0; i < team.characterSlot.Length; i++)
		{
			team.characterSlot[i] = Host.Part(team.gameObject, "slot" + (i + 1), typeof(ArenaCharacterSlot)).GetComponent<ArenaCharacterSlot>();
			team.characterSlot[i].idx = i;
		}
		for (int i = 0; i < team.petSlot.Length; i++)
		{
			team.petSlot[i] = Host.Part(team.gameObject, "pet" + (i + 1), typeof(ArenaPetSlot)).GetComponent<ArenaPetSlot>();
			team.petSlot[i].idx = i;
		}
	}
}
