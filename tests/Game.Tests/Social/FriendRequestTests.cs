using Xunit;

namespace Social;

// Friends made on the friends screen: a player found by nickname and added ("loner", then sent
// friendship points), and the request of the player who asked ("asker", in the server's friend
// list), accepted or refused. The server's later lists keep what was answered: the tests after
// start from a new player.
public class FriendRequestTests : System.IDisposable
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Asker = "FriendMain/friendList/mainList/MyFriendListSlot";

	public void Dispose() { Items.Manage.NewPlayer(); }

	static void OpenRequests()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => GameHost.Label(Asker + "/nameLabel") == "asker" && !GameHost.Active("ProgressUI/overlay"));
	}

	[Fact]
	public void FoundPlayerIsAdded()
	{
		OpenRequests();
		GameHost.Type("FriendMain/friendList/inputText", "loner");
		GameHost.RunUntil(() => GameHost.Label("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/nameLabel") == "loner");
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "loner");
		GameHost.Click(Ok);
		UserData loner = FriendManager.instance.FindUserData(10004);
		Assert.Equal(FRIEND_STATE.ISFRIEND, loner.buddystate);

		// Friendship points to all reach the friend added: the server names it as sent.
		GameHost.Click("FriendMain/tabs/FRIEND");
		GameHost.Click("FriendMain/friendList/sendallObj");
		Assert.Equal("FRIEND45", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !loner.friendship_sender.IsSendable());

		// The refresh (every 600 s, as a stage's replay asks; here at once) keeps the friend added.
		UserData asker = FriendManager.instance.FindUserData(10005);
		UserDataUpdateUtil.Instance.StartFriendList(new System.Collections.Generic.List<string>(), null, null);
		GameHost.RunUntil(() => FriendManager.instance.FindUserData(10005) != asker);
		Assert.Equal(FRIEND_STATE.ISFRIEND, FriendManager.instance.FindUserData(10004)?.buddystate);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void RequestIsAccepted()
	{
		OpenRequests();
		GameHost.Click(Asker + "/acceptBtn");
		Assert.Equal("asker", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active(Asker));
		Assert.Contains(GameHost.requests, r => r == "acceptfriend sid=" + FriendManager.instance.myData.sid + "&fusn=10005");
		GameHost.Click("FriendMain/tabs/FRIEND");
		Assert.Equal("asker", GameHost.Label(Asker + "/nameLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// The friends' list starts sorted by login time (loner, just added, before asker, whose last login
	// is long past); its name box sorts it by name, its login time box back.
	[Fact]
	public void FriendsAreSortedByNameOrLoginTime()
	{
		OpenRequests();
		GameHost.Click(Asker + "/acceptBtn");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active(Asker));
		GameHost.Type("FriendMain/friendList/inputText", "loner");
		GameHost.RunUntil(() => GameHost.Active("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn"));
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "loner");
		GameHost.Click(Ok);

		GameHost.Click("FriendMain/tabs/FRIEND");
		Assert.Equal("loner", GameHost.Label(Asker + "/nameLabel"));
		GameHost.Click("FriendMain/friendList/sortObj/sortNameCheck");
		Assert.Equal("asker", GameHost.Label(Asker + "/nameLabel"));
		GameHost.Click("FriendMain/friendList/sortObj/sortLoginTimeCheck");
		Assert.Equal("loner", GameHost.Label(Asker + "/nameLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void RequestIsRefused()
	{
		OpenRequests();
		GameHost.Click(Asker + "/deleteBtn");
		Assert.Equal("asker", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active(Asker));
		Assert.Contains(GameHost.requests, r => r == "refusefriend sid=" + FriendManager.instance.myData.sid + "&fusn=10005");
		Assert.Empty(GameHost.exceptions);
	}
}
