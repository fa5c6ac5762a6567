/*
 * Lists unequipped, unlocked inventory items whose equipment id is in a given set, lets the user
 * pick up to a required count, and sends an equipment exchange request. Show stores the ids, count
 * and slot number, then builds the list and resets the counter. Each row calls OnClickSlotListener
 * with its isn, which maintains collectedList_. The exchange button shows a confirmation that
 * names SendExchangeUpdate. The reply removes the given items from the inventory, reports them to
 * CyraVan.EventDealItem, broadcasts the new exchange state and closes the popup.
 */
using System;
using System.Text;
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 장비 선택 팝업
/// </summary>
public class EventExchangeEquipSelectPopup : AbstractPopupUI<EventExchangeEquipSelectPopup>, IEscapeListener
{
#region INSPECTOR
    public UIScrollView     panel_ = null;
    public UICustomGrid     grid_ = null;
    public GameObject       slotPrefab_ = null;

    public UILabel          labelTitle_ = null;
    public GameObject       objEmpty_ = null;
    public UIButton         btnExchange_ = null;
#endregion

    /// <summary>
    /// Equipment ids whose inventory items may be offered; OnClickGotoGainStage uses the first one.
    /// </summary>
    private List<int>       selectedIds_ = new List<int>();
    // 선택한 리스트
    private List<long>      collectedList_ = new List<long>();
    
    // 필요한 수량
    private int             needCount_ = 0;
    private int             slotNumber_ = 0;

#region AbstractPopupUI
	/// <summary>
	/// 팝업오픈.
	/// </summary>
    public static void Show(List<int> selIds, int needCount, int slotNumber)
    {
        AbstractPopupUI<EventExchangeEquipSelectPopup>.instance.OnShow(selIds, needCount, slotNumber);
    }

    protected void OnShow(List<int> selIds, int needCount, int slotNumber)
    {
        base.OnShow(null);

        selectedIds_.AddRange(selIds);

        needCount_ = needCount;
        slotNumber_ = slotNumber;

        UpdateList();
        UpdateCount(0);
    }
	
	/// <summary>
	/// 팝업닫기.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
	}

#endregion

#region IEscapeListener
	/// <summary>
    /// 활성화 할 때. (AbstractPopupUI에서 처리하지 않는 부분 처리)
    /// </summary>
    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    /// <summary>
    /// 비활성화 할 때. (AbstractPopupUI에서 처리하지 않는 부분 처리)
    /// </summary>
    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// 메시지? (그냥 처리)
    /// </summary>
    /// <returns></returns>
    public bool OnEscapeMessage()
    {
        this.OnClickClose();

        return true;
    }
#endregion

#region UI
    /// <summary>
    /// 리스트 갱신
    /// </summary>
    private void UpdateList()
    {
        grid_.Clear();

        List<object> itemList = new List<object>(); 
        for (int i = 0; i < selectedIds_.Count; i++)
        {
            // Collects owned items for each accepted id; a null result adds nothing.
            List<InventoryData> invenList = FriendManager.instance.FindInventoryItemByIs(selectedIds_[i]);
            if(null != invenList)
            {
                for (int j = 0; j < invenList.Count; j++)
                {
                    
                    // Equipped or locked items are left out.
                    if (true == invenList[j].equipped || true == invenList[j].locked)
                    {
                        continue;
                    }

                    itemList.Add(new EventExchangeEquipSelectSlotData(invenList[j], OnClickSlotListener));
                }
            }
        }

        // With nothing to show, the method returns before the grid is filled, so the grid stays
        // cleared.
        if (0 == itemList.Count)
        {
            objEmpty_.SetActive(true);
            return;
        }

		// Sorts by ascending enchant level, so unenchanted items come first; for example, levels
		// 3, 0 and 1 become 0, 1 and 3.
		itemList.Sort(delegate(object lhs, object rhs) {
			EventExchangeEquipSelectSlotData lhsData = lhs as EventExchangeEquipSelectSlotData;
            EventExchangeEquipSelectSlotData rhsData = rhs as EventExchangeEquipSelectSlotData;
			if (lhsData.invenData.enchant_lv < rhsData.invenData.enchant_lv)
			{
				return -1;
			}

			if (lhsData.invenData.enchant_lv > rhsData.invenData.enchant_lv)
			{
				return 1;
			}
			return 0;
		});

        objEmpty_.SetActive(false);

        grid_.SetDataList(slotPrefab_, itemList);
        grid_.repositionNow = true;
        panel_.ResetPosition();
    }

    /// <summary>
    /// 교환할 수 으ㅣ 수량 갱신
    /// </summary>
    void UpdateCount(int count)
    {
        labelTitle_.text = string.Format(Localization.Localize("EVENT_EXCHANGE_15"), count, needCount_);
        // Enabled from the first pick, even before needCount_ is reached.
        btnExchange_.isEnabled = (0 < count) ? true : false;
    }

    /// <summary>
    /// 장비 선택
    /// </summary>
    private bool OnClickSlotListener(long isn)
    {
        // Find returns 0 when the isn is absent, so chk == 0 means "not yet picked"; this relies
        // on no real isn being 0.
        long chk = collectedList_.Find(delegate(long arg)
        {
            return arg == isn;
        });

        if (chk == 0)
        {
            // At the cap, another pick shows EVENT_EXCHANGE_16 and returns false, so the row does
            // not toggle.
            if (collectedList_.Count >= needCount_)
            {
                PopupUI.instance.ShowOk(Localization.Localize("EVENT_EXCHANGE_16"));
                return false;
            }
            collectedList_.Add(isn);
        }
        else
        {
            collectedList_.Remove(isn);
        }

        UpdateCount(collectedList_.Count);
        return true;
    }
