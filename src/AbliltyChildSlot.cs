using UnityEngine;

/// <summary>
/// One character of a row of the ability screen: its portrait, its ability level (greyed out
/// while the player has not collected it) and the selection mark. A tap reports the ability and
/// the character to the row.
/// </summary>
[AddComponentMenu("Script/AbliltyToHold/AbliltyChildSlot")]
public class AbliltyChildSlot : MonoBehaviour
{
	public delegate void OnClickEvent(AbliltyData data, int characterID);

	public UISprite iconSprite;
	public UILabel levelLabel;
	public GameObject selectObject;
	public GameObject lockObject;

	private int characterID_;
	private AbliltyData data_;
	private OnClickEvent onClick_;

	public void SetData(int characterID, AbliltyData data, OnClickEvent onClick)
	{
		characterID_ = characterID;
		data_ = data;
		onClick_ = onClick;

		sCharacterData character = CharacterDataManager.GetCharacterData(characterID);
		int level = null != character ? character.Abilty_Lv : 0;
		if (null != iconSprite)
			CommonUtil.SetCharacterIcon(iconSprite, characterID);
		if (null != levelLabel)
			levelLabel.text = 0 < level ? string.Format(Localization.Localize("LOBBY90"), level) : string.Empty;
		if (null != lockObject)
			lockObject.SetActive(level <= 0);
	}

	public void SelectCharacter(int abliltyID, int characterID)
	{
		if (null != selectObject)
			selectObject.SetActive(null != data_ && data_.id == abliltyID && characterID_ == characterID);
	}

	/// <summary>True when this slot shows the character.</summary>
	public bool SelectPosY(int characterID)
	{
		return characterID_ == characterID;
	}

	void OnClick()
	{
		if (null != onClick_)
			onClick_(data_, characterID_);
	}
}
