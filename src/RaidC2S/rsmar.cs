namespace RaidC2S
{
	/// <summary>
	/// The raid marshaler under the name the server-side stub of this group uses. It adds nothing:
	/// every Read and Write is the global rsmar's.
	/// </summary>
	internal class rsmar : global::rsmar
	{
	}
}
