using UnityEngine;
using System.Text;

/// <summary>
/// The note writing popup: a receiver (typed, picked from the address list, or given by a reply),
/// the text, and Send, which sends the note (notesend) and refreshes the chat's note list. An empty
/// receiver or text is refused before anything is sent.
/// </summary>
public class ChatWriteMessage : AbstractPopupUI<ChatWriteMessage>
{
	public UIInput receiverInput;
	public UIInput messageInput;
	public UILabel titleLabel;

	private E_NOTE_MODE mMode = E_NOTE_MODE.eNM_WRITE;

	public E_NOTE_MODE mode { get { return mMode; } }

	/// <summary>eNM_REPLY and eNM_WRITETO fill the receiver with nick; eNM_WRITE starts empty.</summary>
	public void OnShow(E_NOTE_MODE mode, string nick, GameObject eventListener = null, string methodName = "")
	{
		mMode = mode;
		base.OnShow(eventListener, methodName);
		RefreshReceiverNick(mode == E_NOTE_MODE.eNM_WRITE ? string.Empty : nick);
		if (messageInput != null)
			messageInput.value = string.Empty;
	}

	public void RefreshReceiverNick(string nick)
	{
		if (receiverInput != null)
			receiverInput.value = nick ?? string.Empty;
	}

	/// <summary>Closes the popup when it is open.</summary>
	public static void Close()
	{
		if (IsCreated())
			instance.OnClose();
	}

	[NGUIEventHandler]
	private void OnClickAddress()
	{
		AbstractPopupUI<ChatAddressList>.instance.OnShow();
	}

	[NGUIEventHandler]
	private void OnClickSend()
	{
		string nick = receiverInput == null ? string.Empty : receiverInput.value.Trim();
		string message = messageInput == null ? string.Empty : messageInput.value.Trim();
		if (string.IsNullOrEmpty(nick) || string.IsNullOrEmpty(message))
		{
			// 받는 사람과 내용을 입력해 주세요
			PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR02"), null, string.Empty);
			return;
		}

		StringBuilder builder = new StringBuilder(256);
		builder.Append("notesend?sid=").Append(FriendManager.instance.myData.sid);
		builder.Append("&receive_nick=").Append(CommonUtil.EscapeUriString(nick));
		builder.Append("&msg=").Append(CommonUtil.EscapeUriString(message));
		WWWUtil.instance.Get(builder.ToString(), this, "SucceededSend", "FailedSend", true, false, true);
	}

	private void SucceededSend(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			FailedSend(packet, text, failed);
			return;
		}
		OnClose();
		if (ChatUI.instance != null)
			ChatUI.instance.SendMessage("NoteListPacketRefresh", SendMessageOptions.DontRequireReceiver);
	}

	private void FailedSend(IJsonPacket packet, string text, bool failed)
	{
		if (text == "not-exist-user")
			PopupUI.instance.ShowOk(Localization.Localize("CHAT_ERROR01"), null, string.Empty);
		else
			PopupUI.instance.ShowOk(text, null, string.Empty);
	}
}
