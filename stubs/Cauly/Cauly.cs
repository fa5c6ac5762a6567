// Stands in for the Cauly ad SDK. src imports its namespace (PVPMain.cs) but calls none of it,
// so the namespace holds only an internal class that makes it exist: no ad is shown.

namespace Cauly
{
	internal static class NamespaceAnchor
	{
	}
}
