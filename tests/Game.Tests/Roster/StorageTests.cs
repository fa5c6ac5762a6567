/*
 * Drives the storage screen through GameHost. OpenStorage walks from the lobby through the
 * management screen into storage, and Slot finds a character's slot by csn in either list's grid.
 * The first test moves two characters into storage and buys them back, checking the requests,
 * labels and coins. The second lowers the coins for one test and restores them in finally.
 */
using System.Linq;
using Xunit;

namespace Roster;

// The storage (from the management screen): characters the team does not use go into the
// storage and come back out for needStoreCoinChar coins each.
public class StorageTests
{
	const string MyList = "StorageMain/m_characterTab/myList", StoredList = "StorageMain/m_characterTab/storageList";
	const string Ok = "PopupUI/rootCamera/okButton", Cancel = "PopupUI/rootCamera/cancelButton";

	static void OpenStorage()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.Click("ManageMain/storageCharacterButton");
		// Waiting until the stored list shows a slot lets the later Slot(StoredList, ...) lookups
		// find one.
		GameHost.RunUntil(() => GameHost.Active(StoredList + "/m_grid/MyCharacterSlot"));
	}

	static MyCharacterSlot Slot(string list, long csn)
	{
		// Enumerable.First throws when no slot in the grid carries that csn, so a missing
		// character fails the test here.
		return UnityEngine.GameObject.Find(list + "/m_grid").GetComponentsInChildren<MyCharacterSlot>().First(s => s.data.csn == csn);
	}

	[Fact]
	public void CharactersGoIntoTheStorageAndComeBack()
	{
		Items.Manage.NewPlayer();
		OpenStorage();
		// Only characters outside the team are offered (csns 3 and 5; the team holds 1, 2 and 4).
		long[] offered = UnityEngine.GameObject.Find(MyList + "/m_grid").GetComponentsInChildren<MyCharacterSlot>().Select(s => s.data.csn).ToArray();
		Assert.Contains(3L, offered);
		Assert.Contains(5L, offered);
		Assert.Empty(offered.Intersect(new long[] { 1, 2, 4 }));
		UICamera.Click(Slot(MyList, 3).gameObject);
		UICamera.Click(Slot(MyList, 5).gameObject);
		// Two selected slots make the counter read "(2)".
		Assert.Equal("(2)", GameHost.Label(MyList + "/m_selectCancelCount"));
		GameHost.Click(MyList + "/m_storeMyChar");
		GameHost.RunUntil(() => FriendManager.instance.GetStorageCharacterData(3) != null && FriendManager.instance.GetStorageCharacterData(5) != null);
		Assert.Contains(GameHost.requests, r => r.StartsWith("pushstorehouse ") && r.Contains("store_type=1") && r.Contains("source_list=3,5"));
		Assert.Null(FriendManager.instance.GetMyCharacterData(3));

		// Both back out for 1,000 coins each.
		int had = FriendManager.instance.myData.coin;
		UICamera.Click(Slot(StoredList, 3).gameObject);
		UICamera.Click(Slot(StoredList, 5).gameObject);
		// Two characters at 1,000 each give 2,000, shown with a thousands separator.
		Assert.Equal("2,000", GameHost.Label("StorageMain/m_needCoin"));
		GameHost.Click(StoredList + "/m_findMyChar");
		Assert.Equal("2,000", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => FriendManager.instance.GetMyCharacterData(3) != null && FriendManager.instance.GetMyCharacterData(5) != null);
		Assert.Contains(GameHost.requests, r => r.StartsWith("popstorehouse ") && r.Contains("source_list=3,5"));
		// For example, had = 5000 gives "3,000" through the {0:#,##0} format.
		Assert.Equal(string.Format("{0:#,##0}", had - 2000), GameHost.Label("StorageMain/m_haveCoin"));
		Assert.Equal(had - 2000, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	// Taking characters out costs needStoreCoinChar (1000) each: with fewer coins the code offers
	// the coin shop (STORAGE_FIND_NEEDGOLD) and sends nothing.
	[Fact]
	public void TakingOutWithTooFewCoinsSendsNothing()
	{
		OpenStorage();
		MyData me = FriendManager.instance.myData;
		int had = me.coin;
		// 999 is one coin short of a single character's 1,000.
		me.coin = 999;
		try
		{
			UICamera.Click(Slot(StoredList, 50).gameObject);
			GameHost.Click(StoredList + "/m_findMyChar");
			Assert.Equal("1,000", GameHost.Popup);
			// The count is taken before OK so the later comparison proves no request went out.
			int requests = GameHost.requests.Count;
			GameHost.Click(Ok);
			Assert.Equal("STORAGE_FIND_NEEDGOLD", GameHost.Popup);
			GameHost.Click(Cancel);
			Assert.Equal(requests, GameHost.requests.Count);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			// Restores the coins so tests that follow see the original amount.
			me.coin = had;
		}
	}
}
