/*
 * OK sends guildlevelup. On success the reply body is not read; the popup closes and asks
 * UserDataUpdateUtil to refetch the guild's info. A failure closes, then tries the shared error
 * handler and falls back to the reason.
 */
using UnityEngine;

/// <summary>The guild management screen's question before it raises the guild's level (guildlevelup).</summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildPopupUILevelup")]
public class GuildPopupUILevelup : GuildPopupUIBase
{
	[NGUIEventHandler]
	void OnClickOk()
	{
		WWWUtil.instance.Get("guildlevelup?sid=" + FriendManager.instance.myData.sid, gameObject, "onSuccessLevelup", "onFailLevelup", true, false, true);
	}

	void onSuccessLevelup(string text)
	{
		OnClose();
		UserDataUpdateUtil.Instance.SendUpdateMyGuildInfo(null, string.Empty, true);
	}

	void onFailLevelup(string reason)
	{
		OnClose();
		if (!GuildBattleFieldDataManager.OnFailCommonError(reason))
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
}
