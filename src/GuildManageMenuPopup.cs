/*
 * Drives the guild management menu. UpdateUI enables or disables four buttons by the player's
 * guild grade, and each click handler checks that grade again before acting. Rename and settings
 * open the child popups GuildManageMenuChangeName and GuildManageMenuSetting. Destroying and
 * leaving the guild each take two steps: a confirmation popup names the request method, and the
 * server reply goes to a success or failure handler named by string. On success the user's guild
 * data is reset to a new GuildData. A guild state refresh follows, and its completion shows a
 * message that names MoveToLobby as its callback. Closing the menu also closes both child popups.
 */
using System.Text;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMenuPopup")]
public class GuildManageMenuPopup : MonoBehaviour, IEscapeListener
{
	public UIButton m_buttonChanageName;
	public UIButton m_buttonSetting;
	public UIButton m_buttonDestroy;
	public UIButton m_buttonLeave;

	/// <summary>
	/// Child popups are not closed by their own parent hierarchy here; OnDisable closes them
	/// explicitly.
	/// </summary>
	public GuildManageMenuChangeName m_popupChangeName;
	public GuildManageMenuSetting m_popupSetting;

	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	public void Show()
	{
		gameObject.SetActive(true);

		UpdateUI();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	/// <summary>
	/// Closing the menu also hides any open child popup, so none is left visible on its own. Each
	/// child then unregisters itself from Escape handling in its own OnDisable.
	/// </summary>
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);

		if (null != m_popupChangeName)
		{
			m_popupChangeName.Close();
		}

