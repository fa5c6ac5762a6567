using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild war team popup: the five characters (slots 1 to 5, the last two strikers) and the pet
/// of the player's war team (SharedData.m_BattleFieldTeamDeck and m_BattleFieldMyPet), and the
/// player's characters, a touch on one putting it in the team or taking it out. A slot's character
/// info window picks a character or a pet for the team or takes it out.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldTeamSettingPopup")]
public class BattleFieldTeamSettingPopup : AbstractPopupUI<BattleFieldTeamSettingPopup>, IEscapeListener
{
	/// <summary>Characters in a war team.</summary>
	public const int SlotCount = 5;

	public BattleFieldTeamSettingSlot[] m_teamSlots;
	public BattleFieldTeamSettingSlot m_petSlot;
	public UICustomGrid m_grid;
	public GameObject m_characterPrefab;

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
		UpdateUI();
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	void UpdateUI()
	{
		bool isActive = GuildBattleFieldDataManager.instance.IsActiveTeamSetting();
		if (m_teamSlots != null)
		{
			for (int i = 0; i < m_teamSlots.Length; i++)
			{
				m_teamSlots[i].SetData(GuildBattleFieldDataManager.instance.GetDeckCharacterData(i + 1), isActive);
			}
		}
		if (m_petSlot != null)
		{
			m_petSlot.SetData(SharedData.m_BattleFieldMyPet);
		}
		if (m_grid != null)
		{
			List<object> list = new List<object>();
			foreach (CharacterData data in FriendManager.instance.myData.character_list)
			{
				list.Add(new CharacterSlotData(data, GuildBattleFieldDataManager.instance.isInTeamDeck(data.csn), false, OnClickListCharacter));
			}
			m_grid.SetDataList(m_characterPrefab, list);
		}
	}

	/// <summary>A character of the list: into the team, or out of it when it is there.</summary>
	void OnClickListCharacter(CharacterData data)
	{
		if (!GuildBattleFieldDataManager.instance.IsActiveTeamSetting())
		{
			return;
		}
		if (GuildBattleFieldDataManager.instance.isInTeamDeck(data.csn))
		{
			OnClickUnselectCharacter(data);
		}
		else
		{
			OnClickCharacterSlot(data);
		}
	}

	/// <summary>Puts the character in the first free slot (one slot a character).</summary>
	public void OnClickCharacterSlot(CharacterData data)
	{
		if (data == null || GuildBattleFieldDataManager.instance.isInTeamDeck(data.csn))
		{
			return;
		}
		if (GuildBattleFieldDataManager.instance.HasSameOriental_Destruction(data))
		{
			return;
		}
		for (int slot = 1; slot <= SlotCount; slot++)
		{
			if (GuildBattleFieldDataManager.instance.GetDeckCharacterData(slot) == null)
			{
				SharedData.m_BattleFieldTeamDeck[slot] = data;
				UpdateUI();
				return;
			}
		}
		PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_243"), null, string.Empty);
	}

	public void OnClickUnselectCharacter(CharacterData data)
	{
		if (data == null)
		{
			return;
		}
		int slot = GuildBattleFieldDataManager.instance.GetCharacterSlotIndex(data.csn);
		if (slot != -1)
		{
			SharedData.m_BattleFieldTeamDeck.Remove(slot);
			UpdateUI();
		}
	}

	public void OnClickSelectPet(PetData data)
	{
		SharedData.m_BattleFieldMyPet = data;
		UpdateUI();
	}

	public void OnClickUnselectPet(PetData data)
	{
		if (SharedData.m_BattleFieldMyPet != null && data != null && SharedData.m_BattleFieldMyPet.csn == data.csn)
		{
			SharedData.m_BattleFieldMyPet = null;
			UpdateUI();
		}
	}
}
