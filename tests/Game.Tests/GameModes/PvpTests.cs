using System.Linq;
using UnityEngine;
using Xunit;

namespace GameModes;

// The PvP page: the Battle menu's PvP button opens the games screen on its PvP page, which asks
// for the player's PvP rank and shows it, with the rank list.
public class PvpTests
{
	static void OpenPvpPage()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/pvpButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/pvpButton");
		GameHost.RunUntil(() => GameHost.Label("GamesMain/PVP/ratingLabel") == "1,350");
	}

	// The rank list's rows as "rank nick score".
	static string[] Rows()
	{
		return GameObject.Find("GamesMain/PVP/scrollView/pvpRankList").GetComponentsInChildren<Scenes.PvpRankRow>()
			.Select(r => r.rankLabel.text + " " + r.nickLabel.text + " " + r.scoreLabel.text).ToArray();
	}

	[Fact]
	public void PvpPageShowsTheRankTheServerGives()
	{
		OpenPvpPage();
		Assert.Contains(GameHost.requests, r => r.StartsWith("getpvprank "));
		Assert.Equal("12", GameHost.Label("GamesMain/PVP/rankLabel"));
		Assert.Equal("LOBBY36(2.5%)", GameHost.Label("GamesMain/PVP/rankStaticLabel"));
		Assert.Equal("5", GameHost.Label("GamesMain/PVP/winLabel"));
		Assert.Equal("2", GameHost.Label("GamesMain/PVP/winStreakLabel"));
		// No last season's rank or plays: no reward.
		Assert.False(GameHost.Active("GamesMain/PVP/rewardButton"));
		// The rank list: the player alone (no friends), ranked 1 with the rating as score.
		const string Row = "GamesMain/PVP/scrollView/pvpRankList/rankRow/";
		GameHost.RunUntil(() => GameHost.Label(Row + "nickLabel") == FriendManager.instance.myData.nick);
		Assert.Equal("1", GameHost.Label(Row + "rankLabel"));
		Assert.Equal("1,350", GameHost.Label(Row + "scoreLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// The list's boxes: the global box asks for the first page of the ranks, where the player's own
	// row stands at the rank and rating of its getpvprank; the around-me box asks for the ranks
	// around it (five above, five below); the friends box lists the friends' ranks again.
	[Fact]
	public void RankBoxesSwitchBetweenGlobalAroundMeAndFriendsRanks()
	{
		OpenPvpPage();
		GameHost.RunUntil(() => Rows().Length == 1);
		string me = FriendManager.instance.myData.nick;

		GameHost.Click("GamesMain/PVP/rankTabs/totalRankCheckbox");
		GameHost.RunUntil(() => Rows().Length > 1);
		Assert.Contains(GameHost.requests, r => r.StartsWith("getpvpranklist ") && r.EndsWith("&page=1&type=1"));
		string[] rows = Rows();
		Assert.Equal(17, rows.Length);
		Assert.Equal("1 Ace 2,400", rows[0]);
		Assert.Equal("12 " + me + " 1,350", rows[11]);

		GameHost.Click("GamesMain/PVP/viewTabs/myRankCheckbox");
		GameHost.RunUntil(() => Rows().Length == 11);
		Assert.Contains(GameHost.requests, r => r.StartsWith("getpvpranklistaroundme "));
		Assert.Equal("7 Gale 1,650", Rows()[0]);
		Assert.Equal("12 " + me + " 1,350", Rows()[5]);

		GameHost.Click("GamesMain/PVP/rankTabs/friendRankCheckbox");
		GameHost.RunUntil(() => Rows().Length == 1);
		Assert.Equal("1 " + me + " 1,350", Rows()[0]);
		Assert.Empty(GameHost.exceptions);
	}

	// Last season's reward: Veteran's getpvprank gives a last season's rank with its reward not
	// taken, so the page shows the reward button; it asks getpvpreward, whose reward (300 crystals)
	// joins the mailbox's OTHER tab, and hides. The next getpvprank (the lobby loaded again after a
	// new login) reports it taken: no button.
	[Fact]
	public void LastSeasonsRewardIsTakenOnce()
	{
		try
		{
			GameHost.NamedPlayer("Veteran");
			for (int visit = 0; visit < 2; visit++)
			{
				int sent = GameHost.requests.Count;
				GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
				GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/pvpButton"));
				GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/pvpButton");
				GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("getpvprank ")) >= 0 && GameHost.Label("GamesMain/PVP/ratingLabel") == "1,350");
				GameHost.Frames(2);
				Assert.Equal(visit == 0, GameHost.Active("GamesMain/PVP/rewardButton"));
				if (visit == 1)
					break;
				GameHost.Click("GamesMain/PVP/rewardButton");
				GameHost.RunUntil(() => !GameHost.Active("GamesMain/PVP/rewardButton"));
				Assert.Contains("getpvpreward sid=" + FriendManager.instance.myData.sid, GameHost.requests.Skip(sent));
				GameHost.Click("LobbyMainNew/_buttonMessage");
				GameHost.RunUntil(() => GameHost.Active("MessageUI(Clone)/tabs/OTHER"));
				GameHost.Click("MessageUI(Clone)/tabs/OTHER");
				GameHost.RunUntil(() => GameObject.Find("MessageUI(Clone)/grid").GetComponentsInChildren<UILabel>().Any(l => l.name == "m_labelName" && l.text == "REWARDNAME4 x300"));
				GameHost.ToLobby();
			}
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
