/*
 * Shows a board author's name and portrait for one post or reply. SetName stores the values and
 * redraws. The nick text depends on whether the author is the local user, whether a 2D collider
 * exists and whether the grade is known. The portrait is downloaded when an image URL is set and
 * is otherwise a character texture. A click opens the chat user popup for other known members
 * while in the lobby.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoardName")]
public class GuildManageBoardName : MonoBehaviour
{
	public UILabel m_label;
	public UITexture m_texture;
	
	private UIWidget m_widget;
	private long m_usn;
	/// <summary>
	/// -1 marks an unknown grade, which turns off the underlined clickable form and the click
	/// popup.
	/// </summary>
	private int m_member_grade = -1;
	private string m_nick = string.Empty;
	
	private string m_img_url = string.Empty;
	private int m_thumbnailID;
	private int	m_enchant_lv = 0;

	public void SetName(long usn, int member_grade, string nick, string img_url, int a_thumbnailID, int a_enchant_lv)
	{
		m_usn = usn;
		m_member_grade = member_grade;
		m_nick = nick;
		m_img_url = img_url;
		m_thumbnailID = a_thumbnailID;
		m_enchant_lv = a_enchant_lv;

		UpdateUI();
	}
	
	void Awake()
	{
		if (null == m_widget)
		{
			m_widget = GetComponent<UIWidget>();
		}
	}
	
	private void UpdateUI()
	{
		StringBuilder nickBuilder = new StringBuilder(32);

		bool addGuildInfo = false;
		// The local user's own name is never underlined, and the collider is turned off for it.
		if (FriendManager.instance.myData.usn == m_usn)
		{
			if (m_member_grade == (int)GuildMemberGrade.Master)
			{
				nickBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_BOARD_NAME_MASTER_ME"), m_nick);
			}
			else
			{
				nickBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_BOARD_NAME_ME"), m_nick);
			}
		}
		else if ( ( null == collider2D )|| (m_member_grade == -1) )
		{
			nickBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_BOARD_NAME_NORMAL"), m_nick);
		}
		else
		{
			// Only this branch underlines the name and enables the collider for clicks.
			nickBuilder.Append("[u]");
			if (m_member_grade == (int)GuildMemberGrade.Master)
			{
				nickBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_BOARD_NAME_MASTER"), m_nick);
			}
			else
			{
				nickBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_BOARD_NAME_NORMAL"), m_nick);
			}
			nickBuilder.Append("[/u]");

			addGuildInfo = true;
		}

		int labelPrintedWidth = 0;
		if (null != m_label)
		{
			m_label.text = nickBuilder.ToString();
			labelPrintedWidth = (int)m_label.printedSize.x;
		}
		if (null != collider2D)
		{
			collider2D.enabled = addGuildInfo;
		}
		if (null != m_widget)
		{
			// The width follows the printed label width but never drops below the height, e.g.
			// height 30 and printed width 20 give 30.
			m_widget.width = Mathf.Max(m_widget.height, labelPrintedWidth);
		}

		if (null != m_texture)
		{
			if (!string.IsNullOrEmpty(m_img_url))
			{
				// Each SetName with a URL starts its own download, so the download that finishes
				// last sets the texture.
				StartCoroutine(LoadProfileImage(m_img_url));
			}
			else
			{
				CommonUtil.SetCharacterTexture(m_texture, m_thumbnailID, m_enchant_lv, false);
			}
		}
	}
	
	private IEnumerator LoadProfileImage(string imgURL)
	{
		WWW www = new WWW(imgURL);
		yield return www;
		
		// A failed download keeps the current texture.
		if ((null == www.error) && (null != m_texture))
		{
			m_texture.mainTexture = www.texture;
		}
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		if ((CommonUtil.IsInLobby() == true) && (m_member_grade != -1) && !FriendManager.instance.IsMyUsn(m_usn) )
		{
			AbstractPopupUI<ChatUserPopUp>.instance.Show(m_nick, m_img_url, m_thumbnailID, null);
		}
	}
}
