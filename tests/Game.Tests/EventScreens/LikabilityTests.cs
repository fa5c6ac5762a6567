using Xunit;

namespace EventScreens;

// The likability event, from the bottom bar's Event page: its screen shows the player's state
// (getlikabilityeventstatus); on the gift panel a gift dropped on the character is given
// (getlikabilityeventgift) for likability; the lobby panel's total rank shows the ranks
// (getlikabilityeventrank); the speech panel asks the day's questions (getlikabilityeventspeech); the
// lobby panel claims a level reached (getmissionreward). The server keeps the likability given, the
// questions answered and the rewards taken: each test leaves a new player.
public class LikabilityTests : System.IDisposable
{
	const string Main = "EventLikabilityMain/";
	const string Normal = Main + "GIFTPanel/m_colliderNormal";

	public void Dispose() { Items.Manage.NewPlayer(); }

	// The Event page, the likability event on its lobby panel.
	static void OpenEvent()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/004/_labelTitle") == "Likability");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/004");
		GameHost.RunUntil(() => GameHost.Label(Main + "m_baseUI/m_labelLikabilityLevel") == "EVENT_LIKABILITY_LV_1");
	}

	// The gift panel with the one normal gift held.
	static void OpenGifts()
	{
		OpenEvent();
		GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/GIFT");
		Assert.Equal("x1", GameHost.Label(Main + "GIFTPanel/m_labelCountNormal"));
	}

	[Fact]
	public void AGiftDroppedOnTheCharacterGivesLikability()
	{
		OpenGifts();
		GameHost.Click(Normal);
		GameHost.RunUntil(() => GameHost.Label(Main + "GIFTPanel/m_labelCountNormal") == "x0");

		Assert.Contains(GameHost.requests, r => r == "getlikabilityeventgift sid=" + FriendManager.instance.myData.sid + "&chocolate_type=1");
		Assert.Equal(10, EventLikabilityMain.instance.status.likability_value);
		Assert.Equal("(EVENT_LIKABILITY +10)", GameHost.Label(Main + "m_baseUI/m_messageBottom/m_labelMessage"));
		// With none left the gift takes no touch.
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Normal));
		Assert.Empty(GameHost.exceptions);
	}

	// The event counts likability up to its most: at 0 likability a most of 1 takes the gift, a
	// most of 0 gets the game's at-most message without asking the server.
	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void AGiftNeedsRoomBelowTheMostLikability(int most, bool given)
	{
		OpenGifts();
		int before = CommonData.EventLikabilityRewardMax;
		CommonData.EventLikabilityRewardMax = most;
		try
		{
			int gifts = GameHost.requests.FindAll(r => r.StartsWith("getlikabilityeventgift ")).Count;
			GameHost.Click(Normal);
			if (given)
				GameHost.RunUntil(() => GameHost.Label(Main + "GIFTPanel/m_labelCountNormal") == "x0");
			else
			{
				Assert.Equal("EVENT_LIKABILITY_MAX", GameHost.Popup);
				GameHost.Click("PopupUI/rootCamera/okButton");
			}
			Assert.Equal(given ? gifts + 1 : gifts, GameHost.requests.FindAll(r => r.StartsWith("getlikabilityeventgift ")).Count);
		}
		finally
		{
			CommonData.EventLikabilityRewardMax = before;
		}
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void TotalRankListsTheRanks()
	{
		OpenEvent();
		GameHost.Click(Main + "LOBBYPanel/totalRankButton");
		const string Rank = Main + "LOBBYPanel/m_rankPopup/";
		GameHost.RunUntil(() => GameHost.Label(Rank + "RANKPage/grid/EventLikabilityRankItem/m_labelName") == "friend");
		Assert.Contains(GameHost.requests, r => r == "getlikabilityeventrank sid=" + FriendManager.instance.myData.sid);
		Assert.Equal("120", GameHost.Label(Rank + "RANKPage/grid/EventLikabilityRankItem/m_labelLikability"));
		GameHost.Click(Rank + "tabs/REWARD");
		Assert.True(GameHost.Active(Rank + "REWARDPage"));
		Assert.False(GameHost.Active(Rank + "RANKPage"));
		Assert.Equal("1 10", GameHost.Label(Rank + "REWARDPage/grid/EventLikabilityRewardItem/m_labelRank"));
		GameHost.Click(Rank + "closeButton");
		Assert.False(GameHost.Active(Rank));
		Assert.Empty(GameHost.exceptions);
	}

	// The day's first question (1001: level 1, speech 1 of text/data/eventLikability.txt): an answer
	// sends its likability, the reaction shows, and the next question (1002) follows, whose answer
	// adds to the likability; then the speech panel talks, each time it is shown.
	[Fact]
	public void AnsweredQuestionGivesItsLikability()
	{
		OpenEvent();
		GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/SPEECH");
		const string Speech = Main + "SPEECHPanel/";
		Assert.Equal("Do you like chocolate?", GameHost.Label(Speech + "m_labelSpeech"));
		Assert.Equal("(1/3)", GameHost.Label(Speech + "m_labelQuestionNumber"));
		GameHost.Click(Speech + "m_objectQuestion/answer2");
		GameHost.RunUntil(() => GameHost.Active(Speech + "m_objectAnswerReaction"));
		Assert.Contains(GameHost.requests, r => r == "getlikabilityeventspeech sid=" + FriendManager.instance.myData.sid + "&speech_id=1&reward_likability_value=5");
		Assert.Equal("Oh, I see.", GameHost.Label(Speech + "m_labelSpeech"));
		Assert.Equal("( EVENT_LIKABILITY + 5 )", GameHost.Label(Speech + "m_labelAnswerLikability"));
		Assert.False(GameHost.Active(Speech + "m_objectQuestion/answer1"));
		GameHost.Click(Speech + "m_objectAnswerReaction/nextButton");
		Assert.Equal("Shall we walk?", GameHost.Label(Speech + "m_labelSpeech"));
		Assert.Equal("(2/3)", GameHost.Label(Speech + "m_labelQuestionNumber"));
		GameHost.Click(Speech + "m_objectQuestion/answer1");
		GameHost.RunUntil(() => GameHost.Active(Speech + "m_objectAnswerReaction"));
		Assert.Contains(GameHost.requests, r => r == "getlikabilityeventspeech sid=" + FriendManager.instance.myData.sid + "&speech_id=2&reward_likability_value=10");
		Assert.Equal("Let's go!", GameHost.Label(Speech + "m_labelSpeech"));
		Assert.Equal(15, EventLikabilityMain.instance.status.likability_value);
		// The level bar: the points toward the next level's (missionList.txt's level missions).
		Assert.Equal("(15/30)", GameHost.Label(Main + "m_baseUI/m_labelLikabilityPoint"));
		Assert.Equal(3, EventLikabilityMain.instance.status.speech_id);
		Assert.Equal(2, EventLikabilityMain.instance.status.speech_today_cnt);
		// No question 1003: one of the day's two speeches at random; SPEECH touched again (from the
		// lobby panel) talks each time, the other one.
		GameHost.Click(Speech + "m_objectAnswerReaction/nextButton");
		string[] lines = { "Nice weather today.", "The flowers smell sweet." };
		int shown = System.Array.IndexOf(lines, GameHost.Label(Speech + "m_labelSpeech"));
		Assert.NotEqual(-1, shown);
		for (int i = 1; i <= 3; i++)
		{
			GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/LOBBY");
			GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/SPEECH");
			Assert.Equal(lines[(shown + i) % 2], GameHost.Label(Speech + "m_labelSpeech"));
		}
		Assert.Empty(GameHost.exceptions);
	}

	// The gift and the two questions' better answers make 30 likability, the first level mission's
	// (29001): the lobby panel claims it, its 1,000 coins paid; the event opened again finds it taken
	// (the status's reward_yn) and claims nothing.
	[Fact]
	public void AReachedLevelIsClaimedOnce()
	{
		OpenGifts();
		GameHost.Click(Normal);
		GameHost.RunUntil(() => GameHost.Label(Main + "GIFTPanel/m_labelCountNormal") == "x0");
		GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/SPEECH");
		const string Speech = Main + "SPEECHPanel/";
		GameHost.Click(Speech + "m_objectQuestion/answer1");
		GameHost.RunUntil(() => GameHost.Active(Speech + "m_objectAnswerReaction"));
		GameHost.Click(Speech + "m_objectAnswerReaction/nextButton");
		GameHost.Click(Speech + "m_objectQuestion/answer1");
		GameHost.RunUntil(() => GameHost.Label(Main + "m_baseUI/m_labelLikabilityPoint") == "(30/100)");
		long coins = FriendManager.instance.myData.coin;
		GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/LOBBY");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		string claim = "getmissionreward sid=" + FriendManager.instance.myData.sid + "&id=29001";
		Assert.Contains(GameHost.requests, r => r == claim);
		Assert.Equal("REWARDNAME2 x1,000", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		Assert.Equal(coins + 1000, FriendManager.instance.myData.coin);
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");

		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("EventLikabilityMain"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/004");
		GameHost.RunUntil(() => EventLikabilityMain.instance.status.likability_value == 30 && !GameHost.Active("ProgressUI/overlay"));
		Assert.Single(GameHost.requests.FindAll(r => r == claim));
		Assert.False(GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Empty(GameHost.exceptions);
	}
}
