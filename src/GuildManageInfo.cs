/*
 * Fills the guild information panel with the name, level badge, master, rank, points, membership,
 * join setting, intro and building list. Redraws are deferred: the UI_GUILD_UPDATE event and
 * OnEnable only set a flag, and the next Update does one full redraw. The guild master can edit
 * the intro in a text box. The edited text is sent to the server and kept in m_stringIntroModity
 * until the reply; on success it is written back and a redraw is requested.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageInfo")]
public class GuildManageInfo : MonoBehaviour
{
	public UILabel m_labelGuildName;

	public UISprite m_spriteGuildLevel;

	public UILabel m_labelGuildMasterName;

	public UILabel m_labelGuildRank;

	public UILabel m_labelGuildPoint;

	public UILabel m_labelNumOfMember;

	public UILabel m_labelJoinType;

	public UILabel m_labelIntro;

	public UIButton m_buttonIntroModify;

	public UIButton m_buttonGuildManage;

	public UICustomGrid m_grid;

	public GameObject m_prefab;

	/// <summary>
	/// Set by the event and by OnEnable, and cleared by Update, so several requests in one frame
	/// cost a single redraw.
	/// </summary>
	private bool m_isNeedUpdate;

	/// <summary>
	/// Intro text sent to the server and awaiting a reply; it is cleared on both success and
	/// failure.
	/// </summary>
	private string m_stringIntroModity = string.Empty;

	private void Awake()
	{
		// The listener is registered by method name, so renaming SetNeedUpdateUI breaks the event.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, base.gameObject, "SetNeedUpdateUI");
	}

	private void OnDestroy()
	{
		// Removal is attempted only when the event manager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, base.gameObject);
		}
	}

	private void OnEnable()
	{
		this.SetNeedUpdateUI();
	}

	private void SetNeedUpdateUI()
	{
		this.m_isNeedUpdate = true;
	}

	private void Update()
	{
		if (this.m_isNeedUpdate)
		{
			this.m_isNeedUpdate = false;
			this.UpdateUI();
		}
	}

	public void UpdateUI()
	{
		StringBuilder stringBuilder = new StringBuilder(0x80);
		GuildData guildData = GuildMain.instance.guildData;
		if (null != this.m_labelGuildName)
		{
			this.m_labelGuildName.text = guildData.name;
		}
		if (null != this.m_spriteGuildLevel)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			// The level picks the badge sprite: level 3 gives grade_3s. MakePixelPerfect then
			// sizes the sprite to match.
			stringBuilder.AppendFormat("grade_{0}s", guildData.level);
			this.m_spriteGuildLevel.spriteName = stringBuilder.ToString();
			this.m_spriteGuildLevel.MakePixelPerfect();
		}
		if (null != this.m_labelGuildMasterName)
		{
			this.m_labelGuildMasterName.text = guildData.master_name;
		}
		if (null != this.m_labelGuildRank)
		{
			this.m_labelGuildRank.text = guildData.rank.ToString();
		}
		if (null != this.m_labelGuildPoint)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("{0:#,###0}", guildData.point);
			this.m_labelGuildPoint.text = stringBuilder.ToString();
		}
		if (null != this.m_labelNumOfMember)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			// Shown as current/maximum, where the maximum depends on the guild level.
			stringBuilder.AppendFormat("{0}/{1}", guildData.numOfMember, CommonData.GetMaxGuildMemberByGuildLevel(guildData.level));
			this.m_labelNumOfMember.text = stringBuilder.ToString();
		}
		if (null != this.m_labelJoinType)
		{
			if (guildData.join_enable == 0)
			{
				this.m_labelJoinType.text = Localization.Localize("GUILD_SQUARE_9");
			}
			else
			{
				this.m_labelJoinType.text = Localization.Localize("GUILD_SQUARE_7");
			}
		}
		string text = guildData.intro.ToString();
		// An intro longer than 40 characters becomes its first 37 characters plus "...", 40 in
		// all.
		if (text.Length > 40)
		{
			this.m_labelIntro.text = text.Substring(0, 0x25) + "...";
		}
		else
		{
			this.m_labelIntro.text = guildData.intro.ToString();
		}
		// Only the master sees the intro edit button, and only members of this guild see the
		// manage button.
		if (guildData.isGuildMaster())
		{
			this.m_buttonIntroModify.gameObject.SetActive(true);
		}
		else
		{
			this.m_buttonIntroModify.gameObject.SetActive(false);
		}
		if (guildData.isMyGuild())
		{
			this.m_buttonGuildManage.gameObject.SetActive(true);
		}
		else
		{
			this.m_buttonGuildManage.gameObject.SetActive(false);
		}
		this.UpdateList();
	}

	private void UpdateList()
	{
		if (null != this.m_grid && null != this.m_prefab)
		{
			List<object> list = new List<object>();
			GuildData guildData = GuildMain.instance.guildData;
			// The battle building goes first when guild battle is open and last otherwise; the
			// other four keep a fixed order.
			if (GuildMain.instance.isOpenGuildBattle)
			{
				list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.BATTLE, 0, Localization.Localize("GUILD_BUILDING_BATTLE")));
			}
			list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.MANAGEMENT, guildData.level, string.Empty));
			list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.MONSTER, guildData.monster.grade, guildData.monster.data.name));
			list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.LAB, guildData.laboratory_level, string.Empty));
			list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.SHOP, guildData.shop_level, string.Empty));
			if (!GuildMain.instance.isOpenGuildBattle)
			{
				list.Add(new GuildManageBuildingSlotData(GUILD_BUILDING_TYPE.BATTLE, 0, Localization.Localize("GUILD_BUILDING_BATTLE")));
			}
			// Existing slots are refilled in place. Only an empty grid is built from the prefab
			// and laid out again.
			if (0 < this.m_grid.GetActiveSlotCount())
			{
				this.m_grid.ChangeDataList(list);
			}
			else
			{
				this.m_grid.SetDataList(this.m_prefab, list);
				this.m_grid.repositionNow = true;
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickIntroModify()
	{
		TextInputBox.Show(
			Localization.instance.GetStatic("GUILD53"),
			GuildMain.instance.guildData.intro,
			Localization.instance.GetStatic("GUILD54"),
			CommonData.guildIntroCharsMax,
			new TextInputBox.OnEventSubmit(this.RequestIntroModify),
			null,
			false);
	}

	private void RequestIntroModify(string text)
	{
		// Nothing is sent for empty text or for text that, once trimmed, equals the current intro.
		// The untrimmed text is what gets sent.
		if (!string.IsNullOrEmpty(text) && string.Compare(GuildMain.instance.guildData.intro, text.Trim()) != 0)
		{
			// Text in which GetSlang finds a word is dropped without a request or a message.
			string slang = CommonUtil.GetSlang(text);
			if (string.IsNullOrEmpty(slang))
			{
				this.m_stringIntroModity = text;
				StringBuilder stringBuilder = new StringBuilder(100);
				stringBuilder.Append("updateguildintro?sid=").Append(FriendManager.instance.myData.sid);
				// The intro is URI-escaped so that characters such as & or spaces cannot break the
				// query string.
				stringBuilder.Append("&intro=").Append(CommonUtil.EscapeUriString(text));
				WWWUtil.instance.Get(stringBuilder.ToString(), this.gameObject, "onSuccessIntroModify", "onFailedIntroModify", true, false, true);
			}
		}
	}

	private void onSuccessIntroModify(string text)
	{
		FriendManager.instance.myData.guildData.intro = this.m_stringIntroModity;
		this.m_stringIntroModity = string.Empty;
		this.SetNeedUpdateUI();
	}

	private void onFailedIntroModify(string reason)
	{
		this.m_stringIntroModity = string.Empty;
		// Known server reasons map to localized messages. Any other reason is shown as is, with
		// MoveToLobby as the callback.
		if (reason == "session-expired")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), base.gameObject, "LoadTitle");
		}
		else if (reason == "no-result")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD4"), null, string.Empty);
		}
		else if (reason == "is-not-guild-master")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD47"), null, string.Empty);
		}
		else if ("guild-not-exists" == reason || reason == "guild-no-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}

	[NGUIEventHandler]
	private void OnClickGuildManage()
	{
		if (null != GuildManageMain.instance && GuildManageMain.instance.popupMenu)
		{
			GuildManageMain.instance.popupMenu.Show();
		}
	}
}
