/// <summary>
/// The theme of a stage: its stage index divided by 10000 (CommonUtil.GetStageTheme). The numbers
/// src shows are used: the adventure themes 1 to 5 (Nature, Swamp, Darkness, Fire, Star, in the
/// order of their pet groups and music), 6 the hero (endless) dungeon, 9 event stages (90121), 21
/// the crack world, 71 to 76 the world regions, 81 daily stages, 91 despair, 101 heaven, 111
/// orient, 141 chaos. None is also the "all themes" choice of the soul stone filters.
/// </summary>
public enum StageTheme
{
	None = 0,
	NONE = None,
	Nature = 1,
	Swamp = 2,
	Darkness = 3,
	Fire = 4,
	Star = 5,
	Hero = 6,
	Event = 9,
	Crack = 21,
	Raid = 31,
	WorldFrontier = 71,
	WorldSwamp = 72,
	WorldMineral = 73,
	WorldLava = 74,
	WorldFortress = 75,
	WorldDarkness = 76,
	Daily = 81,
	Despair = 91,
	Desperation = Despair,
	Heaven = 101,
	Orient = 111,
	Borderline = 121,
	Chaos = 141,
	ChaosWorld = Chaos,
	/// <summary>The growth dungeons (with Swamp and Darkness, see CommonUtil.IsGrowUpStage).</summary>
	Frontier = 151,
	Volcano = 152,
	Mineral = 153,
	Fortress = 154,
	Foundation = 161,
	NCTalkingIsland = Foundation,
}
