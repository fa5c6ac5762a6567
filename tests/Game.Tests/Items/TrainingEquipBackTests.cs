using System.Linq;
using UnityEngine;
using Xunit;

namespace Items;

// The training equipment screen is left by the back key after a step's result is confirmed (a step
// that changes no model plays no effect that holds the key).
public class TrainingEquipBackTests : System.IDisposable
{
	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void BackKeyLeavesAfterAStepsResult()
	{
		Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		Assert.True(UICamera.Click(Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy).gameObject));
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/RunEquipButton"));
		GameHost.Click(Manage.Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active("TrainingEquipMain/rootSlotList_/slot1"));
		GameHost.Call("TrainingEquipMain/rootSlotList_/slot1", "OnSlotClick");
		GameHost.RunUntil(() => AbstractPopupUI<TrainingEquipStepUpPopup>.IsShow() && AbstractPopupUI<TrainingEquipStepUpPopup>.instance.btnTraining_.isEnabled);
		GameHost.Click("TrainingEquipStepUpPopup(Clone)/btnTraining_");
		GameHost.RunUntil(() => GameHost.Active("TrainingEquipStepUpResultPopup(Clone)/okButton"));
		GameHost.Click("TrainingEquipStepUpResultPopup(Clone)/okButton");

		Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("TrainingEquipMain"));
		Assert.True(GameHost.Active("ManageMain"));
		Assert.Empty(GameHost.exceptions);
	}
}
