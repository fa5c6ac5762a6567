using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// The raid's exchange shop: the boss raid lobby's shop button (or the Event page's exchange list)
// asks for the shop's state (tradestatus) and opens the shop; a slot's buy button, confirmed in the
// buy popup, trades the raid coins for the goods (trade).
public class ExchangeShopTests : System.IDisposable
{
	const string Shop = "LobbyExchangeShopMain";
	const string Slot = Shop + "/m_grid/ExchangeShopSlot";
	const int RaidCoin = 90120;
	// A test that trades leaves a new player for the tests after it.
	bool soldOut;

	public void Dispose()
	{
		if (soldOut)
			Items.Manage.NewPlayer();
	}

	// The slot's buy button, confirmed in the buy popup: the requests' count before the confirmation.
	static int Buy()
	{
		GameHost.Click(Slot + "/m_buyButton");
		GameHost.RunUntil(() => GameHost.Active("ShopBuyPopup(Clone)/m_buttonBuy"));
		int sent = GameHost.requests.Count;
		GameHost.Click("ShopBuyPopup(Clone)/m_buttonBuy");
		return sent;
	}

	// The MIHO shop from the Event page's exchange list.
	static void OpenMihoShop()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_shop"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_shop");
		GameHost.RunUntil(() => GameHost.Active(Slot + "/m_buyButton"));
	}

	// The raid shop from the boss raid lobby, with the given raid coins held (none: the login's).
	static void OpenRaidShop(int coins = -1)
	{
		GameHost.ToLobby();
		if (coins >= 0)
			FriendManager.instance.myData.SetMaterialList(RaidCoin, coins);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
		GameHost.RunUntil(() => GameHost.Active("BossRaidLobbyMain/shopButton"));
		GameHost.Click("BossRaidLobbyMain/shopButton");
		GameHost.RunUntil(() => GameHost.Active(Slot + "/m_buyButton"));
	}

	// A new player's raid coins (the login's 20) buy the goods twice, 10 each: a raid slot has no buy
	// limit, so after a trade it still sells.
	[Fact]
	public void RaidCoinsBuyTheGoods()
	{
		soldOut = true;
		Items.Manage.NewPlayer();
		OpenRaidShop();
		Assert.Contains(GameHost.requests, r => r == "tradestatus sid=" + FriendManager.instance.myData.sid + "&trade_type=2&reset=0");
		Assert.Equal("10", GameHost.Label(Slot + "/m_priceLabel"));
		int had = FriendManager.instance.myData.GetMaterialQty(RaidCoin);
		for (int trades = 1; trades <= 2; trades++)
		{
			int sent = Buy();
			GameHost.RunUntil(() => GameHost.requests.Count > sent && GameHost.Active("RewardItemUI(Clone)"));

			Assert.Equal("trade sid=" + FriendManager.instance.myData.sid + "&hash_code=7&slot=1&index=1&trade_type=2", GameHost.requests[sent]);
			Assert.Equal(had - 10 * trades, FriendManager.instance.myData.GetMaterialQty(RaidCoin));
			Assert.True(GameObject.Find(Slot).GetComponent<ExchangeShopSlot>().m_buyButton.isEnabled);
			Assert.Equal("LOBBY_EXCHANGE_SHOP11", GameHost.Label(Slot + "/m_buyCntLabel"));
			// The closed reward popup goes at the frame's end.
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			GameHost.Frames(1);
		}
		Assert.Empty(GameHost.exceptions);
	}

	// The MIHO shop's goods sell once (limit_buy_count 1): the trade counts (1/1 to 0/1) and takes
	// the 100 coins; then the slot takes no buy, also when the shop is opened again.
	[Fact]
	public void MihoGoodsSellUpToTheirLimit()
	{
		soldOut = true;
		Items.Manage.NewPlayer();
		OpenMihoShop();
		int had = FriendManager.instance.myData.coin;
		Assert.Equal("(1/1)", GameHost.Label(Slot + "/m_buyCntLabel"));
		int sent = Buy();
		GameHost.RunUntil(() => GameHost.requests.Count > sent && GameHost.Active("RewardItemUI(Clone)"));
		Assert.Equal("trade sid=" + FriendManager.instance.myData.sid + "&hash_code=1&slot=1&index=1&trade_type=1", GameHost.requests[sent]);
		Assert.Equal("(0/1)", GameHost.Label(Slot + "/m_buyCntLabel"));
		Assert.Equal(had - 100, FriendManager.instance.myData.coin);
		Assert.False(GameObject.Find(Slot).GetComponent<ExchangeShopSlot>().m_buyButton.isEnabled);
		// Its reward closed, the shop's other slots (not yet open) leave it not all sold: no notice.
		GameHost.Click("RewardItemUI(Clone)/closeButton");
		GameHost.Frames(2);
		Assert.False(GameHost.Active("MissionControlShortcutPopupUI(Clone)"));

		OpenMihoShop();
		Assert.Equal("(0/1)", GameHost.Label(Slot + "/m_buyCntLabel"));
		Assert.False(GameObject.Find(Slot).GetComponent<ExchangeShopSlot>().m_buyButton.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// The MIHO shop has three slots, one open (tradestatus's open_slot 1, max_slot 3): slot 3, past the
	// next to open, tells so (LOBBY_EXCHANGE_SHOP7) when touched; slot 2 opens for its 1,000 coins
	// (tradeopenslot), and slot 3 is then the next to open.
	[Fact]
	public void ALockedSlotOpensAfterTheNext()
	{
		soldOut = true;
		Items.Manage.NewPlayer();
		OpenMihoShop();
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Shop + "/m_grid/m_disableCollider#2");
		Assert.Equal("LOBBY_EXCHANGE_SHOP7", GameHost.Label("MissionControlShortcutPopupUI(Clone)/nameLabel"));
		Assert.Equal("LOBBY_EXCHANGE_SHOP9", GameHost.Label("MissionControlShortcutPopupUI(Clone)/descLabel"));
		GameHost.Click("MissionControlShortcutPopupUI(Clone)/m_cancelButton");

		GameHost.Click(Shop + "/m_grid/m_extendButton#2");
		Assert.Equal("1000", GameHost.Label("PopupUI/rootCamera/innerUI/messageLabel"));
		int sent = GameHost.requests.Count;
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.coin == had - 1000);
		Assert.Equal("tradeopenslot sid=" + FriendManager.instance.myData.sid + "&open_slot=2&trade_type=1", GameHost.requests[sent]);
		// Slot 2's lock goes; slot 3's cover takes no touch, its open button does.
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Shop + "/m_grid/m_disableCollider#1"));
		Assert.True(GameObject.Find(Shop + "/m_grid").GetComponentsInChildren<ExchangeShopSlot>()[2].m_extendButton.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// Short of the raid coins, the buy gets the code's own message and nothing is sent.
	[Fact]
	public void ShortOfRaidCoinsNothingIsSent()
	{
		OpenRaidShop(9);
		int sent = Buy();
		Assert.Equal("MATERIAL_90120", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count);
		Assert.Equal(9, FriendManager.instance.myData.GetMaterialQty(RaidCoin));
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The Event page's exchange list (LobbyExchangeMain) takes the menu list's exchange events
	// (recommend 100-1000); the raid exchange's slot opens the raid's shop.
	[Fact]
	public void ExchangeListOfTheEventPageOpensTheRaidShop()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_raid"));
		int sent = GameHost.requests.Count;
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_raid");
		GameHost.RunUntil(() => GameHost.Active(Slot + "/m_buyButton"));

		Assert.Equal("tradestatus sid=" + FriendManager.instance.myData.sid + "&trade_type=2&reset=0", GameHost.requests[sent]);
		Assert.Equal("EXCHANGE_SHOP_RAIDE_SPEECH1", GameHost.Label(Shop + "/m_speechLabel"));
		Assert.Empty(GameHost.exceptions);
	}
}
