/*
 * Opens a panel of ability slots for one status record, pushing the record into each slot in
 * m_list before activating; a null status leaves visibility unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/ready/CharacterDetailInfoUI")]
public class CharacterDetailInfoUI : MonoBehaviour
{
	public List<CharacterDetailInfoSlot> m_list;

	sStatusData m_status;
	
	public void Show(sStatusData status)
	{
		m_status = status;

		if (null == m_status)
		{
			return;
		}

		UpdateUI();

		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		return gameObject.activeInHierarchy;
	}

	void UpdateUI()
	{
		if (null != m_list)
		{
			for (int i = 0; i < m_list.Count; ++i)
			{
				m_list[i].SetData(m_status);
			}
		}
	}
}
