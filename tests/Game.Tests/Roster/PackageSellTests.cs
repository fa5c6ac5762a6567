using System.Linq;
using UnityEngine;
using Xunit;

namespace Roster;

// The management screen's package sale of characters and pets: the popup offers those that may go (not
// the team's, not a training character, not a rare pet), a grade box or a touch picks them, and its sell
// button (off while none is picked) asks, then sells them for their prices.
public class PackageSellTests : System.IDisposable
{
	const string Sale = "CharacterPetSellPopup(Clone)/rootCamera_";

	public void Dispose() { Items.Manage.NewPlayer(); }

	static long[] Offered()
	{
		GameHost.RunUntil(() => GameHost.Active(Sale + "/scroolview/grid/CharacterSlot_SellPopup"));
		return Object.FindObjectsOfType<CharacterSlot_SellPopup>().Select(s => s.data.csn).OrderBy(c => c).ToArray();
	}

	[Fact]
	public void SpareCharactersAreSoldTogether()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/allSellBtn");
		// The two CHAR_1003 (grade 2): the team (csn 1, 2, 4) and the training character stay.
		Assert.Equal(new long[] { 3, 5 }, Offered());
		Assert.False(Touch.Click(Sale + "/sellbtn"));
		GameHost.Click(Sale + "/grade2");
		Assert.Equal("2", GameHost.Label(Sale + "/sellcount"));
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Sale + "/sellbtn");
		Assert.Equal("300", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.GetMyCharacterData(3) == null);
		Assert.Contains("sellcharactermultiple sid=" + FriendManager.instance.myData.sid + "&src_csns=3,5", GameHost.requests);
		Assert.Null(FriendManager.instance.GetMyCharacterData(5));
		// characterList.txt: CHAR_1003's 150 each.
		Assert.Equal(had + 300, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void PetIsSoldFromThePetList()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myPetList/_grid/PetSlot"));
		GameHost.Click("ManageMain/myPetList/allSellBtn");
		// The two PET_50001 (normal); the rare and unique ones stay.
		Assert.Equal(new long[] { 5000000101, 5000000102 }, Offered());
		CharacterSlot_SellPopup slot = Object.FindObjectsOfType<CharacterSlot_SellPopup>().First(s => s.data.csn == 5000000102);
		Assert.True(UICamera.Click(slot.gameObject));
		Assert.Equal("1", GameHost.Label(Sale + "/sellcount"));
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Sale + "/sellbtn");
		Assert.Equal("100", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.GetMyPetData(5000000102) == null);
		Assert.Contains("sellpetmultiple sid=" + FriendManager.instance.myData.sid + "&src_pet_nos=5000000102", GameHost.requests);
		Assert.Equal(had + 100, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}
}
