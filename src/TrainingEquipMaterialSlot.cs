/*
 * Shows one material a training step needs. SetData resolves the shown item's icon, grade and
 * name, displays given against required count with a ready mark, and stores the values the select
 * button reports. OnClickSelectMat passes the item id, missing count, level and slot index to the
 * stored callback, and OnClick shows a tooltip with the item name.
 */
using UnityEngine;


/// <summary>
/// 트레이닝. 강화슬롯
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Training/Equip/TrainingEquipMaterialSlot")]
public class TrainingEquipMaterialSlot : MonoBehaviour
{
    /// <summary>
    /// count is the amount still missing, qty minus givecount; slotIdx is m_slotIndex.
    /// </summary>
    public delegate void OnClickEvent(int itemid, int count, int lv, int slotIdx);
    public UITexture        iconTexture;
    public UILabel          nameLabel;
    public UILabel          labelCount_;
    public GameObject       objReady_;
    public UIEquipGrade     _guageGrade;
    public UIButton         btnSelect_;

    public int              m_slotIndex;

    private OnClickEvent    onClickEvent_;

    private int itemid_;
    private int count_;
    private int lv_;
    /// <summary>
    /// Item id actually displayed; for a non-summons item with lv above 0 it is the level-specific
    /// id from GetLvItemID.
    /// </summary>
    private int only_itemid = 0;
    /// <summary>
    /// Empty until a name is found; OnClick shows no tooltip while it is empty.
    /// </summary>
    private string base_name = string.Empty;

    public void SetData(int itemid, int lv, int givecount, int qty, bool enabled, OnClickEvent clickEvent)
    {
        bool bIsSummonsType = EquipTrainingDataManager.IsSummonsType(itemid);
        
        only_itemid = itemid;

        if ( !bIsSummonsType && lv > 0 )
        {
            only_itemid = EquipTrainingDataManager.GetLvItemID(itemid, lv);
        }
         
        string strIconPath = string.Empty;
        int grade = 0;
        EquipData data = EquipDataManager.GetEquipData(only_itemid);

        // Equip 장비 
        if (null != data)
        {
            strIconPath = data.iconpath;
            grade = (int)data.grade;
            base_name = data.base_name;
        }
        else
        {
            // SummonWeapon 장비 
            if (bIsSummonsType)
            {
                // For summons types the item id itself is read as an E_SUB_CATE value, and grade
                // 101 goes to the grade gauge.
                E_SUB_CATE type = (E_SUB_CATE)itemid;
                E_MAIN_CATE main = EquipDataManager.GetMainCate(type);

                strIconPath = "ui/equipIcons/" + CommonUtil.GetExclusiveItemSpriteName((int)type) + ".png";
                grade = 101;
                 
                base_name = string.Format(Localization.Localize("SUMMONS_NAME3"), Localization.Localize("SUMMONS_EXCLUSIVE_NAME" + itemid)) ;
            }
        }

        CommonUtil.SetExtendEquipTexture(iconTexture, strIconPath);
        nameLabel.text = string.Empty;

        if (0 < lv)
            nameLabel.text = string.Format(Localization.Localize("WEAPON_HISTORY_COMMON23"), lv.ToString());

		_guageGrade.Init(grade);
        labelCount_.text = string.Format(Localization.Localize("LOBBY16"), givecount, qty);
        // Ready once given reaches required, e.g. 3 of 3; then the first UIButton found on this
        // object or its children is hidden and the ready mark shown.
        bool isReady = givecount >= qty;

        UIButton selectBtn = transform.GetComponentInChildren<UIButton>();
        if (null != selectBtn)
        {
            selectBtn.gameObject.SetActive(isReady == false);
        }

        objReady_.SetActive(isReady);
        btnSelect_.isEnabled = enabled;

        // e.g. qty 5 and givecount 2 store count 3; once the requirement is met it is 0 or
        // negative.
        int count = qty - givecount;
        SetClickEvent(clickEvent, itemid, count, lv);
    }

    private void SetClickEvent(OnClickEvent clickEvent, int itemid, int count, int lv)
    {
        onClickEvent_ = clickEvent;
        itemid_ = itemid;
        count_ = count;
        lv_ = lv;
    }

    [NGUIEventHandler]
    void OnClickSelectMat()
    {
        if (null != onClickEvent_)
        {
            onClickEvent_(itemid_, count_, lv_, m_slotIndex);
        }
    }

    void OnClick()
    {
        if (!string.IsNullOrEmpty(base_name))
        {
            Vector3 pos = iconTexture.transform.position;
            TooltipUI.Show(base_name, string.Empty, pos.x, pos.y);
        }
    }
}
