namespace PaymentUtil
{
	/// <summary>
	/// WWWUtil.cs imports this namespace but uses nothing from it: the store calls live in
	/// PlatformPlugins. This class only makes the namespace exist.
	/// </summary>
	internal static class NamespaceAnchor
	{
	}
}
