using Xunit;

namespace Pvp;

// The hall of fame, opened from the Battle menu: the top three of each mode and a deck on demand.
public class HallOfFameTests
{
	const string View = "HallOfFrameMain/_rankingView/";

	[Fact]
	public void TopPlayersOfEachModeAreShown()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/hallOfFameButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/hallOfFameButton");
		GameHost.RunUntil(() => GameHost.Label(View + "rank1/nick") == "Arena1");
		Assert.Equal("Arena2", GameHost.Label(View + "rank2/nick"));
		// No third place in the arena: its deck can't be asked for.
		Assert.False(HallOfFrameMain.instance._rankingView.m_InfoButton[2].isEnabled);

		GameHost.Click(View + "rank1/infoButton");
		Assert.Equal("1. Arena1\nCHAR_1004 Lv.60\nCHAR_1002 Lv.55\nCHAR_1003 Lv.50", GameHost.Label("HallOfFrameMain/_deckLabel"));

		GameHost.Click(View + "defaultToggleRoot/MODE_PVP");
		Assert.Equal("Champion", GameHost.Label(View + "rank1/nick"));
		// The arena's deck goes with its ranking.
		Assert.Equal("", GameHost.Label("HallOfFrameMain/_deckLabel"));
		Assert.False(HallOfFrameMain.instance._rankingView.m_InfoButton[1].isEnabled);
		Assert.Contains(GameHost.requests, r => r.StartsWith("gethofinfo "));
		Assert.Empty(GameHost.exceptions);
	}

	// The camera depth checker puts its cameras at the scene's depth (1.9 outside the hall) or, set
	// to the max depth check, one above the other active cameras.
	[Theory]
	[InlineData(CameraDepthCheckType.CHECK_LOBBYSCENE, 1.9f)]
	[InlineData(CameraDepthCheckType.CHECK_MAX_DEPTH, 41f)]
	public void DepthCheckerFollowsItsCheckType(CameraDepthCheckType type, float depth)
	{
		GameHost.ToLobby();
		UnityEngine.GameObject other = new UnityEngine.GameObject("otherCamera");
		other.AddComponent<UnityEngine.Camera>().depth = 40f;
		UnityEngine.GameObject go = new UnityEngine.GameObject("checkedCamera");
		go.SetActive(false);
		UnityEngine.Camera camera = go.AddComponent<UnityEngine.Camera>();
		CameraDepthChecker checker = go.AddComponent<CameraDepthChecker>();
		checker.m_cameraList = new System.Collections.Generic.List<UnityEngine.Camera> { camera };
		checker.m_checkType = type;
		go.SetActive(true);
		Assert.Equal(depth, camera.depth);
		UnityEngine.Object.Destroy(go);
		UnityEngine.Object.Destroy(other);
	}
}
