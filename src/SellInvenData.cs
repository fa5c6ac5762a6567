using System;
using UnityEngine;

/// <summary>An item put up for sale from the inventory, as the log records it.</summary>
[Serializable]
public class SellInvenData
{
	public long isn;
	public int item_id;
	public int enchant_lv;
}
