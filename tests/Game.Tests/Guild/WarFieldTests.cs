using System;
using Xunit;

namespace Guild;

// The occupation war's field as its master sees it: the command button, the log, and the back key.
public class WarFieldTests : IDisposable
{
	const string Field = "GuildBattleFieldMain";

	// As the war's tests leave the player: outside a guild, off the war's server.
	public void Dispose() { new GuildWarTests().Dispose(); }

	// A new player's guild (its master) on its war's field.
	static void MasterOnTheField(string guild)
	{
		GuildWarTests.MakeGuild(guild);
		GameHost.Click("GuildMain/m_objectLand/OCCUPY");
		GameHost.RunUntil(() => GameHost.Label("GuildBattleFieldLobby/m_ready/enemyGuild/nameLabel") == "[rival]");
		GameHost.Click("GuildBattleFieldLobby/m_ready/battlePanel/entranceButton");
		GameHost.RunUntil(() => GameHost.Active(Field + "/fieldRoot_/tile2"));
	}

	// The command button starts the tile pick (its bar and the command notice show); a tile touched
	// gets the side's command (RequestCommand; the stand-in tells the field: attack, as the tile is
	// not the side's), touched again loses it (RequestCancelCommand); the bar's cancel ends the pick.
	[Fact]
	public void MasterCommandsATile()
	{
		MasterOnTheField("Captains");
		Assert.False(GameHost.Active(Field + "/_selectTileUI"));
		Assert.False(GameHost.Active(Field + "/objCommandNotice_"));
		GuildBattleFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(2);
		GameHost.Click(Field + "/btnCommand_");
		Assert.True(GameHost.Active(Field + "/_selectTileUI"));
		Assert.True(GameHost.Active(Field + "/objCommandNotice_"));
		GameHost.Click(Field + "/fieldRoot_/tile2");
		GameHost.RunUntil(() => tile.myTeamCommand == GUILD_BF_COMMAND.ATTACK);
		Assert.True(GameHost.Active(Field + "/fieldRoot_/tile2/ui/goCommand_/mark"));
		GameHost.Click(Field + "/fieldRoot_/tile2");
		GameHost.RunUntil(() => tile.myTeamCommand == GUILD_BF_COMMAND.NONE);
		GameHost.Click(Field + "/_selectTileUI/cancelButton");
		Assert.False(GameHost.Active(Field + "/_selectTileUI"));
		Assert.False(GameHost.Active(Field + "/objCommandNotice_"));
		Assert.Empty(GameHost.exceptions);
	}

	// The log button shows the field's log, which its close shuts; the back key then leaves the
	// field (nothing built hidden takes it first).
	[Fact]
	public void LogOpensAndTheBackKeyLeaves()
	{
		MasterOnTheField("Scribes");
		GameHost.Click(Field + "/logButton");
		Assert.True(GameHost.Active("GuildBattleFieldLogPopup(Clone)/labelLog_"));
		GameHost.Click("GuildBattleFieldLogPopup(Clone)/closeButton");
		Assert.False(GameHost.Active("GuildBattleFieldLogPopup(Clone)"));
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldLobby/m_ready"));
		Assert.False(GameHost.Active(Field));
		Assert.Empty(GameHost.exceptions);
	}
}
