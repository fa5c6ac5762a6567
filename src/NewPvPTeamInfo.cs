using UnityEngine;

/// <summary>A side's name plate in the PvP round intro: the player's nick and guild.</summary>
[AddComponentMenu("Script/UI/InGame/NewPvPTeamInfo")]
public class NewPvPTeamInfo : MonoBehaviour
{
	public UILabel _nickLabel;
	public UILabel _guildLabel;

	public void SetData(string nick, string guildName)
	{
		if (_nickLabel != null)
			_nickLabel.text = nick;
		if (_guildLabel != null)
			_guildLabel.text = string.IsNullOrEmpty(guildName) ? string.Empty : CommonUtil.GetGuildNameFromPVP(guildName);
	}
}
