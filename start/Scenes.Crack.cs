using UnityEngine;

// The world map's arrows to the next and the previous region, the result screen of the crack
// modes (the Event page's gold crack, which opens through the mission shortcut popup that
// Scenes.Quest.cs wires), and the crack bless shop's and choice's buttons and slots.
static partial class Scenes
{
	static partial void LobbyCrack(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/levelResult/CrackResultPanel", CrackResultPanelPrefab);
		Host.RegisterPrefab("ui/CrackBlessShop", CrackBlessShopPrefab);
		Host.RegisterPrefab("ui/CrackBless", CrackBlessPrefab);
		foreach (GameObject root in Screen.sceneRoots)
		{
			DungeonRegion map = root.GetComponent<DungeonRegion>();
			if (map == null)
				continue;
			OnClick(map._rightMoveBtn, map, "OnNextRegion");
			OnClick(map._leftMoveBtn, map, "OnPrevRegion");
		}
	}

	// The crack result panel: it comes up without a start effect; the team (three characters and
	// the pet), three reward boxes with the reward each opens, and its buttons back to the lobby
	// (exit), the world map and replay.
	static void CrackResultPanelPrefab(GameObject prefab)
	{
		CrackResultPanel panel = prefab.GetComponent<CrackResultPanel>();
		panel.m_isPlayStartEffect = false;
		GameObject root = panel.m_rootObject;
		foreach (GameObject go in new[] { panel.m_objectSuccess, panel.m_objectFaild, panel.m_labelClearTime.gameObject })
			Put(go, root);
		panel.m_characterView.dataList = new CharacterViewData[4];
		for (int i = 0; i < panel.m_characterView.dataList.Length; i++)
			panel.m_characterView.dataList[i] = new CharacterViewData();
		panel.m_rewardBox = new StageResultRewardBox[3];
		panel.m_rewardItem = new StageResultRewardItem[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Child(root, "reward" + (i + 1));
			panel.m_rewardBox[i] = Part<StageResultRewardBox>(slot, "box");
			panel.m_rewardItem[i] = Part<StageResultRewardItem>(slot, "item");
		}
		OnClick(Child(root, "exitButton"), panel, "OnClickExit");
		OnClick(Child(root, "worldMapButton"), panel, "OnClickWorldMap");
		OnClick(Child(root, "replayButton"), panel, "OnClickReplay");
		GaugeIcons(prefab);
	}

	// The crack bless shop: with blesses held, the blessed targets and the button to change them;
	// with none, the button to the shop's bless item; its close button.
	static void CrackBlessShopPrefab(GameObject prefab)
	{
		CrackBlessShop shop = prefab.GetComponent<CrackBlessShop>();
		OnClick(Child(shop.m_objectOn, "changeCharacterButton"), shop, "OnClickChangeCharacter");
		OnClick(Child(shop.m_objectOff, "gotoShopButton"), shop, "OnClickGotoShop");
		OnClick(Child(prefab, "closeButton"), shop, "OnClose");
	}

	// The choice of the blessed targets: the offered targets' slots (a touch picks one), the picked
	// ones' slots (a touch drops one), its OK (sends the picks) and cancel buttons.
	static void CrackBlessPrefab(GameObject prefab)
	{
		CrackBless bless = prefab.GetComponent<CrackBless>();
		bless.leftPrefab = SlotPrefab("CrackCharSlot");
		bless.rightPrefab = SlotPrefab("CrackBlessSlot");
		OnClick(Child(prefab, "okButton"), bless, "OnClickOk");
		OnClick(Child(prefab, "cancelButton"), bless, "OnClickCancel");
	}
}
