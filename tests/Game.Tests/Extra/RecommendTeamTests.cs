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
		GameHost.ToLobby();
		SharedData.stageIndex = 720101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled());
		foreach (AI member in LevelManager.instance.GetDeckPlayerAIList())
			if (member != null)
				member.status.hp = 1;
		LevelManager.instance.GetMyPlayerAI().status.hp = 1;
		GameHost.RunUntil(() => GameHost.Active(Result + "FAIL_STEP_1/FailNextButton"), 30);
		GameHost.Click(Result + "FAIL_STEP_1/FailNextButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "m_guideRoot/recommendTeamButton"));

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
