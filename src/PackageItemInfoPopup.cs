/*
 * Shows a shop package's contents in a popup and lets the player buy it. Show stores the master
 * data and warning type, then OnShow builds the item list, either from the goods already on the
 * master data or from the server's JSON reply. Both paths append mileage entries and set a flag,
 * so the next Update redraws once. Bonus-count items go to a second grid with the remaining unlock
 * count. Buying queues those bonus rewards when exactly one purchase remains, sends the buy
 * request and closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Monster;

/// <summary>
/// Reached through the base class's static instance; the escape key closes it through
/// OnEscapeMessage.
/// </summary>
public class PackageItemInfoPopup : AbstractPopupUI<PackageItemInfoPopup>, IEscapeListener
{
	public GameObject m_prefab;
	public ShopBuyButton m_buyButton;
	public UILabel m_warningLabel;
	public GameObject m_objectBillingTip;
	public GameObject m_normalTypeObj;
	public UIGrid m_grid;
	public GameObject m_tweenTypeObj;
	public UILabel m_labelTweenItemCount;
    /// <summary>
    /// Index 0 holds ordinary items and index 1 the bonus-count items, so UpdateTweenGrid needs at
    /// least two entries here.
    /// </summary>
    public List<UIGrid> m_tweenItemGrid;
	public UILabel m_bonusDescLabel;
	public GameObject lockButton;

	private ShopMasterData m_masterData;
	/// <summary>
	/// Cleared before goods or server items are added; mileage entries are appended at the end.
	/// </summary>
	private List<PackageItemData> m_itemList = new List<PackageItemData>();
	private WARNING_POPUP_TYPE m_warningType;
	/// <summary>
	/// Set once the item list is ready, on either path; Update consumes it so the UI is built once
	/// per refresh.
	/// </summary>
	private bool m_isUpdateUI = false;
	/// <summary>
	/// Only the server parse path writes this, so once true it stays true for later refreshes of
	/// this instance.
	/// </summary>
	private bool m_hasBonusItem = false;
	/// <summary>
	/// Computed in UpdateTweenGrid as total minus played bonus purchases; GetBonusRewardList pays
	/// out only when it equals 1.
	/// </summary>
	private int m_remainUnlockCnt = 0;

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Null data is logged and ignored; the data must be assigned before OnShow, which reads
	/// m_masterData at once.
	/// </summary>
	public static void Show(ShopMasterData data, WARNING_POPUP_TYPE type, GameObject eventListener = null, string methodName = "")
	{
		if (data != null)
		{
			instance.m_masterData = data;
			instance.m_warningType = type;
			instance.OnShow(eventListener, methodName);
		}
		else
		{
			Debug.LogError("data has null.");
		}
	}

	public static void Close()
	{
		instance.OnClickClose();
	}

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		RefreshItemList(m_masterData);
		// Registered so the escape key reaches OnEscapeMessage; OnClickClose removes it again.
		LobbySceneBase.AddEscapeUI(this);
	}

	void Update()
	{
		// Building here rather than in the server callback runs the UI once, on the frame after
		// the list is filled.
		if (m_isUpdateUI)
		{
			UpdateUI();
			m_isUpdateUI = false;
		}
		// The buy button's timer ticks every frame, even when no redraw is pending.
		m_buyButton.UpdateTimer();
	}

	void UpdateUI()
	{
		if (m_masterData == null)
		{
			Debug.LogError("m_masterData has null.");
			return;
		}

		// The key comes from the enum's integer value, e.g. a type with value 3 reads WARNING3.
		m_warningLabel.text = Localization.Localize("WARNING" + (int)m_warningType);

		m_buyButton.SetData(m_masterData);
		// An empty item list leaves the buy button disabled.
		m_buyButton.button.isEnabled = (m_itemList.Count > 0);

		if(null != m_objectBillingTip)
		{ 
			// The billing tip shows only when the billing code is non-empty.
			m_objectBillingTip.SetActive(!string.IsNullOrEmpty(m_masterData.billing_code));
		}
		
		if(m_hasBonusItem)
		{
			UpdateTweenGrid();
		}
		else
		{
			UpdateNormalGrid();
		}

		if(lockButton != null)
		{
			// Hidden by default; only the sequence check below shows it.
			lockButton.SetActive(false);
		}

		// 2018.10.31 시퀀스 구매 아이템인 경우 이전 단계를 구매하지 않았으면 락으로 막아준다
		if(m_masterData.isSequenceBuyItem)
		{
			// A null list of earlier steps, with valid master data, locks the purchase.
			List<int> beforItemList = ShopManager.instance.GetDicSequenceItemKeyToList(m_masterData.sn);

			if(m_masterData.IsValid() && beforItemList == null)
			{
				m_buyButton.button.isEnabled = false;
				lockButton.SetActive(true);
			}
		}
	}
	
	void UpdateNormalGrid()
	{
		m_normalTypeObj.SetActive(true);
		m_tweenTypeObj.SetActive(false);

		AddDatawithGrid(m_itemList, ref m_grid);
	}
	
	void UpdateTweenGrid()
	{
		m_normalTypeObj.SetActive(false);
		m_tweenTypeObj.SetActive(true);

		UIGrid grid0 = m_tweenItemGrid[0];
		UIGrid grid1 = m_tweenItemGrid[1];

		List<PackageItemData> normalTypeList = new List<PackageItemData>();
		List<PackageItemData> remainTypeList = new List<PackageItemData>();

		int totalBuyCount = 0;
		int playedBuyCount = 0;
		if(m_masterData != null)
		{
			ShopBuyUserInfo info = ShopManager.GetShopBuyUserInfo(m_masterData.sn);
			if(info != null)
			{
				totalBuyCount = m_masterData.bonus_buy_count;
				playedBuyCount = info.bonus_buy_count;
				// Example: bonus_buy_count 5 on the master and 3 on the user's record gives 2
				// remaining.
				m_remainUnlockCnt = totalBuyCount - playedBuyCount;
				// 보너스 획득개수 변경
				m_bonusDescLabel.text = string.Format(Localization.Localize("BILLINGPACKAGE08"), totalBuyCount);
			}
			else
			{
				Debug.LogError("info has null.");
			}
		}
		else
		{
			Debug.LogError("m_masterData has null.");
		}

		// If the user info is missing, totalBuyCount stays 0 and the warning is formatted with 0.
		string warningMessage = string.Format(Localization.Localize("WARNING100"), totalBuyCount);
		// Appends to the text UpdateUI set just before this call, so the base warning stays on the
		// first line.
		m_warningLabel.text = string.Format("{0}\n{1}", m_warningLabel.text, warningMessage);

		for (int i = 0; i < m_itemList.Count; i++)
		{
			if(m_itemList[i].isBonusCountItem)
			{
				// Each bonus item carries the remaining count for its row to display.
				m_itemList[i].remainUnlockCnt = m_remainUnlockCnt;
				remainTypeList.Add(m_itemList[i]);
			}
			else
			{
				normalTypeList.Add(m_itemList[i]);
			}
		}

		AddDatawithGrid(normalTypeList, ref grid0);
		AddDatawithGrid(remainTypeList, ref grid1);

		if(null != m_labelTweenItemCount)
		{
			// The count covers only the ordinary grid's items.
			m_labelTweenItemCount.text = string.Format("{0} ({1})", Localization.Localize("BILLINGPACKAGE07"), normalTypeList.Count.ToString());
		}
	}
	
	void AddDatawithGrid(List<PackageItemData> list, ref UIGrid grid)
	{
		for (int idx = 0; idx < list.Count; idx++)
		{
			// Rows are only added here; nothing in this method removes earlier children of the
			// grid.
			GameObject item = Instantiate(m_prefab) as GameObject;
			// Puts the row's hierarchy on the popup's layer before it is parented.
			item.transform.LayerChildren(gameObject.layer);
			item.transform.parent = grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			// SetData is reached by SendMessage, so whichever component on the prefab defines it
			// receives the entry.
			item.SendMessage("SetData", list[idx]);
		}
		grid.repositionNow = true;
	}

	List<RewardData> GetBonusRewardList()
	{
		List<RewardData> retList = new List<RewardData>();
		
		// Bonus rewards are collected only when exactly one purchase remains; otherwise the list
		// comes back empty.
		if(m_remainUnlockCnt == 1)
		{
			for (int idx = 0; idx < m_itemList.Count; idx++)
			{
				PackageItemData data = m_itemList[idx];

				if(data.isBonusCountItem)
				{
					retList.Add(new RewardData(data.itemType, data.itemValue, data.itemQty));
				}
			}
		}

		return retList;
	}

	void RefreshItemList(ShopMasterData master)
	{
		if(m_masterData.goods1_type == 0)
		{
		// 보이는 정보들은 인벤토리에 없는 정보들이므로 서버에 다시 요청
			RequestItemList(m_masterData);
		}
		else
		{
			// 이미 서버에서 받아온 정보를 통해 아이템리스트를 만들어주면 된다.

			m_itemList.Clear();

			ShopItemInfo[] goods = m_masterData.GetGoods();
			
			for (int i = 0; i < goods.Length; i++)
			{
				// Goods slots with type 0 are skipped.
				if (goods[i].type != 0)
				{
					PackageItemData data = new PackageItemData();
					data.itemSn = m_masterData.sn;
					data.itemType = goods[i].type;
					data.itemValue = goods[i].value;
					data.itemQty = goods[i].qty;

					m_itemList.Add(data);
				}
			}

			// Mileage entries are appended after the goods, so they come last in the grid.
			pushMileagePoint();
			m_isUpdateUI = true;
		}
	}

	void RequestItemList(ShopMasterData master)
	{
		// Stays disabled until UpdateUI re-enables it for a non-empty list.
		m_buyButton.button.isEnabled = false;

		if (master == null)
		{
			Debug.LogError("master has null.");
			return;
		}
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// The query also carries the hash codes of four shop tables, so onFailedItemList can react
		// to a hash-code error by reloading shop data.
		sb.Append("getshoplistitem?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&sn=").Append(master.sn);
		sb.Append("&shophashcode=").Append(ShopManager.instance.MasterTable.HashCode);
		sb.Append("&shopextrahashcode=").Append(ShopManager.instance.ExtraTable.HashCode);
		sb.Append("&shopgacharatehashcode=").Append(ShopManager.instance.GachaRateTable.HashCode);
		sb.Append("&shopstepupgachahashcode=").Append(ShopManager.instance.StepUpTable.HashCode);
		// Results come back to this object through the callback methods named by string.
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessItemList", "onFailedItemList", false, false, true);
	}
	
	void onSuccessItemList(string text)
	{
		m_itemList.Clear();

		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
		{
			// Tokens are skipped until the shopitemlist property, whose array is then walked.
			if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "shopitemlist"))
			{
				// A null list returns before m_isUpdateUI is set, so the popup is not redrawn.
				if (JsonUtil.IsValueNull(reader))
				{
					Debug.LogError("value has null.");
					return;
				}
				
				PackageItemData data = null;
				while (reader.Read())
				{
					if("ArrayStart" == reader.Token.ToString())
					{
					}
					else if("ArrayEnd" == reader.Token.ToString())
					{
						break;
					}
					else if("ObjectStart" == reader.Token.ToString())
					{
						// Each object start begins a fresh entry, which is added at its object
						// end.
						data = new PackageItemData();
					}
					else if("ObjectEnd" == reader.Token.ToString())
					{
						m_itemList.Add(data);
					}
					else if("PropertyName" == reader.Token.ToString())
					{
						// Parse receives the reader at each property name and fills the current
						// entry.
						data.Parse(data, reader);

						// Any one bonus-count item switches the popup to the two-grid layout.
						if(data.isBonusCountItem)
						{
							m_hasBonusItem = true;
						}
					}
				}
			}
		}
		reader.Close();

		pushMileagePoint();
		
		m_isUpdateUI = true;
	}

	// [마일리지 포인트] 상점 결과에 내려오지 않던 마일리지 포인트를 목록에 추가
	void pushMileagePoint()
	{
		// For cash packages the discounted price, or the full price when the discount is zero or
		// less, becomes the quantity of an item type 75 entry; e.g. discounted 0 and price 1200
		// adds quantity 1200.
		if(m_masterData.GetPriceType() == ITEM_PRICE_TYPE.CASH)
		{
			int price = m_masterData.GetDiscountedPrice();
			if(0 >= price)
			{
				price = m_masterData.GetPrice();
			}

			if(0 < price)
			{
				PackageItemData data = new PackageItemData();
				data.itemSn = m_masterData.sn;
				data.itemType = 75;
				data.itemQty =  price;
				m_itemList.Add(data);
			}
		}

		// Bonus mileage is a separate type 75 entry marked with giveType -1.
		if(m_masterData.bonus_mileage > 0)
		{
			PackageItemData data = new PackageItemData();
			data.itemSn = m_masterData.sn;
			data.itemType = 75;
			data.itemQty = m_masterData.bonus_mileage;
			data.giveType = -1;
			m_itemList.Add(data);
		}
	}
	
	void onFailedItemList(string error)
	{
		// Each handled error unloads the shop data before the OK popup; other errors get no
		// response here.
		if(ShopManager.instance.IsInvalidHashCodeError(error))
		{
			ShopManager.UnLoad();
			// Confirming calls OnReloadShopData on this object.
			PopupUI.instance.ShowOk(Localization.Localize("ERROR133"), gameObject, "OnReloadShopData");
		}
		else if (error == "sn-not-exists")
		{
			ShopManager.UnLoad();
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
		else if (error == "item-not-exist")
		{
			ShopManager.UnLoad();
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	void OnClickBuy()
	{
		if (m_masterData == null)
		{
			Debug.LogError("m_masterData has null.");
			return;
		}

		// Cleared first so bonus rewards left from an earlier purchase are not carried into this
		// one.
		FriendManager.instance.myData.packageBonusQueue.Clear();
		List<RewardData> bonusRewardList = GetBonusRewardList();
		if(bonusRewardList.Count > 0)
		{
			for (int idx = 0; idx < bonusRewardList.Count; idx++)
			{
				FriendManager.instance.myData.packageBonusQueue.Enqueue(bonusRewardList[idx]);
			}
		}

		// The popup closes right after starting the purchase, without waiting for its result.
		TManager<ShopBuyClient>.Instance.Buy(m_masterData, null);
		OnClickClose();
	}

	void OnClickClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		OnClose();
	}

	void OnClickInfo()
	{
		Vector3 pos = transform.localPosition;
		TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), pos.x, pos.y, 0f, TextAnchor.UpperCenter, 0, true);
	}

	void OnReloadShopData()
	{
		// Resets the last update time to the default DateTime before CheckValidData runs with
		// OnSuccessLoadData as its callback.
		FriendManager.instance.myData.shop_last_update_dt = new DateTime();
		ShopManager.CheckValidData(OnSuccessLoadData);
	}

	void OnSuccessLoadData(object sender, EventArgs e)
	{
		// Unsubscribes from the manager's load event so this handler runs only once, then closes.
		ShopManager.instance.OnSuccessLoadData -= OnSuccessLoadData;
		OnClickClose();
	}
}
