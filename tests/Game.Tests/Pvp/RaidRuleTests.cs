using Xunit;

namespace Pvp;

// The boss raid's rules on its players' damage and its rewards (BossRaidManager).
public class RaidRuleTests
{
	static BossRaidManager Raid()
	{
		GameHost.ToLobby();
		SharedData.stageIndex = Monster.CommonConst.BOSSRAID_STAGEINDEX[0];
		BossRaidManager raid = Monster.TManager<BossRaidManager>.Instance;
		raid.Init();
		return raid;
	}

	// The reward box comes by quarters of the boss's health taken: none under 25%, the best only
	// for a kill.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(24, 0)]
	[InlineData(25, 1)]
	[InlineData(49, 1)]
	[InlineData(50, 2)]
	[InlineData(74, 2)]
	[InlineData(75, 3)]
	[InlineData(99, 3)]
	[InlineData(100, 4)]
	public void RewardBoxFollowsTheBossHealthTaken(int hitRate, int box)
	{
		Assert.Equal(box, Raid().GetRewardBoxStepIdx(hitRate));
	}

	// Players rank by their damage, most first; the server's totals replace a player's damage,
	// the player's own hits add to it; a player who joins again starts from nothing.
	[Fact]
	public void PlayersRankByTheirDamage()
	{
		BossRaidManager raid = Raid();
		foreach (long usn in new long[] { 11, 12, 13 })
			raid.AddPlayerData(new BossRaidPlayerData { usn = usn, damage = 999 });
		raid.SetPlayerDamage(11, 300);
		raid.SetPlayerDamage(12, 500);
		raid.SetPlayerDamage(13, 250);
		raid.SetPlayerDamage(13, 100, true);
		raid.RefreshPlayerRank();
		Assert.Equal(new long[] { 12, 13, 11 }, raid.players.ConvertAll(p => p.usn));
		Assert.Equal(new[] { 1, 2, 3 }, raid.players.ConvertAll(p => p.rank));
		Assert.Equal(350, raid.GetPlayerData(13).damage);

		raid.AddPlayerData(new BossRaidPlayerData { usn = 12 });
		raid.RefreshPlayerRank();
		Assert.Equal(new long[] { 13, 11, 12 }, raid.players.ConvertAll(p => p.usn));
	}

	// The raid is lost when no player is left standing: the dead and those who left don't count.
	[Theory]
	[InlineData("alive", "dead", false)]
	[InlineData("left", "alive", false)]
	[InlineData("dead", "left", true)]
	[InlineData("dead", "dead", true)]
	public void RaidIsLostWhenNoPlayerStands(string first, string second, bool lost)
	{
		BossRaidManager raid = Raid();
		foreach (string state in new[] { first, second })
			raid.AddPlayerData(new BossRaidPlayerData { usn = raid.players.Count + 21 });
		raid.players[0].isDie = first == "dead";
		raid.players[0].isLeave = first == "left";
		raid.players[1].isDie = second == "dead";
		raid.players[1].isLeave = second == "left";
		Assert.Equal(lost, raid.IsPlayerAllDead());
	}
}
