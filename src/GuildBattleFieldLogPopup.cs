/*
 * Show opens the popup, registers it for the escape key and fills the label once, one line per
 * GuildBattleFieldManager log entry in list order. Entries added later appear only on the next
 * Show. Closing, directly or by escape, unregisters it before the base close.
 */
using System.Text;
using UnityEngine;

/// <summary>The guild war field's log (GuildBattleFieldManager.GetLogList), newest last.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldLogPopup")]
public class GuildBattleFieldLogPopup : AbstractPopupUI<GuildBattleFieldLogPopup>, IEscapeListener
{
	public UILabel labelLog_;

	public static void Show()
	{
		instance.OnShow();
		LobbySceneBase.AddEscapeUI(instance);
		instance.Refresh();
	}

	void Refresh()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GuildBFLog log in Monster.TManager<GuildBattleFieldManager>.Instance.GetLogList())
		{
			sb.AppendLine(log.text);
		}
		if (labelLog_ != null)
		{
			labelLog_.text = sb.ToString();
		}
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}
}
