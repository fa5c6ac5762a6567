/*
 * Shows one material in the sell list with its icon, grade, name, description and count, plus a
 * sell button that hands the item to MaterialsSellPopupUI. A negative price marks the item
 * unsellable and disables the button and its collider. MaterialsSellList calls UpdateUI to redraw
 * a row after the count changes.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/EnchantMaterials/MaterialInfomation")]
public class MaterialInfomation: MonoBehaviour
{
	public UITexture m_itemIcon;
	public UILabel m_itemName;
	public UILabel m_itemDesc;
	public UILabel m_itemCount;
    public UIEquipGrade _guageGrade;
    public UIButton m_buttonSell;
    public BoxCollider2D m_buttonCollider;
    public UILabel m_labelSell;
	private EnchantMaterialData m_materialData;

	private void SetData(EnchantMaterialData a_matData)
	{
        m_materialData = a_matData;
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		CommonUtil.SetExtendEquipTexture(m_itemIcon, m_materialData.materialData.ItemIconPath);
		_guageGrade.Init(m_materialData.materialData.GetGradeToNum());
		m_itemName.text = m_materialData.materialData.ItemName;
		m_itemDesc.text = m_materialData.materialData.ItemDesc;
		m_itemCount.text = "X" + m_materialData.StackCnt.ToString();

        // The sell controls are optional; if any of the three is unassigned, only the text fields
        // update.
        if( null != m_buttonSell && null != m_labelSell && null != m_buttonCollider)
        {
            // Example: price -1 shows COMMON149 and disables selling, while price 0 stays
            // sellable.
            if(0 > m_materialData.materialData.ItemPrice)
            {
                m_labelSell.text = Localization.Localize("COMMON149");
                m_buttonSell.enabled = false;
                m_buttonCollider.enabled = false;
            }
            else
            {
                m_labelSell.text = Localization.LocalizeStatic("COMMON47");
                m_buttonSell.enabled = true;
                m_buttonCollider.enabled = true;
            }

            // The button's look follows the enabled flag set just above.
            m_buttonSell.SetState( (m_buttonSell.enabled) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        }
    }

    // 판매액이 -1인 경우 판매불가
	void ClickSell()
	{
        // Checks enabled again, so an unsellable item doesn't open the popup.
        if( null != m_buttonSell && m_buttonSell.enabled )
        {
            MaterialsSellPopupUI.instance.SetItem(m_materialData);
        }
	}
}
