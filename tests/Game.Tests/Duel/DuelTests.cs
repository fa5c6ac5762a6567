using Xunit;

namespace Duel;

// The duel with a friend: a friend list slot's battle button opens the ready screen for the duel,
// whose start sends the duel's start request; its answer (the friend's team) loads the PvP scene
// with both teams, the fight ends when the friend's level 1 team is down (a win, well before the
// three-minute clock), and the result screen's button leads back to the lobby.
public class DuelTests
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Slot = "FriendMain/friendList/mainList/MyFriendListSlot";

	[Fact]
	public void DuelWithAFriendIsFoughtToItsResultAndBackToTheLobby()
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
		GameHost.RunUntil(() => GameHost.Popup == "friend");
		GameHost.Click(Ok);
		UserData friend = FriendManager.instance.FindUserData(10002);
		int stage = SharedData.stageIndex;
		try
		{
			GameHost.Click("FriendMain/tabs/FRIEND");
			GameHost.Click(Slot + "/battleBtn");
			Assert.True(GameHost.Active("ReadyMain"));
			Assert.Equal(PVP_Mode.Friend, SharedData.pvpMode);

			int sent = GameHost.requests.Count;
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase_pvp");
			string start = GameHost.requests[sent];
			Assert.StartsWith("friendbattlestart sid=", start);
			Assert.Contains("&fusn=10002&battle_type=1&s1btype=", start);

			// The PvP level manager fights the player's team against the friend's, both named in the HUD.
			GameHost.RunUntil(() => GameHost.Label("HUDManager/enemyName") == "friend");
			Assert.IsType<LevelManager_NewPvP>(LevelManager.instance);
			Assert.Equal(FriendManager.instance.myData.nick, GameHost.Label("HUDManager/myName"));
			Assert.Equal(new long[] { 10201, 10202, 10203 }, LevelManager.instance.GetEnemyAIList().ConvertAll(ai => ai.csn));
			Assert.Equal(3, LevelManager.instance.GetPvPAIList().Count);

			const string lobbyButton = "LevelUIManager/levelClear/PVPFriendResultPanel(Clone)/lobbyButton";
			GameHost.RunUntil(() => GameHost.Active(lobbyButton), 60);
			Assert.True(LevelScoreData.instance.isCleared);
			Assert.All(LevelManager.instance.GetEnemyAIList(), ai => Assert.True(ai.IsDead()));
			GameHost.Click(lobbyButton);
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Empty(GameHost.exceptions);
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
