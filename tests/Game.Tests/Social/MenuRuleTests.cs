using Xunit;

namespace Social;

// The rules the menu jobs rest on: which notes are refused before or after sending, which daily
// reward boxes claim anything, whom the friend search finds and who may ask a player to be a friend.
public class MenuRuleTests
{
	const string Ok = "PopupUI/rootCamera/okButton";

	static int sent;

	static System.Collections.Generic.List<string> Since()
	{
		return GameHost.requests.GetRange(sent, GameHost.requests.Count - sent);
	}

	// A receiver and a text are needed (spaces alone count as none: CHAT_ERROR02, nothing sent);
	// a receiver the server does not know gets CHAT_ERROR01; the popup stays open to mend the note.
	[Theory]
	[InlineData("", "hello", "CHAT_ERROR02", false)]
	[InlineData("friend", "   ", "CHAT_ERROR02", false)]
	[InlineData("nobody", "hello", "CHAT_ERROR01", true)]
	public void NoteIsRefusedWithTheCodesMessage(string receiver, string text, string message, bool asked)
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/chatButton");
		// The window's tabs answer once they have started; the window keeps its tab across lobby
		// loads: the chat tab first, then the notes.
		GameHost.Frames(2);
		GameHost.Click("ChatUI(Clone)/rootCamera/tabAll");
		GameHost.Click("ChatUI(Clone)/rootCamera/tabMessage");
		GameHost.RunUntil(() => GameHost.Active("ChatUI(Clone)/rootCamera/chatMessage"));
		GameHost.Click("ChatUI(Clone)/rootCamera/chatMessage/writeButton");
		GameHost.Type("ChatWriteMessage(Clone)/receiverInput", receiver);
		GameHost.Type("ChatWriteMessage(Clone)/messageInput", text);

		sent = GameHost.requests.Count;
		GameHost.Click("ChatWriteMessage(Clone)/sendButton");
		GameHost.RunUntil(() => GameHost.Popup != null);
		Assert.Equal(message, GameHost.Popup);
		Assert.Equal(asked, Since().Exists(r => r.StartsWith("notesend ")));
		GameHost.Click(Ok);
		Assert.True(GameHost.Active("ChatWriteMessage(Clone)"));
		// The popup takes the window's touches; the back key closes the window and the popup.
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(2);
		Assert.False(GameHost.Active("ChatWriteMessage(Clone)"));
	}

	// Box n claims daily reward mission n only once it is accomplished and not yet claimed
	// (a new player's mission 1 is, mission 2 is not; the tests run in no fixed order, and others claim
	// mission 1 of the player they leave).
	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void DailyRewardBoxClaimsOnlyAnAccomplishedMission(int box, bool claims)
	{
		Items.Manage.NewPlayer();
		MissionPagesTests.OpenMissions();
		GameHost.Click("MissionSpecialMain/tabs/Daily");

		sent = GameHost.requests.Count;
		GameHost.Click("MissionSpecialMain/dailyPage/reward" + box);
		if (claims)
			GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		else
			GameHost.Frames(5);
		Assert.Equal(claims, Since().Exists(r => r.StartsWith("getmissionreward ")));
		Assert.Equal(claims, MissionManager.GetMissionData(box).reward_yn);
		// The server's later lists hold a reward taken: the tests after start from a new player.
		if (claims)
			Items.Manage.NewPlayer();
	}

	// The friend search finds the players the server holds (the stand-in world's, and the run's own:
	// the player's nickname); any other nickname gets the server's no-user, the code's ERROR90.
	[Theory]
	[InlineData("stranger", null)]
	[InlineData("", null)]
	[InlineData("nobody", "ERROR90")]
	public void FriendSearchFindsOnlyPlayersTheServerHolds(string nick, string message)
	{
		GameHost.ToLobby();
		nick = nick == "" ? FriendManager.instance.myData.nick : nick;
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", nick);
		const string found = "FriendMain/friendList/randomUserList/GameFriendInviteListSlot/nameLabel";
		GameHost.RunUntil(() => GameHost.Popup != null || GameHost.Label(found) == nick);
		Assert.Equal(message, GameHost.Popup);
		if (message != null)
			GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// A refusal that gives an error code and no reason ends in the code's message for a failure
	// without text (ERROR163).
	[Fact]
	public void FriendSearchRefusedWithoutAReasonShowsAMessage()
	{
		string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "WebServerData", "api", "searchuser@nick=noreason.json");
		System.IO.File.WriteAllText(file, "{\"err\":1}");
		try
		{
			GameHost.ToLobby();
			GameHost.Click("LobbyMainNew/friendButton");
			GameHost.RunUntil(() => GameHost.Active("FriendMain"));
			GameHost.Frames(2);
			GameHost.Click("FriendMain/tabs/REQUESTED");
			GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
			sent = GameHost.requests.Count;
			GameHost.Type("FriendMain/friendList/inputText", "noreason");
			GameHost.RunUntil(() => Since().Exists(r => r.StartsWith("searchuser ")));
			GameHost.Frames(10);
			Assert.Empty(GameHost.exceptions);
			Assert.Equal("ERROR163", GameHost.Popup);
			GameHost.Click(Ok);
		}
		finally
		{
			System.IO.File.Delete(file);
		}
	}

	// A guest may not ask a player from the player's info (ERROR19, nothing sent).
	[Fact]
	public void GuestIsRefusedAddingAFriendFromAPlayersInfo()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "loner");
		GameHost.RunUntil(() => GameHost.Label("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/nameLabel") == "loner");
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/visitBtn");
		GameHost.RunUntil(() => GameHost.Label("UserInfoMain/nickLabel") == "loner");

		sent = GameHost.requests.Count;
		GameHost.Click("UserInfoMain/addButton");
		Assert.Equal("ERROR19", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.DoesNotContain(Since(), r => r.StartsWith("addfriend "));
	}

	// Sending friendship points to all with no friend able to take them (none, or all sent to
	// lately) gets FRIEND46 and sends nothing.
	[Fact]
	public void SendAllWithNobodyToSendToIsRefused()
	{
		GameHost.ToLobby();
		foreach (UserData user in FriendManager.instance.GetFriendList())
			user.friendship_sender.StartTime();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/FRIEND");

		sent = GameHost.requests.Count;
		GameHost.Click("FriendMain/friendList/sendallObj");
		Assert.Equal("FRIEND46", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.DoesNotContain(Since(), r => r.StartsWith("sendfriendshippoint "));
	}
}
