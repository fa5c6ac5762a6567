/*
 * Keeps the given item and fills the four widgets from its data; the item property later returns
 * that same object.
 */
using UnityEngine;

/// <summary>
/// The soul stone on the upgrade result panel: its icon, grade, name and upgrade level.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantSoulStoneSlot")]
public class EnchantSoulStoneSlot : MonoBehaviour
{
	public UITexture iconTexture_;
	public UIEquipGrade grade_;
	public UILabel nameLabel_;
	public UILabel enchantLvLabel_;

	private SoulStoneItem item_;

	public SoulStoneItem item
	{
		get { return item_; }
	}

	public void SetData(SoulStoneItem item)
	{
		item_ = item;
		// A null item, or one without data, hides the icon and blanks the name and level labels.
		if (item_ == null || item_.data == null)
		{
			iconTexture_.gameObject.SetActive(false);
			nameLabel_.text = string.Empty;
			enchantLvLabel_.text = string.Empty;
			return;
		}
		iconTexture_.gameObject.SetActive(true);
		CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
		grade_.Init(item_.data.grade);
		nameLabel_.text = item_.data.name;
		// Level 3 shows "+3"; level 0 or below shows nothing.
		enchantLvLabel_.text = item_.enchant_lv > 0 ? "+" + item_.enchant_lv : string.Empty;
	}
}
