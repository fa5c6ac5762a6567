/*
 * Registers for the escape key inside the OnShow override, so every path that shows the popup
 * registers it. OnClose unregisters it before the base close, and escape closes it the same way.
 */
using UnityEngine;

/// <summary>The guild's option popup of the guild management screen.</summary>
[AddComponentMenu("Script/UI/newLobby/popup/GuildOptionConfigUI")]
public class GuildOptionConfigUI : AbstractPopupUI<GuildOptionConfigUI>, IEscapeListener
{
	public static void Show()
	{
		instance.OnShow();
	}

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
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
