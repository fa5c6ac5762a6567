// Stands in for the SimpleJSON parser. src imports its namespace (PVPSilverStarReady.cs,
// PVPNewbieLabel.cs) but uses none of its types, so the namespace holds only an internal class
// that makes it exist.

namespace SimpleJSON
{
	internal static class NamespaceAnchor
	{
	}
}
