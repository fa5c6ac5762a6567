using System.Linq;
using Xunit;

namespace Menus;

// The shop, opened from the lobby's shop button: an item paid in the game's money is confirmed and
// bought with buyshopitem, a purse that falls short gets the game's own message, and an item paid
// with real money goes to the store, which answers unpaid here.
public class ShopTests
{
	const string Tabs = "ShopMain/ShopItemList/shopTabUi/m_normalTab/";
	const string Slot = "ShopMain/ShopItemList/itemTable/ShopItemSlot(Clone)/";
	const string ConfirmBuy = "ShopBuyPopup(Clone)/m_buttonBuy";
	// The lobby's top bar, over the shop too (its text leads with NGUI's colour tag).
	const string Coins = "LobbyMainNew/TopUI/etcGroup/eCoin/_coin";

	// The lobby's shop button, then a tab (its first slot showing the item named).
	internal static void OpenShop(string tab, string item)
	{
		GameHost.ToLobby();
		GameHost.Call("LobbyMainNew", "OnClickShop");
		GameHost.RunUntil(() => GameHost.Label(Slot + "nameLabel") != null);
		GameHost.Frames(3);
		if (tab != null)
			GameHost.Click(Tabs + tab);
		// The tab's old slots go at the frame's end.
		GameHost.Frames(1);
		Assert.Equal(item, GameHost.Label(Slot + "nameLabel"));
	}

