using UnityEngine;

/// <summary>What a charge of the defence orb gave: the points added and the orb's points now.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleDefOrbResultPopup")]
public class GuildBattleDefOrbResultPopup : MonoBehaviour
{
	public UILabel m_addPointLabel;
	public UILabel m_pointLabel;

	public void Show(GuildBattleDefOrbPopup.ChargeResultData data)
	{
		gameObject.SetActive(true);
		if (m_addPointLabel != null)
		{
			m_addPointLabel.text = string.Format("+{0:#,###0}", data.add_charge_point);
		}
		if (m_pointLabel != null)
		{
			m_pointLabel.text = string.Format("{0:#,###0}", data.guild_defende_orb_point);
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
