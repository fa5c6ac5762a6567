using Xunit;

namespace EventPopups;

// The O/X quiz event, from the bottom bar's Event page: the day's question and the answers given
// (eventoxquizstatus); an answer goes to the server (eventoxquizanswer), which judges it: a right
// one earns points and a reward, a wrong one nothing; either moves on to the next question and
// counts the day's answers. The server keeps them: the test starts from a new player and leaves one.
public class OXQuizTests : System.IDisposable
{
	const string Quiz = "EventOXQuizPopup(Clone)/";

	public void Dispose() { Items.Manage.NewPlayer(); }

	// An answer, until the server's verdict shows.
	static void Answer(string button, string result)
	{
		GameHost.Click(Quiz + button);
		GameHost.RunUntil(() => GameHost.Label(Quiz + "resultLabel") == result);
	}

	[Fact]
	public void AnAnswerIsJudgedByTheServer()
	{
		Items.Manage.NewPlayer();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/022/_labelTitle") == "OX quiz");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/022");
		GameHost.RunUntil(() => GameHost.Label(Quiz + "countLabel") == "0/3");
		Assert.Equal("OXQUIZ_Q1", GameHost.Label(Quiz + "questionLabel"));

		Answer("buttonO", "OXQUIZ_RIGHT");
		Assert.Contains(GameHost.requests, r => r == "eventoxquizanswer sid=" + FriendManager.instance.myData.sid + "&quiz_id=1&answer=1");
		Assert.Equal("1/3", GameHost.Label(Quiz + "countLabel"));
		Assert.Equal("10", GameHost.Label(Quiz + "pointLabel"));
		Assert.Equal("OXQUIZ_Q2", GameHost.Label(Quiz + "questionLabel"));
		Assert.True(GameHost.Active("FullPopupUI(Clone)"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");

		Answer("buttonX", "OXQUIZ_WRONG");
		Assert.Contains(GameHost.requests, r => r == "eventoxquizanswer sid=" + FriendManager.instance.myData.sid + "&quiz_id=2&answer=0");
		Assert.Equal("2/3", GameHost.Label(Quiz + "countLabel"));
		Assert.Equal("10", GameHost.Label(Quiz + "pointLabel"));
		Assert.Equal("OXQUIZ_Q3", GameHost.Label(Quiz + "questionLabel"));
		Assert.False(GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Empty(GameHost.exceptions);
	}
}
