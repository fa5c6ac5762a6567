using UnityEngine;

/// <summary>A slot of the character exchange screen: a material (owned count against the need) or
/// the character to be had.</summary>
public class EventExchange2CharSlot : MonoBehaviour
{
	public RewardIcon rewardIcon;
	public UISprite sprCharIcon;
	public UILabel labelCount;

	/// <summary>A null material empties the slot.</summary>
	public void SetData(EventCharExchangeMaterial material)
	{
		gameObject.SetActive(material != null);
		if (material == null)
			return;
		if (rewardIcon != null)
			rewardIcon.ShowSpriteIconWithTooltipData(material.type, material.id, material.qty);
		if (labelCount != null)
			labelCount.text = string.Format(Localization.Localize("LOBBY16"), CommonUtil.GetHaveCountWithRewardType(material.type, material.id), material.qty);
	}

	/// <summary>The character to be had; a negative enchantLv shows none.</summary>
	public void SetData(int characterId, int count, int enchantLv)
	{
		gameObject.SetActive(true);
		if (sprCharIcon != null)
			CommonUtil.SetCharacterIcon(sprCharIcon, characterId, Mathf.Max(enchantLv, 0));
		if (labelCount != null)
			labelCount.text = count > 0 ? count.ToString() : string.Empty;
	}
}
