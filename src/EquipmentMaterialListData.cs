/// <summary>
/// One extra item (lucky charm or hammer) offered on the equipment upgrade panel: its material id
/// and the panel, whose current choice decides whether the slot starts checked.
/// </summary>
public class EquipmentMaterialListData
{
	public EquipmentEnchantReady m_root;
	public int m_id;

	public EquipmentMaterialListData(EquipmentEnchantReady root, int id)
	{
		m_root = root;
		m_id = id;
	}
}
