using System.Linq;
using UnityEngine;
using Xunit;

namespace Items;

// Training: a training-class character's enchant button opens the training road, whose slot of the
// next step opens the step-up popup; its training button pays coins through enchantoriental.
public class TrainingTests : System.IDisposable
{
	// A step's material leaves the roster: the tests after start from a new player.
	public void Dispose() { Manage.NewPlayer(); }

	const string Popup = "TrainingStepUpPopup(Clone)";

	// The player's training character (csn 21, CHAR_4001) from the manage list, then its training road.
	static CharacterData OpenTraining(int enchantLv = 0)
	{
		Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterSlot slot = Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy);
		Assert.True(UICamera.Click(slot.gameObject));
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/setCharacterInfo/nameLabel"));
		FriendManager.instance.GetMyCharacterData(21).enchant_lv = enchantLv;
		GameHost.Click(Manage.Info + "/RunEnchantButton");
		GameHost.RunUntil(() => GameHost.Active("TrainingMain/rootSlotList_/slot1"));
		return FriendManager.instance.GetMyCharacterData(21);
	}

	[Fact]
	public void TrainingCharacterStepsUpForCoins()
	{
		CharacterData hero = OpenTraining();
		GameHost.Call("TrainingMain/rootSlotList_/slot1", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/btnTraining_"));
		Assert.Equal("1,000", GameHost.Label(Popup + "/price1/label"));

		// The button wakes a second after the popup has counted the step's materials (none) and prices.
		GameHost.RunUntil(() => AbstractPopupUI<TrainingStepUpPopup>.instance.btnTraining_.isEnabled);
		int sent = GameHost.requests.Count, had = FriendManager.instance.myData.coin;
		GameHost.Click(Popup + "/btnTraining_");
		GameHost.RunUntil(() => GameHost.Active("TrainingStepUpResultPopup(Clone)/nameLabel_"));

		Assert.Contains("enchantoriental sid=" + FriendManager.instance.myData.sid + "&csn=21&ticket_use=0", GameHost.requests.Skip(sent));
		Assert.Equal(1, hero.enchant_lv);
		Assert.Equal(had - 1000, FriendManager.instance.myData.coin);
		Assert.Equal("CHAR_4001", GameHost.Label("TrainingStepUpResultPopup(Clone)/nameLabel_"));
		Assert.Empty(GameHost.exceptions);
	}

	// Short of the step's coins, the training button sends nothing and offers the coin shop.
	[Fact]
	public void StepUpShortOfCoinsOffersTheCoinShop()
	{
		OpenTraining();
		GameHost.Call("TrainingMain/rootSlotList_/slot1", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/btnTraining_"));
		FriendManager.instance.myData.coin = 999;
		int sent = GameHost.requests.Count;
		GameHost.Call(Popup, "OnClickTraining");
		Assert.Equal("SHOP1", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	// Step 2 takes a CHAR_1003 (the table's material): its training button stays off until the
	// material slot's picker gives the player's one (enchantorientaladdmaterial), which leaves the
	// roster.
	[Fact]
	public void StepTakesTheCharacterItNeeds()
	{
		CharacterData hero = OpenTraining(1);
		GameHost.Call("TrainingMain/rootSlotList_/slot2", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/material1/btnSelect_"));
		Assert.Equal("CHAR_1003", GameHost.Label(Popup + "/material1/labelName_"));
		GameHost.Frames(30);
		Assert.False(AbstractPopupUI<TrainingStepUpPopup>.instance.btnTraining_.isEnabled);

		GameHost.Click(Popup + "/material1/btnSelect_");
		const string Picker = "TrainingStepUpMatCharSelectPopup(Clone)";
		GameHost.RunUntil(() => GameHost.Active(Picker + "/panel_/grid_/EventExchangeCharSelectSlot"));
		GameHost.Click(Picker + "/panel_/grid_/EventExchangeCharSelectSlot");
		GameHost.Click(Picker + "/btnExchange_");
		Assert.Equal("TRAINIG_STEPUP10", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/material1/objReady_"));
		Assert.Contains("enchantorientaladdmaterial sid=" + FriendManager.instance.myData.sid + "&csn=21&material_ctype=1003&src_csns=3", GameHost.requests);
		Assert.Null(FriendManager.instance.GetMyCharacterData(3));
		Assert.Equal(1, hero.training_info.Single(m => m.characterId == 1003).qty);
		GameHost.RunUntil(() => AbstractPopupUI<TrainingStepUpPopup>.instance.btnTraining_.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// The road's slots: a step below the character's training value is done, the next one is ready
	// (the only one whose training button wakes), the rest wait.
	[Theory]
	[InlineData(0, TRAININGSLOT_STATE.PREPARED, TRAININGSLOT_STATE.UNPREPARED)]
	[InlineData(1, TRAININGSLOT_STATE.COMPLETE, TRAININGSLOT_STATE.PREPARED)]
	[InlineData(2, TRAININGSLOT_STATE.COMPLETE, TRAININGSLOT_STATE.COMPLETE)]
	public void StepSlotsFollowTheTrainingValue(int enchantLv, TRAININGSLOT_STATE step1, TRAININGSLOT_STATE step2)
	{
		OpenTraining(enchantLv);
		Assert.Equal(step1, GameObject.Find("TrainingMain/rootSlotList_/slot1").GetComponent<TrainingSlot>().State);
		Assert.Equal(step2, GameObject.Find("TrainingMain/rootSlotList_/slot2").GetComponent<TrainingSlot>().State);
		Assert.Empty(GameHost.exceptions);
	}
}
