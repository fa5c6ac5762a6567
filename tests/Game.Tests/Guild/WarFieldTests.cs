using System;
using Xunit;

namespace Guild;

// The occupation war's field as a manager sees it (the war's tests' guild 1001, whose manager the
// player is: the first guild on the stand-in's field plays blue, so they share it): the command
// button, the log, and the back key.
public class WarFieldTests : IDisposable
{
	const string Field = "GuildBattleFieldMain";

	// As the war's tests leave the player: outside a guild, off the war's server.
	public void Dispose() { new GuildWarTests().Dispose(); }

	// The command button starts the tile pick (its bar and the command notice show); a tile touched
	// gets the side's command (RequestCommand; the stand-in tells the field: defence, on the side's
	// camp), touched again loses it (RequestCancelCommand); the bar's cancel ends the pick.
	[Fact]
	public void ManagerCommandsATile()
	{
		GuildWarTests.SetTeam();
		Assert.False(GameHost.Active(Field + "/_selectTileUI"));
		Assert.False(GameHost.Active(Field + "/objCommandNotice_"));
		GuildBattleFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(1);
		GameHost.Click(Field + "/btnCommand_");
		Assert.True(GameHost.Active(Field + "/_selectTileUI"));
		Assert.True(GameHost.Active(Field + "/objCommandNotice_"));
		GameHost.Click(Field + "/fieldRoot_/tile1");
		GameHost.RunUntil(() => tile.myTeamCommand == GUILD_BF_COMMAND.DEFENCE);
		Assert.True(GameHost.Active(Field + "/fieldRoot_/tile1/ui/goCommand_/mark"));
		GameHost.Click(Field + "/fieldRoot_/tile1");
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
		GuildWarTests.SetTeam();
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
