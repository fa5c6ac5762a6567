using Xunit;

namespace Crack;

// The rules the world map's other regions and the event battles rest on, and the crack's rewards.
public class RegionRuleTests
{
	// The world map's right arrow opens the next region once its first stage unlocks: the player's
	// last stage (the furthest world's) is the current region's last (Easy_Frontier has six,
	// 710101..710106), or lies in a later world; otherwise the guide's popup refuses it and the map
	// stays. A new player's despair stage starts at 910101, so every Frontier region is open.
	[Theory]
	[InlineData(0, 0, StageRegion.Easy_Frontier)]
	[InlineData(0, 710105, StageRegion.Easy_Frontier)]
	[InlineData(0, 710106, StageRegion.Easy_Swamp)]
	[InlineData(910101, 0, StageRegion.Easy_Swamp)]
	public void NextRegionOpensOnceItsFirstStageUnlocks(int despairStage, int frontierStage, StageRegion expected)
	{
		GameHost.ToLobby();
		MyData data = FriendManager.instance.myData;
		int[] kept = Progress(data, frontierStage, 0, 0, despairStage, 0, 0, 0, 0);
		try
		{
			CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL, CommonUtil.GetFirstStageInRegion(StageRegion.Easy_Frontier));
			GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
			GameHost.Click("DungeonRegion/_rightMoveBtn");
			GameHost.Frames(2);

			Assert.Equal(expected, DungeonRegion.curRegion);
			if (expected == StageRegion.Easy_Frontier)
			{
				Assert.Equal("WORLD_REGION_NOT_ENTER_STAGE", GameHost.Label("FullPopupUI(Clone)/rootCamera/desc"));
				GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
				// The popup's texts go with its window.
				Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "WORLD_REGION_NOT_ENTER_STAGE");
			}
			else
			{
				Assert.Equal("2. WORLD_REGION_NAME1", GameHost.Label("DungeonRegion/_regionName"));
			}
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Progress(data, kept);
		}
	}

	// Sets the player's last stage of each world (the three Frontier difficulties, despair, heaven,
	// orient, borderline, chaos: other tests' clears set them) and gives the former ones back.
	static int[] Progress(MyData d, params int[] s)
	{
		int[] kept = { d.level1_stage, d.level2_stage, d.level3_stage, d.despair_stage, d.heaven_stage, d.orient_stage, d.borderline_stage, d.chaos_stage };
		d.level1_stage = s[0]; d.level2_stage = s[1]; d.level3_stage = s[2]; d.despair_stage = s[3];
		d.heaven_stage = s[4]; d.orient_stage = s[5]; d.borderline_stage = s[6]; d.chaos_stage = s[7];
		return kept;
	}

	// The last Frontier region's right arrow leads to another world: it asks for that world's
	// entrance (the despair world's, which nothing in the login gives), so the mission shortcut
	// popup shows the way there (STAGE_DESPAIR) and the map stays.
	[Fact]
	public void LastFrontierRegionAsksForTheDespairEntrance()
	{
		GameHost.ToLobby();
		CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL, CommonUtil.GetFirstStageInRegion(StageRegion.Hard_Mineral));
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		Assert.Equal(StageRegion.Hard_Mineral, DungeonRegion.curRegion);
		GameHost.Click("DungeonRegion/_rightMoveBtn");

		Assert.Equal("Lands of despair", GameHost.Label("MissionControlShortcutPopupUI(Clone)/nameLabel"));
		Assert.Equal(StageRegion.Hard_Mineral, DungeonRegion.curRegion);
		GameHost.Click("MissionControlShortcutPopupUI(Clone)/m_cancelButton");
		Assert.Empty(GameHost.exceptions);
	}

	// A stage's number picks its mode (single indexes before the ranges that hold them: the gold
	// crack and guild monster dungeons inside the event range, the hero dungeon's region before the
	// stage range), and the event stages leave out the hero and guild monster dungeons, so that a
	// hero dungeon's end goes back to the world map rather than the lobby.
	[Theory]
	[InlineData(90133, GameMode.Defence, true)]
	[InlineData(90137, GameMode.GoldCrack, true)]
	[InlineData(90140, GameMode.Stage, true)]
	[InlineData(90141, GameMode.EventDungeon, false)]
	[InlineData(90146, GameMode.LiPin, false)]
	[InlineData(210101, GameMode.Crack, false)]
	[InlineData(300001, GameMode.Tower, false)]
	public void StageNumberPicksTheMode(int stage, GameMode mode, bool eventStage)
	{
		Assert.Equal(mode, SharedData.GetGameMode(stage));
		Assert.Equal(eventStage, SharedData.IsEventStage(stage));
	}

	// A crack's levels each may hold a reward (ADD, from the crack start's is_drop1/is_drop2);
	// picking up the dropped crack passes it (PASS) only where one is held. The count so far takes
	// the earlier levels' held rewards and the current level's only once picked up.
	[Theory]
	[InlineData(CRACK_REWARD_STATUS.ADD, CRACK_REWARD_STATUS.ADD, 0, 0, 1)]
	[InlineData(CRACK_REWARD_STATUS.NONE, CRACK_REWARD_STATUS.ADD, 0, 0, 0)]
	[InlineData(CRACK_REWARD_STATUS.ADD, CRACK_REWARD_STATUS.ADD, -1, 1, 1)]
	[InlineData(CRACK_REWARD_STATUS.ADD, CRACK_REWARD_STATUS.ADD, 1, 1, 2)]
	[InlineData(CRACK_REWARD_STATUS.NONE, CRACK_REWARD_STATUS.NONE, 1, 1, 0)]
	public void CrackRewardsCountPickedUpLevels(CRACK_REWARD_STATUS first, CRACK_REWARD_STATUS second, int pickedUpAt, int level, int expected)
	{
		int[] kept = SharedData.crackReward;
		SharedData.crackReward = new[] { (int)first, (int)second };
		try
		{
			if (pickedUpAt >= 0)
				SharedData.AddCrackReward(pickedUpAt);
			Assert.Equal(expected, SharedData.GetCrackRewardCount(level));
		}
		finally
		{
			SharedData.crackReward = kept;
		}
	}

	// A dropped crack arcs out from the monster toward the spot it falls on.
	[Fact]
	public void DroppedCrackMovesTowardItsSpot()
	{
		GameHost.ToLobby();
		SharedData.stageIndex = 710101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null);
		DroppedCrack crack = new UnityEngine.GameObject("crack").AddComponent<DroppedCrack>();
		crack.SetDrop(UnityEngine.Vector3.zero, new UnityEngine.Vector3(10f, 0f, 0f));
		GameHost.Frames(5);
		Assert.True(crack.transform.position.x > 0f);
		UnityEngine.Object.Destroy(crack.gameObject);
	}
}
