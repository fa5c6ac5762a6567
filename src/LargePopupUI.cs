using UnityEngine;

/// <summary>
/// A large message popup: a title and a long text (e.g. the notes before a character reselect).
/// Closing it calls methodName on eventListener.
/// </summary>
public class LargePopupUI : AbstractPopupUI<LargePopupUI>, IEscapeListener
{
	public UILabel titleLabel;
	public UILabel textLabel;

	public static void Show(string title, string text, GameObject eventListener = null, string methodName = "")
	{
		LargePopupUI popup = instance;
		if (null != popup.titleLabel)
			popup.titleLabel.text = title;
		if (null != popup.textLabel)
			popup.textLabel.text = text;
		popup.OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(popup);
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