#endregion

#region Click callback
    [NGUIEventHandler]
    private void OnClickClose()
    {
        this.OnClose();
    }

    /// <summary>
    /// 획득처로 이동
    /// </summary>
    [NGUIEventHandler]
    private void OnClickGotoGainStage()
    {
        // 모두 같은 종류의 장비 아이디 이므로..
        EquipData equipData = EquipDataManager.GetEquipData(selectedIds_[0]);
        // Needs selectedIds_ to hold at least one id; if there is no equipment data, nothing
        // happens.
        if (null != equipData)
        {
            WeaponGainPlace.instance.OnShow(equipData, OnClose);
        }
    }

    /// <summary>
    /// 교환하기
    /// </summary>
    [NGUIEventHandler]
    private void OnClickExchange()
    {
        // Any picked item with enchant_lv above 0 switches the warning to EVENT_EXCHANGE_22.
        bool enchant = false;
        for (int i = 0; i < collectedList_.Count; i++)
        {
            InventoryData data = FriendManager.instance.FindInventoryItem(collectedList_[i]);

            if (0 < data.enchant_lv)
            {
                enchant = true;
                break;
            }
        }

        if (true == enchant)
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("EVENT_EXCHANGE_22"), this.gameObject, "SendExchangeUpdate");
            return;
        }

        PopupUI.instance.ShowOkCancel(Localization.Localize("EVENT_EXCHANGE_17"), this.gameObject, "SendExchangeUpdate");
    }
#endregion

#region WebRequest
    private void SendExchangeUpdate()
    {
        StringBuilder url = new StringBuilder(128);
        url.Append("exchangeeventupdate?sid=").Append(FriendManager.instance.myData.sid);
        // This popup always sends event type 2.
        url.Append("&event_type=").Append(2);
        url.Append("&event_id=").Append(FriendManager.instance.myData.event_exchange_current_id);
        url.Append("&event_source_loc=").Append(slotNumber_);

        for (int i = 0; i < collectedList_.Count; i++)
        {
            url.Append("&sources=").Append(collectedList_[i]);
        }
        // Both success and failure come back through onSuccessEventExchangeUpdate, with the failed
        // flag telling them apart.
        WWWUtil.instance.Get(url.ToString(), this, typeof(WWWPacket.EventExchangeGet),
            "onSuccessEventExchangeUpdate", true, false);
    }

    private void onSuccessEventExchangeUpdate(IJsonPacket response, string text, bool failed)
    {
        if (true == failed)
        {
            // Apart from a closed event, which returns to the lobby, every error here ends with
            // the LoadTitle callback.
            if (text == "not-open-event")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), this.gameObject, "MoveToLobby");
            }
            else if (text == "deleted-or-locked-or-stored-character")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR273"), this.gameObject, "LoadTitle");
            }
            else if (text == "deleted-or-locked-or-stored-item")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR274"), this.gameObject, "LoadTitle");
            }
            else
            {
                PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), this.gameObject, "LoadTitle");
            }
        }
        else
        {
            WWWPacket.EventExchangeGet packet = response as WWWPacket.EventExchangeGet;
            if (null != packet)
            {
                List<CyraVan.SimpleItemData> itemList = new List<CyraVan.SimpleItemData>();
                // 아이템 리스트
                for (int i = 0; i < collectedList_.Count; i++)
                {
                    long csn = collectedList_[i];

                    // The item is read before removal so its id, isn and grade can be reported; it
                    // is removed even when no data is found.
                    InventoryData data = FriendManager.instance.FindInventoryItem(csn);
                    if (null != data)
                    {
                        itemList.Add(new CyraVan.SimpleItemData(data.data.id, csn, (int)data.grade));
                    }

                    // 인벤에서 제거
                    FriendManager.instance.RemoveInventory(collectedList_[i]);
                }

                // Cleared only after a successful exchange.
                collectedList_.Clear();

                CyraVan.EventDealItem(ref itemList);

                Monster.EventManager.SendEvent(GlobalEvents.UI_EVENT_EXCHANGE_UPDATE_UI, true, packet.detail.exchange);
            }
        }

        // Runs on success and on failure, and also when the reply is not an EventExchangeGet.
        OnClose();
    }
#endregion
}
