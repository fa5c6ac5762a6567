// Stands in for the BestHTTP samples namespace. src imports it (EquipmentDataTable.cs) but uses
// none of its types, so the namespace holds only an internal class that makes it exist.

namespace BestHTTP.Examples
{
	internal static class NamespaceAnchor
	{
	}
}
