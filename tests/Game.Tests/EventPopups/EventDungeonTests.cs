using Xunit;

namespace EventPopups;

// The Christmas and summer events, from the bottom bar's Event page: their popup shows the plays
// left of the event's limit and a button for each of its two stages (the base stage, from the
// version reply's settings, and the next), which opens the ready screen; the fight ends on its result.
// The version reply runs the Christmas event (IsChrismasEvent), so both popups play its stages.
public class EventDungeonTests
{
	const string Popup = "EventDungeonPopup(Clone)/";
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/m_rootObject/CLEAR_DUNGEON/WorldMapButton";

	// The popup of the event at that entry of the Event page, with the plays made so far.
	static void OpenPopup(string entry, string title, int played)
	{
		GameHost.ToLobby();
		FriendManager.instance.myData.event_play_cnt = played;
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/" + entry + "/_labelTitle") == title);
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/" + entry);
		GameHost.RunUntil(() => GameHost.Active(Popup + "stageButton1"));
	}

	[Fact]
	public void TheChristmasDungeonIsFoughtToItsResult()
	{
		OpenPopup("025", "Christmas dungeon", 0);
		GameHost.Click(Popup + "stageButton1");
		GameHost.RunUntil(() => GameHost.Active("ReadyMain/startButton"));
		Assert.False(GameHost.Active("EventDungeonPopup(Clone)"));
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase");
		GameHost.RunUntil(() => GameHost.Active(Result), 30);

		Assert.True(LevelScoreData.instance.isCleared);
		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("stage=90144"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("gameovernew ") && r.Contains("gamekey=stage-90144"));
		GameHost.Click(Result);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
		Assert.Empty(GameHost.exceptions);
	}

	// The first button starts the event's base stage, the second the one after it.
	[Theory]
	[InlineData("stageButton1", 90144)]
	[InlineData("stageButton2", 90145)]
	public void EachButtonStartsItsStage(string button, int stage)
	{
		OpenPopup("026", "Summer dungeon", 0);
		GameHost.Click(Popup + button);
		GameHost.RunUntil(() => GameHost.Active("ReadyMain/startButton"));

		Assert.Equal(stage, SharedData.stageIndex);
		Assert.True(SharedData.bEventDungeonExp);
		Assert.Empty(GameHost.exceptions);
	}

	// The event allows five plays (the login's event_play_limit): the popup shows those left (none
	// below 0), and with none left the stage buttons take no touch.
	[Theory]
	[InlineData(4, "1/5", true)]
	[InlineData(5, "0/5", false)]
	[InlineData(6, "0/5", false)]
	public void TheStagesOpenOnlyWhilePlaysAreLeft(int played, string left, bool open)
	{
		OpenPopup("025", "Christmas dungeon", played);
		GameHost.Frames(1);

		Assert.Equal(left, GameHost.Label(Popup + "m_countLabel"));
		foreach (string button in new[] { "stageButton1", "stageButton2" })
			Assert.Equal(open, UnityEngine.GameObject.Find(Popup + button).GetComponent<UIButton>().isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// Shown again while it is up (as the Event page's entry shows it), the popup still gives the
	// lobby's UI camera its touches back when it closes: the back key closes the Event page, then
	// asks to quit.
	[Fact]
	public void PopupShownTwiceGivesTheLobbyItsTouchesBack()
	{
		OpenPopup("026", "Summer dungeon", 0);
		EventDungeonPopup.instance.ShowPopup();
		GameHost.Click(Popup + "closeButton");
		Assert.False(GameHost.Active("EventDungeonPopup(Clone)"));
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(2);
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(2);
		Assert.Equal("EXIT_CONFIRM", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/cancelButton");
		Assert.Empty(GameHost.exceptions);
	}
}
