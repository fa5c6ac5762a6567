using System.Linq;
using UnityEngine;
using Xunit;

namespace Roster;

// The management screen's inventory: equipment no one wears is sold or decomposed several at once.
public class InventoryTests : System.IDisposable
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Sell = "EquipmentPackageSellPopup(Clone)/rootCamera_", Decompose = "EquipmentDecomposePopup(Clone)/rootCamera_";
	// The sale and decompose tests leave a new player, with all the pieces, for the tests after them.
	bool changed;

	public void Dispose()
	{
		if (changed)
			Items.Manage.NewPlayer();
	}

	static void OpenInventory(string button)
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.Click("ManageMain/inventory/" + button);
		// The check boxes take touches once they have started.
		GameHost.Frames(1);
	}

	// The pieces picked leave the bag for their prices (equipmentList.txt: EQUIP_5002 200, EQUIP_5003 400).
	[Fact]
	public void PickedEquipmentIsSold()
	{
		changed = true;
		Items.Manage.NewPlayer();
		OpenInventory("packageSellButton");
		int had = FriendManager.instance.myData.GetCoin();
		foreach (EquipmentPackageSellCell cell in GameObject.Find(Sell + "/grid_").GetComponentsInChildren<EquipmentPackageSellCell>())
			if (cell.Data.isn == 15 || cell.Data.isn == 13)
				UICamera.Click(cell.checkBox.gameObject);
		Assert.Equal("2", GameHost.Label("EquipmentPackageSellPopup(Clone)/labelCount_"));
		GameHost.Click(Sell + "/sellbutton_");
		Assert.Equal("600", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => FriendManager.instance.FindInventoryItem(15) == null && FriendManager.instance.FindInventoryItem(13) == null);
		Assert.Contains(GameHost.requests, r => r.StartsWith("sellitemmultiple ") && (r.EndsWith("isns=15,13") || r.EndsWith("isns=13,15")));
		Assert.Equal(had + 600, FriendManager.instance.myData.GetCoin());
		Assert.Empty(GameHost.exceptions);
	}

	// The pieces picked leave the bag, the others stay; each gives the stand-in's 3 of material 90001.
	[Fact]
	public void PickedEquipmentIsDecomposedIntoMaterials()
	{
		changed = true;
		OpenInventory("packageDecomposeButton");
		int had = FriendManager.instance.myData.GetMaterialQty(90001);
		foreach (EquipmentDecomposeSlot slot in GameObject.Find(Decompose + "/grid_").GetComponentsInChildren<EquipmentDecomposeSlot>())
			if (slot.Data.isn == 12 || slot.Data.isn == 14)
				UICamera.Click(slot.CheckBox.gameObject);
		Assert.Equal("2", GameHost.Label("EquipmentDecomposePopup(Clone)/equipCount_"));
		GameHost.Click(Decompose + "/okButton_");
		Assert.Equal("2", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => FriendManager.instance.FindInventoryItem(14) == null);
		Assert.Contains(GameHost.requests, r => r.StartsWith("decompositionitem ") && r.Contains("isns=14,12&"));
		Assert.Null(FriendManager.instance.FindInventoryItem(12));
		Assert.NotNull(FriendManager.instance.FindInventoryItem(13));
		Assert.Equal(had + 6, FriendManager.instance.myData.GetMaterialQty(90001));
		Assert.Empty(GameHost.exceptions);
	}

	// The decompose preview adds up each material over the picked pieces (text/data/decomposeList.txt
	// by grade: grade 5 gives 3 of 90001, grade 6 gives 5 of 90001 and 90002 by chance), in material
	// order; a chance material shows no count.
	[Fact]
	public void DecomposePreviewAddsUpEachMaterialOverThePickedPieces()
	{
		OpenInventory("packageDecomposeButton");
		foreach (EquipmentDecomposeSlot slot in GameObject.Find(Decompose + "/grid_").GetComponentsInChildren<EquipmentDecomposeSlot>())
			if (slot.Data.isn == 12 || slot.Data.isn == 13)
				UICamera.Click(slot.CheckBox.gameObject);
		Assert.Equal("2", GameHost.Label("EquipmentDecomposePopup(Clone)/equipCount_"));
		DecomposeResultSlot[] results = GameObject.Find("EquipmentDecomposePopup(Clone)/resultGrid_").GetComponentsInChildren<DecomposeResultSlot>();
		Assert.Equal(new[] { "MATERIAL_90001 X8", "MATERIAL_90002 X?" }, results.Select(r => r.labelmName_.text + " " + r.labelCount_.text));
		GameHost.Click(Decompose + "/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// With no piece picked the popup's button takes no touch: it turns on with a pick and off again
	// when the pick is undone, and nothing is sent.
	[Theory]
	[InlineData("packageSellButton", "EquipmentPackageSellPopup(Clone)", "sellbutton_")]
	[InlineData("packageDecomposeButton", "EquipmentDecomposePopup(Clone)", "okButton_")]
	public void NothingPickedLeavesTheButtonOff(string open, string popup, string button)
	{
		OpenInventory(open);
		int requests = GameHost.requests.Count;
		UIButton action = GameObject.Find(popup + "/rootCamera_/" + button).GetComponent<UIButton>();
		UICustomCheckbox box = GameObject.Find(popup + "/rootCamera_/grid_").GetComponentsInChildren<UICustomCheckbox>()[0];
		Assert.False(action.isEnabled);
		UICamera.Click(box.gameObject);
		Assert.True(action.isEnabled);
		UICamera.Click(box.gameObject);
		Assert.False(action.isEnabled);
		Assert.Equal(requests, GameHost.requests.Count);
		GameHost.Click(popup + "/rootCamera_/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The lock release lists the locked pieces no one wears; a grade's box ticks them, and the
	// release button sends UpdateItemLockMultiple and unlocks them.
	[Fact]
	public void LockedPieceIsReleased()
	{
		GameHost.ToLobby();
		InventoryData piece = FriendManager.instance.myData.inventory_list.First(i => !i.equipped && i.data.grade == EquipGrade.E_EG_NORMAL);
		piece.locked = true;
		OpenInventory("lockReleaseButton");
		const string Window = "LockReleaseEquipPopup(Clone)/rootCamera_";
		GameHost.RunUntil(() => GameHost.Active(Window + "/scrollView/grid/EquipmentPackageSellCell"));
		Assert.Equal(piece.isn, GameObject.Find(Window + "/scrollView/grid").GetComponentInChildren<EquipmentPackageSellCell>().Data.isn);
		GameHost.Click(Window + "/grade1");
		GameHost.Click(Window + "/releaseLock");
		GameHost.RunUntil(() => !piece.locked);
		Assert.Contains("UpdateItemLockMultiple sid=" + FriendManager.instance.myData.sid + "&isnList=" + piece.isn + "&lock_yn=0", GameHost.requests);
		Assert.Equal("1 1", GameHost.Label("LockReleaseEquipPopup(Clone)/lockNoticeObject/lockNoticeLabel"));
		Assert.Empty(GameHost.exceptions);
	}
}
