namespace ProtocolBuf
{
	/// <summary>Sizes the protocol code uses for its buffers.</summary>
	public static class CommonConst
	{
		/// <summary>Starting capacity of a string builder for short texts.</summary>
		public const int STACK_STRING_CAPACITY_64 = 64;
	}
}
