using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Buys a shop item. An item paid in the game's own money (coins, crystals, keys, mileage ...)
/// is confirmed in ShopBuyPopup, checked against the player's purse and bought with
/// "buyshopitem" (reply: the new amounts cash, coin, mileage, life, friendship, ruby, raid_point,
/// a guild monster food's stock, monster_feeds, and buy_list). An item paid with real money starts
/// with "billingstart" and goes to the store (PlatformPlugins.Purchase), which settles it. status is
/// WAIT (NONE) while no buy is under way.
/// An equipment draw (Equipment_Gacha_Special) answers with the drawn piece (item_id, isn), which
/// joins the inventory and is shown with the shop's card presentation; its result's draw-again
/// button (Rebuy) buys the same item again.
/// </summary>
public class ShopBuyClient : Monster.TManager<ShopBuyClient>
{
	public BILLING_STATUS status = BILLING_STATUS.NONE;

	private ShopMasterData _data;
	private IBillingResultListener _listener;

	public void Buy(ShopMasterData data, IBillingResultListener listener)
	{
		if (data == null)
			return;
		_data = data;
		_listener = listener;

		if (!data.IsCanBuy())
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP68"));
			return;
		}

		if (IsRealMoney(data))
		{
			status = BILLING_STATUS.START_BILLING;
			ShopManager.NowBuyMasterData = data;
			WWWUtil.instance.Get(Url("billingstart", data).Append("&itemid=").Append(data.billing_code)
				.Append("&storetype=").Append(PlatformPlugins.instance.GetStoreName()).ToString(),
				gameObject, "OnSuccessBillingStart", "OnFailedBuy");
			return;
		}

