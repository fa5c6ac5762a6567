using System.Collections.Generic;

/// <summary>
/// One slot of an exchange shop: the goods on it (goods_id), how often it was traded, and
/// whether it is open; a closed slot opens for openPrice coins while the shop has slots to open.
/// </summary>
public class ExchangeShopSlotData : JsonParser<ExchangeShopSlotData>
{
	public int slot;
	public int goods_id;
	public int trade_count;
	public int openPrice;
	public EXCHANGESHOPTYPE shopType;

	/// <summary>The slot's place from 0 (slot counts from 1).</summary>
	public int index
	{
		get { return slot - 1; }
	}

	/// <summary>The shop's count of open slots and its most: one for all the shop's slots.</summary>
	private sealed class SlotCount
	{
		public int open;
		public int max;
	}

	private SlotCount _count = new SlotCount();

	/// <summary>The shop's count of open slots and its most, as the reply gave them, held once for
	/// all its slots: a slot opened (SetOpenSlot) makes the one after it the next to open for each.</summary>
	public static void SetSlotCount(List<ExchangeShopSlotData> slots, int openSlot, int maxSlot)
	{
		SlotCount count = new SlotCount { open = openSlot, max = maxSlot };
		foreach (ExchangeShopSlotData data in slots)
			data._count = count;
	}

	public void SetOpenSlot(int openSlot)
	{
		_count.open = openSlot;
	}

	public int GetOpenSlot()
	{
		return _count.open;
	}

	/// <summary>The slot is past the open ones.</summary>
	public bool isDisableSlot
	{
		get { return slot > _count.open; }
	}

	/// <summary>The slot is the next to open.</summary>
	public bool isCanBuyExtend
	{
		get { return slot == _count.open + 1 && _count.open < _count.max; }
	}
}
