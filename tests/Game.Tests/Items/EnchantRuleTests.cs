using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Items;

// The rules the enchant screens rest on: the success chance a material adds (the probability table
// row of the target's and the material's grade), the coins, the exp a piece of equipment needs for its
// next level.
public class EnchantRuleTests
{
	static CharacterData Character(int id) { return new CharacterData { character = id }; }

	// Grades: 1001 and 1002 are 3, 1003 is 2, 1004 is 5; the table gives 30% for the same grade,
	// 10 more or less a grade up or down, 5 at least; the sum stops at 100. Each material costs
	// 1,000 coins.
	[Theory]
	[InlineData(1001, new[] { 1003 }, 20, 1000)]
	[InlineData(1001, new[] { 1002 }, 30, 1000)]
	[InlineData(1001, new[] { 1003, 1004 }, 70, 2000)]
	[InlineData(1001, new[] { 1004, 1004, 1004 }, 100, 3000)]
	[InlineData(1004, new[] { 1003 }, 5, 1000)]
	[InlineData(1001, new int[0], 0, 0)]
	public void EachMaterialAddsTheChanceOfItsGradeRow(int target, int[] materials, int percent, int coins)
	{
		GameHost.Boot();
		List<CharacterData> list = materials.Select(Character).ToList();
		Assert.Equal(percent, EnchantPanel.GetProbability(Character(target), list));
		Assert.Equal(coins, EnchantPanel.GetPrice(list));
	}

	// The exp from an equipment level to the next (the table's totals: grade 5 has 200 l², grade 6
	// 300 l²); from the top level (15) on, the size of the last step.
	[Theory]
	[InlineData(5, 0, 200)]
	[InlineData(5, 3, 1400)]
	[InlineData(6, 0, 300)]
	[InlineData(5, 15, 5800)]
	[InlineData(5, 20, 5800)]
	public void EquipmentNeedsTheExpOfItsNextLevel(int grade, int enchantLv, int exp)
	{
		GameHost.Boot();
		Assert.Equal(exp, CommonUtil.GetEquipCurMaxExp(grade, enchantLv, 0));
	}

}

// The mistakes the enchant screens refuse with their own message, sending nothing.
public class EnchantRefusalTests : System.IDisposable
{
	public void Dispose() { Manage.NewPlayer(); }

	// A character at the top enchant level is not taken to the enchant screen.
	[Fact]
	public void CharacterAtTheTopLevelIsNotEnchanted()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		hero.enchant_lv = Monster.CommonConst.MaxEnchantLevel;
		GameHost.Click(Manage.Info + "/RunEnchantButton");
		Assert.Equal("LOBBY5", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.False(GameHost.Active("EnchantMain"));
		Assert.Empty(GameHost.exceptions);
	}

	// Too few coins for the materials picked: the panel says so and sends nothing.
	[Fact]
	public void EnchantWithTooFewCoinsIsRefused()
	{
		Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/RunEnchantButton");
		GameHost.RunUntil(() => GameHost.Active("EnchantMain/characterList/MyCharacterSlot"));
		GameHost.Click("EnchantMain/characterList/MyCharacterSlot");
		FriendManager.instance.myData.coin = EnchantPanel.ENCHANT_PRICE_PER_MATERIAL - 1;
		int sent = GameHost.requests.Count;
		GameHost.Click("EnchantMain/enchantPanel/enchantButton");
		Assert.Equal("ERROR65", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Equal(sent, GameHost.requests.Count);
		Assert.Empty(GameHost.exceptions);
	}
}
