using System.Linq;
using UnityEngine;
using Xunit;

namespace Extra;

// The training road's steps, one after the other: the server records each step that the training
// button pays for, so the second (after its material, a CHAR_1003) is the character's step 2.
public class TrainingStepTests : System.IDisposable
{
	// A step's material leaves the roster: the tests after start from a new player.
	public void Dispose() { Items.Manage.NewPlayer(); }

	const string Popup = "TrainingStepUpPopup(Clone)";

	static void Train()
	{
		GameHost.RunUntil(() => AbstractPopupUI<TrainingStepUpPopup>.instance.btnTraining_.isEnabled);
		GameHost.Click(Popup + "/btnTraining_");
		GameHost.RunUntil(() => GameHost.Active("TrainingStepUpResultPopup(Clone)/nameLabel_"));
	}

	[Fact]
	public void SecondStepIsRecorded()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		Assert.True(UICamera.Click(Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy).gameObject));
		GameHost.RunUntil(() => GameHost.Active(Items.Manage.Info + "/RunEnchantButton"));
		GameHost.Click(Items.Manage.Info + "/RunEnchantButton");
		GameHost.RunUntil(() => GameHost.Active("TrainingMain/rootSlotList_/slot1"));
		GameHost.Call("TrainingMain/rootSlotList_/slot1", "OnSlotClick");
		Train();
		UnityEngine.Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("TrainingStepUpResultPopup(Clone)"));

		GameHost.Call("TrainingMain/rootSlotList_/slot2", "OnSlotClick");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/material1/btnSelect_"));
		GameHost.Click(Popup + "/material1/btnSelect_");
		GameHost.RunUntil(() => GameHost.Active("TrainingStepUpMatCharSelectPopup(Clone)/panel_/grid_/EventExchangeCharSelectSlot"));
		GameHost.Click("TrainingStepUpMatCharSelectPopup(Clone)/panel_/grid_/EventExchangeCharSelectSlot");
		GameHost.Click("TrainingStepUpMatCharSelectPopup(Clone)/btnExchange_");
		GameHost.Click("PopupUI/rootCamera/okButton");
		Train();
		Assert.Equal(2, FriendManager.instance.GetMyCharacterData(21).enchant_lv);
		Assert.Equal(TRAININGSLOT_STATE.COMPLETE, GameObject.Find("TrainingMain/rootSlotList_/slot2").GetComponent<TrainingSlot>().State);
		Assert.Empty(GameHost.exceptions);
	}
}
