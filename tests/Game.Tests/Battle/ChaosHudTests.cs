using Xunit;

namespace Battle;

// The chaos stage's HUD: once the level is loaded its portrait shows the party's controlled
// character (SetPlayerImages), and the character the control is handed to at the start
// (OnClickPlayerImage, SetChangePlayerImg) is the one it shows.
public class ChaosHudTests
{
	[Fact]
	public void PortraitShowsTheControlledCharacter()
	{
		GameHost.ToLobby();
		SharedData.stageIndex = 1410101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase_pve" && (GameHost.Label("HUDManager/player/playerLevel") ?? "").StartsWith("LV "));

		AI first = LevelManager.instance.GetPlayerAIList()[0];
		Assert.True(HUDManager.instance.player.SameCsn(first.csn));
		Assert.Equal("LV " + first.GetCharacterData().level, GameHost.Label("HUDManager/player/playerLevel"));

		GameHost.RunUntil(() => LevelManager.instance.isControlEnabled());
		Assert.True(HUDManager.instance.player.SameCsn(LevelManager.instance.GetMyPlayerAI().csn));
		Assert.Empty(GameHost.exceptions);
	}
}
