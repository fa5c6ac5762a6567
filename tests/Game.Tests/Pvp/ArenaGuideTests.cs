using Xunit;

namespace Pvp;

// The grand arena's help (ArenaGuide): the rule button opens it on the page for the arena's page
// (1 the arena and defence, 2 attack), and its close button closes it.
public class ArenaGuideTests
{
	const string Guide = "ArenaGuide(Clone)/";

	[Fact]
	public void RuleButtonOpensTheHelpPageOfTheArenasPage()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/arenaButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/arenaButton");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/Info/_rankLabel") == "12");

		GameHost.Click("ArenaMain/ruleButton");
		Assert.True(GameHost.Active(Guide + "page1"));
		Assert.False(GameHost.Active(Guide + "page2"));
		GameHost.Click(Guide + "closeButton");
		Assert.False(GameHost.Active("ArenaGuide(Clone)"));

		GameHost.Click("ArenaMain/Info/attackButton");
		GameHost.RunUntil(() => GameHost.Active("ArenaMain/AttackList"));
		GameHost.Click("ArenaMain/ruleButton");
		Assert.True(GameHost.Active(Guide + "page2"));
		Assert.False(GameHost.Active(Guide + "page1"));
		GameHost.Click(Guide + "closeButton");
		Assert.True(GameHost.Active("ArenaMain/AttackList"));
		Assert.Empty(GameHost.exceptions);
	}
}
