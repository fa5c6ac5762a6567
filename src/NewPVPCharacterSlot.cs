using UnityEngine;

/// <summary>A character slot of the PvP ready screens (silver star): a MyCharacterSlot that can
/// also show itself empty.</summary>
[AddComponentMenu("Script/UI/newLobby/pvp/NewPVPCharacterSlot")]
public class NewPVPCharacterSlot : MyCharacterSlot
{
	public GameObject _emptyObject;

	public void EmptySlot()
	{
		RemoveData();
		if (null != _emptyObject)
			_emptyObject.SetActive(true);
		if (null != _texture)
			_texture.gameObject.SetActive(false);
		if (null != levelLabel)
			levelLabel.text = string.Empty;
		if (null != enchantLabel)
			enchantLabel.text = string.Empty;
		if (null != nameLabel)
			nameLabel.text = string.Empty;
	}

	public new void SetData(CharacterSlotDataForPVP data)
	{
		if (null != _emptyObject)
			_emptyObject.SetActive(false);
		if (null != _texture)
			_texture.gameObject.SetActive(true);
		base.SetData(data);
	}
}
