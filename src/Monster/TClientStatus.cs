namespace Monster
{
	/// <summary>
	/// States of a client's request cycle, in the terms of the shop's buy client
	/// (ShopBuyClient.status): WAIT is idle, no buy under way.
	/// </summary>
	public static class TClientStatus
	{
		public const BILLING_STATUS WAIT = BILLING_STATUS.NONE;
	}
}
