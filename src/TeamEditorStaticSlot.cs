using UnityEngine;

/// <summary>
/// One fixed slot of a team editor popup: a deck place for a character (slotIndex, 0-based) or
/// the pet place (isPetSlot). It shows what stands there and hands a tap to its editor; arrowObject
/// marks it as a place for the character picked in the list.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/TeamEditorStaticSlot")]
public class TeamEditorStaticSlot : MonoBehaviour
{
	public int slotIndex;
	public bool isPetSlot;

	public UISprite iconSprite;
	public UILabel levelLabel;
	public UILabel enchantLabel;
	public UIImageGauge gradeGauge;
	public GameObject emptyObject;
	public GameObject arrowObject;

	private ITeamEditor editor_;
	private CharacterData character_;
	private PetData pet_;

	public CharacterData character { get { return character_; } }
	public PetData pet { get { return pet_; } }

	public void SetEditor(ITeamEditor editor)
	{
		editor_ = editor;
	}

	public void SetCharacter(CharacterData data)
	{
		character_ = data;
		pet_ = null;
		UpdateUI(data);
	}

	public void SetPet(PetData data)
	{
		pet_ = data;
		character_ = null;
		UpdateUI(data);
	}

	public void ShowArrow(bool show)
	{
		if (null != arrowObject)
			arrowObject.SetActive(show);
	}

	private void UpdateUI(CharacterData data)
	{
		bool filled = null != data;
		if (null != emptyObject)
			emptyObject.SetActive(!filled);
		if (null != iconSprite)
		{
			iconSprite.gameObject.SetActive(filled);
			if (filled)
				CommonUtil.SetCharacterIcon(iconSprite, data.skinIdx > 0 ? data.skinIdx : data.character, data.enchant_lv);
		}
		if (null != levelLabel)
			levelLabel.text = filled ? string.Format(Localization.Localize("LOBBY90"), data.level) : string.Empty;
		if (null != enchantLabel)
			enchantLabel.text = filled && 0 < data.enchant_lv ? string.Format("+{0}", data.enchant_lv) : string.Empty;
		if (null != gradeGauge)
		{
			gradeGauge.gameObject.SetActive(filled);
			if (filled)
				gradeGauge.SetCountForCharacterGrade(data, 1f);
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (null == editor_)
			return;

		if (isPetSlot)
			editor_.OnClickPetSlot(this, pet_);
		else
			editor_.OnClickCharacterSlot(this, character_);
	}
}
