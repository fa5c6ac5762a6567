/*
 * Sells part of one enchant-material stack. SetItem resets the amount to 1, draws the icon and
 * name, and then UpdateUI draws the count and price. The plus, minus and max buttons change the
 * amount and redraw through UpdateUI. The sell button sends the request. On success the reply is
 * parsed, the count left is stored, a UI refresh is broadcast and the popup closes. A failure only
 * shows a message. The popup receives the back key only while it is enabled.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Sells some of one enchant material for coins: the player picks how many (1 to all held),
/// sees the total price and confirms; "sellmaterial" answers with the new coin balance ("coin")
/// and the count left ("material_qty").
/// </summary>
public class MaterialsSellPopupUI : AbstractPopupUI<MaterialsSellPopupUI>, IEscapeListener
{
	public UITexture iconTexture_;
	public UILabel nameLabel_;
	public UILabel countLabel_;
	public UILabel priceLabel_;

	private EnchantMaterialData item_;
	/// <summary>
	/// Amount to sell. SetItem starts it at 1, and plus and minus keep it within 1 to StackCnt.
	/// OnClickMax copies StackCnt directly, so an empty stack gives 0, which OnClickSell then
	/// refuses.
	/// </summary>
	private int count_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	public void SetItem(EnchantMaterialData item)
	{
		item_ = item;
		count_ = 1;
		OnShow();
		CommonUtil.SetExtendEquipTexture(iconTexture_, item_.materialData.ItemIconPath);
		nameLabel_.text = item_.materialData.ItemName;
		UpdateUI();
	}

	private void UpdateUI()
	{
		countLabel_.text = string.Format("{0}/{1}", count_, item_.StackCnt);
		// Total price is the amount times the unit price; for example, 3 at 1200 shows "3,600".
		// The format groups digits by thousands and still prints 0.
		priceLabel_.text = string.Format("{0:#,###0}", count_ * item_.materialData.ItemPrice);
	}

	[NGUIEventHandler]
	private void OnClickPlus()
	{
		if (count_ < item_.StackCnt)
			count_++;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickMinus()
	{
		if (count_ > 1)
			count_--;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickMax()
	{
		count_ = item_.StackCnt;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickSell()
	{
		// Sends nothing without an item or with an amount outside 1 to StackCnt.
		if (item_ == null || count_ <= 0 || count_ > item_.StackCnt)
			return;
		string query = "sellmaterial?sid=" + FriendManager.instance.myData.sid + "&item_id=" + item_.ItemID + "&qty=" + count_;
		WWWUtil.instance.Get(query, gameObject, "OnSuccessSell", "OnFailSell");
	}

	private void OnSuccessSell(string result)
	{
		// Count left if the reply has no material_qty; for example, 10 held and 3 sold gives 7.
		int qty = item_.StackCnt - count_;
		JsonReader reader = new JsonReader(result);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "material_qty"))
				qty = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				MissionManager.UpdateMissionList(reader, true, true);
		}
		reader.Close();

		// The stored count is updated and the material manage flag is set before UI_UPDATE is
		// broadcast, so listeners redraw with the new count.
		FriendManager.instance.myData.SetMaterialList(item_.ItemID, qty);
		CyraVan.SellMaterialItem(item_.ItemID, count_);
		AudioManager.PlaySFX("sale");
		SharedData.isManageClear[(int)ManageSubMenu.MATERIAL] = true;
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		OnClose();
	}

	private void OnFailSell(string error)
	{
		// A "max-coin" reply only shows a message. Any other reason is shown inside ERROR4, and
		// pressing OK calls LoadTitle on this object.
		if ("max-coin" == error)
			PopupUI.instance.ShowOk(Localization.Localize("ERROR256"), null);
		else
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
	}
}