	// The daily mission's reward 1, claimed on the missions screen: 500 crystals; then back to the
	// lobby at rest (its entry asks anew, and a late answer would redraw the screen opened next).
	internal static void ClaimDailyCrystals()
	{
		Social.MissionPagesTests.OpenMissions();
		GameHost.Click("MissionSpecialMain/tabs/Daily");
		GameHost.Click("MissionSpecialMain/dailyPage/reward1");
		GameHost.RunUntil(() => GameHost.Active("FullPopupUI(Clone)/rootCamera"));
		GameHost.Click("FullPopupUI(Clone)/rootCamera/okButton");
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("MissionSpecialMain"));
		GameHost.Frames(2);
		GameHost.RunUntil(() => GameHost.LobbyIdle() && !GameHost.Active("ProgressUI/overlay"));
	}

	// The key bundle, and the ETC tab's sale key bundle (at its sale price, 4,000, which its slot shows
	// beside the price), take coins and give 5 keys; the COIN_KEY tab's coin pouch takes 100 of the
	// daily mission's crystals and gives 10,000 coins. Each reply answers the purse kept, the second
	// buy's from what the first left (a new player's: the login's coins, no keys or crystals); the top
	// bar shows the coins left.
	[Theory]
	[InlineData(null, "Key bundle", 1002, "5,000", null, -5000, 0, 5)]
	[InlineData("ETC", "Sale key bundle", 1003, "5,000", "4,000", -4000, 0, 5)]
	[InlineData("COIN_KEY", "Coin pouch", 1004, "100", null, 10000, -100, 0)]
	public void GoodsAreBoughtWithTheirPrice(string tab, string item, int sn, string price, string salePrice, int coins, int crystals, int keys)
	{
		Items.Manage.NewPlayer();
		if (crystals < 0)
			ClaimDailyCrystals();
		OpenShop(tab, item);
		Assert.Equal(price, GameHost.Label(Slot + "priceLabel"));
		Assert.Equal(salePrice, GameHost.Label(Slot + "salePrice/label"));
		MyData my = FriendManager.instance.myData;
		(int had, int hadCash) = (my.coin, my.cash);
		Assert.EndsWith(had.ToString("#,###0"), GameHost.Label(Coins));
		my.life = 0;

		for (int buys = 1; buys <= 2; buys++)
		{
			int sent = GameHost.requests.Count;
			GameHost.Click(Slot + "buttonBuy");
			Assert.Equal(item, GameHost.Label("ShopBuyPopup(Clone)/m_labelTitle"));
			GameHost.Click(ConfirmBuy);
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));

			Assert.Contains(GameHost.requests.Skip(sent), r => r.StartsWith("buyshopitem ") && r.Contains("sn=" + sn + "&shophashcode=101"));
			Assert.Equal((had + coins * buys, hadCash + crystals * buys, keys * buys), (my.coin, my.cash, my.life));
			Assert.EndsWith((had + coins * buys).ToString("#,###0"), GameHost.Label(Coins));
			Assert.Equal("SHOP8", GameHost.Label("RewardItemUI(Clone)/titleLabel"));
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			Assert.False(GameHost.Active("RewardItemUI(Clone)"));
			// The closed reward popup goes at the frame's end.
			GameHost.Frames(1);
		}
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void CrystalsBoughtWithRealMoneyComeBackUnpaid()
	{
		OpenShop("CASH", "Crystal pack");
		int cash = FriendManager.instance.myData.cash;

		GameHost.Click(Slot + "buttonBuy");
		GameHost.RunUntil(() => GameHost.Popup != null);

		Assert.Equal("SHOP9", GameHost.Popup);
		Assert.Contains(GameHost.requests, r => r.StartsWith("billingstart ") && r.Contains("sn=2001") && r.Contains("itemid=crystal_300"));
		Assert.Contains(GameHost.requests, r => r == "billingcancel sid=" + FriendManager.instance.myData.sid + "&tid=T2001");
		Assert.Equal(BILLING_STATUS.NONE, Monster.TManager<ShopBuyClient>.Instance.status);
		Assert.Equal(cash, FriendManager.instance.myData.cash);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	// Each draw (3,000 coins) gives a piece of its own: two draws, two new pieces in the bag.
	[Fact]
	public void AnEquipmentDrawShowsTheDrawnPieceOnItsCard()
	{
		Items.Manage.NewPlayer();
		OpenShop("GACHA", "Equipment draw");
		int had = FriendManager.instance.myData.coin, pieces = FriendManager.instance.myData.inventory_list.Count;

		for (int draws = 1; draws <= 2; draws++)
		{
			int sent = GameHost.requests.Count;
			GameHost.Click(Slot + "buttonBuy");
			GameHost.Click(ConfirmBuy);
			GameHost.RunUntil(() => GameHost.Active("ShopGacha_1Item(Clone)/_shopGachaCard"));
			GameHost.Click("ShopGacha_1Item(Clone)/_shopGachaCard");
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));

			Assert.Contains(GameHost.requests.Skip(sent), r => r.StartsWith("buyshopitem ") && r.Contains("sn=3001&"));
			Assert.Equal("EQUIP_5003", GameHost.Label("RewardItemUI(Clone)/rewardEquipmentResultUI/nameLabel"));
			Assert.Equal((pieces + draws, had - 3000 * draws), (FriendManager.instance.myData.inventory_list.Count, FriendManager.instance.myData.coin));
			Assert.False(GameHost.Active("ShopGacha_1Item(Clone)"));
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			GameHost.Frames(1);
		}
		Assert.Equal(new[] { 5003, 5003 }, new long[] { 900301, 900302 }.Select(FriendManager.instance.FindInventoryItemId));
		Assert.Empty(GameHost.exceptions);
	}

	// A draw's result draws again (its rebuyButton): the same item's buy popup, and a second piece;
	// with the coins short of a third draw, the game's message (SHOP1) and nothing sent.
	[Fact]
	public void ADrawsResultDrawsAgain()
	{
		Items.Manage.NewPlayer();
		OpenShop("GACHA", "Equipment draw");
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Slot + "buttonBuy");
		GameHost.Click(ConfirmBuy);
		GameHost.RunUntil(() => GameHost.Active("ShopGacha_1Item(Clone)/_shopGachaCard"));
		GameHost.Click("ShopGacha_1Item(Clone)/_shopGachaCard");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));

		int sent = GameHost.requests.Count;
		GameHost.Click("RewardItemUI(Clone)/rewardEquipmentResultUI/rebuyButton");
		Assert.Equal("Equipment draw", GameHost.Label("ShopBuyPopup(Clone)/m_labelTitle"));
		GameHost.Click(ConfirmBuy);
		GameHost.RunUntil(() => GameHost.Active("ShopGacha_1Item(Clone)/_shopGachaCard"));
		GameHost.Click("ShopGacha_1Item(Clone)/_shopGachaCard");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Single(GameHost.requests.Skip(sent), r => r.StartsWith("buyshopitem ") && r.Contains("sn=3001&"));
		Assert.Equal(had - 6000, FriendManager.instance.myData.coin);
		Assert.Equal(5003, FriendManager.instance.FindInventoryItemId(900302));

		FriendManager.instance.myData.coin = 2999;
		sent = GameHost.requests.Count;
		GameHost.Click("RewardItemUI(Clone)/rewardEquipmentResultUI/rebuyButton");
		GameHost.Click(ConfirmBuy);
		Assert.Equal("SHOP1", GameHost.Popup);
		Assert.DoesNotContain(GameHost.requests.Skip(sent), r => r.StartsWith("buyshopitem "));
		GameHost.Click("PopupUI/rootCamera/okButton");
		FriendManager.instance.myData.coin = had - 6000;
		Assert.Empty(GameHost.exceptions);
	}

	// The purse is checked against the price (the sale price, when on sale) before anything is
	// sent: short by one coin gets SHOP1, no crystals SHOP3 (whose OK opens the crystal tab); the
	// exact price buys.
	[Theory]
	[InlineData(null, "Key bundle", 4999, "SHOP1")]
	[InlineData("ETC", "Sale key bundle", 3999, "SHOP1")]
	[InlineData("ETC", "Sale key bundle", 4000, null)]
	[InlineData("COIN_KEY", "Coin pouch", 200000, "SHOP3")]
	public void APurseThatFallsShortGetsTheGamesMessage(string tab, string item, int coin, string message)
	{
		OpenShop(tab, item);
		FriendManager.instance.myData.coin = coin;
		FriendManager.instance.myData.cash = 0;
		int buys = GameHost.requests.FindAll(r => r.StartsWith("buyshopitem ")).Count;

		GameHost.Click(Slot + "buttonBuy");
		GameHost.Click(ConfirmBuy);

		if (message == null)
		{
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
			Assert.Null(GameHost.Popup);
			Assert.Equal(buys + 1, GameHost.requests.FindAll(r => r.StartsWith("buyshopitem ")).Count);
		}
		else
		{
			Assert.Equal(message, GameHost.Popup);
			Assert.Equal(buys, GameHost.requests.FindAll(r => r.StartsWith("buyshopitem ")).Count);
			GameHost.Click("PopupUI/rootCamera/okButton");
			if (message == "SHOP3")
				Assert.Equal("Crystal pack", GameHost.Label(Slot + "nameLabel"));
			Assert.Equal(coin, FriendManager.instance.myData.coin);
		}
		Assert.Empty(GameHost.exceptions);
	}
}
