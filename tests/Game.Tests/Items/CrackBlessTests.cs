using Xunit;

namespace Items;

// The crack bless: bought in the shop's first tab (100 of the daily mission's 500 crystals), it
// comes to the client with the next crack start (the gold crack's replay: the only reply that tells
// the blesses held); its shop popup (as the world map's event icon opens it) then shows the button
// to the choice of characters; confirming with none picked is refused with the choice's own message,
// and cancel closes the choice. Picked, a character of the offer (one with its own equipment) is
// blessed: usecrackbless uses the bless, and the icon's count falls.
public class CrackBlessTests
{
	const string Result = "LevelUIManager/levelClear/CrackResultPanel(Clone)/m_rootObject/";

	[Fact]
	public void BlessIsRefusedWithNothingPickedAndUsedOnAPick()
	{
		Items.Manage.NewPlayer();
		Menus.ShopTests.ClaimDailyCrystals();
		Menus.ShopTests.OpenShop(null, "Key bundle");
		GameHost.Click("ShopMain/ShopItemList/itemTable/buttonBuy#2");
		Assert.Equal("Crack bless", GameHost.Label("ShopBuyPopup(Clone)/m_labelTitle"));
		GameHost.Click("ShopBuyPopup(Clone)/m_buttonBuy");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Equal(400, FriendManager.instance.myData.cash);

		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Event/031"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/031");
		GameHost.RunUntil(() => GameHost.Active("MissionControlShortcutPopupUI(Clone)/m_linkButton"));
		GameHost.Click("MissionControlShortcutPopupUI(Clone)/m_linkButton");
		GameHost.RunUntil(() => GameHost.Active("ReadyMain/startButton"));
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "replayButton"), 30);
		Assert.Equal(0, FriendManager.instance.myData.crackBlessCount);
		GameHost.Click(Result + "replayButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.crackBlessCount == 1);

		GameHost.ToLobby();
		AbstractPopupUI<CrackBlessShop>.instance.OnShow();
		GameHost.Click("CrackBlessShop(Clone)/m_objectOn/changeCharacterButton");
		GameHost.RunUntil(() => GameHost.Active("CrackBless(Clone)"));
		Assert.False(GameHost.Active("CrackBlessShop(Clone)"));

		int sent = GameHost.requests.Count;
		GameHost.Click("CrackBless(Clone)/okButton");
		Assert.Equal("CRACK_BLESS_NOT_SELECT", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.True(GameHost.Active("CrackBless(Clone)"));
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Click("CrackBless(Clone)/cancelButton");
		Assert.False(GameHost.Active("CrackBless(Clone)"));

		AbstractPopupUI<CrackBlessShop>.instance.OnShow();
		GameHost.Click("CrackBlessShop(Clone)/m_objectOn/changeCharacterButton");
		GameHost.RunUntil(() => GameHost.Active("CrackBless(Clone)/leftGrid/CrackCharSlot"));
		GameHost.Click("CrackBless(Clone)/leftGrid/CrackCharSlot#1");
		Assert.Equal("1/1", GameHost.Label("CrackBless(Clone)/labelCount"));
		GameHost.Click("CrackBless(Clone)/okButton");
		GameHost.RunUntil(() => GameHost.Popup == "CRACK_BLESS_CHANGE_MSG");
		Assert.Contains(GameHost.requests, r => r.StartsWith("usecrackbless ") && r.EndsWith("ctypes=1001"));
		Assert.Equal(0, FriendManager.instance.myData.crackBlessCount);
		Assert.Empty(GameHost.exceptions);
		// The bless and the reward taken stay the player's: the tests after start from a new player.
		Items.Manage.NewPlayer();
	}
}
