/*
 * Shows one equipment-related slot in one of three modes: an owned inventory item, an enchant
 * material, or a preview of an enchanted equipment. The mode is set by whichever SetData overload
 * was called last. Each overload calls Reset, which clears all three data fields and stops the
 * effect, then records the slot type, stores its one value and calls UpdateUI. UpdateUI sends the
 * work to the matching _processUpdateUI_* routine. Each routine shows emptySlotObject in place of
 * baseSlotObject when its value is null. RemoveData clears the data but keeps the slot type, so
 * the slot draws empty in its current mode.
 */
using UnityEngine;
using System;

[AddComponentMenu("Script/UI/newLobby/ready/EquipmentItemSlotBase")]
public class EquipmentItemSlotBase : MonoBehaviour
{
    /// <summary>
    /// Chooses which of the three stored values UpdateUI draws.
    /// </summary>
    public enum E_SLOT_TYPE
    {
        eST_Equip = 0,
        eST_Material,
        eST_EquipData,
    }

    public UILabel _labelName;
    public UILabel _labelDesc;
    public UILabel _labelEnchantLevel;
    public UITexture _texIcon;

    public UIEquipGrade _guageGrade;

    public GameObject baseSlotObject;
    public GameObject emptySlotObject;

    public CustomEffectComponent _effect;

    /// <summary>
    /// Defaults to eST_Equip (0) until a SetData overload sets it.
    /// </summary>
    private E_SLOT_TYPE m_slotType;

    private InventoryData _item;
    private EnchantMaterialData _materialData;

    /// <summary>
    /// Set only by the inventory overload and read only by the equip view, where it grays the icon
    /// and replaces the description.
    /// </summary>
    private bool m_IsDestroy = false;

    private EnchantEquipData _nextEquipData;

    public E_SLOT_TYPE SlotType { get { return m_slotType; } }
    /// <summary>
    /// Assigning through these setters does not redraw; the change shows only on the next UpdateUI.
    /// </summary>
    public InventoryData item
    {
        get { return _item; }
        set { _item = value; }
    }
    public EnchantMaterialData materialData
    {
        get { return _materialData; }
        set { _materialData = value; }
    }
    public EnchantEquipData nextEquipData
    {
        get { return _nextEquipData; }
        set { _nextEquipData = value; }
    }

    public void SetData(InventoryData data, bool a_destroyEquip = false)
    {
        // Reset runs first, so the values of the previous mode are cleared even though this
        // overload stores only one.
        Reset();
        m_IsDestroy = a_destroyEquip;

        m_slotType = E_SLOT_TYPE.eST_Equip;

        _item = data;
        UpdateUI();
    }

    public void SetData(EnchantMaterialData a_data)
    {
        Reset();
        m_slotType = E_SLOT_TYPE.eST_Material;

        _materialData = a_data;

        UpdateUI();
    }

    public void SetData(EnchantEquipData data)
    {
        Reset();
        m_slotType = E_SLOT_TYPE.eST_EquipData;

        _nextEquipData = data;
        UpdateUI();
    }

    /// <summary>
    /// Clears the data and stops the effect but keeps m_slotType and m_IsDestroy.
    /// </summary>
    private void Reset()
    {
        _item = null;
        _materialData = null;
        _nextEquipData = null;

        if (_effect)
        {
            _effect.Stop();
        }
    }

    /// <summary>
    /// Because m_slotType is kept, UpdateUI redraws the empty state of the current mode.
    /// </summary>
    public void RemoveData()
    {
        Reset();

        UpdateUI();
    }

    /// <summary>
    /// Redraws with the current mode and data without changing either.
    /// </summary>
    void Refresh()
    {
        UpdateUI();
    }

