using Xunit;

namespace EventScreens;

// The burning time schedule, from the world map's burning time icon: the week's burning times
// (getburninghashcode, then getburningmaster), today's shown as its time slots and their events,
// today marked by the login's server time.
public class BurningTimeTests
{
	const string Schedule = "BurningTimeSchedule(Clone)/";

	static void OpenSchedule()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/burningTimeIcon"));
		GameHost.Click("DungeonRegion/burningTimeIcon");
		GameHost.RunUntil(() => GameHost.Label(Schedule + "slot0/timeLabel") == "10:00~12:00");
	}

	[Fact]
	public void TheWorldMapIconShowsTodaysBurningTimes()
	{
		OpenSchedule();

		Assert.Contains(GameHost.requests, r => r == "getburninghashcode sid=" + FriendManager.instance.myData.sid);
		Assert.True(GameHost.Active(Schedule + "today" + (int)System.DateTime.Now.DayOfWeek));
		// The gold event's rate (BURNING_TIME03 in the shipped language table): event_value 100 → 2.
		Assert.Equal("2", GameHost.Label(Schedule + "slot0/label0"));
		Assert.False(GameHost.Active(Schedule + "empty0"));
		Assert.False(GameHost.Active(Schedule + "slot1"));
		Assert.Empty(GameHost.exceptions);
	}

	// The lobby's burning time button names the hours of the loaded schedule's slot that holds the
	// server time (today 10:00 to 12:00, its ends included); outside it, none.
	[Theory]
	[InlineData(12, 0, 10, 12)]
	[InlineData(12, 1, -1, -1)]
	public void TheRunningBurningTimeIsTheSchedulesSlot(int hour, int minute, int start, int end)
	{
		OpenSchedule();
		long serverNow = SharedData.ServerNow;
		SharedData.ServerNow = new System.DateTimeOffset(System.DateTime.Today.AddHours(hour).AddMinutes(minute)).ToUnixTimeSeconds();
		int open = -1, close = -1;
		try
		{
			CommonUtil.ComputeBurningTime(ref open, ref close, 1);
		}
		finally
		{
			SharedData.ServerNow = serverNow;
		}
		Assert.Equal((start, end), (open, close));
	}
}
