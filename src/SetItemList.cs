/**
 * @file			SetItemList.cs
 */

using UnityEngine;

/**
@class SetItemList
@brief
*/
/*****************************************************************************/
[AddComponentMenu("Script/UI/newLobby/equipment/SetItemList")]
/*****************************************************************************/
public class SetItemList : MonoBehaviour
{
	public GameObject prefab;
	public EquipmentList equipmentList;
	public UILabel setDesc;
	
	/// <summary>
	/// UpdateUI runs each time the object is enabled.
	/// </summary>
	void OnEnable()
	{
		UpdateUI();
	}
	
	void OnDisable()
	{
		// Needs a UIGrid on this same object; the grid is cleared on every disable.
		gameObject.GetComponent<UIGrid>().Clear();		
	}
	
	void UpdateUI()
	{
	}
}
