using Xunit;

namespace Battle;

// A lost stage's advice on the fail result's guide page (resultFailDataTable.txt, by 720101's
// fail_rec_item and fail_rec_guide): the guide's quick link goes to the advised stage's world map,
// its guide opens the character guide at its page, and the advised item opens the shop on it.
public class FailAdviceTests
{
	const string Panel = "LevelUIManager/levelClear/DungeonResultPanel(Clone)", Guide = Panel + "/m_rootObject/m_guideRoot/";

	// Stage 720101 lost at once (the team's HP at 1), to the guide page; with shopFirst, after the
	// lobby's shop has loaded the shop's goods.
	internal static void LoseToTheGuidePage(bool shopFirst = false)
	{
		GameHost.ToLobby();
		if (shopFirst)
		{
			GameHost.Call("LobbyMainNew", "OnClickShop");
			GameHost.RunUntil(() => ShopManager.Find(3001, out _));
		}
		SharedData.stageIndex = 720101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled());
		foreach (AI member in LevelManager.instance.GetDeckPlayerAIList())
			if (member != null)
				member.status.hp = 1;
		LevelManager.instance.GetMyPlayerAI().status.hp = 1;
		GameHost.RunUntil(() => GameHost.Active(Panel + "/m_rootObject/FAIL_STEP_1/FailNextButton"), 30);
		GameHost.Click(Panel + "/m_rootObject/FAIL_STEP_1/FailNextButton");
		GameHost.RunUntil(() => GameHost.Active(Guide + "quickMoveButton"));
	}

	[Fact]
	public void QuickMoveGoesToTheAdvisedStage()
	{
		LoseToTheGuidePage();
		GameHost.Click(Guide + "quickMoveButton");
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && LobbySceneBase.instance != null && LobbySceneBase.GetCurrentScene() == LobbyScene.Dungeon_Region);
		Assert.Equal(710101, SharedData.stageIndex);
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void GuideOpensTheCharacterGuide()
	{
		LoseToTheGuidePage();
		GameHost.Click(Guide + "guideButton");
		Assert.True(GameHost.Active("GuideCharacter(Clone)"));
		Assert.True(UnityEngine.Object.FindObjectOfType<GuideCharacter>()._checkBoxPages[(int)GuideLinkType.CHARACTER_ENCHANT - 1].isChecked);
		GameHost.Click("GuideCharacter(Clone)/closeButton");
		Assert.False(GameHost.Active("GuideCharacter(Clone)"));
		Assert.True(GameHost.Active(Guide + "guideButton"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void LinkShopOpensTheShopOnTheAdvisedItem()
	{
		LoseToTheGuidePage(shopFirst: true);
		GameHost.Click(Guide + "linkShopButton");
		// The shop has moved to the advised item and let its link go (or the next opening would go there too).
		GameHost.RunUntil(() => GameHost.Label("ShopMain/ShopItemList/itemTable/ShopItemSlot(Clone)/nameLabel") == "Equipment draw" && SharedData.m_DragTargetData == null);
		Assert.Equal(LobbyScene.Shop, LobbySceneBase.GetCurrentScene());
		Assert.Empty(GameHost.exceptions);
	}
}
