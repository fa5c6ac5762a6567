using System.Linq;
using UnityEngine;
using Xunit;

namespace Items;

// The character screen's own buttons: the lock (a locked character's sell button is off), the sale,
// the enchant modes that the break limit, beyond and arousal buttons open, and the detail box.
public class CharacterInfoTests : System.IDisposable
{
	const string Sell = Manage.Info + "/setCharacterInfo/menuButtonRoot/sellBtn";

	public void Dispose() { Manage.NewPlayer(); }

	// A new player's CHAR_1003 (csn 3), which is in no team.
	static CharacterData OpenSpareCharacter()
	{
		Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		return OpenListed(3);
	}

	// The character screen of a character in the manage list.
	static CharacterData OpenListed(long csn)
	{
		Assert.True(UICamera.Click(Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == csn).gameObject));
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/setCharacterInfo/nameLabel"));
		return FriendManager.instance.GetMyCharacterData(csn);
	}

	// The pick button offers each team slot; the second's takes the character in (the team 1, 2, 4 becomes
	// 1, 3, 4) and the screen closes; the release button takes it out again.
	[Fact]
	public void SpareCharacterJoinsTheTeamAndLeavesIt()
	{
		OpenSpareCharacter();
		MyData me = FriendManager.instance.myData;
		GameHost.Click(Manage.Info + "/setCharacterInfo/selectBtn");
		Assert.True(GameHost.Active(Manage.Info + "/pointerPanel/slot1") && GameHost.Active(Manage.Info + "/pointerPanel/slot3"));
		GameHost.Click(Manage.Info + "/pointerPanel/slot2");
		GameHost.RunUntil(() => me.slot2csn == 3);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("&csn_1=1&csn_2=3&csn_3=4&"));
		Assert.False(CharacterInfoManage.isShow());

		OpenListed(3);
		GameHost.Click(Manage.Info + "/setCharacterInfo/unselectBtn");
		GameHost.RunUntil(() => me.slot2csn == 0);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("&csn_1=1&csn_2=0&csn_3=4&"));
		Assert.Empty(GameHost.exceptions);
	}

	// The pointer panel, touched outside its slots, cancels the pick: the screen closes and no team change is sent.
	[Fact]
	public void PointerPanelTouchCancelsThePick()
	{
		OpenSpareCharacter();
		GameHost.Click(Manage.Info + "/setCharacterInfo/selectBtn");
		Assert.True(GameHost.Active(Manage.Info + "/pointerPanel/slot2"));
		int sent = GameHost.requests.Count;
		GameHost.Click(Manage.Info + "/pointerPanel");
		Assert.False(CharacterInfoManage.isShow());
		Assert.DoesNotContain(GameHost.requests.Skip(sent), r => r.StartsWith("updatechardeck "));
		Assert.Equal(0, FriendManager.instance.GetSlotIndex(3));
		Assert.Empty(GameHost.exceptions);
	}

	// A member's change button offers the other slots; the one picked swaps the two members (CHAR_1004 of slot 3
	// and CHAR_1002 of slot 2).
	[Fact]
	public void MemberSwapsSlotsWithAnother()
	{
		Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		OpenListed(4);
		MyData me = FriendManager.instance.myData;
		GameHost.Click(Manage.Info + "/setCharacterInfo/changeBtn");
		Assert.False(GameHost.Active(Manage.Info + "/pointerPanel/slot3"));
		GameHost.Click(Manage.Info + "/pointerPanel/slot2");
		GameHost.RunUntil(() => me.slot2csn == 4);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("&csn_1=1&csn_2=4&csn_3=2&"));
		Assert.Equal(2, me.slot3csn);
		Assert.Empty(GameHost.exceptions);
	}

	// A character whose kind is in the team already (the other CHAR_1003, csn 5, once csn 3 is in) is offered
	// only that member's slot, and takes its place.
	[Fact]
	public void DuplicateTakesItsKindsSlot()
	{
		OpenSpareCharacter();
		MyData me = FriendManager.instance.myData;
		GameHost.Click(Manage.Info + "/setCharacterInfo/selectBtn");
		GameHost.Click(Manage.Info + "/pointerPanel/slot2");
		GameHost.RunUntil(() => me.slot2csn == 3);

		OpenListed(5);
		GameHost.Click(Manage.Info + "/setCharacterInfo/selectBtn");
		Assert.False(GameHost.Active(Manage.Info + "/pointerPanel/slot1"));
		Assert.False(GameHost.Active(Manage.Info + "/pointerPanel/slot3"));
		GameHost.Click(Manage.Info + "/pointerPanel/slot2");
		GameHost.RunUntil(() => me.slot2csn == 5);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("&csn_1=1&csn_2=5&csn_3=4&"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void LockedCharacterIsSoldOnlyOnceUnlocked()
	{
		CharacterData spare = OpenSpareCharacter();
		GameHost.Click(Manage.Info + "/lockBtn");
		GameHost.RunUntil(() => spare.locked);
		Assert.Contains("updatecharacterlock sid=" + FriendManager.instance.myData.sid + "&csn=3&lock_yn=1", GameHost.requests);
		Assert.Equal("CHARACTER_LOCK01", GameHost.Label(Manage.Info + "/_gameObjLockStateNotice/label"));
		Assert.False(Touch.Click(Sell));

		GameHost.Click(Manage.Info + "/lockBtn");
		GameHost.RunUntil(() => !spare.locked);
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Sell);
		Assert.Equal("CHAR_1003 150", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.GetMyCharacterData(3) == null);
		Assert.Contains("sellcharacter sid=" + FriendManager.instance.myData.sid + "&csn=3", GameHost.requests);
		// Its price (characterList.txt: CHAR_1003's 150) is added to the coins.
		Assert.Equal(had + 150, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	// The stats count the pieces worn, each as the equipment table gives it: the first character (CHAR_1001,
	// attack 120) wears the sword 5001 (attack +30).
	[Fact]
	public void StatsCountTheWornPieces()
	{
		Manage.OpenFirstCharacter();
		Assert.Equal("150", GameHost.Label(Manage.Info + "/setCharacterInfo/atkLabel"));
		Assert.Equal("60", GameHost.Label(Manage.Info + "/setCharacterInfo/defLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// A guild's monster grade raises attack and defence by the grade's rates (grade 2: 1, doubling them).
	[Fact]
	public void GuildMonsterGradeRaisesTheStats()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		sStatusData status = CharacterDataManager.GetPlayerStatusData(hero, hero.skinIdx, new GuildApplyData { monster_grade = 2 });
		Assert.Equal(300, status.atk);
		Assert.Equal(120, status.def);
	}

	// The detail box shows the detail, a row for each stat (CHAR_1001 has no critical), and closes it.
	[Fact]
	public void DetailBoxShowsAndClosesTheDetail()
	{
		const string Box = Manage.Info + "/setCharacterInfo/detailButton", Detail = Manage.Info + "/setCharacterInfo/detailedInfoObj";
		Manage.OpenFirstCharacter();
		Assert.False(GameHost.Active(Detail));
		GameHost.Click(Box);
		Assert.Equal("[-]0.0%", GameHost.Label(Detail + "/CRI/m_rateLabel"));
		GameHost.Click(Box);
		Assert.False(GameHost.Active(Detail));
		Assert.Empty(GameHost.exceptions);
	}

	// A team member is not sold: the code says so and sends nothing.
	[Fact]
	public void TeamMemberIsNotSold()
	{
		Manage.OpenFirstCharacter();
		int sent = GameHost.requests.Count;
		GameHost.Click(Sell);
		Assert.Equal("ERROR17", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count);
		Assert.Empty(GameHost.exceptions);
	}

	// Below the top grade the break limit refuses; a character that cannot go beyond gets the code's
	// empty message; one not yet aroused opens the enchant screen in the arousal mode.
	[Fact]
	public void BreakLimitAndBeyondRefuseArousalOpensItsMode()
	{
		CharacterData spare = OpenSpareCharacter();
		GameHost.Click(Manage.Info + "/RunBreakLimitButton");
		Assert.Equal("BREAKLIMITERROR02", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.Click(Manage.Info + "/RunBeyondButton");
		Assert.Equal("", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");

		GameHost.Click(Manage.Info + "/RunArousalButton");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/enchantPanel/enchantButton"));
		Assert.Equal(EnchantMain.EnchantMode.Arousal, EnchantMain.instance.mode);
		Assert.Same(spare, EnchantMain.instance.targetCharacterData);
		Assert.Empty(GameHost.exceptions);
	}

	// The equipment set switch shows the character's other set (empty at first: no sword, attack 120 of
	// 150), and switching back brings the first (its sword, 5001).
	[Fact]
	public void EquipmentSetSwitchesAndBack()
	{
		const string Switch = Manage.Info + "/setCharacterInfo/changeItemSpr";
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Switch);
		GameHost.RunUntil(() => hero.itemSlotNo == 2);
		Assert.Contains("updatecharitemslot sid=" + FriendManager.instance.myData.sid + "&csn=1", GameHost.requests);
		Assert.Equal(0, hero.weapon_isn);
		Assert.Equal("120", GameHost.Label(Manage.Info + "/setCharacterInfo/atkLabel"));
		GameHost.Click(Switch);
		GameHost.RunUntil(() => hero.itemSlotNo == 1);
		Assert.Equal((11L, 5001), (hero.weapon_isn, hero.weapon_item_id));
		Assert.Equal("150", GameHost.Label(Manage.Info + "/setCharacterInfo/atkLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	const string Potions = Manage.Info + "/experienceUpItem";

	// The use button of a potion kind's cell (REWARDNAME7: the low potion).
	static GameObject UseButton(string kind)
	{
		return Object.FindObjectsOfType<ExperienceUpItemCell>().First(c => c.m_nameLabel.text == kind).m_useButton.gameObject;
	}

	// The mail's 10 low potions (its read's reward counts them); two used on the first character give it
	// their exp (100 each: 200, LV2), sent as the view is left by its back button.
	[Fact]
	public void PotionsFromTheMailRaiseTheExp()
	{
		Manage.NewPlayer();
		MyData me = FriendManager.instance.myData;
		GameHost.Click("LobbyMainNew/_buttonMessage");
		GameHost.RunUntil(() => GameHost.Active("MessageUI(Clone)/tabs/GACHA") && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("MessageUI(Clone)/tabs/GACHA");
		GameHost.RunUntil(() => GameHost.Label("MessageUI(Clone)/grid/MessageSlot/m_labelName") == "REWARDNAME7 x10" && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Click("MessageUI(Clone)/grid/MessageSlot/readButton");
		GameHost.RunUntil(() => me.expUpLow == 10);
		GameHost.Click("RewardItemUI(Clone)/closeButton");
		UnityEngine.Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => !GameHost.Active("MessageUI(Clone)"));

		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		CharacterData hero = OpenListed(1);
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/setCharacterInfo/buttonExpUp"));
		GameHost.Click(Manage.Info + "/setCharacterInfo/buttonExpUp");
		Assert.Equal("X10", UseButton("REWARDNAME7").transform.parent.Find("m_nowLabel").GetComponent<UILabel>().text);
		Assert.True(UICamera.Click(UseButton("REWARDNAME7")));
		Assert.True(UICamera.Click(UseButton("REWARDNAME7")));
		GameHost.RunUntil(() => !CharacterInfoManage.instance.experienceCharacterInfo.m_isAni);
		GameHost.Click(Potions + "/backButton");
		GameHost.RunUntil(() => me.expUpLow == 8);
		Assert.Contains("useexpportion sid=" + me.sid + "&csn=1&portionlevel1=2&portionlevel2=0&portionlevel3=0", GameHost.requests);
		Assert.Equal(200, hero.exp);
		GameHost.RunUntil(() => GameHost.Label(Manage.Info + "/setCharacterInfo/levelLabel") == "LV2");
		Assert.Empty(GameHost.exceptions);
	}

	// A new player holds no potions: no use button takes a touch, and the back button sends nothing.
	[Fact]
	public void NoPotionNothingIsUsed()
	{
		Manage.OpenFirstCharacter();
		GameHost.RunUntil(() => GameHost.Active(Manage.Info + "/setCharacterInfo/buttonExpUp"));
		GameHost.Click(Manage.Info + "/setCharacterInfo/buttonExpUp");
		Assert.All(new[] { "REWARDNAME7", "REWARDNAME8", "REWARDNAME9" }, kind => Assert.False(UICamera.Click(UseButton(kind))));
		int sent = GameHost.requests.Count;
		GameHost.Click(Potions + "/backButton");
		Assert.False(GameHost.Active(Potions));
		Assert.True(GameHost.Active(Manage.Info + "/RunEnchantButton"));
		Assert.Equal(sent, GameHost.requests.Count);
		Assert.Empty(GameHost.exceptions);
	}
}
