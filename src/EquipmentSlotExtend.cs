/**
 * @file			EquipmentSlotExtend.cs
 */

using UnityEngine;
using LitJson;

/**
@class EquipmentSlotExtend
@brief
*/
/*****************************************************************************/
[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentSlotExtend")]
/*****************************************************************************/
public class EquipmentSlotExtend : MonoBehaviour
{
	/**
	@brief	EquipmentSlotExtend 생성자
	*/
	public EquipmentSlotExtend()
	{
	}

	//{ event handler

	/// @brief 슬롯 확장 버튼을 물리는 콜백 함수
	public void OnClickExtendSlot()
	{
		// Fills the extend popup with the current max_count, the count after expanding and the
		// price, then wires up OK and Cancel. Input on the parent UICamera is disabled even if no
		// popup was returned, so every exit path has to go through ClosePopupUI to turn it back
		// on.
		PopupUIExtend ui = ManageMain.instance.ActivePopup<PopupUIExtend>(true, ManageMain.PopupType.Extend);
		if(ui)
		{
			int L_Value = FriendManager.instance.myData.inventory_equipment_info.max_count;

			ui.Title	= Localization.instance.Get("EXTENDSLOT11");
			ui.Message	= string.Format(Localization.instance.Get("EXTENDSLOT12"), FriendManager.instance.myData.inventory_equipment_info.max_expand_count);
			ui.L_Value	= L_Value;
			ui.R_Value	= FriendManager.instance.myData.inventory_equipment_info.GetExpandCount();
			ui.Cost		= FriendManager.instance.myData.inventory_equipment_info.GetExpandPrice();
			ui.OnEventReceiverClickCancel = OnClickCancel;
			ui.OnEventReceiverClickOK = OnClickOK;
		}

		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(false);
	}

	/// @brief 슬롯 확장 확인을 물리는 콜백 함수
	void OnClickOK()
	{
		// Checks the expansion limit first and the cash against the price second; the request is
		// sent only when both pass. The popup stays open until the server answers.
		if(FriendManager.instance.myData.inventory_equipment_info.IsAbleExpand() == false)
		{
			ClosePopupUI();
			
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"), FriendManager.instance.myData.inventory_equipment_info.max_expand_count) );
		}
		else
		{
			//보석 검사
			if( FriendManager.instance.myData.cash < FriendManager.instance.myData.inventory_equipment_info.GetExpandPrice() )
			{
				// The confirm popup sends the named message to this object when the player
				// accepts.
				ClosePopupUI();
			
				PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), this.gameObject, "MoveToCashShop_CharacterInfo" );
			}
			else
			{
				SendExtendSlot();
			}
		}
	}

	/// @brief 슬롯 확장 취소를 물리는 콜백 함수
	void OnClickCancel()
	{
		ClosePopupUI();
	}
	
	//}
	
	/// @brief 슬롯 확장을 요청하는 Protocol을 서버에 전송한다.
	void SendExtendSlot()
	{
		// The request is "updateequipslot?sid=" plus the player's sid, and the server's answer is
		// routed by name to onSuccessExtend or onFailedExtend.
		System.Text.StringBuilder builder = new System.Text.StringBuilder(50);
		builder.Append("updateequipslot?sid=").Append(FriendManager.instance.myData.sid);
				
		WWWUtil.instance.Get(builder.ToString(), this.gameObject, "onSuccessExtend", "onFailedExtend", true);
	}

	/// @brief 슬롯 확장에 성공시 서버에서 전송된 Protocol을 처리하는 함수
	void onSuccessExtend(string data)
	{
		// Walks every JSON token. "equip_slot" sets max_count directly. For "president", prevValue
		// is read again just before ParsePresidentData and nextValue just after, so the pair spans
		// that change. If neither key appears, nextValue stays 0. Example: max_count 100 and
		// equip_slot 110 give prev 100 and next 110.
		JsonReader reader = new JsonReader(data);
		bool is_vip		= false;
		int prevValue	= FriendManager.instance.myData.inventory_equipment_info.max_count;
		int nextValue	= 0;
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "equip_slot"))
			{
				FriendManager.instance.myData.inventory_equipment_info.max_count = JsonUtil.GetValueInt(reader);
				nextValue = FriendManager.instance.myData.inventory_equipment_info.max_count;
			}
			else if(JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "president"))
			{
				is_vip = true;
				prevValue = FriendManager.instance.myData.inventory_equipment_info.max_count;
				FriendManager.instance.ParsePresidentData(reader, false);
				nextValue = FriendManager.instance.myData.inventory_equipment_info.max_count;
			}
			else if(JsonUtil.IsPropertyName(reader, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
		CyraVan.ExtendEquipSlot(prevValue, nextValue);
		// These two events reach the listeners that EquipmentSellList registers, so the count
		// label and the list refresh.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT));

		ClosePopupUI();
		// When a "president" block was present, the popup showing the before and after counts is
		// opened instead of the plain result popup.
		if(is_vip)
		{
			OpenPopupUIChanged(prevValue, nextValue);
		}
		else
		{
			OpenPopupUIResult();
		}
	}
	
	void onFailedExtend(string reason)
	{
		// Known reason strings map to localized popups, and any other reason is shown as raw text.
		// Every branch closes the extend popup first.
		if(reason == "max-equip-slot")
		{
			ClosePopupUI();
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"), FriendManager.instance.myData.inventory_equipment_info.max_expand_count) );
		}
		else if(reason == "not-enough-cash")
		{
			ClosePopupUI();
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), this.gameObject, "MoveToCashShop");
		}
		else if(reason == "vip_max-equip-slot")
		{
			ClosePopupUI();
			// When this popup's OK is pressed, it sends "NewPresidentData" to this object.
			PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("EXTENDSLOT00"), FriendManager.instance.myData.inventory_equipment_info.max_expand_count), this.gameObject, "NewPresidentData");
		}
		else
		{
			ClosePopupUI();
			
			PopupUI.instance.ShowOk(reason);
		}
	}
	
	/// @brief 슬롯 확장 팝업창을 제거한다.
	void ClosePopupUI()
	{
		// Hides the extend popup and re-enables camera input, matching the disable in
		// OnClickExtendSlot.
		ManageMain.instance.ActivePopup<PopupUIExtend>(false, ManageMain.PopupType.Extend);
		
		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(true);
	}
	
	/// @brief 슬롯 확장 결과 팝업창을 활성화한다.
	void OpenPopupUIResult()
	{
		// Camera input stays off until this popup's OK handler closes it.
		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(false);
		
		PopupUIExtendResult ui = ManageMain.instance.ActivePopup<PopupUIExtendResult>(true, ManageMain.PopupType.ExtendResult);
		
		if(ui != null)
		{
			ui.Title 	= Localization.instance.Get("EXTENDSLOT13");
			ui.Message 	= Localization.instance.Get("EXTENDSLOT14");
			ui.Value	= FriendManager.instance.myData.inventory_equipment_info.max_count;
			ui.OnEventReceiverClickOK = ClosePopupUIResult;
		}
	}
	
	/// @brief 슬롯  확장 결과 팝업창을 제거한다.
	void ClosePopupUIResult()
	{
		ManageMain.instance.ActivePopup<PopupUIExtendResult>(false, ManageMain.PopupType.ExtendResult);
		
		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(true);
	}
	
	void OpenPopupUIChanged(int prevCnt, int curCnt)
	{
		// Camera input stays off until ClosePopupUIChanged runs.
		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(false);
		
		PopupUIExtendChanged ui = ManageMain.instance.ActivePopup<PopupUIExtendChanged>(true, ManageMain.PopupType.ExtendChanged);
		
		if(ui != null)
		{
			ui.Title 	= Localization.instance.Get("EXTENDSLOT13");
			ui.L_Value	= prevCnt;
			ui.R_Value	= curCnt;
			ui.OnEventReceiverClickOK = ClosePopupUIChanged;
		}
	}
	
	void ClosePopupUIChanged()
	{
		ManageMain.instance.ActivePopup<PopupUIExtendResult>(false, ManageMain.PopupType.ExtendChanged);
		
		UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
		camera.EnableCollision(true);
	}
}
