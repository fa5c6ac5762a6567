using System.Linq;
using Xunit;

namespace Items;

// The character's screen from the lobby's manage list, and a piece of equipment put on from its list.
public class EquipTests : System.IDisposable
{
	const string Info = Manage.Info;

	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void RingFromTheListIsPutOnTheCharacter()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		Assert.Equal("CHAR_" + hero.character, GameHost.Label(Info + "/setCharacterInfo/nameLabel"));

		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		// The list's first item (highest grade first) is the ring, worn by no one yet.
		Assert.Equal("EQUIP_5003", GameHost.Label(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip/nameLabel"));
		Assert.False(GameHost.Active(Info + "/equipmentEquip/ringSlot/iconTexture"));

		GameHost.Click(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip");
		GameHost.RunUntil(() => GameHost.Active("EquipmentDetailPopup(Clone)/selectedEquip/button1"));
		Assert.Equal("COMMON61", GameHost.Label("EquipmentDetailPopup(Clone)/selectedEquip/button1/label"));
		int sent = GameHost.requests.Count;
		GameHost.Click("EquipmentDetailPopup(Clone)/selectedEquip/button1");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/ringSlot/iconTexture"));

		Assert.Contains("equip sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&isn=13", GameHost.requests.Skip(sent));
		Assert.Equal(13, hero.ring_isn);
		Assert.Equal(11, hero.weapon_isn);
		Assert.True(FriendManager.instance.FindInventoryItem(13).equipped);
		Assert.False(GameHost.Active("EquipmentDetailPopup(Clone)"));
		// The character's info (UpdateUI) shows it among the pieces worn.
		Assert.True(GameHost.Active(Info + "/setCharacterInfo/ringSlot/iconTexture"));
		Assert.Empty(GameHost.exceptions);
	}

	// The equip view's tabs: the weapon tab leaves the two swords, the worn one first (LOBBY_EQUIP_EQUIPED);
	// the first tab all five pieces, the worn sword first; touched again, the worn sword last (LOBBY_EQUIP_HAD).
	[Fact]
	public void TabsFilterTheList()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		EquipmentList list = CharacterInfoManage.instance.equipmentEquip.equipmentList;
		long[] Shown() => list.GetComponentsInChildren<EquipmentListSlot_equip>().Select(s => s.isn).ToArray();
		GameHost.Click(Info + "/equipmentEquip/tabs/WEAPON");
		GameHost.RunUntil(() => Shown().Length == 2);
		Assert.Equal(new long[] { 11, 14 }, Shown());
		Assert.Equal("LOBBY_EQUIP_EQUIPED", GameHost.Label(Info + "/equipmentEquip/tabs/ALL/m_labelTabShowAll"));

		GameHost.Click(Info + "/equipmentEquip/tabs/ALL");
		GameHost.RunUntil(() => Shown().Length == 5);
		Assert.Equal(11, Shown()[0]);
		GameHost.Click(Info + "/equipmentEquip/tabs/ALL");
		GameHost.RunUntil(() => Shown()[4] == 11);
		Assert.Equal("LOBBY_EQUIP_HAD", GameHost.Label(Info + "/equipmentEquip/tabs/ALL/m_labelTabShowAll"));
		Assert.Empty(GameHost.exceptions);
	}

	// Each piece put on stays with the others the character wears: the armour, then a second sword
	// for the worn one (LOBBY9 asks first, OK replaces it), leaves the armour on.
	[Fact]
	public void PiecesPutOnStayWornTogether()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		foreach (long isn in new long[] { 12, 14 })
		{
			EquipmentListSlot_equip piece = CharacterInfoManage.instance.equipmentEquip.equipmentList.GetComponentsInChildren<EquipmentListSlot_equip>().Single(s => s.isn == isn);
			Assert.True(UICamera.Click(piece.gameObject));
			GameHost.RunUntil(() => GameHost.Active("EquipmentDetailPopup(Clone)/selectedEquip/button1"));
			GameHost.Click("EquipmentDetailPopup(Clone)/selectedEquip/button1");
			if (isn == 14)
			{
				Assert.Equal("EQUIP_5001", GameHost.Popup);
				GameHost.Click("PopupUI/rootCamera/okButton");
			}
			GameHost.RunUntil(() => FriendManager.instance.FindInventoryItem(isn).equipped);
		}
		Assert.Equal((14, 12, 0), (hero.weapon_isn, hero.armor_isn, hero.ring_isn));
		Assert.False(FriendManager.instance.FindInventoryItem(11).equipped);
		Assert.True(FriendManager.instance.FindInventoryItem(12).equipped);
		Assert.Empty(GameHost.exceptions);
	}

