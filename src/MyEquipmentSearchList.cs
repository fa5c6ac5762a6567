using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment search of the management screen: the player's unequipped items whose name holds
/// the typed text, listed as equipment slots.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/MyEquipmentSearchList")]
public class MyEquipmentSearchList : MonoBehaviour
{
	public UIInput input_;
	public UICustomGrid grid_;
	public GameObject slotPrefab_;
	public GameObject emptyObj_;

	/// <summary>The search button of the management screen's search popup.</summary>
	public void SearchButtonClick()
	{
		string text = input_.value.Trim();
		List<InventoryData> found = new List<InventoryData>();
		if (text.Length > 0)
		{
			List<InventoryData> mine = FriendManager.instance.myData.inventory_list;
			for (int i = 0; i < mine.Count; i++)
			{
				EquipData data = mine[i].data;
				if (!mine[i].equipped && data != null && data.name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
					found.Add(mine[i]);
			}
		}
		grid_.Clear();
		grid_.SetDataList(slotPrefab_, found);
		grid_.Reposition();
		emptyObj_.SetActive(found.Count == 0);
	}
}
