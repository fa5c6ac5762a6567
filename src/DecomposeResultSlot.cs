/*
 * Shows one material that decomposition yields. SetData takes a material id and count, looks up
 * that material's data, and UpdateUI fills the icon, grade gauge, name and count. Tapping the icon
 * opens a tooltip titled with the localized grade and the material name. When the lookup finds
 * nothing, the slot keeps the prefab's contents and a tap does nothing.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/decompose/DecomposeResultSlot")]
public class DecomposeResultSlot : MonoBehaviour
{
    public UITexture imgIcon_;      //재료 아이콘
    public UILabel labelmName_;     //재료 이름
    public UILabel labelCount_;     //재료 갯수
    public UIEquipGrade _guageGrade;    //등급 게이지

    private DecomposeResultData data_;
    /// <summary>
    /// Looked up once per SetData; a null result makes both UpdateUI and OnClickIcon return without
    /// doing anything.
    /// </summary>
    private MaterialData matData;

    //=======================================================================
    // public functions
    //=======================================================================

    public void SetData(DecomposeResultData data)
    {
        data_ = data;
        matData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(data_.matId);

        UpdateUI();
    }

    //=======================================================================
    // private functions
    //=======================================================================

    private void UpdateUI()
    {
        // Without material data the labels keep the prefab's text. With data, a count of 0 is
        // shown as "X?" and a count of 3 as "X3".
        if (matData == null)
            return;

        //아이콘 텍스쳐
        CommonUtil.SetExtendEquipTexture(imgIcon_, matData.ItemIconPath);
        //등급 게이지
        _guageGrade.Init(matData.GetGradeToNum());
        //이름
        labelmName_.text = matData.ItemName;
        //갯수
        labelCount_.text = (data_.count != 0)? "X" + data_.count.ToString() : "X?";
    }

    //=======================================================================
    // Button callbacks
    //=======================================================================

    public void OnClickIcon()
    {
        if(matData != null)
        {
            string sGrade = string.Empty;
            // The numeric grade is cast back to the enum to pick a tooltip grade key. NONE and
            // NORMAL share one key, and a grade not listed leaves the key as an empty string.
            EquipGrade grade = (EquipGrade)matData.GetGradeToNum();
            switch (grade)
            {
                case EquipGrade.E_EG_NONE:
                case EquipGrade.E_EG_NORMAL: sGrade = "TOOLTIPGRADE1"; break;
                case EquipGrade.E_EG_HIGH: sGrade = "TOOLTIPGRADE2"; break;
                case EquipGrade.E_EG_RARE: sGrade = "TOOLTIPGRADE3"; break;
                case EquipGrade.E_EG_EVENT: sGrade = "TOOLTIPGRADEE"; break;
                case EquipGrade.E_EG_NCSOFTITEM: sGrade = "TOOLTIPGRADEEX2"; break;
                case EquipGrade.E_EG_ANCIENT: sGrade = "TOOLTIPGRADEEX1"; break;
                case EquipGrade.E_EG_LEGENDARY: sGrade = "TOOLTIPGRADE4"; break;
                case EquipGrade.E_EG_LEGENDARY_BEYOND: sGrade = "TOOLTIPGRADE5"; break;
            }
            // The title is the localized grade followed by the material name. The tooltip is
            // placed at the slot's world x and y.
            TooltipUI.Show(string.Format("{0} {1}", Localization.Localize(sGrade), matData.ItemName), matData.ItemDesc, transform.position.x, transform.position.y);
            AudioManager.PlaySFX("click_01");
        }
    }
}
