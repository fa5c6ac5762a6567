using Xunit;

namespace Items;

// A piece of equipment sent to the enchant screen from its detail popup: the popup's enchant button
// opens the enchant screen in the mode the piece calls for, with the piece as its target.
public class EquipmentEnchantTests : System.IDisposable
{
	const string Detail = "EquipmentDetailPopup(Clone)/selectedEquip";

	public void Dispose() { Manage.NewPlayer(); }

	// The ring of the character's equipment list (isn 13), as the equip test reaches it.
	static InventoryData OpenRingDetail(int enchantLv)
	{
		Manage.OpenFirstCharacter();
		InventoryData ring = FriendManager.instance.FindInventoryItem(13);
		ring.enchant_lv = enchantLv;
		GameHost.Click(Manage.Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		GameHost.Click(Manage.Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip");
		GameHost.RunUntil(() => GameHost.Active(Detail + "/button2"));
		return ring;
	}

	[Fact]
	public void EnchantButtonOpensTheEnchantScreenOnThePiece()
	{
		InventoryData ring = OpenRingDetail(0);
		Assert.Equal("COMMON48", GameHost.Label(Detail + "/button2/label"));
		GameHost.Click(Detail + "/button2");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/targetItemSlot/_labelName"));

		Assert.Equal(EnchantMain.EnchantMode.Equipment, EnchantMain.instance.mode);
		Assert.Same(ring, EnchantMain.instance.targetEquipmentData);
		Assert.Equal("EQUIP_5003", GameHost.Label("EnchantMain/targetItemSlot/_labelName"));
		Assert.False(GameHost.Active("EquipmentDetailPopup(Clone)/rootCamera_"));
		Assert.False(GameHost.Active(Manage.Info + "/setCharacterInfo"));
		Assert.Empty(GameHost.exceptions);
	}

	// A piece is enchanted up to level 15 (CommonConst.MaxEquipmentEnchantLevel); from there the
	// same button evolves it instead, and the enchant screen opens in the evolve mode.
	[Theory]
	[InlineData(14, "COMMON48", EnchantMain.EnchantMode.Equipment)]
	[InlineData(15, "ENCHANT24", EnchantMain.EnchantMode.EquipmentEvolve)]
	public void AtTheEnchantCapThePieceIsEvolved(int enchantLv, string button, EnchantMain.EnchantMode mode)
	{
		OpenRingDetail(enchantLv);
		Assert.Equal(button, GameHost.Label(Detail + "/button2/label"));
		GameHost.Click(Detail + "/button2");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/targetItemSlot/_labelName"));
		Assert.Equal(mode, EnchantMain.instance.mode);
		Assert.Empty(GameHost.exceptions);
	}
}
