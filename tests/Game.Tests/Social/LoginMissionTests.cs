using Xunit;

namespace Social;

// The missions screen's login tab: the login's counts (3 days, 1 claimed) make days 2 and 3
// claimable; opening the tab claims them through the server and shows a popup for each.
public class LoginMissionTests
{
	[Fact]
	public void LoginRewardsAreClaimedOnTheLoginTab()
	{
		GameHost.ToLobby();
		MyData my = FriendManager.instance.myData;
		Assert.Equal(3, my.acc_login_count);
		Assert.Equal(1, my.acc_login_reward_count);
		MissionPagesTests.OpenMissions();

		int sent = GameHost.requests.Count;
		GameHost.Click("MissionSpecialMain/tabs/Login");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getaccloginreward "));
		Assert.Equal("REWARDNAME2 x5,000", GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Label("FullPopupUI(Clone)/rootCamera/rewardLabel") == "REWARDNAME4 x200");
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		GameHost.Frames(2);

		Assert.False(GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		Assert.Equal(3, my.acc_login_reward_count);
		Assert.False(CommonUtil.isLoginMissionReward());
		Assert.True(GameHost.Active("MissionSpecialMain/loginPage/objectAccSlot/slot3/TakeObj"));
		Assert.False(GameHost.Active("MissionSpecialMain/loginPage/objectAccSlot/slot4/TakeObj"));
		// The redrawn tab has nothing left to claim: no second claim.
		Assert.Single(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getaccloginreward "));
		Assert.Empty(GameHost.exceptions);
	}

	// The tab claims only once the first unclaimed day (of days 1-7) has been logged in; with every
	// day claimed it shows the VVIP attendance in place of the slots.
	[Theory]
	[InlineData(3, 3, false, true)]
	[InlineData(2, 2, false, true)]
	[InlineData(7, 9, false, false)]
	public void LoginTabClaimsOnlyAReachedDay(int claimed, int days, bool claims, bool slotsShown)
	{
		GameHost.ToLobby();
		MyData my = FriendManager.instance.myData;
		int savedDays = my.acc_login_count, savedClaimed = my.acc_login_reward_count;
		my.acc_login_count = days;
		my.acc_login_reward_count = claimed;
		try
		{
			Assert.Equal(claims, CommonUtil.isLoginMissionReward());
			int sent = GameHost.requests.Count;
			MissionPagesTests.OpenMissions();
			GameHost.Click("MissionSpecialMain/tabs/Login");
			GameHost.RunUntil(() => GameHost.Active("MissionSpecialMain/loginPage"));
			GameHost.Frames(2);

			Assert.DoesNotContain(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getaccloginreward "));
			Assert.Equal(slotsShown, GameHost.Active("MissionSpecialMain/loginPage/objectAccSlot"));
			Assert.Equal(!slotsShown, GameHost.Active("MissionSpecialMain/loginPage/objectVVIPAccRoot"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			my.acc_login_count = savedDays;
			my.acc_login_reward_count = savedClaimed;
		}
	}
}
