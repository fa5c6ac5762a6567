using Xunit;

namespace Extra;

// A lost stage's result: the failure guide page's recommended team button opens the stage's advice
// (720101's lines of stageMobList.txt), whose close button shuts it.
public class RecommendTeamTests
{
	const string Panel = "LevelUIManager/levelClear/DungeonResultPanel(Clone)", Result = Panel + "/m_rootObject/";

	[Fact]
	public void FailGuideShowsTheRecommendedTeam()
	{
		Battle.FailAdviceTests.LoseToTheGuidePage();

		GameHost.Click(Result + "m_guideRoot/recommendTeamButton");
		Assert.Equal("Characters near level 300", GameHost.Label(Panel + "/m_failRecommend/guide1"));
		Assert.Equal("A pet in the team", GameHost.Label(Panel + "/m_failRecommend/guide4"));
		GameHost.Click(Panel + "/m_failRecommend/closeButton");
		Assert.False(GameHost.Active(Panel + "/m_failRecommend"));
		GameHost.Click(Result + "FAIL_STEP_2/WorldMapButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}
}
