/*
 * Holds the pets picked as enchant material. SetData appends the chosen pet from the player's own
 * pet list, and RemovePet drops it; both rebuild the grid from dataList and refresh the
 * "count/max" label. The list is emptied on every enable and disable, so selections never outlive
 * the panel. GetSourcePatData returns the live list itself.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantPetSourceSlot")]
public class EnchantPetSourceSlot : MonoBehaviour
{
	public GameObject profab;
	public UICustomGrid grid;
	/// <summary>
	/// Mirrors dataList.Count after each change and backs the read-only count property.
	/// </summary>
	private int Count= 0;
	public UILabel _CountLable;
	
	private List<object> dataList = new List<object>();
	
	public int count
	{
		get{ return Count; }
	}

	private void OnEnable()
	{
		Clear();
	}

	private void OnDisable()
	{
		Clear();
	}
	
	public bool SetData(PetData _data)
	{
		// Once PET_MAX_SOURCECOUNT entries are held, a popup is shown and false is returned so the
		// caller can leave the pet unselected.
		if( dataList.Count >= CommonConst.PET_MAX_SOURCECOUNT )
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_1"));
			return false;
		}
		
		grid.Clear();
		
		// Only entries of the player's pet list whose csn equals the given pet's are kept, so a
		// pet absent from that list adds nothing, yet true is still returned.
		List<PetData> _list = FriendManager.instance.myData.pet_list.FindAll( 
		    delegate(PetData data) {
		    	if( data.csn == _data.csn )
		    		return true;
		    		
		    	if( IsSelectPet(_data.csn) )
		    		return false;
		    		
		    	return false;
		    }
		);
		
		for( int i = 0; i<_list.Count; ++i )
			dataList.Add(_list[i]);
		
		grid.SetDataList( profab, dataList );
		grid.repositionNow = true;
		
		Count = dataList.Count;
		_CountLable.text = string.Format("{0}/{1}", Count, CommonConst.PET_MAX_SOURCECOUNT);
		
		return true;
	}
	
	public void RemovePet(PetData _data)
	{
		foreach ( PetData data in dataList )
		{
			if( data.csn == _data.csn )
			{
				if( dataList.Contains(_data) )
				{
					// Remove takes the given object itself, so a different PetData with the same
					// csn is left alone; returning right after stops the foreach from going on
					// over the changed list.
					dataList.Remove( _data );
					grid.Clear();
					grid.SetDataList( profab, dataList );
					grid.repositionNow = true;
		
					Count = dataList.Count;
					_CountLable.text = string.Format("{0}/{1}", Count, CommonConst.PET_MAX_SOURCECOUNT);

					return;
				}
			}
		}
	}

	public bool IsSelectPet(long csn)
	{
		foreach (PetData data in dataList)
		{
			if (data.csn == csn)
				return true;
		}

		return false;
	}
	
	public long GetCsn(int iIndex)
	{
		PetData _petdata = (PetData)dataList[iIndex];
		if( _petdata != null )
			return _petdata.csn;
		
		return 0;
	}
	
	public bool IsContain(long csn)
	{
		foreach ( PetData data in dataList )
		{
			if( data.csn == csn )
				return true;
		}
		
		if( dataList.Count <= 0 )
			return false;
		
		return false;
	}
	
	public bool IsEmpty()
	{
		return dataList.Count > 0 ? false : true;
	}
	
	public void Clear()
	{
		dataList.Clear();
		grid.Clear();
		
		Count = 0;
		_CountLable.text = string.Format("{0}/{1}", Count, CommonConst.PET_MAX_SOURCECOUNT);
	}
	
	public List<object> GetSourcePatData()
	{
		return dataList;
	}
}
