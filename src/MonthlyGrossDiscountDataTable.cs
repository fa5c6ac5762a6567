using System.Collections.Generic;

/// <summary>
/// The discounts offered for the month's sales, by sale (KeyValues): the shop item each offers and
/// whether its popup was shown already. Nothing is offered until the
/// server grants a discount.
/// </summary>
public class MonthlyGrossDiscountDataTable
{
	public enum KeyValues
	{
		_package_as1_5500,
		_package_as2_4400,
		_15days_5500,
		_15days_5500_dis,
		_adven_11000,
		_adven_8800,
		_newtranscendence_sub,
		_newtranscendence_sub_dis,
	}

	public class DiscountData
	{
		public KeyValues key;
		/// <summary>The shop item (sn) the discount is for.</summary>
		public int shop_sn;
		public bool popupOpened;
	}

	private readonly Dictionary<KeyValues, DiscountData> m_data = new Dictionary<KeyValues, DiscountData>();

	/// <summary>Null when no discount is offered for the sale.</summary>
	public DiscountData Get(KeyValues key)
	{
		DiscountData data;
		return m_data.TryGetValue(key, out data) ? data : null;
	}
}
