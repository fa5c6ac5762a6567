using System;
using UnityEngine;

/// <summary>
/// One equipment slot of a character (info screen, equip screen, equipment training): the worn
/// item's icon and enchant level, the set mark, a lock while the slot is closed (an orb slot not yet
/// opened; a touch then asks the screen to open it through OnUnlockSlot), and a selection mark.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/EquipmentSlot")]
public class EquipmentSlot : MonoBehaviour
{
	public UITexture iconTexture;
	public UILabel labelEnchant;
	public UILabel labelSet;
	public GameObject lockObject;
	public GameObject selectObject;

	private bool enableSlot_ = true;
	private InventoryData item_;
	private E_SUB_CATE subCate_;
	private Action<E_SUB_CATE> clickListener_;

	/// <summary>False while the slot is closed.</summary>
	public bool enableSlot
	{
		get { return enableSlot_; }
		set
		{
			enableSlot_ = value;
			if (null != lockObject)
				lockObject.SetActive(!value);
		}
	}

	public InventoryData item { get { return item_; } }

	/// <summary>Shows a piece of the player's equipment; null empties the slot.</summary>
	public void SetItem(InventoryData data)
	{
		item_ = data;
		if (data == null)
			SetItem(0, 0);
		else
			SetItem(data.item_id, data.enchant_lv);
	}

	/// <summary>Shows an equipment kind at an enchant level; 0 empties the slot.</summary>
	public void SetItem(int itemId, int enchantLv)
	{
		EquipData data = itemId != 0 ? EquipDataManager.GetEquipData(itemId) : null;
		if (null != iconTexture)
		{
			iconTexture.gameObject.SetActive(data != null);
			if (data != null)
				CommonUtil.SetExtendEquipTexture(iconTexture, data.iconpath);
		}
		if (null != labelEnchant)
			labelEnchant.text = data != null && enchantLv > 0 ? "+" + enchantLv : string.Empty;
	}

	/// <summary>
	/// Makes the slot the character's training slot of the sub category; with a listener, a touch
	/// reports the sub category.
	/// </summary>
	public void SetItemEqTraining(int characterId, CharacterData data, bool clickable, Action<E_SUB_CATE> listener, int slotIndex, E_SUB_CATE subCate)
	{
		subCate_ = subCate;
		clickListener_ = clickable ? listener : null;
		SetItem(null);
	}

	public void SetSelect(bool select)
	{
		if (null != selectObject)
			selectObject.SetActive(select);
	}

	/// <summary>Shows the set mark: how many pieces of the item's set the character wears.</summary>
	public void SetSetAbil(int setId, int count)
	{
		if (null != labelSet)
			labelSet.text = setId != 0 && count > 0 ? count.ToString() : string.Empty;
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (!enableSlot_)
			SendMessageUpwards("OnUnlockSlot", this, SendMessageOptions.DontRequireReceiver);
		else if (null != clickListener_)
			clickListener_(subCate_);
	}
}
