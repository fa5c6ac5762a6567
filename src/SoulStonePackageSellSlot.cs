using UnityEngine;

/// <summary>
/// One stone in the sell-several list: icon, grade, name with level and effects, and a check box.
/// Toggling the box writes isChecked back and tells the data's receiver by its method.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/SoulStonePackageSellSlot")]
public class SoulStonePackageSellSlot : MonoBehaviour
{
	public SoulStoneInfoSlot slot_;
	public UIEquipGrade grade_;
	public UILabel nameLabel_;
	public UILabel descLabel_;
	public UICustomCheckbox checkBox;

	private SoulStonePackageSellSlotData m_data;

	public void SetData(SoulStonePackageSellSlotData data)
	{
		m_data = data;
		UpdateUI();
	}

	void Awake()
	{
		checkBox.eventReceiver = gameObject;
		checkBox.functionName = "OnCheck";
	}

	void OnEnable()
	{
		if (m_data != null)
			UpdateUI();
	}

	public void UpdateUI()
	{
		if (m_data == null || m_data.item == null || m_data.item.data == null)
			return;
		SoulStoneItem item = m_data.item;
		slot_.SetData(item, null, TextAnchor.UpperLeft);
		grade_.Init(item.data.grade);
		nameLabel_.text = item.data.name;
		if (item.enchant_lv > 0)
			nameLabel_.text += string.Format("[3c9316](+{0})[-]", item.enchant_lv);
		descLabel_.text = SoulStoneData.Desc(item.data.type_1st, item.data.value_1st, item.enchant_lv);
		checkBox.isChecked = m_data.isChecked;
	}

	void OnCheck(bool isChecked)
	{
		if (m_data == null || m_data.isChecked == isChecked)
			return;
		m_data.isChecked = isChecked;
		if (m_data.receiver != null && !string.IsNullOrEmpty(m_data.method))
			m_data.receiver.SendMessage(m_data.method, m_data, SendMessageOptions.DontRequireReceiver);
	}
}
