using UnityEngine;

/// <summary>
/// A guild's row of the friendly war's invitation popup (BattleFieldInvitePopup): its name and level,
/// and, by the row's list, the cancel of an invitation the guild sent (apply) or the refusal of one it
/// received (invite), which the popup asks the server for (ClickCancelInvite, ClickRejectInvite).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldInviteSlot")]
public class BattleFieldInviteSlot : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UISprite m_levelSprite;
	public GameObject m_cancelButton;
	public GameObject m_rejectButton;

	BattleFieldInviteData m_data;

	public void SetData(BattleFieldInviteData data)
	{
		m_data = data;
		m_nameLabel.text = data.guild_name;
		m_levelSprite.spriteName = string.Format("grade_{0}s", data.guild_level);
		m_cancelButton.SetActive(data.slotType == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY);
		m_rejectButton.SetActive(data.slotType == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_INVITE);
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		BattleFieldInvitePopup.instance.m_requestGuildName = m_data.guild_name;
		BattleFieldInvitePopup.instance.ClickCancelInvite(m_data.guild_no);
	}

	[NGUIEventHandler]
	void OnClickReject()
	{
		BattleFieldInvitePopup.instance.m_requestGuildName = m_data.guild_name;
		BattleFieldInvitePopup.instance.ClickRejectInvite(m_data.guild_no);
	}
}
