/*
 * Fills one result view from an equipment or soul stone id; an unknown id leaves the view
 * unchanged, otherwise Set fills whichever widgets are assigned.
 */
using UnityEngine;

/// <summary>
/// The result view of an equipment or soul stone bought by a shop draw: the item's picture, name,
/// grade and count (or the soul stone's drawn option).
/// </summary>
public class RewardItemEquipmentResult : MonoBehaviour
{
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UILabel gradeLabel;
	public UILabel countLabel;
	public UILabel optionLabel;

	public void SetEquipmentData(ShopMasterData shopData, int itemId, int count)
	{
		EquipData data = EquipDataManager.GetEquipData(itemId);
		if (data == null)
			return;
		Set(data.iconpath, data.name, (int)data.grade, count);
		// Cleared so that an option set earlier on this view does not stay shown.
		if (optionLabel != null)
			optionLabel.text = string.Empty;
	}

	public void SetSoulStoneData(ShopMasterData shopData, int itemId, int count, EquipAbilityType optionType, float optionValue)
	{
		SoulStoneData data = SoulStoneDataManager.GetData(itemId);
		if (data == null)
			return;
		Set(data.iconpath, data.name, data.grade, count);
		// An option type with value 5 shows its enum name followed by "+5"; NONE shows nothing.
		if (optionLabel != null)
			optionLabel.text = optionType == EquipAbilityType.NONE ? string.Empty : string.Format("{0} +{1}", optionType, optionValue);
	}

	private void Set(string iconPath, string itemName, int grade, int count)
	{
		if (iconTexture != null)
			iconTexture.mainTexture = AssetBundleLoader.Load<Texture>(iconPath);
		if (nameLabel != null)
			nameLabel.text = itemName;
		// NGUI color markup: the grade name is shown in the grade's color, closed by [-].
		if (gradeLabel != null)
			gradeLabel.text = string.Format("[{0}]{1}[-]", CommonUtil.GetGradeColor(grade), CommonUtil.GetGradeName(grade));
		// A count of 3 shows "x3"; a count of 1 or less shows nothing.
		if (countLabel != null)
			countLabel.text = 1 < count ? string.Format("x{0}", count) : string.Empty;
	}
}
