using System.Text;
using UnityEngine;

/// <summary>
/// A player asking to join the guild, in the guild management's join tab (GuildManageMembersJoin
/// lists GuildData.applicant_list): its name and level; a master or sub-master accepts
/// (guildmemberaccept) or refuses (guildmemberrefuse) it, and the guild's data is fetched again.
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
		if (_data == null || !FriendManager.instance.myData.guildData.isManagerGrade)
		{
			return;
		}
		StringBuilder sb = new StringBuilder(100);
		sb.Append(api).Append("?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		sb.Append("&target_usn=").Append(_data.usn);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccess", "onFailed", true, false, true);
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
		UserDataUpdateUtil.Instance.SendUpdateMyGuildInfoAll(null, string.Empty);
	}

	void onFailed(string reason)
	{
		if (!GuildBattleFieldDataManager.OnFailCommonError(reason))
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
}
