using Xunit;

namespace Pvp2;

// The PvP page: the Battle menu's PvP button opens the games screen on its PvP page, which asks
// for the player's PvP rank and shows it, with the rank list.
public class PvpTests
{
	[Fact]
	public void PvpPageShowsTheRankTheServerGives()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/pvpButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/pvpButton");
		GameHost.RunUntil(() => GameHost.Label("GamesMain/PVP/ratingLabel") == "1,350");
		Assert.Contains(GameHost.requests, r => r.StartsWith("getpvprank "));
		Assert.Equal("12", GameHost.Label("GamesMain/PVP/rankLabel"));
		Assert.Equal("LOBBY36(2.5%)", GameHost.Label("GamesMain/PVP/rankStaticLabel"));
		Assert.Equal("5", GameHost.Label("GamesMain/PVP/winLabel"));
		Assert.Equal("2", GameHost.Label("GamesMain/PVP/winStreakLabel"));
		// The rank list: the player alone (no friends), ranked 1 with the rating as score.
		const string Row = "GamesMain/PVP/scrollView/pvpRankList/rankRow/";
		GameHost.RunUntil(() => GameHost.Label(Row + "nickLabel") == FriendManager.instance.myData.nick);
		Assert.Equal("1", GameHost.Label(Row + "rankLabel"));
		Assert.Equal("1,350", GameHost.Label(Row + "scoreLabel"));
		Assert.Empty(GameHost.exceptions);
	}
}
