using System.Linq;
using Xunit;

namespace Roster;

// The management screen's pets: a touched pet's info puts it in the team and takes it out again.
public class PetTests
{
	const string Buttons = "PetInfoManage(Clone)/_bottomRightButtonRoot";

	static void OpenPetInfo(long csn = 5000000101)
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myPetList/_grid/PetSlot"));
		UICamera.Click(UnityEngine.GameObject.Find("ManageMain/myPetList/_grid").GetComponentsInChildren<PetSlot>().First(s => s.csn == csn).gameObject);
		Assert.True(GameHost.Active("PetInfoManage(Clone)"));
	}

	[Fact]
	public void PetJoinsTheTeamAndLeavesIt()
	{
		OpenPetInfo();
		GameHost.Click(Buttons + "/_selectBtn");
		GameHost.RunUntil(() => FriendManager.instance.myData.slotPetcsn == 5000000101);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("pet_no=5000000101"));
		Assert.False(GameHost.Active("PetInfoManage(Clone)"));

		OpenPetInfo();
		GameHost.Click(Buttons + "/_unselectBtn");
		GameHost.RunUntil(() => FriendManager.instance.myData.slotPetcsn == 0);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("pet_no=0&"));
		Assert.Empty(GameHost.exceptions);
	}

	// The pet's info opens the enchant screen: two other pets are fed to it (the code asks first for a
	// pet of grade 3 and up; PetEnchantMaterialExp.txt: a grade 3 pet gives 60 points for 500 coins, a
	// grade 4 unique one 200 for 1,000), the enchant popup sends them, the fed pets leave the player's
	// pets and their points raise the pet a level (100 points) with 160 over; the popup's skip and OK
	// close it; a +10 pet fed next leaves the list too, and the back key leaves the screen.
	[Fact]
	public void PetIsFedOtherPets()
	{
		Items.Manage.NewPlayer();
		OpenPetInfo();
		const string Screen = "EnchantPet/enchant";
		GameHost.Click("PetInfoManage(Clone)/_rightButtonRoot/enchantButton");
		GameHost.RunUntil(() => GameHost.Active("EnchantPet/m_materialList/m_grid/PetSlot"));
		GameHost.Frames(1);
		foreach ((long material, string asked) in new[] { (5000000102L, "3 PET_50001 1"), (5000000105L, "4 PET_50402 1") })
		{
			UICamera.Click(UnityEngine.GameObject.Find("EnchantPet/m_materialList/m_grid").GetComponentsInChildren<PetSlot>().First(s => s.csn == material).gameObject);
			Assert.Equal(asked, GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
		}
		Assert.Equal("2/5", GameHost.Label(Screen + "/m_labelSelectedCount"));
		Assert.Equal("1,500", GameHost.Label(Screen + "/m_labelEnchantPrice"));
		int had = FriendManager.instance.myData.GetCoin();
		GameHost.Click(Screen + "/m_buttonEnchant");
		GameHost.Click(Screen + "/m_popupUI/m_objectReady/enchantButton");
		GameHost.RunUntil(() => FriendManager.instance.GetMyPetData(5000000102) == null);
		Assert.Contains(GameHost.requests, r => r == "enchantpet sid=" + FriendManager.instance.myData.sid + "&pet_no=5000000101&src_pets=5000000102,5000000105");
		Assert.Null(FriendManager.instance.GetMyPetData(5000000105));
		Assert.Equal((2, 160), (FriendManager.instance.GetMyPetData(5000000101).enchant_lv, FriendManager.instance.GetMyPetData(5000000101).enchant_pnt));
		Assert.Equal(had - 1500, FriendManager.instance.myData.GetCoin());
		GameHost.Click(Screen + "/m_popupUI/m_objectPlay/skipButton");
		GameHost.Click(Screen + "/m_popupUI/m_objectResult/okButton");
		Assert.False(GameHost.Active(Screen + "/m_popupUI"));
		long[] Listed() => UnityEngine.GameObject.Find("EnchantPet/m_materialList/m_grid").GetComponentsInChildren<PetSlot>().Select(s => s.csn).ToArray();
		Assert.Equal(new[] { 5000000103, 5000000104 }, Listed());
		GameHost.Click("EnchantPet/m_materialList/m_grid/PetSlot");
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.Click(Screen + "/m_buttonEnchant");
		GameHost.Click(Screen + "/m_popupUI/m_objectReady/enchantButton");
		GameHost.RunUntil(() => FriendManager.instance.GetMyPetData(5000000103) == null);
		GameHost.Click(Screen + "/m_popupUI/m_objectPlay/skipButton");
		GameHost.Click(Screen + "/m_popupUI/m_objectResult/okButton");
		Assert.Equal(new[] { 5000000104L }, Listed());
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("EnchantPet"));
		Assert.Empty(GameHost.exceptions);
	}

	// The pet's lock turns its sell and evolve buttons off; unlocked, it is sold (LOBBY10, then
	// sellpetmultiple) for its price (petList.txt: 100) and leaves the player's pets.
	[Fact]
	public void LockedPetIsSoldOnlyOnceUnlocked()
	{
		const string Info = "PetInfoManage(Clone)/_petInfo";
		Items.Manage.NewPlayer();
		OpenPetInfo();
		int had = FriendManager.instance.myData.coin;
		PetData pet = FriendManager.instance.GetMyPetData(5000000101);
		try
		{
			GameHost.Click(Info + "/_lockSprite");
			GameHost.RunUntil(() => pet.locked);
			Assert.Contains("updatepetlock sid=" + FriendManager.instance.myData.sid + "&pet_no=5000000101&lock=1", GameHost.requests);
			Assert.Equal("CHARACTER_LOCK01", GameHost.Label(Info + "/_lockObject/label"));
			Assert.False(Touch.Click(Info + "/_sellbtn"));
			Assert.False(Touch.Click("PetInfoManage(Clone)/_rightButtonRoot/evolveButton"));

			GameHost.Click(Info + "/_lockSprite");
			GameHost.RunUntil(() => !pet.locked);
			GameHost.Click(Info + "/_sellbtn");
			Assert.Equal("PET_50001 100", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => FriendManager.instance.GetMyPetData(5000000101) == null);
			Assert.Contains("sellpetmultiple sid=" + FriendManager.instance.myData.sid + "&src_pet_nos=5000000101", GameHost.requests);
			Assert.Equal(had + 100, FriendManager.instance.myData.coin);
			Assert.False(GameHost.Active("PetInfoManage(Clone)"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// With an option change ticket (the login's materials hold one) the info offers the option
	// change: a skill's change button asks (PET_OPTION_CHANGE_1), then petoptionchange gives the
	// skill its new ability and uses the ticket.
	[Fact]
	public void PetSkillIsChangedWithATicket()
	{
		try
		{
			OpenPetInfo();
			PetData pet = FriendManager.instance.GetMyPetData(5000000101);
			GameHost.Click("PetInfoManage(Clone)/_rightButtonRoot/optionChangeButton");
			GameHost.RunUntil(() => GameHost.Active("PetInfoManage(Clone)/_optionChange/skill1/changeButton"));
			Assert.Equal("1", GameHost.Label("PetInfoManage(Clone)/_optionChange/_labelTick"));
			GameHost.Click("PetInfoManage(Clone)/_optionChange/skill1/changeButton");
			Assert.Equal("1", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
			GameHost.RunUntil(() => pet.normal_skill_type == 2);
			Assert.Contains("petoptionchange sid=" + FriendManager.instance.myData.sid + "&skill_type=1&pet_no=5000000101", GameHost.requests);
			Assert.Equal(0, FriendManager.instance.myData.GetMaterialQty(100000));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// The top grade pets: the unique one (5000000104, +10, which awakes into 50603) is refused its awakening
	// below +15 (PET_ENCHANT_ERROR_7) and opens the enchant screen in the unique enchant mode; the
	// rare one (5000000103, +10) opens it in the rare grade evolve mode.
	[Fact]
	public void TopGradePetsOpenTheirEnchantModes()
	{
		const string Right = "PetInfoManage(Clone)/_rightButtonRoot";
		OpenPetInfo(5000000104);
		Assert.False(GameHost.Active(Right + "/evolveRareGradeButton"));
		GameHost.Click(Right + "/awakeButton");
		Assert.Equal("PET_ENCHANT_ERROR_7", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.Click(Right + "/enchantUniqueButton");
		Assert.True(GameHost.Active("EnchantPet"));
		Assert.Equal((EnchantPet.EnchantMode.Enchant_Unique, 5000000104), (EnchantPet.instance.Mode, EnchantPet.instance.TargetData.csn));

		OpenPetInfo(5000000103);
		Assert.False(GameHost.Active(Right + "/awakeButton"));
		GameHost.Click(Right + "/evolveRareGradeButton");
		Assert.True(GameHost.Active("EnchantPet"));
		Assert.Equal((EnchantPet.EnchantMode.Evolve_RareGrade, 5000000103), (EnchantPet.instance.Mode, EnchantPet.instance.TargetData.csn));
		Assert.Empty(GameHost.exceptions);
	}

	// The unique enchant (5000000104, +10) takes grade 4 unique pets: with none picked its button takes no
	// touch; short of the price (the login's 100,000) it offers the coin shop (SHOP1); then the popup
	// sends spiritenchantpet, the material leaves the player's pets and the result shows.
	[Fact]
	public void UniquePetIsEnchantedWithAGradeFourUnique()
	{
		const string Page = "EnchantPet/enchantUnique";
		try
		{
			Items.Manage.NewPlayer();
			OpenPetInfo(5000000104);
			GameHost.Click("PetInfoManage(Clone)/_rightButtonRoot/enchantUniqueButton");
			GameHost.RunUntil(() => GameHost.Active("EnchantPet/m_materialList/m_grid/PetSlot"));
			Assert.False(Touch.Click(Page + "/m_buttonEnchant"));
			GameHost.Click("EnchantPet/m_materialList/m_grid/PetSlot");
			Assert.Equal("4 PET_50402 1", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/okButton");
			Assert.Equal("1/5", GameHost.Label(Page + "/m_labelSelectedCount"));
			FriendManager.instance.myData.coin = 99999;
			GameHost.Click(Page + "/m_buttonEnchant");
			Assert.Equal("SHOP1", GameHost.Popup);
			GameHost.Click("PopupUI/rootCamera/cancelButton");

			FriendManager.instance.myData.coin = 200000;
			int had = FriendManager.instance.myData.coin;
			GameHost.Click(Page + "/m_buttonEnchant");
			GameHost.Click(Page + "/m_popupUI/m_objectReady/enchantButton");
			GameHost.RunUntil(() => GameHost.Active(Page + "/m_popupUI/m_objectResult"));
			Assert.Contains("spiritenchantpet sid=" + FriendManager.instance.myData.sid + "&pet_no=5000000104&src_pets=5000000105", GameHost.requests);
			Assert.Null(FriendManager.instance.GetMyPetData(5000000105));
			Assert.Equal(had - 100000, FriendManager.instance.myData.coin);
			GameHost.Click(Page + "/m_popupUI/m_objectResult/okButton");
			Assert.False(GameHost.Active(Page + "/m_popupUI"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			Items.Manage.NewPlayer();
		}
	}

	// Feeding a pet (PetEnchantExpDataManager.Calculate, tables text/data/PetEnchantExp.txt and
	// PetEnchantMaterialExp.txt): a grade 3 level 1 pet material gives 60 points for 500 coins;
	// levels 2, 3 and 4 need 100, 250 and 450; points past a level carry over, several levels at
	// once, and at the cap the rest is not counted; a material without a row gives nothing.
	[Theory]
	[InlineData(1, 1, 10, 1, 60, 60, 500)]
	[InlineData(2, 1, 10, 2, 20, 120, 1000)]
	[InlineData(6, 1, 10, 3, 10, 360, 3000)]
	[InlineData(6, 1, 3, 3, 250, 350, 3000)]
	[InlineData(2, 2, 10, 1, 0, 0, 0)]
	public void FedMaterialsRaiseThePetsLevel(int count, int materialLevel, int maxLevel, int level, int exp, int added, int price)
	{
		GameHost.ToLobby();
		PetData pet = new PetData { character = 50001, enchant_lv = 1 };
		var materials = new System.Collections.Generic.List<PetData>();
		for (int i = 0; i < count; i++)
			materials.Add(new PetData { csn = 200 + i, character = 50001, enchant_lv = materialLevel });
		PetEnchantCalculateData result = PetEnchantExpDataManager.instance.Calculate(pet, materials, maxLevel);
		Assert.Equal((level, exp, added, price), (result.LevelAfter, result.ExpAfter, result.AddExp, result.Price));
	}
}