		ShopBuyPopup.instance.ShowBuy(data, gameObject, "OnConfirmBuy");
	}

	private static bool IsRealMoney(ShopMasterData data)
	{
		ITEM_PRICE_TYPE type = data.GetPriceType();
		return type == ITEM_PRICE_TYPE.CURRENCY_KRW || type == ITEM_PRICE_TYPE.CURRENCY_USD;
	}

	private static StringBuilder Url(string api, ShopMasterData data)
	{
		ShopManager manager = ShopManager.instance;
		return new StringBuilder(api).Append("?sid=").Append(FriendManager.instance.myData.sid)
			.Append("&sn=").Append(data.sn)
			.Append("&shophashcode=").Append(manager.MasterTable.HashCode)
			.Append("&shopextrahashcode=").Append(manager.ExtraTable.HashCode)
			.Append("&shopgacharatehashcode=").Append(manager.GachaRateTable.HashCode)
			.Append("&shopstepupgachahashcode=").Append(manager.StepUpTable.HashCode);
	}

	/// <summary>The player's amount of a money of the game, -1 for a money the client does not hold.</summary>
	private static int Purse(ITEM_PRICE_TYPE type)
	{
		MyData my = FriendManager.instance.myData;
		switch (type)
		{
			case ITEM_PRICE_TYPE.FREE: return int.MaxValue;
			case ITEM_PRICE_TYPE.COIN: return my.coin;
			case ITEM_PRICE_TYPE.CASH: return my.cash;
			case ITEM_PRICE_TYPE.FRIENDPOINT: return my.friendship;
			case ITEM_PRICE_TYPE.KEY: return my.life;
			case ITEM_PRICE_TYPE.MILEAGE: return my.mileage_pnt;
			case ITEM_PRICE_TYPE.RUBY: return my.ruby;
			case ITEM_PRICE_TYPE.RAID: return (int)my.raid_point;
			case ITEM_PRICE_TYPE.GUILD_RUBY: return my.guildData.guild_ruby;
		}
		return -1;
	}

	private void OnConfirmBuy()
	{
		int price = 0 < _data.GetDiscountedPrice() ? _data.GetDiscountedPrice() : _data.GetPrice();
		int purse = Purse(_data.GetPriceType());
		if (purse >= 0 && purse < price)
		{
			NotEnough(_data.GetPriceType());
			return;
		}
		status = BILLING_STATUS.PURCHASE;
		WWWUtil.instance.Get(Url("buyshopitem", _data).ToString(), gameObject, "OnSuccessBuy", "OnFailedBuy");
	}

	/// <summary>The game's own message for a purse that falls short; crystals and coins offer their shop,
	/// guild ruby has its own (SHOP81).</summary>
	private void NotEnough(ITEM_PRICE_TYPE type)
	{
		status = BILLING_STATUS.NONE;
		if (type == ITEM_PRICE_TYPE.CASH)
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop");
		else if (type == ITEM_PRICE_TYPE.COIN)
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop");
		else if (type == ITEM_PRICE_TYPE.GUILD_RUBY)
			PopupUI.instance.ShowOk(Localization.Localize("SHOP81"));
		else
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"));
		if (_listener != null)
			_listener.onFailedBuyItem();
	}

	private void MoveToCashShop()
	{
		ShopLink.MoveToShop(SHOP_TAB.CASH);
	}

	private void MoveToCoinShop()
	{
		ShopLink.MoveToShop(SHOP_TAB.COIN_KEY);
	}

	private void OnSuccessBuy(string text)
	{
		status = BILLING_STATUS.NONE;
		MyData my = FriendManager.instance.myData;
		int drawnId = 0;
		long drawnSn = 0;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "item_id"))
				drawnId = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "isn"))
				drawnSn = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "cash"))
				my.cash = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "coin"))
				my.coin = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "mileage"))
				my.mileage_pnt = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "life"))
				my.life = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "friendship"))
				my.friendship = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "raid_point"))
				my.raid_point = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "guild_ruby"))
				my.guildData.guild_ruby = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				MissionManager.UpdateMissionList(reader, true, true);
			// A guild monster's food: the stock held of each food type (monster_feeds, as the feeding's reply).
			else if (((string)reader.Value).StartsWith("satiety_feed_"))
				my.guildData.monster.SetEatHaveCountFromType(int.Parse(((string)reader.Value).Substring(13)), JsonUtil.GetValueInt(reader));
		}
		reader.Close();

		// The buy counts come with the shop's buy list.
		ShopManager.instance.RequestShopEvent_Refresh();

		EventManager eventManager = GlobalReferencingMonoBehaviour<EventManager>.Instance;
		eventManager.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		if (_data.GetItemType() == ITEM_TYPE_INDEX.Equipment_Gacha_Special && drawnId != 0)
		{
			FriendManager.instance.AddInventory(drawnSn, drawnId, true, false);
			RewardItemUI.ShowEquipmentShopGachaResult(_data, drawnId, 1, gameObject, "Rebuy");
		}
		else
			RewardItemUI.ShowRewardWithFileName(_data.icon, Localization.Localize("SHOP8"), _data.name);
		if (_listener != null)
			_listener.onSuccessBuyItem();
	}

	/// <summary>The draw's result buys again (RewardItemUI.OnClickRebuy): the same item, for the same listener.</summary>
	private void Rebuy()
	{
		Buy(_data, _listener);
	}

	private void OnSuccessBillingStart(string text)
	{
		string tid = string.Empty;
		string rawData = string.Empty;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "tid"))
				tid = JsonUtil.GetValue(reader);
			else if (JsonUtil.IsPropertyName(reader, "rawdata"))
				rawData = JsonUtil.GetValue(reader);
		}
		reader.Close();
		PlatformPlugins.instance.Purchase(0, _data, tid, rawData);
	}

	private void OnFailedBuy(string reason)
	{
		status = BILLING_STATUS.NONE;
		ShopManager.NowBuyMasterData = null;
		if (reason == "not-enough-cash" || reason == "not-enough-coin")
		{
			NotEnough(reason == "not-enough-cash" ? ITEM_PRICE_TYPE.CASH : ITEM_PRICE_TYPE.COIN);
			return;
		}
		if (ShopManager.instance.IsInvalidHashCodeError(reason))
		{
			ShopManager.UnLoad();
			PopupUI.instance.ShowOk(Localization.Localize("ERROR133"));
			if (_listener != null)
				_listener.onReloadShopData();
			return;
		}
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason));
		if (_listener != null)
			_listener.onFailedBuyItem();
	}
}
