using UnityEngine;

/// <summary>
/// One item of the shop (a row of the shop table the server sends, read field by field by
/// JsonParser), with the player's buy counts for it (SetShopBuyInfo). Times are server seconds;
/// a start_dt or end_dt of 0 means no limit.
/// </summary>
public class ShopMasterData : JsonParser<ShopMasterData>
{
	public int sn;
	public int tab;
	public int order;
	public int item_type;
	public string name;
	public string description;
	public string icon;
	public string prefab;
	public string banner_image;
	public string billing_code;
	public string gacha_info;
	public int price_type;
	public int price;
	public int discount_price;
	public int repurchase_price;
	public int goods1_type;
	public int goods1_value;
	public int goods1_qty;
	public int goods2_type;
	public int goods2_value;
	public int goods2_qty;
	public int goods3_type;
	public int goods3_value;
	public int goods3_qty;
	public int bonus_buy_count;
	public string bonus_desc;
	public int bonus_mileage;
	public int plus_bonus_qty;
	public int boost_sec;
	public int guild_shop_buy;
	public bool is_gift;
	/// <summary>The days of the week the item sells on, a '1' or '0' a day from Sunday.</summary>
	public string is_weekday;
	public int period_type;
	public int limit_buy_count;
	public int limit_period_buy_count;
	public int limit_sell_cnt;
	public int vip_limit;
	public long start_dt;
	public long end_dt;

	// The player's buys of this item.
	public int buy_cnt;
	public int total_buy_cnt;
	public int account_bonus_buy_count;
	public long buy_last_dt;

	public ITEM_TYPE_INDEX GetItemType() { return (ITEM_TYPE_INDEX)item_type; }
	public SHOP_TAB GetTabIndex() { return (SHOP_TAB)tab; }
	public ITEM_PRICE_TYPE GetPriceType() { return (ITEM_PRICE_TYPE)price_type; }
	public LIMIT_PERIOD_TYPE GetPeriodType() { return (LIMIT_PERIOD_TYPE)period_type; }
	public int GetPrice() { return price; }
	/// <summary>The sale price, 0 when the item is not on sale.</summary>
	public int GetDiscountedPrice() { return discount_price; }
	public int GetRePurchasePrice() { return repurchase_price; }
	/// <summary>The price the table gives, before any sale.</summary>
	public int tablePrice { get { return price; } }
	public long GetLimitEndTime() { return end_dt; }

	public string GetPriceIconName()
	{
		return "ico_" + GetPriceType().ToString().ToLowerInvariant();
	}

	public bool isGrowPackage { get { return GetItemType() == ITEM_TYPE_INDEX.Grow_Package; } }
	public bool isSequenceBuyItem { get { return GetItemType() == ITEM_TYPE_INDEX.SequencePakage; } }
	public bool isHalidomPackage { get { return GetItemType() == ITEM_TYPE_INDEX.Legend_Halidom_Select; } }
	public bool isMonthlyShopItem { get { return GetItemType() == ITEM_TYPE_INDEX.Cash_Monthly; } }
	public bool isMonthlyCristalItem { get { return GetItemType() == ITEM_TYPE_INDEX.Cristal_Monthly; } }
	public bool isMonthlyMaterialItem { get { return GetItemType() == ITEM_TYPE_INDEX.Material_Monthly; } }
	public bool isMonthlyAdvBoostItem { get { return GetItemType() == ITEM_TYPE_INDEX.AdvBoost_Monthly; } }
	public bool isMonthlyPremium { get { return GetItemType() == ITEM_TYPE_INDEX.Premium_Monthly; } }
	public bool isMonthlyMagical { get { return GetItemType() == ITEM_TYPE_INDEX.Monthly_Magical_165; } }
	public bool isAutoEnchantCharItem { get { return GetItemType() == ITEM_TYPE_INDEX.Auto_Enchant_Char_Item; } }
	public bool isPeriodItem { get { return GetItemType() == ITEM_TYPE_INDEX.TimeLimit_Costume; } }

	public bool isNewbieSupportItem
	{
		get
		{
			ITEM_TYPE_INDEX type = GetItemType();
			return type == ITEM_TYPE_INDEX.NewbieSupportBox || type == ITEM_TYPE_INDEX.NewbieSupportExp
				|| type == ITEM_TYPE_INDEX.NewbieSupportGold || type == ITEM_TYPE_INDEX.NewbieSupportKey
				|| type == ITEM_TYPE_INDEX.Newbie_Package;
		}
	}

	public bool isMonsterGacha
	{
		get
		{
			ITEM_TYPE_INDEX type = GetItemType();
			return type == ITEM_TYPE_INDEX.Monster_Gacha_Premium || type == ITEM_TYPE_INDEX.Monster_Gacha_High
				|| type == ITEM_TYPE_INDEX.Monster_Gacha_Normal || type == ITEM_TYPE_INDEX.Monster_Gacha_Special;
		}
	}

