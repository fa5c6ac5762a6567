using System.Linq;
using Xunit;

namespace Quest;

// The quest screen (text/data/questList.txt: the soul stone quest, missions 18001 to 18003), from the
// mission shortcut: a soul stone put on reports the quest's step done, the lobby's next entry shows
// the step's shortcut, and its button opens the quest on that quest; the step's reward is claimed,
// and its panel's closing goes back to the quest.
public class QuestTests : System.IDisposable
{
	const string Shortcut = "MissionControlShortcutPopupUI(Clone)";

	public void Dispose() { Items.Manage.NewPlayer(); }

	[Fact]
	public void TheStepsShortcutOpensTheQuestAndItsRewardIsClaimed()
	{
		Items.Manage.OpenFirstCharacter();
		GameHost.Click(Items.Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Items.Manage.Info + "/soulStoneUI/itemGrid_/SoulStoneSlot"));
		GameHost.Click(Items.Manage.Info + "/soulStoneUI/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/equipBtn_"));
		GameHost.Click("SoulStoneDescPopupUI(Clone)/equipBtn_");
		GameHost.RunUntil(() => !GameHost.Active("SoulStoneDescPopupUI(Clone)"));

		GameHost.ToLobby();
		GameHost.RunUntil(() => GameHost.Active(Shortcut + "/m_quickButton"));
		Assert.Equal("Guide", GameHost.Label(Shortcut + "/nameLabel"));
		Assert.Equal("Equip a soul stone: done. Come and take your reward.", GameHost.Label(Shortcut + "/descLabel"));

		// The quest's guide shows on its first entry of the day, then the step's reward is claimed.
		UnityEngine.PlayerPrefs.DeleteKey("QUEST_DAILY_ENTER_1");
		int sent = GameHost.requests.Count;
		GameHost.Click(Shortcut + "/m_quickButton");
		GameHost.RunUntil(() => GameHost.Label(Shortcut + "/descLabel") == "Soul stones make your characters stronger.");
		Assert.Equal("Equip a soul stone", GameHost.Label("QuestMain/m_grid/QuestMissionSlot/m_titleLabe"));
		Assert.Equal("Soul stones", FriendManager.instance.myData.selectQuestData.QuestName);
		GameHost.Click(Shortcut + "/m_cancelButton");
		// The step's reward: missionList.txt's 100 crystals.
		GameHost.RunUntil(() => GameHost.Label("QuestMain/m_resultPanel/m_itemName") == "REWARDNAME4 x100");

		Assert.Contains("getmissionreward sid=" + FriendManager.instance.myData.sid + "&id=18002", GameHost.requests.Skip(sent));
		Assert.True(MissionManager.GetMissionData(18002).reward_yn);

		// The panel's closing goes back to the quest, which speaks of its last step done.
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Label(Shortcut + "/descLabel") == "You know your soul stones now.");
		GameHost.RunUntil(() => { UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape); GameHost.Frames(2); return !GameHost.Active(Shortcut); });
		Assert.Empty(GameHost.exceptions);
	}
}
