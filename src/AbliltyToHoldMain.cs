using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The possession ability screen (LobbyScene.AbliltyToHold): for the chosen tab (stage, special,
/// pet abilities) one row (AbliltyToHoldSlot) an ability with the characters that give it, all of
/// them or only the collected or missing ones (sub tab). A tapped character shows its ability
/// level and what it gives. A character info screen opens it with UI_ABLILTYTOHOLD_CHARACTER_INFO,
/// which selects that character.
/// </summary>
[AddComponentMenu("Script/AbliltyToHold/AbliltyToHoldMain")]
public class AbliltyToHoldMain : MonoBehaviour, Monster.IEventListener
{
	public enum E_SUB_TAB
	{
		EST_ALL,
		EST_GET,
		EST_NOGET,
	}

	public static AbliltyToHoldMain instance;

	public UICustomGrid grid;
	public GameObject rowPrefab;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel valueLabel;

	public E_ABLILTY_MAIN_TAB mainTab = E_ABLILTY_MAIN_TAB.STAGE;
	public E_SUB_TAB subTab = E_SUB_TAB.EST_ALL;
	public int selectAbliltyID = -1;
	public int selectCharacterID = -1;

	void Awake()
	{
		instance = this;
		Monster.EventManager.AddEventListener(GlobalEvents.UI_ABLILTYTOHOLD_CHARACTER_INFO, this, "OnCharacterInfo");
		gameObject.SetActive(false);
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.AbliltyToHold, gameObject);
	}

	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (null == grid)
			return;

		List<AbliltyData> list = CharacterAbliltyDataManager.Instance.GetAbliltyList(mainTab);
		grid.SetDataList(rowPrefab, list);
		UpdateDetail();
	}

	/// <summary>From a character info screen: shows the tab holding the character's ability and selects it.</summary>
	void OnCharacterInfo(CharacterData data)
	{
		if (null == data)
			return;

		int characterID = CharacterDataManager.GetCharacterIDWithoutSkin(data.character);
		AbliltyData ablilty = CharacterAbliltyDataManager.Instance.GetAbliltyCharacterData(characterID);
		if (null == ablilty)
			return;

		mainTab = (E_ABLILTY_MAIN_TAB)ablilty.category;
		subTab = E_SUB_TAB.EST_ALL;
		selectAbliltyID = ablilty.id;
		selectCharacterID = characterID;
		Refresh();
	}

	public void OnCharacterData(AbliltyData data, int characterID)
	{
		selectAbliltyID = null != data ? data.id : -1;
		selectCharacterID = characterID;

		if (null != grid)
		{
			foreach (GameObject row in grid.GetActiveList())
			{
				AbliltyToHoldSlot slot = row.GetComponent<AbliltyToHoldSlot>();
				if (null != slot)
					slot.UpdateSelect();
			}
		}
		UpdateDetail();
	}

	private void UpdateDetail()
	{
		sCharacterData character = CharacterDataManager.GetCharacterData(selectCharacterID);
		AbliltyData data = CharacterAbliltyDataManager.Instance.GetAbliltyList(mainTab).Find(d => d.id == selectAbliltyID);
		bool shown = null != character && null != data;

		if (null != nameLabel)
			nameLabel.text = shown ? CharacterDataManager.GetCharacterName(selectCharacterID) : string.Empty;
		if (null != levelLabel)
			levelLabel.text = shown ? string.Format(Localization.Localize("LOBBY90"), character.Abilty_Lv) : string.Empty;
		if (null != descLabel)
			descLabel.text = shown ? data.strdec : string.Empty;
		if (null != valueLabel)
		{
			string text = string.Empty;
			if (shown)
			{
				// What the character gives now, or at the first level while it is not collected.
				List<int> types;
				List<int> values;
				CharacterAbliltyDataManager.Instance.GetCharacterTypeValue(selectCharacterID, Mathf.Max(1, character.Abilty_Lv), out types, out values);
				if (0 < values.Count)
					text = data.headChar + values[0] + data.tailChar;
			}
			valueLabel.text = text;
		}
	}

	[NGUIEventHandler]
	void OnActivateMainTab(bool isChecked)
	{
		if (!isChecked || null == UICustomCheckbox.current)
			return;
		mainTab = (E_ABLILTY_MAIN_TAB)UICustomCheckbox.current.radioButtonID;
		Refresh();
	}

	[NGUIEventHandler]
	void OnActivateSubTab(bool isChecked)
	{
		if (!isChecked || null == UICustomCheckbox.current)
			return;
		subTab = (E_SUB_TAB)UICustomCheckbox.current.radioButtonID;
		Refresh();
	}
}
