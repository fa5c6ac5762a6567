/// <summary>
/// Version of the real-time protocol that every NetClient states in its connection parameters.
/// </summary>
public static class NetClientProtocolVersion
{
	public static readonly System.Guid version = new System.Guid("21b3716c-d179-4cf2-a196-41051b5f841e");
}
