namespace TORRALOR
{
	/// <summary>One storage slot of SS2O: the stored bytes, the spare bytes and whether it holds the value now.</summary>
	public struct DATA_STRG
	{
		public byte[] acStorage;
		public byte[] acGarbage;
		public bool bActive;
	}
}
