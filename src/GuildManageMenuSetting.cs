/*
 * Edits the guild's join type through a group of checkboxes. Each checkbox's radioButtonID is
 * compared with the user's join_enable value. Every enable syncs the boxes from FriendManager's
 * guild data. OK sends the first checked box's ID to the server, and a success reply stores that
 * ID back into join_enable, raises the guild update event and closes the popup.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMenuSetting")]
public class GuildManageMenuSetting : MonoBehaviour, IEscapeListener
{
	public UICustomCheckbox[] m_checkBoxJoinTypes;

	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		// Syncing on each enable makes a reopened popup reflect the latest stored join type.
		UpdateUI();
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	void UpdateUI()
	{
		if (null != m_checkBoxJoinTypes)
		{
			for (int i = 0; i < m_checkBoxJoinTypes.Length; ++i)
			{
				// The box whose ID equals join_enable is checked; the others are cleared only when
				// their IsStart() returns false.
				if (FriendManager.instance.myData.guildData.join_enable == m_checkBoxJoinTypes[i].radioButtonID)
				{
					m_checkBoxJoinTypes[i].isChecked = true;
				}
				else
				{
					if (!m_checkBoxJoinTypes[i].IsStart())
					{
						m_checkBoxJoinTypes[i].isChecked = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// The first checked box wins. For example, with boxes whose IDs are 0, 1 and 2 and only the
	/// second one checked, this returns (GuildJoinType)1. With no box checked, it falls back to
	/// Request.
	/// </summary>
	GuildJoinType GetJoinType()
	{
		for (int i = 0; i < m_checkBoxJoinTypes.Length; ++i)
		{
			if (m_checkBoxJoinTypes[i].isChecked)
			{
				return (GuildJoinType)m_checkBoxJoinTypes[i].radioButtonID;
			}
		}

		return GuildJoinType.Request;
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		RequestChanageSetting(GetJoinType());
	}

	void RequestChanageSetting(GuildJoinType joinType)
	{
		StringBuilder builderBuffer = new StringBuilder(100);
		builderBuffer.Append("updateguildsearchcondition?sid=").Append(FriendManager.instance.myData.sid);
		// The join type travels as its integer value in the "autojoin" parameter.
		builderBuffer.Append("&autojoin=").Append((int)joinType);
		WWWUtil.instance.Get(builderBuffer.ToString(), gameObject, "onSuccessChanageSetting", "onFailChanageSetting", true, false, true);
	}

	#region NET
	private void onSuccessChanageSetting(string text)
	{
		// The stored value is read from the checkboxes again at reply time, so the next UpdateUI
		// shows it checked.
		FriendManager.instance.myData.guildData.join_enable = (int)GetJoinType();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILD_UPDATE));

		Close();
	}

	void onFailChanageSetting(string reason)
	{
		if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD93"), null, string.Empty);
		}
		else if (reason == "guild-no-not-exists")
		{
			//길드를 더이상 사용하지 않을때..
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}

	#endregion

	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}
}
