/*
 * Builds and drives the shop's item list: it takes open, update and refresh events, picks a tab,
 * fills a table with slot prefabs from ShopManager's per-tab data, and can scroll to a requested
 * item. Opening calls ShopManager.CheckValidData, whose callback OnSuccessLoadData either ticks
 * the tab's checkbox or calls ShowTap, and ShowTap rebuilds the list through UpdateItemList.
 * _selectSN carries a requested item through that chain. Gifting runs through ShowGiftFriendList,
 * ClickGift, SendGift and the billing-start callbacks, with giftData_ and giftUsn_ holding the
 * chosen item and the recipient between those steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/shop/NewShopItemList")]
public class NewShopItemList : MonoBehaviour
	, Monster.IEventListener
{
	public GameObject prefab;
	public UIScrollView dragPanel;
	public UICustomTable itemTable;
	public UICustomCheckbox[] checkBoxes;
	public UICamera giftFriendListCamera;
	public ShopTabUI shopTabUi;
	public GameObject defaultTopObjRoot;
	public GameObject[] defaultTopObjs;
	public UILabel mileagePntLabel;

	private GameObject _cachedGameObject;

	/// <summary>
	/// Looks up gameObject on first access and reuses the stored reference afterwards.
	/// </summary>
	public GameObject cachedGameObject{
		get
		{
			if( _cachedGameObject == null )
			{
				_cachedGameObject = gameObject;
			}

			return _cachedGameObject;
		}
	}

	/// <summary>
	/// Tab being shown or about to be shown. Open handlers set it before the data check, so
	/// OnSuccessLoadData and OnSuccessResponseEvent know which tab to show.
	/// </summary>
	private SHOP_TAB _selectTab;
	public SHOP_TAB selectTab{ get{ return _selectTab; } }

	/// <summary>
	/// Serial number of an item to focus on the next list build; 0 means none. ShowTap resets it
	/// after trying to focus, and while it is set the icon animation is skipped.
	/// </summary>
	private int _selectSN = 0;

	/// <summary>
	/// Item chosen for gifting, set by ShowGiftFriendList and read by ClickGift, SendGift and
	/// onSuccessBillingStart.
	/// </summary>
	private ShopMasterData giftData_;
	/// <summary>
	/// Recipient's user number, set by ClickGift and used in the billing request and the purchase
	/// call.
	/// </summary>
	private long giftUsn_;

	/// <summary>
	/// IsRunDelayTimer compares against _selectTab rather than its argument, so the assignment must
	/// come first. If the tab holds delayed or step-up items, the tab is shown only after the
	/// server refresh answers, in OnSuccessResponseEvent.
	/// </summary>
	public void ClickTab(SHOP_TAB shopTab)
	{
		_selectTab = shopTab;

		// 딜레이 타이머가 필요한지 체크
		if (IsRunDelayTimer(_selectTab))
		{
			// 서버에서 데이터 새로 받아옴
			ShopManager.instance.OnSuccessResponseEvent += OnSuccessResponseEvent;
			ShopManager.instance.RequestShopEvent_Refresh();
		}
		else ShowTap(_selectTab);
	}

	#region Check Notice
	/// <summary>
	/// Shows the notice and flags PopupOpenManager as showing a popup; the OK button calls
	/// NoticePopupOk, which moves the manager on. It always returns true.
	/// </summary>
	private bool CheckBattleShopNotice()
	{
		PopupUI.instance.ShowOk( Localization.Localize( "SHOP77" ), gameObject, "NoticePopupOk" );
		GlobalReferencingMonoBehaviour_Destroyable<PopupOpenManager>.Instance.m_isShowPopup = true;
		
		return true;
	}
	
	public void NoticePopupOk()
	{
		GlobalReferencingMonoBehaviour_Destroyable<PopupOpenManager>.Instance.Next();
	}
	
	/// <summary>
	/// Compares only the two-digit day of the month with the value stored under the key. For
	/// example, stored "05" and today "06" writes "06" and returns true; a second call that day
	/// returns false.
	/// </summary>
	private bool CheckPlayerPrefs(string a_context)
	{
		string nowDay = System.DateTime.Now.ToString("dd");
		string s = PlayerPrefs.GetString(a_context);
		if(!nowDay.Equals(s))
		{
			PlayerPrefs.SetString(a_context, nowDay);
			return true;
		}
		return false;
	}

	#endregion

	/// <summary>
	/// Rebuilds the table from scratch and returns the slot that matched _selectSN, or null when
	/// there is no match or no SN was requested.
	/// </summary>
	public GameObject UpdateItemList(SHOP_TAB shopTab, bool playAni = true)
	{
		GameObject _selItem = null;
		itemTable.Clear();

		// 상품 리스트에 SN 넣고 정렬해둔걸 꺼내오기
		List<ShopMasterData> datas = ShopManager.GetTable(shopTab);
		if( datas.Count > 0 )
		{
			for( int i = 0; i < datas.Count; i++ )
			{
				// Entries with sn 180 are never added to the list.
				if (datas[i].sn == 180)
					continue;

				// Each entry may name its own slot prefab; GetSlotPrefab falls back to the
				// inspector prefab when loading fails.
				GameObject item = itemTable.PushBack( GetSlotPrefab(datas[i].prefab) );
				NGUITools.SetLayer(item, gameObject.layer);

				ShopEventData eventData = ShopManager.instance._shopEventData;
				// Without shop event data the slot is still pushed but gets no data and cannot be
				// focused.
				if ( item != null && eventData != null )
				{
					ShopItemSlot itemSlot = item.GetComponent<ShopItemSlot>();

					if ( itemSlot != null )
					{
						itemSlot.SetData( datas[i] );

						// 초기화에 지정된 아이템 선택
						if(_selectSN != 0 && itemSlot.CheckSn(_selectSN))
						{
							_selItem = itemSlot.gameObject;
							itemSlot.ActiveFucus(true);
						}
					}
				}
			}
			// Asks the table to lay out the new children; the position changes appear after the
			// table's next update, not right away.
			itemTable.repositionNow = true;
		}

		// Only children up to the table's active child index get the icon animation, since later
		// ones are not visible.
		if ( playAni )
		{
			// play ani
			for ( int i = 0; i < itemTable.childrenList_.Count; i++ )
			{
				// 안 보이는 슬롯은 연산에서 제외
				if ( i > itemTable.GetActiveChildIndex() )
					break;

				ShopItemSlot shopitemSlot = itemTable.childrenList_[i].GetComponent<ShopItemSlot>();

				if ( shopitemSlot != null  )
					shopitemSlot.ShowIconAnimation();
			}
		}

		// Scrolls the panel back to its start so a new tab does not keep the previous tab's
		// offset.
		dragPanel.ResetPosition();

		return _selItem;
	}

	/// <summary>
	/// The EVENT tab is never shown here and leaves _selectTab unchanged.
	/// </summary>
	public void ShowTap(SHOP_TAB shopTab)
	{
		if (shopTab == SHOP_TAB.EVENT)
			return;

		shopTabUi.CheckTabStatus(shopTab);
		_selectTab = shopTab;
		// checkBoxes is indexed by the SHOP_TAB value, so the array order must match the enum.
		checkBoxes[(int)shopTab].isChecked = true;

		// A pending SN focus suppresses the icon animation.
		bool playAni = (_selectSN == 0);
		GameObject selItem = UpdateItemList(shopTab, playAni);

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		SharedData.prevShopTab = SHOP_TAB.NONE;

		// A pending drag target takes priority. In that case _selectSN is not reset and carries
		// over to the next ShowTap.
		if (SharedData.m_DragTargetData != null)
		{
			StartCoroutine("CheckDragTarget");
		}
		else if (_selectSN != 0)
		{
			// If the requested item is not in this tab's list, a SHOP68 notice appears instead of
			// scrolling.
			if (selItem != null)
				StartCoroutine(MoveItemToCenter(selItem));
			else
				PopupUI.instance.ShowOk(Localization.Localize("SHOP68"), null, string.Empty);

			_selectSN = 0;
		}

		// The mileage info popup is tied to an openable key that ShowMileageInfoPopup sets, so it
		// appears once. It shows at once when no popup is queued and is otherwise added to
		// PopupOpenManager's queue.
		if (shopTab == SHOP_TAB.MILEAGE && CommonUtil.IsVersionOpenableWithKey(CommonConst.MILEAGE_POPUP_OPENABLE_KEY))
		{
			if (PopupOpenManager.IsEmptyPopup())
				ShowMileageInfoPopup();
			else
				PopupOpenManager.AddPopupType(new PopupOpenManager.ActionFunc(ShowMileageInfoPopup), null, true);
		}

		CustomEventObj baseGroupEvt = new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP);
		baseGroupEvt.arguments.Add("subtype", shopTab);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(baseGroupEvt);

		CustomEventObj titleEvt = new CustomEventObj(CustomEventObj.UI_TITLE);
		int tabIndex = (int)shopTab;
		// Tab values 7 through 10 get the TOPUI_TITLE5_1 title; all other tabs get TOPUI_TITLE5.
		if (tabIndex > 6 && tabIndex < 11)
			titleEvt.arguments.Add("title", Localization.Localize("TOPUI_TITLE5_1"));
		else
			titleEvt.arguments.Add("title", Localization.Localize("TOPUI_TITLE5"));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(titleEvt);
	}

	public void Dispose()
	{
		itemTable.Clear();
	}

	/// <summary>
	/// Handlers are registered by method name, so renaming UpdateTab, RefreshTab, OpenShop or the
	/// other targets silently breaks the wiring. OnDestroy removes the registrations.
	/// </summary>
	void Awake()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_SHOP, gameObject, "UpdateTab");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_REFRESH_SHOP, gameObject, "RefreshTab");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_OPEN_SHOP, this, "OpenShop");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_OPEN_SHOP_WITH_SN, this, "OpenShopWithSN");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_OPEN_SHOP_WITH_POPUPCHECK, this, "OpenShopWithPopupCheck");
		Monster.EventManager.AddEventListener( GlobalEvents.Event_UI_ClickGift, this, "ClickGift" );
		Monster.EventManager.AddEventListener( GlobalEvents.Event_UI_ShowGiftFriendList, this, "ShowGiftFriendList" );
		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_SwitchScene, this, "OnSwitchScene");
	}

	// Use this for initialization
	void Start()
	{
	}

	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);

		// Unregisters from the EventManager only when an instance has been created.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE_SHOP, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_REFRESH_SHOP, gameObject);
		}
	}

	/// <summary>
	/// When gift cash is off, the second checkbox is hidden and each later one moves left one slot
	/// of 111 units: index 2 goes to x 111, index 3 to 222. The limited costume list is fetched
	/// only when SharedData's timestamp check passes.
	/// </summary>
	void OnStart()
	{
		// enabled_gift_cash 가 false 인 경우 목록에서 빼준다
		if ( FriendManager.instance.myData.enabled_gift_cash == false )
		{
			checkBoxes[1].gameObject.SetActive( false );

			// 순번 땡김
			for ( int i = 2; i < checkBoxes.Length; i++ )
				CommonUtil.SetLocalPositionX(checkBoxes[i].gameObject, 111f * (i - 1));
		}

		if (SharedData.CheckLimitedCostumeListUpdateTimeStamp())
		{
			string APIURL = "getlimitedcostumeidlist?sid=" + FriendManager.instance.myData.sid;
			WWWUtil.instance.Get(APIURL, gameObject, "OnSuccessLimitedCostumeList", "LoadTitle", true, false, true);
		}

		timeStamp = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Resets the stored last update time to a default DateTime, then validates the shop data
	/// again. Several failure popups call this as their OK callback.
	/// </summary>
	void OnReloadShopData()
	{
		FriendManager.instance.myData.shop_last_update_dt = new DateTime();
		ShopManager.CheckValidData(OnSuccessLoadData);
	}

	/// <summary>
	/// If the tab's checkbox is not yet ticked it is ticked here and ShowTap is not called
	/// directly; an already ticked checkbox gets ShowTap right away.
	/// </summary>
	void OnSuccessLoadData(System.Object sender, EventArgs e)
	{
		if (!checkBoxes[(int)_selectTab].isChecked)
		{
			shopTabUi.CheckTabStatus(_selectTab);
			checkBoxes[(int)_selectTab].isChecked = true;
		}
		else
		{
			ShowTap(_selectTab);
		}
	}

	private void OpenShop(SHOP_TAB category)
	{
		_selectTab = category;
		ShopManager.CheckValidData(OnSuccessLoadData);
	}

	/// <summary>
	/// The tab comes from the item itself. Spot items, unknown serials and invalid entries all open
	/// the RECOMMENDATION tab. The SN is kept even when the item was not found, so ShowTap then
	/// shows the SHOP68 notice.
	/// </summary>
	private void OpenShopWithSN(int sn)
	{
		ShopMain.instance.m_isPopupOpenCheck = true;
		ShopMasterData find;
		if(ShopManager.Find(sn, out find) && find != null && find.IsValid())
		{
			_selectTab = find.GetTabIndex();

			if( find.GetItemType() == ITEM_TYPE_INDEX.Spot_Item )
			{
				_selectTab = SHOP_TAB.RECOMMENDATION;
			}
		}
		else
		{
			_selectTab = SHOP_TAB.RECOMMENDATION;
		}
		
		_selectSN = sn;
		
		ShopManager.CheckValidData(OnSuccessLoadData);
	}

	private void OpenShopWithPopupCheck(SHOP_TAB category, bool popupOpenCheck)
	{
		ShopMain.instance.m_isPopupOpenCheck = popupOpenCheck;
		OpenShop(category);
	}

	#region Popup
	/// <summary>
	/// Sets the openable key so ShowTap does not offer this popup again. It returns true to fit
	/// PopupOpenManager's action signature.
	/// </summary>
	private bool ShowMileageInfoPopup()
	{
		CommonUtil.SetVersionOpenableWithKey(CommonConst.MILEAGE_POPUP_OPENABLE_KEY);
		ShowMileageTip();
		return true;
	}
	#endregion

	/// <summary>
	/// Stores the recipient and opens the gift confirmation; its confirm button calls SendGift.
	/// </summary>
	private void ClickGift(UserData userData)
	{
		giftUsn_ = userData.usn;
		ShopBuyPopup.instance.ShowGift( giftData_, userData.kakaoUserData.name, gameObject, "SendGift" );
	}
	
	private void ShowGiftFriendList(ShopMasterData data)
	{
		giftData_ = data;
		giftFriendListCamera.gameObject.SetActive(true);
	}
	
	private void OnSwitchScene(LobbyScene curScene, LobbyScene prevScene)
	{
		if (curScene == LobbyScene.Shop)
		{
			shopTabUi.m_IsSetNewIcon = true;
		}
	}

	/// <summary>
	/// Waits 0.1 seconds for the list to settle. If the target is on another tab it switches tabs
	/// and exits early, skipping the reset at the end, so the drag data survives for the ShowTap
	/// that the tab change triggers.
	/// </summary>
	IEnumerator CheckDragTarget()
	{
		yield return new WaitForSeconds(0.1f);
		if(dragPanel != null && SharedData.m_DragTargetData != null)
		{
			if(_selectTab != SharedData.m_DragTargetData.GetTabIndex())
			{
				ClickTab(SharedData.m_DragTargetData.GetTabIndex());
				yield break;
			}

			SpringPanel sp;
			if((sp = SpringPanel.Begin(dragPanel.gameObject, dragPanel.transform.localPosition, 13f)) != null)
			{
				// Sums the widths of the slots before the target. For example, two preceding slots
				// 200 wide move the spring target 400 to the left.
				float offset = 0f;
				for(int i = 0; i < itemTable.childrenList_.Count; i++)
				{
					ShopItemSlot slot = itemTable.childrenList_[i].GetComponent<ShopItemSlot>();
					if(slot != null && slot.CheckSn(SharedData.m_DragTargetData.sn))
					{
						// When the buy popup flag is set, buying starts on the found slot; the
						// loop stops either way.
						if(SharedData.m_OpenBuyPopup)
							Monster.TManager<ShopBuyClient>.Instance.Buy(SharedData.m_DragTargetData, slot);
						break;
					}
					// Accumulate the total width..
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(slot.transform, true);
					offset += b.size.x;
				}

				Vector3 pos = sp.target;
            	pos.x -= offset;
				sp.target = pos;
            	sp.enabled = true;
			}
			
		}
		// Clears the drag request so later ShowTap calls do not run this coroutine again.
		SharedData.m_DragTargetData = null;
		SharedData.m_OpenBuyPopup = false;
	}

	/// <summary>
	/// Waits one frame so the table has laid out its children before their positions are read.
	/// </summary>
	IEnumerator MoveItemToCenter(GameObject targetItem)
	{
		yield return null;

		if(targetItem != null)
		{
			// Assumes the table has at least one item, since the first item's position is the
			// reference point.
			GameObject firstItem = itemTable.GetItem(0);
			Vector3 pos1 = firstItem.transform.localPosition;
			Vector3 pos2 = targetItem.transform.localPosition;
			UIWidget widget = targetItem.GetComponent<UIWidget>();
			float itemWidgetWidth = widget != null ? widget.width : 0;
			// For example, with the first slot
			// at x 0, the target at 600, a clip width of 800 and a slot width of 200, offset.x =
			// -600 + 400 - 100 = -300.
			Vector3 offset = pos1 - (pos2 - pos1);
			offset.x = offset.x + dragPanel.panel.baseClipRegion.z / 2f - itemWidgetWidth / 2f;

			//Scroll View의 Settings를 Non-RealTime로 설정을 해야, MoveRelative로 즉시 반영이 가능함
			dragPanel.MoveRelative(offset);
			// Pulls the panel back inside its scroll bounds after the move, so items near the ends
			// cannot be pushed past the edge.
			dragPanel.RestrictWithinBounds(true);
		}
	}

	/// <summary>
	/// Scans for the limited_costume_id_list property and marks each costumeID in it as a limited
	/// skin, stopping at the array's end token.
	/// </summary>
	void OnSuccessLimitedCostumeList(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "limited_costume_id_list"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "costumeID"))
					{
						int costume_id = JsonUtil.GetValueInt(reader);
						CharacterDataManager.SetLimitedSkin(costume_id, true);
					}
				}
			}
		}
		reader.Close();
	}

	/// <summary>
	/// Hides the friend list and asks the server to start a gift billing transaction. The request
	/// carries the four shop table hash codes, which the server checks against its own tables.
	/// </summary>
	void SendGift()
	{
		giftFriendListCamera.gameObject.SetActive(false);

		string APIURL = "billingstart?sid=";
		APIURL += FriendManager.instance.myData.sid;
		APIURL += "&itemid=" + giftData_.billing_code;
		APIURL += "&fusn=" + giftUsn_;
		APIURL += "&storetype=" + PlatformPlugins.instance.GetStoreName();
		APIURL += "&giftflag=" + 1;
		APIURL += "&sn=" + giftData_.sn;
		APIURL += "&shophashcode=" + ShopManager.instance.MasterTable.HashCode;
		APIURL += "&shopextrahashcode=" + ShopManager.instance.ExtraTable.HashCode;
		APIURL += "&shopgacharatehashcode=" + ShopManager.instance.GachaRateTable.HashCode;
		APIURL += "&shopstepupgachahashcode=" + ShopManager.instance.StepUpTable.HashCode;

		WWWUtil.instance.Get( APIURL, gameObject, "onSuccessBillingStart", "onFailedBillingStart", true, false, true );

		// Recorded as the item being bought; onFailedBillingStart clears it again.
		ShopManager.NowBuyMasterData = giftData_;
	}
	#region ETC
	// 딜레이 타이머가 필요한지 확인
	private bool IsRunDelayTimer(SHOP_TAB shopTab)
	{
		List<ShopBuyUserInfo> datas = ShopManager.instance._shopEventData.userInfo;
		for (int i = 0; i < datas.Count; ++i)
		{
			ShopMasterData master = ShopManager.instance.MasterTable.GetData(datas[i].item_sn);
			if (master != null)
			{
				ShopStepUpData stepUpData = master.GetStepUpData();

				if(master.GetTabIndex() == _selectTab)
				{
					if (datas[i].delay_sec > 0L || stepUpData != null)
						return true;
				}
	
			}
		}
		return false;
	}

	private GameObject GetSlotPrefab(string prefabName)
	{
		string path = string.Format("shop/{0}.prefab", prefabName);
		GameObject slot = AssetBundleLoader.Load<GameObject>(path);

		if (slot == null)
			return prefab;
		return slot;
	}
	#endregion

	#region 서버응답
	private float timeStamp;
	//구매 확인 이후, 진행할 트랜잭션 시작 요청
	//트랜젝션 ID를 할당받는다.
	void onSuccessBillingStart( string text )
	{
		// Defaults are kept when a field is missing: empty tid and raw data, and not blocked.
		string guid		= string.Empty;
		string rawData	= string.Empty;
		bool blocked	= false;
		
		JsonReader reader = new JsonReader( text );
		
		while ( reader.Read() )
		{
			if ( JsonUtil.IsPropertyToken( reader ) )
			{
				if ( JsonUtil.IsPropertyName( reader, "tid" ) )
				{
					guid = JsonUtil.GetValue( reader );
				}
				else if ( JsonUtil.IsPropertyName( reader, "block-message?" ) )
				{
					blocked = JsonUtil.GetValueBoolean( reader );
				}
				else if ( JsonUtil.IsPropertyName( reader, "rawdata" ) )
				{
					rawData = JsonUtil.GetValue( reader );
				}
			}
		}
		
		reader.Close();
		
		// The blocked flag is stored on the recipient's cached user data only when that user is
		// known locally.
		UserData data = FriendManager.instance.FindUserData(giftUsn_);
		if ( data != null )
			data.message_blocked = blocked;
		
		// Hands the transaction id and raw data to the platform purchase flow for the gift
		// recipient.
		PlatformPlugins.instance.Purchase( giftUsn_, giftData_, guid, rawData );
	}
	
	/// <summary>
	/// Maps each server reason string to a localized popup. Some failures reload shop data through
	/// OnReloadShopData, and any unknown reason falls through to ERROR4 with LoadTitle as the
	/// callback.
	/// </summary>
	void onFailedBillingStart(string reason)
	{
		ShopManager.NowBuyMasterData = null;

		if (reason == "not-registered-item")
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("BILLINGERROR01"), reason), null, string.Empty );
			return;
		}
		
		if (reason == "receiver-present-over")
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("BILLINGERROR02"), reason), null, string.Empty );
			return;
		}
		
		if (reason == "sender-present-over")
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("BILLINGERROR03"), reason), null, string.Empty );
			return;
		}
		
		if (reason == "billing-over")
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("BILLINGERROR04"), reason), null, string.Empty );
			return;
		}
		
		if (reason == "invalid-storetype")
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("BILLINGERROR05"), reason), null, string.Empty );
			return;
		}
		
		// 이전 아이템을 구매하지 않았습니다.
		if (reason == "not-buy-prev-item")
		{
			PopupUI.instance.ShowOk( Localization.Localize("BILLINGERROR08"), gameObject, "LoadTitle" );
			return;
		}
		
		// 월간 구매 기간이 아닙니다.
		if (reason == "is-not-buyable-date")
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("MONTHLYSHOPITEMERROR01"), gameObject, "OnReloadShopData" );
			return;
		}

		// 상점 해시코드가 일지하지 않음.
		if (reason == "shophashcode-invalid"
			|| reason == "shopextrahashcode-invalid"
			|| reason == "shopgacharatehashcode-invalid"
			|| reason == "shophashcode-not-exist"
			|| reason == "shopextrahashcode-not-exist")
		{
			// Drops the loaded shop tables before the popup's reload, so fresh tables with
			// matching hash codes are fetched.
			ShopManager.UnLoad();
			PopupUI.instance.ShowOk( Localization.Localize("ERROR133"), gameObject, "OnReloadShopData" );
			return;
		}
		
		if (reason == "newbie-time-limit")
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("NEWBIESUPPORT5"), null, string.Empty );
			// Game settings are sent first; their reply goes to UpdateNewbieSupportState, which
			// applies them and reloads shop data.
			GameSettings.instance.SendGameSettings(UpdateNewbieSupportState);
			return;
		}

		// 한정아이템 구매한도 초과 / 구매횟수 초과
		if (reason == "not-buy-good")
		{
			PopupUI.instance.ShowOk( Localization.Localize("BILLINGERROR09"), gameObject, "OnReloadShopData" );
			return;
		}
		
		PopupUI.instance.ShowOk( string.Format(Localization.Localize("ERROR4"), reason), gameObject, "LoadTitle" );
	}

	void UpdateNewbieSupportState(string data)
	{
		GameSettings.instance.SetGameSettings( data );
		OnReloadShopData();
	}

	#region Tab 갱신 이벤트 처리
	/// <summary>
	/// The event must carry a boxed int under "param"; unboxing any other type throws.
	/// </summary>
	private void UpdateTab(CustomEventObj evt)
	{
		int subtype = (int)evt.arguments["param"];
		ShowTap((SHOP_TAB)subtype);
	}
	private void RefreshTab(CustomEventObj evt)
	{
		ShowTap(_selectTab);
	}
	#endregion

	#region DelayTimer Event Process
	/// <summary>
	/// A server time of zero or less is replaced with local Unix seconds before the tab is shown.
	/// For example, a local clock 1,000 seconds past 1970 UTC gives now = 1000.
	/// </summary>
	private void OnSuccessResponseEvent(System.Object sender, System.EventArgs e)
	{
		if (FriendManager.instance.myData.now <= 0)
		{
			Debug.LogError("now dt has 0.");
			FriendManager.instance.myData.now = (long)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
		}

		ShowTap(_selectTab);
	}
	#endregion

	#region mileage
	private void ShowMileageTip()
	{
		MissionControlShortcutPopupUI.instance.ShowWithRewardUI(
			MissionControlShortcutData.SHORTCUT_TYPE.MILEAGE_POINT, null, null, false);
	}

	/// <summary>
	/// Called from a UI message; opens the same mileage point shortcut popup as the first-visit
	/// tip.
	/// </summary>
	private void OnClickMileagePoint()
	{	
		ShowMileageTip();
	}
	#endregion
	#endregion
}
