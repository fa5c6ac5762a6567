// The lobby's character and item screens, as the lobby scene file holds them: each screen's root
// (it registers itself with LobbySceneBase when it awakes and starts hidden), the lists' slot
// prefabs and grids, and the lobby's buttons that open them.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyItems(LobbyMainNew lobby)
	{
		// The lobby's message box starts closed (while open, a touched character slot only tells
		// the message's listener).
		lobby._message.SetActive(false);

		// The prefabs the screens load by path, as their prefab files hold them.
		Host.RegisterPrefab("ui/CharacterInfoManage", CharacterInfoPrefab);
		Host.RegisterPrefab("ui/EquipmentDetailPopup", EquipmentDetailPrefab);
		Host.RegisterPrefab("ui/SoulStoneDescPopupUI", SoulStoneDescPrefab);
		Host.RegisterPrefab("ui/OptionChangePopup", OptionChangePrefab);
		Host.RegisterPrefab("ui/SoulStonePackageSellPopup", SoulStonePackageSellPrefab);
		Host.RegisterPrefab("ui/SoulStoneDecomposePopup", SoulStoneDecomposePrefab);
		Host.RegisterPrefab("ui/SoulStoneRecommendPopup", prefab => OnClick(Child(prefab.GetComponent<SoulStoneRecommendPopup>().rootCamera_.gameObject, "closeButton"), prefab.GetComponent<SoulStoneRecommendPopup>(), "Close"));
		// The level up's outcome closes with its OK button.
		Host.RegisterPrefab("ui/MyLevelUpUI", prefab => OnClick(Child(prefab.GetComponent<MyLevelUpUI>().rootCamera.gameObject, "okButton"), prefab.GetComponent<MyLevelUpUI>(), "onClickOK"));

		Spawn("EnchantMain", typeof(EnchantMain), WireEnchant);
		Spawn("EnchantPet", typeof(EnchantPet));
		Spawn("ManageMain", typeof(ManageMain), WireManage);
		Host.RegisterPrefab("ui/TrainingStepUpPopup", TrainingStepUpPrefab);
		Host.RegisterPrefab("ui/TrainingStepUpMatCharSelectPopup", TrainingMatCharSelectPrefab);
		Spawn("TrainingMain", typeof(TrainingMain), WireTraining);

		// The lobby's menu buttons, each opening its screen.
		OpenButton(lobby, "manageButton", LobbyScene.Manage);
	}

	// The enchant screen: the target's slot and five material slots, the list of characters to
	// pick materials from, and the panel's enchant button.
	static void WireEnchant(GameObject root)
	{
		EnchantMain enchant = root.GetComponent<EnchantMain>();
		GaugeIcons(root);
		EnchantCharInfo slots = enchant.enchantCharInfo;
		slots.slotDataList_ = new EnchantCharSourceSlot[5];
		slots.slotLockBg = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			slots.slotDataList_[i] = Part<EnchantCharSourceSlot>(slots.gameObject, "material" + (i + 1));
			slots.slotLockBg[i] = Child(slots.gameObject, "lock" + (i + 1));
		}
		GaugeIcons(slots.gameObject);
		Grid(enchant.characterList.gameObject, "MyCharacterSlot", out enchant.characterList.prefab);
		enchant.characterList.grid = enchant.characterList.GetComponent<UICustomGrid>();
		OnClick(Child(enchant.enchantPanel.gameObject, "enchantButton"), enchant.enchantPanel, "OnClickEnchant");

		// The outcome panel: the character's model, the ten lines of a soul stone's run of tries.
		EnchantResultPanel result = Part<EnchantResultPanel>(root, "resultPanel");
		Object.DestroyImmediate(result.m_enchantPanel.gameObject);
		result.m_enchantPanel = enchant.enchantPanel;
		result.characterView.dataList = new[] { new CharacterViewData() };
		result._labelContinuous = new UILabel[10];
		for (int i = 0; i < result._labelContinuous.Length; i++)
			result._labelContinuous[i] = Part<UILabel>(result.continuousEquipmentUI, "continuous" + (i + 1));
		result._continuousEffect = new[] { Child(result.gameObject, "centerEffect"), Child(result.gameObject, "labelEffect"), Child(result.gameObject, "successCenterEffect") };
		result._whitePanel.AddComponent<TweenAlpha>();
		result._continuousEffect[1].AddComponent<TweenAlpha>();
		// What a run of tries used: the coins, and the material.
		result.consumeMaterial = new EquipmentEnchantUIGroup.MaterialGroup[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject cost = Child(result._objContinuousConsumeMaterial, "cost" + (i + 1));
			result.consumeMaterial[i] = new EquipmentEnchantUIGroup.MaterialGroup { baseObj = cost, labelCount = Part<UILabel>(cost, "count"), sprIcon = Part<UISprite>(cost, "icon") };
		}
		// The rows of levels and stats before and after, for a success (shown with it) and for a failure.
		foreach (EnchantResultPanel.EnchantLevelCompareUI rows in new[] { result.m_succCompareUI, result.m_failCompareUI })
		{
			rows.gameObject = rows.gameObject ?? (rows == result.m_succCompareUI ? Child(result.enchantSuccess, "succCompare") : Child(result.gameObject, "failCompare"));
			GameObject go = rows.gameObject;
			rows.prevLevel = Part<UILabel>(go, "prevLevel");
			rows.prevHp = Part<UILabel>(go, "prevHp");
			rows.prevAtk = Part<UILabel>(go, "prevAtk");
			rows.prevDef = Part<UILabel>(go, "prevDef");
			rows.nextLevel = Part<UILabel>(go, "nextLevel");
			rows.nextHp = Part<UILabel>(go, "nextHp");
			rows.nextAtk = Part<UILabel>(go, "nextAtk");
			rows.nextDef = Part<UILabel>(go, "nextDef");
		}
		// A soul stone's levels before and after show with its success.
		Put(result._soulStoneBefore.gameObject, result.soulStoneSuccess);
		Put(result._soulStoneAfter.gameObject, result.soulStoneSuccess);
		GaugeIcons(result.gameObject);
		// Its close button (the enchant tutorial points at it) confirms the outcome; the panel then
		// runs its ClickToOpenPanel, which puts away what an outcome shows.
		OnClick(result.closeButton, result, "OnClickResultOk");
		// A soul stone's run of tries shows its stop button while the run plays.
		OnClick(result.soulEnchantStopBTN, result, "OnClickSoulStoneEnchantStopButton");
		result.soulEnchantStopBTN.SetActive(false);
		ClickToOpenPanel close = result.gameObject.AddComponent<ClickToOpenPanel>();
		close.openObjectList = new GameObject[0];
		close.closeObjectList = new[] { result.enchantSuccess, result.enchantFail, result.m_failCompareUI.gameObject, result.arousalSuccess, result.mixSuccess,
			result.equipmentSuccess, result.soulStoneSuccess, result.breakLimitSucceess, result.fusionSucceess, result.beyondSuccess, result.characterEvolveSuccess,
			result.equipmentBeyondSuccess, result.equipmentEvolveSuccess, result.equipmentGrowthSuccess, result.continuousEquipmentUI,
			result._objContinuousConsumeMaterial, result._whitePanel, result.characterView.gameObject, result.closeButton, result.retryMixButton };
	}

	static void WireManage(GameObject root)
	{
		ManageMain manage = root.GetComponent<ManageMain>();
		GaugeIcons(root);
		Grid(manage.myCharacterList.gameObject, "MyCharacterSlot", out manage.myCharacterList._prefabMyCharSlot);
		// The list's package sale button (shown when the login allows it; beside the list, whose grid is
		// its slots) opens the sale popup on the characters.
		manage.myCharacterList.allSellBtn = Child(root, "allSellBtn");
		OnClick(manage.myCharacterList.allSellBtn, manage.myCharacterList, "OnPackageSell");
		// The character list's sort boxes, one radio group (by grade checked, as the list starts): the
		// box checked has the list sorted again.
		GameObject sort = Child(root, "sort");
		foreach (string by in new[] { "Level", "Grade" })
			MenuTab(sort, by.ToLower(), manage.myCharacterList.gameObject, "SortBy" + by).startsChecked = by == "Grade";
	}

	// The training screen: its road of step slots (slot1 is step 1), each slot's place, the list's
	// drag panel.
	static void WireTraining(GameObject root)
	{
		TrainingMain training = root.GetComponent<TrainingMain>();
		training.dragPanel_.gameObject.AddComponent<UIPanel>();
		training.arSlot = new Transform[3];
		for (int i = 0; i < training.arSlot.Length; i++)
		{
			TrainingSlot slot = Part<TrainingSlot>(training.rootSlotList_.gameObject, "slot" + (i + 1));
			slot.level_ = i + 1;
			slot.transform.localPosition = new Vector3(200f * i, 0f, 0f);
			training.arSlot[i] = slot.transform;
		}
		NoEffectTarget(root);
	}

	// An effect passes itself to no unit unless the prefab names one.
	static void NoEffectTarget(GameObject root)
	{
		foreach (CustomEffectComponent effect in root.GetComponentsInChildren<CustomEffectComponent>(true))
			effect.parantTrfm = null;
	}

	// A training step's popup: the four material characters, the coin and material prices, the
	// before/after rows of each kind of step, and its two training buttons.
	static void TrainingStepUpPrefab(GameObject root)
	{
		TrainingStepUpPopup popup = root.GetComponent<TrainingStepUpPopup>();
		root.AddComponent<ShopLink>();
		for (int i = 0; i < popup.matCharSlotList_.Length; i++)
		{
			TrainingMatCharSlot slot = popup.matCharSlotList_[i] = Part<TrainingMatCharSlot>(root, "material" + (i + 1));
			OnClick(slot.btnSelect_.gameObject, slot, "OnClickSelectMat");
			slot.gameObject.SetActive(false);
		}
		GaugeIcons(root);
		for (int i = 0; i < 2; i++)
		{
			GameObject price = Child(root, "price" + (i + 1));
			popup.labelPrice_[i] = Part<UILabel>(price, "label");
			popup.spritePrice_[i] = Part<UISprite>(price, "icon");
		}
		TrainingStepUpPopup.LevelTrainingInfo level = popup.levelTrainingInfo_;
		level.root = Child(root, "levelInfo");
		level.labelLevel = Labels(level.root, "level");
		level.labelHp = Labels(level.root, "hp");
		level.labelAtk = Labels(level.root, "atk");
		level.labelDef = Labels(level.root, "def");
		popup.abilityTrainingInfo_.root = Child(root, "abilityInfo");
		popup.abilityTrainingInfo_.labelDesc = Labels(popup.abilityTrainingInfo_.root, "desc");
		TrainingStepUpPopup.SkillTrainingInfo skill = popup.skillTrainingInfo_;
		skill.root = Child(root, "skillInfo");
		skill.texIcon = new[] { Part<UITexture>(skill.root, "icon1"), Part<UITexture>(skill.root, "icon2") };
		skill.labelName = Labels(skill.root, "name");
		skill.labelDesc = Labels(skill.root, "desc");
		OnClick(popup.btnTraining_.gameObject, popup, "OnClickTraining");
		OnClick(popup.m_TicketTrainingBTN.gameObject, popup, "OnClickUseTicketTraining");
		NoEffectTarget(root);
	}

	// The prefab's toggled component: its object's showing turns the target on, its hiding off.
	internal sealed class ToggledComponent : MonoBehaviour
	{
		public Behaviour target;

		void OnEnable() { target.enabled = true; }
		void OnDisable() { target.enabled = false; }
	}

	// A lock's notice: its label, shown while it fades out, then hidden.
	static void LockNotice(GameObject notice, MonoBehaviour target)
	{
		Part<UILabel>(notice, "label");
		notice.AddComponent<TweenAlpha>().onFinished.Add(new EventDelegate(target, "HideLockStateNotice"));
		notice.SetActive(false);
	}

	// A training step's material picker: a slot for each character that can be given (a touch picks
	// it), the count picked, the button that gives them and the close button.
	static void TrainingMatCharSelectPrefab(GameObject root)
	{
		TrainingStepUpMatCharSelectPopup popup = root.GetComponent<TrainingStepUpMatCharSelectPopup>();
		popup.panel_.gameObject.AddComponent<UIPanel>();
		Put(popup.grid_.gameObject, popup.panel_.gameObject);
		popup.slotPrefab_ = Resources.Load<GameObject>("EventExchangeCharSelectSlot");
		EventExchangeCharSelectSlot slot = popup.slotPrefab_.GetComponent<EventExchangeCharSelectSlot>();
		GaugeIcons(slot.gameObject);
		OnClick(slot.gameObject, slot, "OnClickSlot");
		OnClick(popup.btnExchange_.gameObject, popup, "OnClickSelect");
		OnClick(Child(root, "closeButton"), popup, "OnClickClose");
	}

	// A before (1) and after (2) label.
	static UILabel[] Labels(GameObject parent, string name)
	{
		return new[] { Part<UILabel>(parent, name + "1"), Part<UILabel>(parent, name + "2") };
	}

	// The character's screen: its views (each a group of objects that ShowViewType turns on), the
	// buttons of the info view, the place the character's model stands, the equipment list.
	static void CharacterInfoPrefab(GameObject root)
	{
		CharacterInfoManage info = root.GetComponent<CharacterInfoManage>();
		GaugeIcons(root);
		root.AddComponent<ShopLink>();
		foreach (LobbyCharacterView view in root.GetComponentsInChildren<LobbyCharacterView>(true))
			view.dataList = new[] { new CharacterViewData() };
		// The costume list sits on the screen's root, with the screen (the shop it offers when a costume
		// can't be paid for is MoveToCashShop_Hide, sent to its own object), off until the costume view
		// shows: its parts stay in the view's panel (CostumeList), which turns it on and off.
		GameObject costumes = info.CostumeList.gameObject;
		CostumeList onRoot = root.AddComponent<CostumeList>();
		foreach (System.Reflection.FieldInfo f in typeof(CostumeList).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
			f.SetValue(onRoot, f.GetValue(info.CostumeList));
		Object.DestroyImmediate(info.CostumeList);
		onRoot.enabled = false;
		costumes.AddComponent<ToggledComponent>().target = info.CostumeList = onRoot;
		info.setCharacterInfo.characterView = info.CostumeList.characterView = info._characterView;
		// Its UI camera is the screen's root: Hide(false), which turns the camera off, puts the whole
		// screen away (and off the back-key list) until ShowCharacterInfo turns it on again.
		Object.DestroyImmediate(info.rootCamera.gameObject);
		info.rootCamera = root.AddComponent<UICamera>();
		// The info view's buttons show with that view; its character panel (setCharacterInfo) stays on in
		// every view, which send it UpdateUI and UpdateStatus.
		foreach (string button in new[] { "RunEnchant", "RunEquip", "OpenSoulStone", "GotoInfoView", "OnClickClose", "RunBreakLimit", "RunBeyond", "RunArousal" })
		{
			GameObject go = Child(root, button + "Button");
			OnClick(go, info, button);
			if (button != "OnClickClose" && button != "GotoInfoView")
				info.charInfoGroup.Add(go);
		}
		OnClick(info.soulStoneBtn, info, "OpenSoulStone");
		// The info view's lock button and its notice; its sell button, among the menu buttons that
		// turn themselves off for the character shown (a locked one is not sold).
		OnClick(info.lockBtn, info, "OnClickLockCharacter");
		info.charInfoGroup.Add(info.lockBtn);
		LockNotice(info._gameObjLockStateNotice, info);
		GameObject menu = info.setCharacterInfo.menuButtonRoot;
		menu.AddComponent<ToggleButtonStateUpdater>();
		Put(info.sellBtn, menu);
		OnClick(info.sellBtn, info, "RunSell");
		info.sellBtn.AddComponent<ToggleCharacterSellButton>();
		OnClick(Child(info.setCharacterInfo.gameObject, "levelUpButton"), info.setCharacterInfo, "ClickRandomLevelUp");
		// The equipment and soul stone set switches: their sprites show the set's number (icon_slot1 and
		// icon_slot2, blank placeholders in the UI atlas); a touch switches to the character's other set.
		MyCharacterInfo panel = info.setCharacterInfo;
		UIAtlas slotIcons = Child(panel.gameObject, "slotIconAtlas").AddComponent<UIAtlas>();
		slotIcons.spriteList.Add(new UISpriteData { name = "icon_slot1" });
		slotIcons.spriteList.Add(new UISpriteData { name = "icon_slot2" });
		panel.changeItemSpr.atlas = panel.changeSoulStoneSpr.atlas = slotIcons;
		OnClick(panel.changeItemSpr.gameObject, info, "ClickChangeEquipment");
		OnClick(panel.changeSoulStoneSpr.gameObject, info, "ClickChangeSoulStone");
		// The team: the pick button (and a member's change button, which swaps it with the member of the slot
		// picked) shows the pointer panel's buttons, one a team slot (slot1..slot3), each sending the character
		// to its slot; the release button takes it out of the team.
		OnClick(info.setCharacterInfo.selectBtn.gameObject, info, "ClickSelectCharacter");
		OnClick(info.setCharacterInfo.changeBtn.gameObject, info, "ClickSelectCharacter");
		OnClick(info.setCharacterInfo.unselectBtn.gameObject, info, "ClickUnselectCharacter");
		info.selectButtons = new UIButton[3];
		for (int i = 0; i < info.selectButtons.Length; i++)
		{
			GameObject slotButton = Child(info.pointerPanel, "slot" + (i + 1));
			info.selectButtons[i] = slotButton.AddComponent<UIButton>();
			ClickMessageToParentInt toSlot = slotButton.AddComponent<ClickMessageToParentInt>();
			toSlot.targetObject = root;
			toSlot.methodName = "SendChangeCharacter";
			toSlot.index = i + 1;
		}
		// The pointer panel, behind its slots: a touch on it outside them cancels the pick (the screen closes).
		info.pointerPanel.AddComponent<BoxCollider2D>();
		OnClick(info.pointerPanel, info, "OnCancelSelectCharacter");
		// The character panel's detail box: checked, it shows the detail (a row for each stat its rows
		// draw); unchecked, closes it.
		UICustomCheckbox detail = Child(info.setCharacterInfo.gameObject, "detailButton").AddComponent<UICustomCheckbox>();
		detail.eventReceiver = info.setCharacterInfo.gameObject;
		detail.functionName = "OnClickCharacterDetailButton";
		CharacterDetailInfoUI rows = info.setCharacterInfo.detailedInfoObj;
		foreach (EquipAbilityType type in new[] { EquipAbilityType.PENETRATION, EquipAbilityType.CRI, EquipAbilityType.CRIDAMAGE, EquipAbilityType.BEYOND_CRI,
			EquipAbilityType.BEYOND_CRIDAMAGE, EquipAbilityType.DODGE, EquipAbilityType.TENACITY, EquipAbilityType.DAMAGE_REDUCE, EquipAbilityType.BEYOND_DAMAGE_REDUTION,
			EquipAbilityType.WEAKNESS_CRITICAL_HIT, EquipAbilityType.WEAKNESS_CRIDAMAGE_REDUCE, EquipAbilityType.WEAKNESS_CRIDAMAGE, EquipAbilityType.IGNORE_HITTER_PENETRATION,
			EquipAbilityType.CRIDAMAGE__REDUCE, EquipAbilityType.BEYOND_CRIDAMAGE_REDUCE, EquipAbilityType.DAMAGE_RATE_BY_MAX_HP_REDUCE })
		{
			CharacterDetailInfoSlot row = Part<CharacterDetailInfoSlot>(rows.gameObject, type.ToString());
			row.m_type = type;
			rows.m_list.Add(row);
		}
		info.costumeGroup.Add(costumes);
		info.equipmentGroup.Add(info.equipmentEquip.gameObject);
		info.equipmentEquip.gameObject.AddComponent<ShopLink>();
		info.skillchangeGroup.Add(info.objSkillChange);
		info.skillchangeGroup.Add(info.skillChangeCharacterInfo.gameObject);
		info.experienceUpGroup.Add(info.experienceCharacterInfo.gameObject);
		// The exp potion view (the panel's buttonExpUp): a cell a potion kind (ui/ExperienceUpItemCell), each
		// touch of a cell's use button one potion on the gauge; its back button (or the back key) sends the
		// potions used and goes back to the info view.
		OnClick(info.setCharacterInfo.buttonExpUp.gameObject, info, "ClickExperienceUp");
		ExperienceUpItem potions = Part<ExperienceUpItem>(root, "experienceUpItem");
		foreach (Component filled in new Component[] { potions.m_info, potions.m_camera })
			Object.DestroyImmediate(filled.gameObject);
		Object.DestroyImmediate(potions.m_root);
		Object.DestroyImmediate(potions.m_characterView);
		potions.m_info = info.experienceCharacterInfo;
		potions.m_root = root;
		potions.m_camera = info.rootCamera.GetComponent<Camera>();
		potions.m_characterView = info._characterViewObject;
		info.experienceCharacterInfo.m_root = potions.gameObject;
		OnClick(Child(potions.gameObject, "backButton"), info.experienceCharacterInfo, "OnBack");
		info.experienceUpGroup.Add(potions.gameObject);
		Host.RegisterPrefab("ui/ExperienceUpItemCell", ExperienceUpCellPrefab);
		info.historyInfoGroup.Add(info.historyInfo.gameObject);
		foreach (System.Collections.Generic.List<GameObject> group in new[] { info.costumeGroup, info.equipmentGroup, info.skillchangeGroup, info.experienceUpGroup, info.historyInfoGroup })
			foreach (GameObject go in group)
				go.SetActive(false);

		// The soul stone view: a socket for each of the five slot directions, the list of the stones held.
		SoulStoneInfoUI stones = info.soulStoneUI;
		for (int i = 0; i < 5; i++)
		{
			SoulStoneSocket socket = Part<SoulStoneSocket>(stones.gameObject, "socket" + (i + 1));
			OnClick(socket.gameObject, socket, "OnClick");
			stones.socketList_.Add(socket);
		}
		Grid(stones.itemGrid_.gameObject, "SoulStoneSlot", out stones.soulStonePrefab_);
		stones.soulStonePrefab_.AddComponent<UIButton>();
		// Its recommend button (grade 5 and up) opens the recommended sets; its package sale and decompose
		// buttons open their popups on the stones held.
		OnClick(stones.soulStoneRecommendBtn, stones, "OnClickSoulStoneRecommend");
		OnClick(Child(stones.gameObject, "packageSellBtn"), info, "OnClickSoulStonePackageSell");
		OnClick(Child(stones.gameObject, "decomposeBtn"), info, "OnClickSoulStoneDecompose");
		stones.gameObject.SetActive(false);

		EquipmentList list = info.equipmentEquip.equipmentList;
		Grid(list.gameObject, "EquipmentListSlot_equip", out list.prefab);
		// The slot icon's sprite keeps its (blank) atlas, as the prefab's does.
		list.changeItemSpr.atlas = list.changeItemSpr.gameObject.AddComponent<UIAtlas>();
		EquipmentListSlot_equip slot = list.prefab.GetComponent<EquipmentListSlot_equip>();
		OnClick(list.prefab, slot, "ClickDetail");
		// The equip view's category tabs, one radio group (tabs/ALL..ORB, each box's id its
		// EquipmentList.TAB_CATEGORY), each telling the view the tab checked. None starts checked, as the
		// list starts on all pieces, the worn ones last; the first tab holds the label of that order
		// (m_labelTabShowAll), and a touch on it while it is checked unchecks it (the worn ones last again).
		EquipmentEquip equip = info.equipmentEquip;
		GameObject tabs = Child(equip.gameObject, "tabs");
		foreach (EquipmentList.TAB_CATEGORY category in System.Enum.GetValues(typeof(EquipmentList.TAB_CATEGORY)))
		{
			UICustomCheckbox box = Part<UICustomCheckbox>(tabs, category.ToString());
			box.gameObject.AddComponent<BoxCollider2D>();
			box.radioButtonRoot = tabs.transform;
			box.radioButtonID = (int)category;
			box.eventReceiver = equip.gameObject;
			box.functionName = "OnSelectCategory";
			if (category == EquipmentList.TAB_CATEGORY.ALL)
			{
				Put(equip.m_labelTabShowAll.gameObject, box.gameObject);
				box.optionCanBeNone = true;
			}
		}
		// Its sort icon turns the list's order; its sale and decompose buttons open their popups in that order.
		OnClick(equip.sortIcon.gameObject, equip, "OnSelectSort");
		OnClick(Child(equip.gameObject, "packageSellButton"), equip, "OnSelectSell");
		OnClick(Child(equip.gameObject, "packageDecomposeButton"), equip, "OnSelectDecompose");
	}

	// A potion kind's cell: its use button takes the touches, which its hold checker tells the cell (a
	// touch uses one potion, a hold more).
	static void ExperienceUpCellPrefab(GameObject prefab)
	{
		ExperienceUpItemCell cell = prefab.GetComponent<ExperienceUpItemCell>();
		GaugeIcons(prefab);
		Object.DestroyImmediate(cell.m_holdChecker.gameObject);
		cell.m_holdChecker = cell.m_useButton.gameObject.AddComponent<HoldChecker>();
		cell.m_holdChecker.target = prefab;
	}

	// The item popup: each of its two panels (the item picked, the one worn) has four buttons
	// (decompose, equip, enchant, beyond) that tell the panel which was touched, and its lock button
	// (named after the lock button's sprite).
	static void EquipmentDetailPrefab(GameObject root)
	{
		EquipmentDetailPopup popup = root.GetComponent<EquipmentDetailPopup>();
		GaugeIcons(root);
		foreach (EquipmentDetail detail in new[] { popup.selectedEquip, popup.equipedEquip })
		{
			OnClick(detail._buttonSpriteLocker.gameObject, detail, "OnClickLock");
			for (int i = 0; i < 4; i++)
			{
				GameObject button = Child(detail.gameObject, "button" + i);
				detail.m_buttons[i] = button.AddComponent<UIButton>();
				detail.m_labelButtons[i] = Part<UILabel>(button, "label");
				ClickMessageToParentInt message = button.AddComponent<ClickMessageToParentInt>();
				message.targetObject = detail.gameObject;
				message.methodName = "OnClickButton";
				detail.m_buttonClickMessages[i] = message;
			}
		}
	}

	// A soul stone's popup: its equip, enchant, sell and option change buttons, its lock button (the
	// padlock sprite) and the lock's message, which fades out.
	static void SoulStoneDescPrefab(GameObject root)
	{
		SoulStoneDescPopupUI popup = root.GetComponent<SoulStoneDescPopupUI>();
		GaugeIcons(root);
		OnClick(popup.equipBtn_.gameObject, popup, "OnEquip");
		OnClick(popup.enchantBtn_.gameObject, popup, "OnEnchant");
		OnClick(popup.sellBtn_.gameObject, popup, "OnSell");
		OnClick(popup.changeOptionBtn_.gameObject, popup, "OnClickChangeOption");
		OnClick(popup.spriteLock_.gameObject, popup, "OnClickLock");
		Put(popup.labelMessage_.gameObject, popup.spriteMessage_.gameObject);
		popup.spriteMessage_.gameObject.AddComponent<TweenAlpha>();
		popup.spriteMessage_.gameObject.SetActive(false);
	}

	// The option change of a soul stone: the ready page's change and auto change buttons, the result
	// page's retry and keep-the-old-option buttons, and the close button (which keeps the new one).
	static void OptionChangePrefab(GameObject root)
	{
		OptionChangePopup popup = root.GetComponent<OptionChangePopup>();
		GameObject change = Child(root, "changeButton");
		OnClick(change, popup, "OnClickChange");
		popup.m_readyRootObj.Add(change);
		GameObject before = Child(root, "beforeButton");
		OnClick(before, popup, "OnClickBeforeOption");
		OnClick(popup.m_retryButton.gameObject, popup, "OnClickRetry");
		// The result page's retry buttons, the manual's and the auto's, of which the page shows one.
		GameObject retries = Child(root, "retryButtons");
		Put(popup.m_retryButton.gameObject, retries);
		Put(popup.result_AutoButtonObj.gameObject, retries);
		popup.m_resultRootObj.AddRange(new[] { before, retries });
		OnClick(Child(root, "closeButton"), popup, "OnClickClose");
		// The auto change: the ready page's button (and, after an auto run, the result's) opens its
		// picker, whose item rows, target steppers and slider, start and close buttons it holds; the
		// stop button shows while the run rolls.
		GameObject auto = Child(root, "autoChangeButton");
		OnClick(auto, popup, "OnClickOptionAutoChangePopup");
		popup.m_readyRootObj.Add(auto);
		OnClick(popup.result_AutoButtonObj.gameObject, popup, "OnClickOptionAutoChangePopup");
		GameObject picker = popup.optionAutoChangePopup;
		foreach (Component part in new Component[] { popup.iconTexture, popup.nameLabel, popup.enchantLvLabel, popup.effLabel, popup.maxEffLabel, popup.equipGrade,
			popup.optionValueLabel, popup.optionValueSlider, popup.stoneLock, popup.optionTypeLabel })
			Put(part.gameObject, picker);
		popup.optionValueSlider.onChange.Add(new EventDelegate(popup, "OnSliderChange"));
		OnClick(Child(picker, "upButton"), popup, "OptionUpButton");
		OnClick(Child(picker, "downButton"), popup, "OptionDownButton");
		OnClick(Child(picker, "startButton"), popup, "AutoOptionChangeStart");
		OnClick(Child(picker, "closeButton"), popup, "OnOptionAutoChangePopupClose");
		OnClick(popup.stopAutoChangeButton, popup, "OnClickStopAutoChange");
		popup.optionAutoChangePopup.SetActive(false);
		popup.stopAutoChangeButton.SetActive(false);
		NoEffectTarget(root);
	}

	// Selling or decomposing several soul stones: a slot with a check box for each stone that may go, a
	// check box for each grade (box N: grade N) and a radio group of lands (themeN: StageTheme N, theme0
	// all), the count picked, and the sell (decompose) button, off while none is picked.
	static void SoulStoneChoice(GameObject window, out UICustomCheckbox[] grades, out UICustomCheckbox[] themes)
	{
		GameObject root = window.transform.root.gameObject;
		grades = new UICustomCheckbox[6];
		for (int i = 0; i < grades.Length; i++)
		{
			UICustomCheckbox box = grades[i] = Part<UICustomCheckbox>(window, "grade" + (i + 1));
			box.radioButtonID = i + 1;
			box.eventReceiver = root;
			box.functionName = "OnCheckGrade";
		}
		GameObject lands = Child(window, "themes");
		themes = new UICustomCheckbox[7];
		for (int i = 0; i < themes.Length; i++)
		{
			UICustomCheckbox box = themes[i] = Part<UICustomCheckbox>(lands, "theme" + i);
			box.radioButtonRoot = lands.transform;
			box.radioButtonID = i;
			box.eventReceiver = root;
			box.functionName = "OnSelectTheme";
		}
	}

	static void SoulStonePackageSellPrefab(GameObject root)
	{
		SoulStonePackageSellPopup popup = root.GetComponent<SoulStonePackageSellPopup>();
		GameObject window = popup.rootCamera_.gameObject;
		Put(popup.panel_.gameObject, window);
		popup.panel_.gameObject.AddComponent<UIPanel>();
		Put(popup.grid_.gameObject, popup.panel_.gameObject);
		Object.DestroyImmediate(popup.prefab_);
		popup.prefab_ = Resources.Load<GameObject>("SoulStonePackageSellSlot");
		GaugeIcons(popup.prefab_);
		SoulStoneChoice(window, out popup.checkBoxes_, out popup.dungeonTypes_);
		Put(popup.sellbutton_.gameObject, window);
		Put(popup.labelCount_.gameObject, window);
		OnClick(popup.sellbutton_.gameObject, popup, "OnClickOk");
		OnClick(Child(window, "closeButton"), popup, "OnClose");
	}

	// The decompose popup also shows the materials the stones picked give (resultGrid_).
	static void SoulStoneDecomposePrefab(GameObject root)
	{
		SoulStoneDecomposePopup popup = root.GetComponent<SoulStoneDecomposePopup>();
		GameObject window = popup.rootCamera_.gameObject;
		Put(popup.panel_.gameObject, window);
		popup.panel_.gameObject.AddComponent<UIPanel>();
		Put(popup.grid_.gameObject, popup.panel_.gameObject);
		Object.DestroyImmediate(popup.slotPrefab_);
		popup.slotPrefab_ = Resources.Load<GameObject>("SoulStoneDecomposeSlot");
		GaugeIcons(popup.slotPrefab_);
		SoulStoneDecomposeSlot slot = popup.slotPrefab_.GetComponent<SoulStoneDecomposeSlot>();
		slot.checkBox.eventReceiver = slot.gameObject;
		slot.checkBox.functionName = "OnCheck";
		Put(popup.resultPanel_.gameObject, window);
		popup.resultPanel_.gameObject.AddComponent<UIPanel>();
		Put(popup.resultGrid_.gameObject, popup.resultPanel_.gameObject);
		Object.DestroyImmediate(popup.resultSlotPrefab_);
		popup.resultSlotPrefab_ = Resources.Load<GameObject>("DecomposeResultSlot");
		SoulStoneChoice(window, out popup.checkBoxes_, out popup.dungeonTypes_);
		Put(popup.okButton_.gameObject, window);
		Put(popup.equipCount_.gameObject, window);
		OnClick(popup.okButton_.gameObject, popup, "OnClickDecompose");
		OnClick(Child(window, "closeButton"), popup, "OnClose");
	}

	// A list: the grid that lays out its slots, in a scroll view, and the slot prefab it copies.
	static void Grid(GameObject list, string slotPrefab, out GameObject prefab)
	{
		list.AddComponent<UIPanel>();
		list.AddComponent<UIScrollView>();
		list.AddComponent<UICustomGrid>();
		prefab = Resources.Load<GameObject>(slotPrefab);
		GaugeIcons(prefab);
	}

	static void OpenButton(LobbyMainNew lobby, string name, LobbyScene scene)
	{
		GameObject go = Child(lobby.gameObject, name);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => LobbySceneBase.instance.SwitchScene(scene)));
	}
}
