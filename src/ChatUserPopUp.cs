using UnityEngine;

/// <summary>
/// Another player's card, opened from a chat line, a note or a member list: the nickname and
/// picture, a button to write the player a note and, where the opener gives one, a visit button.
/// </summary>
public class ChatUserPopUp : AbstractPopupUI<ChatUserPopUp>
{
	public UILabel nickLabel;
	public UITexture thumbnail;
	public GameObject visitButton;

	private string mNick = string.Empty;
	private System.Action mOnVisit;

	public void Show(string nick, string imgURL, int character, System.Action onVisit)
	{
		mNick = nick ?? string.Empty;
		mOnVisit = onVisit;
		OnShow();
		if (nickLabel != null)
			nickLabel.text = mNick;
		if (thumbnail != null)
			CommonUtil.SetCharacterTexture(thumbnail, character, 0, false);
		if (visitButton != null)
			visitButton.SetActive(onVisit != null);
	}

	/// <summary>Closes the popup when it is open.</summary>
	public static void Close()
	{
		if (IsCreated())
			instance.OnClose();
	}

	[NGUIEventHandler]
	private void OnClickNote()
	{
		string nick = mNick;
		OnClose();
		ChatWriteMessage.instance.OnShow(E_NOTE_MODE.eNM_WRITETO, nick);
	}

	[NGUIEventHandler]
	private void OnClickVisit()
	{
		System.Action onVisit = mOnVisit;
		OnClose();
		if (onVisit != null)
			onVisit();
	}
}
