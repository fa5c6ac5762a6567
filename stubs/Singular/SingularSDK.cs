// Stands in for the Singular analytics SDK. Only the calls src makes; it records and sends
// nothing.

public class SingularSDK
{
	public static void SetCustomUserId(string customUserId)
	{
	}

	// args holds attribute name and value pairs.
	public static void Event(string name, params object[] args)
	{
	}
}
