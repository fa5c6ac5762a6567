/*
 * Show(name) keeps the proposed name, displays it and opens the popup; OK sends it URI-escaped to
 * updateguildname. On success, the reply's gname and cash are written into the player's data
 * before the popup closes and reports the name. A failure closes first, then tries the shared
 * error handler and falls back to the plain reason.
 */
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>The guild management screen's question before it renames the guild (updateguildname).</summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildPopupUIChangeName")]
public class GuildPopupUIChangeName : GuildPopupUIBase
{
	public UILabel labelName;

	string name_ = string.Empty;

	public void Show(string name)
	{
		name_ = name;
		if (labelName != null)
		{
			labelName.text = name;
		}
		Show();
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		StringBuilder sb = new StringBuilder(100);
		sb.Append("updateguildname?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&name=").Append(CommonUtil.EscapeUriString(name_));
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessChangeName", "onFailChangeName", true, false, true);
	}

	void onSuccessChangeName(string text)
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
		}
		reader.Close();
		OnClose();
		// Reports the guild name as now stored, so a reply without gname reports the old name.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("GUILD19"), FriendManager.instance.myData.guildData.name), null, string.Empty);
	}

	void onFailChangeName(string reason)
	{
		OnClose();
		if (!GuildBattleFieldDataManager.OnFailCommonError(reason))
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
}
