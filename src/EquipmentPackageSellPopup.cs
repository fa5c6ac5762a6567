using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Popup for selling several pieces of equipment in one request: the player's unlocked equipment
/// that no character wears, sorted by grade (highest first when asked), each with a check box. The
/// request "sellitemmultiple" (one isns parameter an item) answers with the new "coin"; the sold
/// items leave the inventory and the lists are told to update.
/// </summary>
public class EquipmentPackageSellPopup : AbstractPopupUI<EquipmentPackageSellPopup>, IEscapeListener
{
	public UIScrollView panel_;
	public UICustomGrid grid_;
	public GameObject prefab_;
	public UIButton sellbutton_;
	public UILabel labelCount_;

	private bool highGradeFirst_;
	private readonly List<InventoryData> sellItemList_ = new List<InventoryData>();

	/// <summary>The listener (the equip view) is sent OnUpdateList as the popup closes.</summary>
	public static void Show(bool highGradeFirst, GameObject eventListener = null)
	{
		instance.highGradeFirst_ = highGradeFirst;
		instance.OnShow(eventListener, "OnUpdateList");
		instance.UpdateItems();
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	private void UpdateItems()
	{
		sellItemList_.Clear();
		List<InventoryData> items = FriendManager.instance.myData.inventory_list.FindAll(i => i.data != null && !i.equipped && !i.locked);
		items.Sort((a, b) => highGradeFirst_ ? b.grade.CompareTo(a.grade) : a.grade.CompareTo(b.grade));
		List<object> list = new List<object>(items.ToArray());
		grid_.Clear();
		grid_.SetDataList(prefab_, list);
		// A cell tells this popup when its check box changes.
		for (int i = 0; i < items.Count; i++)
			grid_.GetItem(i).GetComponent<EquipmentPackageSellCell>().SetData(items[i], gameObject);
		grid_.repositionNow = true;
		if (null != panel_)
			panel_.ResetPosition();
		UpdateCount();
	}

	/// <summary>A cell's check box changed.</summary>
	void OnActivateCell(EquipmentPackageSellCell cell)
	{
		sellItemList_.Remove(cell.Data);
		if (cell.IsChecekd)
			sellItemList_.Add(cell.Data);
		UpdateCount();
	}

	private void UpdateCount()
	{
		if (null != labelCount_)
			labelCount_.text = sellItemList_.Count.ToString();
		if (null != sellbutton_)
			sellbutton_.isEnabled = sellItemList_.Count > 0;
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		if (sellItemList_.Count == 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY84"));
			return;
		}
		int total = 0;
		foreach (InventoryData item in sellItemList_)
			total += item.data.price;
		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY85"), total), gameObject, "SendPackageSell");
	}

	void SendPackageSell()
	{
		if (sellItemList_.Count == 0)
			return;
		StringBuilder sb = new StringBuilder("sellitemmultiple?sid=").Append(FriendManager.instance.myData.sid);
		foreach (InventoryData item in sellItemList_)
			sb.Append("&isns=").Append(item.isn);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessPackageSell", "onErrorPackageSell");
	}

	void onSuccessPackageSell(string text)
	{
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
			if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
		reader.Close();
		foreach (InventoryData item in sellItemList_)
			FriendManager.instance.RemoveInventory(item.isn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		AudioManager.PlaySFX("sale", 0);
		UpdateItems();
	}

	void onErrorPackageSell(string error)
	{
		if ("max-coin" == error)
			PopupUI.instance.ShowOk(Localization.Localize("ERROR256"));
		else
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
	}
}
