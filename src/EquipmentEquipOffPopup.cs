/*
 * Confirms and performs taking an equipped item off a character. Show stores the item and the
 * character's csn and opens an OK/Cancel prompt naming the item; OK calls SendEquipOff. The
 * success handler applies tickets, currencies, powder, missions and the unequip, raises several UI
 * events and shows a result popup. It also records the powder spent and closes the detail popup.
 * The error handler maps server codes to messages or shop prompts.
 */
using UnityEngine;
using LitJson;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentEquipOffPopup")]
public class EquipmentEquipOffPopup : MonoBehaviour {
	/// <summary>
	/// Set by Show and read later by SendEquipOff and the reply handler, so Show must run first.
	/// </summary>
	InventoryData inventoryData;
	long csn;

	public void Show(InventoryData _inventoryData, long _csn)
	{
		inventoryData = _inventoryData;
		csn = _csn;

		// The item's grade and name build a coloured name for the prompt text.
		string message = EquipDataManager.GetEquipName_ColorFormat(inventoryData.data.grade, inventoryData.data.name);
		PopupUI.instance.ShowOkCancel(Localization.Localize("EQUIPMENT_TAKEOFF_POPUP_DESC", message), gameObject, "SendEquipOff");
	}

	void SendEquipOff()
	{
		StringBuilder sb = new StringBuilder(256);
		sb.Append("useitemdetachticket?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&csn=").Append(csn);
		sb.Append("&isn=").Append(inventoryData.isn);
		sb.Append("&category=").Append((int)inventoryData.data.mainCate);
		// The usetype is always sent as 1.
		sb.Append("&usetype=").Append(1);

        // The success and error handlers are found by method name on this object.
        WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessEquipOff", "OnEquipOffError", true, false, true);
    }

    void onSuccessEquipOff(string text)
	{
		JsonReader reader = new JsonReader(text);
		long detachISN = 0;
		InventoryData inventory = null;
		// Captured before parsing because remain_powder overwrites the count. For example, 50
		// before and 30 after records 20 spent.
		int beforeMaterialQty = FriendManager.instance.myData.GetMaterialQty(CommonConst.ENCHANT_POWDER);

        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader) == true)
            {
                if (JsonUtil.IsPropertyName(reader, "item_detach_ticket") == true)
                {
                    int itemDetachTicket = JsonUtil.GetValueInt(reader);
                    FriendManager.instance.myData.equipoff = itemDetachTicket;
                }
                else if (JsonUtil.IsPropertyName(reader, "detach_isn") == true)
                {
                    detachISN = JsonUtil.GetValueLong(reader);
                    // A mismatch stops all handling of the reply. Later fields are not applied, no
                    // events fire, and the detail popup stays open.
                    if (detachISN != inventoryData.isn)
                    {
                        Debug.LogError("not matche isn value.");
                        return;
                    }
                    // The item is fetched before EquipOffInventory runs, and that reference feeds
                    // the popup and the log afterwards.
                    inventory = FriendManager.instance.FindInventoryItem(detachISN);
                    FriendManager.instance.EquipOffInventory(csn, detachISN);
                }
                else if (JsonUtil.IsPropertyName(reader, "president") == true)
                {
                    FriendManager.instance.ParsePresidentData(reader, true);
                }
                else if (JsonUtil.IsPropertyName(reader, "mission_list") == true)
                {
                    MissionManager.UpdateStageMissionList(reader, true, true);
                }
                else if (JsonUtil.IsPropertyName(reader, "cash") == true)
                {
                    FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "coin") == true)
                {
                    FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "remain_powder") == true)
                {
                    FriendManager.instance.myData.SetMaterialList(CommonConst.ENCHANT_POWDER, JsonUtil.GetValueInt(reader));
                }
            }
        }
        reader.Close();

        // inventory stays null if the reply had no detach_isn, so none of the updates below run.
        if (inventory != null)
        {
            // In the Manage scene, the taken-off item becomes that screen's selected equipment.
            if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) == true && null != ManageMain.instance)
                ManageMain.instance.selectedEquipmentISN = inventory.isn;

            // 이벤트 발생.
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_EQUIPMENT));
			CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability();
			SharedData.isManageClear[(int)ManageSubMenu.EQUIPMENT] = true;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_COSTUME_CHANGE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));

			RewardItemUI.ShowUseEquipOffPopup(inventory.item_id, Localization.Localize("LOBBY79"));

			int afterMaterialQty = FriendManager.instance.myData.GetMaterialQty(CommonConst.ENCHANT_POWDER);

			// The spend is before minus after, passed with both raw counts and the current ticket
			// count.
			CyraVan.UseEquipOff(csn, inventory.isn, inventory.item_id, FriendManager.instance.myData.equipoff, beforeMaterialQty - afterMaterialQty, beforeMaterialQty, afterMaterialQty);
        }
        else
            Debug.LogError("Item data has null.");

		// Runs whether or not the item was found.
		EquipmentDetailPopup.instance.Hide();
    }

    /// <summary>
    /// A ticket shortage also sets the local ticket count to 0 and offers the cash shop.
    /// invalid-request is silently ignored. Any unlisted code is logged and shown, and its OK
    /// callback is LoadTitle.
    /// </summary>
    void OnEquipOffError(string error)
	{
		if("not-enough-ticket" == error)
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "MoveToCashShop_Hide");
			FriendManager.instance.myData.equipoff = 0;
		}
		else if("not-enough-inventory-slot" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR119"));
		}
		else if("vip_not-enough-inventory-slot" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR77"), gameObject, "ReqPresidentData");
		}
		else if("not-enough-cash" == error)
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "MoveToCashShop_Hide");
		}
		else if("not-enough-powder" == error)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("EQUIPMENT_TAKEOFF_POPUP_NOT_ENOUGH_RESOURCE"), gameObject, "GoToShop_EquipOff");
		}
		else if("invalid-request" == error)
		{
			// do nothing
		}
		else if("not-exists-character" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR245"));
		}
		else if("not-eqipped-in-current-slot" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("EQUIPMENT_TAKEOFF_POPUP_NOT_CURRENT_SLOT"), gameObject, "OnClickClose");
		}
        else if ("stored-character" == error)
        {
            PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"));
        }
        else
		{
			Debug.LogError("response fail : " + error);
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}
}
