using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster list panel of the history screen, for one class (book): a tab per group of the class
/// (HistoryListTabSlot), the group's monsters (HistoryMonsterSlot) and the details of a picked one
/// (HistoryCharacterInfoUI, or HistoryPetInfoUI for the pet book). A tab reports itself with
/// UI_OPEN_HISTORY_TAB and a monster with UI_SELECT_HISTORY_SLOT; the details panel closes through
/// OnClickClose.
/// </summary>
public class HistoryPanelList : MonoBehaviour
{
	public UICustomGrid m_gridTab = null;
	public GameObject m_prefabTab = null;
	public UICustomGrid m_gridMonster = null;
	public GameObject m_prefabMonster = null;
	public HistoryCharacterInfoUI m_characterInfo = null;
	public HistoryPetInfoUI m_petInfo = null;

	private CHARACTER_CLASS m_characterClass = CHARACTER_CLASS.NONE;
	private CHARACTER_GROUP m_characterGroup = CHARACTER_GROUP.NONE;

	public CHARACTER_CLASS selectedCharacterClass { get { return m_characterClass; } }

	void OnEnable()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_OPEN_HISTORY_TAB, gameObject, "OnOpenTab");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SELECT_HISTORY_SLOT, gameObject, "OnSelectSlot");
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_OPEN_HISTORY_TAB, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_SELECT_HISTORY_SLOT, gameObject);
		}
	}

	/// <summary>
	/// Shows the class's book on the group's tab (its first group for NONE); a characterID other than 0
	/// also opens that monster's details (negative for the transformed form), at enchantLv.
	/// </summary>
	public void Open(CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup, int characterID, int enchantLv)
	{
		m_characterClass = characterClass;
		CloseInfo();

		// The class's groups in table order, one tab each.
		List<CHARACTER_GROUP> groups = new List<CHARACTER_GROUP>();
		List<sCharacterData> all = CharacterDataManager.GetCharacterDataListByCategory(characterClass, CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE);
		for (int i = 0; i < all.Count; ++i)
		{
			if (null != all[i] && CHARACTER_GROUP.NONE != all[i].characterGroup && !groups.Contains(all[i].characterGroup))
				groups.Add(all[i].characterGroup);
		}

		List<object> tabs = new List<object>();
		for (int i = 0; i < groups.Count; ++i)
			tabs.Add(new KeyValuePair<CHARACTER_CLASS, CHARACTER_GROUP>(characterClass, groups[i]));
		if (null != m_gridTab)
			m_gridTab.SetDataList(m_prefabTab, tabs);

		if (CHARACTER_GROUP.NONE == characterGroup && groups.Count > 0)
			characterGroup = groups[0];
		ShowGroup(characterGroup);

		if (0 != characterID)
			ShowInfo(characterID, enchantLv);
	}

	private void ShowGroup(CHARACTER_GROUP characterGroup)
	{
		m_characterGroup = characterGroup;
		List<object> slots = new List<object>();
		List<sCharacterData> list = CharacterDataManager.GetCharacterDataListByCategory(m_characterClass, characterGroup, CHARACTER_CATEGORY.NONE);
		for (int i = 0; i < list.Count; ++i)
		{
			if (null == list[i])
				continue;
			HistoryMonsterSlotData data = new HistoryMonsterSlotData();
			data.id = list[i].id;
			data.characterClass = list[i].characterClass;
			data.characterGroup = list[i].characterGroup;
			data.characterCategory = list[i].characterCategory;
			slots.Add(data);
		}
		if (null != m_gridMonster)
			m_gridMonster.SetDataList(m_prefabMonster, slots);
	}

	private void ShowInfo(int characterID, int enchantLv)
	{
		if (CHARACTER_CLASS.PET == m_characterClass)
		{
			if (null != m_petInfo)
			{
				m_petInfo.gameObject.SetActive(true);
				m_petInfo.Show(characterID, HistoryPetInfoUI.OPEN_TYPE.HISTORY);
			}
		}
		else if (null != m_characterInfo)
		{
			m_characterInfo.gameObject.SetActive(true);
			m_characterInfo.Show(characterID, HistoryCharacterInfoUI.OPEN_TYPE.HISTORY, enchantLv > 0 ? enchantLv : -1);
		}
	}

	private void CloseInfo()
	{
		if (null != m_characterInfo)
			m_characterInfo.gameObject.SetActive(false);
		if (null != m_petInfo)
			m_petInfo.gameObject.SetActive(false);
	}

	void OnOpenTab(CustomEventObj evt)
	{
		CHARACTER_GROUP group = (CHARACTER_GROUP)(int)evt.arguments["CharacterGroup"];
		if (group != m_characterGroup)
			ShowGroup(group);
	}

	void OnSelectSlot(CustomEventObj evt)
	{
		ShowInfo((int)evt.arguments["id"], (int)evt.arguments["enchant_lv"]);
	}

	/// <summary>The details panel's close (its root close function).</summary>
	void OnClickClose()
	{
		CloseInfo();
	}
}
