/*
 * Shows two lists for the player: pending guild invitations and the player's own outstanding join
 * requests, each on its own tab, reloaded from the server every time the component is enabled.
 * RequestMembershipList fetches both lists. Its success handler records the server time, fills
 * m_datas per type through ParseDatas, and calls UpdateUI, which syncs the tabs and the
 * invite-option checkbox and rebuilds the grid through UpdateList. Refusing an invite or
 * withdrawing a request reparses only the list the server sends back. Showing the invite list
 * stamps m_read_invite_dt with the server time, and OnDisable saves it per user in PlayerPrefs and
 * dispatches a new-update event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSquareJoin")]
public class GuildSquareJoin : MonoBehaviour
{
	public enum TAB_TYPE
	{
		INVITE,
		REQUEST
	}

	public UICustomCheckbox[] m_checkBoxTabs;

	public UILabel m_labelCount;

	public UICustomGrid m_grid;

	public GameObject m_prefab;

	public UICustomCheckbox m_checkBoxInviteOption;

	/// <summary>
	/// Server time from the latest membership response; UpdateList copies it into m_read_invite_dt
	/// when the invite list is shown.
	/// </summary>
	private long m_now;

	/// <summary>
	/// Stays 0 until the invite list has been shown during the current enable, and OnDisable saves
	/// and dispatches only when it is positive.
	/// </summary>
	private long m_read_invite_dt;

	private GuildSquareJoin.TAB_TYPE m_currentTab;

	/// <summary>
	/// Mirrors the invite-option checkbox; OnActivateInviteOption compares against it so only a
	/// real change sends a request, and the success callback copies it into guild data.
	/// </summary>
	private bool m_isInviteOption = true;

	/// <summary>
	/// One list per request type; a key exists only once ParseDatas has run for that type, and
	/// UpdateList treats a missing key as an empty list.
	/// </summary>
	private Dictionary<GuildJoinRequestData.TYPE, List<GuildJoinRequestData>> m_datas = new Dictionary<GuildJoinRequestData.TYPE, List<GuildJoinRequestData>>(new GuildJoinRequestData.TypeComparer());

	private void OnEnable()
	{
		// Cleared so a read time from an earlier enable is not saved again unless the invite list
		// is shown anew.
		this.m_read_invite_dt = 0L;
		this.m_currentTab = GuildSquareJoin.TAB_TYPE.INVITE;
		this.RequestMembershipList();
	}

	private void OnDisable()
	{
		if (0L < this.m_read_invite_dt)
		{
			StringBuilder stringBuilder = new StringBuilder(64);
			// The key includes the user's usn, so each account on a device keeps its own read
			// mark.
			stringBuilder.AppendFormat("GUILD_READINVITE_{0}", FriendManager.instance.myData.usn);
			PlayerPrefs.SetInt(stringBuilder.ToString(), (int)this.m_read_invite_dt);
			// Broadcast after the read mark is stored, so UI_MSG_NEW_UPDATE listeners see the
			// saved value.
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}
	}

	private void UpdateUI()
	{
		if (this.m_checkBoxTabs != null)
		{
			for (int i = 0; i < this.m_checkBoxTabs.Length; i++)
			{
				if (this.m_checkBoxTabs[i])
				{
					if ((int)this.m_currentTab == this.m_checkBoxTabs[i].radioButtonID)
					{
						this.m_checkBoxTabs[i].isChecked = true;
					}
					else if (!this.m_checkBoxTabs[i].IsStart())
					{
						this.m_checkBoxTabs[i].isChecked = false;
					}
				}
			}
		}
		if (null != this.m_checkBoxInviteOption)
		{
			// The flag is loaded before isChecked is set, so if the checkbox reports the change
			// through OnActivateInviteOption, the values already match and no request is sent.
			if (FriendManager.instance.myData.guildData.enable_invite_option)
			{
				this.m_isInviteOption = FriendManager.instance.myData.guildData.invite_option;
				// The option checkbox is visible only on the INVITE tab and only when guild data
				// enables the option.
				this.m_checkBoxInviteOption.gameObject.SetActive((this.m_currentTab == GuildSquareJoin.TAB_TYPE.INVITE) ? true : false);
				this.m_checkBoxInviteOption.isChecked = this.m_isInviteOption;
			}
			else
			{
				this.m_checkBoxInviteOption.gameObject.SetActive(false);
			}
		}
		// Any tab other than INVITE maps to the JOIN_REQUEST list.
		this.UpdateList((this.m_currentTab != GuildSquareJoin.TAB_TYPE.INVITE) ? GuildJoinRequestData.TYPE.JOIN_REQUEST : GuildJoinRequestData.TYPE.JOIN_INVITE);
	}

	private void UpdateList(GuildJoinRequestData.TYPE type)
	{
		// Items are copied into a List<object> for SetDataList; a type not parsed yet gives an
		// empty grid and a count of 0.
		List<object> list = new List<object>();
		if (this.m_datas.ContainsKey(type))
		{
			list.AddRange(this.m_datas[type].ToArray());
		}
		if (null != this.m_grid && null != this.m_prefab)
		{
			this.m_grid.Clear();
			this.m_grid.SetDataList(this.m_prefab, list);
			this.m_grid.repositionNow = true;
		}
		if (null != this.m_labelCount)
		{
			StringBuilder stringBuilder = new StringBuilder(128);
			// Example: 3 invites with guildJoinInviteMax 5 shows the GUILD_SQUARE_21 text followed
			// by "3/5".
			if (type == GuildJoinRequestData.TYPE.JOIN_INVITE)
			{
				stringBuilder.AppendFormat("{0} {1}/{2}", Localization.Localize("GUILD_SQUARE_21"), list.Count, CommonData.guildJoinInviteMax);
			}
			else
			{
				stringBuilder.AppendFormat("{0} {1}/{2}", Localization.Localize("GUILD_SQUARE_22"), list.Count, CommonData.guildJoinRequestMax);
			}
			this.m_labelCount.text = stringBuilder.ToString();
		}
		// Showing the invite list counts as reading it up to m_now; while m_now is still 0 (no
		// response yet), OnDisable saves nothing.
		if (type == GuildJoinRequestData.TYPE.JOIN_INVITE)
		{
			this.m_read_invite_dt = this.m_now;
		}
	}

	private void OnActivateTab(bool isCheck)
	{
		// UICustomCheckbox.current tells which tab fired, and its radioButtonID is cast straight
		// to TAB_TYPE (0 INVITE, 1 REQUEST); clicking the current tab again does nothing.
		if (isCheck && null != UICustomCheckbox.current)
		{
			int radioButtonID = UICustomCheckbox.current.radioButtonID;
			if ((int)this.m_currentTab != radioButtonID)
			{
				this.m_currentTab = (GuildSquareJoin.TAB_TYPE)radioButtonID;
				this.UpdateUI();
			}
		}
	}

	private void OnActivateInviteOption(bool isCheck)
	{
		// The flag is set before the request so that the success callback can store it into guild
		// data.
		if (this.m_isInviteOption != isCheck)
		{
			this.m_isInviteOption = isCheck;
			this.RequestChanageInviteOption(isCheck);
		}
	}

	/// <summary>
	/// Entered with the reader on a list property; reads forward until the array ends or the value
	/// is null, leaving the reader past the list so the caller's loop continues. The type's list is
	/// cleared first, so each response replaces the old entries. An object start makes a fresh item
	/// tagged with type, an object end adds it, and properties other than the six handled are
	/// ignored.
	/// </summary>
	private void ParseDatas(GuildJoinRequestData.TYPE type, JsonReader reader)
	{
		if (!this.m_datas.ContainsKey(type))
		{
			this.m_datas.Add(type, new List<GuildJoinRequestData>());
		}
		else
		{
			this.m_datas[type].Clear();
		}
		GuildJoinRequestData item = null;
		while (reader.Read())
		{
			// A null value in place of an array leaves the list empty.
			if (JsonUtil.IsValueNull(reader))
			{
				break;
			}
			// The array start token is skipped; the first array end token ends the parse.
			if (!JsonUtil.IsArrayStartToken(reader))
			{
				if (JsonUtil.IsArrayEndToken(reader))
				{
					break;
				}
				if (JsonUtil.IsObjectStartToken(reader))
				{
					item = new GuildJoinRequestData();
					item.type = type;
				}
				else if (JsonUtil.IsObjectEndToken(reader))
				{
					if (item != null)
					{
						this.m_datas[type].Add(item);
					}
				}
				else if (JsonUtil.IsPropertyToken(reader))
				{
					if (JsonUtil.IsPropertyName(reader, "guild_member_count"))
					{
						item.memberCount = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "max_member_count"))
					{
						item.memberMax = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "guild_no"))
					{
						item.gid = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "guild_name"))
					{
						item.name = JsonUtil.GetValue(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "guild_level"))
					{
						item.level = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "rank"))
					{
						item.rank = JsonUtil.GetValueInt(reader);
					}
				}
			}
		}
	}

	/// <summary>
	/// Also passed by name as the OK callback of the "not-applied-member" popups, which reloads
	/// both lists.
	/// </summary>
	public void RequestMembershipList()
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		stringBuilder.Append("getguildmembership?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessMembershipList", "onFailMembershipList", true, false, true);
	}

	private void onSuccessMembershipList(string text)
	{
		// Scans the whole response, so now, apply_list and invite_list may come in any order; each
		// list property hands the reader to ParseDatas.
		JsonReader jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "now"))
			{
				this.m_now = JsonUtil.GetValueLong(jsonReader);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "apply_list"))
			{
				this.ParseDatas(GuildJoinRequestData.TYPE.JOIN_REQUEST, jsonReader);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "invite_list"))
			{
				this.ParseDatas(GuildJoinRequestData.TYPE.JOIN_INVITE, jsonReader);
			}
		}
		jsonReader.Close();
		// If the INVITE tab is current, this stamps the read time with the now value just parsed.
		this.UpdateUI();
	}

	private void onFailMembershipList(string reason)
	{
		// A missing guild shows ERROR56 with the callback "MoveToLobbyStateAlram"; any other
		// reason is shown as is with "MoveToLobby".
		if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}

	private void RequestChanageInviteOption(bool enable)
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		stringBuilder.Append("updateinviteoption?sid=").Append(FriendManager.instance.myData.sid);
		// The option is sent as 1 when enabled and 0 otherwise.
		stringBuilder.Append("&option=").Append((!enable) ? 0 : 1);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessChanageInviteOption", "onFailChanageInviteOption", true, false, true);
	}

	private void onSuccessChanageInviteOption(string text)
	{
		// Shared guild data changes only after the server accepts, and the next UpdateUI reads the
		// option back from there.
		FriendManager.instance.myData.guildData.invite_option = this.m_isInviteOption;
	}

	private void onFailChanageInviteOption(string reason)
	{
		if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}

	public void RequestRefuseInvite(int gid)
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		stringBuilder.Append("guildrefuseinvite?sid=").Append(FriendManager.instance.myData.sid);
		stringBuilder.Append("&gid=").Append(gid);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessRefuseInvite", "onFailRefuseInvite", true, false, true);
	}

	/// <summary>
	/// Only invite_list is reparsed; the join-request list keeps its entries.
	/// </summary>
	private void onSuccessRefuseInvite(string text)
	{
		JsonReader jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "invite_list"))
			{
				this.ParseDatas(GuildJoinRequestData.TYPE.JOIN_INVITE, jsonReader);
			}
		}
		jsonReader.Close();
		this.UpdateUI();
	}

	private void onFailRefuseInvite(string reason)
	{
		if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else if ("not-applied-member" == reason)
		{
			// Shows GUILD117, and OK calls RequestMembershipList on this object to reload both
			// lists.
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD117"), base.gameObject, "RequestMembershipList");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}

	/// <summary>
	/// gid names the guild whose pending join request is withdrawn; the response carries the new
	/// apply_list.
	/// </summary>
	public void RequestCancelJoinRequest(int gid)
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		stringBuilder.Append("guildapplywithdraw?sid=").Append(FriendManager.instance.myData.sid);
		stringBuilder.Append("&gid=").Append(gid);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessCancelJoinRequest", "onFailCancelJoinRequest", true, false, true);
	}

	private void onSuccessCancelJoinRequest(string text)
	{
		JsonReader jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			// Only apply_list is reparsed; the invite list keeps its entries.
			if (JsonUtil.IsPropertyName(jsonReader, "apply_list"))
			{
				this.ParseDatas(GuildJoinRequestData.TYPE.JOIN_REQUEST, jsonReader);
			}
		}
		jsonReader.Close();
		this.UpdateUI();
	}

	private void onFailCancelJoinRequest(string reason)
	{
		if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else if ("not-applied-member" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD117"), base.gameObject, "RequestMembershipList");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}
}
