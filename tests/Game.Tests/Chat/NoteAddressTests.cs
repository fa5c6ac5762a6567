using Xunit;

namespace Chat;

// The note writing popup's address list (ChatAddressList): its friends tab lists the player's
// friends ("asker", once its request is accepted), its guild tab the guild's members (none for a
// player in no guild); a row picked fills the note's receiver and closes the list. The server keeps
// the friend accepted: the test starts from a new player and leaves one.
public class NoteAddressTests : System.IDisposable
{
	const string List = "ChatAddressList(Clone)/";

	public void Dispose() { Items.Manage.NewPlayer(); }

	[Fact]
	public void AFriendPickedFromTheAddressListIsTheReceiver()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => GameHost.Label("FriendMain/friendList/mainList/MyFriendListSlot/nameLabel") == "asker" && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("FriendMain/friendList/mainList/MyFriendListSlot/acceptBtn");
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.FindUserData(10005)?.buddystate == FRIEND_STATE.ISFRIEND);
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("FriendMain"));

		GameHost.Click("LobbyMainNew/chatButton");
		GameHost.Frames(2);
		GameHost.Click("ChatUI(Clone)/rootCamera/tabMessage");
		GameHost.Click("ChatUI(Clone)/rootCamera/chatMessage/writeButton");
		GameHost.RunUntil(() => GameHost.Active("ChatWriteMessage(Clone)"));
		GameHost.Click("ChatWriteMessage(Clone)/addressButton");
		GameHost.RunUntil(() => GameHost.Active(List + "_grid/ChatAddressSlot"));
		Assert.Equal("asker", GameHost.Label(List + "_grid/ChatAddressSlot/_nickNameLabel"));
		GameHost.Click(List + "tabs/guild");
		GameHost.Frames(2);
		Assert.False(GameHost.Active(List + "_grid/ChatAddressSlot"));
		GameHost.Click(List + "tabs/friend");
		GameHost.Frames(2);

		GameHost.Click(List + "_grid/ChatAddressSlot");
		GameHost.Frames(2);
		Assert.False(GameHost.Active("ChatAddressList(Clone)"));
		Assert.Equal("asker", UnityEngine.GameObject.Find("ChatWriteMessage(Clone)/receiverInput").GetComponent<UIInput>().value);
		// The write popup holds the touches until it closes.
		GameHost.Click("ChatWriteMessage(Clone)/closeButton");
		Assert.Empty(GameHost.exceptions);
	}
}
