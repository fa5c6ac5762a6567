using UnityEngine;

/// <summary>
/// The extra item chosen on the equipment upgrade panel (a lucky charm or a hammer): its icon and
/// how many the player holds, or the empty frame when none is chosen.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantSelectItemUI")]
public class EnchantSelectItemUI : MonoBehaviour
{
	public UITexture m_itemTexture;
	public UILabel m_countLabel;
	public GameObject m_emptyObj;

	/// <summary>matId 0 (or an unknown id) shows the empty frame.</summary>
	public void UpdateUI(int matId)
	{
		MaterialData data = matId > 0 ? EnchantMaterialDataManager.instance.GetEnchantMaterialData(matId) : null;
		m_itemTexture.gameObject.SetActive(data != null);
		m_emptyObj.SetActive(data == null);
		if (data == null)
		{
			m_countLabel.text = string.Empty;
			return;
		}
		CommonUtil.SetExtendEquipTexture(m_itemTexture, data.ItemIconPath);
		m_countLabel.text = FriendManager.instance.myData.GetMaterialQty(matId).ToString();
	}
}
