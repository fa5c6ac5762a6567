/// <summary>
/// Maps BgmIndex values and plain names to BGM audio clips under "sound/bgm/", loaded synchronously
/// through AssetBundleLoader. The enum value is used directly as an index into _bgmPath, whose
/// entries already include ".ogg", while the string overload appends ".ogg" itself. A separate
/// five-entry list supplies a random track for the tower.
/// </summary>
public class BgmManager
{
	/// <summary>
	/// Values run without gaps from 0 to 69 and double as array indexes, so a new value needs a
	/// matching _bgmPath entry at the same position.
	/// </summary>
	public enum BgmIndex
	{
		Nature = 0,//STAGE_BGM_NATURE
		Swamp = 1,//STAGE_BGM_SWAMP
		Dark =2 ,//STAGE_BGM_DARK
		Fire = 3,			//STAGE_BGM_FIRE
		Star = 4,			//STAGE_BGM_STAR

		HeroNature = 5,		//STAGE_HERO_NATURE
		HeroSwamp = 6,		//STAGE_HERO_SWAMP
		HeroDark = 7,		//STAGE_HERO_DARK
		HeroFire = 8,		//STAGE_HERO_FIRE
		HeroStar = 9,		//STAGE_HERO_STAR

		WorldMap= 10,		//STAGE_BGM_WORLD_1_1_MAP

		WorldFrontier_BGM = 11,		//STAGE_WORLD_FRONTIER_BGM
		WorldFrontier_BOSS = 12,	//STAGE_WORLD_FRONTIER_BOSS

		WorldSwamp_BGM = 13,		//STAGE_WORLD_SWAMP_BGM
		WorldSwamp_BOSS = 14,		//STAGE_WORLD_SWAMP_BOSS

		WorldFortress_BGM = 15,		//STAGE_WORLD_FORTRESS_BGM
		WorldFortress_BOSS = 16,	//STAGE_WORLD_FORTRESS_BOSS

		WorldLava_BGM = 17,			//STAGE_WORLD_LAVA_BGM
		WorldLava_BOSS = 18,		//STAGE_WORLD_LAVA_BOSS

		WorldMineral_BGM = 19,		//STAGE_WORLD_MINERAL_BGM
		WorldMineral_BOSS = 20,		//STAGE_WORLD_MINERAL_BOSS

		StageBoss = 21,	//STAGE_BGM_BOSS

		Event1 = 22,	//EVENT_CHUSEOK_STAGE_BG
		Event2 = 23,	//EVENT_XMAS_STAGE_BG
		Event3 = 24,	//EVENT_SUMMER_STAGE_BG
		Event4 = 25,	//EVENT_HARVEST_STAGE_BG
		Event5 = 26,	//NEW_YEAR_STAGE_BGM

		Battle = 27,	//VILLAGE_BATTLE
		PVP = 28,		//STAGE_LBM_BATTLE
		VSBoss = 29,
		WEEKBoss = 30,	//STAGE_WEEK_BOSS
		WEEK_BGM = 31,	//STAGE_WEEK_GEN
		EXOBoss = 32,	//STAGE_EXO_BOSS
		EXO_BGM = 33,	//STAGE_EXO_GEN

		GuildBattle = 34,			//LOBBY_BATTLE
		GuildBattleStone = 35,		//VILLAGE_SOULSTONE

		Human = 36,		//STORY_BG
		Raid1 = 37,		//RAID1_STAGE_BG.
		Arena = 38,		//STAGE_BGM_EVENT_WORLD7 PVP
		NewYear = 39,		//EVENT_NEW_YEAR_STAGE_BG
		TutorialStage = 40,		//IncubatedTutorial_STAGE_BG

		DespairStage = 41,		//STAGE_BGM_HELL
		DespairBoss = 42,		//STAGE_BGM_BOSS
		Raid2 = 43,		//RAID2_STAGE_BG.
		Undertemple = 44,		//UNDER_TEMPLE_BG.
		HeavenStage = 45,		//HEAVEN_STAGE_BG.
		OrientStage = 46,		//ORIENT_STAGE_BG.
		AWRaid_1 = 47,		//11층.
		AWRaid_2 = 48,		//16층.

		// The stages' own themes, after the list above.
		NatureBoss = 49,
		SwampBoss = 50,
		DarkBoss = 51,
		Lava = 52,
		LavaBoss = 53,
		Ice = 54,
		IceBoss = 55,
		Daily1 = 56,
		Daily1Boss = 57,
		WorldTown = 58,
		WorldTownBoss = 59,
		WorldRuins = 60,
		WorldRuinsBoss = 61,
		WorldForest = 62,
		WorldForestBoss = 63,
		WorldMonument = 64,
		WorldMonumentBoss = 65,
		WorldGolf = 66,
		WorldGolfBoss = 67,
		ExpWorld = 68,
		ExpWorldBoss = 69,
	}

