/*
 * Searches for guilds in three ways: server recommendations on enable, by the selected join type,
 * and by name, all answered by one success callback. The request sets m_isRecommandSearch, and the
 * callback reads it to tag each result and to skip the "no results" popup for recommendations.
 * Results are sorted by level, highest first, and bound to the grid. GuildSearchedData holds one
 * result row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using TORRALOR;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSquareTotalSearch")]
public class GuildSquareTotalSearch : MonoBehaviour
{
	public UICustomGrid m_grid;

	public GameObject m_prefab;

	public UICustomCheckbox[] m_checkBoxJoinTypes;

	public UIInput m_inputSearchName;

	/// <summary>
	/// Set by whichever request was sent last, and read when a response arrives.
	/// </summary>
	private bool m_isRecommandSearch;

	private void OnEnable()
	{
		for (int i = 0; i < this.m_checkBoxJoinTypes.Length; i++)
		{
			if (null != this.m_checkBoxJoinTypes[i])
			{
				// On enable, the join-type checkbox whose radioButtonID is 1 becomes the default
				// selection.
				if (this.m_checkBoxJoinTypes[i].radioButtonID == 1)
				{
					this.m_checkBoxJoinTypes[i].isChecked = true;
				}
				else if (!this.m_checkBoxJoinTypes[i].IsStart())
				{
					this.m_checkBoxJoinTypes[i].isChecked = false;
				}
			}
		}
		this.RequestRecommendGuild();
	}

	/// <summary>
	/// Returns the radioButtonID of the first checked join-type box, or -1 when none is checked, in
	/// which case OnClickSearchByJoinType sends nothing.
	/// </summary>
	private int GetJoinType()
	{
		for (int i = 0; i < this.m_checkBoxJoinTypes.Length; i++)
		{
			if (this.m_checkBoxJoinTypes[i].isChecked)
			{
				return this.m_checkBoxJoinTypes[i].radioButtonID;
			}
		}
		return -1;
	}

	private void RequestRecommendGuild()
	{
		this.m_isRecommandSearch = true;
		StringBuilder stringBuilder = new StringBuilder(100);
		stringBuilder.Append("getrecommendguild?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessSearch", "onFailSearch", true, false, true);
	}

	[NGUIEventHandler]
	private void OnClickSearchByJoinType()
	{
		int joinType = this.GetJoinType();
		if (-1 < joinType)
		{
			this.RequestSearchByJoinType(joinType);
		}
	}

	private void RequestSearchByJoinType(int joinType)
	{
		this.m_isRecommandSearch = false;
		StringBuilder stringBuilder = new StringBuilder(50);
		stringBuilder.Append("guilddetailsearch?sid=").Append(FriendManager.instance.myData.sid);
		// The chosen join type goes out as autojoin, the same field results report back as
		// joinType.
		stringBuilder.Append("&autojoin=").Append(joinType);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessSearch", "onFailSearch", true, false, true);
	}

	[NGUIEventHandler]
	private void OnClickSearchByName()
	{
		if (null != this.m_inputSearchName)
		{
			// Whitespace-only input is ignored and left in the box; the box is cleared only after
			// a request goes out.
			string text = this.m_inputSearchName.value.Trim();
			if (!string.IsNullOrEmpty(text))
			{
				this.RequestSearchByName(text);
				this.m_inputSearchName.value = string.Empty;
			}
		}
	}

	private void RequestSearchByName(string name)
	{
		this.m_isRecommandSearch = false;
		StringBuilder stringBuilder = new StringBuilder(100);
		stringBuilder.Append("guildsearch?sid=").Append(FriendManager.instance.myData.sid);
		// The name is URI-escaped so spaces and symbols survive in the query string.
		stringBuilder.Append("&name=").Append(CommonUtil.EscapeUriString(name));
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessSearch", "onFailSearch", true, false, true);
	}

	private void onSuccessSearch(string text)
	{
		GuildSearchedData guildSearchedData = null;
		List<object> list = new List<object>();
		JsonReader jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsArrayEndToken(jsonReader))
			{
				break;
			}
			// Each object start makes a new row tagged with the current search kind; the object
			// end adds it, and the first array end stops the parse.
			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				guildSearchedData = new GuildSearchedData();
				guildSearchedData.recommendGuild = this.m_isRecommandSearch;
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				list.Add(guildSearchedData);
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "guild_no"))
				{
					guildSearchedData.gid = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "guild_level"))
				{
					guildSearchedData.level = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "guild_name"))
				{
					guildSearchedData.name = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "guild_intro"))
				{
					guildSearchedData.intro = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "guild_member_count"))
				{
					guildSearchedData.memberCount = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "max_member_count"))
				{
					guildSearchedData.memberMaxCount = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "autojoin"))
				{
					guildSearchedData.joinType = (GuildJoinType)JsonUtil.GetValueInt(jsonReader);
				}
			}
		}
		jsonReader.Close();
		// Sorts by level, highest first: levels 3, 7, 5 become 7, 5, 3. List.Sort is not stable,
		// so guilds of equal level may change order.
		list.Sort(delegate(object left, object right)
		{
			GuildSearchedData leftGuild = (GuildSearchedData)left;
			GuildSearchedData rightGuild = (GuildSearchedData)right;
			if (leftGuild.level < rightGuild.level)
			{
				return 1;
			}
			if (leftGuild.level > rightGuild.level)
			{
				return -1;
			}
			return 0;
		});
		if (null != this.m_grid && null != this.m_prefab)
		{
			this.m_grid.SetDataList(this.m_prefab, list);
			this.m_grid.repositionNow = true;
		}
		// The GUILD_SQUARE_29 popup appears only for empty name or join-type searches; empty
		// recommendations just leave the grid empty.
		if (list.Count == 0 && !this.m_isRecommandSearch)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_SQUARE_29"), null, string.Empty);
		}
	}

	private void onFailSearch(string reason)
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
}

/// <summary>
/// One search result row. gid and level are held in TorraLorInt and read and written only through
/// their properties.
/// </summary>
public class GuildSearchedData
{
	private TorraLorInt gid_ = new TorraLorInt();

	public string name;

	public string intro = string.Empty;

	private TorraLorInt level_ = new TorraLorInt();

	public int memberCount;

	public int memberMaxCount;

	public bool recommendGuild;

	/// <summary>
	/// Set by casting the integer autojoin field of a result.
	/// </summary>
	public GuildJoinType joinType;

	public int gid
	{
		get
		{
			return this.gid_.get();
		}
		set
		{
			this.gid_.set(value);
		}
	}

	public int level
	{
		get
		{
			return this.level_.get();
		}
		set
		{
			this.level_.set(value);
		}
	}
}
