/*
 * Runs the pet inventory expansion flow. A click opens the extend popup with the current limits
 * and price and turns off UI camera collisions. OK checks the expand limit, price and cash
 * locally, then sends an update request. On success the handler parses the returned cash, mileage
 * and slot count, broadcasts UI updates and shows a result popup. Every close path turns
 * collisions back on through the cached camera, so OnClickExtendSlot must run before any other
 * handler.
 */
using UnityEngine;

using LitJson;

[AddComponentMenu("Script/UI/newLobby/manage/Pet/PetSlotExtend")]
public class PetSlotExtend : MonoBehaviour
{
	/// <summary>
	/// Found on the first click and reused by every popup here to block and restore input.
	/// </summary>
	private UICamera uiCamera = null;
	
	public void OnClickExtendSlot()
	{
		PopupUIExtend popup = ManageMain.instance.ActivePopup<PopupUIExtend>(true, ManageMain.PopupType.Extend);
		if (popup)
		{
			popup.Title = Localization.instance.Get("EXTENDSLOT25");			
			popup.Message = string.Format(Localization.instance.Get("EXTENDSLOT26"), FriendManager.instance.myData.inventory_pet_info.max_expand_count);
			popup.L_Value = FriendManager.instance.myData.inventory_pet_info.max_count;
			popup.R_Value = FriendManager.instance.myData.inventory_pet_info.GetExpandCount();
			popup.Cost = FriendManager.instance.myData.inventory_pet_info.GetExpandPrice();
			popup.OnEventReceiverClickCancel = new PopupUIExtend.OnClickEventReciver(OnClickCancel);
			popup.OnEventReceiverClickOK = new PopupUIExtend.OnClickEventReciver(OnClickOK);
		}
		
		uiCamera = NGUITools.FindInParents<UICamera>(this.gameObject);
		// Collisions stay off until a close handler turns them back on.
		uiCamera.EnableCollision(false);
	}
	
	void OnClickOK()
	{
		// A failed limit check and a negative price lead to the same max-expansion message, and
		// neither one sends a request.
		if( !FriendManager.instance.myData.inventory_pet_info.IsAbleExpand() )
		{
			ClosePopupUI();		
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"),
			                                       FriendManager.instance.myData.inventory_pet_info.max_expand_count ),
			                        null);
			return;
		}
		int expandPrice = FriendManager.instance.myData.inventory_pet_info.GetExpandPrice();
		if( expandPrice < 0)
		{
			ClosePopupUI();		
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"),
			                                       FriendManager.instance.myData.inventory_pet_info.max_expand_count ),
			                        null);
			return;
		}
		// When cash is short, the popup closes and the player is asked whether to go to the cash
		// shop.
		if( FriendManager.instance.myData.cash < expandPrice )
		{
			ClosePopupUI();
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), this.gameObject, "MoveToCashShop" );
			return;
		}
		
		SendExtendSlot();
	}
	
	void SendExtendSlot()
	{
		System.Text.StringBuilder query = new System.Text.StringBuilder(50);
		// The request carries only the sid; the new cash and slot count come from the response.
		query.Append("updatepetslot?sid=").Append(FriendManager.instance.myData.sid);
		
		WWWUtil.instance.Get(query.ToString(), this.gameObject, "onSuccessExtend", "onFailedExtend");
	}
	
	void onSuccessExtend(string data)
	{
		JsonReader reader = new JsonReader(data);
		
		bool isParsePresident = false;
		// The old count is read before parsing, because a president or pet_slot entry overwrites
		// max_count.
		int prevSlotCount = FriendManager.instance.myData.inventory_pet_info.max_count;
		int curSlotCount = 0;
		
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if( JsonUtil.IsPropertyName(reader, "mileage") )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "president"))
			{
				isParsePresident = true;
				FriendManager.instance.ParsePresidentData(reader, false);
				curSlotCount = FriendManager.instance.myData.inventory_pet_info.max_count;
			}
			else if (JsonUtil.IsPropertyName(reader, "pet_slot"))
			{
				FriendManager.instance.myData.inventory_pet_info.max_count = JsonUtil.GetValueInt(reader);
				curSlotCount = FriendManager.instance.myData.inventory_pet_info.max_count;						
			}
		}
		
		reader.Close();

		CyraVan.ExtendPetSlot(prevSlotCount, curSlotCount);
		
		if(null != ManageMain.instance)
			ManageMain.instance.ResetInfoPetCSN();
		
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT));
		
		ClosePopupUI();
		
		// With a president block the popup shows the old and new counts, for example 50 and 55;
		// otherwise it shows only the new total.
		if( isParsePresident == true )
			OpenPopupUIChanged(prevSlotCount, curSlotCount);
		else
			OpenPopupUIResult();
	}
	
	void onFailedExtend(string reason)
	{
		// Known server reasons map to the same popups as the local checks; any other reason is
		// shown as raw text.
		if( reason == "max-pet-slot")
		{
			ClosePopupUI();
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"), FriendManager.instance.myData.inventory_pet_info.max_expand_count ),
			                              null);
		}
		
		else if (reason == "not-enough-cash")
		{
			ClosePopupUI();
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), this.gameObject, "MoveToCashShop");
		}
		else
		{
			ClosePopupUI();
			PopupUI.instance.ShowOk(reason);
		}
	}
	
	void OpenPopupUIResult()
	{
		// Collisions are turned off again because ClosePopupUI has just turned them back on.
		uiCamera.EnableCollision(false);
		PopupUIExtendResult popup = ManageMain.instance.ActivePopup<PopupUIExtendResult>(true, ManageMain.PopupType.ExtendResult);
		if (popup != null)
		{
			popup.Title = Localization.instance.Get("EXTENDSLOT27");
			popup.Message = Localization.instance.Get("EXTENDSLOT28");
			popup.Value = FriendManager.instance.myData.inventory_pet_info.max_count;
			popup.OnEventReceiverClickOK = new PopupUIExtendResult.OnClickEventReciver(ClosePopupUIResult);
		}
	}
	
	void ClosePopupUIResult()
	{
		ManageMain.instance.ActivePopup<PopupUIExtendResult>(false, ManageMain.PopupType.ExtendResult);
		// Restores the input that was blocked while the result popup was open.
		uiCamera.EnableCollision(true);
	}
	
	void OpenPopupUIChanged(int prevCnt, int curCnt)
	{
		uiCamera.EnableCollision(false);
		PopupUIExtendChanged popup = ManageMain.instance.ActivePopup<PopupUIExtendChanged>(true, ManageMain.PopupType.ExtendChanged);
		if (popup != null)
		{
			popup.Title = Localization.instance.Get("EXTENDSLOT27");
			popup.L_Value = prevCnt;
			popup.R_Value = curCnt;
			popup.OnEventReceiverClickOK = new PopupUIExtendChanged.OnClickEventReciver(ClosePopupUIChanged);
		}
	}
	
	void ClosePopupUIChanged()
	{
		ManageMain.instance.ActivePopup<PopupUIExtendResult>(false, ManageMain.PopupType.ExtendChanged);
		uiCamera.EnableCollision(true);
	}
	
	[NGUIEventHandler]
	void OnClickCancel()
	{
		ClosePopupUI();
	}
	
	[NGUIEventHandler]
	void ClosePopupUI()
	{
		ManageMain.instance.ActivePopup<PopupUIExtend>(false, ManageMain.PopupType.Extend);
		uiCamera.EnableCollision(true);
	}
}
