using System.Linq;
using Xunit;

namespace Chat;

// The notes page of the chat window: each received note is a row (notelistget: one from "friend",
// usn 10002) whose nickname opens the sender's card and whose menu replies or blocks
// (noteblockadd); the sent tab lists the notes sent (notesend); the page's buttons check notes for
// deletion (notedelete) and list the blocked players, each with its unblock button (noteblockdelete).
public class NoteTests
{
	const string Page = "ChatUI(Clone)/rootCamera/chatMessage/";
	const string Row = Page + "list/_table/ChatSlot_Message(Clone)/";
	const string Ok = "PopupUI/rootCamera/okButton";
	const long Friend = 10002;

	// The notes tab of a new player (the server keeps the notes deleted and sent), with the list
	// fetched anew (the refresh button's wait over).
	static void OpenNotes()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/chatButton");
		GameHost.Frames(2);
		GameHost.Click("ChatUI(Clone)/rootCamera/tabAll");
		GameHost.RunUntil(() => ChatUI.instance._refreshGroup._btn.isEnabled);
		GameHost.Click("ChatUI(Clone)/rootCamera/tabMessage");
		GameHost.RunUntil(() => GameHost.Label(Row + "_nickname") == "friend");
	}

	// The nicknames of the list's rows, top first.
	static string[] Rows()
	{
		return ChatUI.instance.chatObjects[(int)ChatUI.ChatMode.Message]._chatList.GetComponentsInChildren<ChatSlot_Message>().Select(row => row._nickname.text).ToArray();
	}

	// Until the note list asked after the request count sent is in.
	static void Listed(int sent)
	{
		GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("notelistget ")) >= 0 && !GameHost.Active("ProgressUI/overlay"));
	}

	// The notes sent to two players are on the sent tab, the newest first, or by nickname; a sent
	// note deleted is gone from the list that the window asks for when it opens again.
	[Fact]
	public void NotesSentAreOnTheSentTabAndADeletedOneStaysGone()
	{
		OpenNotes();
		try
		{
			foreach (string receiver in new[] { "friend", "stranger" })
			{
				GameHost.Click(Page + "writeButton");
				GameHost.Type("ChatWriteMessage(Clone)/receiverInput", receiver);
				GameHost.Type("ChatWriteMessage(Clone)/messageInput", "hello " + receiver);
				int sent = GameHost.requests.Count;
				GameHost.Click("ChatWriteMessage(Clone)/sendButton");
				Listed(sent);
			}
			GameHost.Click(Page + "noteTabs/sendTab");
			Assert.Equal(new[] { "stranger", "friend" }, Rows());
			GameHost.Click(Page + "sort/nickname");
			Assert.Equal(new[] { "friend", "stranger" }, Rows());

			GameHost.Click(Page + "normalGroup/_noteDeleteBtn");
			GameHost.Frames(1);
			GameHost.Click(Row + "delete/_deleteChk");
			GameHost.Click(Page + "deleteGroup/_confirmDelete");
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Popup == "CHAT143");
			GameHost.Click(Ok);
			GameHost.Click(Page + "deleteGroup/cancelButton");
			GameHost.Click("ChatUI(Clone)/rootCamera/closeButton");
			GameHost.RunUntil(() => ChatUI.instance._refreshGroup._btn.isEnabled);
			int asked = GameHost.requests.Count;
			GameHost.Click("LobbyMainNew/chatButton");
			Listed(asked);
			Assert.Equal(new[] { "stranger" }, Rows());
		}
		finally
		{
			// The window is kept for the next player: on the received notes, sorted by date.
			if (ChatUI.instance.currNoteDeleteMode == E_CHAT_NOTE_DELETE_MODE.eDM_DELETE)
				GameHost.Call("ChatUI(Clone)", "CancelDelteNote");
			foreach (string box in new[] { "noteTabs/receiveTab", "sort/date" })
				UnityEngine.GameObject.Find(Page + box).GetComponent<UICustomCheckbox>().isChecked = true;
		}
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void NoteRowOpensTheSendersCardAndBlocksThem()
	{
		SharedData.UnBlockUser(Friend);
		OpenNotes();
		try
		{
			GameHost.Click(Row + "_nickNameBtn");
			Assert.Equal("friend", GameHost.Label("ChatUserPopUp(Clone)/nickLabel"));
			// A note's card offers no visit.
			Assert.False(GameHost.Active("ChatUserPopUp(Clone)/visitButton"));
			GameHost.Click("ChatUserPopUp(Clone)/noteButton");
			Assert.False(GameHost.Active("ChatUserPopUp(Clone)"));
			Assert.Equal("friend", GameHost.Label("ChatWriteMessage(Clone)/receiverInput/label"));
			// The popup takes the window's touches until its close button shuts it.
			GameHost.Click("ChatWriteMessage(Clone)/closeButton");
			Assert.False(GameHost.Active("ChatWriteMessage(Clone)"));

			int sent = GameHost.requests.Count;
			GameHost.Click(Row + "menu/_blockBtn");
			Assert.Equal("friend friend", GameHost.Popup);
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Active(Row + "_blockIcon"));
			Assert.Equal("noteblockadd sid=" + FriendManager.instance.myData.sid + "&block_nick=friend", GameHost.requests[sent]);
			Assert.True(SharedData.IsBlockUser(Friend));
			// A blocked sender's row takes no second block, nor opens the card.
			Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Row + "menu/_blockBtn"));
			GameHost.Click(Row + "_nickNameBtn");
			Assert.False(GameHost.Active("ChatUserPopUp(Clone)"));
		}
		finally
		{
			SharedData.UnBlockUser(Friend);
		}
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void BlockedPlayerIsUnblockedAndCheckedNotesDeleted()
	{
		if (!SharedData.IsBlockUser(Friend))
			SharedData.AddBlockUser(new stChatBlockList { _usn = Friend, _nickname = "friend", _imgURL = string.Empty });
		OpenNotes();
		string sid = FriendManager.instance.myData.sid;
		GameHost.Click(Page + "normalGroup/blockListButton");
		// The list fills when it starts.
		GameHost.RunUntil(() => GameHost.Label("ChatBlockList(Clone)/_grid/ChatBlockSlot/_nickname") == "friend");
		GameHost.Click("ChatBlockList(Clone)/_grid/ChatBlockSlot/unblockButton");
		Assert.Equal("friend", GameHost.Popup);
		int sent = GameHost.requests.Count;
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !SharedData.IsBlockUser(Friend));
		Assert.Equal("noteblockdelete sid=" + sid + "&delete_usn=" + Friend, GameHost.requests[sent]);
		Assert.False(GameHost.Active("ChatBlockList(Clone)/_grid/ChatBlockSlot"));
		GameHost.Click("ChatBlockList(Clone)/closeButton");

		// Delete mode: nothing checked, the delete takes no touch; the box that checks all checks the note, which goes.
		GameHost.Click(Page + "normalGroup/_noteDeleteBtn");
		// The rows' check boxes, shown now, answer once started.
		GameHost.Frames(1);
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Page + "deleteGroup/_confirmDelete"));
		GameHost.Click(Page + "deleteGroup/_NoteAllDelectChk");
		GameHost.Click(Page + "deleteGroup/_confirmDelete");
		Assert.Equal("1", GameHost.Popup);
		sent = GameHost.requests.Count;
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "CHAT143");
		// Every note of the list checked: the delete-all kind, without note numbers.
		Assert.Equal("notedelete sid=" + sid + "&delete_type=2", GameHost.requests[sent]);
		Assert.Equal(0, SharedData.GetReceiveNoteListCount());
		GameHost.Click(Ok);
		GameHost.Click(Page + "deleteGroup/cancelButton");
		Assert.True(GameHost.Active(Page + "normalGroup"));
		Assert.Empty(GameHost.exceptions);
	}
}
