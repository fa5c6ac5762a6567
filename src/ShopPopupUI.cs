/*
 * Popup that lists the shop products of one tab. Show loads the row prefab from Resources, stores
 * the tab and asks ShopManager to validate its data. The success callback then rebuilds the table
 * from ShopManager.GetTable, keeping only entries that are not gifts. The popup listens for
 * UI_UPDATE from Start and stops in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Monster;

public class ShopPopupUI : AbstractPopupUI<ShopPopupUI> {

    public UILabel titleLabel;
    GameObject prefab_;


    List<ShopMasterData> itemList_ = new List<ShopMasterData>();
    SHOP_TAB _selectTab = SHOP_TAB.COIN_KEY;
    public static void Close()
    {
        instance.OnClose();
    }

    public void Show(string title, string prefabName, SHOP_TAB tabIdx) {
        OnShow();
        // The path is "ui/" plus the name; a failed load leaves prefab_ null.
        prefab_ = Resources.Load("ui/" + prefabName) as GameObject;
        titleLabel.text = title;
        _selectTab = tabIdx;

        // The rows are built in OnSuccessLoadData, not here, which is why _selectTab is stored
        // before this call.
        ShopManager.CheckValidData(OnSuccessLoadData);
    }

    void Start() {
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateUI");
    }
    protected override void OnDestroy() {
        // IsCreated is checked first, so removal is skipped when no EventManager exists.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, gameObject);
        }
        base.OnDestroy();
    }

    void OnSuccessLoadData(object sender, EventArgs e) {
        Load(_selectTab);
    }

    void Load(SHOP_TAB shopTab) {
        UICustomTable table = GetComponentInChildren<UICustomTable>();
        table.Clear();

        List<ShopMasterData> list = ShopManager.GetTable(shopTab);
        if(list.Count > 0) {
            // Filters the list in place before any row is made.
            CheckGiftItem(list);
            for(int i = 0; i < list.Count; ++i) {
                
                GameObject item = table.PushBack(prefab_);

                NGUITools.SetLayer(item, gameObject.layer);

                ShopEventData eventData = ShopManager.instance._shopEventData;
                // A row is filled only when ShopManager has event data; otherwise it is added but
                // left without data.
                if(item != null && eventData != null) {
                    item.GetComponent<ShopItemSlot>().SetData(list[i]);
                }                
            }

            table.repositionNow = true;
        }

        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(table.gameObject);
        // The scroll position is reset even when the list is empty.
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Keeps only entries whose is_gift is false, so [A gift, B, C gift] becomes [B]. The kept
    /// entries are collected first, then the list is cleared and refilled.
    /// </summary>
    void CheckGiftItem(List<ShopMasterData> list) {
        List<ShopMasterData> removeList = new List<ShopMasterData>();

        for(int i = 0; i < list.Count; ++i) {
            if(!list[i].is_gift) {
                removeList.Add(list[i]);
            }
        }

        list.Clear();
        list.AddRange(removeList);
    }
}
