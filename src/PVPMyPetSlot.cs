/*
 * Fills the pet slot's icon, enchant label and grade gauge. UpdateUI chooses the pet by game mode
 * and draws it, and ClearUI empties the slot when there is no pet. Each widget is optional and is
 * skipped when unassigned.
 */
using UnityEngine;

/// <summary>
/// The party panel's pet slot: in PvP 4x4 the pet of the team tab being edited, elsewhere the
/// pet of the player's team.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/PVPMyPetSlot")]
public class PVPMyPetSlot : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel enchantLabel;
	public UIImageGauge gradeGauge;

	private PetData _data;

	public void ClearUI()
	{
		_data = null;
		if (null != iconSprite)
			iconSprite.gameObject.SetActive(false);
		if (null != enchantLabel)
			enchantLabel.text = string.Empty;
		if (null != gradeGauge)
			gradeGauge.gameObject.SetActive(false);
	}

	public void UpdateUI()
	{
		// In SliverStar PvP the slot is always empty. In 4x4 the pet comes from the deck of the
		// current PVPTeamManager tab.
		if (SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.PVPMode_4x4)
			_data = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetPetDataByDeckIdx((int)PVPTeamManager.GetCurrTab());
		else if (SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == PVP_Mode.SliverStar)
			_data = null;
		else
			_data = FriendManager.instance.GetMyPetData();

		// A pet whose character id is 0 counts as no pet.
		if (_data == null || _data.character == 0)
		{
			ClearUI();
			return;
		}

		if (null != iconSprite)
		{
			iconSprite.gameObject.SetActive(true);
			CommonUtil.SetCharacterIcon(iconSprite, _data.character, _data.enchant_lv);
		}
		if (null != enchantLabel)
			enchantLabel.text = _data.enchant_lv > 0 ? "+" + _data.enchant_lv : string.Empty;
		if (null != gradeGauge)
		{
			gradeGauge.gameObject.SetActive(true);
			gradeGauge.SetCountForCharacterGrade(_data.character, 1.0f);
		}
	}
}
