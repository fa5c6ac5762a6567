/*
 * Shows a popup listing the items chained to one shop key. Show passes the key to OnShow, which
 * opens the popup and calls UpdateItemList. UpdateItemList resolves the key's item keys through
 * ShopManager's master table and appends one slot per item to itemTable. It then plays the icon
 * animations, resets the scroll panel and restarts CheckDragTarget. After a short wait, that
 * coroutine springs the panel left past the width of the slots holding invalid data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopBuyContinuityPopup : AbstractPopupUI<ShopBuyContinuityPopup>, IEscapeListener
{
	public UICustomTable itemTable;
	public GameObject sequencePrefab;
	public GameObject sequenceFirstPrefab;
	public UIScrollView dragPanel;

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	protected override void OnClose()
	{
		base.OnClose();
	}
	
	/// <summary>
	/// The popup is registered for escape handling only while its GameObject is active; OnDisable
	/// removes it again.
	/// </summary>
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public static void Show(int key)
	{
		instance.OnShow(key);
	}

	void OnShow(int key)
	{
		base.OnShow(null, string.Empty);

		UpdateItemList(key, true);
	}

	/// <summary>
	/// Runs 0.1 s after UpdateItemList has set repositionNow and reset the panel, and then measures
	/// the slots. It adds up the widths of the slots with invalid data, skipping the last three
	/// children. If that sum is positive it adds 27 more, then moves the spring target left by the
	/// total. Example: slots 0 and 1 are invalid and each is 150 wide, among 8 children, so the
	/// target x moves by -(300 + 27) = -327.
	/// </summary>
	IEnumerator CheckDragTarget()
	{
		yield return new WaitForSeconds(0.1f);
		
		if( dragPanel != null )
		{
			SpringPanel sp = SpringPanel.Begin(dragPanel.gameObject, dragPanel.transform.localPosition, 5.0f);
			if( sp != null )
			{
                float offset = 0f;
				int i = 0;
				while( i < itemTable.childrenList_.Count )
				{
					ShopItemSlot slot = itemTable.childrenList_[i].GetComponent<ShopItemSlot>();
					// Slots at index Count-3 or later never add to the offset. With three or fewer
					// children the offset stays 0 and the panel springs to where it already is.
					if (!slot.GetData.IsValid() && i < itemTable.childrenList_.Count - 3)
					{
						Bounds b = NGUIMath.CalculateRelativeWidgetBounds( slot.transform, true );
						offset += b.size.x;
					}
					
					i++;
				}

				if (offset > 0)
					offset += 27;

                Vector3 pos = sp.target;
                pos.x -= offset;
                sp.target = pos;
				sp.enabled = true;
			}
		}
	}

	void UpdateItemList(int key, bool playAni = true)
	{
		List<ShopMasterData> list = new List<ShopMasterData>();
		
		List<int> keys = ShopManager.instance.GetDicSequenceItemKeyToList( key );
		for( int i = 0; i < keys.Count; ++i )
		{
			list.Add( ShopManager.instance.MasterTable.GetData( keys[i] ) );
		}
		
		if( 0 < list.Count )
		{
			for( int i = 0; i < list.Count; ++i )
			{
				GameObject obj = null;
				// Only a slot pushed into an empty table uses sequenceFirstPrefab. Every later
				// slot, including slots added by a later call, uses sequencePrefab.
				if( itemTable.GetItemCount() > 0 )
				{
					obj = itemTable.PushBack( sequencePrefab );
				}
				else
				{
                    obj = itemTable.PushBack(sequenceFirstPrefab);
				}
				
				NGUITools.SetLayer( obj, this.gameObject.layer );
		
				ShopEventData eventData = ShopManager.instance._shopEventData;
				// Without ShopManager event data the slot is still pushed and given a layer, but
				// it gets no item data.
				if( obj != null && eventData != null)
				{
					ShopItemSlot itemSlot = obj.GetComponent<ShopItemSlot>();
					if( itemSlot != null )
					{
						itemSlot.SetData( list[i], true );
					}
				}
			}
			
			itemTable.repositionNow = true;
		}
		
		if( playAni )
		{
			// Animates children from index 0 up to and including GetActiveChildIndex(); the loop
			// breaks at the first index past it.
			for( int i = 0; i < itemTable.childrenList_.Count; ++i )
			{
				if( i > itemTable.GetActiveChildIndex() )
				{
					break;
				}
				
				ShopItemSlot temp = itemTable.childrenList_[i].GetComponent<ShopItemSlot>();
				if( temp != null )
				{
					temp.ShowIconAnimation();
				}
			}
		}
		
		dragPanel.ResetPosition();
		
		// Stopping by name first keeps a single CheckDragTarget running when the list is updated
		// again within the 0.1 s wait.
		StopCoroutine("CheckDragTarget");
		StartCoroutine("CheckDragTarget");
	}
}
