/*
 * A lazily created singleton sends the status request and reads the reply token by token. It fills
 * a status object for the callback and rebuilds EventTokenManager's slot table and hash code. The
 * callback is kept in one shared field, so a second request made before a reply replaces the first
 * callback.
 */
using System;
using LitJson;

/// <summary>
/// The hero token event's requests. "herotokenstatus" answers hash_code, token_cnt, end_dt,
/// auto_exchange and slot_list (objects of index, position, exchange, item_type, item_id,
/// item_qty).
/// </summary>
public class EventTokenClient
{
	private static EventTokenClient _instance;
	public static EventTokenClient instance
	{
		get
		{
			if (_instance == null)
				_instance = new EventTokenClient();
			return _instance;
		}
	}

	/// <summary>Whether slots are revealed all at once.</summary>
	public bool Autoexchange;

	private Action<EventTokenDataStaus> _onStatus;
	// While reading slot_list.
	private bool inSlots;

	public static void SendHeroTokenStatus(Action<EventTokenDataStaus> onStatus)
	{
		instance._onStatus = onStatus;
		WWWUtil.instance.Get("herotokenstatus?sid=" + FriendManager.instance.myData.sid, instance, "OnSuccessStatus", "OnFailStatus");
	}

	private void OnSuccessStatus(string text)
	{
		EventTokenDataStaus status = new EventTokenDataStaus();
		EventTokenManager manager = EventTokenManager.instance;
		// The table is cleared before parsing, so afterwards it holds only this reply's slots.
		manager.table.Clear();
		EventTokenData slot = null;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// Order matters. Inside slot_list an object start opens a slot and its end files it.
			// While a slot is open, every property goes to ReadSlot, so names such as hash_code
			// inside a slot never reach the top-level cases. auto_exchange is read only when
			// present; otherwise Autoexchange keeps its earlier value.
			if (inSlots && slot == null && JsonUtil.IsObjectStartToken(reader))
				slot = new EventTokenData();
			else if (JsonUtil.IsObjectEndToken(reader) && slot != null)
			{
				status.slots.Add(slot);
				// Keyed by index, so a repeated index keeps the last slot in the table while the
				// status list holds both.
				manager.table[slot.index] = slot;
				slot = null;
			}
			else if (JsonUtil.IsArrayEndToken(reader))
				inSlots = false;
			else if (!JsonUtil.IsPropertyToken(reader))
				continue;
			else if (JsonUtil.IsPropertyName(reader, "slot_list"))
				inSlots = true;
			else if (slot != null)
				ReadSlot(slot, reader);
			else if (JsonUtil.IsPropertyName(reader, "hash_code"))
				manager.HashCode = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "token_cnt"))
				status.token_cnt = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "end_dt"))
				status.end_dt = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "auto_exchange"))
				Autoexchange = JsonUtil.GetValueBoolean(reader);
		}
		reader.Close();
		// Reset in case the reply ended inside slot_list, so the next reply starts outside it.
		inSlots = false;
		// On failure OnFailStatus runs instead, and it never calls the callback.
		if (_onStatus != null)
			_onStatus(status);
	}


	private static void ReadSlot(EventTokenData slot, JsonReader reader)
	{
		if (JsonUtil.IsPropertyName(reader, "index"))
			slot.index = JsonUtil.GetValueInt(reader);
		else if (JsonUtil.IsPropertyName(reader, "position"))
			slot.position = JsonUtil.GetValueInt(reader);
		else if (JsonUtil.IsPropertyName(reader, "exchange"))
			slot.exchange = JsonUtil.GetValueInt(reader);
		else if (JsonUtil.IsPropertyName(reader, "item_type"))
			slot.item_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
		else if (JsonUtil.IsPropertyName(reader, "item_id"))
			slot.item_id = JsonUtil.GetValueInt(reader);
		else if (JsonUtil.IsPropertyName(reader, "item_qty"))
			slot.item_qty = JsonUtil.GetValueInt(reader);
	}

	private void OnFailStatus(string text)
	{
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text));
	}
}
