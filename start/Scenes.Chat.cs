// The chat window's chat tabs as the ChatUI prefab holds them: each chat tab's text field (a UIInput
// whose Done runs ChatInput.OnSubmit, which sends the line through ChatUI to the chat server), the
// slots its chat list adds (ChatNormal for a player's line, ChatListItem for a system line), its
// filter boxes, the lines kept while the window is closed, and the pieces a system line or the
// lobby's chat bubble is made of (a label with its underline, a nickname). The notes page: its rows
// (ChatSlot_Message), its tabs and sorts, the delete mode's and the block list's buttons, the
// player's card and the block list popups. The chat tab's channel button and the channel list.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyChat(LobbyMainNew lobby)
	{
		// The chat window's prefab (ui/ChatUI) is wired in Scenes.Register, with these tabs (ChatTabsPrefab).
		Host.RegisterPrefab("ChatLineLabel", prefab => Child(prefab, "underline").AddComponent<UISprite>());
		Host.RegisterPrefab("ChatId", prefab => prefab.AddComponent<BoxCollider2D>());
		// A player's card (a note row's nickname): write a note, visit (where the opener gives one), close.
		Host.RegisterPrefab("ui/ChatUserPopUp", prefab =>
		{
			ChatUserPopUp card = prefab.GetComponent<ChatUserPopUp>();
			MenuPrefabClick(Child(prefab, "noteButton"), card, "OnClickNote");
			MenuPrefabClick(card.visitButton, card, "OnClickVisit");
			MenuPrefabClick(Child(prefab, "closeButton"), card, "OnClose");
		});
		// The blocked players, a row each with its unblock button; the close button.
		Host.RegisterPrefab("ui/ChatBlockList", prefab =>
		{
			ChatBlockList list = prefab.GetComponent<ChatBlockList>();
			Object.DestroyImmediate(list._prefab);
			list._prefab = Resources.Load<GameObject>("ChatBlockSlot");
			MenuPrefabClick(Child(list._prefab, "unblockButton"), list._prefab.GetComponent<ChatBlockSlot>(), "UnBlock");
			MenuPrefabClick(Child(prefab, "closeButton"), list, "OnClose");
		});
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
			// The tab's filter: a box for normal chat and one for system lines, each ticked at first
			// and telling the list (OnActivate) which lines it shows.
			GameObject filter = Child(tab._chatObject, "filter");
			tab._chatList._checkBox = new[] { Child(filter, "normal").AddComponent<UICustomCheckbox>(), Child(filter, "system").AddComponent<UICustomCheckbox>() };
			foreach (UICustomCheckbox box in tab._chatList._checkBox)
			{
				box.gameObject.AddComponent<BoxCollider2D>();
				box.eventReceiver = tab._chatList.gameObject;
				box.startsChecked = true;
			}
		}
		ChatNotePage(chat);
		ChatChannelList(chat, client);
	}

	// The chat tab's channel: its label and its button (shown on the chat tab), in the window; the
	// button opens the channel list (ShowChannelInfo). The list is its own camera's object, hidden
	// until it opens: the current channel, the groups of 100 channels (a row each, ChatChannelGroupSlot,
	// the current group marked) and the chosen group's channels (ChatChannelSlot), each grid in a
	// scroll panel. A group's row shows its channels, a channel's row joins it (ChatUI.SetChannel).
	static void ChatChannelList(ChatUI chat, ChatClient client)
	{
		Put(client.channelLabel.gameObject, chat.rootCamera.gameObject);
		Put(chat.buttonChannel.gameObject, chat.rootCamera.gameObject);
		chat.buttonChannel.gameObject.AddComponent<BoxCollider2D>();
		MenuPrefabClick(chat.buttonChannel.gameObject, chat, "ShowChannelInfo");
		Object.DestroyImmediate(chat.channelInfoCamera.gameObject);
		GameObject camera = Host.Part(chat.gameObject, "channelInfoCamera", typeof(UICamera), typeof(ChatChannelSelect));
		chat.channelInfoCamera = camera.GetComponent<UICamera>();
		ChatChannelSelect list = camera.GetComponent<ChatChannelSelect>();
		Object.DestroyImmediate(list.groupPrefab);
		Object.DestroyImmediate(list.channelPrefab);
		list.groupPrefab = ChatChannelRow("ChatChannelGroupSlot", true);
		list.channelPrefab = ChatChannelRow("ChatChannelSlot", false);
		foreach (GameObject panel in new[] { list.groupPanel, list.channelPanel })
		{
			panel.AddComponent<UIPanel>();
			panel.AddComponent<UIScrollView>();
		}
		Put(list.groupGrid.gameObject, list.groupPanel);
		Put(list.channelGrid.gameObject, list.channelPanel);
		ChatChannelGroupList groups = list.groupPanel.AddComponent<ChatChannelGroupList>();
		groups.select = Child(list.groupPanel, "select");
		groups.select.AddComponent<UISprite>();
		groups.select.SetActive(false);
		camera.SetActive(false);
	}

	// A row of the channel list: a button (off for the channel in use) that its script answers.
	static GameObject ChatChannelRow(string name, bool group)
	{
		GameObject prefab = Resources.Load<GameObject>(name);
		prefab.GetComponent<ChatChannelSlot>().bGroupButton = group;
		prefab.AddComponent<BoxCollider2D>();
		prefab.AddComponent<UIButton>();
		return prefab;
	}

	// The notes page: the rows of the list; the received and the sent notes' tabs (their boxes'
	// colliders off in the delete mode) and the sorts (by date, ticked at first, or by nickname),
	// each pair a radio group; the normal buttons (delete mode, the block list) and the delete
	// mode's (the box that checks all, delete the checked notes, cancel), each group shown in its mode.
	static void ChatNotePage(ChatUI chat)
	{
		ChatUIObject notes = chat.chatObjects[(int)ChatUI.ChatMode.Message];
		Object.DestroyImmediate(notes._chatList._chatNotePrefab);
		notes._chatList._chatNotePrefab = Resources.Load<GameObject>("ChatSlot_Message");
		ChatNoteRow(notes._chatList._chatNotePrefab);
		GameObject tabs = Child(notes._chatObject, "noteTabs"), sort = Child(notes._chatObject, "sort");
		UICustomCheckbox received = MenuTab(tabs, "receiveTab", chat.gameObject, "ReceiveNoteTab");
		received.startsChecked = true;
		chat._noteTabCollider = new[] { received.GetComponent<BoxCollider2D>(), MenuTab(tabs, "sendTab", chat.gameObject, "SendNoteTab").GetComponent<BoxCollider2D>() };
		MenuTab(sort, "date", chat.gameObject, "SortByDate").startsChecked = true;
		MenuTab(sort, "nickname", chat.gameObject, "SortByNicname");
		GameObject normal = Child(notes._chatObject, "normalGroup"), delete = Child(notes._chatObject, "deleteGroup");
		Put(chat._NoteAllDelectChk.gameObject, delete);
		chat._NoteAllDelectChk.gameObject.AddComponent<BoxCollider2D>();
		chat._NoteAllDelectChk.eventReceiver = chat.gameObject;
		chat._NoteAllDelectChk.functionName = "AllDeleteChk";
		chat._noteNormalGroup = new[] { normal };
		chat._noteDeleteGroup = new[] { delete };
		Put(chat._noteDeleteBtn.gameObject, normal);
		MenuPrefabClick(chat._noteDeleteBtn.gameObject, chat, "DeleteNote");
		MenuPrefabClick(Child(normal, "blockListButton"), chat, "BlockList");
		Put(chat._confirmDelete.gameObject, delete);
		Put(chat._deleteCount.gameObject, delete);
		MenuPrefabClick(chat._confirmDelete.gameObject, chat, "ConfirmDeleteNote");
		MenuPrefabClick(Child(delete, "cancelButton"), chat, "CancelDelteNote");
	}

	// A note row: its nickname a button (the player's card); a group for each E_NOTE_MODE that
	// ChangeMode shows: a received note's menu (reply, block), the delete mode's check box, none.
	static void ChatNoteRow(GameObject prefab)
	{
		ChatSlot_Message row = prefab.GetComponent<ChatSlot_Message>();
		MenuPrefabClick(row._nickNameBtn.gameObject, row, "ShowUserInfo");
		row._buttonGroup = new GameObject[(int)E_NOTE_MODE.eNM_NONE + 1];
		GameObject menu = row._buttonGroup[(int)E_NOTE_MODE.eNM_MENU] = Child(prefab, "menu");
		GameObject delete = row._buttonGroup[(int)E_NOTE_MODE.eNM_DELETE] = Child(prefab, "delete");
		row._buttonGroup[(int)E_NOTE_MODE.eNM_NONE] = Child(prefab, "none");
		MenuPrefabClick(Child(menu, "replyButton"), row, "Reply");
		Put(row._blockBtn.gameObject, menu);
		MenuPrefabClick(row._blockBtn.gameObject, row, "Block");
		Put(row._deleteChk.gameObject, delete);
		row._deleteChk.eventReceiver = prefab;
	}

	static void ChatLinePieces(ChatListItem item)
	{
		Object.DestroyImmediate(item.labelPrefab);
		Object.DestroyImmediate(item.idPrefab);
		item.labelPrefab = Resources.Load<GameObject>("ChatLineLabel");
		item.idPrefab = Resources.Load<GameObject>("ChatId");
	}
}
