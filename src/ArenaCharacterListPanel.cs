using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grand arena team page's character list: the player's characters, those already in the
/// team marked as in use. A pick goes out as Event_GrandArena_SetCharacterSlot, for the tactic
/// popup first.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaCharacterListPanel")]
public class ArenaCharacterListPanel : MonoBehaviour
{
	public ArenaSettingManager settingManager;

	public UICustomGrid _grid;
	public GameObject _itemPrefab;

	private List<CharacterData> _shown = new List<CharacterData>();

	void OnDisable()
	{
		_grid.Clear();
	}

	public void InitGrid()
	{
		_grid.Clear();
		_shown = new List<CharacterData>(FriendManager.instance.myData.character_list);
		_shown.Sort(CommonUtil.SortByGrade);

		List<object> list = new List<object>();
		for (int i = 0; i < _shown.Count; i++)
		{
			list.Add(new CharacterSlotData(_shown[i], isUsing(_shown[i].csn), false, OnClickCharacterSlot));
		}
		_grid.SetDataList(_itemPrefab, list);
		_grid.repositionNow = true;
	}

	private bool isUsing(long csn)
	{
		ArenaCharacterSlot[] slots = settingManager._teamInfo.characterSlot;
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != null && slots[i].data != null && slots[i].data.csn == csn)
				return true;
		}
		return false;
	}

	/// <summary>Picks the list's first character (the arena tutorial's step).</summary>
	public void FirstCharacter()
	{
		if (_shown.Count > 0)
			OnClickCharacterSlot(_shown[0]);
	}

	public void OnClose()
	{
		settingManager.SendMessage("UnSelectSlot");
		_grid.Clear();
		gameObject.SetActive(false);
	}

	private void OnClickCharacterSlot(CharacterData data)
	{
		Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, data, true);
	}
}
