using UnityEngine;

/// <summary>
/// The lobby's daily suggestion to a player outside any guild to join one: its button opens the
/// guild square; closing it tells the lobby (the method given to Show).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildJoinGuidePopup")]
public class GuildJoinGuidePopup : AbstractPopupUI<GuildJoinGuidePopup>, IEscapeListener
{
	public void Show(GameObject eventListener, string methodName)
	{
		OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
	}

	[NGUIEventHandler]
	void OnClickGoGuild()
	{
		OnClose();
		LobbySceneBase.instance.SwitchScene(LobbyScene.GuildSquare);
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
