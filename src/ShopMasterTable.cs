/// <summary>The shop's item table (ShopManager.instance.MasterTable).</summary>
public class ShopMasterTable : ShopDataTable<ShopMasterData>
{
	/// <summary>The item sold under a store product id.</summary>
	public ShopMasterData GetDataWithItemId(string billingCode)
	{
		foreach (ShopMasterData data in dic.Values)
		{
			if (data.billing_code == billingCode)
				return data;
		}
		return null;
	}
}
