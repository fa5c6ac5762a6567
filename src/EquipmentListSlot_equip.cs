/*
 * One row of the equipment grid. SetData stores an inventory item and redraws the icon, the name
 * with enchant level and worn marker, the description, grade, category icon, worn background and
 * lock sprite. OnVisible redraws when the row becomes visible. ClickDetail opens the detail popup
 * for the character read from the parent EquipmentList.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentListSlot_equip")]
public class EquipmentListSlot_equip : MonoBehaviour
{
  public UITexture iconTexture;
  public UIEquipGrade _guageGrade;
  public UILabel nameLabel;
  public UILabel descLabel;
  public UILabel enchantValue;
  public UISprite equipTypeSprite;
  public UISprite equipBgEquiped;
  public UISprite spriteLocker;

  private InventoryData data_;
  private bool isInit_;

  /// <summary>
  /// This is 0 before SetData; EquipmentList matches lock-state updates against it.
  /// </summary>
  public long isn
  {
    get { return data_ != null ? data_.isn : 0L; }
  }

  private long csn
  {
    // Works only while the row is a direct child of the object holding EquipmentList.
    get { return transform.parent.GetComponent<EquipmentList>().GetCsn(); }
  }

  void SetData(InventoryData data)
  {
    data_ = data;
    UpdateUI();
  }

  void OnVisible(bool visible)
  {
    if (!isInit_ && visible)
    {
      UpdateUI();
    }
  }

  public void UpdateUI()
  {
    CommonUtil.SetExtendEquipTexture(iconTexture, data_.data.iconpath);
    UpdateLabels();
    UpdateGradeIcon();
    UpdateEquipTypeIcon();
    UpdateEquipedBg();
    UpdateLockedState();
  }

  private void UpdateLabels()
  {
    descLabel.text = EquipData.Desc(data_);

    nameLabel.text = data_.data.name;
    if (data_.enchant_lv > 0)
    {
      // NGUI color tags wrap the suffix, e.g. enchant 3 gives "Name(+3)" plus a separate "+3"
      // label.
      nameLabel.text += string.Format("[3c9316](+{0})[-]", data_.enchant_lv);

      enchantValue.gameObject.SetActive(true);
      enchantValue.text = string.Format("+{0}", data_.enchant_lv);
    }
    else
    {
      enchantValue.gameObject.SetActive(false);
      enchantValue.text = string.Empty;
    }
    if (data_.equipped)
    {
      // The worn marker goes after the enchant suffix.
      nameLabel.text += Localization.instance.GetStatic("PREFAB70");
    }

    descLabel.gameObject.SetActive(true);
  }

  private void UpdateGradeIcon()
  {
   _guageGrade.Init( (int)data_.data.grade);
  }

  private void UpdateEquipTypeIcon()
  {
    if (null != equipTypeSprite)
    {
      equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(data_.data.mainCate, data_.data.subCate, data_.data.subEventCate);
      equipTypeSprite.MakePixelPerfect();
    }
  }

  private void UpdateEquipedBg()
  {
    if (null != equipBgEquiped)
    {
      equipBgEquiped.gameObject.SetActive(data_.equipped);
    }
  }


  private void UpdateLockedState()
  {
    spriteLocker.gameObject.SetActive(data_.locked);
  }

  private void ClickDetail()
  {
    if (data_ != null)
    {
      // When the character wears a matching item and this one isn't worn, the worn item is passed
      // along for comparison.
      InventoryData equipedData = CharacterInfoManage.instance.myCharacterInfo.data.getInventoryDataWithEquipData(data_.data);
      if (equipedData != null && !(data_.equipped))
      {
        EquipmentDetailPopup.instance.Show(data_, csn, equipedData);
      }
      else
      {
        EquipmentDetailPopup.instance.Show(data_, csn, null);
      }
    }
  }
}
