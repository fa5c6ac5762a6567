using System.Linq;
using UnityEngine;
using Xunit;

namespace Roster;

// The character screen's costume tab (from the lobby's manage list): an owned costume is worn.
public class CostumeTests : System.IDisposable
{
	const string Info = "CharacterInfoManage(Clone)", List = Info + "/CostumeList";
	// A test that buys or evolves a costume leaves a new player for the tests after it.
	bool changed;

	public void Dispose()
	{
		if (changed)
			Items.Manage.NewPlayer();
	}

	static CostumeChangeSlot[] OpenCostumes()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot");
		GameHost.RunUntil(() => GameHost.Active(Info + "/tabs/CostumeTab"));
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		GameHost.Frames(1);
		GameHost.Click(Info + "/tabs/CostumeTab");
		GameHost.RunUntil(() => GameHost.Active(List + "/view/grid") && GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>().Length == 4);
		Assert.Contains(GameHost.requests, r => r.StartsWith("getcharactercostume ") && r.EndsWith("ctype=" + hero.character));
		GameHost.Frames(1);
		return GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>();
	}

	[Fact]
	public void OwnedCostumeIsWorn()
	{
		CostumeChangeSlot costume = OpenCostumes().Single(s => s.data.costume_id == 1101);
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		UICamera.Click(costume.gameObject);
		GameHost.RunUntil(() => GameHost.Active(List + "/wearButton"));
		GameHost.Click(List + "/wearButton");
		GameHost.RunUntil(() => hero.skinIdx == 1101);
		Assert.Contains(GameHost.requests, r => r.StartsWith("wearcharactercostume ") && r.Contains("csn=" + hero.csn + "&costumeid=1101"));
		Assert.Equal(costume.data.owned_grade, hero.skin_grade);
		Assert.Empty(GameHost.exceptions);
	}

	// A costume bought for coins (1102, 5,000) joins the list as owned, and is worn.
	[Fact]
	public void BoughtCostumeJoinsTheList()
	{
		changed = true;
		Items.Manage.NewPlayer();
		CostumeChangeSlot costume = OpenCostumes().Single(s => s.data.costume_id == 1102);
		int had = FriendManager.instance.myData.coin;
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		UICamera.Click(costume.gameObject);
		GameHost.RunUntil(() => GameHost.Active(List + "/purchaseButton"));
		GameHost.Click(List + "/purchaseButton");
		Assert.Equal("5000 CHAR_1102", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
		Assert.Contains(GameHost.requests, r => r == "buycharactercostume sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&costumeid=1102&ctype=" + hero.character);
		GameHost.Frames(1);
		CostumeChangeSlot bought = GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>().Single(s => s.data.costume_id == 1102);
		Assert.True(bought.data.owned_yn);
		Assert.Equal((1102, 5), (hero.skinIdx, hero.skin_grade));
		Assert.Equal(had - 5000, FriendManager.instance.myData.coin);
		GameHost.Click("RewardItemUI(Clone)/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// An owned costume's evolve button opens the evolve popup (its grade now and next), whose button
	// sends evolvecharactercostume; the list is read again, with the costume's new grade.
	[Fact]
	public void OwnedCostumeEvolves()
	{
		CostumeChangeSlot costume = OpenCostumes().Single(s => s.data.costume_id == 1101);
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		UICamera.Click(costume.gameObject);
		GameHost.RunUntil(() => GameHost.Active(List + "/evolveButton"));
		GameHost.Click(List + "/evolveButton");
		const string Popup = "CostumeEvolvePopupUI(Clone)";
		Assert.Equal(("COSTUME_GRADE5", "COSTUME_GRADE6"), (GameHost.Label(Popup + "/gradeBefore/_gradeLabel"), GameHost.Label(Popup + "/gradeAfter/_gradeLabel")));
		int sent = GameHost.requests.Count;
		changed = true;
		GameHost.Click(Popup + "/rootCamera_/evolveButton");
		GameHost.RunUntil(() => !GameHost.Active(Popup) && GameHost.requests.Skip(sent).Count(r => r.StartsWith("getcharactercostume ")) == 1);
		Assert.Contains(GameHost.requests, r => r == "evolvecharactercostume sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&costumeid=1101&ctype=" + hero.character);
		// The list read again holds the new grade.
		GameHost.RunUntil(() => GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>().Any(s => s.data.costume_id == 1101 && s.data.owned_grade == 6));
		Assert.Empty(GameHost.exceptions);
	}

	// A costume not owned shows its price on the purchase button (the shipped language table's
	// COSTUME07). It is bought in cash when it has a cash price, else in coins: enough of it asks to
	// confirm (COSTUME01 for cash, COSTUME02 for coins), too little offers the shop (SHOP3, SHOP1);
	// their OK opens the shop's tab (CASH: the crystal pack; COIN_KEY: the coin pouch).
	[Theory]
	[InlineData(1102, "5000", 0, 4999, "SHOP1", "Coin pouch")]
	[InlineData(1102, "5000", 0, 5000, "5000 CHAR_1102", null)]
	[InlineData(1103, "300", 299, 100000, "SHOP3", "Crystal pack")]
	[InlineData(1103, "300", 300, 0, "300 CHAR_1103 300", null)]
	public void CostumeIsBoughtOnlyWithEnoughCashOrCoins(int costumeId, string price, int cash, int coins, string message, string shopItem)
	{
		CostumeChangeSlot costume = OpenCostumes().Single(s => s.data.costume_id == costumeId);
		MyData me = FriendManager.instance.myData;
		(int hadCash, int hadCoins) = (me.cash, me.coin);
		(me.cash, me.coin) = (cash, coins);
		try
		{
			UICamera.Click(costume.gameObject);
			GameHost.RunUntil(() => GameHost.Active(List + "/purchaseButton"));
			Assert.Equal(price, GameHost.Label(List + "/purchaseButton/label"));
			int requests = GameHost.requests.Count;
			GameHost.Click(List + "/purchaseButton");
			Assert.Equal(message, GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/" + (shopItem != null ? "okButton" : "cancelButton"));
			Assert.DoesNotContain(GameHost.requests.Skip(requests), r => r.StartsWith("buycharactercostume "));
			if (shopItem != null)
				GameHost.RunUntil(() => GameHost.Label("ShopMain/ShopItemList/itemTable/ShopItemSlot(Clone)/nameLabel") == shopItem);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			(me.cash, me.coin) = (hadCash, hadCoins);
		}
	}
}
