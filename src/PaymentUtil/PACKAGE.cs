namespace PaymentUtil.PACKAGE
{
	/// <summary>
	/// WWWUtil.cs imports this namespace but uses nothing from it. This class only makes the
	/// namespace exist.
	/// </summary>
	internal static class NamespaceAnchor
	{
	}
}
