using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The shop's tables and the player's buys. The tables come from "getshopdata" (shop_list,
/// shop_extra_list, shop_gacha_rate_list, shop_stepup_list: arrays of rows, and a hash code of
/// each table); the buys from "getshopevent" (buy_list: rows of ShopBuyUserInfo with buy_cnt,
/// total_buy_cnt, account_bonus_buy_count and buy_last_dt; plus_bonus_list: item_sn and
/// recv_cnt; sell_list: item_sn and sell_cnt). getshopdata carries the buys as well.
/// </summary>
public class ShopManager
{
	private static ShopManager _instance;
	public static ShopManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new ShopManager();
			return _instance;
		}
	}

	/// <summary>The item being bought with real money, while the store works on it.</summary>
	public static ShopMasterData NowBuyMasterData;

	public ShopMasterTable MasterTable = new ShopMasterTable();
	public ShopDataTable<ShopExtraData> ExtraTable = new ShopDataTable<ShopExtraData>();
	public ShopDataTable<ShopGachaRateData> GachaRateTable = new ShopDataTable<ShopGachaRateData>();
	public ShopDataTable<ShopStepUpData> StepUpTable = new ShopDataTable<ShopStepUpData>();
	public ShopEventData _shopEventData = new ShopEventData();

	/// <summary>Told once when the tables come in (then forgotten).</summary>
	public event EventHandler OnSuccessLoadData;
	/// <summary>Told once when the buys come in (then forgotten).</summary>
	public event EventHandler OnSuccessResponseEvent;

	private bool _loaded;
	private bool _loading;
	// Store products the store lists (onGetSkuList), by product id.
	private readonly Dictionary<string, string> _skuPrices = new Dictionary<string, string>();
	// Items taken off the shop for now, and sold items on a limited sale with its end.
	private readonly List<int> _filterList = new List<int>();
	private readonly Dictionary<int, long> _discountGrossItems = new Dictionary<int, long>();
	// The packages of a sequence by the package that opens it.
	private readonly Dictionary<int, List<int>> _sequenceItems = new Dictionary<int, List<int>>();

	/// <summary>Runs onLoaded now when the tables are in, or once they have come from the server.</summary>
	public static void CheckValidData(EventHandler onLoaded)
	{
		ShopManager manager = instance;
		if (manager._loaded)
		{
			if (onLoaded != null)
				onLoaded(manager, EventArgs.Empty);
			return;
		}
		if (onLoaded != null)
			manager.OnSuccessLoadData += onLoaded;
		if (manager._loading)
			return;
		manager._loading = true;
		WWWUtil.instance.Get("getshopdata?sid=" + FriendManager.instance.myData.sid + "&shophashcode=" + manager.MasterTable.HashCode,
			manager, "OnSuccessShopData", "OnFailShopData");
	}

	/// <summary>Forgets the tables, so the next CheckValidData asks the server again.</summary>
	public static void UnLoad()
	{
		ShopManager manager = instance;
		manager._loaded = false;
		manager.MasterTable.Clear();
		manager.ExtraTable.Clear();
		manager.GachaRateTable.Clear();
		manager.StepUpTable.Clear();
	}

	public static bool Find(int sn, out ShopMasterData data)
	{
		data = instance.MasterTable.GetData(sn);
		return data != null;
	}

	/// <summary>The items of a tab that are on sale now, in their order.</summary>
	public static List<ShopMasterData> GetTable(SHOP_TAB tab)
	{
		List<ShopMasterData> list = new List<ShopMasterData>();
		foreach (ShopMasterData data in instance.MasterTable.dic.Values)
		{
			if (data.GetTabIndex() == tab && data.IsValid() && !instance._filterList.Contains(data.sn))
				list.Add(data);
		}
		list.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.sn.CompareTo(b.sn));
		return list;
	}

	public static List<ShopMasterData> GetShopMasterDataWithItemType(ITEM_TYPE_INDEX type)
	{
		List<ShopMasterData> list = new List<ShopMasterData>();
		foreach (ShopMasterData data in instance.MasterTable.dic.Values)
		{
			if (data.GetItemType() == type)
				list.Add(data);
		}
		list.Sort((a, b) => a.sn.CompareTo(b.sn));
		return list;
	}

	public static ShopBuyUserInfo GetShopBuyUserInfo(int sn)
	{
		return instance._shopEventData.userInfo.Find(info => info.item_sn == sn);
	}

	/// <summary>How many of a limited item were sold to all players.</summary>
	public static int GetTotalSellCnt(int sn)
	{
		int count;
		return instance._shopEventData.sellCount.TryGetValue(sn, out count) ? count : 0;
	}

	/// <summary>The item's wait is over: its buy record no longer holds a wait.</summary>
	public static void StopTimerWithKey(int sn)
	{
		ShopBuyUserInfo info = GetShopBuyUserInfo(sn);
		if (info != null)
			info.delay_sec = 0;
	}

	public static MONTHLY_ITEM_TYPE GetMonthlyItemType(ShopMasterData data)
	{
		switch (data.GetItemType())
		{
			case ITEM_TYPE_INDEX.Cash_Monthly: return MONTHLY_ITEM_TYPE.MonthlyShopItem;
			case ITEM_TYPE_INDEX.Cristal_Monthly: return MONTHLY_ITEM_TYPE.MonthlyCristal_1;
			case ITEM_TYPE_INDEX.Material_Monthly: return MONTHLY_ITEM_TYPE.MonthlyMaterial28;
			case ITEM_TYPE_INDEX.Monthly_Magical_165: return MONTHLY_ITEM_TYPE.MonthlyMagical_165;
			case ITEM_TYPE_INDEX.AdvBoost_Monthly: return MONTHLY_ITEM_TYPE.AdvBoost;
			case ITEM_TYPE_INDEX.Premium_Monthly: return MONTHLY_ITEM_TYPE.Premium_700;
			case ITEM_TYPE_INDEX.Auto_Enchant_Char_Item: return MONTHLY_ITEM_TYPE.AutoEnchant;
		}
		return MONTHLY_ITEM_TYPE.NONE;
	}

	/// <summary>Asks the server for the player's buys again; OnSuccessResponseEvent tells when they are in.</summary>
	public void RequestShopEvent_Refresh()
	{
		WWWUtil.instance.Get("getshopevent?sid=" + FriendManager.instance.myData.sid, this, "OnSuccessShopEvent", "OnFailShopEvent");
	}

	public bool IsInvalidHashCodeError(string error)
	{
		return error == "shophashcode-invalid" || error == "shopextrahashcode-invalid" || error == "shopgacharatehashcode-invalid"
			|| error == "shopstepupgachahashcode-invalid" || error == "shophashcode-not-exist" || error == "shopextrahashcode-not-exist";
	}

	/// <summary>The packages that follow key in its sequence; null when the sequence is not open to the player.</summary>
	public List<int> GetDicSequenceItemKeyToList(int key)
	{
		List<int> list;
		return _sequenceItems.TryGetValue(key, out list) ? list : null;
	}

	/// <summary>
	/// Opens each sequence package whose earlier package (sn - 1 of the same type) was bought,
	/// or that is the first of its sequence.
	/// </summary>
	public void SequenceItemAddDictionary()
	{
		_sequenceItems.Clear();
		List<ShopMasterData> packages = GetShopMasterDataWithItemType(ITEM_TYPE_INDEX.SequencePakage);
		for (int i = 0; i < packages.Count; ++i)
		{
			ShopMasterData prev = MasterTable.GetData(packages[i].sn - 1);
			bool open = prev == null || !prev.isSequenceBuyItem || prev.total_buy_cnt > 0;
			if (!open)
				continue;
			List<int> chain = new List<int>();
			for (ShopMasterData next = packages[i]; next != null && next.isSequenceBuyItem; next = MasterTable.GetData(next.sn + 1))
				chain.Add(next.sn);
			_sequenceItems[packages[i].sn] = chain;
		}
	}

	/// <summary>
	/// Called once the lobby has the player's data. The key maximum comes with that data from the
	/// server, so the shop has nothing of its own to apply.
	/// </summary>
	public void SetExtpandKeyApply()
	{
	}

	/// <summary>The store's product list: "sku_list" of product_id and price.</summary>
	public void onGetSkuList(string text)
	{
		_skuPrices.Clear();
		LitJson.JsonData root = JsonMapper.ToObject(text);
		if (!root.ContainsKey("sku_list"))
			return;
		LitJson.JsonData list = root["sku_list"];
		for (int i = 0; i < list.Count; ++i)
			_skuPrices[(string)list[i]["product_id"]] = (string)list[i]["price"];
	}

	/// <summary>"remove_shop_item_list": the sn of each item taken off the shop.</summary>
	public void ParseShopItemFilterList(JsonReader reader)
	{
		_filterList.Clear();
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			if (reader.Token == JsonToken.Int)
				_filterList.Add(JsonUtil.GetValueInt(reader));
		}
	}

	public bool IsExistInFilterList(int sn)
	{
		return _filterList.Contains(sn);
	}

	/// <summary>"dc_item_list": objects of sn and end_dt, the limited sales of monthly items.</summary>
	public void ParseDiscountGrossItemList(JsonReader reader, long now)
	{
		_discountGrossItems.Clear();
		int sn = 0;
		long end = 0;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			if (JsonUtil.IsObjectEndToken(reader))
			{
				if (end > now)
					_discountGrossItems[sn] = end;
			}
			else if (JsonUtil.IsPropertyName(reader, "sn"))
				sn = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "end_dt"))
				end = JsonUtil.GetValueLong(reader);
		}
	}

	public bool IsExistInDiscountedGrossItem(int sn)
	{
		return _discountGrossItems.ContainsKey(sn);
	}

	/// <summary>The end of the item's limited sale, 0 when it has none.</summary>
	public long GetLimitEndTimeDiscountedGrossItem(int sn)
	{
		long end;
		return _discountGrossItems.TryGetValue(sn, out end) ? end : 0;
	}

	/// <summary>"plus_bonus_list": objects of item_sn and recv_cnt.</summary>
	public void ParsePlusBonusList(JsonReader reader)
	{
		_shopEventData.plusBonusList.Clear();
		int sn = 0;
		int count = 0;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			if (JsonUtil.IsObjectEndToken(reader))
				_shopEventData.plusBonusList[sn] = count;
			else if (JsonUtil.IsPropertyName(reader, "item_sn"))
				sn = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "recv_cnt"))
				count = JsonUtil.GetValueInt(reader);
		}
	}

	/// <summary>
	/// The daily offer shows when the item is on sale, still buyable, and a roll of percent out
	/// of 100 comes up.
	/// </summary>
	public bool IsShowDailyBuyPopup(int sn, float percent)
	{
		ShopMasterData data = MasterTable.GetData(sn);
		return data != null && data.IsCanBuy() && UnityEngine.Random.Range(0f, 100f) < percent;
	}

	public void ShowDailyBuyPopup(int sn)
	{
		ShopMasterData data = MasterTable.GetData(sn);
		if (data != null)
			ShopBuyEvent.ShowBanner(data);
	}

	// WWWUtil calls a receiver that is no GameObject with (packet, text, failed).
	private void OnSuccessShopData(IJsonPacket packet, string text, bool failed)
	{
		_loading = false;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "shophashcode"))
				MasterTable.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "shopextrahashcode"))
				ExtraTable.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "shopgacharatehashcode"))
				GachaRateTable.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "shopstepupgachahashcode"))
				StepUpTable.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "shop_list"))
				ReadRows(reader, MasterTable.dic, d => d.sn);
			else if (JsonUtil.IsPropertyName(reader, "shop_extra_list"))
				ReadRows(reader, ExtraTable.dic, d => d.sn);
			else if (JsonUtil.IsPropertyName(reader, "shop_gacha_rate_list"))
				ReadRows(reader, GachaRateTable.dic, d => d.sn);
			else if (JsonUtil.IsPropertyName(reader, "shop_stepup_list"))
				ReadRows(reader, StepUpTable.dic, d => d.sn);
			else
				ReadEventProperty(reader);
		}
		reader.Close();
		FriendManager.instance.myData.shop_last_update_dt = DateTime.Now;
		SequenceItemAddDictionary();
		_loaded = true;

		EventHandler handler = OnSuccessLoadData;
		OnSuccessLoadData = null;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	private void OnFailShopData(IJsonPacket packet, string text, bool failed)
	{
		_loading = false;
		OnSuccessLoadData = null;
	}

	private void OnSuccessShopEvent(IJsonPacket packet, string text, bool failed)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
				ReadEventProperty(reader);
		}
		reader.Close();
		SequenceItemAddDictionary();

		EventHandler handler = OnSuccessResponseEvent;
		OnSuccessResponseEvent = null;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	private void OnFailShopEvent(IJsonPacket packet, string text, bool failed)
	{
		OnSuccessResponseEvent = null;
	}

	/// <summary>The player's side: buy_list, plus_bonus_list, sell_list.</summary>
	private void ReadEventProperty(JsonReader reader)
	{
		if (JsonUtil.IsPropertyName(reader, "buy_list"))
			ReadBuyList(reader);
		else if (JsonUtil.IsPropertyName(reader, "plus_bonus_list"))
			ParsePlusBonusList(reader);
		else if (JsonUtil.IsPropertyName(reader, "sell_list"))
		{
			_shopEventData.sellCount.Clear();
			int sn = 0;
			int count = 0;
			while (reader.Read() && !JsonUtil.IsArrayEndToken(reader))
			{
				if (JsonUtil.IsObjectEndToken(reader))
					_shopEventData.sellCount[sn] = count;
				else if (JsonUtil.IsPropertyName(reader, "item_sn"))
					sn = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "sell_cnt"))
					count = JsonUtil.GetValueInt(reader);
			}
		}
	}

	private void ReadBuyList(JsonReader reader)
	{
		_shopEventData.userInfo.Clear();
		ShopBuyUserInfo info = null;
		int buyCount = 0, totalBuyCount = 0, bonusCount = 0;
		long last = 0;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			if (JsonUtil.IsObjectStartToken(reader))
			{
				info = new ShopBuyUserInfo();
				buyCount = totalBuyCount = bonusCount = 0;
				last = 0;
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				_shopEventData.userInfo.Add(info);
				ShopMasterData data = MasterTable.GetData(info.item_sn);
				if (data != null)
					data.SetShopBuyInfo(buyCount, totalBuyCount, bonusCount, last);
			}
			else if (JsonUtil.IsPropertyName(reader, "buy_cnt"))
				buyCount = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "total_buy_cnt"))
				totalBuyCount = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "account_bonus_buy_count"))
				bonusCount = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "buy_last_dt"))
				last = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyToken(reader))
				info.Parse(info, reader);
		}
	}

	private static void ReadRows<T>(JsonReader reader, Dictionary<int, T> table, Func<T, int> key) where T : JsonParser<T>, new()
	{
		table.Clear();
		T row = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader) && row == null)
				break;
			if (JsonUtil.IsObjectStartToken(reader))
				row = new T();
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				table[key(row)] = row;
				row = null;
			}
			else if (row != null && JsonUtil.IsPropertyToken(reader))
				row.Parse(row, reader);
		}
	}
}
