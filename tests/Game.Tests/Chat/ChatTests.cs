using System.Linq;
using Xunit;

namespace Chat;

// The lobby's chat: a line typed into the chat tab goes to the chat server (PVPServerC2S.SendChat on
// the real-time stand-in, reached with the getchatloginhash key), comes back to everyone in the
// channel, the sender included, and the chat list shows it.
public class ChatTests
{
	const string Input = "ChatUI(Clone)/rootCamera/chatAll/input";
	const string ChatTab = "ChatUI(Clone)/rootCamera/tabAll", GuildTab = "ChatUI(Clone)/rootCamera/tabGuild";

	// The chat window opened from the lobby's chat button, once the chat client is in its channel,
	// on the chat tab; a touch on that tab turns normal chat on, but a checked tab takes no touch,
	// so it comes from the guild tab.
	static void OpenChat()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => ChatUI.instance.chatClient.GetConnectionStatus() == ChatClient.State.JoinChannel);
		GameHost.Click("LobbyMainNew/chatButton");
		// The tabs answer once they have started.
		GameHost.Frames(2);
		GameHost.Click(GuildTab);
		GameHost.Click(ChatTab);
	}

	static ChatList List(ChatUI.ChatMode mode)
	{
		return ChatUI.instance.chatObjects[(int)mode]._chatList;
	}

	// The chat lines that a tab's list shows.
	static string[] Lines(ChatUI.ChatMode mode)
	{
		return List(mode).GetComponentsInChildren<ChatNormal>().Select(c => c._chat.text).ToArray();
	}

	// The system lines of the chat tab's list (the channel notices, announcements).
	static string[] SystemLines()
	{
		return List(ChatUI.ChatMode.All).GetComponentsInChildren<ChatListItem>()
			.Select(i => string.Concat(i.GetComponentsInChildren<UILabel>().Select(l => l.text))).ToArray();
	}

	[Fact]
	public void LineTypedInTheChatTabComesBackIntoTheList()
	{
		OpenChat();
		GameHost.Type(Input, "Hello from the chat tab");
		GameHost.RunUntil(() => Lines(ChatUI.ChatMode.All).Contains("Hello from the chat tab"));
		// The field is cleared for the next line.
		Assert.Equal(string.Empty, UnityEngine.GameObject.Find(Input).GetComponent<UIInput>().value);
		Assert.Null(GameHost.Popup);
		Assert.Empty(GameHost.exceptions);
	}

	// The chat tab masks the banned words (text/data/TB_M_BAN_WORD.txt) before it sends: the first
	// letter as typed, then a '#' a letter, whatever the case, every time the word appears.
	[Theory]
	[InlineData("a badword here", "a b###### here")]
	[InlineData("BADWORD, Badword", "B######, B######")]
	public void BannedWordsAreMaskedBeforeTheLineIsSent(string typed, string shown)
	{
		OpenChat();
		GameHost.Type(Input, typed);
		GameHost.RunUntil(() => Lines(ChatUI.ChatMode.All).Contains(shown));
		Assert.DoesNotContain(typed, Lines(ChatUI.ChatMode.All));
	}

	// With normal chat off (the option's 1, a new player's setting) the players' lines that come
	// back are dropped and announcements (ANNO, CHAT24) still shown; touching the chat tab turns
	// normal chat on again.
	[Fact]
	public void NormalChatOffDropsPlayersLinesUntilTheChatTabIsTouched()
	{
		OpenChat();
		Monster.TManager<GameConfig>.Instance.normalChatting = 1;
		int notices = SystemLines().Count(l => l == "notice");
		GameHost.Type(Input, "line while chat is off");
		ChatUI.SendChat("ANNO", "notice");
		// The server answers in order: the line came back before the announcement.
		GameHost.RunUntil(() => SystemLines().Count(l => l == "notice") > notices);
		Assert.DoesNotContain("line while chat is off", Lines(ChatUI.ChatMode.All));

		GameHost.Click(GuildTab);
		GameHost.Click(ChatTab);
		Assert.Equal(0, Monster.TManager<GameConfig>.Instance.normalChatting);
		GameHost.Type(Input, "line once chat is on");
		GameHost.RunUntil(() => Lines(ChatUI.ChatMode.All).Contains("line once chat is on"));
	}

	// An announcement of a single character shows that character.
	[Fact]
	public void OneLetterAnnouncementIsShown()
	{
		OpenChat();
		ChatUI.SendChat("ANNO", "!");
		GameHost.RunUntil(() => SystemLines().Contains("!"));
	}

	// The chat tab's filter boxes, both ticked at first: without the normal chat box the players'
	// lines go and the system lines (the channel's notice) stay; without the system box, the reverse.
	[Fact]
	public void FilterBoxesShowOnlyTheirKindOfLines()
	{
		const string Filter = "ChatUI(Clone)/rootCamera/chatAll/filter/";
		OpenChat();
		GameHost.Type(Input, "line to filter");
		GameHost.RunUntil(() => Lines(ChatUI.ChatMode.All).Contains("line to filter"));
		try
		{
			GameHost.Click(Filter + "normal");
			Assert.Empty(Lines(ChatUI.ChatMode.All));
			Assert.NotEmpty(SystemLines());
			GameHost.Click(Filter + "normal");
			GameHost.Click(Filter + "system");
			Assert.Contains("line to filter", Lines(ChatUI.ChatMode.All));
			Assert.Empty(SystemLines());
		}
		finally
		{
			foreach (UICustomCheckbox box in List(ChatUI.ChatMode.All)._checkBox)
				box.isChecked = true;
		}
	}

	// The chat tab's channel button opens the channel list: a row for each group of 100 channels of
	// the server list's (1 to 1000) and the current group's channels. A group's row shows its
	// channels, a channel's row joins that channel (the chat server's JoinChannelResult): the list
	// closes and the window's label shows it. The closed list keeps no hold on the back key, which
	// closes the chat window; opened again, the list is what the back key closes.
	[Fact]
	public void ChannelPickedFromTheListIsJoined()
	{
		const string List = "ChatUI(Clone)/channelInfoCamera", Button = "ChatUI(Clone)/rootCamera/buttonChannel";
		OpenChat();
		GameHost.Click(Button);
		ChatChannelSelect select = UnityEngine.GameObject.Find(List).GetComponent<ChatChannelSelect>();
		Assert.Equal(10, select.groupGrid.GetItemCount());
		Assert.Equal(100, select.channelGrid.GetItemCount());
		GameHost.Click(List + "/groupPanel/groupGrid/ChatChannelGroupSlot#2");
		Assert.Equal("101", GameHost.Label(List + "/channelPanel/channelGrid/ChatChannelSlot/label"));
		GameHost.Click(List + "/channelPanel/channelGrid/ChatChannelSlot#50");
		Assert.False(GameHost.Active(List));
		GameHost.RunUntil(() => ChatUI.instance.chatClient.CurChannelIndex == 150);
		Assert.Equal("150", GameHost.Label("ChatUI(Clone)/rootCamera/channelLabel"));

		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(2);
		Assert.False(GameHost.Active("ChatUI(Clone)/rootCamera"));
		GameHost.Click("LobbyMainNew/chatButton");
		GameHost.Click(Button);
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(2);
		Assert.False(GameHost.Active(List));
		Assert.True(GameHost.Active("ChatUI(Clone)/rootCamera"));
		Assert.Empty(GameHost.exceptions);
	}

	// The guild chat tab of a player without a guild sends nothing and says so (CHAT100).
	[Fact]
	public void GuildTabWithoutAGuildGetsTheCodesMessage()
	{
		// Out of the guild that another test may have left the player in.
		GameHost.ToLobby();
		FriendManager.instance.myData.guildData.gid = 0;
		OpenChat();
		GameHost.Click(GuildTab);
		GameHost.Type("ChatUI(Clone)/rootCamera/chatGuild/input", "hello guild");
		Assert.Equal("CHAT100", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(Lines(ChatUI.ChatMode.Guild));
	}
}
