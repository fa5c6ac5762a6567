namespace Monster.NetworkResult
{
	/// <summary>
	/// Base of the web replies read with LitJson's JsonMapper (the GenericPacket requests): the
	/// fields every reply carries. Each reply adds its own detail.
	/// </summary>
	public class NetworkResult
	{
		/// <summary>Server time of the reply, in seconds.</summary>
		public long now;

		/// <summary>Error code; 0 on success.</summary>
		public int err;
	}
}
