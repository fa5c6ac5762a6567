using System.Linq;
using UnityEngine;
using Xunit;

namespace Items;

// A character enchanted from its screen: the enchant screen opens on it, a material is picked from the
// list, the request goes out and the reply's level is the character's; a second enchant raises it
// again, each for the materials' coins (the top bar shows the reply's), and the stats shown follow the level.
public class EnchantTests : System.IDisposable
{
	const string Enchant = "EnchantMain";

	public void Dispose() { Manage.NewPlayer(); }

	[Fact]
	public void CharacterIsEnchantedTwiceWithMaterialsFromTheList()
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

		// The list holds the two characters in no team (csns 3 and 5, CHAR_1003, grade 2): each 20% on a
		// grade 3 target, 1,000 coins. The stats before and after: attack 120, 5% more a level.
		int had = FriendManager.instance.myData.coin;
		for (int level = 1; level <= 2; level++)
		{
			GameHost.Click(Enchant + "/characterList/MyCharacterSlot");
			Assert.Equal("CHAR_1003", GameHost.Label(Enchant + "/enchantCharInfo/material1/nameLabel"));
			Assert.Equal("20%", GameHost.Label(Enchant + "/enchantPanel/labelProb"));
			Assert.Equal("1,000", GameHost.Label(Enchant + "/enchantPanel/labelPrice"));
			Assert.Equal((120 + 6 * (level - 1) + "", 120 + 6 * level + ""), (GameHost.Label(Enchant + "/enchantCharInfo/labelAtk_"), GameHost.Label(Enchant + "/enchantCharInfo/labelAfterAtk_")));
			long material = Object.FindObjectOfType<EnchantPanel>().GetMaterials().Single().csn;
			GameHost.Click(Enchant + "/enchantPanel/enchantButton");
			GameHost.RunUntil(() => hero.enchant_lv == level);

			Assert.Contains("enchantcharacter sid=" + FriendManager.instance.myData.sid + "&csn=" + hero.csn + "&src_list=" + material, GameHost.requests.Skip(sent));
			Assert.Equal("+" + level, GameHost.Label(Enchant + "/enchantCharInfo/targetSlot_/enchantLabel"));
			// The outcome panel compares the levels and stats before and after; its close button puts it away.
			const string Compare = Enchant + "/resultPanel/enchantSuccess/succCompare/";
			Assert.Equal((level - 1 + "", level + ""), (GameHost.Label(Compare + "prevLevel"), GameHost.Label(Compare + "nextLevel")));
			Assert.Equal((120 + 6 * (level - 1) + "", 120 + 6 * level + ""), (GameHost.Label(Compare + "prevAtk"), GameHost.Label(Compare + "nextAtk")));
			GameHost.Click(Enchant + "/resultPanel/closeButton");
			Assert.False(GameHost.Active(Enchant + "/resultPanel/enchantSuccess"));
			Assert.False(GameHost.Active(Enchant + "/resultPanel/closeButton"));
			Assert.Equal(had - 1000 * level, FriendManager.instance.myData.coin);
			Assert.EndsWith((had - 1000 * level).ToString("#,###0"), GameHost.Label("LobbyMainNew/TopUI/etcGroup/eCoin/_coin"));
			Assert.Null(FriendManager.instance.GetMyCharacterData(material));
		}
		Assert.False(GameHost.Active(Enchant + "/characterList/MyCharacterSlot"));
		Assert.Empty(GameHost.exceptions);
	}
}
