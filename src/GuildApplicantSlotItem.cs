using System.Text;
using UnityEngine;

/// <summary>
/// A player asking to join the guild, in the guild management's join tab (GuildManageMembersJoin
/// lists GuildData.applicant_list): its name and level. A master or sub-master accepts
/// (guildmemberaccept) or refuses (guildmemberrefuse) it, named as the member requests name a
/// member (gid, musn, as guildleavememberforced does); the member list is then fetched again.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildApplicantSlotItem")]
public class GuildApplicantSlotItem : MonoBehaviour
{
	public UILabel _labelName;
	public UILabel _labelLevel;

	ApplicantMemberData _data;

	void SetData(ApplicantMemberData data)
	{
		_data = data;
		if (_labelName != null)
		{
			_labelName.text = data.nick;
		}
		if (_labelLevel != null)
		{
			_labelLevel.text = string.Format(Localization.Localize("LOBBY90"), data.grade);
		}
	}

	void Send(string api)
	{
		StringBuilder sb = new StringBuilder(100);
		sb.Append(api).Append("?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		sb.Append("&musn=").Append(_data.usn);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccess", "onFailed");
	}

	[NGUIEventHandler]
	void OnClickAccept()
	{
		Send("guildmemberaccept");
	}

	[NGUIEventHandler]
	void OnClickRefuse()
	{
		Send("guildmemberrefuse");
	}

	void onSuccess(string text)
	{
		GuildManageMain.instance.RefreshGuildInfoData();
	}

	void onFailed(string reason)
	{
		PopupUI.instance.ShowOk(reason, null, string.Empty);
	}
}
