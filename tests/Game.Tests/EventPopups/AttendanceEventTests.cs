using Xunit;

namespace EventPopups;

// The attendance event, from the bottom bar's Event page: its popup shows the event's days attended
// (the login's attendance_event_type and attendance_event_cnt) and marks them seen.
public class AttendanceEventTests
{
	const string Popup = "EventAttendancePopupUI(Clone)/";

	[Fact]
	public void TheAttendanceEventShowsTheDaysAttended()
	{
		GameHost.ToLobby();
		FriendManager.instance.myData.attendance_event_new = 1;
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/024/_labelTitle") == "Attendance event");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/024");

		Assert.Equal("ATTENDANCE_EVENT_TITLE_1", GameHost.Label(Popup + "titleLabel"));
		Assert.Equal("2", GameHost.Label(Popup + "countLabel"));
		Assert.Equal(0, FriendManager.instance.myData.attendance_event_new);
		GameHost.Click(Popup + "closeButton");
		Assert.False(GameHost.Active("EventAttendancePopupUI(Clone)"));
		Assert.True(LobbyMainNew.instance.gameObject.activeInHierarchy);
		Assert.Empty(GameHost.exceptions);
	}

	// The lobby's attendance reward popup closes with its close button.
	[Fact]
	public void TheAttendanceRewardPopupCloses()
	{
		GameHost.ToLobby();
		GameHost.Call("LobbyMainNew", "OnClickAttendanceReward");
		GameHost.Click("CombackAttendancePopupUI_New(Clone)/closeButton");
		Assert.False(GameHost.Active("CombackAttendancePopupUI_New(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}
}
