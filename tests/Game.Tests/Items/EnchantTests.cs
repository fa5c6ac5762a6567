using System.Linq;
using Xunit;

namespace Items;

// A character enchanted from its screen: the enchant screen opens on it, a material is picked from the
// list, the request goes out and the reply's level is the character's.
public class EnchantTests : System.IDisposable
{
	const string Enchant = "EnchantMain";

	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void CharacterIsEnchantedWithAMaterialFromTheList()
	{
		CharacterData hero = Manage.OpenFirstCharacter();
		GameHost.Click(Manage.Info + "/RunEnchantButton");
		GameHost.RunUntil(() => GameHost.Active(Enchant + "/characterList/MyCharacterSlot"));
		Assert.Equal("CHAR_" + hero.character, GameHost.Label(Enchant + "/enchantCharInfo/targetSlot_/nameLabel"));

		// Nothing picked yet: the panel says so and sends nothing.
		int sent = GameHost.requests.Count;
		GameHost.Click(Enchant + "/enchantPanel/enchantButton");
		Assert.Equal("ENCHANTERROR01", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Equal(sent, GameHost.requests.Count);

		// The list holds the one character in no team (csn 3, grade 2): 20% on a grade 3 target, 1,000 coins.
		GameHost.Click(Enchant + "/characterList/MyCharacterSlot");
		Assert.Equal("CHAR_1003", GameHost.Label(Enchant + "/enchantCharInfo/material1/nameLabel"));
		Assert.Equal("20%", GameHost.Label(Enchant + "/enchantPanel/labelProb"));
		Assert.Equal("1,000", GameHost.Label(Enchant + "/enchantPanel/labelPrice"));
		GameHost.Click(Enchant + "/enchantPanel/enchantButton");
		GameHost.RunUntil(() => hero.enchant_lv == 1);

		Assert.Contains("enchantcharacter sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&src_list=3", GameHost.requests.Skip(sent));
		Assert.Equal("+1", GameHost.Label(Enchant + "/enchantCharInfo/targetSlot_/enchantLabel"));
		// The outcome panel compares the levels before and after; its close button puts it away.
		Assert.Equal("0", GameHost.Label(Enchant + "/resultPanel/enchantSuccess/succCompare/prevLevel"));
		Assert.Equal("1", GameHost.Label(Enchant + "/resultPanel/enchantSuccess/succCompare/nextLevel"));
		GameHost.Click(Enchant + "/resultPanel/closeButton");
		Assert.False(GameHost.Active(Enchant + "/resultPanel/enchantSuccess"));
		Assert.False(GameHost.Active(Enchant + "/resultPanel/closeButton"));
		Assert.Equal(199000, FriendManager.instance.myData.coin);
		Assert.Null(FriendManager.instance.GetMyCharacterData(3));
		Assert.False(GameHost.Active(Enchant + "/characterList/MyCharacterSlot"));
		Assert.Empty(GameHost.exceptions);
	}
}
