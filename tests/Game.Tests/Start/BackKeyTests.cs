using UnityEngine;
using Xunit;

namespace Start;

// The lobby's UI camera takes the device's back key (CommonUtil.CheckQuit): on the main lobby it
// asks to exit, on a screen it goes back to the one before. Its tooltips find their camera.
public class BackKeyTests
{
	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		GameHost.Frames(2);
	}

	[Fact]
	public void BackKeyLeavesScreensAndAsksToExitOnTheLobby()
	{
		// A new player: what an earlier test leaves (unread mail starts the message tutorial) may start one
		// of the lobby's tutorials, which holds the back key.
		GameHost.ToTitle();
		GameHost.ToLobby();
		Back();
		Assert.Equal("EXIT_CONFIRM", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/cancelButton");

		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/dailyDungeonButton");
		GameHost.RunUntil(() => GameHost.Active("DailyDungeonMain"));
		GameHost.Click("DailyDungeonMain/modeEasy");
		Assert.True(GameHost.Active("ReadyMain"));
		Back();
		Assert.False(GameHost.Active("ReadyMain"));
		Assert.True(GameHost.Active("DailyDungeonMain"));
		Back();
		Assert.False(GameHost.Active("DailyDungeonMain"));
		Assert.True(LobbySceneBase.IsCurrentScene(LobbyScene.Main));

		// The shop's gift list is hidden until an item is given: one press leaves the shop.
		GameHost.Call("LobbyMainNew", "OnClickShop");
		GameHost.RunUntil(() => GameHost.Active("ShopMain/ShopItemList/itemTable/ShopItemSlot(Clone)"));
		Back();
		Assert.True(LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Assert.Empty(GameHost.exceptions);
	}

	// A stage's panel on the world map, once opened (here left for the ready screen and back), hides
	// with its root; the back key then leaves the map.
	[Fact]
	public void BackKeyLeavesTheWorldMapAfterAStagePanel()
	{
		GameHost.ToTitle();
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Frames(1);
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		Assert.True(GameHost.Active("ReadyMain"));
		Back();
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion"));
		Assert.False(GameHost.Active("DungeonRegion/infoPanel"));
		Back();
		Assert.False(GameHost.Active("DungeonRegion"));
		Assert.True(LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Assert.Empty(GameHost.exceptions);
	}

	// The start program's "wait TEXT" ends on a shown label that holds TEXT, printed or not (a popup
	// shown again with the same text prints no label line).
	[Fact]
	public void WaitEndsOnAShownLabelThatHoldsTheText()
	{
		GameHost.ToTitle();
		GameHost.ToLobby();
		Back();
		Assert.True(Program.Shows("EXIT_CONFIRM"));
		GameHost.Click("PopupUI/rootCamera/cancelButton");
		Assert.False(Program.Shows("EXIT_CONFIRM"));
	}

	// The hard mode's lock (shut for the day) tells why in a tooltip placed by the UI camera; the next
	// touch (here the menu bar's home button) closes it.
	[Fact]
	public void LockTooltipShowsUntilTheNextTouch()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/dailyDungeonButton");
		GameHost.RunUntil(() => GameHost.Active("DailyDungeonMain"));
		GameHost.Click("DailyDungeonMain/modeHard/lock");
		GameHost.Frames(3);
		Assert.Equal("DAILY_LOCK_TOOLTIP_HARD", GameHost.Label("TooltipUI(Clone)/descLabel"));

		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/HomeButton");
		Assert.False(GameHost.Active("TooltipUI(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}
}
