using System.Linq;
using UnityEngine;
using Xunit;

namespace Menus;

// The grow package popup of the lobby's entry from the title (ShopBuyMission): once a day, the
// first package of CommonConst.SHOP_GROW_PACKAGE in the shop's tables (sn 1001, item type 45)
// opens ShopBuyMissionPopup. Only the shop screen loads the tables, so a new player sees it when
// the shop is touched as the lobby comes in, before the entry's popups; its close goes on with them.
public class GrowPackageTests
{
	const string Popup = "ShopBuyMissionPopup(Clone)";

	[Fact]
	public void ShopTouchedAsTheLobbyComesInOpensTheGrowPackagePopup()
	{
		try
		{
			// A new device: no day's stamp.
			PlayerPrefs.DeleteKey(Monster.CommonConst.SHOP_BUY_MISSION_DATE_KEY);
			GameHost.ToTitle();
			GameHost.GuestLogin();
			GameHost.CreatePlayer("Grower");
			GameHost.RunUntil(() => GameHost.Active("LobbyMainNew"));
			GameHost.Call("LobbyMainNew", "OnClickShop");
			GameHost.RunUntil(() => GameHost.Active(Popup), 30);

			Assert.Equal("Grow package", GameHost.Label(Popup + "/m_labelTitle"));
			// The package's missions (CommonConst.SHOP_GROW_PACKAGE's quest 20, its steps after the
			// start mission): a row each.
			Assert.Equal(new[] { "Reach level 10", "Reach level 20" }, Object.FindObjectsOfType<ShopBuyMissionSlot>().Select(row => row.m_labelTitle.text).OrderBy(title => title));
			Assert.Equal(LobbyMainNew.Lobby.ShopBuyMission, LobbyMainNew.instance.GetState());
			GameHost.Click(Popup + "/closeButton");
			GameHost.RunUntil(() => GameHost.Popup == "LOBBY105", 30);
			Assert.False(GameHost.Active(Popup));
			GameHost.RunUntil(GameHost.LobbyIdle, 30);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
