using System;
using System.Linq;
using Xunit;

namespace Guild;

// The guild battle's fortresses and the occupation war: its lobby, team, defence and a tile's attack.
public class GuildWarTests : IDisposable
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Ready = "GuildBattleFieldLobby/m_ready", Team = "BattleFieldTeamSettingPopup(Clone)";
	const string Tile = "GuildBattleFieldTilePopup(Clone)";

	// The player comes back as the guest outside a guild, with no war team, off the war's server.
	public void Dispose()
	{
		Monster.TManager<GameConfig>.Instance.isGuestLogined = true;
		FriendManager.instance.myData.guildData = new GuildData();
		SharedData.m_BattleFieldTeamDeck.Clear();
		// As the field's back button leaves it: the field's tiles dropped, off the war's server.
		if (Monster.TManager<GuildBattleFieldManager>.IsCreate())
		{
			Monster.TManager<GuildBattleFieldManager>.Instance.Clear();
			UnityEngine.Object.Destroy(Monster.TManager<GuildBattleFieldManager>.Instance.gameObject);
		}
		UnityEngine.GameObject client = UnityEngine.GameObject.Find("GuildOccupyClient");
		if (client != null)
		{
			client.SendMessage("DisConnect");
			UnityEngine.Object.Destroy(client);
		}
	}

	// A building of the guild lobby, the player (not as a guest) in guild gid.
	static void Building(int gid, string name)
	{
		GameHost.ToLobby();
		if (FriendManager.instance.myData.guildData.gid != gid)
		{
			FriendManager.instance.myData.guildData.gid = gid;
			GameHost.ToLobby();
		}
		Monster.TManager<GameConfig>.Instance.isGuestLogined = false;
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		GameHost.Click("GuildMain/m_objectLand/" + name);
	}

	// The war's lobby: the team of the player's first three characters, set in the team popup.
	internal static void SetTeam()
	{
		Building(1001, "OCCUPY");
		GameHost.RunUntil(() => GameHost.Label(Ready + "/enemyGuild/nameLabel") == "[rival]");
		GameHost.Click(Ready + "/battlePanel/teamSettingButton");
		for (int i = 1; i <= 3; i++)
			GameHost.Click(Team + "/m_grid/MyCharacterSlot#" + i);
		GameHost.Click(Team + "/closeButton");
		Assert.Equal(3, SharedData.m_BattleFieldTeamDeck.Count);
		GameHost.Click(Ready + "/battlePanel/entranceButton");
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain/fieldRoot_/tile2"));
	}

	// The guild lobby of a guild the player (a new player, whose purse holds the creation's coins) makes.
	static void MakeGuild(string name)
	{
		Items.Manage.NewPlayer();
		Building(0, "SQUARE");
		GameHost.RunUntil(() => GameHost.Active("GuildSquareMain/m_total/m_buttonCreate"));
		GameHost.Click("GuildSquareMain/m_total/m_buttonCreate");
		GameHost.Type("GuildSquareMain/m_total/m_createPopup/m_inputName", name);
		GameHost.Click("GuildSquareMain/m_total/m_createPopup/createButton");
		GameHost.RunUntil(() => GameHost.Popup == name);
		GameHost.Click(Ok);
		GameHost.Click(Ok);
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Label("GuildMain/m_labelName") == name);
	}

	// A touch on a fortress opens its side's list at that fortress; the list's close shuts it.
	[Fact]
	public void FortressTouchOpensItsList()
	{
		Building(1001, "BATTLE");
		GameHost.RunUntil(() => GameHost.Label("GuildBattleMain/fortress/matchInfoLabel") == "LOBBYGUILDBATTLECASTLE_02");
		GameHost.Click("GuildBattleMain/fortress/enemyFortress2/button");
		Assert.Equal("2", GameHost.Label("GuildBattleMain/fortress/enemyList/titleLabel"));
		Assert.True(GameHost.Active("GuildBattleMain/fortress/popupObj"));
		// The list's order by state: two members in the same state compare alike every time, either
		// way round.
		var a = new GuildBattle.GuildBattleMemberInfo { usn = 1 };
		var b = new GuildBattle.GuildBattleMemberInfo { usn = 2 };
		Assert.Single(Enumerable.Range(0, 20).Select(i => i % 2 == 0 ? GuildBattle.GuildBattleFortressList.SortByLive(a, b) : -GuildBattle.GuildBattleFortressList.SortByLive(b, a)).Distinct());
		GameHost.Click("GuildBattleMain/fortress/enemyList/closeButton");
		Assert.False(GameHost.Active("GuildBattleMain/fortress/enemyList"));
		Assert.False(GameHost.Active("GuildBattleMain/fortress/popupObj"));
		Assert.Empty(GameHost.exceptions);
	}

	// The guild a player makes is the one the war's lobby shows; its voice role popup lists the
	// player as a speaker and closes. A new player, whose purse holds the creation's coins.
	[Fact]
	public void WarLobbyShowsThePlayersGuild()
	{
		MakeGuild("Wardens");
		GameHost.Click("GuildMain/m_objectLand/OCCUPY");
		GameHost.RunUntil(() => GameHost.Label(Ready + "/myGuild/nameLabel") == "[Wardens]");

		const string roles = "VoiceTalk.GuildOccupy.UI.GuildOccupyVoiceTalkRoleSettingPopup(Clone)";
		GameHost.Click(Ready + "/voiceTalkRoleButton");
		GameHost.RunUntil(() => GameHost.Active(roles + "/_gridRoleAnchor/" + FriendManager.instance.myData.nick));
		Assert.Equal("1/5", GameHost.Label(roles + "/_labelAnchorCount"));
		GameHost.Click(roles + "/closeButton");
		GameHost.Frames(1);
		Assert.False(GameHost.Active(roles));
		Assert.True(GameHost.Active(Ready));
		Assert.Empty(GameHost.exceptions);
	}

	// The war's sign-up panel (the stand-in's guild Recruits has not applied): the team set there, its
	// boxes show the member of their slot, the first at first, the pet's (6) none. The player made
	// anew after, as the guild stays in sign-up.
	[Fact]
	public void SignUpPanelShowsTheTeamBySlot()
	{
		try
		{
			MakeGuild("Recruits");
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			const string panel = Ready + "/readyPanel/";
			GameHost.RunUntil(() => GameHost.Label(Ready + "/myGuild/nameLabel") == "[Recruits]");
			GameHost.Click(panel + "teamSettingButton");
			for (int i = 1; i <= 2; i++)
				GameHost.Click(Team + "/m_grid/MyCharacterSlot#" + i);
			GameHost.Click(Team + "/closeButton");
			string Shown(int slot) => panel + "characterView/char_" + SharedData.m_BattleFieldTeamDeck[slot].character + "(Clone)";
			GameHost.RunUntil(() => GameHost.Active(Shown(1)));
			GameHost.Click(panel + "deckSlot2");
			Assert.True(GameHost.Active(Shown(2)));
			GameHost.Click(panel + "deckSlot6");
			Assert.True(GameHost.Active(panel + "emptyObject"));
			Assert.False(GameHost.Active(panel + "characterView"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The team set, a tile's battle tab shows the battle on it (the guard fighting, each side's
	// players in it) in place of the information; the info tab brings that back.
	[Fact]
	public void TileBattleTabShowsTheBattle()
	{
		SetTeam();
		GameHost.Click("GuildBattleFieldMain/fieldRoot_/tile3");
		GameHost.Click(Tile + "/battleTab");
		Assert.False(GameHost.Active(Tile + "/infoPanel"));
		Assert.Equal("GUILD_OCCUPY_10", GameHost.Label(Tile + "/battlePanel/battleDeck_/labelNick_"));
		Assert.Equal("2,700/2,700", GameHost.Label(Tile + "/battlePanel/battleDeck_/labelHp_"));
		Assert.Equal("0", GameHost.Label(Tile + "/battlePanel/labelMyJoinUser_"));
		GameHost.Click(Tile + "/infoTab");
		Assert.False(GameHost.Active(Tile + "/battlePanel"));
		Assert.Equal("2,700/2,700", GameHost.Label(Tile + "/infoPanel/defenceDeck0/labelHp_"));
		GameHost.Click(Tile + "/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The team set, the player's defence on the camp holds its characters' HP.
	[Fact]
	public void DefenceIsPlacedWithTheTeamsHP()
	{
		SetTeam();
		GameHost.Click("GuildBattleFieldMain/fieldRoot_/tile1");
		GameHost.Click(Tile + "/JoinDefenseButton");
		GameHost.Click(Ok);
		GuildBattleFieldManager war = Monster.TManager<GuildBattleFieldManager>.Instance;
		GameHost.RunUntil(() => war.MyInfo.placement_id == 1);
		GwFieldTileDeckInfo mine = war.GetTileByIndex(1).MetaData.deck_info.Find(d => (long)d.usn == FriendManager.instance.myData.usn);
		Assert.True(mine.hp > 0);
		Assert.Equal(mine.hp, war.MyInfo.hp);
		// Withdrawn again: the field's camp is left as the test found it.
		GameHost.Click(Tile + "/WithdrawButton");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => war.MyInfo.placement_id == Monster.CommonConst.InvalidTileIndex);
		GameHost.Click(Tile + "/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// A neutral tile beside the camp is held by a computer deck (its guard, 2,700 HP): the tile offers
	// the attack, and joining it asks for the deck and starts the fight on the tile's stage against
	// the deck's three characters. A new player's three fall first: a loss, the guard keeps the tile
	// with the damage dealt; the result panel's button leads back to the war's field, the attack's two
	// action points spent, which the player keeps when it leaves the field and enters again (they
	// come back a point a minute). The second attack fells the guard: a win, the tile is taken. A new player:
	// the list's first three of one an earlier test left (a storage test's) may win the first attack.
	[Fact]
	public void NeighbouringTileIsTakenOnTheSecondAttack()
	{
		Items.Manage.NewPlayer();
		SetTeam();
		const string points = "GuildBattleFieldMain/myInfo_/labelBehavior_";
		const string result = "LevelUIManager/levelClear/GuildOccupyResultPanel(Clone)/m_rootObject/";
		Assert.Equal("10/10", GameHost.Label(points));
		for (int attack = 1; attack <= 2; attack++)
		{
			int sent = GameHost.requests.Count;
			GameHost.Click("GuildBattleFieldMain/fieldRoot_/tile2");
			GameHost.Click(Tile + "/JoinBattleButton");
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Label("IntegratedGauge/_areaLabel") == "tile2");
			Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getcapturememberlist ") && r.EndsWith("&gid=1002&usn=902"));
			Assert.Equal(new[] { 1001, 1002, 1003 }, LevelManager.instance.GetEnemyAIList().ConvertAll(ai => ai.characterId));
			GameHost.RunUntil(() => GameHost.Active(result + "fieldButton"), 60);
			bool won = attack == 2;
			Assert.Equal(won, LevelScoreData.instance.isCleared);
			Assert.Equal(won ? "GUILD_OCCUPY_56" : "GUILD_OCCUPY_57", GameHost.Label(result + "title"));
			Assert.All(won ? LevelManager.instance.GetEnemyAIList() : LevelManager.instance.GetPvPAIList(), ai => Assert.True(ai.IsDead()));
			GameHost.Click(result + "fieldButton");
			GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain/fieldRoot_/tile2"));
			Assert.Equal(won ? "6/10" : "8/10", GameHost.Label(points));
			if (!won)
			{
				GameHost.Click("GuildBattleFieldMain/backButton");
				GameHost.RunUntil(() => GameHost.Active(Ready + "/battlePanel/entranceButton"));
				GameHost.Click(Ready + "/battlePanel/entranceButton");
				GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain/fieldRoot_/tile2"));
				Assert.Equal("8/10", GameHost.Label(points));
			}
			GwFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(2).MetaData;
			Assert.Equal((byte)(won ? GUILD_BF_TEAM.BLUE : GUILD_BF_TEAM.NEUTRAL), tile.owner_team_color);
			Assert.InRange(tile.deck_info[0].hp, 0UL, won ? 0UL : 2699UL);
		}
		Assert.Empty(GameHost.exceptions);
	}

	// The requests sent since the count given.
	static System.Collections.Generic.List<string> Since(int sent) => GameHost.requests.GetRange(sent, GameHost.requests.Count - sent);

	// The war's lobby of a new guild Recruits, in sign-up (the stand-in's getcaptureinfo), once it has
	// its getcaptureinfo answer.
	static void SignUpLobby()
	{
		MakeGuild("Recruits");
		int sent = GameHost.requests.Count;
		GameHost.Click("GuildMain/m_objectLand/OCCUPY");
		GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("getcaptureinfo ")) >= 0 && GameHost.Label(Ready + "/myGuild/nameLabel") == "[Recruits]");
	}

	// The master signs the guild up: asked (LOBBYGUILDBATTLE_246), OK sends it, LOBBYGUILDBATTLE_247; the
	// panel shows the timer in the join button's place, as the lobby does when entered again.
	[Fact]
	public void MasterSignsTheGuildUp()
	{
		try
		{
			SignUpLobby();
			int sent = GameHost.requests.Count;
			GameHost.Click(Ready + "/readyPanel/joinButton");
			Assert.Equal("BETA", GameHost.Popup);
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Popup == "LOBBYGUILDBATTLE_247");
			Assert.Contains(Since(sent), r => r.StartsWith("capturerankbattleapply "));
			GameHost.Click(Ok);
			Assert.False(GameHost.Active(Ready + "/readyPanel/joinButton"));
			UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
			GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => GameHost.Active(Ready + "/readyPanel/timerObject"));
			Assert.False(GameHost.Active(Ready + "/readyPanel/joinButton"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// A normal member may not sign up (the master handed to the accepted applicant, made sub-master):
	// the join button is disabled, the cover over it says why (LOBBYGUILDBATTLE_320), nothing is sent.
	[Fact]
	public void NormalMemberCannotSignUp()
	{
		try
		{
			MakeGuild("Recruits");
			GuildTests.AcceptAndSetUp();
			GuildTests.Grade("_buttonMandateSubMaster", "applicant", "appointguildsubleader");
			GameHost.Click("GuildManageMain/members/setting/m_gridMembers/_buttonMandateMaster#1");
			GameHost.Click(Ok);
			GameHost.RunUntil(() => FriendManager.instance.myData.guildData.my_grade == (int)GuildMemberGrade.Normal && GameHost.Popup == "applicant");
			GameHost.Click(Ok);
			GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
			int sent = GameHost.requests.Count;
			GameHost.Click("LobbyMainNew/_guildButton");
			GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => GameHost.Active(Ready + "/readyPanel/disableJoinObject"));
			GameHost.Click(Ready + "/readyPanel/joinButton");
			Assert.Null(GameHost.Popup);
			GameHost.Click(Ready + "/readyPanel/disableJoinObject");
			Assert.Equal("LOBBYGUILDBATTLE_320", GameHost.Label("TooltipUI(Clone)/titleLabel"));
			Assert.DoesNotContain(Since(sent), r => r.StartsWith("capturerankbattleapply "));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The guild card's ready info lists the members' war teams (getcapturereadyinfo): the player's own
	// row apart, with the three characters its war login hands out.
	[Fact]
	public void ReadyInfoShowsThePlayersTeam()
	{
		try
		{
			SignUpLobby();
			const string info = "BattleFieldReadyInfoPopup(Clone)";
			int sent = GameHost.requests.Count;
			GameHost.Click(Ready + "/myGuild/readyInfoButton");
			GameHost.RunUntil(() => GameHost.Label(info + "/m_mySlot/m_name") == "[12EAFF]" + FriendManager.instance.myData.nick);
			Assert.Contains(Since(sent), r => r.StartsWith("getcapturereadyinfo "));
			for (int i = 1; i <= 3; i++)
				Assert.True(GameHost.Active(info + "/m_mySlot/m_activeObj/slot" + i));
			Assert.False(GameHost.Active(info + "/m_mySlot/m_activeObj/slot4"));
			GameHost.Click(info + "/closeButton");
			GameHost.Frames(1);
			Assert.False(GameHost.Active(info));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The defence orb charged with two characters picked from the player's: each gives 10 points
	// (LOBBYGUILDBATTLE_248, OK → guilddefenseorbcharge), the result +20; the popup opened again shows
	// the points the stand-in kept. Its members' ranking is asked for only when its button opens it.
	[Fact]
	public void DefenceOrbIsChargedWithPickedCharacters()
	{
		try
		{
			SignUpLobby();
			const string orb = "GuildBattleDefOrbPopup(Clone)";
			int sent = GameHost.requests.Count;
			GameHost.Click(Ready + "/defOrbButton");
			GameHost.RunUntil(() => GameHost.Label(orb + "/m_levelInfoLabel") == "LV0 (0/30)");
			Assert.DoesNotContain(Since(sent), r => r.StartsWith("guilddefenseorbpointmemberlist "));
			GameHost.Click(orb + "/addSourceButton");
			GameHost.Click(orb + "/m_sourcePopup/m_grid/MyCharacterSlot#1");
			GameHost.Click(orb + "/m_sourcePopup/m_grid/MyCharacterSlot#2");
			GameHost.Click(orb + "/m_sourcePopup/okButton");
			Assert.Equal("+10", GameHost.Label(orb + "/sourceSlot2/m_pointLabel"));
			GameHost.Click(orb + "/m_chargeButton");
			Assert.Equal("LOBBYGUILDBATTLE_248", GameHost.Popup);
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Active(orb + "/m_resultPopup"), 30);
			Assert.Equal("+20", GameHost.Label(orb + "/m_resultPopup/m_addPointLabel"));
			GameHost.Click(orb + "/m_resultPopup/closeButton");
			GameHost.Click(orb + "/closeButton");
			GameHost.Click(Ready + "/defOrbButton");
			GameHost.RunUntil(() => GameHost.Label(orb + "/m_levelInfoLabel") == "LV0 (20/30)");
			GameHost.Click(orb + "/rankButton");
			GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("guilddefenseorbpointmemberlist ")));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// With no character picked, the orb's charge button takes no touch: nothing asked, nothing sent.
	[Fact]
	public void DefenceOrbChargeNeedsAPick()
	{
		try
		{
			SignUpLobby();
			const string orb = "GuildBattleDefOrbPopup(Clone)";
			int sent = GameHost.requests.Count;
			GameHost.Click(Ready + "/defOrbButton");
			GameHost.RunUntil(() => GameHost.Label(orb + "/m_levelInfoLabel") == "LV0 (0/30)");
			Assert.Throws<InvalidOperationException>(() => GameHost.Click(orb + "/m_chargeButton"));
			Assert.Null(GameHost.Popup);
			Assert.DoesNotContain(Since(sent), r => r.StartsWith("guilddefenseorbcharge "));
			GameHost.Click(orb + "/closeButton");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The sign-up panel's history button opens the season log on the mode's tab (ranked): its log
	// (getrankseasonlog, a war won) and its counts; the friendly tab asks for that mode's
	// (getfriendshipseasonlog: none, counts 0).
	[Fact]
	public void SeasonLogShowsEachModesWars()
	{
		try
		{
			SignUpLobby();
			const string log = "BattleFieldSeasonLogPopup(Clone)";
			int sent = GameHost.requests.Count;
			GameHost.Click(Ready + "/readyPanel/historyButton");
			GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getrankseasonlog ")) && GameHost.Active(log) && !GameHost.Active(log + "/m_emptyObj"));
			// Wins, draws, losses and the win rate (LOBBYGUILDBATTLE_276): the one war won.
			Assert.Equal("1 0 0 100", GameHost.Label(log + "/m_battleInfoLabel"));
			GameHost.Click(log + "/friendlyTab");
			GameHost.RunUntil(() => GameHost.Active(log + "/m_emptyObj"));
			Assert.Equal("0 0 0 0", GameHost.Label(log + "/m_battleInfoLabel"));
			Assert.Contains(Since(sent), r => r.StartsWith("getfriendshipseasonlog "));
			GameHost.Click(log + "/closeButton");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The voice talk roles of a guild with an applicant accepted: the member a listener, moved to the
	// speakers and submitted (savecapturevoicetalkspeaker); the popup opened again shows both speakers.
	[Fact]
	public void MasterMakesAMemberASpeaker()
	{
		try
		{
			MakeGuild("Recruits");
			GuildTests.AcceptAndSetUp();
			UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
			GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => GameHost.Label(Ready + "/myGuild/nameLabel") == "[Recruits]");

			const string roles = "VoiceTalk.GuildOccupy.UI.GuildOccupyVoiceTalkRoleSettingPopup(Clone)";
			GameHost.Click(Ready + "/voiceTalkRoleButton");
			GameHost.RunUntil(() => GameHost.Active(roles + "/_gridRoleAudience/applicant"));
			GameHost.Click(roles + "/_gridRoleAudience/applicant/_toggleCheck");
			GameHost.Click(roles + "/_buttonMoveLeft");
			Assert.Equal("2/5", GameHost.Label(roles + "/_labelAnchorCount"));
			int sent = GameHost.requests.Count;
			GameHost.Click(roles + "/_buttonSubmit");
			// The roles asked again after the save have come (the member a speaker in the controller's table).
			GameHost.RunUntil(() => Since(sent).Count(r => r.StartsWith("getcapturevoicetalkroleinfo ")) == 1
				&& VoiceTalk.GuildOccupy.GuildOccupyVoiceTalkController.instance.VoiceTalkMemberRoleTable[10002].role == gcloud_voice.GCloudVoiceRole.ANCHOR);
			Assert.Contains(Since(sent), r => r.StartsWith("savecapturevoicetalkspeaker ") && r.EndsWith("&mode=1&src_usns=" + FriendManager.instance.myData.usn + ",10002"));
			GameHost.Click(roles + "/closeButton");
			GameHost.Click(Ready + "/voiceTalkRoleButton");
			GameHost.RunUntil(() => GameHost.Active(roles + "/_gridRoleAnchor/applicant"));
			Assert.Equal("0/49", GameHost.Label(roles + "/_labelAudienceCount"));
			GameHost.Click(roles + "/closeButton");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The rank rewards' list opens on the contribution rewards (GuildOccupyRankReward's root 1: one
	// row); its season tab lists the season's (two rows).
	[Fact]
	public void RewardListShowsEachTypesRewards()
	{
		try
		{
			SignUpLobby();
			const string list = "BattleFieldRewardListPopup(Clone)";
			GameHost.Click(Ready + "/rewardListButton");
			Assert.Equal("LOBBYGUILDBATTLE_299", GameHost.Label(list + "/m_guideLabel"));
			int Rows() => UnityEngine.GameObject.Find(list + "/m_grid").GetComponentsInChildren<BattleFieldRewardListSlot>().Length;
			Assert.Equal(1, Rows());
			GameHost.Click(list + "/seasonTab");
			Assert.Equal("LOBBYGUILDBATTLE_298", GameHost.Label(list + "/m_guideLabel"));
			Assert.Equal(2, Rows());
			GameHost.Click(list + "/closeButton");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// A guild whose war has ended (the stand-in's Veterans): the lobby shows the result at once
	// (getcaptureresult: the player's guild won, the win mark alone with its effect, its member's row),
	// then the battle panel's reward mark gives the ranked reward (getcapturereward: 1,000 coins and
	// 10 crystals to the purse). Entered again, neither comes back.
	[Fact]
	public void EndedWarShowsItsResultAndReward()
	{
		try
		{
			MakeGuild("Veterans");
			const string result = "BattleFieldResultPopup(Clone)", reward = "BattleFieldRewardPopup(Clone)";
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => GameHost.Active(result + "/myGuild/grid/BattleFieldResultSlot"));
			Assert.Equal(FriendManager.instance.myData.nick, GameHost.Label(result + "/myGuild/grid/BattleFieldResultSlot/m_nameLabel"));
			Assert.True(GameHost.Active(result + "/m_winObj"));
			Assert.False(GameHost.Active(result + "/m_drawObj") || GameHost.Active(result + "/m_loseObj"));
			Assert.True(GameHost.Active(result + "/m_effect/prefab(Clone)"));
			GameHost.RunUntil(() => { try { GameHost.Click(result + "/enterButton"); } catch (InvalidOperationException) { } return !GameHost.Active(result); });
			long coins = FriendManager.instance.myData.coin;
			GameHost.Click(Ready + "/battlePanel/rewardObject");
			GameHost.RunUntil(() => GameHost.Label(reward + "/rankObj/coinReward/m_countLabel") == "1,000");
			Assert.Equal(coins + 1000, FriendManager.instance.myData.coin);
			GameHost.Click(reward + "/closeButton");
			GameHost.RunUntil(() => !GameHost.Active(Ready + "/battlePanel/rewardObject"));
			int sent = GameHost.requests.Count;
			UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
			GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getcaptureinfo ")) && GameHost.Active(Ready + "/battlePanel"));
			GameHost.Frames(5);
			Assert.False(GameHost.Active(result));
			Assert.False(GameHost.Active(Ready + "/battlePanel/rewardObject"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// A guild in the friendly mode (the stand-in's Friends): its join button opens the invitations, on
	// the recommended guilds; a search by name lists the guild found; the invitation sent is cancelled
	// (LOBBYGUILDBATTLE_267) and the one received refused (LOBBYGUILDBATTLE_271), each list then empty.
	[Fact]
	public void FriendlyGuildHandlesItsInvitations()
	{
		try
		{
			MakeGuild("Friends");
			int sent = GameHost.requests.Count;
			GameHost.Click("GuildMain/m_objectLand/OCCUPY");
			GameHost.RunUntil(() => Since(sent).Exists(r => r.StartsWith("getcaptureinfo ")) && GameHost.Label(Ready + "/myGuild/nameLabel") == "[Friends]");
			const string popup = "BattleFieldInvitePopup(Clone)", row = popup + "/m_inviteGrid/BattleFieldInviteSlot";
			GameHost.Click(Ready + "/readyPanel/joinButton");
			GameHost.RunUntil(() => GameHost.Label(popup + "/m_recommendGrid/BattleFieldInviteSlot/m_nameLabel") == "Allies");
			GameHost.Type(popup + "/recommendToolBar/input", "Rov");
			GameHost.Click(popup + "/recommendToolBar/searchButton");
			GameHost.RunUntil(() => GameHost.Label(popup + "/m_recommendGrid/BattleFieldInviteSlot/m_nameLabel") == "Rovers");
			Assert.Contains(Since(sent), r => r.StartsWith("getfriendshipsearchguild ") && r.EndsWith("&guild_name=Rov"));

			GameHost.Click(popup + "/applyTab");
			GameHost.RunUntil(() => GameHost.Label(row + "/m_nameLabel") == "Allies");
			GameHost.Click(row + "/m_cancelButton");
			GameHost.RunUntil(() => GameHost.Popup == "Allies");
			Assert.True(GameHost.Active(popup + "/m_emptyObj"));
			GameHost.Click(Ok);
			GameHost.Click(popup + "/inviteTab");
			GameHost.RunUntil(() => GameHost.Label(row + "/m_nameLabel") == "Rovers");
			GameHost.Click(row + "/m_rejectButton");
			GameHost.RunUntil(() => GameHost.Popup == "Rovers");
			Assert.Contains(Since(sent), r => r.StartsWith("rejectinvitefriendshipapply ") && r.EndsWith("&opponent_gid=2102"));
			GameHost.Click(Ok);
			GameHost.Click(popup + "/applyTab");
			GameHost.RunUntil(() => GameHost.Label(popup + "/m_emptyLabel") == "LOBBYGUILDBATTLE_259");
			Assert.False(GameHost.Active(row));
			GameHost.Click(popup + "/closeButton");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}
}
