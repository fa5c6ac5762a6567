/*
 * Each SendTradeStatus call makes its own Request holding the shop type and callback, so several
 * requests can be out at once. The reply handler drops its request and shows ERROR4 on failure.
 * Otherwise it parses the text into an ExchangeShopData, replacing ExchangeManager's goods table
 * and hash code along the way.
 */
using LitJson;

/// <summary>
/// Asks for an exchange shop's state ("tradestatus", with reset=1 to refresh its goods). The reply:
/// hash_code and item_list (the goods table, rows of ExchangeItemData), remain_cnt, use_cnt,
/// end_dt, open_slot, max_slot and slot_data (rows of ExchangeShopSlotData).
/// </summary>
public static class ExchangeClient
{
	public delegate void OnSuccess(ExchangeShopData data);

	// WWWUtil holds its receivers weakly: a request is kept here until its reply.
	private static readonly System.Collections.Generic.List<Request> pending = new System.Collections.Generic.List<Request>();

	private class Request
	{
		public EXCHANGESHOPTYPE type;
		public OnSuccess onSuccess;

		// WWWUtil calls a receiver that is no GameObject with (packet, text, failed).
		private void OnStatus(IJsonPacket packet, string text, bool failed)
		{
			// Removed first, on success and failure alike, so the list does not keep finished
			// requests.
			pending.Remove(this);
			if (failed)
			{
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text));
				return;
			}
			ExchangeShopData data = Parse(text, type);
			if (onSuccess != null)
				onSuccess(data);
		}
	}

	public static void SendTradeStatus(EXCHANGESHOPTYPE type, OnSuccess onSuccess, bool reset)
	{
		// Type 2 with reset true gives tradestatus?sid= then the sid, then &trade_type=2&reset=1.
		string url = "tradestatus?sid=" + FriendManager.instance.myData.sid + "&trade_type=" + (int)type + "&reset=" + (reset ? 1 : 0);
		Request request = new Request { type = type, onSuccess = onSuccess };
		pending.Add(request);
		WWWUtil.instance.Get(url, request, "OnStatus", "OnStatus");
	}

	private static ExchangeShopData Parse(string text, EXCHANGESHOPTYPE type)
	{
		ExchangeShopData data = new ExchangeShopData { shop_type = type };
		int openSlot = 0, maxSlot = 0;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "hash_code"))
				ExchangeManager.instance.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "remain_cnt"))
				data.remain_cnt = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "use_cnt"))
				data.use_cnt = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "end_dt"))
				data.end_dt = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "open_slot"))
				openSlot = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "max_slot"))
				maxSlot = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "item_list"))
			{
				// Cleared only when the reply carries item_list; the table then holds just these
				// goods, keyed by index.
				ExchangeManager.instance.table.Clear();
				ExchangeItemData item = null;
				// Reads up to the array end that closes item_list. The item == null test keeps an
				// array end inside an open item from ending the loop, and an empty list stops at
				// its first array end.
				while (reader.Read() && !(item == null && JsonUtil.IsArrayEndToken(reader)))
				{
					if (JsonUtil.IsObjectStartToken(reader))
						item = new ExchangeItemData();
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						ExchangeManager.instance.table[item.index] = item;
						item = null;
					}
					else if (item != null && JsonUtil.IsPropertyToken(reader))
						item.Parse(item, reader);
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "slot_data"))
			{
				ExchangeShopSlotData slot = null;
				while (reader.Read() && !(slot == null && JsonUtil.IsArrayEndToken(reader)))
				{
					if (JsonUtil.IsObjectStartToken(reader))
						slot = new ExchangeShopSlotData { shopType = type };
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						data.slot_data.Add(slot);
						slot = null;
					}
					else if (slot != null && JsonUtil.IsPropertyToken(reader))
						slot.Parse(slot, reader);
				}
			}
		}
		reader.Close();
		// Runs after the loop because open_slot and max_slot may come before or after slot_data in
		// the reply.
		ExchangeShopSlotData.SetSlotCount(data.slot_data, openSlot, maxSlot);
		return data;
	}
}
