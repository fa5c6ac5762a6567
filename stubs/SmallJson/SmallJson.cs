// Stands in for the SmallJson helper library. src imports its namespace SmallJson.Extension
// (EventLuckyBagState.cs) but uses none of it, so the namespace holds only an internal class
// that makes it exist.

namespace SmallJson.Extension
{
	internal static class NamespaceAnchor
	{
	}
}
