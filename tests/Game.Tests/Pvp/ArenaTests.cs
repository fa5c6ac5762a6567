using Xunit;

namespace Pvp;

// The grand arena: opened from the Battle menu, an opponent picked from the ranking list, and a
// fight started against that player's stored team; it ends when the player's level 1 squad is down
// (a loss to the level 30 one, before the two-minute clock), and the result screen's button leads
// back to the lobby, where the arena then counts an attack less for the day. The server keeps the
// attacks: the test starts from a new player and leaves one.
public class ArenaTests : System.IDisposable
{
	public void Dispose() { Items.Manage.NewPlayer(); }

	// The Battle menu's arena, on its info page.
	static void OpenArena()
	{
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/arenaButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/arenaButton");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/Info/_rankLabel") == "12");
	}

	[Fact]
	public void ArenaFightAgainstTheChosenOpponentEndsInAResultAndBackToTheLobby()
	{
		Items.Manage.NewPlayer();
		OpenArena();
		Assert.Equal("4/5", GameHost.Label("ArenaMain/Info/_countLabel"));

		GameHost.Click("ArenaMain/Info/attackButton");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot/_nickLabel") == "Arena1");
		GameHost.Click("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/AttackList/_teamInfo/slot1/baseSlot/levelLabel") == "Lv.30");
		GameHost.Click("ArenaMain/AttackList/readyButton");
		Assert.Equal("Arena1", GameHost.Label("ArenaMain/Ready/_enemyTeam/_nameLabel"));

		GameHost.Click("ArenaMain/Ready/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase_pvp");
		Assert.Contains(GameHost.requests, r => r.StartsWith("arenabattlestart ") && r.Contains("fusn=9001") && r.Contains("csn1_1=1"));
		// The grand arena's own level manager takes the fight, the opponent named in its HUD.
		GameHost.RunUntil(() => GameHost.Label("HUDManager/enemyName") == "Arena1");
		Assert.IsType<LevelManager_Arena>(LevelManager.instance);
		Assert.Equal(FriendManager.instance.myData.nick, GameHost.Label("HUDManager/myName"));

		const string lobbyButton = "LevelUIManager/levelClear/ArenaResultPanel(Clone)/lobbyButton";
		GameHost.RunUntil(() => GameHost.Active(lobbyButton), 40);
		Assert.False(LevelScoreData.instance.isDrawed || LevelScoreData.instance.isCleared);
		Assert.All(LevelManager.instance.GetPvPAIList(), ai => Assert.True(ai.IsDead()));
		GameHost.Click(lobbyButton);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		GameHost.RunUntil(GameHost.LobbyIdle, 30);
		OpenArena();
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/Info/_countLabel") == "3/5");
		Assert.Empty(GameHost.exceptions);
	}
}
