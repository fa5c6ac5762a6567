using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The part of the defence orb popup where the characters to give are picked (opened by its add
/// button): the player's characters, a touch picking one or dropping the pick; its OK hands the
/// picked ones to the popup (GuildBattleDefOrbPopup.OnSelectSource) and hides.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleDefOrbSourcePopup")]
public class GuildBattleDefOrbSourcePopup : MonoBehaviour
{
	public UICustomGrid m_grid;
	public GameObject m_prefab;

	List<CharacterData> m_picked = new List<CharacterData>();

	void OnEnable()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		if (m_grid == null)
		{
			return;
		}
		List<object> list = new List<object>();
		foreach (CharacterData data in FriendManager.instance.myData.character_list)
		{
			list.Add(new CharacterSlotData(data, m_picked.Contains(data), false, OnClickCharacter));
		}
		m_grid.SetDataList(m_prefab, list);
	}

	/// <summary>A character of the list: picked, or its pick dropped when it was.</summary>
	void OnClickCharacter(CharacterData data)
	{
		if (!m_picked.Remove(data))
		{
			m_picked.Add(data);
		}
		UpdateUI();
	}

	/// <summary>Forgets the characters picked and shown, and hides.</summary>
	public void Clear()
	{
		m_picked.Clear();
		if (m_grid != null)
		{
			m_grid.Clear();
		}
		gameObject.SetActive(false);
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		SendMessageUpwards("OnSelectSource", new List<CharacterData>(m_picked), SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
