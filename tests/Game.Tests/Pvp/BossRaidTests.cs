using System.Linq;
using Xunit;

namespace Pvp;

// The boss raid: its lobby opened from the Challenge menu, matching through the match server
// (the real-time server stand-in) into the raid's in-game server and its battle scene.
public class BossRaidTests
{
	const string Lobby = "BossRaidLobbyMain";
	static readonly int stage = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];

	static void OpenRaidLobby()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
		GameHost.RunUntil(() => GameHost.requests.Exists(r => r.StartsWith("getraidstatus ")) && GameHost.Active(Lobby));
		GameHost.Frames(2);
	}

	[Fact]
	public void TeamlessPlayerCannotStartMatching()
	{
		SharedData.AllClearBossRaidDeckCSN(stage);
		OpenRaidLobby();
		Assert.Equal("BOSSRAID_BOSS_" + stage, GameHost.Label(Lobby + "/m_labelDetailName"));
		Assert.True(GameHost.Active(Lobby + "/emptyTeamObj"));
		Assert.False(BossRaidLobbyMain.instance.m_buttonMatch.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// A raid team needs characters of level 30 and of a training, 7-star immortal or beyond kind:
	// a kept team of others is refused with the code's message and cleared on the server.
	[Fact]
	public void UnfitTeamIsRefusedAndCleared()
	{
		SharedData.SetBossRaidDeck(stage, 1, 2, 4, 0);
		OpenRaidLobby();
		GameHost.RunUntil(() => GameHost.Popup == "LOBBY_BOSSRAID_ERROR2");
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active(Lobby + "/emptyTeamObj"));
		Assert.Contains(GameHost.requests, r => r == "saveraiddeck sid=" + FriendManager.instance.myData.sid + "&stage_id=" + stage);
		Assert.False(SharedData.IsBossRaidDeckReady(stage));
		Assert.False(BossRaidLobbyMain.instance.m_buttonMatch.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// Matching, as the lobby starts it once the server allows the raid: the match server (the
	// real-time stand-in) matches the player and sends it on to the raid's in-game server, where
	// the player logs in, is made the room's super peer, and the raid starts with the raid team.
	[Fact]
	public void MatchingLeadsThroughTheRealtimeServerIntoTheRaid()
	{
		SharedData.AllClearBossRaidDeckCSN(stage);
		OpenRaidLobby();
		SharedData.SetBossRaidDeck(stage, 4, 2, 1, 0);
		BossRaidLobbyMain.instance.matchPopup.StartMatching();
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase_raid", 40);
		Assert.Contains(GameHost.requests, r => r.StartsWith("startraid ") && r.Contains("stage=" + stage));
		Assert.IsType<LevelManager_BossRaid>(LevelManager.instance);

		GameHost.RunUntil(() => LevelManager.instance.isControlEnabled());
		Assert.True(BossRaidClient.IsConnectInGameServer());
		Assert.True(Monster.TManager<BossRaidClient>.Instance.isSuperPeer);
		Assert.Contains(Monster.TManager<BossRaidManager>.Instance.players, p => p.usn == FriendManager.instance.myData.usn);
		Assert.Equal(4, LevelManager.instance.GetMyPlayerAI().csn);

		// Hits are gathered and sent together; the room's running total comes back as the
		// player's damage, which the raid's ranking goes by.
		BossRaidClient client = Monster.TManager<BossRaidClient>.Instance;
		client.StackInGameAddDamage(120);
		client.StackInGameAddDamage(80);
		GameHost.RunUntil(() => Monster.TManager<BossRaidManager>.Instance.GetMyPlayerData().damage == 200);
		Assert.Empty(GameHost.exceptions);
		Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
	}

	// The raid lobby's match started (the deck of csns 4, 2 and 1), to the fight's control.
	static void StartRaid()
	{
		SharedData.AllClearBossRaidDeckCSN(stage);
		OpenRaidLobby();
		SharedData.SetBossRaidDeck(stage, 4, 2, 1, 0);
		BossRaidLobbyMain.instance.matchPopup.StartMatching();
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase_raid", 40);
		GameHost.RunUntil(() => LevelManager.instance.isControlEnabled());
	}

	// The raid's clock running out kills the party; the last death ends the raid through the
	// in-game server with the boss alive, and the result screen's button leads back to the lobby.
	[Fact]
	public void RaidClockRunningOutEndsInAResultAndBackToTheLobby()
	{
		StartRaid();

		LevelManager.instance.SetBattleTimer(1f);
		const string lobbyButton = "LevelUIManager/levelClear/RaidResultPanel2(Clone)/lobbyButton";
		GameHost.RunUntil(() => GameHost.Active(lobbyButton));
		Assert.True(Monster.TManager<BossRaidManager>.Instance.IsPlayerAllDead());
		Assert.False(Monster.TManager<BossRaidManager>.Instance.IsBossDead());
		GameHost.Click(lobbyButton);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}

	// The lobby's plays left (a new guest's login holds the raid play info: 3 of 3) follow the raids
	// started: back from one, the raid status says one play is gone.
	[Fact]
	public void PlayedRaidIsCountedInTheLobby()
	{
		try
		{
			GameHost.ToTitle();
			SharedData.AllClearBossRaidDeckCSN(stage);
			OpenRaidLobby();
			Assert.Equal("3/3", GameHost.Label(Lobby + "/m_labelPlayCount"));
			SharedData.SetBossRaidDeck(stage, 4, 2, 1, 0);
			BossRaidLobbyMain.instance.matchPopup.StartMatching();
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase_raid", 40);
			GameHost.RunUntil(() => LevelManager.instance.isControlEnabled());
			LevelManager.instance.SetBattleTimer(1f);
			GameHost.RunUntil(() => GameHost.Active("LevelUIManager/levelClear/RaidResultPanel2(Clone)/lobbyButton"));
			GameHost.Click("LevelUIManager/levelClear/RaidResultPanel2(Clone)/lobbyButton");
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");

			int sent = GameHost.requests.Count;
			OpenRaidLobby();
			GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("getraidstatus ")) >= 0 && !GameHost.Active("ProgressUI/overlay"));
			GameHost.Frames(5);
			Assert.Equal("2/3", GameHost.Label(Lobby + "/m_labelPlayCount"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
		}
	}

	// Leaving the fight from its pause panel (BOSSRAID_ERROR_INGAME_2, OK): raidoverfailed's reply
	// gives the raid's kept play count (one raid started), and the player goes where the button
	// says: exitButton to the raid lobby (2 of 3 plays left), mainlobbyButton to the lobby's main screen.
	[Theory]
	[InlineData("exitButton", true)]
	[InlineData("mainlobbyButton", false)]
	public void RaidIsLeftFromThePausePanel(string button, bool toRaidLobby)
	{
		try
		{
			GameHost.ToTitle();
			StartRaid();
			GameHost.Click("LevelUIManager/pauseButton");
			GameHost.Click("LevelUIManager/pausePanel/" + button);
			Assert.Equal("BOSSRAID_ERROR_INGAME_2", GameHost.Popup);
			int sent = GameHost.requests.Count;
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && GameHost.LobbyIdle() || GameHost.Active(Lobby + "/m_labelPlayCount"), 30);

			Assert.Contains("raidoverfailed sid=" + FriendManager.instance.myData.sid + "&gamekey=raid-" + stage, GameHost.requests.Skip(sent));
			Assert.Equal(1, FriendManager.instance.myData.GetRaidPlayInfo(stage).raid_play_count);
			Assert.Equal(toRaidLobby, GameHost.Active(Lobby));
			if (toRaidLobby)
				GameHost.RunUntil(() => GameHost.Label(Lobby + "/m_labelPlayCount") == "2/3");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
		}
	}
}
