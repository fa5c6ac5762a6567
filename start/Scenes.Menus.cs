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
		Events(lobby);
	}

	// The bottom bar's Event page: a button for each event the server runs (geteventmenulist), each
	// opening its event; the lucky bag screen; the rock-paper-scissors popup's three hands and its close button.
	static void Events(LobbyMainNew lobby)
	{
		GameObject page = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Event];
		page.AddComponent<EventMenu.EventMenuButtonEventReciever>();
		lobby._gnbCtrl.gameObject.AddComponent<MenuEventPage>().page = page;
		LuckyBag();
		Host.RegisterPrefab("ui/EventRPSPopup", popup =>
		{
			EventRPSPopup rps = popup.GetComponent<EventRPSPopup>();
			foreach (string hand in new[] { "Rock", "Paper", "Scissors" })
				MenuPrefabClick(Child(popup, hand.ToLowerInvariant() + "Button"), rps, "OnClick" + hand);
			MenuPrefabClick(Child(popup, "closeButton"), rps, "OnClose");
		});
	}

	// The lucky bag event's screen (LobbyScene.EventLuckyBag): a tab box for each
	// EVENT_LUCKYBAG_TAB_TYPE showing its page; on the missions' page three mission slots; on the bags'
	// page a slot for each bag kind, with its open and open-all buttons; the refresh's question and
	// the rewards popup (one reward icon, a close button), hidden.
	static void LuckyBag()
	{
		EventLuckyBagMain main = Spawn("EventLuckyBagMain", typeof(EventLuckyBagMain)).GetComponent<EventLuckyBagMain>();
		main.gameObject.AddComponent<ShopLink>();
		GameObject tabRoot = Child(main.gameObject, "tabs");
		EVENT_LUCKYBAG_TAB_TYPE[] tabs = { EVENT_LUCKYBAG_TAB_TYPE.MISSION, EVENT_LUCKYBAG_TAB_TYPE.LUCKYBAG };
		main.m_tabs = new UICustomCheckbox[tabs.Length];
		main.m_tabObjects = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			GameObject box = Child(tabRoot, tabs[i].ToString());
			box.AddComponent<BoxCollider2D>();
			UICustomCheckbox check = main.m_tabs[i] = box.AddComponent<UICustomCheckbox>();
			check.radioButtonRoot = tabRoot.transform;
			check.radioButtonID = (int)tabs[i];
			check.eventReceiver = main.gameObject;
			check.functionName = "OnActivateTab";
			main.m_tabObjects[i] = Child(main.gameObject, tabs[i] + "Page");
		}
		// The mission page's three slots (the status's mission_id_1..3): each with its quick link,
		// its refresh (ShopLink: the shortfall's SHOP3 opens the shop) and, once done, its reward.
		main.m_missionSlots = new EventLuckyBagMissionSlot[3];
		for (int i = 0; i < main.m_missionSlots.Length; i++)
		{
			EventLuckyBagMissionSlot slot = main.m_missionSlots[i] = Host.Part(main.m_tabObjects[0], "mission" + (i + 1), typeof(EventLuckyBagMissionSlot), typeof(ShopLink)).GetComponent<EventLuckyBagMissionSlot>();
			Put(slot.m_buttonQuickLink.gameObject, slot.m_objectInProgress);
			Put(slot.m_buttonRefresh.gameObject, slot.m_objectInProgress);
			OnClick(slot.m_buttonQuickLink.gameObject, slot, "OnClickQuickLink");
			OnClick(slot.m_buttonRefresh.gameObject, slot, "OnClickRefreshMission");
			OnClick(slot.m_objectReward, slot, "OnClickReward");
		}
		// The refresh's question (OK asks the slot's RequestGetMission), and the coin bar's reward rows.
		OnClick(Child(main.m_popupUI.gameObject, "okButton"), main.m_popupUI, "OnClickOk");
		OnClick(Child(main.m_popupUI.gameObject, "cancelButton"), main.m_popupUI, "OnClickCancel");
		main.m_collectReward.m_prefab = Resources.Load<GameObject>("EventLuckyBagCollectRewardSlot");
		// The coin that a bag's rewards popup sends to the bar as it closes (UpdateEventLuckyBagCoin
		// plays it): at its end the bar counts up to the coins held (OnFinishedCollectCoin).
		TweenPosition coin = main.m_spriteCollectRewardCoin.gameObject.AddComponent<TweenPosition>();
		coin.to = main.m_collectReward.transform.localPosition;
		coin.duration = 0.5f;
		coin.enabled = false;
		coin.onFinished.Add(new EventDelegate(main, "OnFinishedCollectCoin"));

		EVENT_LUCKYBAG_TYPE[] bags = { EVENT_LUCKYBAG_TYPE.EASY, EVENT_LUCKYBAG_TYPE.NORMAL, EVENT_LUCKYBAG_TYPE.HARD };
		main.m_luckybagSlots = new EventLuckyBagSlot[bags.Length];
		for (int i = 0; i < bags.Length; i++)
		{
			EventLuckyBagSlot slot = main.m_luckybagSlots[i] = Part<EventLuckyBagSlot>(main.m_tabObjects[1], bags[i].ToString());
			slot.type = bags[i];
			OnClick(Child(slot.gameObject, "openButton"), slot, "OnClickOpen");
			OnClick(Child(slot.gameObject, "openAllButton"), slot, "OnClickOpenAll");
		}

		EventLuckyBagRewardPopup rewards = main.m_popupRewardUI;
		rewards.rewardIcons = new[] { Part<RewardIcon>(rewards.gameObject, "reward1") };
		OnClick(Child(rewards.gameObject, "closeButton"), rewards, "OnClickClose");
		rewards.gameObject.SetActive(false);
		main.m_popupUI.gameObject.SetActive(false);
	}

	// The Event page, filled as the lobby starts: the event list, one button each (named by its
	// sort order).
	internal sealed class MenuEventPage : MonoBehaviour
	{
		public GameObject page;

		void Start()
		{
			EventMenu.EventMenuDataList.instance.RefreshData(Fill, true);
		}

		void Fill()
		{
			if (page == null)
				return;
			EventMenu.EventMenuButtonEventReciever receiver = page.GetComponent<EventMenu.EventMenuButtonEventReciever>();
			foreach (EventMenu.EventMenuData data in EventMenu.EventMenuDataList.instance.GetDataList(EventMenu.EVENT_RECOMMEND_TYPE.EVENT_LIMIT_EVENT))
			{
				EventMenu.EventMenuButtonController button = Host.Part(page, "event", typeof(BoxCollider2D), typeof(EventMenu.EventMenuButtonController)).GetComponent<EventMenu.EventMenuButtonController>();
				// The days left sit in their own box, which a long event hides.
				Put(button._labelDay.gameObject, Child(button.gameObject, "dayBox"));
				button.SetData(data, d => receiver.ExecuteEvent(d, true));
			}
		}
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
		// The list's scroll view clips with its panel (NGUI's scroll view requires one).
		list.dragPanel.gameObject.AddComponent<UIPanel>();
		// The gift's friend list shows only when an item is given (ShowGiftFriendList).
		list.giftFriendListCamera.gameObject.SetActive(false);

		// The prefabs are wired once, as they are first built (each lobby load runs this again).
		Host.RegisterPrefab("shop/ShopItemSlot", slot =>
		{
			ShopItemSlot item = slot.GetComponent<ShopItemSlot>();
			MenuPrefabClick(item.buttonBuy.gameObject, item, "Buy");
			// The price grade sits in its own box, which a slot hides.
			Put(item.priceGrade.gameObject, Child(slot, "gradeBox"));
			// A sale shows its mark, the sale price and a line through the price (the discount objects).
			item.discount = new[] { Child(slot, "saleMark"), Child(slot, "salePrice"), Child(slot, "priceLine") };
			Part<UILabel>(item.discount[1], "label");
			Part<UISprite>(item.discount[2], "line");
		});
		Host.RegisterPrefab("ui/ShopBuyPopup", popup =>
		{
			ShopBuyPopup buy = popup.GetComponent<ShopBuyPopup>();
			MenuPrefabClick(buy.m_buttonBuy.gameObject, buy, "OnClickBuy");
		});
		Host.RegisterPrefab("ui/ShopGacha/ShopGacha_1Item", GachaCard);
		// The grow package popup of the lobby's entry: its buy and close buttons, a row of its missions.
		Host.RegisterPrefab("ui/ShopBuyMissionPopup", popup =>
		{
			ShopBuyMissionPopup grow = popup.GetComponent<ShopBuyMissionPopup>();
			MenuPrefabClick(Child(popup, "buyButton"), grow, "OnClickBuy");
			MenuPrefabClick(Child(popup, "closeButton"), grow, "OnClickClose");
			grow.m_prefabMission = Resources.Load<GameObject>("ShopBuyMissionSlot");
		});
		list.prefab = Resources.Load<GameObject>("shop/ShopItemSlot");
	}

	// A drawn piece of equipment's card (ShopGacha_1Item): its label's tween, its own camera (drawn
	// over the screens, whose touches the card turns off while it shows), its model (the card
	// follows its bone), which tells the card it is attached as it wakes, and the card that opens
	// on a touch.
	static void GachaCard(GameObject prefab)
	{
		ShopGachaPresentation.ShopGachaCardController card = prefab.GetComponent<ShopGachaPresentation.ShopGachaCardController>();
		card._labelTweener = Host.Part(prefab, "_labelTweener", typeof(TweenAlpha)).GetComponent<TweenAlpha>();
		Host.Part(prefab, "camera", typeof(Camera), typeof(UICamera)).GetComponent<Camera>().depth = 100;
		Child(Host.Part(prefab, "model", typeof(Animator), typeof(MenuAttachedModel)), "cardBone");
		card._shopGachaCard._boneNameToLink = "cardBone";
		MenuPrefabClick(card._shopGachaCard.gameObject, card, "OnClickCard");
		// An item's card shows no character picture, and no effect asset is here for its grades.
		ShopGachaPresentation.UIShopGachaCard face = card._shopGachaCard;
		Object.DestroyImmediate(face._cardImage.gameObject);
		face._cardImage = null;
		foreach (string[] paths in new[] { face._gradeMaterialPath, face._gradeIdleEffectPrefabPath, face._gradeOpenEffectPrefabPath })
			for (int i = 0; i < paths.Length; i++)
				paths[i] = string.Empty;
	}

	// The card's model: it announces itself to the card as it wakes (to the card's face once that
	// shows), and its animator's controller runs appear, idle, then (once "Open" is set) open and
	// finish, a frame each.
	internal sealed class MenuAttachedModel : MonoBehaviour
	{
		string state;
		bool faceTold;

		void Awake()
		{
			transform.parent.gameObject.SendMessage("OnAttachedModel", gameObject);
		}

		void Update()
		{
			GameObject face = transform.parent.GetComponent<ShopGachaPresentation.ShopGachaCardController>()._shopGachaCard.gameObject;
			if (!faceTold && face.activeInHierarchy)
			{
				faceTold = true;
				face.SendMessage("OnAttachedModel", gameObject);
			}
			Animator animator = GetComponent<Animator>();
			state = state == null ? "appear" : state == "appear" ? "idle"
				: state == "idle" && animator.GetBool("Open") ? "open" : state == "open" ? "finish" : state;
			animator.Play(state);
		}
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
		// A prefab kept from an earlier lobby (the lobby is built again after each battle) is wired already.
		foreach (MenuClickCalls wired in button.GetComponents<MenuClickCalls>())
			if (wired.method == method)
				return;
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
