/*
 * Manages one target slot and a fixed row of material slots for the enchant screen. SetSourceData
 * toggles a character in or out of the row, keeping filled slots packed at the front. Clicks on
 * filled slots are rebroadcast as UI_CLICK_ENCHANT_CHARACTER events carrying the character. Lock
 * backgrounds mark the slots from a given index onward.
 */
using System;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantCharacterMaterialSlots")]
public class EnchantCharacterMaterialSlots : MonoBehaviour
{
	public CharacterSlotBase		targetSlot_;
	public EnchantCharSourceSlot[]	slotDataList_;
	public GameObject[]				slotLockBg;
	
	#region Properties
	
	public CharacterSlotBase TargetSlot
	{
		get { return this.targetSlot_; }
	}
	
	public EnchantCharSourceSlot[] SlotList
	{
		get { return this.slotDataList_; }
	}
	
	#endregion
	
	public virtual void Clear()
	{
		for(int i=0; i < this.slotDataList_.Length; ++i)
		{
			this.slotDataList_[i].ClearSlot();
		}
		
		for(int i=0;i<this.slotLockBg.Length;i++)
		{
			this.slotLockBg[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows lock backgrounds from index to the end but does not hide earlier ones, so only Clear
	/// resets them.
	/// </summary>
	public virtual void LockSlot(int index)
	{
		for(int i=index; i < this.slotLockBg.Length; ++i)
		{
			this.slotLockBg[i].SetActive(true);
		}
	}
	
	public virtual bool IsEmpty()
	{
		for(int i=0; i < this.slotDataList_.Length; ++i)
		{
			if(this.slotDataList_[i].data != null)
			{
				return false;
			}
		}
		
		return true;		
	}
	
	public virtual int GetUsedCount()
	{
		int nRet = 0;
		
		for(int i=0; i < this.slotDataList_.Length; ++i)
		{
			if(this.slotDataList_[i].data != null)
			{
				++nRet;
			}
		}
		
		return nRet;
	}
	
	/// <summary>
	/// Matches filled slots only, so an empty slot never equals any csn.
	/// </summary>
	public virtual bool IsContain(long csn)
	{
		CharacterSlotBase target = Array.Find(this.slotDataList_, arg =>
			(arg.data != null ? arg.data.csn == csn : false));
		
		return target != null ? true : false;
	}
	
	public virtual void SetTargetData(CharacterData data)
	{
		this.TargetSlot.SetData(data);
	}
	
	/// <summary>
	/// Works as a toggle: an unknown csn goes into the first empty slot, or is dropped when every
	/// slot is full, while a csn already present is removed.
	/// </summary>
	public virtual void SetSourceData(long sourceCsn)
	{
		var index = Array.FindIndex(this.SlotList, (arg) => arg.data != null ? arg.data.csn == sourceCsn : false);
		if(index == -1)
		{
			var emptySlotIndex = Array.FindIndex(this.SlotList, (arg) => arg.data == null);
			if(emptySlotIndex != -1)
			{
				this.SlotList[emptySlotIndex].SetData(FriendManager.instance.GetMyCharacterData(sourceCsn));
				this.SlotList[emptySlotIndex].clickListener = this.OnSlotListener;
			}
		}
		else
		{
			// After clearing, each later filled slot moves one place left, stopping at the first
			// empty one: [A, B, C, empty] minus A gives [B, C, empty, empty].
			this.SlotList[index].ClearSlot();
			
			// 땡겨오자
			while(index + 1 < this.SlotList.Length)
			{
				if(this.SlotList[index + 1].data == null)
				{
					break;
				}
				
				this.SlotList[index].SetData(this.SlotList[index + 1].data);
				this.SlotList[index].clickListener = this.OnSlotListener;
				
				this.SlotList[index + 1].ClearSlot();
				
				++index;
			}
		}
	}
	
	protected virtual void OnSlotListener(CharacterData data)
	{
		if(data != null)
		{
			var evt = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER);
			evt.arguments.Add("data", data);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);			
		}
	}
}