	public bool isGuildEatItem() { return GetItemType() == ITEM_TYPE_INDEX.GuildMonster_Eat; }
	public bool isLimitedCntItem() { return limit_sell_cnt > 0; }
	public bool isGachaInfo() { return !string.IsNullOrEmpty(gacha_info); }

	/// <summary>On sale now: inside its time window (and on one of its weekdays).</summary>
	public bool IsValid()
	{
		long now = FriendManager.instance.myData.now;
		if (start_dt != 0 && now < start_dt)
			return false;
		if (end_dt != 0 && now >= end_dt)
			return false;
		if (!string.IsNullOrEmpty(is_weekday))
		{
			int day = (int)System.DateTime.Now.DayOfWeek;
			if (day < is_weekday.Length && is_weekday[day] != '1')
				return false;
		}
		return true;
	}

	public bool IsNewbieItemValid()
	{
		return isNewbieSupportItem && IsValid();
	}

	public bool IsLimitedSellEnd()
	{
		return isLimitedCntItem() && ShopManager.GetTotalSellCnt(sn) >= limit_sell_cnt;
	}

	/// <summary>Buys left in the current period (daily, weekly ...).</summary>
	public int GetAbleLimitedPeriodBuyCount()
	{
		return Mathf.Max(limit_period_buy_count - buy_cnt, 0);
	}

	/// <summary>Buys left in all.</summary>
	public int GetAbleLimitedBuyCount()
	{
		return Mathf.Max(limit_buy_count - total_buy_cnt, 0);
	}

	public bool IsCanBuy()
	{
		if (!IsValid() || IsLimitedSellEnd())
			return false;
		if (0 < limit_buy_count && GetAbleLimitedBuyCount() == 0)
			return false;
		if (LIMIT_PERIOD_TYPE.NONE != GetPeriodType() && 0 < limit_period_buy_count && GetAbleLimitedPeriodBuyCount() == 0)
			return false;
		return true;
	}

	/// <summary>Seconds until the item leaves the shop, 0 without an end.</summary>
	public long GetRemainSec()
	{
		return end_dt == 0 ? 0 : Mathf.Max(0, (int)(end_dt - FriendManager.instance.myData.now));
	}

	public void SetShopBuyInfo(int buyCount, int totalBuyCount, int accountBonusBuyCount, long lastBuyTime)
	{
		buy_cnt = buyCount;
		total_buy_cnt = totalBuyCount;
		account_bonus_buy_count = accountBonusBuyCount;
		buy_last_dt = lastBuyTime;
	}

	public ShopItemInfo[] GetGoods()
	{
		return new ShopItemInfo[]
		{
			new ShopItemInfo { type = goods1_type, value = goods1_value, qty = goods1_qty },
			new ShopItemInfo { type = goods2_type, value = goods2_value, qty = goods2_qty },
			new ShopItemInfo { type = goods3_type, value = goods3_value, qty = goods3_qty },
		};
	}

	public Texture GetIconMainTexture()
	{
		return AssetBundleLoader.Load<Texture>("ui/shopItem/" + icon + ".png");
	}

	public Texture GetIconAlphaTexture()
	{
		return AssetBundleLoader.Load<Texture>("ui/shopItem/" + icon + "_alpha.png");
	}

	public ShopExtraData GetExtraData()
	{
		foreach (ShopExtraData data in ShopManager.instance.ExtraTable.dic.Values)
		{
			if (data.item_sn == sn)
				return data;
		}
		return null;
	}

	public ShopGachaRateData GetGachaRateData()
	{
		foreach (ShopGachaRateData data in ShopManager.instance.GachaRateTable.dic.Values)
		{
			if (data.item_sn == sn)
				return data;
		}
		return null;
	}

	/// <summary>The step of this item's step-up gacha that is open now (the lowest order not closed).</summary>
	public ShopStepUpData GetStepUpData()
	{
		ShopStepUpData found = null;
		foreach (ShopStepUpData data in ShopManager.instance.StepUpTable.dic.Values)
		{
			if (data.shop_sn == sn && data.GetCloseRemainSec() > 0 && (found == null || data.orde < found.orde))
				found = data;
		}
		return found;
	}

	public ShopStepUpData GetStepUpData(int order)
	{
		foreach (ShopStepUpData data in ShopManager.instance.StepUpTable.dic.Values)
		{
			if (data.shop_sn == sn && data.orde == order)
				return data;
		}
		return null;
	}

	/// <summary>The reward of the step at buy count count (the last one past the end).</summary>
	public StepUpCountList GetStepUpRewardData(ShopStepUpData stepUp, int count)
	{
		if (stepUp == null || stepUp.rewards.Count == 0)
			return null;
		return stepUp.rewards[Mathf.Clamp(count, 0, stepUp.rewards.Count - 1)];
	}
}
