using System.Linq;
using Xunit;

namespace Items;

// A soul stone put on a character from the character's soul stone view: the stone goes into the
// socket of its slot direction, beside the stones worn in the others; a stone of a set
// (setsoulstoneList.txt) sends the character's set count, and the reply's quest step waits for the
// mission shortcut.
public class SoulStoneTests : System.IDisposable
{
	const string Stones = Manage.Info + "/soulStoneUI";

	// The quest step's shortcut would show at the next lobby or battle result.
	public void Dispose() { SharedData.missionShortcut_.Clear(); Manage.NewPlayer(); }

	[Fact]
	public void StoneFromTheListGoesIntoItsSocket()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		Assert.True(GameHost.Active(Stones + "/socket1/emptyObj_"));

		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/equipBtn_"));
		Assert.Equal("SOULSTONE_6001 (1)", GameHost.Label("SoulStoneDescPopupUI(Clone)/nameLabel_"));
		Assert.Equal("COMMON61", GameHost.Label("SoulStoneDescPopupUI(Clone)/equipBtnLabel_"));
		int sent = GameHost.requests.Count;
		GameHost.Click("SoulStoneDescPopupUI(Clone)/equipBtn_");
		GameHost.RunUntil(() => !GameHost.Active("SoulStoneDescPopupUI(Clone)"));

		// One stone of the three of its land's set: no whole set yet.
		Assert.Contains("equipsoulstone sid=" + FriendManager.instance.myData.sid + "&ssn=21&csn=" + hero.csn + "&setting=0", GameHost.requests.Skip(sent));
		Assert.Equal(new[] { 18002 }, SharedData.missionShortcut_);
		Assert.Equal(21, hero.GetEpuipedSoulStoneItem(0).ssn);
		Assert.True(FriendManager.instance.myData.soulStoneItemList.Single(s => s.ssn == 21).equipped);
		Assert.True(GameHost.Active(Stones + "/socket1/iconTexture_"));
		Assert.False(GameHost.Active(Stones + "/socket1/emptyObj_"));

