/*
 * Draws one equipment row like EquipmentListSlot_equip, but without a worn background, with an
 * optional grade widget and description label, and with the lock sprite set directly in UpdateUI.
 * ClickDetail opens the detail popup with -1 as the character id and no comparison item.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentListSlot_layerUI")]
public class EquipmentListSlot_layerUI : MonoBehaviour
{
  public UITexture iconTexture;
  public UILabel nameLabel;
  public UILabel descLabel;
  public UILabel enchantValue;
  public UISprite equipTypeSprite;
  public UIEquipGrade grade;
  public UISprite spriteLocker;

  private InventoryData data_;
  private bool isInit_;

  private long csn
  {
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

  private void ClickDetail()
  {
    if (data_ != null)
    {
      // Unlike the equip slot, no character id or worn counterpart is passed.
      EquipmentDetailPopup.instance.Show(data_, -1L, null);
    }
  }

  public void UpdateUI()
  {
    CommonUtil.SetExtendEquipTexture(iconTexture, data_.data.iconpath);
    spriteLocker.gameObject.SetActive(data_.locked);

    UpdateLabels();
    UpdateEquipTypeIcon();
  }

  private void UpdateLabels()
  {
    // Grade and description are optional here, so each is checked for null before use.
    if( null != grade ) {
      grade.Init( (int)data_.data.grade );
    }

    if (descLabel != null)
    {
      descLabel.text = EquipData.Desc(data_);
    }

    nameLabel.text = data_.data.name;
    if (data_.enchant_lv > 0)
    {
      nameLabel.text += string.Format("[3c9316](+{0})[-]", data_.enchant_lv);

      enchantValue.gameObject.SetActive(true);
      enchantValue.text = string.Format("+{0}", data_.enchant_lv);
    }
    else
    {
      enchantValue.gameObject.SetActive(false);
      enchantValue.text = string.Empty;
    }
    // The worn marker is appended after any enchant suffix, as in the equip slot.
    if (data_.equipped)
    {
      nameLabel.text += Localization.instance.GetStatic("PREFAB70");
    }

    if (descLabel != null)
    {
      descLabel.gameObject.SetActive(true);
    }
  }

  private void UpdateEquipTypeIcon()
  {
    if (null != equipTypeSprite)
    {
      equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(data_.data.mainCate, data_.data.subCate, data_.data.subEventCate);
      equipTypeSprite.MakePixelPerfect();
    }
  }
}
