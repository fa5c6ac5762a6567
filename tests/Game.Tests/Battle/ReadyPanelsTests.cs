using Xunit;

namespace Battle;

// The ready screen's panels (ReadyMain, built by the start program): the team view, the one-shot and
// random items before a fight.
public class ReadyPanelsTests
{
	// A new player's ready screen for the first stage (the world map's stage button and its panel).
	static void Ready()
	{
		GameHost.ToTitle();
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.RunUntil(() => GameHost.Active("ReadyMain"));
	}

	// The team view shows the team's three places; a touch on one opens its character's info.
	[Fact]
	public void TeamViewOpensTheTouchedCharacter()
	{
		Ready();
		Assert.False(GameHost.Active("ReadyMain/pvpMyPartyPanel"));
		Assert.Equal("1", GameHost.Label("ReadyMain/myPartyPanel/characterSlot3/lvLabel"));
		GameHost.Click("ReadyMain/myPartyPanel/characterSlot2");
		GameHost.RunUntil(() => GameHost.Active("CharacterInfoManage(Clone)/setCharacterInfo"));
		Assert.Equal("CHAR_1002", GameHost.Label("CharacterInfoManage(Clone)/setCharacterInfo/nameLabel"));
		Assert.True(GameHost.Active("ReadyMain/myPartyPanel/characterSlot2/selectObject"));
		Assert.Empty(GameHost.exceptions);
	}
}
