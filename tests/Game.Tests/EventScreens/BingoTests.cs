using Xunit;

namespace EventScreens;

// The bingo event, from the bottom bar's Event page: its board shows the keys held and the lines
// full (bingostatus); a key opens the next cell (bingoopen), a cell that fills a line gives its drop,
// and with no key left the server refuses; on the MISSION tab a mission done claims its keys. The
// server keeps the cells opened and the rewards taken: each test starts from a new player and leaves one.
public class BingoTests : System.IDisposable
{
	const string Bingo = "EventBingoPopup(Clone)/";

	public void Dispose() { Items.Manage.NewPlayer(); }

	// The open button, once the last open's effect is over; then until the reply's keys show.
	static void Open(string keys)
	{
		GameHost.RunUntil(() => !GameHost.Active(Bingo + "m_bingoOpenBubble"));
		GameHost.Click(Bingo + "BINGOPage/openButton");
		GameHost.RunUntil(() => GameHost.Label(Bingo + "m_remainKey") == keys);
	}

	// A new player's bingo from the Event page, its 3 keys shown.
	static void Show()
	{
		Items.Manage.NewPlayer();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/003/_labelTitle") == "Bingo");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/003");
		GameHost.RunUntil(() => GameHost.Label(Bingo + "m_remainKey") == "3");
	}

	[Fact]
	public void AKeyOpensACellThatFillsALineForItsDrop()
	{
		Show();
		Assert.Equal("0/4", GameHost.Label(Bingo + "BINGOPage/lineCount1"));

		GameHost.Click(Bingo + "BINGOPage/openButton");
		GameHost.RunUntil(() => GameHost.Active(Bingo + "m_rewardWindow"));

		Assert.Contains(GameHost.requests, r => r == "bingoopen sid=" + FriendManager.instance.myData.sid);
		Assert.Equal("2", GameHost.Label(Bingo + "m_remainKey"));
		Assert.True(GameHost.Active(Bingo + "BINGOPage/cell5"));
		Assert.Equal("1/4", GameHost.Label(Bingo + "BINGOPage/lineCount1"));
		Assert.True(GameHost.Active(Bingo + "BINGOPage/dropStamp1"));
		Assert.Equal("REWARDNAME2 x300", GameHost.Label(Bingo + "m_rewardItemLabel"));
		GameHost.Click(Bingo + "m_rewardWindow/okButton");
		Assert.False(GameHost.Active(Bingo + "m_rewardWindow"));

		// The next cell not yet open (6), which fills no line: no drop.
		Open("1");
		Assert.True(GameHost.Active(Bingo + "BINGOPage/cell6"));
		Assert.Equal("1/4", GameHost.Label(Bingo + "BINGOPage/lineCount1"));
		GameHost.RunUntil(() => !GameHost.Active(Bingo + "m_bingoOpenBubble"));
		Assert.False(GameHost.Active(Bingo + "m_rewardWindow"));
		Open("0");
		Assert.True(GameHost.Active(Bingo + "BINGOPage/cell8"));
		// No key left: the server's refusal, the code's message.
		GameHost.RunUntil(() => !GameHost.Active(Bingo + "m_bingoOpenBubble"));
		GameHost.Click(Bingo + "BINGOPage/openButton");
		GameHost.RunUntil(() => GameHost.Popup != null);
		Assert.Equal("EVENT_BINGO_ERROR1", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Equal(4, GameHost.requests.FindAll(r => r == "bingoopen sid=" + FriendManager.instance.myData.sid).Count);
		Assert.Empty(GameHost.exceptions);
	}

	// The missions of text/data/EventBingoData.txt (missionList.txt's 35001-35003) count the cells
	// opened: after one open the first is done, its claim (getmissionreward) gives a key, the reply's
	// keys (cur_qty) show, and the next open spends it.
	[Fact]
	public void AMissionsRewardGivesAKeyTheNextOpenSpends()
	{
		Show();
		GameHost.Click(Bingo + "BINGOPage/openButton");
		GameHost.RunUntil(() => GameHost.Active(Bingo + "m_rewardWindow"));
		GameHost.Click(Bingo + "m_rewardWindow/okButton");
		GameHost.Click(Bingo + "tabs/MISSION");
		GameHost.RunUntil(() => GameHost.Label(Bingo + "MISSIONPage/slot1/progressLabel") == "1/1");
		Assert.Equal("1/3", GameHost.Label(Bingo + "MISSIONPage/slot2/progressLabel"));
		Assert.Equal("2", GameHost.Label(Bingo + "m_remainKey"));

		GameHost.Click(Bingo + "MISSIONPage/slot1/accomplishObject");
		GameHost.RunUntil(() => GameHost.Label(Bingo + "m_remainKey") == "3");
		Assert.Contains(GameHost.requests, r => r == "getmissionreward sid=" + FriendManager.instance.myData.sid + "&id=35001");
		Assert.Equal("REWARDNAME10008 x1", GameHost.Label(Bingo + "m_rewardItemLabel"));
		Assert.True(GameHost.Active(Bingo + "MISSIONPage/slot1/rewardYObject"));
		GameHost.Click(Bingo + "m_rewardWindow/okButton");
		GameHost.Click(Bingo + "tabs/BINGO");
		Open("2");
		Assert.True(GameHost.Active(Bingo + "BINGOPage/cell6"));
		Assert.Empty(GameHost.exceptions);
	}

	// The key's mark shows the key's tooltip: its name and description from text/data/rewardLocalize.txt.
	[Fact]
	public void TheKeysMarkShowsItsTooltip()
	{
		Show();
		GameHost.Click(Bingo + "m_bingoKeyPosition");
		GameHost.RunUntil(() => GameHost.Active("TooltipUI(Clone)"));
		Assert.Equal("REWARDNAME10008", GameHost.Label("TooltipUI(Clone)/titleLabel"));
		Assert.Equal("REWARDDESC10008", GameHost.Label("TooltipUI(Clone)/descLabel"));
		Assert.Empty(GameHost.exceptions);
	}
}
