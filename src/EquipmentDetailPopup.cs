/*
 * Shows the details of a selected inventory item, and optionally the item already equipped beside
 * it for comparison. While enabled it is registered with the lobby's escape-key list, and Escape,
 * Hide and the close button all end in OnClose.
 */
using UnityEngine;

public class EquipmentDetailPopup : AbstractPopupUI<EquipmentDetailPopup>, IEscapeListener
{
	public EquipmentDetail equipedEquip;
	public EquipmentDetail selectedEquip;

	public EquipmentEquipOffPopup equipOffPopup;

	InventoryData m_Selected_Data = null;
	InventoryData m_Equiped_Data = null;
	
	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public void Show(InventoryData _selected, long _csn = -1, InventoryData _equiped = null)
	{
		OnShow();

		m_Selected_Data = _selected;
		m_Equiped_Data = _equiped;
		selectedEquip.SetData(_selected, _csn);

		if (_equiped == null)
		{
			equipedEquip.gameObject.SetActive(false);
			// With no equipped item there is nothing to compare, so the selected panel is centred
			// and the layout pass is skipped.
			selectedEquip.gameObject.transform.localPosition = Vector3.zero;
			return;
		}

		equipedEquip.gameObject.SetActive(true);
		equipedEquip.SetData(_equiped, _csn);

		// With an equipped item the selected panel is offset 198 units along x so the two panels
		// sit side by side.
		selectedEquip.gameObject.transform.localPosition = new Vector3(198, 0, 0);

		UpdatePosition();
	}

	/// <summary>
	/// Raises the lower of the two panel centres to match the higher one. For example, 120 and 80
	/// both become 120. It does nothing unless Show was given an equipped item.
	/// </summary>
	public void UpdatePosition()
	{
		if (m_Equiped_Data != null)
		{
			float pos_Y_EquipedItem = equipedEquip.GetPositionCenterObjectY;
			float pos_Y_SelectedItem = selectedEquip.GetPositionCenterObjectY;

			if (pos_Y_EquipedItem > pos_Y_SelectedItem)
				selectedEquip.GetPositionCenterObjectY = pos_Y_EquipedItem;
			else
				equipedEquip.GetPositionCenterObjectY = pos_Y_SelectedItem;
		}
	}

	public void Hide()
	{
		OnClickClose();
	}

	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	public void OnClickClose()
	{
		OnClose();
	}

	
}