	/// <summary>
	/// Indexed by the BgmIndex value, so the order must match the enum exactly (70 entries, 0 to
	/// 69). One file may serve several indexes, e.g. 37 and 43.
	/// </summary>
	static readonly string[] _bgmPath =
	{
			"stage_bgm_nature.ogg",
			"stage_bgm_swamp.ogg",
			"stage_bgm_dark.ogg",
			"stage_bgm_fire.ogg",
			"stage_bgm_star.ogg",

			"stage_bgm_hero_01.ogg",
			"stage_bgm_hero_02.ogg",
			"stage_bgm_hero_03.ogg",
			"stage_bgm_hero_04.ogg",
			"stage_bgm_hero_05.ogg",

			//WorldMap
			"7Star World Map.ogg",
			"stage_bgm_7Star_01.ogg",//"STAGE_WORLD_FRONTIER_BGM",
			"stage_bgm_7Star_01_boss.ogg",//"STAGE_WORLD_FRONTIER_BOSS",
			"stage_bgm_7Star_02.ogg",//"STAGE_WORLD_SWAMP_BGM",
			"stage_bgm_7Star_02_boss.ogg",//"STAGE_WORLD_SWAMP_BOSS",
			"stage_bgm_7Star_03.ogg",//"STAGE_WORLD_FORTRESS_BGM",
			"stage_bgm_7Star_03_boss.ogg",//"STAGE_WORLD_FORTRESS_BOSS",
			"stage_bgm_7Star_04.ogg",//"STAGE_WORLD_LAVA_BGM",
			"stage_bgm_7Star_04_boss.ogg",//"STAGE_WORLD_LAVA_BOSS",
			"stage_bgm_7Star_05.ogg",//"STAGE_WORLD_MINERAL_BGM",
			"stage_bgm_7Star_05_boss.ogg",//"STAGE_WORLD_MINERAL_BOSS",


			"stage_bgm_BOSS.ogg",

			"stage_bgm_chuseok.ogg",
			"Stage_BGM_PongPongPong.ogg",
			"stage_bgm_christmas.ogg",
			"stage_bgm_summer.ogg",
			"stage_bgm_farmers day.ogg",

			"stage_bgm_battle.ogg",
			"stage_bgm_PVP.ogg",
			"Stage_BGM_VSBoss.ogg",
			"stage_bgm_week_boss.ogg",
			"stage_bgm_week_gen.ogg",
			"stage_bgm_exo_boss.ogg",
			"stage_bgm_exo_gen.ogg",

			"bgm_guild_lobby.ogg",
			"stage_bgm_guildstone.ogg",

			"stage_bgm_parliament.ogg",
			"bgm_stage_raid-01.ogg",
			"bgm_stage_vshero.ogg",
			"stage_bgm_new year.ogg",
			"bgm_stage_mage_01_boss.ogg",
			"bgm_stage_mage_01.ogg",

			"bgm_stage_mage_01_boss.ogg",
			"bgm_stage_raid-01.ogg",
			"stage_bgm_underworld.ogg",
						
			"bgm_stage_heaven.ogg",
			"bgm_stage_orient.ogg",

			"bgm_stage_awraid_01.ogg",
			"bgm_stage_awraid_02.ogg",

			"stage_bgm_nature_boss.ogg",
			"stage_bgm_swamp_boss.ogg",
			"stage_bgm_dark_boss.ogg",
			"stage_bgm_lava.ogg",
			"stage_bgm_lava_boss.ogg",
			"stage_bgm_ice.ogg",
			"stage_bgm_ice_boss.ogg",
			"stage_bgm_daily_1.ogg",
			"stage_bgm_daily_1_boss.ogg",
			"stage_bgm_world_town.ogg",
			"stage_bgm_world_town_boss.ogg",
			"stage_bgm_world_ruins.ogg",
			"stage_bgm_world_ruins_boss.ogg",
			"stage_bgm_world_forest.ogg",
			"stage_bgm_world_forest_boss.ogg",
			"stage_bgm_world_monument.ogg",
			"stage_bgm_world_monument_boss.ogg",
			"stage_bgm_world_golf.ogg",
			"stage_bgm_world_golf_boss.ogg",
			"stage_bgm_exp_world.ogg",
			"stage_bgm_exp_world_boss.ogg",
	};
	
	/// <summary>
	/// These five tracks also appear in _bgmPath at indexes 5 to 9.
	/// </summary>
	static readonly string[] _towerbgmPath =
	{			
			"stage_bgm_hero_01.ogg",
			"stage_bgm_hero_02.ogg",
			"stage_bgm_hero_03.ogg",
			"stage_bgm_hero_04.ogg",
			"stage_bgm_hero_05.ogg"
	};

	public static UnityEngine.AudioClip GetBgmClip(BgmIndex bgmIdx)
	{
		// Example: BgmIndex.Swamp (1) loads "sound/bgm/stage_bgm_swamp.ogg". A value outside 0 to
		// 69 throws IndexOutOfRangeException.
		return AssetBundleLoader.Load<UnityEngine.AudioClip>("sound/bgm/" + _bgmPath[(int)bgmIdx]);
	}

	public static string GetBgmName(BgmIndex bgmIdx)
	{
		// Returns the file name with its .ogg extension, which is not the bare form that
		// GetBgmClip(string) expects.
		return _bgmPath[(int)bgmIdx];		
	}

	public static UnityEngine.AudioClip GetBgmClip(string a_bgmName)
	{
		// Takes a bare name and appends ".ogg"; for example, "bgm_guild_lobby" gives
		// "sound/bgm/bgm_guild_lobby.ogg".
		return AssetBundleLoader.Load<UnityEngine.AudioClip>("sound/bgm/" + a_bgmName + ".ogg");
	}

	public static UnityEngine.AudioClip GetTowerBgmClip()
	{
		// Unity's integer Random.Range excludes the maximum, so index is 0 to 4 and each tower
		// track is equally likely.
		int index = UnityEngine.Random.Range(0, _towerbgmPath.Length);
		return AssetBundleLoader.Load<UnityEngine.AudioClip>("sound/bgm/" + _towerbgmPath[index]);
	}
}
