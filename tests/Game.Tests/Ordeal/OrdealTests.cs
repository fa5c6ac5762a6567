using Xunit;

namespace Ordeal;

// The ordeal island opened from the lobby (challenge menu) shows the round the server gives; its
// ready button and the ready screen's start fight that round's stage to the ordeal result, whose
// button leads back to the lobby.
public class OrdealTests
{
	const string Result = "LevelUIManager/levelClear/OrdealIslandResultPanel(Clone)/lobbyButton";

	[Fact]
	public void OrdealRoundIsFoughtToItsResultAndBackToTheLobby()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/ordealButton");
		// Round 1 of the server's stage list: its first stage, a normal island.
		GameHost.RunUntil(() => GameHost.Label("OrdealMain/m_stageInfoTitle") == "1.ORDEAL_STAGE1");
		Assert.Equal("ORDEAL_01", GameHost.Label("OrdealMain/m_levelLabel"));
		Assert.Equal(1310101, SharedData.stageIndex);

		GameHost.Click("OrdealMain/m_readyButton");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result), 30);
		Assert.Contains(GameHost.requests, r => r.StartsWith("ordealislandstart ") && r.Contains("stage=1310101"));
		Assert.True(LevelScoreData.instance.isCleared);

		GameHost.Click(Result);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
