using Xunit;

namespace Events2;

// The O/X quiz event, from the bottom bar's Event page: the day's question and the answers given
// (eventoxquizstatus); an answer goes to the server (eventoxquizanswer), which judges it: a right
// one earns points and a reward, a wrong one nothing.
public class OXQuizTests
{
	const string Quiz = "EventOXQuizPopup(Clone)/";

	[Theory]
	[InlineData("buttonO", 1, "OXQUIZ_RIGHT", "10")]
	[InlineData("buttonX", 0, "OXQUIZ_WRONG", "0")]
	public void AnAnswerIsJudgedByTheServer(string button, int answer, string result, string points)
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/022/_labelTitle") == "OX quiz");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/022");
		GameHost.RunUntil(() => GameHost.Label(Quiz + "countLabel") == "0/3");
		Assert.Equal("OXQUIZ_Q1", GameHost.Label(Quiz + "questionLabel"));

		GameHost.Click(Quiz + button);
		GameHost.RunUntil(() => GameHost.Label(Quiz + "resultLabel") == result);

		Assert.Contains(GameHost.requests, r => r == "eventoxquizanswer sid=" + FriendManager.instance.myData.sid + "&quiz_id=1&answer=" + answer);
		Assert.Equal("1/3", GameHost.Label(Quiz + "countLabel"));
		Assert.Equal(points, GameHost.Label(Quiz + "pointLabel"));
		Assert.Equal("OXQUIZ_Q2", GameHost.Label(Quiz + "questionLabel"));
		Assert.Equal(answer == 1, GameHost.Active("FullPopupUI(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}
}
