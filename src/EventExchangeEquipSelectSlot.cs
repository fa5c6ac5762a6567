/*
 * Draws one inventory item in the equipment pick list and relays clicks to the popup. The data
 * object holds the item, the listener and the selection flag. UpdateUI fills in the icon, the name
 * with an enchant suffix, the description, the selection mark and the grade and type icons. A
 * click passes the item's isn to the listener, and the mark flips only when the listener returns
 * true.
 */
using UnityEngine;
using System;

public class EventExchangeEquipSelectSlotData
{
    public InventoryData invenData = null;
    /// <summary>
    /// Called with the item's isn; a true return means the pick or unpick was accepted.
    /// </summary>
    public Func<long, bool> func = null;
    public bool isSelected = false;

    public EventExchangeEquipSelectSlotData(InventoryData invenData, Func<long, bool> func)
    {
        this.invenData = invenData;
        this.func = func;
        this.isSelected = false;
    }
}

/// <summary>
/// 아이템 선택
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeEquipSelectSlot")]
public class EventExchangeEquipSelectSlot : MonoBehaviour
{
    public UITexture iconTexture;
    public UILabel  nameLabel;
    public UILabel  descLabel;
    public UISprite equipTypeSprite;
    public GameObject objSelected;
    public UIEquipGrade _guageGrade;
    private EventExchangeEquipSelectSlotData slotData_ = null;
    
    public void SetData(EventExchangeEquipSelectSlotData slotData)
    {
        slotData_ = slotData;
        UpdateUI();
    }

    public int GetGrade()
    {
        return CommonUtil.GetSelectGrade(slotData_.invenData, false);
    }

    private void UpdateUI()
    {
        CommonUtil.SetExtendEquipTexture(iconTexture, slotData_.invenData.data.iconpath);

        nameLabel.text = slotData_.invenData.data.name;
        if (slotData_.invenData.enchant_lv > 0)
        {
            // Appends an NGUI colour-tagged suffix; for example, enchant level 3 adds "(+3)".
            nameLabel.text += string.Format("[3c9316](+{0})[-]", slotData_.invenData.enchant_lv);
        }
        if (slotData_.invenData.equipped)
        {
            nameLabel.text += Localization.instance.GetStatic("PREFAB70");
        }

        descLabel.text = EquipData.Desc(slotData_.invenData);
        descLabel.gameObject.SetActive(true);

        // Restores the selection mark when a row is bound to data again.
        objSelected.SetActive(slotData_.isSelected);

        UpdateGradeIcon();
        UpdateEquipTypeIcon();
        
    }

    private void UpdateGradeIcon()
    {
        _guageGrade.Init((int)slotData_.invenData.data.grade);
    }

    private void UpdateEquipTypeIcon()
    {
        equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(slotData_.invenData.data.mainCate, slotData_.invenData.data.subCate, slotData_.invenData.data.subEventCate);

        equipTypeSprite.MakePixelPerfect();
    }

    private void OnClickSlot()
    {
        if (null != slotData_.func)
        {
            if (true == slotData_.func(slotData_.invenData.isn))
            {
                // The new state comes from the mark itself and is copied back to the data so that
                // re-binding shows it.
                objSelected.SetActive(!objSelected.activeSelf);
                slotData_.isSelected = objSelected.activeSelf;
            }
        }
    }
}
