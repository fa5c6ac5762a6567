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

	private int _openSlot;
	private int _maxSlot;

	/// <summary>The shop's count of open slots and its most, as the reply gave them.</summary>
	public void SetSlotCount(int openSlot, int maxSlot)
	{
		_openSlot = openSlot;
		_maxSlot = maxSlot;
	}

	public void SetOpenSlot(int openSlot)
	{
		_openSlot = openSlot;
	}

	public int GetOpenSlot()
	{
		return _openSlot;
	}

	/// <summary>The slot is past the open ones.</summary>
	public bool isDisableSlot
	{
		get { return slot > _openSlot; }
	}

	/// <summary>The slot is the next to open.</summary>
	public bool isCanBuyExtend
	{
		get { return slot == _openSlot + 1 && _openSlot < _maxSlot; }
	}
}
