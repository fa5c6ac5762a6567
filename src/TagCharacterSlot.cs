using UnityEngine;

/// <summary>
/// One character place of the team panel (MyPartyPanel): the character in team slot slotIndex
/// (1-based; the chance land battle team in that mode) with its level, enchant and grade, and a
/// selection mark. A tap asks the panel to select it.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/TagCharacterSlot")]
public class TagCharacterSlot : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel lvLabel;
	public UILabel enchantLabel;
	public UIImageGauge gradeGauge;
	public GameObject selectObject;
	public GameObject emptyObject;

	public int slotIndex;

	private CharacterData data_;
	private bool selected_;

	public CharacterData data { get { return data_; } }

	void OnEnable()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		if (SharedData.GetGameMode() == GameMode.CHANCELAND)
			data_ = ChanceLandDataManager.instance.GetBattleDeckCharacterData(slotIndex - 1);
		else
			data_ = FriendManager.instance.GetMyCharacterDataBySlotIndex(slotIndex);

		bool filled = null != data_;
		if (null != emptyObject)
			emptyObject.SetActive(!filled);
		if (null != iconSprite)
		{
			iconSprite.gameObject.SetActive(filled);
			if (filled)
				CommonUtil.SetCharacterIcon(iconSprite, data_.skinIdx > 0 ? data_.skinIdx : data_.character, data_.enchant_lv);
		}
		if (null != lvLabel)
			lvLabel.text = filled ? string.Format(Localization.Localize("LOBBY90"), data_.level) : string.Empty;
		if (null != enchantLabel)
			enchantLabel.text = filled && 0 < data_.enchant_lv ? string.Format("+{0}", data_.enchant_lv) : string.Empty;
		if (null != gradeGauge)
		{
			gradeGauge.gameObject.SetActive(filled);
			if (filled)
				gradeGauge.SetCountForCharacterGrade(data_, 1f);
		}
		if (!filled)
			Select(false);
	}

	public void Select(bool select)
	{
		selected_ = select;
		if (null != selectObject)
			selectObject.SetActive(select);
	}

	public bool IsSelected()
	{
		return selected_;
	}

	void OnClick()
	{
		MyPartyPanel panel = NGUITools.FindInParents<MyPartyPanel>(gameObject);
		if (null != panel)
			panel.SelectCharacterSlot(slotIndex);
	}
}
