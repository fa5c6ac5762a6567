using System.Linq;
using Xunit;

namespace Crack;

// The crack bless shop's link (a player without blesses): the shop opens on the bless that the
// version reply names (CrackBlessItemSN), which its list holds.
public class CrackBlessLinkTests
{
	[Fact]
	public void LinkOpensTheShopOnTheBless()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/crackBlessIcon"));
		GameHost.Click("DungeonRegion/crackBlessIcon");
		GameHost.RunUntil(() => GameHost.Active("CrackBlessShop(Clone)/m_objectOff/gotoShopButton"));
		GameHost.Click("CrackBlessShop(Clone)/m_objectOff/gotoShopButton");
		// The shop's goods come in its own reply, after the other replies of its opening may have hidden the wait overlay.
		GameHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ShopItemSlot>().Any(s => s.gameObject.activeInHierarchy && s.CheckSn(CommonData.CrackBlessItemSN)) && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Frames(2);

		Assert.Null(GameHost.Popup);
		ShopItemSlot bless = UnityEngine.Object.FindObjectsOfType<ShopItemSlot>().Single(s => s.gameObject.activeInHierarchy && s.CheckSn(CommonData.CrackBlessItemSN));
		Assert.Equal("Crack bless", bless.nameLabel.text);
		Assert.Empty(GameHost.exceptions);
	}
}
