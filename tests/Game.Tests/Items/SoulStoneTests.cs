using System.Linq;
using Xunit;

namespace Items;

// A soul stone put on a character from the character's soul stone view: the stone goes into the
// socket of its slot direction.
public class SoulStoneTests : System.IDisposable
{
	const string Stones = Manage.Info + "/soulStoneUI";

	public void Dispose() { Manage.Leave(); }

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

		Assert.Contains("equipsoulstone sid=" + FriendManager.instance.myData.sid + "&ssn=21&csn=" + hero.csn, GameHost.requests.Skip(sent));
		Assert.Equal(21, hero.GetEpuipedSoulStoneItem(0).ssn);
		Assert.True(FriendManager.instance.myData.soulStoneItemList.Single(s => s.ssn == 21).equipped);
		Assert.True(GameHost.Active(Stones + "/socket1/iconTexture_"));
		Assert.False(GameHost.Active(Stones + "/socket1/emptyObj_"));
		Assert.Empty(GameHost.exceptions);
	}
}
