using Xunit;

namespace Menus3;

// The likability event, from the bottom bar's Event page: its screen shows the player's state
// (getlikabilityeventstatus); on the gift panel a gift dropped on the character is given
// (getlikabilityeventgift) for likability.
public class LikabilityTests
{
	const string Main = "EventLikabilityMain/";
	const string Normal = Main + "GIFTPanel/m_colliderNormal";

	// The Event page, the likability event, then its gift panel with the one normal gift held.
	static void OpenGifts()
	{
		GameHost.ToLobby();
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/004/_labelTitle") == "Likability");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/004");
		GameHost.RunUntil(() => GameHost.Label(Main + "m_baseUI/m_labelLikabilityLevel") == "EVENT_LIKABILITY_LV_1");
		GameHost.Click(Main + "m_baseUI/m_objectMenuRoot/GIFT");
		Assert.Equal("x1", GameHost.Label(Main + "GIFTPanel/m_labelCountNormal"));
	}

	[Fact]
	public void AGiftDroppedOnTheCharacterGivesLikability()
	{
		OpenGifts();
		GameHost.Click(Normal);
		GameHost.RunUntil(() => GameHost.Label(Main + "GIFTPanel/m_labelCountNormal") == "x0");

		Assert.Contains(GameHost.requests, r => r == "getlikabilityeventgift sid=" + FriendManager.instance.myData.sid + "&chocolate_type=1");
		Assert.Equal(10, EventLikabilityMain.instance.status.likability_value);
		Assert.Equal("(EVENT_LIKABILITY +10)", GameHost.Label(Main + "m_baseUI/m_messageBottom/m_labelMessage"));
		// With none left the gift takes no touch.
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Normal));
		Assert.Empty(GameHost.exceptions);
	}

	// The event counts likability up to its most: at 0 likability a most of 1 takes the gift, a
	// most of 0 gets the game's at-most message without asking the server.
	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void AGiftNeedsRoomBelowTheMostLikability(int most, bool given)
	{
		OpenGifts();
		int before = CommonData.EventLikabilityRewardMax;
		CommonData.EventLikabilityRewardMax = most;
		try
		{
			int gifts = GameHost.requests.FindAll(r => r.StartsWith("getlikabilityeventgift ")).Count;
			GameHost.Click(Normal);
			if (given)
				GameHost.RunUntil(() => GameHost.Label(Main + "GIFTPanel/m_labelCountNormal") == "x0");
			else
			{
				Assert.Equal("EVENT_LIKABILITY_MAX", GameHost.Popup);
				GameHost.Click("PopupUI/rootCamera/okButton");
			}
			Assert.Equal(given ? gifts + 1 : gifts, GameHost.requests.FindAll(r => r.StartsWith("getlikabilityeventgift ")).Count);
		}
		finally
		{
			CommonData.EventLikabilityRewardMax = before;
		}
		Assert.Empty(GameHost.exceptions);
	}
}