		if (null != m_popupSetting)
		{
			m_popupSetting.Close();
		}
	}

	void UpdateUI()
	{
		// Without a GuildMain instance the grade stays Normal, which leaves only the Leave button
		// enabled.
		GuildMemberGrade grade = GuildMemberGrade.Normal;

		if (GuildMain.instance)
		{
			grade = (GuildMemberGrade)GuildMain.instance.guildData.my_grade;
		}
		
		// If any of the four buttons is unassigned, none of them is updated.
		if ( null != m_buttonChanageName && null != m_buttonSetting && null != m_buttonDestroy && null != m_buttonLeave )
		{
			//길드이름변경...
			if (GuildMemberGrade.Master == grade)
			{
				m_buttonChanageName.enabled = true;
				// Both the enabled flag and the visual state are set, so the button looks and acts
				// the same way.
				m_buttonChanageName.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				m_buttonChanageName.enabled = false;
				m_buttonChanageName.SetState(UIButtonColor.State.Disabled, true);
			}

			//길드설정...
			if (GuildMemberGrade.Master == grade || GuildMemberGrade.SubMaster == grade)
			{
				m_buttonSetting.enabled = true;
				m_buttonSetting.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				m_buttonSetting.enabled = false;
				m_buttonSetting.SetState(UIButtonColor.State.Disabled, true);
			}

			//길드해체...
			if (GuildMemberGrade.Master == grade)
			{
				m_buttonDestroy.enabled = true;
				m_buttonDestroy.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				m_buttonDestroy.enabled = false;
				m_buttonDestroy.SetState(UIButtonColor.State.Disabled, true);

			}

			//길드탈퇴...
			if (GuildMemberGrade.Master == grade)
			{
				m_buttonLeave.enabled = false;
				m_buttonLeave.SetState(UIButtonColor.State.Disabled, true);
			}
			else
			{
				m_buttonLeave.enabled = true;
				m_buttonLeave.SetState(UIButtonColor.State.Normal, true);
			}
		}
	}

	[NGUIEventHandler]
	void OnClickChangeName()
	{
		// The grade is read again at click time rather than trusting the button state set when the
		// menu opened.
		GuildMemberGrade grade = GuildMemberGrade.Normal;

		if (GuildMain.instance)
		{
			grade = (GuildMemberGrade)GuildMain.instance.guildData.my_grade;
		}

		if (GuildMemberGrade.Master == grade && null != m_popupChangeName)
		{
			m_popupChangeName.Show();
		}
	}

	[NGUIEventHandler]
	void OnClickSetting()
	{
		GuildMemberGrade grade = GuildMemberGrade.Normal;

		if (GuildMain.instance)
		{
			grade = (GuildMemberGrade)GuildMain.instance.guildData.my_grade;
		}

		if (GuildMemberGrade.Master == grade || GuildMemberGrade.SubMaster == grade)
		{
			if (null != m_popupSetting)
			{
				m_popupSetting.Show();
			}
		}
	}

	[NGUIEventHandler]
	void OnClickDestory()
	{
		GuildMemberGrade grade = GuildMemberGrade.Normal;

		if (GuildMain.instance)
		{
			grade = (GuildMemberGrade)GuildMain.instance.guildData.my_grade;
		}

		if (GuildMemberGrade.Master == grade)
		{
			StringBuilder stringBuilder = new StringBuilder(64);
			// GuildMain.instance can be used unguarded here because the grade can only be Master
			// when that instance existed above.
			stringBuilder.AppendFormat(Localization.Localize("GUILD20"), GuildMain.instance.guildData.name);
			// RequestGuildDestory runs only if the user confirms this popup.
			InformationPopupUI.ShowPopup(stringBuilder.ToString(), true, gameObject, "RequestGuildDestory");
		}
	}

	void RequestGuildDestory()
	{
		StringBuilder builderBuffer = new StringBuilder(100);
		builderBuffer.Append("breakguild?sid=").Append(FriendManager.instance.myData.sid);
		// The guild id comes from FriendManager's user data, while RequestLeaveGuild reads it from
		// GuildMain.
		builderBuffer.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		WWWUtil.instance.Get(builderBuffer.ToString(), gameObject, "onSuccessGuildDestroy", "onFailedGuildDestroy", true, false, true);
	}

	#region NET
	/// <summary>
	/// The local guild data is replaced before the refresh is requested, and the refresh names
	/// onSuccessRefreshByGuildDestory to show the result.
	/// </summary>
	void onSuccessGuildDestroy(string text)
	{
		CyraVan.BreakGuild();

		FriendManager.instance.myData.guildData = new GuildData();

		UserDataUpdateUtil.Instance.SendRefreshGuildState(gameObject, "onSuccessRefreshByGuildDestory");
	}

	void onSuccessRefreshByGuildDestory()
	{
		PopupUI.instance.ShowOk(Localization.Localize("GUILD18"), gameObject, "MoveToLobby");
	}

	/// <summary>
	/// The failure reason is compared against known strings in order; after those,
	/// GuildBattleFieldDataManager.OnFailCommonError may claim it, and it is then only logged. Any
	/// reason left unmatched is shown as raw text.
	/// </summary>
	void onFailedGuildDestroy(string reason)
	{
		if (reason == "not-guild-master")
		{
			//길드장님이 아님 오류
			PopupUI.instance.ShowOk(Localization.Localize("GUILD47"), null, string.Empty);
		}
		else if (reason == "no-gid")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD46"), null, string.Empty);
		}
		else if (reason == "guild-status-error")
		{
			//길드상태 오류입니다.
			PopupUI.instance.ShowOk(Localization.Localize("GUILD48"), null, string.Empty);
		}
		else if (reason == "exist-guild-member")
		{
			//한명일 때만 가능합니다.
			PopupUI.instance.ShowOk(Localization.Localize("GUILD21"), null, string.Empty);
		}
		else if (reason == "re-apply-days-error")
		{
			//길드 재신청 기간 오류
			PopupUI.instance.ShowOk(Localization.Localize("GUILD44"), null, string.Empty);
		}
		else if (reason == "no-result")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD66"), null, string.Empty);
		}
		else if (reason == "guild-battle-enter")
		{
			//길드배틀 참여 중인 경우 길드 탈퇴 및 변경 불가 --> # GUILD67
			PopupUI.instance.ShowOk(Localization.Localize("GUILD67"), null, string.Empty);
		}
		else if (reason == "in-guildbattle")
		{
			//길드 배틀 진행 중에는 길드간 이동 불가
			PopupUI.instance.ShowOk(Localization.Localize("GUILD76"), null, string.Empty);
		}
		else if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD93"), null, string.Empty);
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
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
	#endregion

	[NGUIEventHandler]
	void OnClickLeave()
	{
		GuildMemberGrade grade = GuildMemberGrade.Normal;
		
		if (GuildMain.instance)
		{
			grade = (GuildMemberGrade)GuildMain.instance.guildData.my_grade;
		}
		
		// A Master is refused on the client, matching the disabled button; the server's
		// "guild-master" reason covers the same rule.
		if (GuildMemberGrade.Master == grade)
		{
			//길드장은 길드를 탈퇴할 수 없습니다.
			PopupUI.instance.ShowOk(Localization.Localize("GUILD37"), null, string.Empty);
		}
		else
		{
			// RequestLeaveGuild is sent only after this confirmation is accepted.
			InformationPopupUI.ShowPopup(Localization.LocalizeStatic("GUILDMODE28"), true, gameObject, "RequestLeaveGuild");
		}
	}

	void RequestLeaveGuild()
	{
		StringBuilder builderBuffer = new StringBuilder(100);
		builderBuffer.Append("leaveguild?sid=").Append(FriendManager.instance.myData.sid);
		builderBuffer.Append("&gid=").Append(GuildMain.instance.guildData.gid);
		WWWUtil.instance.Get(builderBuffer.ToString(), gameObject, "onSuccessLeaveGuild", "onFailedLeaveGuild", true, false, true);
	}

	#region NET
	/// <summary>
	/// Follows the same order as destroy: notify CyraVan, reset the local guild data, then refresh
	/// with a named completion method.
	/// </summary>
	void onSuccessLeaveGuild(string text)
	{
		CyraVan.LeaveGuild();

		FriendManager.instance.myData.guildData = new GuildData();

		UserDataUpdateUtil.Instance.SendRefreshGuildState(gameObject, "onSuccessRefreshByLeaveGuild");
	}

	void onSuccessRefreshByLeaveGuild()
	{
		PopupUI.instance.ShowOk(Localization.instance.Get("GUILD39"), gameObject, "MoveToLobby");
	}

	/// <summary>
	/// Unlike the destroy handler, "guild-no-not-exists" here shows ERROR56 with no follow-up
	/// callback name.
	/// </summary>
	void onFailedLeaveGuild(string reason)
	{
		if (reason == "no-gid")
		{//길드ID 오류 입니다.
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), null, string.Empty);
		}
		else if (reason == "no-guild")
		{
			//현재 길드에 가입되어 있지 않습니다.
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), null, string.Empty);
		}
		else if (reason == "guild-master")
		{
			//길드장은 길드를 탈퇴할 수 없습니다.
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD37"), null, string.Empty);
		}
		else if (reason == "not-guild-member")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD38"), null, string.Empty);
		}
		else if (reason == "guildbattle-ready")
		{
			//길드배틀 참여 중인 경우 길드 탈퇴 및 변경 불가 --> # GUILD77
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD77"), null, string.Empty);
		}
		else if (reason == "guild-no-not-exists")
		{
			//길드를 더이상 사용하지 않을때..
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, string.Empty);
		}
		else if (GuildBattleFieldDataManager.OnFailCommonError(reason))
		{
			Debug.Log(string.Format("OnFailCommonError : {0}", reason));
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
