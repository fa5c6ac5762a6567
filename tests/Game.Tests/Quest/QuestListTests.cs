using UnityEngine;
using Xunit;

namespace Quest;

// The quest list (LobbyScene.QuestRequest): the web server stand-in answers the nickname "Quester"
// with the soul stone quest's opening mission done (getmissionlist@nick=Quester.json). The lobby's
// entry shows the new-quest notice, whose link opens the list; a touch on the quest opens the quest
// screen on it, and the back key goes back to the list, then to the lobby's main screen.
public class QuestListTests
{
	const string Slot = "QuestRequestMain/m_grid/QuestRequestSlot";
	const string Notice = "MissionControlShortcutPopupUI(Clone)";

	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		GameHost.Frames(2);
	}

	[Fact]
	public void NewQuestNoticeOpensTheListWhoseQuestOpensTheQuestScreen()
	{
		try
		{
			GameHost.ToTitle();
			PlayerPrefs.DeleteKey("QUEST_FIRST_ENTER_1");
			GameHost.GuestLogin();
			GameHost.CreatePlayer("Quester");
			GameHost.RunUntil(() => GameHost.Label(Notice + "/descLabel") == "QUEST18", 30);
			GameHost.Click(Notice + "/m_linkButton");
			GameHost.RunUntil(() => GameHost.LobbyIdle() && GameHost.Active(Slot), 30);
			Assert.Equal("Soul stones", GameHost.Label(Slot + "/m_labelTitle"));
			Assert.Equal("(0/1)", GameHost.Label(Slot + "/m_labelCount"));

			// The quest screen on the quest, with its first entry's speech and the day's guide (the
			// same text), each closed by the back key.
			GameHost.Click(Slot);
			GameHost.RunUntil(() => GameHost.Active("QuestMain/m_grid/QuestMissionSlot"));
			Assert.Equal("Soul stones", FriendManager.instance.myData.selectQuestData.QuestName);
			GameHost.RunUntil(() => GameHost.Label(Notice + "/descLabel") == "Soul stones make your characters stronger.");
			GameHost.RunUntil(() => { Back(); return !GameHost.Active(Notice); });

			Back();
			Assert.False(GameHost.Active("QuestMain"));
			GameHost.RunUntil(() => GameHost.Active(Slot));
			Back();
			Assert.False(GameHost.Active("QuestRequestMain"));
			Assert.True(GameHost.Active("LobbyMainNew/_gnbCtrl/mainButtons"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
