using UnityEngine;
using Xunit;

namespace GameModes;

// The daily dungeon's rules: only the week days the server opened today can be picked; a slot's
// stage is 80001 + 100 * week day + difficulty; a start the server refuses (no entries left) gets
// the server's reason as the message and stays on the ready screen.
public class DailyDungeonRuleTests
{
	static void OpenDaily()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/dailyDungeonButton");
		GameHost.RunUntil(() => GameHost.Active("DailyDungeonMain"));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	[InlineData(7, false)]
	public void OnlyTheWeekDaysOpenTodayCanBePicked(int day, bool open)
	{
		OpenDaily();
		Assert.Equal(open, GameObject.Find("DailyDungeonMain/weekday" + day).GetComponent<UIButton>().isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	[Theory]
	[InlineData("modeEasy", 80101)]
	[InlineData("modeNormal", 80102)]
	public void ASlotStartsTheStageOfItsDayAndDifficulty(string slot, int stage)
	{
		OpenDaily();
		GameHost.Click("DailyDungeonMain/weekday1");
		GameHost.Click("DailyDungeonMain/" + slot);
		Assert.True(GameHost.Active("ReadyMain"));
		Assert.Equal(stage, SharedData.stageIndex);
		Assert.Equal(LobbyScene.DailyDungeon, SharedData.enterSubScene);
		Assert.Empty(GameHost.exceptions);
	}

	// A shut difficulty's lock covers its slot: a touch there starts nothing.
	[Fact]
	public void ALockedSlotTakesNoTouch()
	{
		OpenDaily();
		Assert.False(Touch.Click("DailyDungeonMain/modeHard"));
		Assert.False(GameHost.Active("ReadyMain"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void AStartTheServerRefusesShowsItsReason()
	{
		OpenDaily();
		GameHost.Click("DailyDungeonMain/modeNormal");
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Popup != null);
		Assert.Equal("not-enough-daily", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Equal("lobby_main", GameHost.Scene);
		Assert.True(GameHost.Active("ReadyMain"));
		Assert.Empty(GameHost.exceptions);
	}
}
