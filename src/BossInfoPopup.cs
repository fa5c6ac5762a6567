using UnityEngine;

/// <summary>The guild raid boss's information popup (opened from the guild raid panel).</summary>
[AddComponentMenu("Script/UI/newLobby/popup/BossInfoPopup")]
public class BossInfoPopup : AbstractPopupUI<BossInfoPopup>, IEscapeListener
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
