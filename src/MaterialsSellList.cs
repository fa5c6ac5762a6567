/*
 * Builds the sell list of every owned material with a positive count into a UICustomGrid, sorted
 * by grade and then item ID, both descending. Rebuilds are deferred to Update through update_. In
 * the Manage scene a rebuild happens only when the MaterialSell flag in SharedData.isManageClear
 * is set, and the list resets that flag when it uses it. RefreshList patches one row after a sale,
 * and Instance points at the most recently awakened list.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/EnchantMaterials/MaterialsSellList")]
public class MaterialsSellList: MonoBehaviour
{
	public GameObject m_prefab;
	public static MaterialsSellList Instance;
	/// <summary>
	/// Requests one rebuild on the next Update.
	/// </summary>
	private bool update_ = false;
	private UICustomGrid m_customGrid;
	
	void Awake ()
	{
		Instance = this;
		m_customGrid = gameObject.GetComponent<UICustomGrid>();
	}
	
	void Start()
	{
		update_ = true;
	}

	void OnEnable()
	{
		// In Manage the list rebuilds only when its flag is set and resets the flag on use; in
		// other scenes every enable rebuilds.
		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			if(SharedData.isManageClear[(int)LobbyScene.MaterialSell])
			{
				update_ = true;
				SharedData.isManageClear[(int)LobbyScene.MaterialSell] = false;
			}
			else
				return;
		}
		else
		{
			update_ = true;
		}
	}
	
	void OnDisable()
	{
		// In Manage the rows are kept. Elsewhere the grid is emptied, and if this list's flag was
		// false every flag in isManageClear is set to true, including the one OnEnable and Update
		// check here.
		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage)) return;
		m_customGrid.Clear();
		if(SharedData.isManageClear[(int)LobbyScene.MaterialSell] == false) 
		{	
			for(int i=0;i<SharedData.isManageClear.Length;i++)
				SharedData.isManageClear[i] = true;	
		}	
	} 

	void Update()
	{
		if(update_)
		{
			update_ = false;
			UpdateList();
		}
		else if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && SharedData.isManageClear[(int)LobbyScene.MaterialSell])
		{
			update_ = true;
			SharedData.isManageClear[(int)LobbyScene.MaterialSell] = false;
		}
	}
	
	public void UpdateList()
	{
		List<object> newList = new List<object>();
        foreach(EnchantMaterialData ed in FriendManager.instance.myData.MaterialList)
        {
			if(ed.StackCnt > 0)
				newList.Add(ed);
		}
		// Example: entries with grade and ID (3,10), (5,20) and (5,30) sort as (5,30), (5,20),
		// (3,10).
		newList.Sort(delegate(object a_lValue, object a_rValue)
		{
			EnchantMaterialData l = a_lValue as EnchantMaterialData;
			EnchantMaterialData r = a_rValue as EnchantMaterialData;
			if(l.materialData.GetGradeToNum() > r.materialData.GetGradeToNum()) return -1;
			else if(l.materialData.GetGradeToNum() < r.materialData.GetGradeToNum()) return 1;
			else if(l.materialData.ItemID > r.materialData.ItemID) return -1;
			else if(l.materialData.ItemID < r.materialData.ItemID) return 1;
			else return 0;
		});
		
		m_customGrid.SetDataList(m_prefab, newList);
		
		m_customGrid.repositionNow = true;
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if(null != sv)
			sv.ResetPosition();
	}

	/// <summary>
	/// Only the first row matching a_itemID changes: quantity 0 deletes it and resets the scroll
	/// view, and any other quantity updates StackCnt and redraws the row. An ID not in the grid
	/// does nothing.
	/// </summary>
	public void RefreshList(int a_itemID, int a_qty)
	{
		bool reposition = false;
		int length = m_customGrid.GetItemCount();
		for(int i = 0; i < length; i++)
		{
			EnchantMaterialData data = m_customGrid.GetItemObject(i) as EnchantMaterialData;
			if(data == null)
				continue;
			if(data.ItemID == a_itemID)
			{
				if(a_qty == 0)
				{
					reposition = true;
					m_customGrid.DeleteItem(m_customGrid.GetItemObject(i));
					m_customGrid.repositionNow = true;
				}
				else
				{
					data.StackCnt = a_qty;
					MaterialInfomation infomation = m_customGrid.GetItem(i).GetComponent<MaterialInfomation>();
					if (infomation)
						infomation.UpdateUI();
				}
				break;
			}
		}
		if(reposition)
		{
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			if(null != sv)
				sv.ResetPosition();
		}
	}
}
