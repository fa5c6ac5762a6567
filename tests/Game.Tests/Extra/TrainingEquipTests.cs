using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// Training equipment: a training-class character's equip button opens the training equipment
// screen; the next step of a piece opens its popup, whose training button pays through
// enchantorientalitem.
public class TrainingEquipTests
{
	const string Info = "CharacterInfoManage(Clone)";
	const string Popup = "TrainingEquipStepUpPopup(Clone)";

	// The player's training character (csn 21, CHAR_4001) from the manage list, then its equipment.
	static CharacterData OpenTrainingEquip()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterSlot slot = Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy);
		Assert.True(UICamera.Click(slot.gameObject));
		GameHost.RunUntil(() => GameHost.Active(Info + "/setCharacterInfo/nameLabel"));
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
		int sent = GameHost.requests.Count;
		GameHost.Click(Popup + "/btnTraining_");
		GameHost.RunUntil(() => GameHost.Active("TrainingEquipStepUpResultPopup(Clone)/okButton"));

		Assert.Contains("enchantorientalitem sid=" + FriendManager.instance.myData.sid + "&csn=21&subcategory=210&ticket_use=0", GameHost.requests.Skip(sent));
		Assert.Equal(1, hero.weapon_item_id);
		Assert.Equal(199000, FriendManager.instance.myData.coin);
		GameHost.Click("TrainingEquipStepUpResultPopup(Clone)/okButton");
		Assert.Equal(TRAININGSLOT_STATE.PREPARED, GameObject.Find("TrainingEquipMain/rootSlotList_/slot2").GetComponent<TrainingSlot>().State);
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
