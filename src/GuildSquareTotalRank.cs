/*
 * Lists guild rankings, either the ranks around the player's own guild or the first page of the
 * top ranking, fetched through CachedGet. SelectTab updates the tab checkboxes at once and leaves
 * the request to the next Update; tab clicks take the same route. The response is parsed into
 * m_datas with rank-0 entries dropped, and UpdateList rebuilds the grid and scrolls to the
 * player's guild in the my-guild view. Asking for the my-guild view without a guild shows ERROR56
 * and empties the list instead of sending a request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSquareTotalRank")]
public class GuildSquareTotalRank : MonoBehaviour
{
	public enum RANK_TYPE
	{
		RANK_MY,
		RANK_TOP
	}

	public UIScrollView m_scrollView;

	public UICustomGrid m_grid;

	public GameObject m_prefab;

	public UICustomCheckbox[] m_tabs;

	private GuildSquareTotalRank.RANK_TYPE m_rankType;

	private bool m_isNeedUpdate;

	private List<GuildRankData> m_datas = new List<GuildRankData>();

	public void SelectTab(GuildSquareTotalRank.RANK_TYPE type)
	{
		this.m_rankType = type;
		this.UpdateUI();
		this.m_isNeedUpdate = true;
	}

	private void Update()
	{
		if (this.m_isNeedUpdate)
		{
			this.UpdateUI();
			this.RequestRankList(this.m_rankType);
			this.m_isNeedUpdate = false;
		}
	}

	private void UpdateUI()
	{
		if (this.m_tabs != null)
		{
			for (int i = 0; i < this.m_tabs.Length; i++)
			{
				if (null != this.m_tabs[i])
				{
					// Tabs are matched by array index, while OnActivate reads radioButtonID, so
					// the array order must follow RANK_TYPE.
					if (i == (int)this.m_rankType)
					{
						this.m_tabs[i].isChecked = true;
					}
					else if (!this.m_tabs[i].IsStart())
					{
						this.m_tabs[i].isChecked = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// scollIdx is a position in m_datas; the view is first reset to the top, and ShowItem runs
	/// only for positive indexes, so 0 means no scroll.
	/// </summary>
	private void UpdateList(int scollIdx)
	{
		if (null != this.m_scrollView && null != this.m_grid && null != this.m_prefab)
		{
			List<object> list = new List<object>();
			if (0 < this.m_datas.Count)
			{
				list.AddRange(this.m_datas.ToArray());
			}
			this.m_grid.SetDataList(this.m_prefab, list);
			this.m_grid.repositionNow = true;
			this.m_scrollView.ResetPosition();
			if (0 < scollIdx)
			{
				this.m_grid.ShowItem(scollIdx);
			}
		}
	}

	private void RequestRankList(GuildSquareTotalRank.RANK_TYPE type)
	{
		// The my-guild view needs a guild, so without one the grid is emptied locally and no
		// request is made.
		if (type == GuildSquareTotalRank.RANK_TYPE.RANK_MY && !FriendManager.instance.myData.guildData.hasJoined())
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR56"), null, string.Empty);
			this.m_datas.Clear();
			this.UpdateList(0);
		}
		else
		{
			StringBuilder stringBuilder = new StringBuilder(100);
			if (type == GuildSquareTotalRank.RANK_TYPE.RANK_MY)
			{
				stringBuilder.Append("getguildranklistaroundmyguild?sid=").Append(FriendManager.instance.myData.sid);
			}
			else
			{
				stringBuilder.Append("getguildrank?sid=").Append(FriendManager.instance.myData.sid);
				// The top ranking always asks for page 1.
				stringBuilder.Append("&page=").Append(1);
			}
			WWWUtil.instance.CachedGet(stringBuilder.ToString(), base.gameObject, "onSuccessRankList", "onFailedRankList", 900f, false);
		}
	}

	private void onSuccessRankList(string text)
	{
		int scollIdx = 0;
		this.m_datas.Clear();
		GuildRankData guildRankData = null;
		JsonReader jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			// The first array end token ends the parse.
			if (JsonUtil.IsArrayEndToken(jsonReader))
			{
				break;
			}
			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				guildRankData = new GuildRankData();
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// The index is taken before the add, so it matches the guild's slot once added;
				// for example, with two kept entries before it, the player's guild gets index 2.
				if (this.m_rankType == GuildSquareTotalRank.RANK_TYPE.RANK_MY && guildRankData.gid == GuildMain.instance.guildData.gid)
				{
					scollIdx = this.m_datas.Count;
				}
				// Entries with rank 0 are left out of the list.
				if (guildRankData.rank != 0)
				{
					this.m_datas.Add(guildRankData);
				}
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "id"))
				{
					guildRankData.gid = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "rank"))
				{
					guildRankData.rank = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "lv"))
				{
					guildRankData.level = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "gp"))
				{
					guildRankData.point = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "nm"))
				{
					guildRankData.name = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "intr"))
				{
					guildRankData.intro = JsonUtil.GetValue(jsonReader);
				}
			}
		}
		jsonReader.Close();
		this.UpdateList(scollIdx);
	}

	private void onFailedRankList(string reason)
	{
		// Only "guild-no-not-exists" maps to ERROR56 here; other reasons are shown as is with an
		// empty callback, so the panel stays open.
		if (reason == "guild-no-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}

	private void OnActivate(bool isChecked)
	{
		if (isChecked && null != UICustomCheckbox.current)
		{
			int radioButtonID = UICustomCheckbox.current.radioButtonID;
			if (radioButtonID != (int)this.m_rankType)
			{
				this.m_rankType = (GuildSquareTotalRank.RANK_TYPE)radioButtonID;
				this.m_isNeedUpdate = true;
			}
		}
	}
}
