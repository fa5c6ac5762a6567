// The lobby's menu screens (shop, missions, quests, mail and notes, friends, rankings, user info,
// options, notices, events) as the lobby scene and the popup prefabs hold them: the screens that sit
// in the scene, and the wiring their files hold besides the scripts' fields (which button calls
// which method, which tab opens which page, arrays indexed by a tab or mode).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyMenus(LobbyMainNew lobby)
	{
		Shop();
		Missions(lobby);
		Config();
	}

	// The lobby's mission button opens the missions screen: a tab box for each MissionSpecialMain.TAB
	// (DAILY .. LOGIN), the daily page with its reward boxes (one for each daily reward mission,
	// each claiming its own) and the two mission lists.
	static void Missions(LobbyMainNew lobby)
	{
		MissionSpecialMain main = Spawn("MissionSpecialMain", typeof(MissionSpecialMain)).GetComponent<MissionSpecialMain>();
		MenuClick(lobby.missionSubButton, () => LobbySceneBase.instance.SwitchScene(LobbyScene.MissionSpecial));

		string[] tabs = { "Daily", "Event", "Weekly", "Challenge", "Login" };
		GameObject tabRoot = Child(main.gameObject, "tabs");
		main.checkbox = new UICustomCheckbox[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
			main.checkbox[i] = MenuTab(tabRoot, tabs[i], main.gameObject, "SelectTab" + tabs[i]);

		GameObject daily = Child(main.gameObject, "dailyPage");
		main.dailyObj = new[] { daily };
		main.weeklyObj = new[] { main.weeklyMissionListGrid.gameObject };
		Put(main.dailyMissionListGrid.gameObject, daily);
		MissionSpecialDailyUI ui = main.dailyMissionUI;
		ui.m_rewardList = new System.Collections.Generic.List<RewardObject>();
		ui.m_rewardEffectList = new System.Collections.Generic.List<GameObject>();
		ui.m_stampList = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < Monster.CommonConst.dailyRewardIdArr.Length; i++)
		{
			int index = i + 1;
			GameObject box = Child(daily, "reward" + index);
			ui.m_rewardList.Add(box.AddComponent<RewardObject>());
			ui.m_rewardEffectList.Add(Child(box, "effect"));
			ui.m_stampList.Add(Child(box, "stamp"));
			MenuClick(box, () => main.SendMessage("OnClickDailyRewardButton", index));
		}
		ui.m_cntLabel = Child(daily, "count").AddComponent<UILabel>();
		ui.m_timerLabel = Child(daily, "timer").AddComponent<UILabel>();
		ui.m_slider = Child(daily, "slider").AddComponent<UISlider>();
		main.countRewardBtn.gameObject.AddComponent<TweenScale>();
		foreach (MissionList list in new[] { main.dailyMissionListGrid, main.weeklyMissionListGrid })
			list.slotPrefab = Resources.Load<GameObject>("QuestMissionSlot");
	}

	// The settings window (GNB's Config button): a tab box for each ConfigUI.TAB_TYPE showing its
	// page; the game page holds two boxes (on, off) for each option, the sound page likewise.
	static void Config()
	{
		ConfigUI config = MenuPopup<ConfigUI>();
		GameObject tabRoot = Child(config.gameObject, "tabs");
		string[] pages = System.Enum.GetNames(typeof(ConfigUI.TAB_TYPE));
		config.checkBoxList = new UICustomCheckbox[pages.Length - 1];
		config.settingPanels = new GameObject[pages.Length - 1];
		for (int i = 0; i < config.checkBoxList.Length; i++)
		{
			config.settingPanels[i] = Child(config.gameObject, pages[i]);
			config.checkBoxList[i] = MenuTab(tabRoot, pages[i], config.gameObject, "OnActive", i);
		}
		MenuPrefabClick(Child(config.gameObject, "closeButton"), config, "OnClickToClose");

		GameObject gamePage = config.settingPanels[(int)ConfigUI.TAB_TYPE.GAME];
		GameOptionPanel game = Child(gamePage, "GameOptionPanel").AddComponent<GameOptionPanel>();
		game._panel_AppPushAlarm = Child(game.gameObject, "appPushAlarm");
		game._labelCharacterChangeRate = Child(game.gameObject, "characterChangeRate").AddComponent<UILabel>();
		game.holdChecker = new HoldChecker[0];
		game._checkboxesVibration = MenuOptions(game, "vibration", "OnSelectVibration");
		game._checkboxesAutoScreenOff = MenuOptions(game, "autoScreenOff", "OnSelectAutoScreenOff");
		game._checkboxesProfileThumb = MenuOptions(game, "profileThumb", "OnSelectShowPicture");
		game._checkboxesAutoReversalAttack = MenuOptions(game, "autoCounterAttack", "OnSelectAutoCounterAttack");
		game._checkboxesGuide = MenuOptions(game, "guide", "OnSelectGuide");
		game._checkboxesBossAnimation = MenuOptions(game, "bossAnimation", "OnSelectBossAnimation");
		game._checkboxesAlarmForNotice = MenuOptions(game, "alarmNotice", "OnSelectAlarmNotice");
		game._checkboxesAlarmForNoticeNight = MenuOptions(game, "alarmNoticeNight", "OnSelectAlarmNoticeNight");
		game._checkboxesAlarmForKakaoMsg = MenuOptions(game, "alarmKakaoMsg", "OnSelectAlarmKakaoMsg");
		game._checkboxeControlType = MenuOptions(game, "controlType", "OnChangeControllType");
		game._checkboxesAlarmNoticeGuildMaster = MenuOptions(game, "alarmGuildMaster", "OnSelectAlarmNoticeGuildMaster");
		game._checkboxesEventNoticeAlarm = MenuOptions(game, "eventNoticeAlarm", "OnSelectEventNoticeAlarm");
		game._checkboxeNormalChatting = MenuOptions(game, "normalChatting", "OnSelectNormalChatting");
		game.blockList = new GameObject[(int)GameOptionPanel.BLOCK_TYPE.MAX];
		for (int i = 0; i < game.blockList.Length; i++)
			game.blockList[i] = Child(game.gameObject, "block" + i);

		GameObject soundPage = config.settingPanels[(int)ConfigUI.TAB_TYPE.DETAIL];
		SoundOptionPanel sound = Child(soundPage, "SoundOptionPanel").AddComponent<SoundOptionPanel>();
		sound._checkboxesFrameRate = MenuOptions(sound, "frameRate", "OnSelectFrame");
		sound._checkboxesQuality = MenuOptions(sound, "quality", "OnSelectQuality");
		sound._checkboxesSpringCamera = MenuOptions(sound, "springCamera", "OnSelectSpringCamera");
	}

	// An option's two boxes ("1" on, "2" off) in one radio group; checking one tells the panel its
	// number.
	static UICustomCheckbox[] MenuOptions(MonoBehaviour panel, string name, string method)
	{
		GameObject group = Child(panel.gameObject, name);
		return new[] { MenuTab(group, "1", panel.gameObject, method, 1), MenuTab(group, "2", panel.gameObject, method, 2) };
	}

	// A box of a radio group (the group's object) that, once checked, sends method (with param, when
	// given) to the receiver.
	static UICustomCheckbox MenuTab(GameObject group, string name, GameObject receiver, string method, int? param = null)
	{
		GameObject go = Child(group, name);
		go.AddComponent<BoxCollider2D>();
		UICustomCheckbox box = go.AddComponent<UICustomCheckbox>();
		box.radioButtonRoot = group.transform;
		if (param == null)
		{
			box.eventReceiver = receiver;
			box.functionName = method;
			return box;
		}
		UIActivateCheckBox activate = go.AddComponent<UIActivateCheckBox>();
		activate.eventListener = receiver;
		activate.method = method;
		activate.param = param.Value;
		return box;
	}

	static void MenuClick(GameObject go, EventDelegate.Callback call)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(call));
	}

	// The shop (spawned by Lobby): one tab box for each SHOP_TAB, in one radio group, each opening
	// its tab; a slot's buy button buys its item, the buy popup's button confirms.
	static void Shop()
	{
		NewShopItemList list = ShopMain.instance.ShopItemList;
		GameObject tabs = list.shopTabUi.m_normalTab;
		string[] names = System.Enum.GetNames(typeof(SHOP_TAB));
		list.checkBoxes = new UICustomCheckbox[names.Length - 1];
		for (int i = 0; i < list.checkBoxes.Length; i++)
		{
			GameObject box = Child(tabs, ((SHOP_TAB)i).ToString());
			box.AddComponent<BoxCollider2D>();
			UICustomCheckbox check = list.checkBoxes[i] = box.AddComponent<UICustomCheckbox>();
			check.radioButtonRoot = tabs.transform;
			check.functionName = "OnActivate";
			OpenShopTab open = box.AddComponent<OpenShopTab>();
			open.shopTab = (SHOP_TAB)i;
			open.eventMethodName = "OnActivate";
		}
		list.shopTabUi.ShopItemList = list;

		GameObject slot = Resources.Load<GameObject>("shop/ShopItemSlot");
		ShopItemSlot item = slot.GetComponent<ShopItemSlot>();
		MenuPrefabClick(item.buttonBuy.gameObject, item, "Buy");
		// The price grade sits in its own box, which a slot hides.
		Put(item.priceGrade.gameObject, Child(slot, "gradeBox"));
		list.prefab = slot;

		ShopBuyPopup buy = MenuPopup<ShopBuyPopup>();
		MenuPrefabClick(buy.m_buttonBuy.gameObject, buy, "OnClickBuy");
	}

	// The prefab that AbstractPopupUI<T> loads, to be wired before its first copy is made.
	static T MenuPopup<T>() where T : Component
	{
		return Resources.Load<GameObject>("ui/" + typeof(T).Name).GetComponent<T>();
	}

	// A button of a prefab that calls a method of a script of the same prefab: each copy of the
	// prefab calls its own copy of the script.
	static void MenuPrefabClick(GameObject button, MonoBehaviour target, string method)
	{
		if (button.GetComponent<UIButton>() == null)
			button.AddComponent<UIButton>();
		MenuClickCalls click = button.AddComponent<MenuClickCalls>();
		click.target = target;
		click.method = method;
	}

	// The onClick entry of a prefab's button (its target is copied with the prefab).
	internal sealed class MenuClickCalls : MonoBehaviour
	{
		public MonoBehaviour target;
		public string method;

		void OnClick()
		{
			new EventDelegate(target, method).Execute();
		}
	}
}
