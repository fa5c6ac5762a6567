using Xunit;

namespace Items;

// The crack bless: its shop popup (as the world map's event icon opens it) leads to the choice of
// characters; confirming with none picked is refused with the choice's own message.
public class CrackBlessTests
{
	[Fact]
	public void BlessWithNothingPickedIsRefused()
	{
		GameHost.ToLobby();
		AbstractPopupUI<CrackBlessShop>.instance.OnShow();
		GameHost.Call("CrackBlessShop(Clone)", "OnClickChangeCharacter");
		GameHost.RunUntil(() => GameHost.Active("CrackBless(Clone)"));
		Assert.False(GameHost.Active("CrackBlessShop(Clone)"));

		int sent = GameHost.requests.Count;
		GameHost.Call("CrackBless(Clone)", "OnClickOk");
		Assert.Equal("CRACK_BLESS_NOT_SELECT", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.True(GameHost.Active("CrackBless(Clone)"));
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Call("CrackBless(Clone)", "OnClickCancel");
		Assert.False(GameHost.Active("CrackBless(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}
}
