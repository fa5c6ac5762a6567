/*
 * Shows one given character or the empty marker. SetData(null) also blanks the point label, while
 * a character's point is written only by SetPoint, so SetPoint has to come after SetData.
 */
using UnityEngine;

/// <summary>A character given to the guild's defence orb (GuildBattleDefOrbPopup): its icon and the charge it brings.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleDefOrbSourceSlot")]
public class GuildBattleDefOrbSourceSlot : MonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_pointLabel;
	public GameObject m_emptyObj;

	public void SetData(CharacterData data)
	{
		if (m_iconSprite != null)
		{
			m_iconSprite.gameObject.SetActive(data != null);
			if (data != null)
			{
				CommonUtil.SetCharacterIconWithSkin(m_iconSprite, data);
			}
		}
		if (m_emptyObj != null)
		{
			m_emptyObj.SetActive(data == null);
		}
		if (data == null && m_pointLabel != null)
		{
			m_pointLabel.text = string.Empty;
		}
	}

	public void SetPoint(int point)
	{
		if (m_pointLabel != null)
		{
			// Thousands are grouped and a plus sign is added: 1234 gives "+1,234" and 0 gives
			// "+0".
			m_pointLabel.text = string.Format("+{0:#,###0}", point);
		}
	}
}
