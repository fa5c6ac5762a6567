// The lobby's second set of item screens, as the lobby scene file holds them: storage, selling and
// decomposing, teams, costumes and pets. Each screen's root registers itself with LobbySceneBase
// when it awakes; here are its lists' slot prefabs and the buttons that call its methods.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyRoster(LobbyMainNew lobby)
	{
		StorageMain storage = Spawn("StorageMain", typeof(StorageMain), WireStorage).GetComponent<StorageMain>();
		// The management screen's buttons open the storage on its character or equipment tab.
		ManageMain manage = ManageMain.instance;
		OnClick(Child(manage.gameObject, "storageCharacterButton"), manage, "GoToStorageSceneCharacterTab");
		OnClick(Child(manage.gameObject, "storageEquipmentButton"), manage, "GoToStorageSceneEquipmentTab");

		// The management screen's team box: the team's name field, the buttons that step through the
		// teams and the one that adds a team.
		TeamAdd team = manage.teamAdd;
		Put(team.teamName.gameObject, team.gameObject);
		team.teamName.onSubmit.Add(new EventDelegate(team, "OnSubmit"));
		OnClick(Child(team.gameObject, "addButton"), team, "ClickAddTeam");
		OnClick(Child(team.gameObject, "prevButton"), team, "ClickPreTeam");
		OnClick(Child(team.gameObject, "nextButton"), team, "ClickNextTeam");
		team.gameObject.AddComponent<ShopLink>();

		// The management screen's pets: a touched pet opens its info, whose buttons put it in the
		// team or take it out.
		PetList pets = manage.myPetList;
		pets._grid.gameObject.AddComponent<UIPanel>();
		// The list sits in a scroll view (a sold pet's slot goes, and the view scrolls back).
		pets.gameObject.AddComponent<UIPanel>();
		pets.gameObject.AddComponent<UIScrollView>();
		pets._prefab = SlotPrefab("PetSlot");
		Host.RegisterPrefab("ui/PetInfoManage", PetInfoPrefab);

		// The pet enchant screen: its enchant and unique enchant pages with the picked materials and
		// the enchant button and popup, and the list of pets to feed it.
		WirePetEnchant(EnchantPet.instance);

		// The character screen's tabs (its prefab, as the lobby first loads it): the info tab and the
		// costume tab, whose list picks a costume to wear or buy.
		CharacterInfoManage info = Resources.Load<GameObject>("ui/CharacterInfoManage").GetComponent<CharacterInfoManage>();
		if (info.tabList == null || info.tabList.Length == 0)
		{
			WireCostumes(info);
			// Its ability button (shown for a character an ability lists) opens the ability screen on it.
			OnClick(info.setCharacterInfo.buttonAblilty.gameObject, info, "OnClickGotoAblityScene");
		}

		// The management screen's inventory: the equipment no one wears, with the buttons that sell
		// or decompose several at once (each opens its popup).
		Host.RegisterPrefab("ui/EquipmentPackageSellPopup", PackageSellPopup);
		Host.RegisterPrefab("ui/EquipmentDecomposePopup", DecomposePopup);
		Host.RegisterPrefab("ui/Equip_Soulstone_DecomposeResultPopup", DecomposeResultPopup);
		GameObject view = Child(manage.gameObject, "inventory");
		view.AddComponent<UIPanel>();
		view.AddComponent<UIScrollView>();
		EquipmentSellList inventory = Part<EquipmentSellList>(view, "equipmentSellList");
		inventory.gameObject.AddComponent<UICustomGrid>();
		inventory.prefab = SlotPrefab("EquipmentListSlot_equip");
		OnClick(Child(view, "packageSellButton"), inventory, "OnPackageSell");
		OnClick(Child(view, "packageDecomposeButton"), inventory, "OnPackageDecompose");
		// Its lock release button opens the list of the locked pieces to release.
		OnClick(Child(view, "lockReleaseButton"), inventory, "OnClickLockRelease");
		Host.RegisterPrefab("ui/LockReleaseEquipPopup", LockReleasePopup);

		// The pet list's package sale button (named after the character list's) opens the sale popup on it.
		OnClick(Child(pets.gameObject, "allSellBtn"), pets, "OnPackageSell");
		Host.RegisterPrefab("ui/CharacterPetSellPopup", CharacterPetSellPrefab);

		// The possession ability screen, opened by the management screen's ability button.
		Spawn("AbliltyToHoldMain", typeof(AbliltyToHoldMain), WireAblilty);
		OnClick(Child(manage.gameObject, "abliltyButton"), manage, "OnClickAbliltyToHold");
	}

	// The ability screen: a row for each ability of the tab, a slot for each character it lists;
	// the main tabs (stage, special, pets) and the sub tabs (all, collected, missing).
	static void WireAblilty(GameObject root)
	{
		AbliltyToHoldMain screen = root.GetComponent<AbliltyToHoldMain>();
		screen.rowPrefab = SlotPrefab("AbliltyToHoldSlot");
		screen.rowPrefab.GetComponent<AbliltyToHoldSlot>()._childprefab = SlotPrefab("AbliltyChildSlot");
		int[] mainTabs = { (int)E_ABLILTY_MAIN_TAB.STAGE, (int)E_ABLILTY_MAIN_TAB.SPECIAL, (int)E_ABLILTY_MAIN_TAB.PET_POSSESS };
		string[] mainNames = { "stageTab", "specialTab", "petTab" };
		string[] subNames = { "allTab", "getTab", "nogetTab" };
		GameObject main = Child(root, "mainTabs");
		GameObject sub = Child(root, "subTabs");
		for (int i = 0; i < 3; i++)
		{
			UICustomCheckbox box = Part<UICustomCheckbox>(main, mainNames[i]);
			box.radioButtonRoot = main.transform;
			box.radioButtonID = mainTabs[i];
			box.eventReceiver = root;
			box.functionName = "OnActivateMainTab";
			box = Part<UICustomCheckbox>(sub, subNames[i]);
			box.radioButtonRoot = sub.transform;
			box.radioButtonID = i;
			box.eventReceiver = root;
			box.functionName = "OnActivateSubTab";
		}
	}

	static void WireCostumes(CharacterInfoManage info)
	{
		GameObject tabs = Child(info.gameObject, "tabs");
		string[] names = { "OnTabCharInfo", "OnTabCostume", "OnTabHistoryInfo" };
		info.tabList = new UICustomCheckbox[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			UICustomCheckbox box = info.tabList[i] = Part<UICustomCheckbox>(tabs, names[i].Substring(5) + "Tab");
			box.radioButtonRoot = tabs.transform;
			box.radioButtonID = i;
			box.eventReceiver = info.gameObject;
			box.functionName = names[i];
		}
		CostumeList list = info.CostumeList;
		// The costume view's panel (the costume group's object) holds the list's parts.
		GameObject panel = info.costumeGroup[0];
		GameObject view = Child(panel, "view");
		view.AddComponent<UIPanel>();
		view.AddComponent<UIScrollView>();
		Put(list.grid.gameObject, view);
		list.prefab = SlotPrefab("CostumeChangeSlot");
		Part<UILabel>(list.wearButton.gameObject, "label");
		OnClick(list.wearButton.gameObject, list, "ClickWear");
		Part<UILabel>(list.purchaseButton.gameObject, "label");
		// The price's icon: cash, coins.
		list.priceTypeSprites = new[] { Part<UISprite>(list.purchaseButton.gameObject, "cashIcon"), Part<UISprite>(list.purchaseButton.gameObject, "coinIcon") };
		OnClick(list.purchaseButton.gameObject, list, "ClickBuy");
		OnClick(list.evolveButton, list, "ClickEvolve");
		OnClick(Child(panel, "closeButton"), list, "OnClickClose");
		// The evolve popup: the grades before and after, its evolve and close buttons.
		Host.RegisterPrefab("ui/CostumeEvolvePopupUI", prefab =>
		{
			CostumeEvolvePopupUI popup = prefab.GetComponent<CostumeEvolvePopupUI>();
			OnClick(Child(popup.rootCamera_.gameObject, "evolveButton"), popup, "OnClickEvolve");
			OnClick(Child(popup.rootCamera_.gameObject, "closeButton"), popup, "OnClickClose");
		});
	}

	static void WirePetEnchant(EnchantPet screen)
	{
		GaugeIcons(screen.gameObject);
		EnchantPetEnchant page = Part<EnchantPetEnchant>(screen.gameObject, "enchant");
		EnchantPetEnchantSpirit unique = Part<EnchantPetEnchantSpirit>(screen.gameObject, "enchantUnique");
		page.gameObject.AddComponent<ShopLink>();
		unique.gameObject.AddComponent<ShopLink>();
		// The pages in EnchantMode's order: enchant, evolve (src has no page for it), unique enchant.
		screen.m_enchantUI.Clear();
		screen.m_enchantUI.AddRange(new EnchantPetUI[] { page, null, unique });
		page.m_prefabSelectedSlot = SlotPrefab("PetSlotSource");
		OnClick(page.m_buttonEnchant.gameObject, page, "OnClickEnchant");
		OnClick(Child(page.gameObject, "autoSelectButton"), page, "OnClickAutoSelect");
		EnchantPetEnchantPopupUI popup = page.m_popupUI;
		popup.gameObject.SetActive(false);
		foreach (LobbyCharacterView view in page.GetComponentsInChildren<LobbyCharacterView>(true))
			view.dataList = new[] { new CharacterViewData() };
		// The pet's skill rows show an icon a skill.
		foreach (PetSkillIcons icons in page.GetComponentsInChildren<PetSkillIcons>(true))
			icons.prefab = SlotPrefab("MyCharacterSkillIcon");
		GaugeIcons(page.gameObject);
		OnClick(Child(popup.m_objectReady, "enchantButton"), popup, "OnClickEnchant");
		OnClick(Child(popup.m_objectReady, "cancelButton"), popup, "OnClickCancel");
		OnClick(Child(popup.m_objectPlay, "skipButton"), popup, "OnClickPlaySkip");
		OnClick(Child(popup.m_objectResult, "okButton"), popup, "OnClickResultOk");
		// The white flash fades out.
		popup.m_objectWhitePanel.AddComponent<TweenAlpha>();
		WireUniqueEnchant(unique);
		screen.m_materialList.m_prefab = SlotPrefab("PetSlot");
	}

	// The unique enchant page: a slot for each picked material, the enchant button and its popup
	// (ready: enchant, cancel; play: skip; result: OK).
	static void WireUniqueEnchant(EnchantPetEnchantSpirit page)
	{
		page.m_selectedMaterialSlots = new PetEnchantSpiritSelectedSlot[Monster.CommonConst.PET_SPIRIT_MATERIAL_COUNT];
		for (int i = 0; i < page.m_selectedMaterialSlots.Length; i++)
			page.m_selectedMaterialSlots[i] = new PetEnchantSpiritSelectedSlot { slot = Part<PetSlotSource>(page.gameObject, "material" + (i + 1)) };
		OnClick(page.m_buttonEnchant.gameObject, page, "OnClickEnchant");
		EnchantPetEnchantSpiritPopupUI popup = page.m_popupUI;
		popup.gameObject.SetActive(false);
		foreach (LobbyCharacterView view in page.GetComponentsInChildren<LobbyCharacterView>(true))
			view.dataList = new[] { new CharacterViewData() };
		foreach (PetSkillIcons icons in page.GetComponentsInChildren<PetSkillIcons>(true))
			icons.prefab = SlotPrefab("MyCharacterSkillIcon");
		GaugeIcons(page.gameObject);
		OnClick(Child(popup.m_objectReady, "enchantButton"), popup, "OnClickEnchant");
		OnClick(Child(popup.m_objectReady, "cancelButton"), popup, "OnClickCancel");
		OnClick(Child(popup.m_objectPlay, "skipButton"), popup, "OnClickPlaySkip");
		OnClick(Child(popup.m_objectResult, "okButton"), popup, "OnClickResultOk");
		popup.m_objectWhitePanel.AddComponent<TweenAlpha>();
	}

	static void PetInfoPrefab(GameObject prefab)
	{
		PetInfoManage info = prefab.GetComponent<PetInfoManage>();
		GaugeIcons(prefab);
		info._tabTypeObjs = new[] { info._petInfoObj, info._historyInfo.gameObject };
		foreach (LobbyCharacterView view in prefab.GetComponentsInChildren<LobbyCharacterView>(true))
			view.dataList = new[] { new CharacterViewData() };
		info._petInfo._skillIcons.prefab = SlotPrefab("MyCharacterSkillIcon");
		PetOptionChange option = info._optionChange;
		for (int i = 0; i < option._skillIcons.Length; i++)
		{
			GameObject icon = Child(option.gameObject, "skill" + (i + 1));
			option._skillIcons[i] = new PetOptionChange.SkillData
			{
				rot = icon,
				icon = Part<UITexture>(icon, "icon"),
				desc = Part<UILabel>(icon, "desc"),
				blind = Child(icon, "blind"),
				effect = Part<CustomEffectComponent>(icon, "effect"),
			};
		}
		// Each skill's change button passes its skill (1 to 4); the info view comes back when it closes.
		option._objChangeBtn = new GameObject[option._skillIcons.Length];
		for (int i = 0; i < option._objChangeBtn.Length; i++)
		{
			ClickMessageToParentInt message = Child(option._skillIcons[i].rot, "changeButton").AddComponent<ClickMessageToParentInt>();
			message.targetObject = option.gameObject;
			message.index = i + 1;
			message.methodName = "OnClickChange";
			option._objChangeBtn[i] = message.gameObject;
		}
		option._gameObjRoot = prefab;
		Put(info._selectBtn, info._bottomRightButtonRoot);
		Put(info._unselectBtn, info._bottomRightButtonRoot);
		OnClick(info._selectBtn, info, "OnClickSelectPet");
		OnClick(info._unselectBtn, info, "OnClickUnselectPet");
		// The right buttons, in the order MyPetInfo indexes them; it shows those that apply to the pet.
		string[] rights = { "Evolve", "Enchant", "EnchantUnique", "EvolveRareGrade", "OptionChange", "Awake" };
		MyPetInfo pet = info._petInfo;
		pet._rightButton = new UIButton[rights.Length];
		for (int i = 0; i < rights.Length; i++)
		{
			GameObject button = Child(info._rightButtonRoot, char.ToLower(rights[i][0]) + rights[i].Substring(1) + "Button");
			OnClick(button, info, "OnClick" + rights[i]);
			pet._rightButton[i] = button.GetComponent<UIButton>();
		}
		// The pet's lock (its padlock sprite) and the lock's notice, and its sell button.
		OnClick(pet._lockSprite.gameObject, pet, "OnClickLockPet");
		LockNotice(pet._lockObject, pet);
		OnClick(pet._sellbtn.gameObject, pet, "OnClickSellPet");
		OnClick(Child(info.rootCamera_.gameObject, "closeButton"), info, "OnClose");
	}

	// Selling several pieces at once: a cell with a check box for each piece, the sell and close buttons.
	static void PackageSellPopup(GameObject prefab)
	{
		EquipmentPackageSellPopup popup = prefab.GetComponent<EquipmentPackageSellPopup>();
		Put(popup.grid_.gameObject, popup.rootCamera_.gameObject);
		popup.prefab_ = SlotPrefab("EquipmentPackageSellCell");
		EquipmentPackageSellCell cell = popup.prefab_.GetComponent<EquipmentPackageSellCell>();
		cell.checkBox.eventReceiver = cell.gameObject;
		Put(popup.sellbutton_.gameObject, popup.rootCamera_.gameObject);
		OnClick(popup.sellbutton_.gameObject, popup, "OnClickOk");
		OnClick(Child(popup.rootCamera_.gameObject, "closeButton"), popup, "OnClose");
	}

	// Selling several characters or pets at once: a slot for each that may go (a touch picks it), a check
	// box for each grade (box N picks grade N; the pets' list shows the first four), the count picked, the
	// sell button (off while none is picked) and the close button.
	static void CharacterPetSellPrefab(GameObject prefab)
	{
		CharacterPetSellPopup popup = prefab.GetComponent<CharacterPetSellPopup>();
		GameObject window = popup.rootCamera_.gameObject;
		Put(popup.scroolview.gameObject, window);
		popup.scroolview.gameObject.AddComponent<UIPanel>();
		Put(popup.grid.gameObject, popup.scroolview.gameObject);
		Object.DestroyImmediate(popup.character_prefab);
		Object.DestroyImmediate(popup.pet_prefab);
		popup.character_prefab = popup.pet_prefab = SlotPrefab("CharacterSlot_SellPopup");
		popup.checkBoxes = new UICustomCheckbox[6];
		for (int i = 0; i < popup.checkBoxes.Length; i++)
		{
			UICustomCheckbox box = popup.checkBoxes[i] = Part<UICustomCheckbox>(window, "grade" + (i + 1));
			box.radioButtonID = i + 1;
			box.eventReceiver = prefab;
			box.functionName = "OnActivate";
		}
		Put(popup.sellbtn.gameObject, window);
		Put(popup.sellcount.gameObject, window);
		Put(popup.infolabel.gameObject, window);
		OnClick(popup.sellbtn.gameObject, popup, "OnTouchOk");
		OnClick(Child(window, "closeButton"), popup, "OnTouchClose");
	}

	// Decomposing several pieces at once: a check box for each grade group (its id the group's bit,
	// as the pieces' select grades give it), a slot for each piece, the materials it gives.
	static void DecomposePopup(GameObject prefab)
	{
		EquipmentDecomposePopup popup = prefab.GetComponent<EquipmentDecomposePopup>();
		GameObject window = popup.rootCamera_.gameObject;
		Put(popup.grid_.gameObject, window);
		Put(popup.okButton_.gameObject, window);
		popup.checkBoxes_ = new UICustomCheckbox[6];
		for (int i = 0; i < popup.checkBoxes_.Length; i++)
		{
			UICustomCheckbox box = popup.checkBoxes_[i] = Part<UICustomCheckbox>(window, "grade" + (1 << i));
			box.radioButtonID = 1 << i;
			box.eventReceiver = prefab;
			box.functionName = "OnCheckGrade";
		}
		popup.equipSlotPrefab_ = SlotPrefab("EquipmentDecomposeSlot");
		EquipmentDecomposeSlot slot = popup.equipSlotPrefab_.GetComponent<EquipmentDecomposeSlot>();
		slot.checkBox_.eventReceiver = slot.gameObject;
		slot.checkBox_.functionName = "OnCheck";
		popup.resultSlotPrefab_ = SlotPrefab("DecomposeResultSlot");
		OnClick(popup.okButton_.gameObject, popup, "OnClickDecompose");
		OnClick(Child(window, "closeButton"), popup, "OnClose");
	}

	// Releasing locks: a cell with a check box for each locked piece no one wears, a check box for each
	// grade group (its id the group's bit, as for decomposing) and for each limit level (40 to 45 and
	// over; they count while the unique group is checked), the release button and its notice.
	static void LockReleasePopup(GameObject prefab)
	{
		LockReleaseEquipPopup popup = prefab.GetComponent<LockReleaseEquipPopup>();
		GameObject window = popup.rootCamera_.gameObject;
		Put(popup.scrollView.gameObject, window);
		popup.scrollView.gameObject.AddComponent<UIPanel>();
		Put(popup.grid.gameObject, popup.scrollView.gameObject);
		popup.equipmentPrefab = SlotPrefab("EquipmentPackageSellCell");
		EquipmentPackageSellCell cell = popup.equipmentPrefab.GetComponent<EquipmentPackageSellCell>();
		cell.checkBox.eventReceiver = cell.gameObject;
		popup.checkEquipType = new UICustomCheckbox[6];
		popup.checkLimitLevel = new UICustomCheckbox[6];
		for (int i = 0; i < 6; i++)
		{
			popup.checkEquipType[i] = Part<UICustomCheckbox>(window, "grade" + (1 << i));
			popup.checkEquipType[i].radioButtonID = 1 << i;
			popup.checkLimitLevel[i] = Part<UICustomCheckbox>(window, "level" + (40 + i));
			popup.checkLimitLevel[i].radioButtonID = 40 + i;
			popup.checkEquipType[i].eventReceiver = popup.checkLimitLevel[i].eventReceiver = prefab;
		}
		Put(popup.releaseLock.gameObject, window);
		OnClick(popup.releaseLock.gameObject, popup, "OnClickEquipLockRelease");
		Put(popup.lockNoticeLabel.gameObject, popup.lockNoticeObject);
		Object.DestroyImmediate(popup.lockNoticeObjectTweenAlpha.gameObject);
		popup.lockNoticeObjectTweenAlpha = popup.lockNoticeObject.AddComponent<TweenAlpha>();
		popup.lockNoticeObjectTweenAlpha.onFinished.Add(new EventDelegate(popup, "HideLockStateNotice"));
		popup.lockNoticeObject.SetActive(false);
		OnClick(Child(window, "closeButton"), popup, "OnClose");
	}

	static void DecomposeResultPopup(GameObject prefab)
	{
		Equip_Soulstone_DecomposeResultPopup popup = prefab.GetComponent<Equip_Soulstone_DecomposeResultPopup>();
		popup.slotPrefab_ = SlotPrefab("DecomposeResultSlot");
		OnClick(Child(popup.rootCamera_.gameObject, "okButton"), popup, "OnClose");
	}

	// The storage: its character tab holds the roster's list and the storage's list, its equipment
	// tab the roster's equipment; each list's buttons pick none again or move the picked ones.
	static void WireStorage(GameObject root)
	{
		StorageMain storage = root.GetComponent<StorageMain>();
		OnClick(Child(root, "characterTabButton"), storage, "OnClickCharacterTab");
		OnClick(Child(root, "equipmentTabButton"), storage, "OnClickEquipmentTab");

		CharacterListInMy my = Part<CharacterListInMy>(storage.m_characterTab, "myList");
		my.m_charSlotPrefab = SlotPrefab("MyCharacterSlot");
		OnClick(my.m_storeMyChar.gameObject, my, "GoToStorage");
		OnClick(my.m_cancelSelect.gameObject, my, "SelectCancelBTN");

		CharacterListInStorage stored = Part<CharacterListInStorage>(storage.m_characterTab, "storageList");
		stored.m_charSlotPrefab = SlotPrefab("MyCharacterSlot");
		OnClick(stored.m_findMyChar.gameObject, stored, "GoToMy");
		OnClick(stored.m_cancelSelect.gameObject, stored, "SelectCancelBTN");

		EquipmentListInMy equip = Part<EquipmentListInMy>(storage.m_equipmentTab, "myList");
		equip.m_equipmentPrefab = SlotPrefab("EquipmentSlot");
		OnClick(equip.m_storeMyEquip.gameObject, equip, "GoToStorage");
		OnClick(equip.m_cancelSelect.gameObject, equip, "SelectCancelBTN");
	}

	// A list's slot prefab.
	static GameObject SlotPrefab(string name)
	{
		GameObject prefab = Resources.Load<GameObject>(name);
		GaugeIcons(prefab);
		return prefab;
	}
}
