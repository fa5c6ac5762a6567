using Xunit;

namespace Menus3;

// The bingo event, from the bottom bar's Event page: its board shows the keys held and the lines
// full (bingostatus); a key opens a cell (bingoopen), which fills a line and gives its drop.
public class BingoTests
{
	const string Bingo = "EventBingoPopup(Clone)/";

	[Fact]
	public void AKeyOpensACellThatFillsALineForItsDrop()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/003/_labelTitle") == "Bingo");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/003");
		GameHost.RunUntil(() => GameHost.Label(Bingo + "m_remainKey") == "3");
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
		Assert.Empty(GameHost.exceptions);
	}
}
