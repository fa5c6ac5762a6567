using Xunit;

namespace Items;

// The crack bless: its shop popup (as the world map's event icon opens it) shows, with blesses
// held, the button to the choice of characters; confirming with none picked is refused with the
// choice's own message, and cancel closes the choice.
public class CrackBlessTests
{
	[Fact]
	public void BlessWithNothingPickedIsRefused()
	{
		GameHost.ToLobby();
		// A new player holds no blesses (the shop shows only its way to the bless item): the test gives one.
		FriendManager.instance.myData.crackBlessCount = 1;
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
		FriendManager.instance.myData.crackBlessCount = 0;
		Assert.Empty(GameHost.exceptions);
	}
}
