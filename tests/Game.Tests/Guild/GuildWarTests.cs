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
		GameHost.RunUntil(() => GameHost.Popup == "GUILD6");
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
		Assert.Equal("LOBBYGUILDBATTLECASTLE_09", GameHost.Label("GuildBattleMain/fortress/enemyList/titleLabel"));
		Assert.True(GameHost.Active("GuildBattleMain/fortress/popupObj"));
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
}
