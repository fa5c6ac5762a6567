using UnityEngine;

/// <summary>
/// The pet place of the team panel (MyPartyPanel): the team's pet (the chance land battle team's
/// in that mode) with its enchant and grade. A tap opens the pet's info.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/TagPetSlot")]
public class TagPetSlot : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel enchantLabel;
	public UIImageGauge gradeGauge;
	public GameObject emptyObject;

	private PetData data_;

	public PetData data { get { return data_; } }

	void OnEnable()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		if (SharedData.GetGameMode() == GameMode.CHANCELAND)
			data_ = ChanceLandDataManager.instance.GetBattleDeckPetData();
		else
			data_ = FriendManager.instance.GetMyPetData();

		bool filled = null != data_ && 0 != data_.character;
		if (null != emptyObject)
			emptyObject.SetActive(!filled);
		if (null != iconSprite)
		{
			iconSprite.gameObject.SetActive(filled);
			if (filled)
				CommonUtil.SetCharacterIcon(iconSprite, data_.character, data_.enchant_lv);
		}
		if (null != enchantLabel)
			enchantLabel.text = filled && 0 < data_.enchant_lv ? string.Format("+{0}", data_.enchant_lv) : string.Empty;
		if (null != gradeGauge)
		{
			gradeGauge.gameObject.SetActive(filled);
			if (filled)
				gradeGauge.SetCountForCharacterGrade(data_.character, 1f);
		}
	}

	void OnClick()
	{
		if (null != data_ && 0 != data_.character)
			PetInfoManage.instance.Show(data_, PetInfoManage.PETINFO_VIEW_MASK.TAB | PetInfoManage.PETINFO_VIEW_MASK.INFO_RIGHT_BUTTON);
	}
}
