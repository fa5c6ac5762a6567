/*
 * Lists shop item "package" files that no valid shop master entry uses as an icon. Find requires a
 * non-empty sid in FriendManager data and an existing shopItem folder. It collects the non-.meta
 * files whose names start with "package", then asks ShopManager to validate its data. The callback
 * removes every collected path that contains a valid entry's package icon name and passes the rest
 * to the caller's delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


[ScanUnusedResourceAttr]
public class UnuseTextureFinder : IResourceFinder
{
	private OnFindFunc m_callFunc = null;
	private List<string> m_findList = new List<string>();

	public void Find(OnFindFunc _delegate)
	{
		if (String.Empty == FriendManager.instance.myData.sid)
		{
			Debug.LogError("sid has empty. plz check sid.");
			return;
		}

		m_callFunc = _delegate;

		//find shopItem
		string itemPath = "Assets/Bundle/GameResource/ui/shopItem";
		if (!Directory.Exists(itemPath))
		{
			Debug.LogError("\"" + itemPath + "\" is not exist. plz check path.");
			return;
		}
		string[] findList = Directory.GetFiles(itemPath, "package*");

		// Directory.GetFiles with "package*" also returns the matching .meta files, so they are
		// filtered out here.
		m_findList.AddRange(Array.FindAll<string>(findList, delegate(string Item) { return !Item.Contains(".meta"); }));

		ShopManager.CheckValidData(onSuccessLoadShopData);
	}

	void onSuccessLoadShopData(object sender, EventArgs e)
	{
		Dictionary<int, ShopMasterData>.Enumerator enumr = ShopManager.instance.MasterTable.dic.GetEnumerator();
		while (enumr.MoveNext())
		{
			ShopMasterData master = enumr.Current.Value;
			if (master != null && master.IsValid())
			{
				if (master.icon.Contains("package"))
				{
					// Repeats until no match remains, because each pass removes only one path.
					// Matching is by substring, so an icon name contained in several file names
					// removes all of them.
					while (m_findList.FindIndex(delegate(String Item) { return Item.Contains(master.icon); }) >= 0)
					{
						m_findList.RemoveAt(m_findList.FindIndex(delegate(String Item) { return Item.Contains(master.icon); }));
					}
				}
			}
		}

		if (null != m_callFunc)
			m_callFunc(m_findList, this);
	}
}
