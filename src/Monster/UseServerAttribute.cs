using System;

namespace Monster
{
	/// <summary>
	/// Marks a data field that the battle server uses as well as the client. It is a label only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class UseServerAttribute : Attribute
	{
	}
}
