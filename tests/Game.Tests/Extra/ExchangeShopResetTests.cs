using Xunit;

namespace Extra;

// The exchange shop's reset: offered only in the MIHO shop, to a player whose collected characters
// give the MIHO shop reset ability (text/data/abliltyList.txt: 1003 at ability level 1); it asks
// to renew the unsold goods (LOBBY_EXCHANGE_SHOP33) and sends tradestatus with reset=1. The raid
// shop offers none, ability or not. Each test's player holds the ability.
public class ExchangeShopResetTests : System.IDisposable
{
	const string Shop = "LobbyExchangeShopMain";

	// Given once the lobby is in (a login's character history sets the ability levels anew).
	static void GiveTheAbility()
	{
		CharacterDataManager.SetAbliltyLv(1003, 1);
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
	}

	public void Dispose()
	{
		CharacterDataManager.SetAbliltyLv(1003, 0);
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
	}

	[Fact]
	public void MihoShopIsResetWithTheAbility()
	{
		GameHost.ToLobby();
		GiveTheAbility();
		// The MIHO shop from the lobby's exchange list: the exchange_shop event's slot.
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_shop"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/exchange/exchange_shop");
		GameHost.RunUntil(() => GameHost.Active(Shop + "/m_resetButton"));
		Assert.Equal("1", GameHost.Label(Shop + "/m_resetButton/m_resetLabel"));

		GameHost.Click(Shop + "/m_resetButton");
		Assert.Equal("3", GameHost.Popup);
		int sent = GameHost.requests.Count;
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.requests.Count > sent);
		Assert.Equal("tradestatus sid=" + FriendManager.instance.myData.sid + "&trade_type=1&reset=1", GameHost.requests[sent]);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void RaidShopOffersNoReset()
	{
		GameHost.ToLobby();
		GiveTheAbility();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/bossRaidButton");
		GameHost.RunUntil(() => GameHost.Active("BossRaidLobbyMain/shopButton"));
		GameHost.Click("BossRaidLobbyMain/shopButton");
		GameHost.RunUntil(() => GameHost.Active(Shop + "/m_grid/ExchangeShopSlot"));
		Assert.False(GameHost.Active(Shop + "/m_resetButton"));
		Assert.Empty(GameHost.exceptions);
	}
}
