using UnityEngine;

/// <summary>One character of a side in the arena and guild round intro: portrait, enchant level and
/// the tactic it fights with.</summary>
[AddComponentMenu("Script/UI/InGame/PVPCharInfo")]
public class PVPCharInfo : MonoBehaviour
{
	public UISprite _iconSprite;
	public UILabel _enchantLabel;
	public UISprite _strategySprite;

	/// <summary>A character of 0 hides the slot.</summary>
	public void SetCharacterInfo(int character, StrategyType strategy, int enchantLv)
	{
		gameObject.SetActive(character > 0);
		if (character <= 0)
			return;
		if (_iconSprite != null)
			CommonUtil.SetCharacterIcon(_iconSprite, character, enchantLv);
		if (_enchantLabel != null)
			_enchantLabel.text = enchantLv > 0 ? "+" + enchantLv : string.Empty;
		if (_strategySprite != null)
			_strategySprite.spriteName = CommonUtil.GetSpriteByStrategyType(strategy);
	}
}
