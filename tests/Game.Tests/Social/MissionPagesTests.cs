using Xunit;

namespace Social;

// The missions screen's weekly and event pages: the weekly count reward (common_data's
// WeeklyCountMissionID, counted by the weekly missions done) and the event missions' list.
public class MissionPagesTests
{
	const string Count = "MissionSpecialMain/countRewardBtn";

	// The count shows as the screen opens on the weekly tab (its count widgets are drawn on opening
	// and after a claim); it is claimed once, then its button takes no touch.
	[Fact]
	public void WeeklyCountRewardIsClaimedOnce()
	{
		Items.Manage.NewPlayer();
		OpenMissions();
		GameHost.Click("MissionSpecialMain/tabs/Weekly");
		GameHost.RunUntil(() => GameHost.Active("MissionSpecialMain/weeklyMissionListGrid/grid/QuestMissionSlot"));
		Assert.Equal("Weekly mission", GameHost.Label("MissionSpecialMain/weeklyMissionListGrid/grid/QuestMissionSlot/m_titleLabe"));
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("MissionSpecialMain"));
		OpenMissions();
		Assert.Equal("1 / 1", GameHost.Label("MissionSpecialMain/countSliderLabel"));

		int sent = GameHost.requests.Count;
		GameHost.Click(Count);
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Contains(Since(sent), r => r.StartsWith("getmissionreward ") && r.EndsWith("&id=2101"));
		Assert.Equal("REWARDNAME4 x100", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		Assert.Equal(100, FriendManager.instance.myData.cash);
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");

		// Taken: the button is off, and a touch claims nothing again.
		Assert.False(UnityEngine.GameObject.Find(Count).GetComponent<UIButton>().isEnabled);
		sent = GameHost.requests.Count;
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Count));
		GameHost.Frames(2);
		Assert.DoesNotContain(Since(sent), r => r.StartsWith("getmissionreward "));
		Assert.Empty(GameHost.exceptions);
		// The server's later lists hold the reward taken: the tests after start from a new player.
		Items.Manage.NewPlayer();
	}

	// The likability gift page's quick link opens the missions on the event tab, listing the event
	// mission (missionList.txt's category 3).
	[Fact]
	public void GiftQuickLinkOpensTheEventMissions()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Event/004"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/004");
		GameHost.RunUntil(() => GameHost.Active("EventLikabilityMain/m_baseUI/m_objectMenuRoot/GIFT") && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("EventLikabilityMain/m_baseUI/m_objectMenuRoot/GIFT");
		GameHost.RunUntil(() => GameHost.Active("EventLikabilityMain/GIFTPanel/normalQuickLink"));

		int sent = GameHost.requests.Count;
		GameHost.Click("EventLikabilityMain/GIFTPanel/normalQuickLink");
		GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getmissionlist ")) && GameHost.Active("MissionSpecialMain/eventPage"));
		Assert.Equal("Event mission", GameHost.Label("MissionSpecialMain/eventPage/eventMissionListGrid/grid/QuestMissionSlot/m_titleLabe"));
		Assert.True(GameHost.Active("MissionSpecialMain/tabs/Event"));
		Assert.False(GameHost.Active("MissionSpecialMain/weeklyMissionListGrid"));
		Assert.Empty(GameHost.exceptions);
	}

	// The missions screen opened from the lobby, once it has its getmissionlist answer (its own flag,
	// which its tabs wait on: the lobby's entry asks the same list, and another reply may hide the wait
	// overlay first).
	internal static void OpenMissions()
	{
		System.Reflection.FieldInfo received = typeof(MissionSpecialMain).GetField("isDataRecevied_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		GameHost.Click("LobbyMainNew/missionSubButton");
		GameHost.RunUntil(() =>
		{
			MissionSpecialMain screen = UnityEngine.Object.FindObjectOfType<MissionSpecialMain>();
			return screen != null && (bool)received.GetValue(screen) && !GameHost.Active("ProgressUI/overlay");
		});
	}

	static System.Collections.Generic.List<string> Since(int sent)
	{
		return GameHost.requests.GetRange(sent, GameHost.requests.Count - sent);
	}
}
