/*
 * Builds the list of the player's pets offered as enchant material, filtered by a caller's
 * predicate and ordered by grade. UpdateList pulls pets from FriendManager's player data, sorts
 * them with the comparer for the current direction, and hands a copy to the grid, which creates
 * items from the prefab. The sort button flips the direction, re-sorts the same list and passes it
 * to the grid again. The pet in the player's pet slot is placed first in either direction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("Script/UI/newLobby/enchant/pet/EnchantPetMaterialList")]
public class EnchantPetMaterialList : MonoBehaviour {
	public UICustomGrid m_grid = null;
	public GameObject m_prefab = null;
	public GameObject m_objectSortIcon = null;
	
	private List<PetData> m_dataList = new List<PetData>();
	private bool m_isSortByGradeDown = true;
	
	/// <summary>
	/// Set in Awake and nulled in OnDestroy, so it holds the last awakened instance until any
	/// instance is destroyed.
	/// </summary>
	private static EnchantPetMaterialList m_instance = null;
	public static EnchantPetMaterialList instance
	{
		get { return m_instance; }
	}
	
	public List<PetData> DataList
	{
		get { return m_dataList; }
	}
	
	public bool isSortByGradeDown
	{
		get { return m_isSortByGradeDown; }
	}
	
//=======================================================================
	void Awake()
	{
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}
	
	void OnDisable() 
	{
		m_dataList.Clear();
		
		if (null != m_grid)
		{
			m_grid.Clear();
		}
		
		// Resets to descending so the next opening starts in the default order, with the icon
		// rotated to match.
		m_isSortByGradeDown = true;
		if(m_objectSortIcon != null)
		{
			Quaternion q = Quaternion.identity;
			q.z = m_isSortByGradeDown ? -180f : 0f;
			m_objectSortIcon.transform.localRotation = q;
		}
	}
	
	public void UpdateList(Predicate<PetData> match)
	{
		// FindAll returns a new list, so a list obtained earlier through DataList keeps its old
		// contents.
		m_dataList = FriendManager.instance.myData.pet_list.FindAll(match);
		
		if(m_isSortByGradeDown)
			m_dataList.Sort(sortByGradeDown);
		else
			m_dataList.Sort(sortByGradeUp);
				
		if (null != m_grid && null != m_prefab)
		{
			m_grid.Clear();
			
			m_grid.SetDataList(m_prefab, new List<object>(m_dataList.ToArray()));
			m_grid.repositionNow = true;
		}
	}
	
	public void UpdateUISlot()
	{
		if(null != m_grid)
		{
			foreach(GameObject obj in m_grid.GetActiveList())
			{
				if(null != obj)
					obj.SendMessage("SetNeedUpdateUI");
			}
		}
	}
	
	public int sortByGradeDown(System.Object a, System.Object b)
	{
		PetData A = a as PetData;
		PetData B = b as PetData;
		
		bool is_including_A = isUsingPetSlot(A.csn);
		bool is_including_B = isUsingPetSlot(B.csn);
		
		// The slot decides the order only when exactly one of the two pets is slotted, and that
		// pet sorts first.
		if(is_including_A != is_including_B)
		{
			if (is_including_A) return -1;
			else if (is_including_B) return 1;
		}
		
		// Arguments are swapped relative to sortByGradeUp, which reverses the grade order.
		return CommonUtil.PetDataSortByGrade(B, A);
	}
	
	public int sortByGradeUp(System.Object a, System.Object b)
	{
		PetData A = a as PetData;
		PetData B = b as PetData;
		
		bool is_including_A = isUsingPetSlot(A.csn);
		bool is_including_B = isUsingPetSlot(B.csn);
		
		if(is_including_A != is_including_B)
		{
			if (is_including_A) return -1;
			else if (is_including_B) return 1;
		}
		
		return CommonUtil.PetDataSortByGrade(A, B);
	}
	
//===============================
	
	public bool isUsingPetSlot(long csn)
	{
		if (csn == FriendManager.instance.myData.slotPetcsn)
		{
			return true;
		}
				
		return false;
	}
	
	[NGUIEventHandler]
	void OnClickSort()
	{
		m_isSortByGradeDown = !m_isSortByGradeDown;

		if(m_objectSortIcon != null)
		{
			Quaternion q = Quaternion.identity;
			q.z = m_isSortByGradeDown ? -180f : 0f;
			m_objectSortIcon.transform.localRotation = q;
		}
		
		if(m_isSortByGradeDown)
			m_dataList.Sort(sortByGradeDown);
		else
			m_dataList.Sort(sortByGradeUp);
		
		if(null != m_grid)
			m_grid.ChangeDataList(new List<object>(m_dataList.ToArray())); 
	}
}
