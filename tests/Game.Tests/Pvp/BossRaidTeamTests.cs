using Xunit;

namespace Pvp;

// The boss raid team set in the lobby's own team editor. The web server stand-in answers the
// nickname "Raider" with three level-30 training characters (login@nick=Raider.json): the editor
// lists only the characters the raid lets in, closing saves the team (saveraiddeck) and the
// lobby's match button takes a touch and leads into the raid.
public class BossRaidTeamTests
{
	const string Lobby = "BossRaidLobbyMain";
	const string List = "TeamEditorPopup(Clone)/rootCamera_/characterList/grid/MyCharacterSlot";
	static readonly int stage = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];

	[Fact]
	public void TeamEditorSetsAFitTeamThatCanMatch()
	{
		try
		{
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
			GameHost.GuestLogin();
			GameHost.Type("TitleMain/nicknamePanel/nicknameInput", "Raider");
			GameHost.Click("TitleMain/nicknamePanel/createButton");
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(GameHost.LobbyIdle, 30);

			GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
			GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
			GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
			GameHost.RunUntil(() => GameHost.requests.Exists(r => r.StartsWith("getraidstatus ")) && GameHost.Active(Lobby));
			Assert.False(BossRaidLobbyMain.instance.m_buttonMatch.isEnabled);

			GameHost.Click(Lobby + "/teamEditButton");
			Assert.Equal(3, TeamEditorPopup.instance.grid.GetComponentsInChildren<MyCharacterSlot>().Length);
			for (int i = 1; i <= 3; i++)
			{
				GameHost.Click(List + "#" + i);
				GameHost.Frames(1);
			}
			GameHost.Click("TeamEditorPopup(Clone)/rootCamera_/closeButton");
			GameHost.RunUntil(() => !GameHost.Active("TeamEditorPopup(Clone)"));
			Assert.Contains(GameHost.requests, r => r.StartsWith("saveraiddeck ") && r.EndsWith("&stage_id=" + stage + "&csn1=21&csn2=22&csn3=23&pet_no=0"));
			Assert.True(SharedData.IsBossRaidDeckReady(stage));
			Assert.False(GameHost.Active(Lobby + "/emptyTeamObj"));

			// The match leads into the raid with the editor's team.
			GameHost.Click(Lobby + "/m_buttonMatch");
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase_raid", 40);
			GameHost.RunUntil(() => LevelManager.instance.isControlEnabled());
			Assert.Equal(21, LevelManager.instance.GetMyPlayerAI().csn);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
		}
	}
}
