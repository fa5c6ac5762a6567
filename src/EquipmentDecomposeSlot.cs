/*
 * One selectable equipment row in the decomposition list. SetData stores the inventory item and
 * the popup object to notify, then UpdateUI draws the icon, the name with enchant level and
 * equipped suffix, the description, the lock mark, the grade gauge and the category icon. Checking
 * a locked item first asks to unlock it. Confirming sends a lock toggle request, and on success
 * the slot updates the inventory entry, redraws and notifies the popup. Cancelling unchecks the
 * box and notifies the popup.
 */
using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/decompose/EquipmentDecomposeSlot")]
public class EquipmentDecomposeSlot : MonoBehaviour
{
    public UITexture iconTexture_;
    public UILabel nameLabel_;
    public UILabel descLabel_;
    public UISprite equipTypeSprite_;
    public UICustomCheckbox checkBox_;
    public GameObject objLock_;

    /// <summary>
    /// Object that receives the UpdateItemCheckBySlot messages. When it is unset, check changes are
    /// not reported to anything.
    /// </summary>
    GameObject root_;
    InventoryData data_;

    public UIEquipGrade _guageGrade;    //등급 게이지


    //=======================================================================
    // public properties
    //=======================================================================

    public InventoryData Data { get { return data_; } }
    /// <summary>
    /// Raw grade value, used for decomposition data lookups. GetGrade gives the value that is
    /// compared with the grade checkbox ids.
    /// </summary>
    public int ItemGrade { get { return (int)data_.data.grade; } }
    public UICustomCheckbox CheckBox { get { return checkBox_; } }

    //=======================================================================
    // public functions
    //=======================================================================

    public void SetData(InventoryData data, GameObject root)
    {
        root_ = root;
        data_ = data;

        UpdateUI();
    }

    public int GetGrade()
    {
        return CommonUtil.GetSelectGrade(data_);
    }

    void UpdateUI()
    {
        CommonUtil.SetExtendEquipTexture(iconTexture_, data_.data.iconpath);

        nameLabel_.text = data_.data.name;
        if (data_.enchant_lv > 0)
        {
            // Appends the level inside an NGUI color tag, so an enchant level of 3 shows as (+3)
            // after the name.
            nameLabel_.text += string.Format("[3c9316](+{0})[-]", data_.enchant_lv);
        }

        if (data_.equipped == true)
            nameLabel_.text += Localization.instance.GetStatic("PREFAB70");

        descLabel_.text = EquipData.Desc(data_);
        descLabel_.gameObject.SetActive(true);

        if (null != objLock_)
            objLock_.SetActive(data_.locked);
        
        UpdateGradeIcon();
        UpdateEquipTypeIcon();

    }

    void UpdateGradeIcon()
    {
        _guageGrade.Init((int)data_.data.grade); 
    }

    void UpdateEquipTypeIcon()
    {
        equipTypeSprite_.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(data_.data.mainCate, data_.data.subCate, data_.data.subEventCate);
        equipTypeSprite_.MakePixelPerfect();
    }

    //=======================================================================
    // callbacks
    //=======================================================================

    void OnCheck(bool isChecked)
    {
        // Only a newly checked, locked item triggers the unlock prompt. The popup is not told
        // about this check until the lock request succeeds or is cancelled.
        if (checkBox_.isChecked && data_.locked)
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_EQUIP_TITLE_3"), gameObject, "SendUpdateItemLock", "CancelUpdateItemLock");
        }
        else
        {
            if (root_)
                root_.SendMessage("UpdateItemCheckBySlot", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void SendUpdateItemLock()
    {
        StringBuilder oUrl = new StringBuilder(50);

        oUrl.Append("updateitemlock?sid=").Append(FriendManager.instance.myData.sid);
        oUrl.Append("&isn=").Append(data_.isn);
        // Requests the opposite of the current flag, so a locked item sends lock_yn=0.
        oUrl.Append("&lock_yn=").Append(data_.locked ? 0 : 1);

        WWWUtil.instance.Get(oUrl.ToString(), gameObject, "onSuccessUpdateItemLock", "onFailedUpdateItemLock", true, false, true);
    }

    void onSuccessUpdateItemLock(string data)
    {
        long isn = 0;
        bool lock_yn = false;

        {
            LitJson.JsonReader reader = new LitJson.JsonReader(data);
            while (reader.Read())
            {
                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "isn"))
                        isn = JsonUtil.GetValueLong(reader);
                    else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
                        lock_yn = JsonUtil.GetValueBoolean(reader);
                    else if (JsonUtil.IsPropertyName(reader, "mission_list"))
                        MissionManager.UpdateMissionList(reader);
                }
            }
        }

        // This local data_ is the inventory entry found by the returned isn, not the field. It
        // receives the new lock state.
        InventoryData data_ = FriendManager.instance.FindInventoryItem(isn);
        if (data_ != null)
        {
            data_.locked = lock_yn;
        }

        UpdateUI();

        // Broadcasts the isn and the new lock state to other listeners.
        Monster.EventManager.SendEvent(GlobalEvents.UI_Update_ItemLockState, true, new object[] { isn, lock_yn });

        // The popup then reads the still-checked box and adds this slot to the selection.
        if (root_)
            root_.SendMessage("UpdateItemCheckBySlot", this, SendMessageOptions.DontRequireReceiver);
    }

    void CancelUpdateItemLock()
    {
        if (root_)
        {
            // The box is unchecked before the popup is notified, so the popup leaves this slot out
            // of the selection.
            checkBox_.isChecked = false;
            root_.SendMessage("UpdateItemCheckBySlot", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
