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
		// Its reward closed, the shop tells that all is sold.
		GameHost.Click("RewardItemUI(Clone)/closeButton");
		GameHost.Click("MissionControlShortcutPopupUI(Clone)/m_cancelButton");

		OpenMihoShop();
		Assert.Equal("(0/1)", GameHost.Label(Slot + "/m_buyCntLabel"));
		Assert.False(GameObject.Find(Slot).GetComponent<ExchangeShopSlot>().m_buyButton.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// Short of the raid coins, the buy gets the code's own message and nothing is sent.
	[Fact]
	public void ShortOfRaidCoinsNothingIsSent()
	{
		OpenRaidShop(9);
		int sent = Buy();
		Assert.Equal("COMMON12", GameHost.Popup);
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
