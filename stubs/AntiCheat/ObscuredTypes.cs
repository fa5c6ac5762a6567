// Stands in for the anti-cheat toolkit's obscured value types (ObscuredInt and its kin).
// src imports their namespaces, CodeStage.AntiCheat.ObscuredTypes (MyUndertempleInfoPanel.cs,
// UserDataUpdateUtil.cs) and ObscuredTypes (CommonUtil.GameStartAndRewards.cs), but uses none of their types, so
// each namespace holds only an internal class that makes it exist.

namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class NamespaceAnchor
	{
	}
}

namespace ObscuredTypes
{
	internal static class NamespaceAnchor
	{
	}
}