    private void _processUpdateUI_Equip()
    {
        if (_item == null)
        {
            baseSlotObject.SetActive(false);
            emptySlotObject.SetActive(true);
            return;
        }

        baseSlotObject.SetActive(true);
        emptySlotObject.SetActive(false);

        CommonUtil.SetExtendEquipTexture(_texIcon, _item.data.iconpath);

        if (m_IsDestroy)
        {
            // The gray tint marks an item flagged for destruction; white is restored otherwise,
            // because the slot is reused.
            _texIcon.color = Color.gray;
        }
        else
        {
            _texIcon.color = Color.white;
        }

        _guageGrade.Init((int)_item.data.grade);

        if (m_IsDestroy)
        {
            _labelDesc.text = Localization.LocalizeStatic("ENCHANT60");
        }
        else
        {
            // Desc separates its parts with " / "; each one becomes a line break, so "A / B" is
            // shown as A and B on two lines.
            _labelDesc.text = EquipData.Desc(_item).Replace(" / ", "\n");
        }

        _labelName.text = _item.data.name;

        // The enchant label is shown only for positive levels, for example "+3"; at level 0 it is
        // hidden and cleared.
        if (_item.enchant_lv > 0)
        {
            _labelEnchantLevel.gameObject.SetActive(true);
            _labelEnchantLevel.text = string.Format("+{0}", _item.enchant_lv);
        }
        else
        {
            _labelEnchantLevel.gameObject.SetActive(false);
            _labelEnchantLevel.text = string.Empty;
        }

        _labelDesc.gameObject.SetActive(true);
    }

    private void _processUpdateUI_Material()
    {
        if (materialData == null)
        {
            baseSlotObject.SetActive(false);
            emptySlotObject.SetActive(true);
            return;
        }
         
        baseSlotObject.SetActive(true);
        emptySlotObject.SetActive(false);
  
        // The outer materialData is the EnchantMaterialData wrapper; its inner materialData holds
        // the icon, name, description and grade.
        CommonUtil.SetExtendEquipTexture(_texIcon, materialData.materialData.ItemIconPath);

        _labelDesc.text = materialData.materialData.ItemDesc;

        _labelName.text = materialData.materialData.ItemName;

        int grade = materialData.materialData.GetGradeToNum();
        _guageGrade.Init(grade);

        // Only the text is cleared here; the label's active state is whatever the previous draw
        // left.
        _labelEnchantLevel.text = string.Empty;

    }

    private void _processUpdateUI_EquipData()
    {
        // Both the wrapper and its equipment data are checked, because the drawing below reads
        // _nextEquipData.data.
        if (_nextEquipData == null || _nextEquipData.data == null)
        {
            baseSlotObject.SetActive(false);
            emptySlotObject.SetActive(true);

            if (_effect)
            {
                _effect.Stop();
            }
            return;
        }
         
        baseSlotObject.SetActive(true);
        emptySlotObject.SetActive(false);
        // The effect plays only in preview mode with data; every SetData stops it first through
        // Reset.
        if (_effect)
        {
            _effect.Play();
        }

        CommonUtil.SetExtendEquipTexture(_texIcon, _nextEquipData.data.iconpath);

        _guageGrade.Init((int)_nextEquipData.data.grade);

        _labelName.text = _nextEquipData.data.name;

        if (_nextEquipData.enchant_lv > 0)
        {
            _labelEnchantLevel.gameObject.SetActive(true);
            _labelEnchantLevel.text = string.Format("+{0}", _nextEquipData.enchant_lv);
        }
        else
        {
            _labelEnchantLevel.gameObject.SetActive(false);
            _labelEnchantLevel.text = string.Empty;
        }

        // The description is built from the equipment data and the preview enchant level rather
        // than from an inventory item.
        _labelDesc.text = EquipData.Desc(_nextEquipData.data, _nextEquipData.enchant_lv, false).Replace(" / ", "\n");
        _labelDesc.gameObject.SetActive(true);     
    }

    private void UpdateUI()
    {
        if(m_slotType == E_SLOT_TYPE.eST_Equip)
        {
            _processUpdateUI_Equip();
        }
        else if(m_slotType == E_SLOT_TYPE.eST_Material)
        {
            _processUpdateUI_Material();
        }
        else if(m_slotType == E_SLOT_TYPE.eST_EquipData)
        {
            _processUpdateUI_EquipData();
        }
    }
}
