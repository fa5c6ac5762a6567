using UnityEngine;

/// <summary>
/// The equipment a character wears, as a row of icons: weapon, armor, necklace, ring and orb.
/// An empty place hides its icon.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/EquipmentGroup")]
public class EquipmentGroup : MonoBehaviour
{
	/// <summary>Weapon, armor, necklace, ring, orb.</summary>
	public UITexture[] _equipTextures;

	public void SetData(CharacterData data)
	{
		if (data == null)
		{
			ClearUI();
			return;
		}
		int[] ids = { data.weapon_item_id, data.armor_item_id, data.necklace_item_id, data.ring_item_id, data.orb_item_id };
		for (int i = 0; i < _equipTextures.Length && i < ids.Length; i++)
		{
			if (_equipTextures[i] == null)
				continue;
			EquipData equip = ids[i] > 0 ? EquipDataManager.GetEquipData(ids[i]) : null;
			_equipTextures[i].gameObject.SetActive(equip != null);
			if (equip != null)
				CommonUtil.SetExtendEquipTexture(_equipTextures[i], equip.iconpath);
		}
	}

	public void ClearUI()
	{
		for (int i = 0; i < _equipTextures.Length; i++)
		{
			if (_equipTextures[i] != null)
				_equipTextures[i].gameObject.SetActive(false);
		}
	}
}
