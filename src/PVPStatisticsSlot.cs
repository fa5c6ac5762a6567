using UnityEngine;

/// <summary>
/// One character's line of a fight's damage statistics (boss raid, guild occupation): portrait,
/// the damage dealt, a bar against the most damage any character dealt, and its share of the
/// team's damage.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/PVPStatisticsSlot")]
public class PVPStatisticsSlot : MonoBehaviour
{
	public UISprite _iconSprite;
	public UILabel _damageLabel;
	public UILabel _percentLabel;
	public UISlider _damageBar;

	public void SetData(StatisticsData data)
	{
		gameObject.SetActive(true);
		if (_iconSprite != null)
			CommonUtil.SetCharacterIcon(_iconSprite, data.skinIndex > 0 ? data.skinIndex : data.character, data.enchant_lv);
		if (_damageLabel != null)
			_damageLabel.text = string.Format("{0:#,###0}", data.giveTotalDamage);
		if (_percentLabel != null)
			_percentLabel.text = string.Format("{0:0.0}%", data.percentDamageByTeam);
		if (_damageBar != null)
			_damageBar.value = data.maxGiveTotalDamage > 0 ? (float)data.giveTotalDamage / data.maxGiveTotalDamage : 0f;
	}
}
