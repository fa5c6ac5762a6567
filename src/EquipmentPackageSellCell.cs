/*
 * A checkbox row used to pick equipment for bulk selling. SetData stores the item and a root
 * GameObject, then draws the icon, name with enchant and worn markers, the description, grade and
 * category icon. Toggling the checkbox reports the cell to the root through OnActivateCell, and
 * the root can read Data and IsChecekd back from the cell.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentPackageSellCell")]
public class EquipmentPackageSellCell : MonoBehaviour
{
  public UITexture iconTexture;
  public UILabel nameLabel;
  public UILabel descLabel;
  public UISprite equipTypeSprite;
  public UICustomCheckbox checkBox;
  public UIEquipGrade _guageGrade;

  private Transform mTrans;
  /// <summary>
  /// The transform is fetched once and then reused from mTrans.
  /// </summary>
  public Transform cachedTransform
  {
    get
    {
      if (mTrans == null)
      {
        mTrans = transform;
      }

      return mTrans;
    }
  }

  private InventoryData _Data;

  public InventoryData Data
  {
    get { return _Data; }
  }

  /// <summary>
  /// Reads and writes the checkbox directly, so setting it changes what is shown.
  /// </summary>
  public bool IsChecekd
  {
    get { return checkBox.isChecked; }
    set { checkBox.isChecked = value; }
  }

  protected virtual void OnDestroy()
  {
    iconTexture = null;
    nameLabel = null;
    descLabel = null;
    equipTypeSprite = null;
    checkBox = null;
  }

  private GameObject m_root;
  public void SetData(InventoryData data, GameObject root)
  {
    m_root = root;
    _Data = data;
    UpdateUI();
  }

  /// <summary>
  /// Delegates to CommonUtil.GetSelectGrade; enchantOver defaults to false.
  /// </summary>
  public int GetGrade(bool enchantOver = false)
  {
    return CommonUtil.GetSelectGrade(_Data, enchantOver);
  }

  private void UpdateUI()
  {
    CommonUtil.SetExtendEquipTexture(iconTexture, _Data.data.iconpath);
    nameLabel.text = _Data.data.name;
    if (_Data.enchant_lv > 0)
    {
      // A positive enchant level adds a colored "(+n)" suffix; there is no separate enchant label
      // here.
      nameLabel.text += string.Format("[3c9316](+{0})[-]", _Data.enchant_lv);
    }
    if(_Data.equipped)
    {
      nameLabel.text += Localization.instance.GetStatic("PREFAB70");
    }
    descLabel.text = EquipData.Desc(_Data);
    descLabel.gameObject.SetActive(true);

    UpdateGradeIcon();
    UpdateEquipTypeIcon();
  }

  private void UpdateGradeIcon()
  {
    _guageGrade.Init( (int)_Data.data.grade);
  }

  private void UpdateEquipTypeIcon()
  {
    equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(_Data.data.mainCate, _Data.data.subCate, _Data.data.subEventCate);
    equipTypeSprite.MakePixelPerfect();
  }

  /// <summary>
  /// The checked flag isn't forwarded; the root gets the cell itself, and nothing is sent when no
  /// root was set.
  /// </summary>
  private void OnActivate(bool isChecked)
  {
    if (m_root != null)
    {
      m_root.SendMessage("OnActivateCell", this);
    }
  }
}
