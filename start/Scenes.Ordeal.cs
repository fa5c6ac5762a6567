// The ordeal island screen (OrdealMain, a screen object of the lobby scene): the challenge menu's
// button opens it as the quick link SCENE_ORDEAL does; it shows the islands of the previous, current
// and next rounds, the current stage's kind and info and its main rewards; its ready button opens
// the ready screen for the current round's stage (set by the screen), whose start starts the stage.
// The ready screen's ordeal panel shows the round's ordeals and changes them (OrdealChangePopup);
// the fight's ordeal buffs are the rows of common/ordeal_buff.prefab that the ordeals' table names.
using UnityEngine;

static partial class Scenes
{
	static void LobbyOrdeal(LobbyMainNew lobby)
	{
		// The change popup: what its price shows (free, or the crystals), its OK and cancel.
		Host.RegisterPrefab("ui/OrdealChangePopup", popup =>
		{
			OrdealChangePopup change = popup.GetComponent<OrdealChangePopup>();
			GameObject box = change.rootCamera_.gameObject;
			foreach (GameObject go in new[] { change.freeCash, change.notFreeCash })
				Put(go, box);
			Put(change.needCash.gameObject, change.notFreeCash);
			MenuPrefabClick(Child(box, "okButton"), change, "onClickOk");
			MenuPrefabClick(Child(box, "cancelButton"), change, "onClickCancel");
		});
		// The ordeals' buffs (OrdealBuffManager, by the table's index): a row each of
		// text/data/OrdealList.txt, attack up for the player, defence up for the enemy, then the other way round.
		Host.RegisterPrefab("common/ordeal_buff", prefab =>
		{
			BuffType[] types = { BuffType.Buff_Atk, BuffType.Buff_Def, BuffType.Buff_Def, BuffType.Buff_Atk };
			prefab.GetComponent<CommonBuff>().buffList = System.Array.ConvertAll(types, type => new BuffData2 { type = type, time = 999f, param1 = 0.1f });
		});
		GameObject challenge = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];
		MenuButton(challenge, "ordealButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ordeal, true);
		});

		Spawn("OrdealMain", typeof(OrdealMain), root =>
		{
			OrdealMain ordeal = root.GetComponent<OrdealMain>();
			ordeal.m_island = new GameObject[3];
			ordeal.m_islandPrefabPos = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				ordeal.m_island[i] = Child(root, "island" + i);
				ordeal.m_islandPrefabPos[i] = Child(root, "islandPos" + i).transform;
			}
			// One island prefab a stage theme (GetStageTheme gives 0 to 6).
			ordeal.m_islandPrefab = new GameObject[7];
			for (int i = 0; i < ordeal.m_islandPrefab.Length; i++)
			{
				ordeal.m_islandPrefab[i] = Host.Part(root, "islandTheme" + i, typeof(OrdealPassIslandTint));
				ordeal.m_islandPrefab[i].SetActive(false);
			}
			ordeal.m_rewardSlot = new GameObject[3];
			ordeal.m_rewardIcon = new RewardIcon[3];
			for (int i = 0; i < 3; i++)
			{
				ordeal.m_rewardSlot[i] = Child(ordeal.m_rewardGrid.gameObject, "reward" + i);
				ordeal.m_rewardIcon[i] = Part<RewardIcon>(ordeal.m_rewardSlot[i], "icon");
			}
			// The screen has no handler of its own for it: the button switches to the ready screen,
			// as the world map's stage panel does once a stage is chosen.
			ordeal.m_readyButton.onClick.Add(new EventDelegate(() => LobbySceneBase.instance.SwitchScene(LobbyScene.Ready)));
			GaugeIcons(root);
		});
	}

	// The ready screen's ordeal panel (MyOrdealInfoPanel, shown in the ordeal's mode): its two tabs
	// (one radio group telling the panel), the round's ordeals page (a title sprite and a label for
	// each of the round's two, or the empty mark; the reward count; the change button, which opens
	// OrdealChangePopup, whose OK sends ordealchange) and the stage's monsters page (their rolling
	// banner and count); a shortfall's SHOP3 opens the shop.
	static GameObject ReadyOrdealPanel(GameObject ready)
	{
		MyOrdealInfoPanel panel = Part<MyOrdealInfoPanel>(ready, "myOrdealInfoPanel");
		GameObject tabs = Child(panel.gameObject, "tabs");
		string[] pages = { "ordealInfo", "monsterInfo" };
		panel.m_infoTab = new UICustomCheckbox[2];
		panel.m_infoTabObject = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			panel.m_infoTab[i] = MenuTab(tabs, pages[i] + "Tab", panel.gameObject, "OnActivate");
			panel.m_infoTab[i].radioButtonID = i;
			panel.m_infoTabObject[i] = Child(panel.gameObject, pages[i]);
		}
		GameObject info = panel.m_infoTabObject[0];
		panel.m_ordealTitle = new UISprite[2];
		panel.m_ordealLabel = new UILabel[2];
		for (int i = 0; i < 2; i++)
		{
			panel.m_ordealTitle[i] = Part<UISprite>(info, "ordealTitle" + (i + 1));
			panel.m_ordealLabel[i] = Part<UILabel>(info, "ordealLabel" + (i + 1));
		}
		foreach (GameObject go in new[] { panel.m_getRewardCount.gameObject, panel.m_objOrdealEmpty, panel.m_ordealChangeButton.gameObject })
			Put(go, info);
		foreach (GameObject go in new[] { panel.m_rollingBannerCtrl.gameObject, panel.m_preMobButton.gameObject, panel.m_nextMobButton.gameObject, panel.m_mobCountLabel.gameObject })
			Put(go, panel.m_infoTabObject[1]);
		OnClick(panel.m_ordealChangeButton.gameObject, panel, "ClickChangeMyOrdeal");
		panel.gameObject.AddComponent<ShopLink>();
		return panel.gameObject;
	}
}
