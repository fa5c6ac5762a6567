using UnityEngine;

/// <summary>The guild war season's survey popup (opened from the guild war lobby).</summary>
[AddComponentMenu("Script/UI/newLobby/popup/SurveyPopup")]
public class SurveyPopup : AbstractPopupUI<SurveyPopup>, IEscapeListener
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
