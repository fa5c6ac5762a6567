// Screens the lobby scene holds besides the parts' own: the training equipment screen (a training
// character's equip button opens it), with its step popup, material picker and result popup; the exchange
// shop (the boss raid lobby's shop button opens the raid's, as does the Event page's exchange list); the
// boss raid's reward info popup.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyExtra(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/TrainingEquipStepUpPopup", TrainingEquipStepUpPrefab);
		Host.RegisterPrefab("ui/TrainingEquipStepUpResultPopup", TrainingEquipStepUpResultPrefab);
		Host.RegisterPrefab("ui/TrainingEquipStepUpMatEquipSelectPopup", TrainingEquipMatSelectPrefab);
		Spawn("TrainingEquipMain", typeof(TrainingEquipMain), WireTrainingEquip);

		// The exchange shop: its goods list of slots (each with its buy and open buttons and a locked
		// slot's cover), a background for each shop kind, the reset button.
		Host.RegisterPrefab("ui/ExchangeShopSlot", prefab =>
		{
			ExchangeShopSlot slot = prefab.GetComponent<ExchangeShopSlot>();
			OnClick(slot.m_buyButton.gameObject, slot, "OnClickExchange");
			OnClick(slot.m_extendButton.gameObject, slot, "OnClickExtend");
			// A locked slot's cover (shown with the lock): past the next slot to open, a touch tells so.
			Put(slot.m_disableCollider.gameObject, slot.m_disableObj);
			OnClick(slot.m_disableCollider.gameObject, slot, "OnClickDisable");
		});
		Spawn("LobbyExchangeShopMain", typeof(LobbyExchangeShopMain), root =>
		{
			LobbyExchangeShopMain shop = root.GetComponent<LobbyExchangeShopMain>();
			shop.m_prefab = Resources.Load<GameObject>("ui/ExchangeShopSlot");
			shop.m_prefabBg = new[] { Child(root, "bgMiho"), Child(root, "bgRaid") };
			// The reset button with its label of resets left (the shop shows it where it offers a reset).
			Put(shop.m_resetLabel.gameObject, shop.m_resetButton.gameObject);
			OnClick(shop.m_resetButton.gameObject, shop, "OnClickResetButton");
		});
		// The boss raid lobby's shop button.
		if (BossRaidLobbyMain.instance != null)
			OnClick(Child(BossRaidLobbyMain.instance.gameObject, "shopButton"), BossRaidLobbyMain.instance, "OnClickShop");
		// The raid's reward info (the boss raid lobby's reward info button): a grid of drop icons for
		// each reward grade, and its close button.
		Host.RegisterPrefab("ui/BossRaidLobbyRewardInfoPopup", prefab =>
		{
			BossRaidLobbyRewardInfoPopup popup = prefab.GetComponent<BossRaidLobbyRewardInfoPopup>();
			popup.m_grids = new UICustomGrid[4];
			for (int i = 0; i < popup.m_grids.Length; i++)
				popup.m_grids[i] = Part<UICustomGrid>(prefab, "grade" + (i + 1));
			Object.DestroyImmediate(popup.m_prefab);
			popup.m_prefab = Resources.Load<GameObject>("DropListSlot");
			MenuPrefabClick(Child(prefab, "closeButton"), popup, "OnClickClose");
		});

		// The Event page's exchange list (the events of recommend 100-1000): a slot for each exchange
		// event by its key, which opens that exchange.
		LobbyExchangeMain exchange = Part<LobbyExchangeMain>(lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Event], "exchange");
		exchange.exChangeSlot = new ExchangeSlot[2];
		string[] keys = { "exchange_raid", "exchange_shop" };
		for (int i = 0; i < keys.Length; i++)
		{
			ExchangeSlot slot = exchange.exChangeSlot[i] = Part<ExchangeSlot>(exchange.gameObject, keys[i]);
			slot.steventKeyValue = keys[i];
			OnClick(slot.gameObject, slot, "OnClickSlot");
		}
	}

	// The training equipment screen: a road of 15 step slots (slot1 is step 1), the five pieces
	// (weapon, armor, necklace, ring, orb) to pick from, and each piece's step-change effect.
	static void WireTrainingEquip(GameObject root)
	{
		TrainingEquipMain main = root.GetComponent<TrainingEquipMain>();
		main.dragPanel_.gameObject.AddComponent<UIPanel>();
		for (int i = 0; i < Monster.CommonConst.T_E_LV_3; i++)
		{
			TrainingSlot slot = Part<TrainingSlot>(main.rootSlotList_.gameObject, "slot" + (i + 1));
			slot.trainingtype_ = TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING;
			slot.level_ = i + 1;
			slot.transform.localPosition = new Vector3(100f * i, 0f, 0f);
		}
		main.firstSlot_ = main.rootSlotList_.GetChild(0);
		main.changeslotBoom = new CustomEffectComponent[main._EquipmentSlot.Length];
		for (int i = 0; i < main._EquipmentSlot.Length; i++)
		{
			main._EquipmentSlot[i] = Part<EquipmentSlot>(main._EquipSlotPanel.gameObject, "equip" + (i + 1));
			main.changeslotBoom[i] = Part<CustomEffectComponent>(main._EquipSlotPanel.gameObject, "boom" + (i + 1));
		}
		NoEffectTarget(root);
	}

	// A step's popup: four material slots, the coin and two material prices, the before/after
	// rows of a level step and of an ability step, the coin and ticket training buttons.
	static void TrainingEquipStepUpPrefab(GameObject root)
	{
		TrainingEquipStepUpPopup popup = root.GetComponent<TrainingEquipStepUpPopup>();
		for (int i = 0; i < popup.matCharSlotList_.Length; i++)
		{
			TrainingEquipMaterialSlot slot = popup.matCharSlotList_[i] = Part<TrainingEquipMaterialSlot>(root, "material" + (i + 1));
			slot.m_slotIndex = i;
			OnClick(slot.btnSelect_.gameObject, slot, "OnClickSelectMat");
		}
		for (int i = 0; i < popup.labelPrice_.Length; i++)
		{
			popup.ObjPrice_[i] = Child(root, "price" + (i + 1));
			popup.labelPrice_[i] = Part<UILabel>(popup.ObjPrice_[i], "label");
			popup.spritePrice_[i] = Part<UISprite>(popup.ObjPrice_[i], "icon");
		}
		TrainingEquipStepUpPopup.LevelTrainingInfo level = popup.levelTrainingInfo_;
		level.root = Child(root, "levelInfo");
		level.labelstaitc = Part<UILabel>(level.root, "stat");
		level.labelLevel = Labels(level.root, "level");
		level.labelValue = Labels(level.root, "value");
		popup.abilityTrainingInfo_.root = Child(root, "abilityInfo");
		popup.abilityTrainingInfo_.labelDesc = Labels(popup.abilityTrainingInfo_.root, "desc");
		OnClick(popup.btnTraining_.gameObject, popup, "OnClickTraining");
		OnClick(popup.m_TicketTrainingBTN.gameObject, popup, "OnClickUseTicketTraining");
		NoEffectTarget(root);
	}

	// A step's material picker: a slot with a check box for each piece that can be given, the count
	// picked, the button that gives them and the close button.
	static void TrainingEquipMatSelectPrefab(GameObject root)
	{
		TrainingEquipStepUpMatEquipSelectPopup popup = root.GetComponent<TrainingEquipStepUpMatEquipSelectPopup>();
		popup.m_panel.gameObject.AddComponent<UIPanel>();
		Put(popup.m_grid.gameObject, popup.m_panel.gameObject);
		popup.m_prefab = SlotPrefab("EquipmentDecomposeSlot");
		EquipmentDecomposeSlot slot = popup.m_prefab.GetComponent<EquipmentDecomposeSlot>();
		slot.checkBox_.eventReceiver = slot.gameObject;
		slot.checkBox_.functionName = "OnCheck";
		OnClick(popup.m_button.gameObject, popup, "OnClickSelect");
		OnClick(Child(root, "closeButton"), popup, "OnClickClose");
	}

	// The outcome: its two titles (a step, a new skill), the rows of a level step and of an ability
	// step, and its OK button.
	static void TrainingEquipStepUpResultPrefab(GameObject root)
	{
		TrainingEquipStepUpResultPopup popup = root.GetComponent<TrainingEquipStepUpResultPopup>();
		for (int i = 0; i < popup.objTitle.Length; i++)
			popup.objTitle[i] = Child(root, "title" + (i + 1));
		TrainingEquipStepUpResultPopup.LevelTrainingInfo level = popup.levelTrainingInfo_;
		level.root = Child(root, "levelInfo");
		level.labelLevel = Part<UILabel>(level.root, "level");
		level.labelStatic = Part<UILabel>(level.root, "stat");
		level.labelValue = Part<UILabel>(level.root, "value");
		level.labelInfo = Part<UILabel>(level.root, "info");
		level.m_slotBaseTrans = Child(level.root, "slot").transform;
		popup.abilityTrainingInfo_.root = Child(root, "abilityInfo");
		popup.abilityTrainingInfo_.labelDesc = Part<UILabel>(popup.abilityTrainingInfo_.root, "desc");
		OnClick(Child(root, "okButton"), popup, "OnClickClose");
	}
}
