using Xunit;

namespace Duel;

// The duel with a friend: a friend list slot's battle button opens the ready screen for the duel,
// whose start sends the duel's start request (the fight itself has no team to load: src fills no
// PvP team for this mode).
public class DuelTests
{
	const string Ok = "PopupUI/rootCamera/okButton", Cancel = "PopupUI/rootCamera/cancelButton";
	const string Slot = "FriendMain/friendList/mainList/MyFriendListSlot";

	[Fact]
	public void DuelWithAFriendIsStartedFromTheFriendList()
	{
		GameHost.ToLobby();
		// The player to befriend is not known yet (another test may have met it).
		FriendManager.instance.RemoveFriend(FriendManager.instance.FindUserData(10002));
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "friend");
		GameHost.RunUntil(() => GameHost.Active("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn"));
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "FRIEND9");
		GameHost.Click(Ok);
		UserData friend = FriendManager.instance.FindUserData(10002);
		int stage = SharedData.stageIndex;
		try
		{
			GameHost.Click("FriendMain/tabs/FRIEND");
			GameHost.Click(Slot + "/battleBtn");
			Assert.True(GameHost.Active("ReadyMain"));
			Assert.False(GameHost.Active("FriendMain"));
			Assert.Equal(GameMode.PvP, SharedData.GetGameMode());
			Assert.Equal(PVP_Mode.Friend, SharedData.pvpMode);
			Assert.Equal("friend", FriendManager.instance.enemyData.nick);

			int sent = GameHost.requests.Count;
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.requests.Count > sent);
			string start = GameHost.requests[sent];
			Assert.StartsWith("friendbattlestart sid=", start);
			Assert.Contains("&fusn=10002&battle_type=1&s1btype=", start);
			Assert.Contains("&s1ctype=1001&", start);
			Assert.Empty(GameHost.exceptions);
			// The stand-in ships no reply (src builds no team for the fight): the code's connection
			// message, closed.
			GameHost.RunUntil(() => GameHost.Popup != null);
			GameHost.Click(Cancel);
		}
		finally
		{
			// The friend list as it was, and no friends screen tab waiting for the duel's end (the
			// screen takes it when it next opens), for the other friend tests.
			FriendManager.instance.RemoveFriend(friend);
			FriendManager.instance.curFriendDuel = -1;
			SharedData.pvpMode = PVP_Mode.Normal;
			SharedData.stageIndex = stage;
		}
	}
}
