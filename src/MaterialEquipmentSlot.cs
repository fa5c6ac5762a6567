/*
 * Shows one owned material in the enchant list and turns clicks into a
 * UI_CLICK_ENCHANTMATERIALITEM event. SetData stores the item and fills the icon, grade, name,
 * description and count. It then marks the slot selected if EnchantMain's source slot holds the
 * same item ID, a check that UpdateSelectIcon can also rerun on its own.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/EnchantMaterials/MaterialEquipmentSlot")]
public class MaterialEquipmentSlot: MonoBehaviour
{
    public UITexture m_iconTexture;
    public UILabel m_itemName;
	public UILabel m_itemCount;
	public UILabel m_itemDesc;
    public UISprite m_iconSelected;
    public UIEquipGrade _guageGrade;

    private EnchantMaterialData m_materialData;
	
    public void SetData(EnchantMaterialData a_data)
    {
        m_materialData = a_data;
		UpdateUI();
    }

	private void UpdateUI()
	{
		CommonUtil.SetExtendEquipTexture(m_iconTexture, m_materialData.materialData.ItemIconPath);
		_guageGrade.Init(m_materialData.materialData.GetGradeToNum());
		m_itemName.text = m_materialData.materialData.ItemName;
		m_itemDesc.text = m_materialData.materialData.ItemDesc;
		m_itemCount.text = "X" + m_materialData.StackCnt.ToString();
        // Cleared first because UpdateSelectIcon leaves the mark unchanged when there is no source
        // slot or source material.
        m_iconSelected.gameObject.SetActive(false);
        UpdateSelectIcon();
	}

	public void UpdateSelectIcon()
	{
		EquipmentItemSlotBase sourceSlot = EnchantMain.instance.sourceItemSlot;
		if(null != sourceSlot)
		{
			if(null != sourceSlot.materialData)
			{
				bool isEqual = (sourceSlot.materialData.ItemID == m_materialData.ItemID);
				m_iconSelected.gameObject.SetActive(isEqual);
			}
		}
	}

    void OnClick()
    {
        // Clicks are ignored until a target item is chosen; the event carries this material and
        // the current scene.
        if(EnchantMain.instance.targetItemSlot.item == null)
            return;

        CustomEventObj CEso = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANTMATERIALITEM);
        CEso.arguments.Add("data", m_materialData);
        CEso.arguments.Add("scene",LobbySceneBase.GetCurrentScene());
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(CEso);
    }
}
