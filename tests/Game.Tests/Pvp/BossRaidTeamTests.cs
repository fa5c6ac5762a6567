using System.Linq;
using Xunit;

namespace Pvp;

// The boss raid team set in the lobby's own team editor. The web server stand-in answers the
// nickname "Raider" with three level-30 training characters and its raid play info
// (login@nick=Raider.json): the lobby shows the plays left, the editor
// lists only the characters the raid lets in, closing saves the team (saveraiddeck) and the
// lobby's match button takes a touch and leads into the raid, won on the boss's death.
public class BossRaidTeamTests
{
	const string Lobby = "BossRaidLobbyMain";
	const string List = "TeamEditorPopup(Clone)/rootCamera_/characterList/grid/MyCharacterSlot";
	static readonly int stage = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];

	[Fact]
	public void TeamEditorSetsAFitTeamThatWinsTheRaid()
	{
		try
		{
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
			GameHost.GuestLogin();
			GameHost.CreatePlayer("Raider");
			GameHost.RunUntil(GameHost.LobbyIdle, 30);

			GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
			GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
			GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
			GameHost.RunUntil(() => GameHost.requests.Exists(r => r.StartsWith("getraidstatus ")) && GameHost.Active(Lobby));
			Assert.False(BossRaidLobbyMain.instance.m_buttonMatch.isEnabled);
			// The login's raid play info: plays left of the raid's limit.
			Assert.Equal("3/3", GameHost.Label(Lobby + "/m_labelPlayCount"));

			GameHost.Click(Lobby + "/teamEditButton");
			// (Its list tabs start at the next frame, the character tab drawing the list anew.)
			GameHost.Frames(1);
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

			// The stage's boss, spawned by the level, is handed to the boss bar and to the raid; the
			// team fights it (auto battle) until it falls, and the raid ends on its death through the
			// in-game server with the full hit rate.
			BossRaidManager raid = Monster.TManager<BossRaidManager>.Instance;
			GameHost.RunUntil(() => raid.bossAI != null);
			Assert.True(raid.bossAI.IsBoss());
			Assert.True(LevelUIManager.instance.bossHPBar.IsLink(raid.bossAI));
			const string lobbyButton = "LevelUIManager/levelClear/RaidResultPanel2(Clone)/lobbyButton";
			GameHost.RunUntil(() => GameHost.Active(lobbyButton), 40);
			Assert.True(raid.IsBossDead());
			Assert.False(raid.IsPlayerAllDead());
			Assert.Equal(100, raid.GetBossHPHitRate());
			GameHost.Click(lobbyButton);
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToTitle();
		}
	}

	// The editor's pet tab lists the player's pets: the one touched is the team's pet, saved with the
	// team (pet_no) and kept as the raid deck's.
	[Fact]
	public void PetTabPicksTheRaidDecksPet()
	{
		try
		{
			SharedData.AllClearBossRaidDeckCSN(stage);
			GameHost.ToLobby();
			GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
			GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
			GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
			GameHost.RunUntil(() => GameHost.Active(Lobby + "/teamEditButton"));
			GameHost.Click(Lobby + "/teamEditButton");
			GameHost.Click("TeamEditorPopup(Clone)/rootCamera_/petTab");
			PetSlot[] pets = TeamEditorPopup.instance.grid.GetComponentsInChildren<PetSlot>();
			Assert.Equal(FriendManager.instance.myData.pet_list.Count(p => p != null), pets.Length);
			long pick = pets[1].csn;
			GameHost.Click("TeamEditorPopup(Clone)/rootCamera_/characterList/grid/PetSlot#2");
			GameHost.Frames(1);
			Assert.Equal(pick, TeamEditorPopup.instance.petSlot.pet.csn);
			GameHost.Click("TeamEditorPopup(Clone)/rootCamera_/closeButton");
			GameHost.RunUntil(() => !GameHost.Active("TeamEditorPopup(Clone)"));
			Assert.Contains(GameHost.requests, r => r.StartsWith("saveraiddeck ") && r.EndsWith("&pet_no=" + pick));
			Assert.Equal(pick, SharedData.GetBossRaidDeckPetCSN(stage));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			SharedData.AllClearBossRaidDeckCSN(stage);
		}
	}
}