	// The worn sword taken off (its detail's button1, EQUIPMENT_TAKEOFF_POPUP_DESC, OK): the stand-in
	// spends the player's one take-off ticket, the sword is back in the bag and the reward popup says
	// so. Worn again and taken off again, the request is refused (not-enough-ticket: SHOP3) and the
	// sword stays on.
	[Fact]
	public void WornPieceIsTakenOffWithATicket()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		for (int round = 0; round < 2; round++)
		{
			EquipmentListSlot_equip sword = CharacterInfoManage.instance.equipmentEquip.equipmentList.GetComponentsInChildren<EquipmentListSlot_equip>().Single(s => s.isn == 11);
			Assert.True(UICamera.Click(sword.gameObject));
			GameHost.RunUntil(() => GameHost.Active("EquipmentDetailPopup(Clone)/selectedEquip/button1"));
			Assert.Equal("COMMON105", GameHost.Label("EquipmentDetailPopup(Clone)/selectedEquip/button1/label"));
			GameHost.Click("EquipmentDetailPopup(Clone)/selectedEquip/button1");
			Assert.Equal("EQUIP_COLOR_GRADE1EQUIP_5001[-]", GameHost.Popup);
			int sent = GameHost.requests.Count;
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)/closeButton") || GameHost.Popup != null);
			Assert.Contains("useitemdetachticket sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&isn=11&category=10&usetype=1", GameHost.requests.Skip(sent));
			if (round == 1)
				break;
			Assert.Equal("LOBBY79", GameHost.Label("RewardItemUI(Clone)/titleLabel"));
			Assert.Equal((0L, 0), (hero.weapon_isn, FriendManager.instance.myData.equipoff));
			Assert.False(FriendManager.instance.FindInventoryItem(11).equipped);
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			// Worn again (button1 now COMMON61).
			sword = CharacterInfoManage.instance.equipmentEquip.equipmentList.GetComponentsInChildren<EquipmentListSlot_equip>().Single(s => s.isn == 11);
			Assert.True(UICamera.Click(sword.gameObject));
			GameHost.RunUntil(() => GameHost.Active("EquipmentDetailPopup(Clone)/selectedEquip/button1"));
			GameHost.Click("EquipmentDetailPopup(Clone)/selectedEquip/button1");
			GameHost.RunUntil(() => FriendManager.instance.FindInventoryItem(11).equipped);
		}
		Assert.Equal("SHOP3", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/cancelButton");
		Assert.Equal(11, hero.weapon_isn);
		Assert.Empty(GameHost.exceptions);
	}

	// A locked weapon is not taken off for another: once the worn one is locked from the popup, the
	// second sword of the list is refused and nothing is sent.
	[Fact]
	public void LockedWornPieceIsNotReplaced()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Info + "/RunEquipButton");
		GameHost.RunUntil(() => GameHost.Active(Info + "/equipmentEquip/equipmentList/EquipmentListSlot_equip"));
		EquipmentListSlot_equip sword = CharacterInfoManage.instance.equipmentEquip.equipmentList.GetComponentsInChildren<EquipmentListSlot_equip>().Single(s => s.isn == 14);
		Assert.True(UICamera.Click(sword.gameObject));
		GameHost.RunUntil(() => GameHost.Active("EquipmentDetailPopup(Clone)/selectedEquip/button1"));
		// The worn sword shows beside the one picked; its lock button locks it.
		Assert.True(GameHost.Active("EquipmentDetailPopup(Clone)/equipedEquip"));
		GameHost.Click("EquipmentDetailPopup(Clone)/equipedEquip/_buttonSpriteLocker");
		GameHost.RunUntil(() => FriendManager.instance.FindInventoryItem(hero.weapon_isn).locked);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updateitemlock ") && r.EndsWith("&isn=11&lock_yn=1"));

		int sent = GameHost.requests.Count;
		GameHost.Click("EquipmentDetailPopup(Clone)/selectedEquip/button1");
		Assert.Equal("EQUIPERROR03", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Equal(sent, GameHost.requests.Count);
		Assert.Equal(11, hero.weapon_isn);
		Assert.Empty(GameHost.exceptions);
	}
}
