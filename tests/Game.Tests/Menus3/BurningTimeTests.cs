using Xunit;

namespace Menus3;

// The burning time schedule, from the world map's burning time icon: the week's burning times
// (getburninghashcode, then getburningmaster), today's shown as its time slots and their events.
public class BurningTimeTests
{
	const string Schedule = "BurningTimeSchedule(Clone)/";

	[Fact]
	public void TheWorldMapIconShowsTodaysBurningTimes()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/burningTimeIcon"));
		GameHost.Click("DungeonRegion/burningTimeIcon");
		GameHost.RunUntil(() => GameHost.Label(Schedule + "slot0/timeLabel") == "10:00~12:00");

		Assert.Contains(GameHost.requests, r => r == "getburninghashcode sid=" + FriendManager.instance.myData.sid);
		Assert.Equal("BURNING_TIME03", GameHost.Label(Schedule + "slot0/label0"));
		Assert.False(GameHost.Active(Schedule + "empty0"));
		Assert.False(GameHost.Active(Schedule + "slot1"));
		Assert.Empty(GameHost.exceptions);
	}
}
