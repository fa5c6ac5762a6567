// Stands in for the Kakao sign-in and messaging SDK. src imports its namespace (FriendListSlot.cs)
// but calls none of it: the game reaches sign-in through PlatformPlugins. So the namespace holds
// only an internal class that makes it exist.

namespace Kakao
{
	internal static class NamespaceAnchor
	{
	}
}
