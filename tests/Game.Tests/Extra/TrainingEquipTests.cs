using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// Training equipment: a training-class character's equip button opens the training equipment
// screen; the next step of a piece opens its popup, whose training button pays through
// enchantorientalitem; after the result's OK the back key leaves the screen.
public class TrainingEquipTests : System.IDisposable
{
	// A step's material leaves the bag: the tests after start from a new player.
	public void Dispose() { Items.Manage.NewPlayer(); }

	const string Info = "CharacterInfoManage(Clone)";
	const string Popup = "TrainingEquipStepUpPopup(Clone)";

	// The player's training character (csn 21, CHAR_4001) from the manage list, then its equipment
	// (its weapon at the given step).
	static CharacterData OpenTrainingEquip(int weaponStep = 0)
	{
		Items.Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterSlot slot = Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy);
		Assert.True(UICamera.Click(slot.gameObject));
		GameHost.RunUntil(() => GameHost.Active(Info + "/setCharacterInfo/nameLabel"));
		FriendManager.instance.GetMyCharacterData(21).weapon_item_id = weaponStep;
		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active("TrainingEquipMain/rootSlotList_/slot1"));
		return FriendManager.instance.GetMyCharacterData(21);
	}

	[Fact]
	public void WeaponStepsUpForCoins()
	{
		CharacterData hero = OpenTrainingEquip();
		GameHost.Call("TrainingEquipMain/rootSlotList_/slot1", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/btnTraining_"));
		Assert.Equal("1,000", GameHost.Label(Popup + "/price1/label"));
		GameHost.RunUntil(() => AbstractPopupUI<TrainingEquipStepUpPopup>.instance.btnTraining_.isEnabled);
		int sent = GameHost.requests.Count, had = FriendManager.instance.myData.coin;
		GameHost.Click(Popup + "/btnTraining_");
		GameHost.RunUntil(() => GameHost.Active("TrainingEquipStepUpResultPopup(Clone)/okButton"));

		Assert.Contains("enchantorientalitem sid=" + FriendManager.instance.myData.sid + "&csn=21&subcategory=210&ticket_use=0", GameHost.requests.Skip(sent));
		Assert.Equal(1, hero.weapon_item_id);
		Assert.Equal(had - 1000, FriendManager.instance.myData.coin);
		GameHost.Click("TrainingEquipStepUpResultPopup(Clone)/okButton");
		Assert.Equal(TRAININGSLOT_STATE.PREPARED, GameObject.Find("TrainingEquipMain/rootSlotList_/slot2").GetComponent<TrainingSlot>().State);
		// A step that changes no model plays no effect that holds the back key.
		Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("TrainingEquipMain"));
		Assert.True(GameHost.Active("ManageMain"));
		Assert.Empty(GameHost.exceptions);
	}

	// Step 2 takes an EQUIP_5002 (the table's material): the material slot's picker lists the pieces
	// no one wears, and the one ticked is given (enchantorientalitemaddmaterial) and leaves the bag;
	// then the training button wakes.
	[Fact]
	public void StepTakesThePieceItNeeds()
	{
		CharacterData hero = OpenTrainingEquip(1);
		GameHost.Call("TrainingEquipMain/rootSlotList_/slot2", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/material1/btnSelect_"));
		GameHost.Click(Popup + "/material1/btnSelect_");
		const string Picker = "TrainingEquipStepUpMatEquipSelectPopup(Clone)";
		GameHost.RunUntil(() => GameHost.Active(Picker + "/m_panel/m_grid/EquipmentDecomposeSlot"));
		GameHost.Frames(1);
		EquipmentDecomposeSlot[] pieces = GameObject.Find(Picker + "/m_panel/m_grid").GetComponentsInChildren<EquipmentDecomposeSlot>();
		Assert.All(pieces, p => Assert.Equal(5002, p.Data.item_id));
		Assert.True(UICamera.Click(pieces[0].CheckBox.gameObject));
		GameHost.Click(Picker + "/m_button");
		Assert.Equal("TRAINIG_EQUIP_STEPUP1", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/material1/objReady_"));
		long isn = pieces[0].Data.isn;
		Assert.Contains("enchantorientalitemaddmaterial sid=" + FriendManager.instance.myData.sid + "&csn=21&subcategory=210&itemslot=500200&src_isns=" + isn, GameHost.requests);
		Assert.Null(FriendManager.instance.FindInventoryItem(isn));
		Assert.Equal(1, hero.trainingEquip_info.Single(m => m.characterId == 5002).qty);
		GameHost.RunUntil(() => AbstractPopupUI<TrainingEquipStepUpPopup>.instance.btnTraining_.isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// The server records each step paid for: after step 1 and its material, the weapon is at step 2,
	// each step for its coins (trainingEquipStepUpList.txt: 1,000, then 2,000).
	[Fact]
	public void SecondStepIsRecorded()
	{
		CharacterData hero = OpenTrainingEquip();
		int had = FriendManager.instance.myData.coin;
		foreach (string slot in new[] { "slot1", "slot2" })
		{
			GameHost.Call("TrainingEquipMain/rootSlotList_/" + slot, "OnSlotClick");
			GameHost.RunUntil(() => GameHost.Active(Popup + "/btnTraining_"));
			if (slot == "slot2")
			{
				GameHost.Click(Popup + "/material1/btnSelect_");
				GameHost.RunUntil(() => GameHost.Active("TrainingEquipStepUpMatEquipSelectPopup(Clone)/m_panel/m_grid/EquipmentDecomposeSlot"));
				GameHost.Frames(1);
				GameHost.Click("TrainingEquipStepUpMatEquipSelectPopup(Clone)/m_panel/m_grid/EquipmentDecomposeSlot/checkBox_");
				GameHost.Click("TrainingEquipStepUpMatEquipSelectPopup(Clone)/m_button");
				GameHost.Click("PopupUI/rootCamera/okButton");
			}
			GameHost.RunUntil(() => AbstractPopupUI<TrainingEquipStepUpPopup>.instance.btnTraining_.isEnabled);
			GameHost.Click(Popup + "/btnTraining_");
			GameHost.RunUntil(() => GameHost.Active("TrainingEquipStepUpResultPopup(Clone)/okButton"));
			GameHost.Click("TrainingEquipStepUpResultPopup(Clone)/okButton");
		}
		Assert.Equal(2, hero.weapon_item_id);
		Assert.Equal(had - 3000, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	// The step's buttons wake a moment after the popup counts the prices: the training button when
	// the coins cover the step, the ticket button when the character group's jade covers its tickets.
	[Theory]
	[InlineData(1000, 0, true, false)]
	[InlineData(999, 1, false, true)]
	public void StepButtonsFollowCoinsAndJade(int coins, int jade, bool training, bool ticket)
	{
		OpenTrainingEquip();
		FriendManager.instance.myData.coin = coins;
		FriendManager.instance.myData.SetMaterialList(Monster.CommonConst.EC_PartronSaintJade, jade);
		GameHost.Call("TrainingEquipMain/rootSlotList_/slot1", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/btnTraining_"));
		GameHost.Frames(30);
		TrainingEquipStepUpPopup popup = AbstractPopupUI<TrainingEquipStepUpPopup>.instance;
		Assert.Equal(training, popup.btnTraining_.isEnabled);
		Assert.Equal(ticket, popup.m_TicketTrainingBTN.isEnabled);
		popup.OnClickClose();
		Assert.Empty(GameHost.exceptions);
	}
}
