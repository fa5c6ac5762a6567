using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// The boss raid lobby's reward info button shows the raid's drops (text/data/raidStageDropList.txt),
// a grid for each reward grade; its close button shuts it.
public class RaidRewardInfoTests
{
	const string Popup = "BossRaidLobbyRewardInfoPopup(Clone)";

	[Fact]
	public void RewardInfoShowsEachGradesDrops()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
		GameHost.RunUntil(() => GameHost.Active("BossRaidLobbyMain/rewardInfoButton"));
		GameHost.Click("BossRaidLobbyMain/rewardInfoButton");

		// Grade 1 of boss 510001 drops the raid coin and coins, each other grade one thing.
		int[] drops = Enumerable.Range(1, 4).Select(g => GameObject.Find(Popup + "/grade" + g).GetComponentsInChildren<DropListSlot>().Length).ToArray();
		Assert.Equal(new[] { 2, 1, 1, 1 }, drops);
		GameHost.Click(Popup + "/closeButton");
		Assert.False(GameHost.Active(Popup));
		Assert.Empty(GameHost.exceptions);
	}
}
