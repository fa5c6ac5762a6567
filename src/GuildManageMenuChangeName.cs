/*
 * Lets a guild master rename the guild from a popup. Show clears the input and prints the cost,
 * then OnClickOk checks the trimmed name locally: empty, same as the current name, the
 * CommonUtil.CheckValidNickname result, and the cash balance. Only then does RequestChangeName
 * send it to the server. A success reply copies the new name, cash and mileage into
 * FriendManager's user data, raises UI update events and confirms with a popup that leads to a
 * guild state refresh. A failure reply maps server reason strings to localized messages. While
 * enabled, the component is registered with LobbySceneBase so Escape acts like Cancel.
 */
using System.Text;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMenuChangeName")]
public class GuildManageMenuChangeName : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Both assigned widgets are null-checked before use, so a missing reference only skips that
	/// part of the popup.
	/// </summary>
	public UIInput m_inputName;
	public UILabel m_labelPrice;

	/// <summary>
	/// Escape takes the same path as the Cancel button and closes the popup.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClickCancel();
		return true;
	}

	public void Show()
	{
		gameObject.SetActive(true);

		if (null != m_inputName)
		{
			m_inputName.defaultText = Localization.Localize("GUILD_MANAGE_POPUP_MENU_1_INPUT");
			// Clearing any leftover text from an earlier attempt lets the localized placeholder
			// show again.
			m_inputName.value = string.Empty;
		}

		if (null != m_labelPrice)
		{
			StringBuilder builderBuffer = new StringBuilder(64);
			// The localized format receives the rename cost from CommonData as its first argument.
			builderBuffer.AppendFormat(Localization.Localize("GUILD_MANAGE_POPUP_MENU_1_PRICE_2"), CommonData.changeGuildNameCost);
			m_labelPrice.text = builderBuffer.ToString();
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// Registering here and unregistering in OnDisable ties Escape handling to visibility,
		// because Show and Close only toggle the GameObject.
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		if (null != m_inputName)
		{
			// Trimming makes a whitespace-only entry count as empty; RequestChangeName trims again
			// before sending.
			string newName = m_inputName.value.Trim();

			if (string.IsNullOrEmpty(newName))
			{
				//입력된 내용이 없습니다.
				PopupUI.instance.ShowOk(Localization.Localize("GUILD82"), null, string.Empty);
			}
			else if (newName.Equals(GuildMain.instance.guildData.name))
			{
				//이전 이름과 동일합니다.
				PopupUI.instance.ShowOk(Localization.Localize("GUILD7"), null, string.Empty);
			}
			else
			{
				// Zero means the name passed; the guild name length bounds come from CommonData.
				int checkNameDBResult = CommonUtil.CheckValidNickname(newName, CommonData.nameGuildMin, CommonData.nameGuildMax);

				if (0 == checkNameDBResult)
				{
					// This cash check happens only on the client; the server can still answer
					// "not-enough-cash", which onFailChanageName handles. The OK/Cancel popup
					// names MoveToCashShop as its callback on this object.
					if (FriendManager.instance.myData.cash < CommonData.changeGuildNameCost)
					{
						PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop", string.Empty);
					}
					else
					{
						RequestChangeName(newName);

						// The input is cleared as soon as the request is sent, but the popup stays
						// open until the user closes it.
						m_inputName.value = string.Empty;
					}
				}
				else
				{
					// Every other nonzero result not matched below falls through to the same
					// message used for an empty name.
					if (checkNameDBResult == -7)
					{
						//특수문자 사용불가
						PopupUI.instance.ShowOk(Localization.Localize("GUILD83"), null, string.Empty);
					}
					else if (checkNameDBResult == -8)
					{
						//금지단어
						PopupUI.instance.ShowOk(Localization.Localize("TITLE8"), null, string.Empty);
					}
					else if (checkNameDBResult == -11)
					{
						//비속어
						PopupUI.instance.ShowOk(Localization.Localize("GUILD84"), null, string.Empty);
					}
					else
					{
						//이름 길이가...
						PopupUI.instance.ShowOk(Localization.Localize("GUILD82"), null, string.Empty);
					}
				}
			}
		}
	}

	void RequestChangeName(string name)
	{
		StringBuilder builderBuffer = new StringBuilder(100);
		builderBuffer.Append("updateguildname?sid=").Append(FriendManager.instance.myData.sid);
		// The name is URI-escaped so spaces or symbols do not break the query string.
		builderBuffer.Append("&name=").Append(CommonUtil.EscapeUriString(name.Trim()));
		// The success and failure handlers are named by string, so renaming either method must be
		// matched here.
		WWWUtil.instance.Get(builderBuffer.ToString(), gameObject, "onSuccessChanageName", "onFailChanageName", true, false, true);
	}
	
	#region NET
	/// <summary>
	/// The reader walks every JSON token and picks out only "gname", "cash" and "mileage"; any of
	/// them missing from the reply leaves the old value in place.
	/// </summary>
	void onSuccessChanageName(string text)
	{
		JsonReader reader = new JsonReader(text);

		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "gname"))
			{
				FriendManager.instance.myData.guildData.name = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
		}

		reader.Close();


		// Both events are raised after the user data is updated, so listeners redraw with the new
		// name and balance.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILD_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		StringBuilder builderMsg = new StringBuilder();
		builderMsg.AppendFormat(Localization.Localize("GUILD19"), FriendManager.instance.myData.guildData.name);

		// The message shows the name just stored from the reply, and RefreshGuildState is named as
		// the OK popup's callback.
		PopupUI.instance.ShowOk(builderMsg.ToString(), gameObject, "RefreshGuildState");
	}

	void RefreshGuildState()
	{
		UserDataUpdateUtil.Instance.SendRefreshGuildState(gameObject, string.Empty);
	}

	/// <summary>
	/// Known reason strings are checked first, then GuildBattleFieldDataManager.OnFailCommonError
	/// gets a chance; when it returns true the reason is only logged, and any other reason is shown
	/// as raw text.
	/// </summary>
	void onFailChanageName(string reason)
	{
		if (reason == "bad-guild-name-length")
		{//이름 길이가...
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD82"), null, string.Empty);
		}
		else if (reason == "session-expired")
		{
			// An expired session names LoadTitle as the popup callback instead of leaving the user
			// on this screen.
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR2"), gameObject, "LoadTitle");
		}
		else if (reason == "not-guild-master")
		{//길드장이 아님
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD47"), null, string.Empty);
		}
		else if (reason == "no-gid")
		{//길드 ID
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), null, string.Empty);
		}
		else if (reason == "bad-guild-name")
		{	//잘못된 길드명
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD83"), null, string.Empty);
		}
		else if (reason == "exist-name")
		{	//기존 길드명
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD7"), null, string.Empty);
		}
		else if (reason == "not-enough-cash")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD15"), null, string.Empty);
		}
		else if (reason == "guildbattle-open-time")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD85"), null, string.Empty);
		}
		else if (reason == "guild-no-not-exists")
		{
			//길드를 더이상 사용하지 않을때..
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else if (GuildBattleFieldDataManager.OnFailCommonError(reason))
		{
			Debug.Log(string.Format("OnFailCommonError : {0}", reason));
		}
		else
		{
			PopupUI.instance.ShowOk(reason, gameObject, string.Empty);
		}
	}
	#endregion

	[NGUIEventHandler]
	void OnClickCancel()
	{
		Close();
	}	
}
