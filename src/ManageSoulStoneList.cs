using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's whole soul stone list on the management screen. A tap opens the stone's popup;
/// setting update (as the soul stone screen does after a sale) redraws the list at the next frame.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/ManageSoulStoneList")]
public class ManageSoulStoneList : MonoBehaviour
{
	public static ManageSoulStoneList instance;

	public UICustomGrid itemGrid_;
	public GameObject soulStonePrefab_;
	public UILabel haveCount_;

	/// <summary>True asks for a redraw at the next Update.</summary>
	public bool update;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		update = true;
	}

	void Update()
	{
		if (update)
		{
			update = false;
			UpdateList();
		}
	}

	private void UpdateList()
	{
		List<object> list = new List<object>();
		List<SoulStoneItem> items = FriendManager.instance.myData.soulStoneItemList;
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].data == null)
				continue;
			items[i].gameobj = gameObject;
			list.Add(items[i]);
		}
		itemGrid_.Clear();
		itemGrid_.SetDataList(soulStonePrefab_, list);
		itemGrid_.Reposition();
		haveCount_.text = string.Format(Localization.Localize("SOULSTONE1"), FriendManager.instance.GetSoulStoneInvenCnt(), FriendManager.instance.myData.total_inventory_soulstone);
	}

	/// <summary>A stone of the list was tapped (SoulStoneSlot sends this).</summary>
	public void OnSelectHandler(SoulStoneItem item)
	{
		AbstractPopupUI<SoulStoneDescPopupUI>.instance.Open(null, item, item.equipped, null, OnSellSuccess);
	}

	private void OnSellSuccess()
	{
		update = true;
	}
}
