using UnityEngine;

/// <summary>
/// A box that asks the player for a text (a board post, a guild's introduction, a reply): a
/// title, the text field (with what it holds now, a hint and a length limit) and OK, which hands
/// the text to onSubmit and closes; Cancel closes and tells onCancel.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/TextInputBox")]
public class TextInputBox : AbstractPopupUI<TextInputBox>, IEscapeListener
{
	public delegate void OnEventSubmit(string text);
	public delegate void OnEventCancel();

	public UILabel titleLabel;
	public UIInput input;
	public UILabel hintLabel;

	OnEventSubmit onSubmit_;
	OnEventCancel onCancel_;

	public static void Show(string title, string text, int maxChars, OnEventSubmit onSubmit)
	{
		Show(title, text, string.Empty, maxChars, onSubmit);
	}

	public static void Show(string title, string text, string hint, int maxChars, OnEventSubmit onSubmit, OnEventCancel onCancel = null, bool multiLine = false)
	{
		TextInputBox box = instance;
		box.onSubmit_ = onSubmit;
		box.onCancel_ = onCancel;
		box.OnShow();
		LobbySceneBase.AddEscapeUI(box);
		if (box.titleLabel != null)
		{
			box.titleLabel.text = title;
		}
		if (box.hintLabel != null)
		{
			box.hintLabel.text = hint;
		}
		box.input.characterLimit = maxChars;
		box.input.value = text ?? string.Empty;
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		OnEventSubmit submit = onSubmit_;
		string text = input.value;
		Close();
		if (submit != null)
		{
			submit(text);
		}
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		OnEventCancel cancel = onCancel_;
		Close();
		if (cancel != null)
		{
			cancel();
		}
	}

	void Close()
	{
		onSubmit_ = null;
		onCancel_ = null;
		LobbySceneBase.RemoveEscapeUI(this);
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClickCancel();
		return true;
	}
}
