/*
 * Fills one material slot in the UI from enchant material data: icon texture, grade marker, name
 * and stack count. The count goes into two labels, each formatted with a different localized
 * string.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MaterialSlot")]
public class MaterialSlot : MonoBehaviour
{
	public UITexture _texIcon;

	public UILabel _stackCount;

	public UILabel _itemName;

	public UILabel _count;

	public UIEquipGrade _equipGrade;

	public static MaterialSlot instance;

	private void Awake()
	{
		// Each slot that wakes overwrites this static reference, so it points to the most recently
		// awakened slot.
		instance = this;
	}

	public void SetData(EnchantMaterialData a_matData)
	{
		CommonUtil.SetExtendEquipTexture(_texIcon, a_matData.materialData.ItemIconPath);
		int gradeToNum = a_matData.materialData.GetGradeToNum();
		_equipGrade.Init(gradeToNum);
		_stackCount.text = string.Format(Localization.Localize("LOBBY95"), a_matData.StackCnt);
		_itemName.text = a_matData.materialData.ItemName;
		_count.text = string.Format(Localization.Localize("ATT8_static"), a_matData.StackCnt);
	}
}