		// The second stone (6002, direction 2) goes into socket 2; the first stays in socket 1.
		UICamera.Click(UnityEngine.Object.FindObjectsOfType<SoulStoneSlot>().First(s => s.isn == 22).gameObject);
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/equipBtn_"));
		GameHost.Click("SoulStoneDescPopupUI(Clone)/equipBtn_");
		GameHost.RunUntil(() => !GameHost.Active("SoulStoneDescPopupUI(Clone)"));
		Assert.Equal((21L, 22L), (hero.GetEpuipedSoulStoneItem(0).ssn, hero.GetEpuipedSoulStoneItem(1).ssn));
		Assert.True(FriendManager.instance.myData.soulStoneItemList.All(s => s.equipped));
		Assert.True(GameHost.Active(Stones + "/socket1/iconTexture_") && GameHost.Active(Stones + "/socket2/iconTexture_"));
		Assert.Empty(GameHost.exceptions);
	}

	// The stone's popup takes it to the enchant screen; one run of tries (failed, succeeded, stopped)
	// raises it a level, as the outcome panel plays the run out, and the next run a level more, each
	// for 1,000 coins; back from there, the character's screen shows its stones again.
	[Fact]
	public void StoneIsEnchantedInARunOfTries()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/enchantBtn_"));
		GameHost.Click("SoulStoneDescPopupUI(Clone)/enchantBtn_");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/enchantPanel/enchantButton"));
		SoulStoneItem stone = FriendManager.instance.myData.soulStoneItemList.Single(s => s.ssn == 21);
		Assert.Same(stone, EnchantMain.instance.targetSoulStoneItem);

		int had = FriendManager.instance.myData.coin;
		for (int level = 1; level <= 2; level++)
		{
			int sent = GameHost.requests.Count;
			GameHost.Click("EnchantMain/enchantPanel/enchantButton");
			GameHost.RunUntil(() => GameHost.Label("EnchantMain/resultPanel/continuousEquipmentUI/continuous3") == "ENCHANT20");

			Assert.Contains("enchantsoulstone sid=" + FriendManager.instance.myData.sid + "&ssn=21", GameHost.requests.Skip(sent));
			Assert.Equal(new[] { (level - 1).ToString(), level.ToString() }, new[] { GameHost.Label("EnchantMain/resultPanel/continuousEquipmentUI/continuous1"), GameHost.Label("EnchantMain/resultPanel/continuousEquipmentUI/continuous2") });
			Assert.Equal(level, stone.enchant_lv);
			Assert.Equal(had - 1000 * level, FriendManager.instance.myData.coin);
			Assert.Equal("[-]1,000", GameHost.Label("EnchantMain/resultPanel/_objContinuousConsumeMaterial/cost1/count"));
			// The outcome closes.
			GameHost.Click("EnchantMain/resultPanel/closeButton");
			Assert.False(GameHost.Active("EnchantMain/resultPanel/continuousEquipmentUI"));
		}
		// The back key brings the character's soul stones back.
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		Assert.True(CharacterInfoManage.isShow());
		Assert.Empty(GameHost.exceptions);
	}

	// While a run of tries plays, its stop button shows; touched, it hides and no further run is
	// asked for: the run plays out to its outcome.
	[Fact]
	public void StoneEnchantRunIsStopped()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		Assert.False(GameHost.Active("EnchantMain/resultPanel/soulEnchantStopBTN"));
		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/enchantBtn_"));
		GameHost.Click("SoulStoneDescPopupUI(Clone)/enchantBtn_");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/enchantPanel/enchantButton"));
		int sent = GameHost.requests.Count;
		GameHost.Click("EnchantMain/enchantPanel/enchantButton");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/resultPanel/soulEnchantStopBTN"));
		GameHost.Click("EnchantMain/resultPanel/soulEnchantStopBTN");
		Assert.False(GameHost.Active("EnchantMain/resultPanel/soulEnchantStopBTN"));
		GameHost.RunUntil(() => GameHost.Label("EnchantMain/resultPanel/continuousEquipmentUI/continuous3") == "ENCHANT20" && GameHost.Active("EnchantMain/resultPanel/_objContinuousConsumeMaterial"));
		Assert.Single(GameHost.requests.Skip(sent), r => r.StartsWith("enchantsoulstone"));
		Assert.Equal(1, FriendManager.instance.myData.soulStoneItemList.Single(s => s.ssn == 21).enchant_lv);
		Assert.False(GameHost.Active("EnchantMain/resultPanel/soulEnchantStopBTN"));
		Assert.Empty(GameHost.exceptions);
	}

	const string Desc = "SoulStoneDescPopupUI(Clone)", Change = "OptionChangePopup(Clone)";

	// The first character's stone list, and the popup of its stone (ssn 21).
	static SoulStoneItem OpenStonePopup()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active(Desc + "/spriteLock_"));
		return FriendManager.instance.myData.soulStoneItemList.Single(s => s.ssn == 21);
	}

	// The stone's popup locks it (its option change is then off) and unlocks it; the option change
	// rolls a new option for 1,000 coins (trychangesoulstoneoption). Keeping the old one
	// (choicechangesoulstoneoption, choice 0) drops the roll: closing the popup then asks
	// (SOULSTONE_CHANGE_OPTION14) and sends choice 1, which leaves the old one. A roll below the
	// stone's top value (4 of 5) may be rolled again for 1,000 more, and closing keeps it (choice 1),
	// the stone's option from then on.
	[Fact]
	public void StoneIsLockedAndItsOptionChanged()
	{
		SoulStoneItem stone = OpenStonePopup();
		GameHost.Click(Desc + "/spriteLock_");
		GameHost.RunUntil(() => stone.isLock);
		Assert.Contains("updatesoulstonelock sid=" + FriendManager.instance.myData.sid + "&ssn=21&lock_yn=1", GameHost.requests);
		Assert.Equal("SOULSTONE_LOCK", GameHost.Label(Desc + "/spriteMessage_/labelMessage_"));
		Assert.False(Touch.Click(Desc + "/changeOptionBtn_"));
		GameHost.Click(Desc + "/spriteLock_");
		GameHost.RunUntil(() => !stone.isLock);

		GameHost.Click(Desc + "/changeOptionBtn_");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_priceLabel") == "[-]1,000");
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Change + "/changeButton");
		GameHost.RunUntil(() => GameHost.Active(Change + "/beforeButton"));
		Assert.Contains("trychangesoulstoneoption sid=" + FriendManager.instance.myData.sid + "&ssn=21", GameHost.requests);
		Assert.Equal(had - 1000, FriendManager.instance.myData.coin);
		GameHost.Click(Change + "/beforeButton");
		Assert.Equal("SOULSTONE_CHANGE_OPTION10", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		// The reply puts the popup back to its first page.
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_afterLabel") == "SOULSTONE_CHANGE_OPTION3");
		Assert.Contains("choicechangesoulstoneoption sid=" + FriendManager.instance.myData.sid + "&ssn=21&choice=0", GameHost.requests);
		GameHost.Click(Change + "/closeButton");
		Assert.Equal("SOULSTONE_CHANGE_OPTION14", GameHost.Popup);
		int sent = GameHost.requests.Count;
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => !GameHost.Active(Change));
		Assert.Contains("choicechangesoulstoneoption sid=" + FriendManager.instance.myData.sid + "&ssn=21&choice=1", GameHost.requests.Skip(sent));
		Assert.Equal(3, stone.option_value);

		// A second change, rolled again and closed.
		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active(Desc + "/changeOptionBtn_"));
		GameHost.Click(Desc + "/changeOptionBtn_");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_priceLabel") == "[-]1,000");
		GameHost.Click(Change + "/changeButton");
		GameHost.RunUntil(() => GameHost.Active(Change + "/beforeButton"));
		sent = GameHost.requests.Count;
		GameHost.Click(Change + "/retryButtons/m_retryButton");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_titleLabel") == "SOULSTONE_CHANGE_OPTION1");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_titleLabel") == "SOULSTONE_CHANGE_OPTION11");
		Assert.Contains("trychangesoulstoneoption sid=" + FriendManager.instance.myData.sid + "&ssn=21", GameHost.requests.Skip(sent));
		Assert.Equal(had - 3000, FriendManager.instance.myData.coin);
		GameHost.Click(Change + "/closeButton");
		GameHost.RunUntil(() => !GameHost.Active(Change));
		Assert.Contains("choicechangesoulstoneoption sid=" + FriendManager.instance.myData.sid + "&ssn=21&choice=1", GameHost.requests.Skip(sent));
		Assert.Equal(4, stone.option_value);
		Assert.Empty(GameHost.exceptions);
	}

	// Short of the change's price, the code refuses and sends nothing.
	[Fact]
	public void OptionChangeShortOfCoinsIsRefused()
	{
		OpenStonePopup();
		GameHost.Click(Desc + "/changeOptionBtn_");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_priceLabel") == "[-]1,000");
		FriendManager.instance.myData.coin = 999;
		int sent = GameHost.requests.Count;
		GameHost.Click(Change + "/changeButton");
		Assert.Equal("BREAKLIMIT_BEYOND_ERROR03", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}

	static void OpenStones()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
	}

	// The package sale offers the stones held (none worn or locked); its sell button takes no touch until
	// one is picked; the grade box picks both, and they go for their prices (soulstoneList.txt: 100 each).
	[Fact]
	public void StonesAreSoldTogether()
	{
		const string Sale = "SoulStonePackageSellPopup(Clone)/rootCamera_";
		OpenStones();
		GameHost.Click(Stones + "/packageSellBtn");
		GameHost.RunUntil(() => GameHost.Active(Sale + "/panel_/grid_/SoulStonePackageSellSlot"));
		Assert.False(Touch.Click(Sale + "/sellbutton_"));
		GameHost.Click(Sale + "/grade5");
		Assert.Equal("2", GameHost.Label(Sale + "/labelCount_"));
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Sale + "/sellbutton_");
		Assert.Equal("200", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.soulStoneItemList.Count == 0);
		Assert.Contains("sellsoulstonemultiple sid=" + FriendManager.instance.myData.sid + "&ssns=21,22&option=0,16", GameHost.requests);
		Assert.Equal(had + 200, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	// A stone picked by its box is decomposed: it goes, and the result shows the material it gave.
	[Fact]
	public void StoneIsDecomposedIntoMaterial()
	{
		const string Popup = "SoulStoneDecomposePopup(Clone)/rootCamera_";
		OpenStones();
		GameHost.Click(Stones + "/decomposeBtn");
		GameHost.RunUntil(() => GameHost.Active(Popup + "/panel_/grid_/SoulStoneDecomposeSlot"));
		Assert.False(Touch.Click(Popup + "/okButton_"));
		GameHost.Click(Popup + "/panel_/grid_/checkBox#1");
		Assert.Equal("1", GameHost.Label(Popup + "/equipCount_"));
		GameHost.Click(Popup + "/okButton_");
		Assert.Equal("1", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active("Equip_Soulstone_DecomposeResultPopup(Clone)"));
		Assert.Contains("decompositionsoulstone sid=" + FriendManager.instance.myData.sid + "&ssns=21&option=0,0", GameHost.requests);
		Assert.Null(FriendManager.instance.FindSoulStoneItem(21));
		Assert.Equal(3, FriendManager.instance.myData.GetMaterialQty(90001));
		Assert.Equal("X3", GameHost.Label("Equip_Soulstone_DecomposeResultPopup(Clone)/grid_/DecomposeResultSlot/labelCount_"));
		Assert.Empty(GameHost.exceptions);
	}

	// A grade 5 character's view (CHAR_1004) offers the recommended sets (soulStoneRecommend.txt).
	[Fact]
	public void RecommendButtonShowsTheSets()
	{
		Manage.NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		Assert.True(UICamera.Click(UnityEngine.Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 4).gameObject));
		GameHost.Click(Manage.Info + "/OpenSoulStoneButton");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/itemGrid_/SoulStoneSlot"));
		GameHost.Click(Stones + "/soulStoneRecommendBtn");
		Assert.Equal("SOULSTONESET_71\nSOULSTONE_6001 (1)\nSOULSTONE_6002 (2)", GameHost.Label("SoulStoneRecommendPopup(Clone)/recommendLabel_"));
		GameHost.Click("SoulStoneRecommendPopup(Clone)/rootCamera_/closeButton");
		Assert.False(GameHost.Active("SoulStoneRecommendPopup(Clone)/recommendLabel_"));
		Assert.Empty(GameHost.exceptions);
	}

	// The soul stone set switch shows the other set (empty at first), and switching back brings the
	// stone worn in the first.
	[Fact]
	public void SoulStoneSetSwitchesAndBack()
	{
		const string Switch = Manage.Info + "/setCharacterInfo/changeSoulStoneSpr";
		OpenStones();
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		GameHost.Click(Stones + "/itemGrid_/SoulStoneSlot");
		GameHost.RunUntil(() => GameHost.Active("SoulStoneDescPopupUI(Clone)/equipBtn_"));
		GameHost.Click("SoulStoneDescPopupUI(Clone)/equipBtn_");
		GameHost.RunUntil(() => GameHost.Active(Stones + "/socket1/iconTexture_"));

		GameHost.Click(Switch);
		GameHost.RunUntil(() => hero.soulstoneSlotNo == 2);
		Assert.Contains("updatecharsoulstoneslot sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn, GameHost.requests);
		Assert.True(GameHost.Active(Stones + "/socket1/emptyObj_"));
		GameHost.Click(Switch);
		GameHost.RunUntil(() => hero.soulstoneSlotNo == 1);
		Assert.Equal(21, hero.GetEpuipedSoulStoneItem(0).ssn);
		Assert.True(GameHost.Active(Stones + "/socket1/iconTexture_"));
		Assert.Empty(GameHost.exceptions);
	}

	// The auto change's picker (autoChangeButton) aims at option_min, 1: the first roll (4) reaches it,
	// and the result page offers the auto change again (its retry is the auto's). Its up button aims at
	// 5, which the stand-in's roll never reaches: the run rolls on (trychangesoulstoneoption, 1,000
	// coins each) until stop is touched; the roll sent then is shown.
	[Fact]
	public void AutoChangeRollsUntilItsTargetOrStop()
	{
		OpenStonePopup();
		GameHost.Click(Desc + "/changeOptionBtn_");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_priceLabel") == "[-]1,000");
		GameHost.Click(Change + "/autoChangeButton");
		Assert.Equal("+1COMMON196", GameHost.Label(Change + "/optionAutoChangePopup/optionValueLabel"));
		int sent = GameHost.requests.Count;
		GameHost.Click(Change + "/optionAutoChangePopup/startButton");
		Assert.False(GameHost.Active(Change + "/optionAutoChangePopup"));
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_titleLabel") == "SOULSTONE_CHANGE_OPTION11" && GameHost.Active(Change + "/retryButtons"));
		Assert.Single(GameHost.requests.Skip(sent), r => r.StartsWith("trychangesoulstoneoption"));
		Assert.False(GameHost.Active(Change + "/stopAutoChangeButton"));
		Assert.False(GameHost.Active(Change + "/retryButtons/m_retryButton"));

		GameHost.Click(Change + "/retryButtons/result_AutoButtonObj");
		GameHost.Click(Change + "/optionAutoChangePopup/upButton");
		Assert.Equal("+5COMMON196", GameHost.Label(Change + "/optionAutoChangePopup/optionValueLabel"));
		sent = GameHost.requests.Count;
		GameHost.Click(Change + "/optionAutoChangePopup/startButton");
		GameHost.RunUntil(() => GameHost.requests.Skip(sent).Count(r => r.StartsWith("trychangesoulstoneoption")) >= 3);
		Assert.False(GameHost.Active(Change + "/retryButtons"));
		GameHost.Click(Change + "/stopAutoChangeButton");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_titleLabel") == "SOULSTONE_CHANGE_OPTION11" && GameHost.Active(Change + "/retryButtons"));
		int rolls = GameHost.requests.Skip(sent).Count(r => r.StartsWith("trychangesoulstoneoption"));
		Assert.InRange(rolls, 3, 4);
		GameHost.Frames(30);
		Assert.Equal(rolls, GameHost.requests.Skip(sent).Count(r => r.StartsWith("trychangesoulstoneoption")));
		Assert.Empty(GameHost.exceptions);
	}

	// Short of one roll's price, the picker stays closed.
	[Fact]
	public void AutoChangeShortOfCoinsIsRefused()
	{
		OpenStonePopup();
		GameHost.Click(Desc + "/changeOptionBtn_");
		GameHost.RunUntil(() => GameHost.Label(Change + "/m_priceLabel") == "[-]1,000");
		FriendManager.instance.myData.coin = 999;
		GameHost.Click(Change + "/autoChangeButton");
		Assert.Equal("BREAKLIMIT_BEYOND_ERROR03", GameHost.Popup);
		Assert.False(GameHost.Active(Change + "/optionAutoChangePopup"));
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}
}
