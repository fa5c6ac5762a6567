using UnityEngine;
using Xunit;

namespace Menus;

// The grow package popup of the lobby's entry from the title (ShopBuyMission): once a day, the
// first package of Monster.CommonConst.SHOP_GROW_PACKAGE that the shop's tables hold (sn 1001, item type
// 45) opens ShopBuyMissionPopup. The day is stamped before the tables are looked at, and only the
// shop screen loads them, so it shows at a later day's login on a device that opened the shop.
public class GrowPackageTests
{
	const string Popup = "ShopBuyMissionPopup(Clone)";

	[Fact]
	public void NextDayLoginOpensTheGrowPackagePopup()
	{
		GameHost.ToLobby();
		GameHost.Call("LobbyMainNew", "OnClickShop");
		GameHost.RunUntil(() => ShopManager.Find(Monster.CommonConst.SHOP_GROW_PACKAGE[0, 0], out _));
		// The next day.
		PlayerPrefs.DeleteKey(Monster.CommonConst.SHOP_BUY_MISSION_DATE_KEY);
		GameHost.ToTitle(false);
		GameHost.GuestLogin();
		GameHost.RunUntil(() => GameHost.Active(Popup), 30);

		Assert.Equal("Grow package", GameHost.Label(Popup + "/m_labelTitle"));
		Assert.Equal(LobbyMainNew.Lobby.ShopBuyMission, LobbyMainNew.instance.GetState());
		GameHost.Call(Popup, "OnClickClose");
		GameHost.RunUntil(GameHost.LobbyIdle, 30);
		Assert.Empty(GameHost.exceptions);
	}
}
