// The chat window's chat tabs as the ChatUI prefab holds them: each chat tab's text field (a UIInput
// whose Done runs ChatInput.OnSubmit, which sends the line through ChatUI to the chat server), the
// slots its chat list adds (ChatNormal for a player's line, ChatListItem for a system line), the
// lines kept while the window is closed, and the pieces a system line or the lobby's chat bubble
// is made of (a label with its underline, a nickname).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyChat(LobbyMainNew lobby)
	{
		// The chat window's prefab (ui/ChatUI) is wired in Scenes.Register, with these tabs (ChatTabsPrefab).
		Host.RegisterPrefab("ChatLineLabel", prefab => Child(prefab, "underline").AddComponent<UISprite>());
		Host.RegisterPrefab("ChatId", prefab => prefab.AddComponent<BoxCollider2D>());
	}

	static void ChatTabsPrefab(GameObject prefab)
	{
		ChatUI chat = prefab.GetComponent<ChatUI>();
		ChatClient client = prefab.GetComponent<ChatClient>();
		GameObject line = Resources.Load<GameObject>("ChatNormal");
		GameObject system = Resources.Load<GameObject>("ChatListItem");
		ChatLinePieces(system.GetComponent<ChatListItem>());
		ChatLinePieces(client.chatPreview.chatListItem);
		ChatLinePieces(prefab.GetComponent<GuildChatClient>().chatPreview.chatListItem);
		foreach (ChatUI.ChatMode mode in new[] { ChatUI.ChatMode.All, ChatUI.ChatMode.Guild })
		{
			ChatUIObject tab = chat.chatObjects[(int)mode];
			UIInput field = tab._input.AddComponent<UIInput>();
			ChatInput input = tab._input.AddComponent<ChatInput>();
			input.chatclient = client;
			field.onSubmit.Add(new EventDelegate(input, "OnSubmit"));
			tab._chatList._chatSlot_Me = line;
			tab._chatList._chatSlot_Other = line;
			tab._chatList.prefab = system;
			tab._chatList._isSaveChatData = true;
		}
	}

	static void ChatLinePieces(ChatListItem item)
	{
		Object.DestroyImmediate(item.labelPrefab);
		Object.DestroyImmediate(item.idPrefab);
		item.labelPrefab = Resources.Load<GameObject>("ChatLineLabel");
		item.idPrefab = Resources.Load<GameObject>("ChatId");
	}
}
